/*
 * Holds one LineDashStyle choice in a ModifierValue (Solid at construction), copies it into a
 * style's outline dash style in ApplyStyle and reads it back in InitializeFromStyle. OnDropDown
 * builds a context menu with one ValueMenuItem per enum value, each showing a preview bitmap.
 * Picking an item stores that item's dash style and raises ValueChanged. Preview bitmaps are drawn
 * on demand from the GetDashPattern table and cached per dash style in two dictionaries, one per
 * size; Dispose frees every cached bitmap.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DesktopHost.Modifiers
{
	#region Class ValueMenuItem
	/// <summary>
	/// The value is kept as object, so the click handler casts it back to LineDashStyle before
	/// storing it.
	/// </summary>
	[Description("Used to associate a value with a menu item.")]
	class ValueMenuItem : CoolMenuItem
	{
		[Description("The value for this menu item.")]
		private object itemValue;

		[Description("Constructor.")]
		public ValueMenuItem(object itemValue, string text, Image imageIncoming, EventHandler onClick) : base(text, imageIncoming, onClick)
		{
			this.itemValue = itemValue;
		}

		[Description("The value for this menu item.")]
		public object Value {get {return itemValue;}}
	}
	#endregion

	[Description("Stroke Dash Type Modifier class.")]
	public sealed class StrokeDashTypeModifier : IDesktopDropModifier
	{
		#region PropertyChanged Event

		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		[Description("Raise the PropertyChanged event")]
		private void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
			if(PropertyChanged != null)
				this.PropertyChanged(this, e);
		}

		#endregion

		#region ValueChanged Event

		[Description("The ValueChanged event")]
		public event EventHandler ValueChanged;

		[Description("Raise the ValueChanged event")]
		private void RaiseValueChangedEvent()
		{
			if (this.ValueChanged != null)
				this.ValueChanged(this, EventArgs.Empty);
		}

		#endregion

		[Description("The enabled flag for the modifier.")]
		private bool enabled = true;

		[Description("The dictionary of transparent images for the values.")]
		private TransparentImageDictionary images;

		[Description("The in-population semaphore flag for this modifier.")]
		private bool inPopulation = false;

		[Description("The modifier value for this modifier.")]
		private ModifierValue modifierValue;

		[Description("The desktop host owner for this modifier.")]
		private DesktopHost owner;

		[Description("The dictionary of small transparent images for the values.")]
		private TransparentImageDictionary smallImages;
		
		[Description("Constructor.")]
		public StrokeDashTypeModifier(DesktopHost owner)
		{
			this.owner = owner;
			modifierValue = new ModifierValue(LineDashStyle.Solid, "Type", Shortcut.None);
			images = new TransparentImageDictionary();
			smallImages = new TransparentImageDictionary();
		}

		[Description("The enabled flag for the modifier.")]
		public bool Enabled 
		{
			get {return enabled;}
			set
			{
				// Compares against the current value, so assigning the same flag raises no
				// PropertyChanged.
				if (value != this.Enabled)
				{
					enabled = value;
					this.RaisePropertyChangedEvent("Enabled");
				}
			}
		}

		[Description("The string name for the style affected by this modifier.")]
		public string StyleName
		{
			get {return "Stroke Dash Type";}
		}

		[Description("The ModifierValue for the modifier.")]
		public ModifierValue Value {get {return modifierValue;}}

		[Description("Applies the change in style for this modifier.")]
		public void ApplyStyle(Style style)
		{
			// The cast requires Value.Value to hold a LineDashStyle; the constructor and the click
			// handler both store one.
			style.OutlineProperties.DashStyle = (LineDashStyle)Value.Value;
		}

		[Description("Handle the MenuItem Click event handler for the context menu")]
		void contextMenu_Click(object sender, EventArgs e)
		{
			// Only ValueMenuItem objects built in OnDropDown subscribe this handler, so the
			// as-cast yields the item carrying its dash style.
			if(!inPopulation && sender is CoolMenuItem)
			{
				ValueMenuItem item = sender as ValueMenuItem;
				Value.Value = (LineDashStyle)item.Value;
				RaiseValueChangedEvent();
			}
		}

		public void Dispose()
		{
			// Each cached bitmap is disposed and the dictionaries are dropped, so image methods
			// must not be called after Dispose.
			if (images != null)
			{
				foreach(DictionaryEntry entry in images)
				{
					((Image)entry.Value).Dispose();
				}
				images = null;
			}
			if (smallImages != null)
			{
				foreach(DictionaryEntry entry in smallImages)
				{
					((Image)entry.Value).Dispose();
				}
				smallImages = null;
			}
			owner = null;
			modifierValue = null;
		}

		/// <summary>
		/// Entries alternate dash and gap lengths in units of the pen width, as GDI+ DashPattern
		/// expects. For example, DashDot {5, 2, 2, 2} is a 5-unit dash, a 2-unit gap, a 2-unit dot
		/// and a 2-unit gap, repeated. Solid has no entry and returns null; LineDashStyleImage
		/// skips the assignment for Solid.
		/// </summary>
		static float[] GetDashPattern(LineDashStyle dashStyle)
		{
			switch (dashStyle)
			{
				case LineDashStyle.Dash:
					return new float[]{5, 2};
				case LineDashStyle.Dot:
					return new float[]{2, 2};
				case LineDashStyle.DashDot:
					return new float[]{5, 2, 2, 2};
				case LineDashStyle.DashDotDot:
					return new float[]{5, 2, 2, 2, 2, 2};
				case LineDashStyle.DashDashDot:
					return new float[]{5, 2, 5, 2, 2, 2};
				case LineDashStyle.Doubledash:
					return new float[]{10, 2};
				case LineDashStyle.DoubledashHalfdash:
					return new float[]{10, 2, 3, 2};
				case LineDashStyle.DoubledashHalfdashHalfdash:
					return new float[]{10, 2, 3, 2, 3, 2};
				case LineDashStyle.DoubledashDoubledashHalfdash:
					return new float[]{10, 2, 10, 2, 3, 2};
				case LineDashStyle.Tripledash:
					return new float[]{15, 2};
				case LineDashStyle.TripledashDash:
					return new float[]{15, 2, 5, 2};
				case LineDashStyle.TripledashDashDash:
					return new float[]{15, 2, 5, 2, 5, 2};
				case LineDashStyle.TripledashTripledashDash:
					return new float[]{15, 2, 15, 2, 5, 2};
				case LineDashStyle.Halfdash:
					return new float[]{3, 2};
				case LineDashStyle.HalfdashDot:
					return new float[]{3, 2, 2, 2};
				case LineDashStyle.HalfdashDotDot:
					return new float[]{3, 2, 2, 2, 2, 2};
				case LineDashStyle.HalfdashHalfdashDot:
					return new float[]{3, 2, 3, 2, 2, 2};
			}
			return null;
		}

		[Description("Returns a transparent Image for the current value.")]
		public Image GetTransparentValueImage()
		{
			// Always uses the small 32x16 variant; the 160x16 variant is only requested by the
			// drop-down menu.
			return this.LineDashStyleImage((LineDashStyle)Value.Value, true);
		}
		
		[Description("Initializes the modifier from the given style.")]
		public void InitializeFromStyle(Style style)
		{
			// The flag is set only for this copy; contextMenu_Click and OnClick test it and raise
			// no ValueChanged while it is set.
			inPopulation = true;
			Value.Value = style.OutlineProperties.DashStyle;
			inPopulation = false;
		}

		[Description("Get the transparent image for the given dash type.")]
		private Image LineDashStyleImage(LineDashStyle dashType, bool small)
		{
			// Each size has its own cache keyed by dash style, so a style is drawn at most once
			// per size until Dispose.
			if (small)
			{
				if (smallImages.Contains(dashType))
					return (Image)smallImages[dashType];
			}
			else
			{
				if (images.Contains(dashType))
					return (Image)images[dashType];
			}
			Bitmap bitmap;
			if (small)
				bitmap = new Bitmap(32, 16, PixelFormat.Format32bppArgb);
			else
				bitmap = new Bitmap(160, 16, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
 	            // The background is filled with magenta, which MakeTransparent turns transparent
 	            // after drawing, leaving only the black line opaque.
 	            g.Clear(Color.Magenta);
                g.SmoothingMode = SmoothingMode.HighQuality;
                using (Pen pen = new Pen(Color.Black, 1))
                {
                    if (dashType != LineDashStyle.Solid)
                        pen.DashPattern = GetDashPattern(dashType);
                    // The small image draws a 1-pixel line across the full width at y=7. The large
                    // one widens the pen to 2 and draws from x=4 to 155, leaving margins at both
                    // ends. Because dash lengths scale with pen width, Dash {5, 2} gives 5 and 2
                    // pixel segments in the small image and 10 and 4 pixel segments in the large
                    // one.
                    if (small)
                        g.DrawLine(pen, 0, 7, 31, 7);
                    else
                    {
                        pen.Width = 2;
                        g.DrawLine(pen, 4, 8, 155, 8);
                    }
                }
            }
			if (bitmap != null)
				bitmap.MakeTransparent(Color.Magenta);
			// The returned bitmap stays owned by its cache dictionary and is freed in Dispose, so
			// callers must not dispose it.
			if (small)
			{
				smallImages.Add(dashType, bitmap);
				return bitmap;
			}
            else
			{
				images.Add(dashType, bitmap);
				return bitmap;
			}
		}

		[Description("Get the string (friendly UI name) for the given dash type.")]
		private string LineDashStyleString(LineDashStyle dashType)
		{
			// Supplies the menu item text; any value without a case returns "**error**".
			switch (dashType)
			{
				case LineDashStyle.Solid:
					return "Solid";
				case LineDashStyle.Dash:
					return "Dash";
				case LineDashStyle.Dot:
					return "Dot";
				case LineDashStyle.DashDot:
					return "Dash Dot";
				case LineDashStyle.DashDotDot:
					return "Dash Dot Dot";
				case LineDashStyle.DashDashDot:
					return "Dash Dash Dot";
				case LineDashStyle.Doubledash:
					return "Double Dash";
				case LineDashStyle.DoubledashHalfdash:
					return "Double Dash Half Dash";
				case LineDashStyle.DoubledashHalfdashHalfdash:
					return "Double Dash Half Dash Half Dash";
				case LineDashStyle.DoubledashDoubledashHalfdash:
					return "Double Dash Double Dash Half Dash";
				case LineDashStyle.Tripledash:
					return "Triple Dash";
				case LineDashStyle.TripledashDash:
					return "Triple Dash Dash";
				case LineDashStyle.TripledashDashDash:
					return "Triple Dash Dash Dash";
				case LineDashStyle.TripledashTripledashDash:
					return "TripleDash Triple Dash Dash";
				case LineDashStyle.Halfdash:
					return "Half Dash";
				case LineDashStyle.HalfdashDot:
					return "Half Dash Dot";
				case LineDashStyle.HalfdashDotDot:
					return "Half Dash Dot Dot";
				case LineDashStyle.HalfdashHalfdashDot:
					return "Half Dash Half Dash Dot";
			}
			return "**error**";
		}
		
		[Description("The button UI was clicked for this modifier.")]
		public void OnClick()
		{
			if (!inPopulation)
			{
				// Reassigns the unchanged value and raises ValueChanged, so a button click
				// reapplies the currently chosen dash style.
				Value.Value = Value.Value;
				RaiseValueChangedEvent();
			}
		}

		[Description("The drop down UI was clicked for this modifier.")]
		public void OnDropDown(int x, int y)
		{
			CoolMenuOrganizer organizer = new CoolMenuOrganizer();
			organizer.DisplayingText = false;
			ContextMenu contextMenu = new ContextMenu();
			// Enum.GetValues yields the values in ascending order of their underlying numbers, and
			// each item is inserted at the current count, so menu order follows that order.
			foreach (LineDashStyle dashStyle in System.Enum.GetValues(typeof(LineDashStyle)))
			{
				contextMenu.MenuItems.Add(contextMenu.MenuItems.Count , new ValueMenuItem(dashStyle, LineDashStyleString(dashStyle), LineDashStyleImage(dashStyle, false), new EventHandler(contextMenu_Click)));
			}

			organizer.AttachMenu(contextMenu);

			// x and y are screen coordinates, converted to the owner's client coordinates before
			// the menu is shown; the organizer is disposed once ShowMenu returns.
			ContextMenuHandler.ShowMenu(this.owner, contextMenu, this.owner.PointToClient(new Point(x, y)), true);

			organizer.Dispose ();
		}
	}
}
