/*
 * Edits an element's text in place by placing a WinForms TextBox over the element's render area on
 * the viewer. The constructor creates the box and records the element, its parent collection and
 * the tool that was active before. Initialize makes the element visible, styles and sizes the box,
 * shows it, and subscribes to the box's keys, the element's property changes and the parent
 * collection's changes. Revoke undoes those steps and writes the text back only when not
 * cancelled. Enter or a mouse click commits, Escape or removal of the element cancels, and a left
 * click can hand control back to the predecessor tool.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;

namespace IxdaLio.DesktopHost.Tools
{
	/// <summary>
	/// Text Editor Tool class
	/// </summary>

    [Description( "Text Editor Tool class" )]
    public class TextEditorTool : DesktopTool
	{
	    // Public constructors

        [Description( "Constructor." )]
        public TextEditorTool( Element element, IDesktopTool predecessorTool )
		{
			// A null element is rejected up front, because Initialize, Revoke and both event
			// handlers dereference it without checks.
			if( element == null )
			{
				throw new ArgumentNullException( "element" );
			}
			this.element = element;
		    // Parent is null when the element's parent is not a BaseObjectCollection, and
		    // Initialize and Revoke then skip the collection subscription.
		    parent = this.element.Parent as BaseObjectCollection;
		    this.predecessorTool = predecessorTool;

            // The box exists from construction but joins the viewer's controls only in Initialize.
            editorTextBox = new TextBox();
		}

        [Description( "Draws the interactive drawing onto a graphics object." )]
        public override void Draw( Graphics graphics )
        {
        }

	    // Private methods

        [Description( "Handle the BaseObject PropertyChanged for the element" )]
        private void element_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
			// Reacts to any property whose name starts with "Style" or equals "LocalStyle". The
			// style's font is applied as is here, without the zoom scaling and 10 to 72 clamp used
			// in Initialize.
			if (e.PropertyName.StartsWith("Style") || e.PropertyName == "LocalStyle")
			{
				// Near, Center and Far string alignment map to Left, Center and Right text box
				// alignment. Any other value leaves the alignment unchanged.
				editorTextBox.Font = element.Style.TextProperties.Font;
				editorTextBox.ForeColor = element.Style.TextProperties.Color;
				switch (element.Style.TextProperties.HorizontalAlignment)
				{
					case StringAlignment.Near:
						editorTextBox.TextAlign = HorizontalAlignment.Left;
						break;
					case StringAlignment.Center:
						editorTextBox.TextAlign = HorizontalAlignment.Center;
						break;
					case StringAlignment.Far:
						editorTextBox.TextAlign = HorizontalAlignment.Right;
						break;
				}
			}
        }

        [Description( "Initializes the tool with the desktop host owner and page viewer." )]
        public override void Initialize( DesktopHost owner, PageViewer viewer )
        {
            base.Initialize( owner, viewer );

            // If the element cannot be scrolled into view centred, the page zooms to fit it
            // instead.
            if (!PageFunctionality.EnsureVisible(new SimpleElementCollection(element), ContentAlignment.MiddleCenter, false))
            {
                PageFunctionality.ZoomToElements(new SimpleElementCollection(element));
            }
            // The box starts with the element's current text. The element itself is written only
            // in Revoke, and only when not cancelled.
            editorTextBox.Text = element.Text;

		    // Scale the font by the zoom level, clamped to a readable size
		    float actualZoomFactor = (element.Page != null) ? (float)element.Page.ZoomLevel.Value / 100f : 1f;
		    // ZoomLevel is treated as a percentage. For example, a 12 point font at zoom 200
		    // becomes 24, and without a page the factor is 1.
		    float scaledSize = element.Style.TextProperties.Font.Size * actualZoomFactor;
		    // The size is clamped to the range 10 to 72. A 12 point font at zoom 50 gives 6, which
		    // is raised to 10, and 40 at zoom 300 gives 120, which is lowered to 72.
		    if (scaledSize < 10) scaledSize = 10;
		    else if (scaledSize > 72) scaledSize = 72;

		    editorTextBox.Font = new Font(element.Style.TextProperties.Font.FontFamily, scaledSize, 
		                                    element.Style.TextProperties.Font.Style);

		    editorTextBox.BorderStyle = BorderStyle.FixedSingle;

			switch (element.Style.TextProperties.HorizontalAlignment)
			{
				case StringAlignment.Near:
					editorTextBox.TextAlign = HorizontalAlignment.Left;
					break;
				case StringAlignment.Center:
					editorTextBox.TextAlign = HorizontalAlignment.Center;
					break;
				case StringAlignment.Far:
					editorTextBox.TextAlign = HorizontalAlignment.Right;
					break;
			}
            // Artistic text elements get a single-line box with no word wrap; other elements get a
            // multiline, wrapping box.
            editorTextBox.Multiline = !( element is ElementArtisticText );
            editorTextBox.WordWrap = !( element is ElementArtisticText );
            // AcceptsReturn lets Enter reach the box's KeyDown handler, where Enter with no
            // modifiers commits the edit.
            editorTextBox.AcceptsReturn = true;
            editorTextBox.AcceptsTab = true;
		    
            // The box is sized to the element's area in control pixels, then grown so it can hold
            // at least one line of the chosen font.
            Rectangle r = Viewer.GetElementRenderArea( element, typeof(ResizeHandle) );
		    // Width is raised to the font height and the growth is split around the centre. For a
		    // font height of 20 and a width of 12, the pad is 8, the width becomes 20 and X shifts
		    // left by 4.
		    if (r.Width < editorTextBox.Font.Height)
		    {
                int pad = editorTextBox.Font.Height - r.Width;
                r.Width += pad;
                r.X -= pad / 2;
            }
            // Height must reach the font height plus 8. For a font height of 20 and a height of
            // 10, the pad is 18 and Y moves up by 9.
            if (r.Height < editorTextBox.Font.Height + 8)
            {
                int pad = (editorTextBox.Font.Height + 8) - r.Height;
                r.Height += pad;
                r.Y -= pad / 2;
		    }
            editorTextBox.Bounds = r;
            // Adding the box to the viewer's controls makes it visible. Revoke removes it again.
            Viewer.Controls.Add( editorTextBox );

		    // The start event is raised once the box is shown; Revoke raises the matching end
		    // event.
		    Viewer.RaiseStartInteractiveEditEvent();

            // All text is selected and the box takes focus, so typing replaces the old text at
            // once.
            editorTextBox.SelectAll();
            editorTextBox.Select();

            // These three subscriptions are removed in Revoke, which must run to detach the tool
            // from the element and its collection.
            editorTextBox.KeyDown += new KeyEventHandler( textBox_KeyDown );
            element.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( element_PropertyChanged );            
            if( parent != null )
            {
                parent.CollectionChanged += new CollectionChangeEventHandler( parent_CollectionChanged );
            }
        }
        
        [Description( "Handles the double-click event for the editor." )]
        public override IDesktopTool OnDoubleClick( Point mouse, MouseButtons button )
        {
            return this;
        }
        
        [Description( "Handles the key down event for the editor." )]
        public override IDesktopTool OnKeyDown( KeyEventArgs keys )
        {
		    if( keys.KeyCode == Keys.Escape )
		    {
		        Revoke( true );
		        return null;
            }
            return this;
        }

        [Description( "Handles the key press event for the editor." )]
        public override IDesktopTool OnKeyPress( KeyPressEventArgs keys )
        {
            return this;
        }

        [Description( "Handles the key up event for the editor." )]
        public override IDesktopTool OnKeyUp( KeyEventArgs keys )
        {
            return this;
        }
        
        [Description( "Handles the mouse down event for the editor." )]
        public override IDesktopTool OnMouseDown( Point mouse, MouseButtons button )
        {
		    // Any click outside the box commits the edit first, since the box itself receives
		    // clicks inside it.
		    Revoke( false );

            // A right click asks the viewer to revoke the current tool without cancelling, and no
            // tool follows.
            if( button == MouseButtons.Right )
            {
                Viewer.RevokeCurrentTool( false );
                return null;
            }
            
            // The predecessor is resumed only when the host's current tool info builds a tool of
            // the same runtime type. BuildTool creates a fresh instance here just for this type
            // comparison.
            if( PredecessorTool != null && 
                Owner.CurrentToolInfo != null && 
                PredecessorTool.GetType() == Owner.CurrentToolInfo.BuildTool().GetType() )
            {
                // The predecessor is re-initialized with the same host and viewer, and the click
                // is forwarded to it; its result becomes this method's result.
                PredecessorTool.Initialize( Owner, Viewer );
                return PredecessorTool.OnMouseDown( mouse, button );
            }
		    // With no matching predecessor, null is returned, just as after a right click.
		    return null;
        }
        
        [Description( "Handle the mouse move event for the editor" )]
        public override IDesktopTool OnMouseMove( Point mouse, MouseButtons button )
        {
		    return this;
        }

        [Description( "Handles the mouse up event for the editor." )]
        public override IDesktopTool OnMouseUp( Point mouse, MouseButtons button )
        {
            return this;
        }

        [Description( "Handles the mouse wheel event for the editor." )]
        public override IDesktopTool OnMouseWheel( Point mouse, int delta )
        {
            return this;
        }

        [Description( "Handle the BaseObjectCollection CollectionChanged event" )]
        private void parent_CollectionChanged( object sender, System.ComponentModel.CollectionChangeEventArgs e )
        {
		    // Cancels editing when this exact element leaves its collection, or when the
		    // collection reports a Refresh with no element. Other changes are ignored.
		    if( ( e.Action == CollectionChangeAction.Remove && e.Element == element ) ||
                ( e.Action == CollectionChangeAction.Refresh && e.Element == null ) )
		    {
		        // Cancelling here discards the typed text rather than writing it to a removed
		        // element.
		        Viewer.RevokeCurrentTool( true );
            }
        }

        [Description( "Revokes the tool from the page viewer prematurely." )]
        public override void Revoke( bool cancel )
        {
            // Removing the handlers first means the element.Text assignment below does not raise
            // element_PropertyChanged back into this tool.
            editorTextBox.KeyDown -= new KeyEventHandler( textBox_KeyDown );
            element.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler( element_PropertyChanged );
            if( parent != null )
            {
                parent.CollectionChanged -= new CollectionChangeEventHandler( parent_CollectionChanged );
            }

		    // Paired with the start event raised in Initialize.
		    Viewer.RaiseEndInteractiveEditEvent();

		    Viewer.Controls.Remove( editorTextBox );

		    // Looks up the container control's private unvalidatedControl field by reflection. If
		    // the field is not found, the step is skipped.
		    FieldInfo info = typeof( ContainerControl ).GetField( "unvalidatedControl", BindingFlags.NonPublic | BindingFlags.Instance );
		    if( info != null )
		    {
		        // When the top-level control still holds the removed box as its unvalidated
		        // control, the reference is cleared so the form no longer points at a control that
		        // has left the viewer.
		        Control ctrl = info.GetValue( Viewer.TopLevelControl ) as Control;
		        if( ctrl == editorTextBox )
		        {
		            info.SetValue( Viewer.TopLevelControl, null );
		        }
		    }

		    // A cancelled edit leaves the element's text unchanged. Otherwise the box text is
		    // copied to the element as the last step, after the box is removed.
		    if( !cancel )
		    {
		        element.Text = editorTextBox.Text;
            }
        }

        [Description( "Handle the TextBox KeyDown event and checks if editing needs to be finished." )]
        private void textBox_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
        {
            // Only a bare Enter commits; Enter with Shift, Ctrl or Alt is left to the box, which
            // in multiline mode inserts a line break.
            if ( e.KeyCode == Keys.Return && e.Modifiers == 0)
            {
                Viewer.RevokeCurrentTool( false );
            }
			// Escape cancels through the viewer, which is the same outcome as OnKeyDown's Escape
			// path.
			if(e.KeyCode == Keys.Escape)
			{
				Viewer.RevokeCurrentTool(true);
			}
        }

	    // Public properties

        [Description( "The bounding Rectangle for the tool's interactive drawing region." )]
        public override Rectangle BoundingRectangle
        {
            // Before Initialize this returns the box's default bounds; after Initialize it is the
            // padded element area set there.
            get { return editorTextBox.Bounds; }
        }

        protected IDesktopTool PredecessorTool
        {
            get { return predecessorTool; }
        }

        [Description( "The flag to indicate that the system should provide a button menu item to select this tool." )]
        public override bool ProvideToolSelection
        {
            // The tool is reached only through editing an existing element, so it is kept off the
            // tool selection buttons.
            get { return false; }
        }

        [Description( "The virtual point flags for the tool." )]
        public override DesktopVirtualPointFlags VirtualPointFlags
        {
            get { return DesktopVirtualPointFlags.NoVirtualPoints; }
        }

	    // Private member variables

        [Description( "The actual UI text box for editing" )]
        private TextBox editorTextBox;
        /// <summary>
        /// Holds the element whose Text is edited. It is set once in the constructor and never
        /// null.
        /// </summary>
        [Description( "The actual UI text box for editing" )]
	    private Element element;
        [Description( "The text element's parent BaseObjectCollection" )]
        private BaseObjectCollection parent;
        [Description( "The preceding tool that was in use at the time this tool got activated." )]
        private IDesktopTool predecessorTool;
	}
}
