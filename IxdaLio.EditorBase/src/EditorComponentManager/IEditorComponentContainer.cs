using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.EditorBase.UndoManager;
using IxdaLio.EditorBase.DocumentManager;
using IxdaLio.EditorBase.UserInterfaceProvider;

namespace IxdaLio.EditorBase.EditorComponentManager
{
	/// <summary>
	///		Editor Component Container interface
	/// </summary>
    [Description("Editor Component Container interface.")]
	public interface IEditorComponentContainer
	{
        #region Events
        /// <summary>
		///		The VisualStyleChanged event
		/// </summary>
        [Description("The VisualStyleChanged event.")]
		event EventHandler VisualStyleChanged;
		#endregion

		#region Methods
        /// <summary>
		///		The will ensure the given component is visible.
		/// </summary>
		/// <param name="componentName">The name of the component to display.</param>
        [Description("Ensures the given component (if present) is visible.")]
        void EnsureComponentVisible(string componentName);

		/// <summary>
		///		Determines if the given feature is enabled in the application functionality.
		/// </summary>
        [Description("Determines if the given feature is enabled in the application functionality.")]
		bool FeatureEnabled(string unitName,string subUnitName,string featureName);
        
		/// <summary>
		///		Raises the VisualStyleChanged event.
		/// </summary>
        [Description("Raises the VisualStyleChanged event.")]
		void RaiseVisualStyleChanged();
		#endregion
        
		#region Properties
        /// <summary>
		///		Gets the ApplicationFunctionality for the editor container.
		/// </summary>
        [Description("The application functionality for the editor container.")]
		IApplicationFunctionality ApplicationFunctionality
		{
			get;
		}

		/// <summary>
		///		Gets the ActiveDocument object from the editor.
		/// </summary>
        [Description("The editor's active IDocument object.")]
		IDocument EditorActiveDocument
		{
			get;
		}

		/// <summary>
		///		Gets the EditorComponentDictionary.
		/// </summary>
        [Description("The EditorComponentDictionary of the editor components.")]
		EditorComponentDictionary EditorComponents
		{
			// EnsureComponentVisible takes a component name and is documented to act only on a
			// component that is present.
			get;
		}

		/// <summary>
		///		Gets the EditorStatus collection.
		/// </summary>
        [Description("The EditorStatusDictionary of the editor status strings.")]
		EditorStatusDictionary EditorStatus
		{
			// Get-only, so the status dictionary is read and changed in place rather than
			// replaced.
			get;
		}
        
		/// <summary>
		///		Gets the InstanceId of the editor container.
		/// </summary>
        [Description("The instance ID for the editor container.")]
		Guid InstanceId
		{
			// Guid is a value type, so this property never returns null.
			get;
		}

        /// <summary>
		///		Gets the top level form for the editor container.
		/// </summary>
		[Description("The top level form for the editor container.")]
		Control TopLevelForm
		{
			// Typed as Control rather than Form, so callers needing Form members must cast.
			get;
		}
		
		/// <summary>
		///		Gets the user interface provider.
		/// </summary>
        [Description("The user interface provider object.")]
		IUserInterfaceProvider UserInterfaceProvider
		{
			get;
		}
		#endregion
	}
}
