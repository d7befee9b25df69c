using System.ComponentModel;

namespace IxdaLio.EditorBase.EditorComponentManager
{
	/// <summary>
	///		Editor Preferences Editor interface.
	/// </summary>
    [Description("Editor Preferences Editor interface.")]
	public interface IEditorPreferencesEditor
	{
		#region Methods
		/// <summary>
		///		Initialize the editor from the owner object.
		/// </summary>
        [Description("Initialize the editor from the owner object.")]
		void Initialize();
		/// <summary>
		///		Resets the editor from the owner object.
		/// </summary>
        [Description("Resets the editor from the owner object.")]
		void Reset();
		/// <summary>
		///		Saves the editor to the owner object.
		/// </summary>
        [Description("Saves the editor to the owner object.")]
		void Save();
		#endregion
    }
}
