/*
 * Provides a drop-down color editor with three tabs: a custom picker, a sorted list of system
 * colors and a sorted list of named web colors. Every selection, whether a list click, Return in a
 * list or a picker change, goes through RaiseSelectedColorChangedEvent into
 * OnSelectedColorChanged. That method notifies listeners, stores the color through Value and
 * closes the editor service's drop-down. The color arrays are read by reflection on first use and
 * cached per instance. Setting Value finds the matching tab and list item by ARGB, trying web
 * colors first, then system colors, and falling back to the custom tab.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Windows.Forms.Design;

namespace IxdaLio.ToolBox.ColorPicker
{
    [Description("Design Color Editor class.")]
    public class DesignColorEditor : UserControl
    {
        /// <summary>
        /// The chip is 24 by 10 pixels with a 4-pixel gap before the text; drawing and measuring
        /// share these numbers so both produce the same layout.
        /// </summary>
        private const int ColorChipHeight = 10;
        private const int ColorChipSpacing = 4;
        private const int ColorChipWidth = 24;

        private ColorPickerControl colorPicker;
        private TabControl colorTabControl;
        private Container components;
        private TabPage customColorTabPage;
        /// <summary>
        /// May be null; it is used only to close the drop-down after a selection.
        /// </summary>
        private IWindowsFormsEditorService editorService;
        private ColorListBox systemColorList;
        /// <summary>
        /// Lazily filled by the SystemColors property and then reused for the life of this
        /// instance; webColors works the same way through WebColors.
        /// </summary>
        private object[] systemColors;
        private TabPage systemColorTabPage;
        private ColorListBox webColorList;
        private object[] webColors;
        private TabPage webColorTabPage;

        
        [Description("Constructor.")]
        public DesignColorEditor(IWindowsFormsEditorService editorService)
        {
            this.editorService = editorService;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Create our color picker control.
            colorPicker = new ColorPickerControl(true);
            colorPicker.EditorMode = true;
            colorPicker.Location = new Point(8, 8);
            customColorTabPage.Controls.Add(colorPicker);
            // Forwarding the picker's events makes custom choices follow the same path as list
            // selections.
            colorPicker.SelectedColorChanged += new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
            colorPicker.Cancelled += new EventHandler(colorPicker_Cancelled);
          
            // System colors
            Array systemArray = SystemColors.Clone() as Array;
            Array.Sort(systemArray, new SystemColorComparer());
            foreach (Color c in systemArray)
            {
                systemColorList.Items.Add(new ColorListItem(c));
            }
            // Web colors.
            Array webArray = WebColors.Clone() as Array;
            Array.Sort(webArray, new WebColorComparer());
            foreach (Color c in webArray)
            {
                webColorList.Items.Add(new ColorListItem(c));
            }
        }

        /// <summary>
        /// Shared by both lists; nothing is raised when a click lands without a selected item.
        /// </summary>
        private void colorList_Click(object sender, EventArgs e)
        {
           if((sender as ColorListBox).SelectedItem != null)
           {
               RaiseSelectedColorChangedEvent(((sender as ColorListBox).SelectedItem as ColorListItem).Color);
           }
        }

        /// <summary>
        /// Owner draw for both lists. With a 16-pixel-high item, the chip top is Top + 1 + (16 -
        /// 10) / 2 = Top + 4, and the chip is 22 by 8, so the black outline fits inside the 24 by
        /// 10 slot. The text starts 28 pixels from the left edge.
        /// </summary>
        private void colorList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Draw the background and the focus rectangle.
            e.DrawBackground();

            // Setup the graphics as appropriate.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
      
            // Get the list item.
            ColorListItem item = (sender as ColorListBox).Items[e.Index] as ColorListItem;
            // Items that are not ColorListItem get only their background drawn.
            if (item != null)
            {
                // Draw a no-wrapping string.
                using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
                {
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.HotkeyPrefix = HotkeyPrefix.Hide;
                    sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoWrap;

                    // Draw the color rectangle.
                    Rectangle chipRect = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1 + (e.Bounds.Height - ColorChipHeight) / 2, ColorChipWidth - 2, ColorChipHeight - 2);
                    using (Brush b = new SolidBrush(item.Color))
                    {
                        e.Graphics.FillRectangle(b, chipRect);
                    }
                    using (Pen p = new Pen(Color.Black))
                    {
                        e.Graphics.DrawRectangle(p, chipRect);
                    }

                    // Draw the text.
                    using (Brush b = new SolidBrush(e.ForeColor))
                    {
                        Rectangle rect = new Rectangle(e.Bounds.Left + ColorChipWidth + ColorChipSpacing, e.Bounds.Top, e.Bounds.Width - ColorChipWidth + ColorChipSpacing, e.Bounds.Height);
                        e.Graphics.DrawString(item.Color.Name, Font, b, rect, sf);
                    }
                }
                // Draw the focus rectangle.
                e.DrawFocusRectangle();
            }
        }

		private void colorList_KeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the highlighted color the same way a mouse click does.
            if(e.KeyCode == Keys.Return)
            {
                colorList_Click(sender,EventArgs.Empty);
            }
        }

        /// <summary>
        /// The lists use OwnerDrawVariable, so each item's size is measured here. A name measuring
        /// 13 by 60 gives an item 13 high and 24 + 4 + 60 = 88 wide, and an item is never shorter
        /// than the 10-pixel chip. The 10000 width limit with NoWrap keeps each name on one line.
        /// </summary>
        private void colorList_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Get the list item.
            ColorListItem item = (sender as ColorListBox).Items[e.Index] as ColorListItem;
            if (item != null)
            {
                // Calculate the text size.
                using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
                {
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.HotkeyPrefix = HotkeyPrefix.Hide;
                    sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoWrap;
                    SizeF textSz = e.Graphics.MeasureString(item.Color.Name, Font, 10000, sf);

                    e.ItemHeight = Math.Max(ColorChipHeight, (int)textSz.Height);
                    e.ItemWidth = ColorChipWidth + ColorChipSpacing + (int)textSz.Width;
                }
            }
        }

        private void colorPicker_Cancelled(object sender, EventArgs e)
        {
            RaiseCancelledEvent();
        }

        private void colorPicker_SelectedColorChanged(object sender, SelectedColorChangedEventArgs e)
        {
            RaiseSelectedColorChangedEvent(e.SelectedColor);
        }

        /// <summary>
        /// Moves focus to the first control on the newly chosen tab so the keyboard goes straight
        /// to its list or picker.
        /// </summary>
        private void colorTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((colorTabControl.SelectedTab != null) && (colorTabControl.SelectedTab.Controls.Count > 0))
            {
                colorTabControl.SelectedTab.Controls[0].Focus();
            }
        }

        [Description("Allow internal handling of the Cancelled event")]
        protected virtual void OnCancelled(EventArgs e)
        {
            // If someone is listening to us...
            if (Cancelled != null)
            {
                // Let them know.
                Cancelled(this, e);
            }
        }

        /// <summary>
        /// Order matters: listeners are told first, then Value syncs the picker, tab and list
        /// selection, and only then is the drop-down closed.
        /// </summary>
        [Description("Allow internal handling of the SelectedColorChanged event")]
        protected virtual void OnSelectedColorChanged(SelectedColorChangedEventArgs e)
        {  
            // If someone is listening to us...
            if (SelectedColorChanged != null)
            {
                // Let them know.
                SelectedColorChanged(this, e);
            }
            // Update the state of our instance.
            Value = e.SelectedColor;
     
            if ( editorService != null )
            {
                editorService.CloseDropDown();
            }
        }

        [Description("Raise the Cancelled event")]
        protected void RaiseCancelledEvent()
        {
            OnCancelled(EventArgs.Empty);
        }

        [Description("Raise the SelectedColorChanged event")]
        protected void RaiseSelectedColorChangedEvent(Color selectedColor)
        {
            OnSelectedColorChanged(new SelectedColorChangedEventArgs(selectedColor));
        }

        /// <summary>
        /// Reads every public static property of System.Drawing.SystemColors whose type is Color;
        /// properties of other types are skipped.
        /// </summary>
        private Object[] SystemColors
        {
            get
            {
                // If we have not cached the global system color list...
                if (systemColors == null)
                {
                    ArrayList al = new ArrayList();

                    // Get the current system colors.
                   
                        PropertyInfo[] properties = typeof(SystemColors).GetProperties(BindingFlags.Static | BindingFlags.Public);
                        foreach (PropertyInfo pi in properties)
                        {
                            if (pi.PropertyType == typeof(Color))
                            {
                                al.Add(pi.GetValue(null, null));
                            }
                        }
                  

                    // Cache the global system color list.
                    systemColors = al.ToArray();
                }
                return systemColors;
            }
        }

        [Description("The current value for the color editor.")]
        public object Value
        {
            // Returns the named web Color with the same ARGB when one exists, so an unnamed value
            // equal to red comes back as the named Red. When several names share an ARGB value,
            // the one first in the unsorted cached array wins.
            get
            {
                // Iterate over all of the web colors and
                // see if one has the same ARGB value.
                foreach (Color c in WebColors)
                {
                    if (c.ToArgb() == color.ToArgb())
                    {
                        return c;
                    }
                }
                return color;
            }
            set
            {
                // Null becomes Color.Empty, and any other non-Color value fails the unboxing cast.
                color = (value == null) ? Color.Empty : (Color)value;
                colorPicker.SelectedColor = color;

                // Default to the custom tab.
                TabPage tabPage = customColorTabPage;

                // Flag to know when we're done.
                bool foundMatch = false;

                // Iterate over all of the web colors and
                // see if one has the same ARGB value.
                foreach (ColorListItem item in webColorList.Items)
                {
                    Color c = item.Color;
                    if (c.ToArgb() == color.ToArgb())
                    {
                        if (!foundMatch)
                        {
                            tabPage = webColorTabPage;
                        }
                        // The search walks the sorted list, so the first match in display order is
                        // selected.
                        webColorList.SelectedItem = item;
                        foundMatch = true;
                        break;
                    }
                }

                // If we didn't find a web color, try the system colors.
                if (!foundMatch)
                {
                    // Runs only if no web color matched, so a system color whose current ARGB
                    // equals a web color opens the Web tab.
                    foreach (ColorListItem item in systemColorList.Items)
                    {
                        Color c = item.Color;
                        if (c.ToArgb() == color.ToArgb())
                        {
                            if (!foundMatch)
                            {
                                tabPage = systemColorTabPage;
                            }
                            systemColorList.SelectedItem = item;
                            foundMatch = true;
                            break;
                        }
                    }
                }

                // Update the current selected tab.
                colorTabControl.SelectedTab = tabPage;
            }
        }

        private Object[] WebColors
        {
            get
            {
                // If we have not cached the global web color list...
                if (webColors == null)
                {
                    ArrayList al = new ArrayList();
                    {

                        // Get all of the public static properties on the Color class.
                        PropertyInfo[] properties = typeof(Color).GetProperties(BindingFlags.Static | BindingFlags.Public);
                        foreach (PropertyInfo pi in properties)
                        {
                            if (pi.PropertyType == typeof(Color))
                            {
                                al.Add(pi.GetValue(null, null));
                            }
                        }
                    }
                    // Cache the global colors.
                    webColors = al.ToArray();
                }
                return webColors;
            }
        }

        
        [Description("Clean up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                    components = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Both lists share the same measure, draw, key and click handlers; the tab order is
        /// Custom, System, then Web, and the Custom tab starts selected.
        /// </summary>
        [Description("Required method for Designer support.")]
        [SuppressMessage("IxdaLio.Exception","NoCyclomaticComplexity",Justification = "This function is just complex.")]
        private void InitializeComponent()
        {
            this.colorTabControl = new System.Windows.Forms.TabControl();
            this.customColorTabPage = new System.Windows.Forms.TabPage();
            this.systemColorTabPage = new System.Windows.Forms.TabPage();
            this.systemColorList = new ColorListBox();
            this.webColorTabPage = new System.Windows.Forms.TabPage();
            this.webColorList = new ColorListBox();
            this.colorTabControl.SuspendLayout();
            this.systemColorTabPage.SuspendLayout();
            this.webColorTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // colorTabControl
            // 
            this.colorTabControl.Controls.Add(this.customColorTabPage);
            this.colorTabControl.Controls.Add(this.systemColorTabPage);
            this.colorTabControl.Controls.Add(this.webColorTabPage);
            this.colorTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorTabControl.Location = new System.Drawing.Point(0, 0);
            this.colorTabControl.Name = "colorTabControl";
            this.colorTabControl.SelectedIndex = 0;
            this.colorTabControl.Size = new System.Drawing.Size(160, 232);
            this.colorTabControl.TabIndex = 0;
            this.colorTabControl.SelectedIndexChanged += new System.EventHandler(this.colorTabControl_SelectedIndexChanged);
            // 
            // customColorTabPage
            // 
            this.customColorTabPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.customColorTabPage.Location = new System.Drawing.Point(4, 22);
            this.customColorTabPage.Name = "customColorTabPage";
            this.customColorTabPage.Size = new System.Drawing.Size(152, 206);
            this.customColorTabPage.TabIndex = 0;
            this.customColorTabPage.Text = "Custom";
            // 
            // systemColorTabPage
            // 
            this.systemColorTabPage.Controls.Add(this.systemColorList);
            this.systemColorTabPage.Location = new System.Drawing.Point(4, 22);
            this.systemColorTabPage.Name = "systemColorTabPage";
            this.systemColorTabPage.Size = new System.Drawing.Size(152, 206);
            this.systemColorTabPage.TabIndex = 1;
            this.systemColorTabPage.Text = "System";
            // 
            // systemColorList
            // 
            this.systemColorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.systemColorList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.systemColorList.IntegralHeight = false;
            this.systemColorList.Location = new System.Drawing.Point(0, 0);
            this.systemColorList.Name = "systemColorList";
            this.systemColorList.Size = new System.Drawing.Size(152, 206);
            this.systemColorList.TabIndex = 0;
            this.systemColorList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.colorList_MeasureItem);
            this.systemColorList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.colorList_KeyDown);
            this.systemColorList.Click += new System.EventHandler(this.colorList_Click);
            this.systemColorList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorList_DrawItem);
            // 
            // webColorTabPage
            // 
            this.webColorTabPage.Controls.Add(this.webColorList);
            this.webColorTabPage.Location = new System.Drawing.Point(4, 22);
            this.webColorTabPage.Name = "webColorTabPage";
            this.webColorTabPage.Size = new System.Drawing.Size(152, 206);
            this.webColorTabPage.TabIndex = 2;
            this.webColorTabPage.Text = "Web";
            // 
            // webColorList
            // 
            this.webColorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webColorList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.webColorList.IntegralHeight = false;
            this.webColorList.Location = new System.Drawing.Point(0, 0);
            this.webColorList.Name = "webColorList";
            this.webColorList.Size = new System.Drawing.Size(152, 206);
            this.webColorList.TabIndex = 1;
            this.webColorList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.colorList_MeasureItem);
            this.webColorList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.colorList_KeyDown);
            this.webColorList.Click += new System.EventHandler(this.colorList_Click);
            this.webColorList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorList_DrawItem);
            // 
            // DesignColorEditor
            // 
            this.Controls.Add(this.colorTabControl);
            this.Name = "DesignColorEditor";
            this.Size = new System.Drawing.Size(160, 232);
            this.colorTabControl.ResumeLayout(false);
            this.systemColorTabPage.ResumeLayout(false);
            this.webColorTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

       

        /// <summary>
        /// Raised when the custom picker reports that it was cancelled; no color is stored in that
        /// case.
        /// </summary>
        [Description("Cancelled, raised when the selected color changes.")]
        public event EventHandler Cancelled;

        /// <summary>
        /// Raised for every selection, before Value is updated and the drop-down closes.
        /// </summary>
        [Description("SelectedColorChanged, raised when the selected color changes.")]
        public event SelectedColorChangedEventHandler SelectedColorChanged;

        /// <summary>
        /// Backing value for Value; starts Empty until a color is set or chosen.
        /// </summary>
        private Color color = Color.Empty;
    }
}
