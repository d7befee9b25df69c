/*
 * Exposes a fill-type choice as a desktop drop modifier. It latches one FillType in a
 * ModifierValue, reads it from a Style in InitializeFromStyle and writes it back in ApplyStyle.
 * The user changes it through OnDropDown, which shows a context menu of every FillType with a
 * label and a Magenta-keyed bitmap. That menu's click handler stores the picked value and raises
 * ValueChanged, while OnClick raises ValueChanged for the current value and Dispose drops the
 * owner and value references.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DorneNor.ImageProvider;
using IxdaLio.DrariRix;
using IxdaLio.ToolboxCore;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
    [Description("Fill Type Modifier class.")]
    public sealed class FillTypeModifier : IDesktopDropModifier, IDisposable
    {
        #region Member declarations

        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        [Description("The ValueChanged event, raised when the latched value is changed.")]
        public event EventHandler ValueChanged;

        [Description("The in-population semaphore flag for this modifier.")]
        private bool inPopulation = false;

        [Description("The modifier value for this modifier")]
        private ModifierValue modifierValue = null;

        [Description("The desktop host owner for this modifier")]
        private DesktopHost owner = null;

        [Description("The enabled flag for the modifier.")]
        private bool enabled = true;

        [Description("Zee singleton image dictionary")]
        private ImageProvider _imageProvider = ImageProvider.GetInstance;

        #endregion

        #region constructor and services

        [Description("Constructor")]
        public FillTypeModifier(DesktopHost owner)
        {
            this.owner = owner;
            // The latched value starts at Solid until InitializeFromStyle or a menu pick replaces
            // it.
            this.modifierValue = new ModifierValue(FillType.Solid, "Type", Shortcut.None);
        }

        #endregion

        #region IDesktopModifier Members

        [Description("Get the transparent image for the given fill type.")]
        private Image FillTypeImage(FillType fillType)
        {
            // The resource name comes from the enum member's name, e.g. Hatch gives
            // FillType_Hatch.bmp; the cast fails if the provider returns an image that is not a
            // Bitmap.
            Bitmap bmp = (Bitmap) _imageProvider.GetImage("FillType_" + fillType + ".bmp");
            // Magenta pixels become transparent before the bitmap is returned.
            bmp.MakeTransparent(Color.Magenta);
            return bmp;
        }

        [Description("Get the string (friendly UI name) for the given fill type.")]
        private string FillTypeString(FillType fillType)
        {
            switch (fillType)
            {
                case FillType.Solid:
                    return "Solid";
                case FillType.Hatch:
                    return "Hatch";
                case FillType.Image:
                    return "Image";
                case FillType.Gradient:
                    return "Gradient";
                case FillType.None:
                    return "None";
                default:
                    // Reached for any value outside the five named members, such as a cast from an
                    // undefined number.
                    return "**error**";
            }
        }

        [Description("The enabled flag for the modifier.")]
        public bool Enabled
        {
            get
            {
                return (enabled);
            }
            set
            {
                // Only a real change stores the flag and raises PropertyChanged, so setting the
                // same value twice raises nothing.
                if (value != this.Enabled)
                {
                    enabled = value;
                    RaisePropertyChangedEvent("Enabled");
                }
            }
        }

        [Description("The string name for the style affected by this modifier.")]
        public string StyleName
        {
            get
            {
                return ("Fill Type");
            }
        }

        [Description("The value of the modifier.")]
        public ModifierValue Value
        {
            get
            {
                return modifierValue;
            }
        }

        [Description("Sets the fill type of a Style.")]
        public void ApplyStyle(Style style)
        {
            // Writes the latched value into the style; InitializeFromStyle copies in the other
            // direction.
            style.FillProperties.Type = (FillType) this.Value.Value;
        }

        [Description("Returns a transparent Image for the current value,")]
        public Image GetTransparentValueImage()
        {
            return (this.FillTypeImage((FillType) this.Value.Value));
        }

        [Description("Initializes the modifier using the given style.")]
        public void InitializeFromStyle(Style style)
        {
            inPopulation = true;
            this.Value.Value = style.FillProperties.Type;
            inPopulation = false;
        }

        [Description("The button UI was clicked for this modifier.")]
        public void OnClick()
        {
            if (!inPopulation)
            {
                // Reassigns the current value unchanged, then raises ValueChanged so subscribers
                // react to the existing fill type.
                this.Value.Value = this.Value.Value;
                this.RaiseValueChangedEvent();
            }
        }

        #endregion

        #region IDesktopDropModifier Members

        [Description("The drop down UI was clicked for this modifier")]
        public void OnDropDown(int x, int y)
        {
            CoolMenuOrganizer organizer = new CoolMenuOrganizer();
            ContextMenu contextMenu = new ContextMenu();

            // Enum.GetValues returns the members ordered by their underlying values, which fixes
            // the menu order.
            Array fillTypes = Enum.GetValues(typeof (FillType));

            foreach (FillType fillType in fillTypes)
            {
                // Inserting at the current item count appends, so each fill type takes the next
                // position with its value, label, image and the shared click handler.
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count,
                    new ValueMenuItem(fillType, this.FillTypeString(fillType),
                    this.FillTypeImage(fillType), new EventHandler(contextMenu_Click)));
            }

            organizer.AttachMenu(contextMenu);
            // x and y are screen coordinates; PointToClient turns them into the owner's client
            // coordinates for the menu.
            ContextMenuHandler.ShowMenu(owner, contextMenu, 
                owner.PointToClient(new Point(x, y)), true);
            organizer.Dispose();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            owner = null;
            // After this Value returns null, so later calls to ApplyStyle, OnClick or
            // GetTransparentValueImage throw a NullReferenceException.
            modifierValue = null;
        }

        #endregion

        #region Events generated by this Class

        [Description("Raise the ValueChanged event")]
        private void RaiseValueChangedEvent()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        [Description("Raise the PropertyChanged event")]
        private void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        [Description("Handles the MenuItem Click event handler for the context menu.")]
        private void contextMenu_Click(object sender, EventArgs e)
        {
            // Ignores clicks during population and any sender that is not a ValueMenuItem; the
            // item's Value is the fill type it was given in OnDropDown.
            if (!inPopulation && sender as ValueMenuItem != null)
            {
                ValueMenuItem item = sender as ValueMenuItem;
                this.Value.Value = (FillType)item.Value;
                this.RaiseValueChangedEvent();
            }
        }

        #endregion
    }
}
