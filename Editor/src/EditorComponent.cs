/*
 * Base editor component that holds a title, an optional control and its container, and meets the
 * editor component contract with fixed defaults. Activation, closing, loading preferences and
 * saving preferences do nothing here. CanClose is true and no image is supplied.
 * ProvidesUserInterface follows whether a control was given. CommandManager derives from it, and
 * MainForm wraps its property grid in one.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using IxdaLio.EditorBase.EditorComponentManager;

namespace IxdaLio.Editor
{
	/// <summary>
	///		A component of the editor window, registered by name in its EditorComponents.
	/// </summary>
	[Description("A component of the editor window, registered by name in its EditorComponents.")]
	public class EditorComponent : IEditorComponent
	{
		private Control userInterface;
		private string title;
		/// <summary>
		/// Null until assigned from outside through EditorContainer.
		/// </summary>
		private IEditorComponentContainer editorContainer;
		private EditorPreferencesCollection preferences = new EditorPreferencesCollection();

		/// <summary>
		///		Constructor; userInterface is null for a component that shows nothing.
		/// </summary>
		public EditorComponent(string title, Control userInterface)
		{
			this.title = title;
			this.userInterface = userInterface;
		}

		/// <summary>
		/// Virtual with an empty body, so a subclass adds behaviour only where it needs to.
		/// </summary>
		public virtual void ActivateComponent(bool active)
		{
		}

		public virtual void Close()
		{
		}

		public void LoadPreferences(XmlNode preferencesNode)
		{
		}

		public void SavePreferences(XmlNode preferencesNode)
		{
		}

		/// <summary>
		/// A component of this class never refuses to close.
		/// </summary>
		public bool CanClose
		{
			get { return true; }
		}

		public Control ComponentUserInterface
		{
			get { return this.userInterface; }
		}

		public IEditorComponentContainer EditorContainer
		{
			get { return this.editorContainer; }
			set { this.editorContainer = value; }
		}

		public EditorPreferencesCollection Preferences
		{
			get { return this.preferences; }
		}

		public bool ProvidesUserInterface
		{
			// A component built with a null control, such as CommandManager, reports no user
			// interface.
			get { return this.userInterface != null; }
		}

		public Bitmap UserInterfaceImage
		{
			get { return null; }
		}

		public Color UserInterfaceImageTransparentColor
		{
			get { return Color.Magenta; }
		}

		public string UserInterfaceTitle
		{
			get { return this.title; }
		}
	}
}
