/*
 * Builds a drop-down color editor with three tabs: a Custom tab hosting a ColorPickerControl, and
 * owner-drawn lists of system colors and named colors gathered by reflection. Every pick, from the
 * picker, a click or Return, goes through RaiseSelectedColorChangedEvent to
 * OnSelectedColorChanged. That method notifies subscribers, stores the color through the Value
 * setter and closes the drop-down through the editor service. The Value setter also syncs the
 * picker, selects the matching list entry and switches to its tab, so callers set Value before
 * showing the control and read it afterward, as ExtendedColorEditor does.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace IxdaLio.ToolBox.ColorPicker
{
    public class DesignColorEditor : UserControl
    {
        #region Event Fields

        /// <summary>
        /// SelectedColorChanged, raised when the selected color changes.
        /// </summary>
        public event SelectedColorChangedEventHandler SelectedColorChanged;
        /// <summary>
        /// Cancelled, raised when the color selection is cancelled.
        /// </summary>
        public event EventHandler Cancelled;

        #endregion Event Fields

        #region Public Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DesignColorEditor( IWindowsFormsEditorService editorService )
        {
            // Store the editor service
            this.editorService = editorService;

            // Required for Windows Form Designer support
            InitializeComponent( );

            // Populate system colors
            Array systemColorsArray = (Array)((Array)this.SystemColors).Clone();
            // Sorts a clone rather than the cached array, so the SystemColors cache keeps its
            // reflection order while the list shows the comparer's order.
            Array.Sort(systemColorsArray, new SystemColorComparer( ) );
            // Each color is wrapped in a ColorListItem, which the measure, draw and click handlers
            // cast list items back to.
            foreach ( Color color in systemColorsArray )
                systemColorList.Items.Add( new ColorListItem( color ) );

            // Populate web colors
            Array webColorsArray = (Array)((Array)this.WebColors).Clone();
            // Same clone-then-sort step as above, applied to the named colors from the WebColors
            // cache.
            Array.Sort(webColorsArray, new WebColorComparer( ) );
            foreach ( Color color in webColorsArray )
                webColorList.Items.Add( new ColorListItem( color ) );

            // Create the color picker control
            colorPicker = new ColorPickerControl( true );
            // EditorMode is set before the picker is placed on the Custom tab, with its top-left
            // corner at (8, 8) inside the tab page.
            colorPicker.EditorMode = true;
            colorPicker.Location = new System.Drawing.Point( 8, 8 );
            customColorTabPage.Controls.Add( colorPicker );

            // Register for color selection events from the color picker
            colorPicker.SelectedColorChanged += new SelectedColorChangedEventHandler( colorPicker_SelectedColorChanged );
            // Both picker events are relayed through this control's own raise methods, so picker
            // selections follow the same path as list selections.
            colorPicker.Cancelled += new EventHandler( colorPicker_Cancelled );
        }
        #endregion Public Constructors
        #region Event Raising Methods

        /// <summary>
        /// Raise the SelectedColorChanged event
        /// </summary>
        protected void RaiseSelectedColorChangedEvent( Color selectedColor )
        {
            OnSelectedColorChanged( new SelectedColorChangedEventArgs( selectedColor ) );
        }

        /// <summary>
        /// Raise the Cancelled event
        /// </summary>
        protected void RaiseCancelledEvent()
        {
            OnCancelled( EventArgs.Empty );
        }

        #endregion Event Raising Methods

        #region Protected Event Invokation Methods

        /// <summary>
        /// Allow internal handling of the SelectedColorChanged event
        /// </summary>
        protected virtual void OnSelectedColorChanged( SelectedColorChangedEventArgs e )
        {
            // Subscribers run before Value is updated, so reading Value inside a handler still
            // returns the previous color.
            if ( SelectedColorChanged != null )
                SelectedColorChanged( this, e );

            // Set the edit value
            Value = e.SelectedColor;
            
            // Close the drop-down
            if (editorService != null)
                editorService.CloseDropDown();
        }

        /// <summary>
        /// Allow internal handling of the Cancelled event
        /// </summary>
        protected virtual void OnCancelled( EventArgs e )
        {
            // Unlike OnSelectedColorChanged, this neither changes Value nor closes the drop-down.
            if ( Cancelled != null )
                Cancelled( this, e );
        }
        #endregion Protected Event Invokation Methods
        #region Event Handlers
        private void colorPicker_SelectedColorChanged( object sender, SelectedColorChangedEventArgs e )
        {
            RaiseSelectedColorChangedEvent( e.SelectedColor);
        }

        private void colorPicker_Cancelled( object sender, EventArgs e )
        {
            RaiseCancelledEvent();
        }

        /// <summary>
        /// Raised per item because both lists use OwnerDrawVariable; height is max(10, text height)
        /// and width is 24 + 4 + text width, so a name measuring 60 by 13 gives a row 88 wide and
        /// 13 high.
        /// </summary>
        private void colorList_MeasureItem( object sender, MeasureItemEventArgs e )
        {
            // If the item is a color list item, then add a checkmark size to the width
            if ( (sender as ColorListBox).Items[e.Index] is ColorListItem )
            {
                ColorListItem item = (sender as ColorListBox).Items[e.Index] as ColorListItem;

                // NoWrap with the large layout width keeps the name on one line, so its full
                // single-line width is measured.
                using ( StringFormat format = new StringFormat( StringFormatFlags.NoWrap ) )
                {
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    format.HotkeyPrefix = HotkeyPrefix.Hide;
                    format.FormatFlags |= StringFormatFlags.NoWrap;

                    // Measure the string
                    SizeF sizeF = e.Graphics.MeasureString( item.Color.Name, Font, 10000, format );

                    // Make sure the height is either the color chip height or higher so that it fits
                    e.ItemHeight = Math.Max( DesignColorEditor.ColorChipHeight, (int)sizeF.Height );

                    // Add the color chip width and the space between it and the string
                    e.ItemWidth = DesignColorEditor.ColorChipWidth + DesignColorEditor.ColorChipSpacing + (int)sizeF.Width;
                }
            }
        }

        /// <summary>
        /// Paints a black-outlined chip of the item's color at the left, vertically centred, then
        /// the color's Name beside it; with row height 14 the chip's top is Top + 1 + (14 - 10) / 2
        /// = Top + 3, and its size is 22 by 8.
        /// </summary>
        private void colorList_DrawItem( object sender, DrawItemEventArgs e )
        {
            // The background follows the list's selection state, so a selected row is highlighted
            // before the chip and text are painted over it.
            e.DrawBackground();

            // Set the graphics rendering hints
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            if ( (sender as ColorListBox).Items[e.Index] is ColorListItem )
            {
                ColorListItem item = (sender as ColorListBox).Items[e.Index] as ColorListItem;

                // See if the string would fit on one line
                using ( StringFormat format = new StringFormat( StringFormatFlags.NoWrap ) )
                {
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    format.HotkeyPrefix = HotkeyPrefix.Hide;
                    format.FormatFlags |= StringFormatFlags.NoWrap;

                    // Figure out where to draw the color chip
                    Rectangle colorChipRect = new Rectangle( e.Bounds.Left + 1, e.Bounds.Top + 1 + ( e.Bounds.Height - DesignColorEditor.ColorChipHeight ) / 2, DesignColorEditor.ColorChipWidth - 2, DesignColorEditor.ColorChipHeight - 2 );

                    // Fill the color chip
                    using ( Brush brush = new SolidBrush( item.Color ) )
                        e.Graphics.FillRectangle( brush, colorChipRect );

                    // Outline the color chip
                    using ( Pen pen = new Pen( Color.Black ) )
                        e.Graphics.DrawRectangle( pen, colorChipRect );

                    // Draw the string next to the color chip
                    using( Brush brush = new SolidBrush( e.ForeColor ) )
                    {
                        // Draw the text representation of the color
                        Rectangle stringRectangle = new Rectangle( e.Bounds.Left + DesignColorEditor.ColorChipWidth + DesignColorEditor.ColorChipSpacing, e.Bounds.Top, e.Bounds.Width - DesignColorEditor.ColorChipWidth + DesignColorEditor.ColorChipSpacing, e.Bounds.Height );
                        // Uses the control's Font, the same one MeasureItem measured with, so the
                        // drawn name fits the row size computed there.
                        e.Graphics.DrawString( item.Color.Name, Font, brush, stringRectangle, format );
                    }
                }

                // The focus rectangle is drawn only for ColorListItem entries, after the chip and
                // text.
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Return reaches this handler only because ColorListBox reports it as an input key; it
        /// commits the selection exactly as a click does.
        /// </summary>
        private void colorList_KeyDown( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Return )
                colorList_Click( sender, EventArgs.Empty );
        }

        /// <summary>
        /// Does nothing when no item is selected; otherwise the selected entry's color is raised,
        /// which also sets Value and closes the drop-down.
        /// </summary>
        private void colorList_Click( object sender, System.EventArgs e )
        {
            // Pass through the color
            if ( (sender as ColorListBox).SelectedItem != null )
                RaiseSelectedColorChangedEvent( ( (sender as ColorListBox).SelectedItem as ColorListItem ).Color );
        }

        /// <summary>
        /// Moves focus to the new tab's first control: the list on the System and Web tabs, or the
        /// picker that the constructor adds to the Custom tab. The count check skips a tab with no
        /// controls.
        /// </summary>
        private void colorTabControl_SelectedIndexChanged( object sender, System.EventArgs e )
        {
            if ( colorTabControl.SelectedTab != null && colorTabControl.SelectedTab.Controls.Count != 0 )
                colorTabControl.SelectedTab.Controls[0].Focus();
        }
        #endregion Event Handlers

        #region Private Fields
        /// <summary>
        /// Created in the constructor and kept in step with the stored color by the Value setter.
        /// </summary>
        private ColorPickerControl colorPicker = null;
        /// <summary>
        /// May be null, in which case OnSelectedColorChanged skips closing the drop-down.
        /// </summary>
        private IWindowsFormsEditorService editorService = null;
        /// <summary>
        /// The raw stored color; the Value getter may hand back a named color with equal ARGB in
        /// its place.
        /// </summary>
        private Color color = System.Drawing.Color.Empty;

        /// <summary>
        /// Lazy caches behind the SystemColors and WebColors properties; null means the reflection
        /// scan has not run yet.
        /// </summary>
        private object[] systemColors = null;
        private object[] webColors = null;

        private Container components = null;
        #endregion Private Fields

        #region Private Constants
        /// <summary>
        /// Chip size and chip-to-text gap, shared by MeasureItem and DrawItem so measured row sizes
        /// match what is painted.
        /// </summary>
        private const int ColorChipHeight = 10;
        private const int ColorChipWidth = 24;
        private const int ColorChipSpacing = 4;
        private TabPage customColorTabPage;
        private TabPage systemColorTabPage;
        private TabControl colorTabControl;
        private ColorListBox systemColorList;
        private TabPage webColorTabPage;
        private ColorListBox webColorList;
        #endregion Private Constants

        #region Public Properties
        /// <summary>
        /// The current value for the color editor.
        /// </summary>
        public  object Value
        {
            // Returns the first named color whose ARGB equals the stored one, so
            // Color.FromArgb(255, 0, 0) comes back as the named Red. Where two names share a
            // value, such as Aqua and Cyan, the one reflection lists first wins. An unmatched
            // color is returned unchanged.
            get
            {
                // See if the color is a web-safe color
                foreach ( Color c in this.WebColors )
                    if ( c.ToArgb() == color.ToArgb() )
                        return c;

                // If its not a web-safe color, return it as-is
                return color;
            }
            // Null becomes Color.Empty; any other value that is not a boxed Color makes the
            // unboxing cast throw InvalidCastException.
            set
            {
                // Store the color
                color = ( value == null ) ? System.Drawing.Color.Empty : (Color)value;

                // Tell the color picker about the selected color
                colorPicker.SelectedColor = color;

                // Select the tab for whichever list has the color if there is one
                TabPage tabPageToSelect = customColorTabPage;
                // Web colors are searched first, so a color found in both lists selects the Web
                // tab, and the system list keeps its previous selection.
                bool colorSelected = false;

                // Look for the color in the web colors
                foreach ( ColorListItem item in webColorList.Items )
                    if ( item.Color.ToArgb() == color.ToArgb() )
                    {
                        if ( !colorSelected )
                            tabPageToSelect = webColorTabPage;

                        // Matching is by ARGB value, so an unnamed color with the same value as a
                        // named entry still selects that entry.
                        webColorList.SelectedItem = item;
                        colorSelected = true;
                        break;
                    }

                // Look for the color in the system colors if necessary
                if ( !colorSelected )
                {
                    foreach ( ColorListItem item in systemColorList.Items )
                        if ( item.Color.ToArgb() == color.ToArgb() )
                        {
                            if ( !colorSelected )
                                tabPageToSelect = systemColorTabPage;

                            systemColorList.SelectedItem = item;
                            colorSelected = true;
                            break;
                        }
                }

                // If neither list matched, the Custom tab is selected; switching to a different
                // tab raises SelectedIndexChanged, which moves focus to that tab's first control.
                colorTabControl.SelectedTab = tabPageToSelect;
            }
        }

        /// <summary>
        /// Collects each public static Color property of System.Drawing.SystemColors once and
        /// caches the result; GetValue(null, null) reads a static, non-indexed property.
        /// </summary>
        private Object[] SystemColors
	{
		get
		{
            if (systemColors == null)
            {
                ArrayList colors = new ArrayList();
			
                // Find the public static properties on SystemColors that are of
                // type 'Color'
                PropertyInfo[] propertyInfo = typeof(System.Drawing.SystemColors).GetProperties(BindingFlags.Static | BindingFlags.Public);
                foreach (PropertyInfo i in propertyInfo)
                {
                    // Skip any that aren't Colors
                    if (i.PropertyType != typeof(Color))
                        continue;

                    // Add the color value
                    colors.Add(i.GetValue(null, null));
                }

                // Save off the array
                systemColors = colors.ToArray();
            }

            return systemColors;
		}
	}

        /// <summary>
        /// Same reflection scan over the Color struct itself, which yields its named colors such as
        /// Red and Transparent; static properties of other types are skipped.
        /// </summary>
        private Object[] WebColors
        {
            get
            {
                if (webColors == null)
                {
                    ArrayList colors = new ArrayList();

                    // Find the public static properties on Colors that are of
                    // type 'Color'
                    PropertyInfo[] propertyInfo = typeof(Color).GetProperties(BindingFlags.Static | BindingFlags.Public);
                    foreach (PropertyInfo i in propertyInfo)
                    {
                        // Skip any that aren't Colors
                        if (i.PropertyType != typeof(Color))
                            continue;

                        // Add the color value
                        colors.Add(i.GetValue(null, null));
                    }

                    // Save off the array
                    webColors = colors.ToArray();
                }

                return webColors;
            }
        }
        #endregion Public Properties
        #region Protected Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The finally block runs base.Dispose even if disposing the components container
            // throws.
            try
            {
                if ( disposing )
                {
                    if ( components != null )
                    {
                        components.Dispose();
                        components = null;
                    }
                }
            }
            finally
            {
                // Always call the base
                base.Dispose( disposing );
            }
        }
        #endregion Protected Methods
        #region Private Methods

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.colorTabControl = new System.Windows.Forms.TabControl();
            this.customColorTabPage = new System.Windows.Forms.TabPage();
            this.systemColorTabPage = new System.Windows.Forms.TabPage();
            this.systemColorList = new IxdaLio.ToolBox.ColorPicker.ColorListBox();
            this.webColorTabPage = new System.Windows.Forms.TabPage();
            this.webColorList = new IxdaLio.ToolBox.ColorPicker.ColorListBox();
            this.colorTabControl.SuspendLayout();
            this.systemColorTabPage.SuspendLayout();
            this.webColorTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // colorTabControl
            // 
            this.colorTabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.customColorTabPage,
            this.systemColorTabPage,
            this.webColorTabPage});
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
            this.systemColorTabPage.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.systemColorList});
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
            this.systemColorList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.colorList_KeyDown);
            this.systemColorList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorList_DrawItem);
            this.systemColorList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.colorList_MeasureItem);
            this.systemColorList.Click += new System.EventHandler(this.colorList_Click);
            // 
            // webColorTabPage
            // 
            this.webColorTabPage.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.webColorList});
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
            this.webColorList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.colorList_KeyDown);
            this.webColorList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorList_DrawItem);
            this.webColorList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.colorList_MeasureItem);
            this.webColorList.Click += new System.EventHandler(this.colorList_Click);
            // 
            // DesignColorEditor
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.colorTabControl});
            this.Name = "DesignColorEditor";
            this.Size = new System.Drawing.Size(160, 232);
            this.colorTabControl.ResumeLayout(false);
            this.systemColorTabPage.ResumeLayout(false);
            this.webColorTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Private Methods
    }

}
