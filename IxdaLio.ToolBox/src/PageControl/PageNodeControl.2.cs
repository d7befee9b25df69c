/*
 * Draws one page thumbnail for a page strip and turns pointer and keyboard input on it into page
 * clicks. Each control wraps a PageNode and reaches its PageControl owner through that node. From
 * the owner it takes the shared page image, the node size and the font. OnPaint tints the owner's
 * page image with the node's page color through a color matrix, colors the background by
 * selection, and draws the 1-based page number. Mouse and focus handlers keep Down and Hot bits in
 * one flag field and repaint on change. Clicks and the space key both end in
 * PageNode.RaiseClickEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace IxdaLio.ToolBox.PageControl
{
    /// <summary>
    /// Page Node Control class.
    /// </summary>
    [System.ComponentModel.Description("Page Node Control class.")]
    public class PageNodeControl : System.Windows.Forms.Control
    {
        #region ButtonState Enumeration

        /// <summary>
        /// The button state enumeration
        /// </summary>
        [Description("The button state enumeration")]
        [Flags()]
        public enum ButtonState
        {
            /// <summary>
            /// Flag values are separate bits so several states can be held at once in buttonState.
            /// </summary>
            Down     = 0x0001,
            Selected = 0x0002,
            Hot      = 0x0004
        }
        #endregion
    
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public PageNodeControl(PageNode pageNode)
        {
            // The node is fixed at construction. Owner and every drawing step read through it.
            this.pageNode = pageNode;

            // -----------------------------------------
            // Set the button style bits.
            // -----------------------------------------
            this.SetStyle
            (
                ControlStyles.ResizeRedraw        |
                ControlStyles.Selectable          |
                ControlStyles.DoubleBuffer        |
                ControlStyles.UserPaint           |
                ControlStyles.AllPaintingInWmPaint,
                true
            );
            // 32x32 is only a starting size until RecalcLayout sizes the control to the owner's
            // page image.
            this.Width  = 32;
            this.Height = 32;

            // The control is skipped by Tab navigation but can still take focus from a mouse
            // press.
            this.TabStop = false;

            // -----------------------------------------
            // Update the styles.
            // -----------------------------------------
            this.UpdateStyles();
        }

        /// <summary>
        /// Handle the mouse enter event.
        /// </summary>
        [Description("Handle the mouse enter event.")]
        protected override void OnClick(System.EventArgs e)
        {
            // ---------------------------------------------------
            // Call the base class OnClick first.
            // ---------------------------------------------------
            base.OnClick(e);
            
            // ---------------------------------------------------
            // Raise the click event.
            // ---------------------------------------------------
            this.PageNode.RaiseClickEvent();
        }

        /// <summary>
        /// Handles the got focus event.
        /// </summary>
        [Description("Handles the got focus event.")]
        protected override void OnGotFocus(System.EventArgs e)
        {
            // The repaint below matters because OnPaint lowers the tint's mixing factor when the
            // control is focused.
            base.OnGotFocus(e);

            // ----------------------------------
            // Ensure that this item is visible.
            // ----------------------------------
            this.Owner.EnsureVisible(this.PageNode);

            // ---------------------
            // Update the control.
            // ---------------------
            this.Invalidate();
        }

        /// <summary>
        /// Handles the key press event.
        /// </summary>
        [Description("Handles the key press event.")]
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            // ------------------------------------
            // Call the base class event first.
            // ------------------------------------
            base.OnKeyPress (e);

            // --------------------------
            // Press the button.
            // --------------------------
            if (e.KeyChar == ' ')
            {
                // The space key goes through the same OnClick path as a mouse click, so Click
                // subscribers and the page node are both notified.
                this.OnClick(new EventArgs());
            }
        }

        /// <summary>
        /// Handles the lost focus event.
        /// </summary>
        [Description("Handles the lost focus event.")]
        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);

            // -------------------------
            // Update the control.
            // -------------------------
            this.Invalidate();
        }

        /// <summary>
        /// Handles the mouse down event for this control.
        /// </summary>
        [Description("Handles the mouse down event for this control.")]
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown (e);

            // ------------------------------
            // Check for the left button.
            // ------------------------------
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Only the left button sets Down. Taking focus also makes the owner bring this
                // node into view through OnGotFocus.
                this.Down = true;
                this.Focus();
            }
        }
        
        /// <summary>
        /// Handles the mouse enter event for this control.
        /// </summary>
        [Description("Handles the mouse enter event for this control.")]
        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter (e);

            // Setting Hot repaints only when the state actually changes.
            this.Hot = true;
        }

        /// <summary>
        /// Handles the mouse leave event for this control.
        /// </summary>
        [Description("Handles the mouse leave event for this control.")]
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave (e);

            this.Hot = false;
        }

        /// <summary>
        /// Handles the mouse move event for this control.
        /// </summary>
        [Description("Handles the mouse move event for this control.")]
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove (e);

            // ---------------------------------------
            // If the mouse button is down verify 
            // that the mouse is still over this  
            // control.
            // ---------------------------------------
            if (this.Down)
            {
                // While the left button is held, Hot follows whether the pointer is still inside
                // the client area, so dragging out of the node removes the hover look.
                Point loc = new Point(e.X, e.Y);
                loc.Offset(this.ClientRectangle.Left, this.ClientRectangle.Top);
                this.Hot = this.ClientRectangle.Contains(loc);
            }
        }

        /// <summary>
        /// Handles the mouse up event for this control
        /// </summary>
        [Description("Handles the mouse up event for this control")]
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // --------------------------
            // Clear the down flag.
            // --------------------------
            if((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Down is cleared only by a left button release, matching how OnMouseDown sets it.
                this.Down = false;
            }
        }
        
        /// <summary>
        /// Handle the paint event to paint the control.
        /// </summary>
        [Description("Handle the paint event to paint the control.")]
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // ------------------------
            // Get the client area.
            // ------------------------
            Rectangle client = this.ClientRectangle;

            // ------------------------
            // Fill the background.
            // ------------------------
            if (this.PageNode.Selected)
            {
                // A selected node gets a solid green background in place of the window color.
                Brush outlineBrush = new SolidBrush(Color.FromArgb(128, 191, 20));
                e.Graphics.FillRectangle(outlineBrush, client);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, client);
            }
            
            // Each channel factor is the page color component scaled to 0–1 and then to 80%. For
            // example, R 255 gives 0.8. The variable named gray holds the red factor.
            float gray = this.PageNode.PageColor.R / 255.0f * 0.8f;
            float green = this.PageNode.PageColor.G / 255.0f * 0.8f;
            float blue = this.PageNode.PageColor.B / 255.0f * 0.8f;

            // The off-diagonal mixing factor is 0.45 when hovered or focused and 0.52 otherwise.
            float alpha = this.Hot || this.Focused ? 0.45f : 0.52f;

            if (this.Enabled == false)
            {
                // A disabled node ignores its page color and uses about 0.502 on every channel.
                gray =
                    blue =
                    green = 128 / 255.0f;
            }

            // A pixel (r,g,b,a) comes out with red r*gray + g*alpha + b*alpha, and the same
            // pattern for green and blue, while alpha passes through unchanged. Example: a
            // mid-gray 0.5 pixel with page color pure red, not hot, gives red 0.92, green 0.52 and
            // blue 0.52.
            ColorMatrix matrix = new ColorMatrix
            (
                new float[][]
                {
                    new float[]{ gray, alpha, alpha, 0, 0 },
                    new float[]{ alpha, green, alpha, 0, 0 },
                    new float[]{ alpha, alpha, blue, 0, 0 },
                    new float[]{ 0, 0, 0, 1, 0 },
                    new float[]{ 0, 0, 0, 0, 1 }
                }
            );
            ImageAttributes attr = new ImageAttributes();
            // ColorAdjustType.Bitmap applies the matrix when the page image, a bitmap, is drawn.
            attr.SetColorMatrix
            (
                matrix, 
                System.Drawing.Imaging.ColorMatrixFlag.Default, 
                System.Drawing.Imaging.ColorAdjustType.Bitmap
            );

            // ---------------------------------------
            // Calculate the source rectangle 
            // for the color matrix image attributes.
            // ---------------------------------------
            Image image = Owner.GetPageImage();
            Rectangle imageRectangle = client;
            // Centers the image in the client area. A 24x28 image in a 32x32 control is offset by
            // (4,2). A larger image gets negative offsets and is clipped.
            imageRectangle.Offset((client.Width - image.Width) / 2, (client.Height - image.Height) / 2);
            imageRectangle.Width = image.Width;
            imageRectangle.Height = image.Height;
            e.Graphics.DrawImage
            (
                image, 
                imageRectangle, 
                0, 0, image.Width, image.Height, 
                System.Drawing.GraphicsUnit.Pixel, 
                attr
            );
            attr.Dispose();

            // ---------------------------------------
            // Determine the number height.
            // ---------------------------------------
            float dpi = 96;
            // The vertical DPI scales the per-size adjustments below. At 144 DPI, NodeTiny
            // subtracts 12 instead of 8.
            using (System.Drawing.Graphics graph = System.Drawing.Graphics.FromHwnd(Handle))
            {
                float dpix = graph.DpiX;
                dpi = graph.DpiY;
            }
            float y = Owner.Parent.Font.Height;
            // Each node size nudges the page number's position inside the image by a few pixels.
            // Sizes not listed here keep the unadjusted values.
            switch(Owner.PageSize)
            {
                case PageControl.PageNodeSize.NodeTiny:
                    imageRectangle.Offset(1, 1);
                    y -= 8.0f * dpi / 96;
                    break;
                case PageControl.PageNodeSize.NodeSmall:
                    imageRectangle.Offset(2, 2);
                    y -= 7.0f * dpi / 96;
                    break;
                case PageControl.PageNodeSize.NodeMedium:
                    imageRectangle.Offset(2, 1);
                    y -= 6.0f * dpi / 96;
                    break;
                case PageControl.PageNodeSize.NodeLarge:
                    imageRectangle.Offset(3, 2);
                    y -= 5.0f * dpi / 96;
                    break;
                case PageControl.PageNodeSize.NodeLarge2x:
                    imageRectangle.Offset(6, 2);
                    y -= 3.0f * dpi / 96;
                    break;
            }
            // The font is created and disposed on each paint.
            var font = new Font("Segoe UI", 6.0f);
            using(font)
            {
                // PageNumber is zero-based, so page 0 is shown as "1".
                var pageNumberText = (this.PageNode.PageNumber + 1).ToString();
                // The number is drawn at the nudged top-left corner of the image rectangle.
                var pageNumberPoint = new Point(imageRectangle.X, imageRectangle.Y);
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                TextRenderer.DrawText(e.Graphics, pageNumberText, font, pageNumberPoint, Color.Black, Color.Transparent);
            }
        }

        /// <summary>
        /// Recalculates the layout of the control.
        /// </summary>
        [Description("Recalculates the layout of the control.")]
        public void RecalcLayout()
        {
            // ----------------------------------
            // Make sure the owner is there.
            // ----------------------------------
            if(this.Owner != null)
            {
                // -------------------------
                // Get the image.
                // -------------------------
                System.Drawing.Image image = this.Owner.GetPageImage();
                // Without an owner the size is left unchanged.
                this.Size = image.Size;
            }
        }
        #region Properties.

        /// <summary>
        /// The down state of the button.
        /// </summary>
        [Description("The down state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Down
        {
            // Down and Hot share buttonState, so each is read by masking its own bit.
            get { return (buttonState & ButtonState.Down) == ButtonState.Down; }

            set
            {
                // The field changes and the control repaints only on a real transition, so
                // repeated mouse events cause no extra repaints.
                if(value && !this.Down)
                {
                    buttonState |= ButtonState.Down;
                    this.Invalidate();
                }
                else if(!value && this.Down)
                {
                    // Clearing with the complement mask leaves the other state bits untouched.
                    buttonState &= ~ButtonState.Down;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The hot state of the button.
        /// </summary>
        [Description("The hot state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Hot
        {
            get { return (buttonState & ButtonState.Hot) == ButtonState.Hot; }

            set
            {
                if(value && !this.Hot)
                {
                    this.buttonState |= ButtonState.Hot;
                    this.Invalidate();
                }
                else if(!value && this.Hot)
                {
                    this.buttonState &= ~ButtonState.Hot;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The PageControl owner.
        /// </summary>
        [Description("The PageControl owner.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public PageControl Owner
        {
            // Owner is not stored here but always read through the page node, so it follows
            // whatever owner the node reports.
            get { return this.PageNode.Owner; }
        }

        /// <summary>
        /// The PageControl item for the control.
        /// </summary>
        [Description("The PageControl item for the control.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public PageNode PageNode
        {
            get { return pageNode; }
        }
        #endregion
        
        #region Instance Variables.
        /// <summary>
        /// The current button state.
        /// </summary>
        [Description("The current button state.")]
        private ButtonState buttonState;

        /// <summary>
        /// The outer page node for this control.
        /// </summary>
        [Description("The outer page node for this control.")]
        private PageNode pageNode;
        #endregion
    }
}
