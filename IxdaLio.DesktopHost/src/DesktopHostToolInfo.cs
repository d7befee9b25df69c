using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DesktopHost.Tools;

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// Desktop Host Tool Info class.
	/// </summary>
	[Description("Desktop Host Tool Info class.")]
	public class DesktopHostToolInfo
	{
		/// <summary>
		/// These fields are filled once in the constructor and have no setters, so they stay fixed
		/// for the life of this info object.
		/// </summary>
		private Cursor	cursor;
		private bool	elementCreationTool;
		private string	name;
		private bool	notifyElementMouseEvents;
		private bool	notifyElementPointMouseEvents;
		private bool	notifyMouseWheelEvents;
		private bool	notifyPageMouseEvents;
		private bool	provideToolSelection;
		private Type	toolClass;
		private bool	usesVirtualGlueElements;
		private bool	usesVirtualGluePoints;
		private bool	usesVirtualMergePoints;
		private bool	usesVirtualMousePosition;
		private bool	usesMouseWheelInteractively;

		/// <summary>
		/// The name and class are kept even when no tool can be built, in which case every flag
		/// stays false and Cursor stays null.
		/// </summary>
		public DesktopHostToolInfo(
			string		name,
			Type		toolClass)
		{
			this.name = name;
			this.toolClass = toolClass;

			// A sample instance is built only to read its settings; BuildTool creates a fresh tool
			// on every call, so this one is never handed out.
			IDesktopTool	tool = this.BuildTool();

			// The tool is null when the class is null, has no public parameterless constructor, or
			// does not implement IDesktopTool.
			if (tool != null)
			{
				// The cursor is read once here, so later changes to a tool's CurrentCursor are not
				// seen through this info object.
				this.cursor = tool.CurrentCursor;
				this.usesVirtualMousePosition = tool.UsesVirtualMousePosition;
				this.usesVirtualGluePoints = tool.UsesVirtualGluePoints;
				this.usesVirtualGlueElements = tool.UsesVirtualGlueElements;
				this.usesVirtualMergePoints = tool.UsesVirtualMergePoints;
				this.elementCreationTool = tool.ElementCreationTool;
				this.notifyPageMouseEvents = tool.NotifyPageMouseEvents;
				this.notifyElementMouseEvents = tool.NotifyElementMouseEvents;
				this.notifyElementPointMouseEvents = tool.NotifyElementPointMouseEvents;
				this.notifyMouseWheelEvents = tool.NotifyMouseWheelEvents;
				this.usesMouseWheelInteractively = tool.UsesMouseWheelInteractively;
				this.provideToolSelection = tool.ProvideToolSelection;
			}
		}

		/// <summary>
		/// Builds a tool object from the tool class type.
		/// </summary>
		[Description("Builds a tool object from the tool class type.")]
		public IDesktopTool BuildTool()
		{
			// Check for missing class type
			if (this.toolClass == null)
				return null;

			// Use reflection
			ConstructorInfo	defaultConstructor = this.toolClass.GetConstructor(Type.EmptyTypes);

			// Check for default constructor (i.e. one without parameters)
			if (defaultConstructor == null)
				return null;
			else
				return defaultConstructor.Invoke(new object[] {}) as IDesktopTool;
		}

		/// <summary>
		/// The Cursor for the tool.
		/// </summary>
		[Description("The Cursor for the tool.")]
		public Cursor Cursor
		{
			get
			{
				// This is null when no tool could be built from the class.
				return this.cursor;
			}
		}

		/// <summary>
		/// The flag to indicate that this tool is used to create elements.
		/// </summary>
		[Description("The flag to indicate that this tool is used to create elements.")]
		public bool ElementCreationTool
		{
			get
			{
				return this.elementCreationTool;
			}
		}

		/// <summary>
		/// The name for the desktop tool.
		/// </summary>
		[Description("The name for the desktop tool.")]
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// The flag to indicate that elements should be notified of mouse events while this tool is active.
		/// </summary>
		[Description("The flag to indicate that elements should be notified of mouse events while this tool is active.")]
		public bool NotifyElementMouseEvents
		{
			get
			{
				return this.notifyElementMouseEvents;
			}
		}

		/// <summary>
		/// The flag to indicate that element points should be notified of mouse events while this tool is active.
		/// </summary>
		[Description("The flag to indicate that element points should be notified of mouse events while this tool is active.")]
		public bool NotifyElementPointMouseEvents
		{
			get
			{
				return this.notifyElementPointMouseEvents;
			}
		}

		/// <summary>
		/// The flag to indicate that elements should be notified of mouse wheel events while this tool is active.
		/// </summary>
		[Description("The flag to indicate that elements should be notified of mouse wheel events while this tool is active.")]
		public bool NotifyMouseWheelEvents
		{
			get
			{
				return this.notifyMouseWheelEvents;
			}
		}

		/// <summary>
		/// The flag to indicate that pages should be notified of mouse events while this tool is active.
		/// </summary>
		[Description("The flag to indicate that pages should be notified of mouse events while this tool is active.")]
		public bool NotifyPageMouseEvents
		{
			get
			{
				return this.notifyPageMouseEvents;
			}
		}

		/// <summary>
		/// The flag to indicate that the system should provide a button menu item to select this tool.
		/// </summary>
		[Description("The flag to indicate that the system should provide a button menu item to select this tool.")]
		public bool ProvideToolSelection
		{
			get
			{
				return this.provideToolSelection;
			}
		}

		/// <summary>
		/// The flag to indicate that this tool uses the mouse wheel interactively.
		/// </summary>
		[Description("The flag to indicate that this tool uses the mouse wheel interactively.")]
		public bool UsesMouseWheelInteractively
		{
			get
			{
				return this.usesMouseWheelInteractively;
			}
		}

		 /// <summary>
		/// The flag that specifies whether the tool makes use of virtual glue elements.
		/// </summary>
		[Description("The flag that specifies whether the tool makes use of virtual glue elements.")]
		public bool UsesVirtualGlueElements
		{
			get
			{
				return this.usesVirtualGlueElements;
			}
		}

		 /// <summary>
		/// The flag that specifies whether the tool makes use of virtual glue points.
		/// </summary>
		[Description("The flag that specifies whether the tool makes use of virtual glue points.")]
		public bool UsesVirtualGluePoints
		{
			get
			{
				return this.usesVirtualGluePoints;
			}
		}

		 /// <summary>
		/// The flag that specifies whether the tool makes use of virtual merge points.
		/// </summary>
		[Description("The flag that specifies whether the tool makes use of virtual merge points.")]
		public bool UsesVirtualMergePoints
		{
			get
			{
				return this.usesVirtualMergePoints;
			}
		}

		 /// <summary>
		/// The flag that specifies whether the tool makes use of virtual mouse position.
		/// </summary>
		[Description("The flag that specifies whether the tool makes use of virtual mouse position.")]
		public bool UsesVirtualMousePosition
		{
			get
			{
				return this.usesVirtualMousePosition;
			}
		}
	}
}
