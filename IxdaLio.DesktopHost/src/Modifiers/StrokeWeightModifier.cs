/*
 * Provides two desktop modifiers that each hold one ModifierValue: one for the outline line weight
 * of a Style and one for its outline colour. Each modifier is loaded from a style by
 * InitializeFromStyle, changed by the user through a button click or a drop-down, and written back
 * by ApplyStyle. A change made by the user raises ValueChanged, while a load raises nothing,
 * because inPopulation is set for the whole load and every UI handler checks it. The weight
 * modifier shows a context menu of weights with small preview images, which it draws once per
 * weight type and caches until Dispose. The colour modifier places a ColorPickerControl on the
 * owner's top-level form and tears it down after a pick or a cancel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.ToolboxCore;
using IxdaLio.ToolBox.ColorPicker;
using IxdaLio.DesktopHost;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Stroke Weight Modifier class.
    /// </summary>
    [Description("Stroke Weight Modifier class.")]
    public sealed class StrokeWeightModifier : IDesktopDropModifier, IDesktopModifier, IDisposable
    {
        [Description("The dictionary of transparent images for the values.")]
        TransparentImageDictionary images;
        [Description("The enabled flag for the modifier.")]
        bool enabled = true;
        [Description("The in-population semaphore flag for this modifier.")]
        bool inPopulation = false;
        [Description("The modifier value for this modifier.")]
        ModifierValue modifierValue;
        [Description("The desktop host owner for this modifier.")]
        DesktopHost owner = null;

        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ValueChanged event
        /// </summary>
        [Description("The ValueChanged event")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public StrokeWeightModifier(DesktopHost owner) : base()
        {
            this.owner = owner;
            // Starts at the Normal preset weight until a style is loaded.
            this.modifierValue = new ModifierValue(new LineWeight(LineWeightType.Normal), "Weight", Shortcut.None);
            images = new TransparentImageDictionary();
        }

        /// <summary>
        /// Applies the change in style for this modifier.
        /// </summary>
        [Description("Applies the change in style for this modifier.")]
        public void ApplyStyle(Style style)
        {
            // Copies the current weight into the style's outline; the value is expected to hold a
            // LineWeight, which is what the constructor and the menu handler store.
            style.OutlineProperties.Weight = (LineWeight)Value.Value;
        }

        /// <summary>
        /// Handle the MenuItem Click event handler for the context menu
        /// </summary>
        [Description("Handle the MenuItem Click event handler for the context menu")]
        void contextMenu_Click(object sender, EventArgs e)
        {
            // Menu selections that arrive while a style is being loaded are ignored, and so is any
            // sender that is not a menu item.
            if (!inPopulation && (sender is CoolMenuItem))
            {
                ValueMenuItem menuItem = sender as ValueMenuItem;
                LineWeight weight = (LineWeight)menuItem.Value;
                // Choosing a Custom-type entry swaps its weight for one typed into an editor that
                // is seeded with the current weight; closing the editor with anything but OK drops
                // the selection, leaves the value as it was and raises nothing.
                if (weight.Type == LineWeightType.Custom)
                {
                    StrokeCustomWeightEditor editor = new StrokeCustomWeightEditor();
                    editor.CurrentWeight = ((LineWeight)Value.Value).Weight;
                    if (editor.ShowDialog() == DialogResult.OK)
                        weight = new LineWeight(editor.CurrentWeight);
                    else
                        return;
                }
                
                // Clamps the chosen weight into the StyleLineWeight range, so an editor entry
                // above MaxWeight is stored as MaxWeight and one below MinWeight as MinWeight.
                if (weight.Weight < StyleLineWeight.MinWeight)
                    weight = new LineWeight(StyleLineWeight.MinWeight);
                else if (weight.Weight > StyleLineWeight.MaxWeight)
                    weight = new LineWeight(StyleLineWeight.MaxWeight);

                // ValueChanged is raised even when the chosen weight equals the current one, so
                // picking the same entry again still re-applies it.
                Value.Value = weight;
                RaiseValueChangedEvent();
            }
        }

        /// <summary>
        /// Disposes every cached preview image and drops the owner and value references; a second
        /// call finds images null and skips the image loop.
        /// </summary>
        public void Dispose()
        {
            if (images != null)
            {
                foreach (DictionaryEntry entry in images)
                    (entry.Value as Image).Dispose();
                images = null;
            }
            owner = null;
            modifierValue = null;
        }

        /// <summary>
        /// Returns a transparent Image for the current value.
        /// </summary>
        [Description("Returns a transparent Image for the current value.")]
        public Image GetTransparentValueImage()
        {
            // Returns the cached preview for the current weight's type, drawing and caching it on
            // first use.
            return LineWeightImage((LineWeight)Value.Value);
        }

        /// <summary>
        /// Initializes the modifier from the given style.
        /// </summary>
        [Description("Initializes the modifier from the given style.")]
        public void InitializeFromStyle(Style style)
        {
            // The flag brackets the assignment so that UI handlers running meanwhile ignore their
            // input, and no ValueChanged is raised for a load.
            inPopulation = true;
            Value.Value = style.OutlineProperties.Weight;
            inPopulation = false;
        }

        /// <summary>
        /// Get the transparent image for the given weight.
        /// </summary>
        [Description("Get the transparent image for the given weight.")]
        Image LineWeightImage(LineWeight weight)
        {
            // The cache is keyed by type only, so all weights of one type share the first image
            // drawn for that type, and a Custom image never depends on the weight.
            if (images.Contains(weight.Type))
                return images[weight.Type];
            else
            {
                const int Border = 0;
                // With Border at 0 the bitmap is 32 by 16 pixels; a larger Border grows each side
                // by twice its value, but the line below still starts at x 0 on row 7.
                Bitmap image = new Bitmap(32 + 2 * Border, 16 + 2 * Border, PixelFormat.Format32bppArgb);
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    // Magenta serves only as a key colour: MakeTransparent later turns every
                    // magenta pixel transparent, so the line must not be drawn in magenta.
                    graphics.Clear(Color.Magenta);
                    using (Pen pen = new Pen(Color.FromArgb(200, 200, 200), 1))
                    {
                        // Custom weights get a 1-pixel line in their own colour; other types keep
                        // the grey pen and take their width from the weight in pixels at the page
                        // viewer's horizontal DPI, doubled, e.g. a weight of 1.5 pixels draws a
                        // 3-pixel line.
                        if (weight.Type == LineWeightType.Custom)
                            pen.Color = Color.FromArgb(128, 191, 20);
                        else
                            pen.Width = (float)(weight.Weight.GetPixel(owner.PageViewer.DpiX) * 2);
                        // A horizontal line across the full 32-pixel width on row 7, near the
                        // vertical middle of the 16-pixel image; a wide pen spreads about equally
                        // above and below that row.
                        graphics.DrawLine(pen, 0, 7, 32 - 1, 7);
                    }
                }
                if (image != null)
                     image.MakeTransparent(Color.Magenta);
                // Stored after transparency is applied, so later calls for the same type return
                // this same image object, which menu items and callers share and which only
                // Dispose should dispose.
                images.Add(weight.Type, image);
                return image;
            }
        }

        /// <summary>
        /// Get the string (friendly UI name) for the given weight type.
        /// </summary>
        [Description("Get the string (friendly UI name) for the given weight type.")]
        string LineWeightTypeString(LineWeightType weightType)
        {
            // Any type without a case here, including a value the enum does not name, shows the
            // **error** label in the menu.
            switch (weightType)
            {
                case LineWeightType.Custom:
                    return "Custom...";
                case LineWeightType.Normal:
                    return "Normal";
                case LineWeightType.Thin:
                    return "Thin";
                case LineWeightType.Thick:
                    return "Thick";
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
            // A plain button click re-submits the current weight unchanged and raises ValueChanged
            // so listeners apply it again; clicks during a style load are ignored.
            if (!inPopulation)
            {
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
            // Builds a fresh menu on each drop-down with entries in a fixed order (Normal, Thin,
            // Thick, then a weight built from 3 pixels); each entry carries its LineWeight, a
            // label and the cached preview, and all of them share contextMenu_Click.
            CoolMenuOrganizer organizer = new CoolMenuOrganizer();
            ContextMenu menu = new ContextMenu();
            LineWeight weight;
            weight = new LineWeight(LineWeightType.Normal);
            menu.MenuItems.Add(menu.MenuItems.Count, new ValueMenuItem(weight,
                                                   LineWeightTypeString(weight.Type),
                                                   LineWeightImage(weight), 
                                                   new EventHandler(contextMenu_Click)));
            weight = new LineWeight(LineWeightType.Thin);
            menu.MenuItems.Add(menu.MenuItems.Count, new ValueMenuItem(weight,
                                                   LineWeightTypeString(weight.Type),
                                                   LineWeightImage(weight),
                                                   new EventHandler(contextMenu_Click)));
            weight = new LineWeight(LineWeightType.Thick);
            menu.MenuItems.Add(menu.MenuItems.Count, new ValueMenuItem(weight,
                                                   LineWeightTypeString(weight.Type),
                                                   LineWeightImage(weight),
                                                   new EventHandler(contextMenu_Click)));
            // The fourth entry is built from a measured value rather than a preset type; its label
            // and preview come from whatever type LineWeight assigns to that value.
            weight = new LineWeight(
                UnitPixel.FromPixel(3, 
                                MeasurementUnitType.Pixel));
            menu.MenuItems.Add(menu.MenuItems.Count, new ValueMenuItem(weight,
                                                   LineWeightTypeString(weight.Type),
                                                   LineWeightImage(weight),
                                                   new EventHandler(contextMenu_Click)));

            // The organizer is attached before the menu is shown and disposed once ShowMenu
            // returns; the screen point x, y is converted to the owner's client coordinates for
            // placement.
            organizer.AttachMenu(menu);
            ContextMenuHandler.ShowMenu(owner, menu, owner.PointToClient(new Point(x, y)), true);
            organizer.Dispose();
        }

        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        [Description("Raise the PropertyChanged event")]
        void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            // With no subscribers the event is null, so the check skips the call; the event args
            // are built either way.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Raise the ValueChanged event
        /// </summary>
        [Description("Raise the ValueChanged event")]
        void RaiseValueChangedEvent()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        [Description("The enabled flag for the modifier.")]
        public bool Enabled
        {
            get {return enabled;}
            set 
            {
                // PropertyChanged for Enabled fires only on a real change, so setting the same
                // value twice raises it once.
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
            get {return "Stroke Weight";}
        }
        
        /// <summary>
        /// The ModifierValue for the modifier.
        /// </summary>
        [Description("The ModifierValue for the modifier.")]
        public ModifierValue Value
        {
            get {return modifierValue;}
        }
    }

    /// <summary>
    /// Stroke Color Modifier class.
    /// </summary>
    [Description("Stroke Color Modifier class.")]
    public sealed class StrokeColorModifier : IDesktopDropModifier, IDesktopModifier
    {
        [Description("The enabled flag for the modifier.")]
        bool enabled = true;
        /// <summary>
        /// Set only inside InitializeFromStyle; while it is true both picker handlers do nothing at
        /// all.
        /// </summary>
        [Description("The in-population semaphore flag for this modifier.")]
        bool inPopulation = false;
        [Description("The modifier value for this modifier.")]
        ModifierValue modifierValue;
        [Description("The desktop host owner for this modifier.")]
        DesktopHost owner = null;

        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ValueChanged event, raised when the latched value is changed.
        /// </summary>
        [Description("The ValueChanged event, raised when the latched value is changed.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public StrokeColorModifier(DesktopHost owner) : base()
        {
            this.owner = owner;
            // Starts as black until a style is loaded.
            this.modifierValue = new ModifierValue(System.Drawing.Color.Black, "Color", Shortcut.None);
        }

        /// <summary>
        /// Sets the stroke color of a Style.
        /// </summary>
        [Description("Sets the stroke color of a Style.")]
        public void ApplyStyle(Style style)
        {
            style.OutlineProperties.Color = (Color)Value.Value;
        }

        /// <summary>
        /// Handle the ColorPickerControl Cancelled event.
        /// </summary>
        [Description("Handle the ColorPickerControl Cancelled event.")]
        void colorPicker_Cancelled(object sender, EventArgs e)
        {
            // A cancel leaves the value untouched and raises nothing; the picker is unhooked from
            // both handlers before it is disposed, so no further events from it reach this
            // modifier.
            if (!inPopulation)
            {
                ColorPickerControl colorPicker = sender as ColorPickerControl;
                if (colorPicker != null)
                {
                    colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
                    colorPicker.Cancelled -= new EventHandler(colorPicker_Cancelled);
                    colorPicker.Dispose();
                }
            }
        }

        /// <summary>
        /// Handle the ColorPickerControl SelectedColorChanged event.
        /// </summary>
        [Description("Handle the ColorPickerControl SelectedColorChanged event.")]
        void colorPicker_SelectedColorChanged(object sender, SelectedColorChangedEventArgs e)
        {
            if (!inPopulation)
            {
                // The new colour is stored and announced first; then the picker is unhooked and
                // disposed the same way as on cancel, so each picker serves a single choice.
                Value.Value = e.SelectedColor;
                RaiseValueChangedEvent();
                ColorPickerControl colorPicker = sender as ColorPickerControl;
                if (colorPicker != null)
                {
                    colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
                    colorPicker.Cancelled -= new EventHandler(colorPicker_Cancelled);
                    colorPicker.Dispose();
                }
            }
        }

        /// <summary>
        /// Initializes the modifier using the given style.
        /// </summary>
        [Description("Initializes the modifier using the given style.")]
        public void InitializeFromStyle(Style style)
        {
            // Loads the style's outline colour without raising ValueChanged.
            inPopulation = true;
            Value.Value = style.OutlineProperties.Color;
            inPopulation = false;
        }
        
        /// <summary>
        /// The button UI was clicked for this modifier.
        /// </summary>
        [Description("The button UI was clicked for this modifier.")]
        public void OnClick()
        {
            if (!inPopulation)
            {
                // Re-submits the current colour unchanged and raises ValueChanged so listeners
                // apply it again; clicks during a load are ignored.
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
            // Each drop-down creates a new picker as a child control of the owner's top-level
            // form, located at the screen point x, y converted to that form's client coordinates;
            // the two handlers attached here are what later remove and dispose it.
            ColorPickerControl colorPicker = new ColorPickerControl(true);
            colorPicker.BackColor = SystemColors.Menu;
            colorPicker.SelectedColor = (Color)Value.Value;
            colorPicker.Location = owner.TopLevelControl.PointToClient(new Point(x, y));
            colorPicker.SelectedColorChanged += new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
            colorPicker.Cancelled += new EventHandler(colorPicker_Cancelled);
            owner.TopLevelControl.Controls.Add(colorPicker);
            // Bringing the picker to the front and selecting it puts it above the form's other
            // controls and gives it focus.
            colorPicker.BringToFront();
            colorPicker.Select();
        }
                
        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        [Description("Raise the PropertyChanged event")]
        void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Raise the ValueChanged event
        /// </summary>
        [Description("Raise the ValueChanged event")]
        void RaiseValueChangedEvent()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        [Description("The enabled flag for the modifier.")]
        public bool Enabled
        {
            get {return enabled;}
            set 
            {
                // Like the weight modifier, PropertyChanged for Enabled fires only when the flag
                // actually changes.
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
            get {return "Stroke Color";}
        }

        /// <summary>
        /// The value of the modifier.
        /// </summary>
        [Description("The value of the modifier.")]
        public ModifierValue Value
        {
            get {return modifierValue;}
        }
    }
}
