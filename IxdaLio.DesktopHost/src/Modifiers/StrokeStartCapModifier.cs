using System;
using IxdaLio.DrariRix;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Stroke Start Cap Modifier class.
    /// </summary>
    public sealed class StrokeStartCapModifier : IDesktopDropModifier, IDisposable
    {
        /// <summary>
        /// The in-population semaphore flag for this modifier.
        /// </summary>
        private bool inPopulation;
        /// <summary>
        /// The modifier value for this modifier.
        /// </summary>
        private ModifierValue modifierValue;
        /// <summary>
        /// The desktop host owner for this modifier.
        /// </summary>
        private DesktopHost owner;

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The ValueChanged event, raised when the latched value is changed.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary> Zee singleton image dictionary</summary>
        private DorneNor.ImageProvider.ImageProvider _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;

        /// <summary>
        /// Constructor.
        /// </summary>
        public StrokeStartCapModifier(DesktopHost owner)
        {
            this.owner = owner;
            // Value holds a boxed LineCapStyle and starts at Flat.
            this.modifierValue = new ModifierValue(LineCapStyle.Flat, "LineCapStyle", Shortcut.None);
        }

        /// <summary>
        /// Sets the start cap of a line element.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            // The current start cap's size is kept; only its shape changes.
            style.OutlineProperties.StartCap = new LineCap((LineCapStyle)(this.Value.Value), style.OutlineProperties.StartCap.Size, true);
        }

        /// <summary>
        /// Handle the MenuItem Click event handler for the context menu.
        /// </summary>
        private void contextMenu_Click(object sender, EventArgs e)
        {
            // Clicks during population, or from items that are not ValueMenuItem, are ignored.
            if (!inPopulation && (sender is ValueMenuItem))
            {
                ValueMenuItem item = sender as ValueMenuItem;
                // The item's Value is one of the boxed LineCapStyle values from Enum.GetValues in
                // OnDropDown.
                this.Value.Value = (LineCapStyle)item.Value;
                this.RaiseValueChangedEvent();
            }
        }

        public void Dispose()
        {
            // After Dispose, Value returns null, so the members that read Value.Value cannot be
            // used.
            this.owner = null;
            this.modifierValue = null;
        }

        /// <summary>
        /// Returns a transparent Image for the current value,
        /// </summary>
        public Image GetTransparentValueImage()
        {
            // The image is looked up from the current value on each call.
            return LineCapStyleImage((LineCapStyle)(this.Value.Value));
        }
        /// <summary>
        /// Initializes the modifier using the given style.
        /// </summary>
        public void InitializeFromStyle(Style style)
        {
            inPopulation = true;
            this.Value.Value = style.OutlineProperties.StartCap.Style;
            inPopulation = false;
        }

        /// <summary>
        /// Get the transparent image for the given line cap style.
        /// </summary>
        private Image LineCapStyleImage(LineCapStyle lineCapStyle)
        {
            // The resource name is built from the enum name, e.g. Arrow gives
            // "StartLineCap_Arrow.bmp". A missing resource or a non-Bitmap image fails at this
            // cast.
            System.Drawing.Bitmap image = (System.Drawing.Bitmap)_imageProvider.GetImage("StartLineCap_" + lineCapStyle + ".bmp");
            // Magenta pixels in the bitmap become transparent.
            image.MakeTransparent(System.Drawing.Color.Magenta);
            return image;
        }

        /// <summary>
        /// Get the string (friendly UI name) for the given line cap style.
        /// </summary>
        private string LineCapStyleString(LineCapStyle lineCapStyle)
        {
            // Friendly names shown beside each menu image.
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
                // Any value not listed above shows this text instead of a name.
                default:
                    return "**error**";
            }
        }

        /// <summary>
        /// The button UI was clicked for this modifier.
        /// </summary>
        public void OnClick()
        {
            // Re-storing the same object raises PropertyChanged only while ForceRefresh is set;
            // ValueChanged is raised either way, so the current cap is reapplied.
            if (!inPopulation)
            {
                this.Value.Value = this.Value.Value;
                this.RaiseValueChangedEvent();
            }
        }

        /// <summary>
        /// The drop down UI was clicked for this modifier.
        /// </summary>
        public void OnDropDown(int x, int y)
        {
            Type type = this.GetType();
            IxdaLio.ToolboxCore.CoolMenuOrganizer menuOrg = new IxdaLio.ToolboxCore.CoolMenuOrganizer();
            ContextMenu contextMenu = new ContextMenu();
            // One item for each LineCapStyle value, in enum order; inserting at Count appends.
            foreach (System.Object item in Enum.GetValues(typeof(LineCapStyle)))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new ValueMenuItem(item, LineCapStyleString((LineCapStyle)item), LineCapStyleImage((LineCapStyle)item), new EventHandler(contextMenu_Click)));
            }
            // The organizer is attached before the menu is shown and disposed right after ShowMenu
            // returns.
            menuOrg.AttachMenu(contextMenu);
            // x and y must be screen coordinates; they are converted to the owner's client
            // coordinates for the menu position.
            IxdaLio.ToolboxCore.ContextMenuHandler.ShowMenu(owner, contextMenu, owner.PointToClient(new System.Drawing.Point(x, y)), true);
            menuOrg.Dispose();
        }

        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventArgs eventArgs = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Raise the ValueChanged event
        /// </summary>
        private void RaiseValueChangedEvent()
        {
            if (ValueChanged != null)
            {
                this.ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                if (value != this.Enabled)
                {
                    this.enabled = value;
                    this.RaisePropertyChangedEvent("Enabled");
                }
            }
        }

        /// <summary>
        /// The string name for the style affected by this modifier.
        /// </summary>
        public string StyleName
        {
            get
            {
                return "Stroke Start Cap";
            }
        }

        /// <summary>
        /// The value of the modifier.
        /// </summary>
        public ModifierValue Value
        {
            get
            {
                return modifierValue;
            }
        }
    }
}
