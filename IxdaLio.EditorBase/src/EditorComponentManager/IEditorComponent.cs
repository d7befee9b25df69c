using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace IxdaLio.EditorBase.EditorComponentManager
{
	/// <summary>
	///		Editor Component interface
	/// </summary>
    [Description("Editor Component interface")]
	public interface IEditorComponent
	{
		#region Methods
        /// <summary>
		///		Makes an editor component active or inactive.
		/// </summary>
        [Description("Makes the component active or inactive.")]
		void ActivateComponent(bool active);
	
		/// <summary>
		///		Closes the editor component.
		/// </summary>
        [Description("Closes the editor component.")]
		void Close();

		/// <summary>
		///		Loads the preferences from the Preferences XML node.
		/// </summary>
        [Description("Loads the preferences from the Preferences XML node.")]
        void LoadPreferences(XmlNode preferencesNode);
        
		/// <summary>
		///		Saves the preferences to the Preferences XML node.
		/// </summary>
        [Description("Saves the preferences to the Preferences XML node.")]
		void SavePreferences(XmlNode preferencesNode);
		#endregion
        
		#region Properties
        /// <summary>
		///		Determines if the editor component can be closed.
		/// </summary>
        [Description("The can close flag for this component.")]
		bool CanClose
		{ 
			// Get-only, and separate from Close(). Reading it does not close anything.
			get;
		}
		
		/// <summary>
		///		Gets the user interface for the editor component.
		/// </summary>
        [Description("The user interface for the editor component.")]
		Control ComponentUserInterface
		{ 
			// ProvidesUserInterface states whether this component offers any user interface.
			get;
		}

		/// <summary>
		///		Gets or sets the IEditorComponentContainer object.
		/// </summary>
        [Description("The IEditorComponentContainer for this component")]
		IEditorComponentContainer EditorContainer
		{ 
			// Settable, so the container reference is assigned from outside through this
			// interface.
			get; set;
		}

		/// <summary>
		///		Gets the preferences for the editor component.
		/// </summary>
        [Description("The collection of editor preference descriptors.")]
		EditorPreferencesCollection Preferences
		{ 
			// EditorPreferencesCollection throws when Add or Insert is given a descriptor whose
			// name is already present.
			get; 
		}

		/// <summary>
		///		Determines if the editor component provides any user interface.
		/// </summary>
        [Description("Whether or not the editor component provides any user interface.")]
		bool ProvidesUserInterface
		{ 
			get;
		}
		
		/// <summary>
		///		Gets the user interface image for the editor component.
		/// </summary>
        [Description("The user interface image for the editor component.")]
		Bitmap UserInterfaceImage
		{ 
			get;
		}

		/// <summary>
		///		Gets the user interface image transparent color for the editor component.
		/// </summary>
        [Description("The user interface image transparent color for the editor component.")]
		Color UserInterfaceImageTransparentColor
		{ 
			// The color within UserInterfaceImage to be treated as transparent.
			get;
		}
		
		/// <summary>
		///		Gets the user interface title for the editor component.
		/// </summary>
        [Description("The user interface title for the editor component.")]
		string UserInterfaceTitle
		{ 
			get;
		}
		#endregion
	}
}
