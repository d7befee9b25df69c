#region Using Directives

using IxdaLio.DrariRix;
using DorneNor.ImageProvider;
using IxdaLio.ToolboxCore;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
	#region StrokeEndCapModifier Class

	/// <summary>
	/// Stroke End Cap Modifier class.
	/// </summary>
	[Description("Stroke End Cap Modifier class.")]
	public sealed class StrokeEndCapModifier : IDesktopDropModifier, IDisposable
	{
	    /// <summary>
	    /// Zee singleton image dictionary
	    /// </summary>
	    [Description("Zee singleton image dictionary")]
	    private ImageProvider _imageProvider = ImageProvider.GetInstance;

		#region Fields
		
		/// <summary>
		/// The in-population semaphore flag for this modifier.
		/// </summary>
		[Description("The in-population semaphore flag for this modifier.")]
		private bool inPopulation = false;

		/// <summary>
		/// The modifier value for this modifier.
		/// </summary>
		[Description("The modifier value for this modifier.")]
		private ModifierValue modifierValue;

		/// <summary>
		/// The desktop host owner for this modifier.
		/// </summary>
		[Description("The desktop host owner for this modifier.")]
		private DesktopHost owner;

		#endregion

		#region Events

		/// <summary>
		/// The PropertyChanged event, raised after any object property value
		/// has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The ValueChanged event, raised when the latched value is changed.
		/// </summary>
		[Description("The ValueChanged event, raised when the latched value is changed.")]
		public event EventHandler ValueChanged;

		#endregion

		#region Properties

		/// <summary>
		/// The enabled flag for the modifier.
		/// </summary>
		[Description("The enabled flag for the modifier.")]
		private bool enabled = true;
		[Description("The enabled flag for the modifier.")]
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				// PropertyChanged is raised only on an actual change.
				if (value != Enabled)
				{
					enabled = value;
					RaisePropertyChangedEvent("Enabled");
				}
			}
		}

		/// <summary>
		/// The string name for the style affected by this modifier.
		/// </summary>
		[Description("The string name for the style affected by this modifier.")]
		public string StyleName
		{
			get { return "Stroke End Cap"; }
		}

		/// <summary>
		/// The value of the modifier.
		/// </summary>
		[Description("The value of the modifier.")]
		public ModifierValue Value
		{
			get { return modifierValue; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public StrokeEndCapModifier(DesktopHost owner)
		{
			this.owner = owner;
			// Value starts as Flat. The casts in ApplyStyle, contextMenu_Click and
			// GetTransparentValueImage require a LineCapStyle.
			this.modifierValue = new ModifierValue(
				LineCapStyle.Flat, "LineCapStyle", Shortcut.None);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the end cap of a line element.
		/// </summary>
		[Description("Sets the end cap of a line element.")]
		public void ApplyStyle(Style style)
		{
			// Style.OutlineProperties.EndCap has read-only properties for style & size, so let's construct instead.
			style.OutlineProperties.EndCap = new LineCap(
				(LineCapStyle)Value.Value, style.OutlineProperties.EndCap.Size, true);
		}

		/// <summary>
		/// Handle the MenuItem Click event handler for the context menu.
		/// </summary>
		[Description("Handle the MenuItem Click event handler for the context menu.")]
		private void contextMenu_Click(object sender, EventArgs e)
		{
			// Ignored while InitializeFromStyle is writing Value.
			if (!inPopulation)
			{
				// Only ValueMenuItem senders carry a value; each menu item holds the LineCapStyle
				// it was built with in OnDropDown.
				if (sender is ValueMenuItem)
				{
					ValueMenuItem menuItem = sender as ValueMenuItem;
					Value.Value = (LineCapStyle)menuItem.Value;
					RaiseValueChangedEvent();
				}
			}
		}

		public void Dispose()
		{
			// After Dispose, Value is null and owner is null, so ApplyStyle, OnClick and
			// OnDropDown throw NullReferenceException.
			owner = null;
			modifierValue = null;
		}

		/// <summary>
		/// Returns a transparent Image for the current value,
		/// </summary>
		[Description("Returns a transparent Image for the current value,")]
		public Image GetTransparentValueImage()
		{
			return LineCapStyleImage((LineCapStyle)Value.Value);
		}

		/// <summary>
		/// Initializes the modifier using the given style.
		/// </summary>
		[Description("Initializes the modifier using the given style.")]
		public void InitializeFromStyle(Style style)
		{
			// While set, the menu handler and OnClick do nothing, so loading a style raises no
			// ValueChanged.
			inPopulation = true;

			Value.Value = style.OutlineProperties.EndCap.Style;

			inPopulation = false;
		}

		/// <summary>
		/// Get the transparent image for the given line cap style.
		/// </summary>
		[Description("Get the transparent image for the given line cap style.")]
		private Image LineCapStyleImage(LineCapStyle lineCapStyle)
		{
			// The resource name comes from the enum name, so Arrow maps to "EndLineCap_Arrow.bmp".
			// Every LineCapStyle member needs a matching image. Magenta pixels become transparent.
			Bitmap image = (Bitmap)_imageProvider.GetImage("EndLineCap_" + lineCapStyle.ToString() + ".bmp");
			image.MakeTransparent(Color.Magenta);
			return image;
		}

		/// <summary>
		/// Get the string (friendly UI name) for the given line cap style.
		/// </summary>
		[Description("Get the string (friendly UI name) for the given line cap style.")]
		private string LineCapStyleString(LineCapStyle lineCapStyle)
		{
			switch (lineCapStyle)
			{
				case LineCapStyle.Flat:
					return "Flat";
				case LineCapStyle.Square:
					return "Square";
				case LineCapStyle.Circle:
					return "Circle";
				case LineCapStyle.Triangle:
					return "Triangle";
				case LineCapStyle.Diamond:
					return "Diamond";
				case LineCapStyle.Arrow:
					return "Arrow";
				case LineCapStyle.Tee:
					return "Tee";
				// Members not listed here get this label, and OnDropDown shows every enum member.
				default:
					return "**error**";
			}
		}

		/// <summary>
		/// The button UI was clicked for this modifier.
		/// </summary>
		[Description("The button UI was clicked for this modifier.")]
		public void OnClick()
		{
			if (!inPopulation)
			{
				// A button click re-applies the current cap: ValueChanged fires although the value
				// is unchanged.
				Value.Value = Value.Value;
				RaiseValueChangedEvent();
			}
		}

		/// <summary>
		/// The drop down UI was clicked for this modifier.
		/// </summary>
		[Description("The drop down UI was clicked for this modifier.")]
		public void OnDropDown(int x, int y)
		{
			// Get the end cap menu.
			CoolMenuOrganizer themer = new CoolMenuOrganizer();
			ContextMenu contextMenu = new ContextMenu();
			// Enum.GetValues returns members ordered by underlying value, which sets the menu
			// order.
			foreach (LineCapStyle val in Enum.GetValues(typeof(LineCapStyle)))
			{
				// Inserting at Count appends, so items keep the enumeration order.
				contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, 
					new ValueMenuItem(val, LineCapStyleString(val), LineCapStyleImage(val), 
					new EventHandler(contextMenu_Click)));
			}
			themer.AttachMenu(contextMenu);
			// x and y are screen coordinates, mapped into the owner's client space.
			ContextMenuHandler.ShowMenu(owner, contextMenu, owner.PointToClient(new Point(x, y)), true);
			themer.Dispose();
		}

		/// <summary>
		/// Raise the PropertyChanged event
		/// </summary>
		[Description("Raise the PropertyChanged event")]
		private void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Raise the ValueChanged event
		/// </summary>
		[Description("Raise the ValueChanged event")]
		private void RaiseValueChangedEvent()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, EventArgs.Empty);
			}
		}

		#endregion
	}

	#endregion
}
