/*
 * Lets the user pick a fill hatch pattern for a style from a drop-down menu and writes the choice
 * back into a style. InitializeFromStyle loads the current hatch type and keeps the style's
 * FillProperties, whose colors tint the 16 by 16 preview images, so it must run before any preview
 * is requested. OnDropDown builds a menu with one entry per HatchType value; a picked entry or a
 * button click updates the ModifierValue and raises ValueChanged, and ApplyStyle copies the value
 * into a style. Previews are cached by hatch type and colors until Dispose, and the inPopulation
 * flag keeps loading a style from raising ValueChanged.
 */
namespace IxdaLio.DesktopHost.Modifiers
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    using IxdaLio.DrariRix;
    using IxdaLio.ToolboxCore;

    /// <summary>
    /// Fill Hatch Type Modifier class.
    /// </summary>
    [Description("Fill Hatch Type Modifier class.")]
    public sealed class FillHatchTypeModifier : IDesktopDropModifier
    {
        #region IModifier public methods

        /// <summary>
        /// Applies the change in style for this modifier.
        /// </summary>
        [Description("Applies the change in style for this modifier.")]
        public void ApplyStyle(Style style)
        {
            // The stored value is unboxed as HatchType, so it must hold a HatchType, which is what
            // the constructor, InitializeFromStyle and the menu handler store.
            style.FillProperties.HatchType = (HatchType) this.Value.Value;
        }

        /// <summary>
        /// The button UI was clicked for this modifier.
        /// </summary>
        [Description("The button UI was clicked for this modifier.")]
        public void OnClick()
        {
            // A button click keeps the current hatch type, assigning it to itself, and raises
            // ValueChanged; nothing happens while InitializeFromStyle is loading a style.
            if (!this.inPopulation)
            {
                this.Value.Value = this.Value.Value;
                this.RaiseValueChangedEvent();
            }
        }

        /// <summary>
        /// The drop down UI was clicked for this modifier.
        /// </summary>
        [Description("The drop down UI was clicked for this modifier.")]
        public void OnDropDown(Int32 x, Int32 y)
        {
            CoolMenuOrganizer organizer = new CoolMenuOrganizer();
            ContextMenu contextMenu = new ContextMenu();

            // Enum.GetValues returns the HatchType values sorted by value, and inserting each at
            // index Count appends it, so the menu follows that order; each item carries its value,
            // its friendly name and a cached preview.
            foreach (HatchType hatchType in Enum.GetValues(typeof (HatchType)))
            {
                contextMenu.MenuItems.Add( contextMenu.MenuItems.Count, new ValueMenuItem(hatchType, HatchTypeString(hatchType),
                    this.HatchTypeImage(hatchType), new EventHandler(this.contextMenu_Click)));
            }

            organizer.AttachMenu(contextMenu);

             // x and y are screen coordinates and are converted to the owner's client area, so the
             // DesktopHost owner must be a Control.
             Control ownerControl = this.owner as Control;
            ContextMenuHandler.ShowMenu(ownerControl, contextMenu, ownerControl.PointToClient(new Point(x, y)), true);

            organizer.Dispose();

        }

        #endregion

        #region IDesktopModifier public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public FillHatchTypeModifier(DesktopHost owner)
        {
            // A new modifier starts at HatchType.None, labelled Type, with no shortcut and an
            // empty preview cache; sourceFillProperties stays null until InitializeFromStyle runs.
            this.owner = owner;
            this.modifierValue = new ModifierValue( HatchType.None, "Type", Shortcut.None);
            this.images = new TransparentImageDictionary();
        }

        /// <summary>
        /// Returns a transparent Image for the current value.
        /// </summary>
        [Description("Returns a transparent Image for the current value.")]
        public Image GetTransparentValueImage()
        {
            // Builds or fetches the preview for the current value; this reads
            // sourceFillProperties, so InitializeFromStyle must have run first.
            return this.HatchTypeImage((HatchType) this.Value.Value);
        }

        /// <summary>
        /// Initializes the modifier from the given style.
        /// </summary>
        [Description("Initializes the modifier from the given style.")]
        public void InitializeFromStyle(Style style)
        {
            // The flag is held for the whole load so OnClick and the menu handler cannot raise
            // ValueChanged in the meantime; loading a style is not reported as a user change.
            this.inPopulation = true;

            // The kept FillProperties supply Color and EndColor for every preview drawn later, so
            // previews follow the style loaded most recently.
            this.sourceFillProperties = style.FillProperties;

            this.Value.Value = style.FillProperties.HatchType;

            this.inPopulation = false;
        }

        #endregion

        #region IDesktopModifier public properties

        /// <summary>
        /// The string name for the style affected by this modifier.
        /// </summary>
        [Description("The string name for the style affected by this modifier.")]
        public String StyleName
        {
            get
            {
                return "Fill Hatch Type";
            }
        }

        /// <summary>
        /// The ModifierValue for the modifier.
        /// </summary>
        [Description("The ModifierValue for the modifier.")]
        public ModifierValue Value
        {
            get
            {
                return this.modifierValue;
            }
        }

        #endregion

        #region IModifier public properties

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        [Description("The enabled flag for the modifier.")]
        public Boolean Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value twice
                // raises it once.
                if (value != this.Enabled)
                {
                    this.enabled = value;
                    this.RaisePropertyChangedEvent("Enabled");
                }
            }
        }

        #endregion

        #region IDisposable public methods

        /// <summary>
        /// Cleans up resources.
        /// </summary>
        public void Dispose()
        {
            // Every cached preview except the shared None image is disposed here. After Dispose
            // the fields are null, so any later call into the previews throws.
            if (this.images != null)
            {
                foreach (DictionaryEntry de in this.images)
                {
                    // Keys are strings, and only the None entry's key is the plain name None,
                    // because every other key has the two color strings appended.
                    if (!HatchType.None.ToString().Equals(de.Key))
                    {
                        (de.Value as Image).Dispose();
                    }
                }

                this.images = null;
            }

            this.owner = null;
            this.modifierValue = null;
            this.sourceFillProperties = null;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Get the transparent image for the given hatch type.
        /// </summary>
        [Description("Get the transparent image for the given hatch type.")]
        private Image HatchTypeImage(HatchType hatchType)
        {
            // The fill Color becomes the pattern's line color and the EndColor its background; an
            // empty or transparent Color falls back to black, and an empty or transparent EndColor
            // to white.
            Color backColor = this.sourceFillProperties.Color;
            Color foreColor = this.sourceFillProperties.EndColor;

            if ((backColor == Color.Empty) || (backColor == Color.Transparent))
            {
                backColor = Color.Black;
            }

            if ((foreColor == Color.Empty) || (foreColor == Color.Transparent))
            {
                foreColor = Color.White;
            }

            // Equal colors would draw a flat square, so the foreground is rebuilt from the
            // background's channels rotated one place; a background of 10, 20, 30 gives a
            // foreground of 30, 10, 20.
            if (backColor == foreColor)
            {
                foreColor = Color.FromArgb(backColor.B, backColor.R, backColor.G);
            }

            String hashKey;
            // None previews ignore the colors and share one entry under the key None; every other
            // key adds both color strings, so changing a style's colors adds new entries instead
            // of reusing previews in the old colors.
            if (hatchType == HatchType.None)
            {
                hashKey = hatchType.ToString();
            }
            else
            {
                hashKey = hatchType.ToString() + backColor.ToString() + foreColor.ToString();
            }

            if (this.images.Contains(hashKey))
            {
                return this.images[hashKey] as Image;
            }

            Bitmap bitmap = null;

            if (hatchType != HatchType.None)
            {
                // Each non-None preview is a new 16 by 16 ARGB bitmap cleared to transparent,
                // which stays in the cache until Dispose.
                bitmap = new Bitmap(16, 16, PixelFormat.Format32bppArgb);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Transparent);

                    // The cast reuses the HatchType number as a GDI+ HatchStyle, so each HatchType
                    // other than None must share its number with the matching HatchStyle;
                    // HatchBrush takes the line color first, which here is backColor.
                    using (Brush brush = new HatchBrush((HatchStyle) hatchType, backColor, foreColor))
                    {
                        // The 14 by 14 fill starts at pixel 1 and the outline drawn around it
                        // reaches pixel 15, so only the top row and left column stay transparent.
                        g.FillRectangle(brush, 1, 1, 14, 14);
                        g.DrawRectangle(Pens.Black, 1, 1, 14, 14);
                    }
                }
            }
            else
            {
                // The None preview is loaded from the image provider instead of being drawn, and
                // its magenta pixels are made transparent before it is cached.
                bitmap = this._imageProvider.GetImage("HatchType_None.bmp") as Bitmap;
                bitmap.MakeTransparent(Color.Magenta);
            }

            // Each new preview is cached under its key, so the next request with the same type and
            // colors returns the same Image instance; callers must not dispose it.
            this.images.Add(hashKey, bitmap);
            return bitmap;
        }

        /// <summary>
        /// Gets the string (friendly UI name) for the given hatch type.
        /// </summary>
        [Description("Gets the string (friendly UI name) for the given hatch type.")]
        private String HatchTypeString(HatchType hatchType)
        {
            // Each listed value gets a spaced, readable name for the menu; a value not listed
            // falls to the default marker string.
            switch (hatchType)
            {
                case HatchType.Horizontal:
                    return "Horizontal";
                case HatchType.Vertical:
                    return "Vertical";
                case HatchType.ForwardDiagonal:
                    return "Forward Diagonal";
                case HatchType.BackwardDiagonal:
                    return "Backward Diagonal";
                case HatchType.Cross:
                    return "Cross";
                case HatchType.DiagonalCross:
                    return "Diagonal Cross";
                case HatchType.Percent05:
                    return "5 Percent";
                case HatchType.Percent10:
                    return "10 Percent";
                case HatchType.Percent20:
                    return "20 Percent";
                case HatchType.Percent25:
                    return "25 Percent";
                case HatchType.Percent30:
                    return "30 Percent";
                case HatchType.Percent40:
                    return "40 Percent";
                case HatchType.Percent50:
                    return "50 Percent";
                case HatchType.Percent60:
                    return "60 Percent";
                case HatchType.Percent70:
                    return "70 Percent";
                case HatchType.Percent75:
                    return "75 Percent";
                case HatchType.Percent80:
                    return "80 Percent";
                case HatchType.Percent90:
                    return "90 Percent";
                case HatchType.LightDownwardDiagonal:
                    return "Light Downward Diagonal";
                case HatchType.LightUpwardDiagonal:
                    return "Light Upward Diagonal";
                case HatchType.DarkDownwardDiagonal:
                    return "Dark Downward Diagonal";
                case HatchType.DarkUpwardDiagonal:
                    return "Dark Upward Diagonal";
                case HatchType.WideDownwardDiagonal:
                    return "Wide Downward Diagonal";
                case HatchType.WideUpwardDiagonal:
                    return "Wide Upward Diagonal";
                case HatchType.LightVertical:
                    return "Light Vertical";
                case HatchType.LightHorizontal:
                    return "Light Horizontal";
                case HatchType.NarrowVertical:
                    return "Narrow Vertical";
                case HatchType.NarrowHorizontal:
                    return "Narrow Horizontal";
                case HatchType.DarkVertical:
                    return "Dark Vertical";
                case HatchType.DarkHorizontal:
                    return "Dark Horizontal";
                case HatchType.DashedDownwardDiagonal:
                    return "Dashed Downward Diagonal";
                case HatchType.DashedUpwardDiagonal:
                    return "Dashed Upward Diagonal";
                case HatchType.DashedHorizontal:
                    return "Dashed Horizontal";
                case HatchType.DashedVertical:
                    return "Dashed Vertical";
                case HatchType.SmallConfetti:
                    return "Small Confetti";
                case HatchType.LargeConfetti:
                    return "Large Confetti";
                case HatchType.ZigZag:
                    return "Zig Zag";
                case HatchType.None:
                    return "None";
                case HatchType.DiagonalBrick:
                    return "Diagonal Brick";
                case HatchType.HorizontalBrick:
                    return "Horizontal Brick";
                case HatchType.Weave:
                    return "Weave";
                case HatchType.Plaid:
                    return "Plaid";
                case HatchType.Divot:
                    return "Divot";
                case HatchType.DottedGrid:
                    return "Dotted Grid";
                case HatchType.DottedDiamond:
                    return "Dotted Diamond";
                case HatchType.Shingle:
                    return "Shingle";
                case HatchType.Trellis:
                    return "Trellis";
                case HatchType.Sphere:
                    return "Sphere";
                case HatchType.SmallGrid:
                    return "Small Grid";
                case HatchType.SmallCheckerBoard:
                    return "Small Checker Board";
                case HatchType.LargeCheckerBoard:
                    return "Large Checker Board";
                case HatchType.OutlinedDiamond:
                    return "Outlined Diamond";
                case HatchType.SolidDiamond:
                    return "Solid Diamond";

                default:
                    return "**error**";
            }
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu.
        /// </summary>
        [Description("Handle the MenuItem Click event handler for the context menu")]
        private void contextMenu_Click(Object sender, EventArgs e)
        {
            // Menu clicks are ignored while a style is loading; otherwise the item's stored
            // HatchType becomes the new value and ValueChanged is raised.
            if ((!this.inPopulation) && (sender is CoolMenuItem))
            {
                ValueMenuItem item = sender as ValueMenuItem;
                this.Value.Value = (HatchType) item.Value;
                this.RaiseValueChangedEvent();
            }
        }

        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        [Description("Raise the PropertyChanged event")]
        private void RaisePropertyChangedEvent(String propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            // The event field is null when nobody has subscribed, so the handler is called only
            // when it is set.
            if (this.PropertyChanged != null)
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
            // The same check as for PropertyChanged: with no subscribers the event field is null
            // and nothing is raised.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IDesktopModifier public events

        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ValueChanged event.
        /// </summary>
        [Description("The ValueChanged event.")]
        public event EventHandler ValueChanged;

        #endregion

        #region Private Instance Fields

        /// <summary>
        /// The image provider instance is fetched once per modifier, when the field initializer
        /// runs, and is used only to load the None preview.
        /// </summary>
        [Description("Zee singleton image dictionary")]
        DorneNor.ImageProvider.ImageProvider _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;

        /// <summary>
        /// The dictionary of transparent images for the values.
        /// </summary>
        [Description("The dictionary of transparent images for the values.")]
        private TransparentImageDictionary images;

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        [Description("The enabled flag for the modifier.")]
        private Boolean enabled = true;

        /// <summary>
        /// The in-population semaphore flag for this modifier.
        /// </summary>
        [Description("The in-population semaphore flag for this modifier.")]
        private Boolean inPopulation = false;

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

        /// <summary>
        /// The source fill properties for the gradient fill.
        /// </summary>
        [Description("The source fill properties for the gradient fill.")]
        private FillProperties sourceFillProperties;

        #endregion
    }
}
