namespace IxdaLio.EditorBase.EditorComponentManager
{
	#region Using

	using System;
	using System.ComponentModel;
	using System.Drawing;

	#endregion // Using

	#region EditorPreferencesDescriptor

	/// <summary>
	/// Editor Preferences Descriptor class.
	/// </summary>
	public class EditorPreferencesDescriptor : IDisposable
	{
		#region Internal Attributes

		/// <summary>
		/// Flag for disposed state.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// The editor for the preferences.
		/// </summary>
		private IEditorPreferencesEditor editor = null;

		/// <summary>
		/// The image for the preferences.
		/// </summary>
		private Image image = null;

		/// <summary>
		/// The name for the preferences.
		/// </summary>
		private string name = null;

		/// <summary>
		/// The title for the preferences.
		/// </summary>
		private string title = null;

		#endregion // Internal Attributes

		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">The name for the preferences.</param>
		/// <param name="title">The title for the preferences.</param>
		/// <param name="image">The image for the preferences.</param>
		/// <param name="editor">The editor for the preferences.</param>
		public EditorPreferencesDescriptor(string name, string title, Image image, IEditorPreferencesEditor editor)
		{
			// The descriptor takes ownership of the image and the editor. Dispose releases both,
			// so they must not be disposed elsewhere or used afterwards.
			this.name = name;
			this.title = title;
			this.image = image;
			this.editor = editor;
		}

		/// <summary>
		/// Dispose the resources for this object.
		/// </summary>
		public virtual void Dispose()
		{
			// The flag turns repeat calls into no-ops.
			if (disposed == false)
			{
				if (image != null)
				{
					image.Dispose();
					image = null;
				}
				// The editor is disposed only if it implements IDisposable. The reference is
				// dropped either way, so Editor and Image return null after disposal.
				if (editor is IDisposable)
				{
					(editor as IDisposable).Dispose();
				}
				editor = null;
			}
			disposed = true;
		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// The editor for the preferences.
		/// </summary>
		public IEditorPreferencesEditor Editor
		{
			get
			{
				return editor;
			}
		}

		/// <summary>
		/// The image for the preferences.
		/// </summary>
		public Image Image
		{
			get
			{
				return image;
			}
		}

		/// <summary>
		/// The name for the preferences.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// The title for the preferences.
		/// </summary>
		public string Title
		{
			get
			{
				return this.title;
			}
		}

		#endregion // Public Properties
	}

	#endregion // EditorPreferencesDescriptor
}
