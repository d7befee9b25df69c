/*
 * Draws one page node as a 32-pixel-start control: a page image from the owning PageControl,
 * tinted by the node's page colour, with the one-based page number over it. Mouse, keyboard and
 * focus events set bits in a single buttonState field through the Down and Hot properties, which
 * repaint only when a bit actually changes, and OnPaint reads those bits to choose the tint. A
 * left click or the space bar goes through OnClick to the node's RaiseClickEvent. Owner is always
 * reached through the node, so the node must belong to a PageControl before the control is focused
 * or painted.
 */
namespace IxdaLio.ToolBox.PageControl
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;

	[Description("Page Node Control class.")]
	public class PageNodeControl : System.Windows.Forms.Control
	{
		#region Construction and Finalization

		/// <summary>
		/// ResizeRedraw repaints on every resize, and the double-buffering styles with user paint
		/// keep OnPaint as the only drawing step. Selectable lets Focus() in OnMouseDown succeed
		/// even though TabStop keeps the control out of Tab order. The 32x32 size holds until
		/// RecalcLayout sizes it to the owner's page image.
		/// </summary>
		[Description("Constructor.")]
		public PageNodeControl(PageNode pageNode)
		{
			this.pageNode = pageNode;

			// Set the control styles.
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);

			// Set the control size.
			Width = 32;
			Height = 32;
			TabStop = false;

			UpdateStyles();
		}

		#endregion

		#region Enumerations
		
		/// <summary>
		/// Each member is a distinct bit, so several states can be held together in buttonState.
		/// </summary>
		[Flags]
		[Description("The button state enumeration")]
		public enum ButtonState
		{
			Down = 0x01,
			Selected = 0x02,
			Hot = 0x04
		}
		#endregion

		#region Methods

        /// <summary>
        /// Runs base Click handlers first, then notifies the node; the space bar in OnKeyPress
        /// reaches this same path.
        /// </summary>
        [Description("Handle the mouse enter event.")]
        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            this.PageNode.RaiseClickEvent();
        }

		/// <summary>
		/// Scrolls the owner so this node is shown, then repaints because focus lowers the tint
		/// weight in OnPaint.
		/// </summary>
		[Description("Handles the got focus event.")]
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);

			// Ensure that the Node is visible.
			this.Owner.EnsureVisible(PageNode);

			// Invalidate the image.
			Invalidate();
		}

		[Description("Handles the key press event.")]
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);

			// Check for the space bar.
			if (e.KeyChar == ' ')
			{
                OnClick(new System.EventArgs());
			}
		}

		[Description("Handles the lost focus event.")]
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			Invalidate();
		}

		[Description("Handles the mouse down event for this control.")]	
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			// Only the left button sets Down and takes focus; other buttons leave the state
			// untouched.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{	
				Down = true;
				Focus();
			}
		}

		[Description("Handles the mouse enter event for this control.")]
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			Hot = true;
		}

		[Description("Handles the mouse leave event for this control.")]
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			Hot = false;
		}

		[Description("Handles the mouse move event for this control.")]
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// See if we can ignore the move message.
			if (!Down)
				return;

			// ClientRectangle's Left and Top are zero, so the offset leaves the point in client
			// coordinates. While Down, dragging to x=40 on a 32-wide control clears Hot, and
			// moving back sets it again.
			Point location = new Point(e.X, e.Y);
			Rectangle rect = ClientRectangle;

			location.Offset(rect.Left, rect.Top);
			Hot = ClientRectangle.Contains(location);
		}

		[Description("Handles the mouse up event for this control")]
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			// Only releasing the left button clears Down, matching OnMouseDown.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Set the down state to false.
				Down = false;
			}
		}

		[Description("Handle the paint event to paint the control.")]
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle paintRect = ClientRectangle;
			Brush b;

			// Paint the background.
            if (PageNode.Selected)
            {
                b = new SolidBrush(Color.FromArgb(128, 191, 20));
                e.Graphics.FillRectangle(b, paintRect);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, paintRect);
            }

			// Calculate the colors for the images.
			float red;
			float green;
			float blue;
			float alpha;

			// Each channel is scaled to 80 percent of the page colour, e.g. R=255 gives 0.8 and
			// R=128 gives about 0.40.
			red = (float)PageNode.PageColor.R / 255f * 0.8f;
			green = (float)PageNode.PageColor.G / 255f * 0.8f;
			blue = (float)PageNode.PageColor.B / 255f * 0.8f;
			// In the matrix below alpha is a cross-channel weight, not transparency. Output red is
			// R*red + G*alpha + B*alpha, so a mid-grey pixel (0.5 each) with a white page colour
			// and no hover gives 0.5*(0.8+0.52+0.52)=0.92.
			alpha = (Hot || this.Focused) ? 0.45f : 0.52f;

			if (!Enabled)
			{
				// A disabled control ignores the page colour and uses the same 128 grey weight in
				// all three channels.
				red = blue = green = 128f / 255f * 0.8f;
			}

			float[][] data = new float[][] 
					{new float[] {red, alpha, alpha, 0,	0},
					 new float[] {alpha, green, alpha, 0,	0},
					 new float[] {alpha, alpha, blue, 0,	0},
					 new float[] {0, 0, 0, 1, 0},
					 new float[] {0, 0, 0, 0, 1}};

			// The fourth and fifth rows pass the pixel's own alpha and the translation through
			// unchanged.
			ColorMatrix colMat = new ColorMatrix(data);
			ImageAttributes attr = new ImageAttributes();

			attr.SetColorMatrix(colMat, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

			// Get the image that should be being drawn here.
			Image image = Owner.GetPageImage();
			Rectangle imageRect = paintRect;
			// Centres the image at native size: a 40-wide client and 32-wide image give a 4-pixel
			// offset.
			imageRect.Offset((paintRect.Width - image.Width) / 2, (paintRect.Height - image.Height) / 2);
			imageRect.Width = image.Width;
			imageRect.Height = image.Height;
			e.Graphics.DrawImage(image, imageRect, 0, 0, image.Width, image.Height,
									GraphicsUnit.Pixel, attr);
			attr.Dispose();
			
			// Set the font size.
			float dpi = 96f;

			// Reading Handle creates the window handle if it does not exist yet.
			using (Graphics graphics = Graphics.FromHwnd(Handle))
			{
				dpi = graphics.DpiY;
			}

			float sizebump = Owner.Parent.Font.Height;

			// Each page size moves the number's origin a few pixels from the image corner, e.g.
			// NodeHuge moves it 6 right and 2 down.
			if (Owner.PageSize == PageControl.PageNodeSize.NodeTiny)
			{
				imageRect.Offset(1, 1);
				sizebump -= 8 * dpi / 96;
			}
			else if (Owner.PageSize == PageControl.PageNodeSize.NodeSmall)
			{
				imageRect.Offset(2, 2);
				sizebump -= 7 * dpi / 96;
			}
			else if (Owner.PageSize == PageControl.PageNodeSize.NodeMedium)
			{
				imageRect.Offset(2, 1);
				sizebump -= 6 * dpi / 96;
			}
			else if (Owner.PageSize == PageControl.PageNodeSize.NodeLarge)
			{
				imageRect.Offset(3, 2);
				sizebump -= 5 * dpi / 96;
			}
			else if (Owner.PageSize == PageControl.PageNodeSize.NodeHuge)
			{
				imageRect.Offset(6, 2);
				sizebump -= 3 * dpi / 96;
			}

			Font textFont = new Font("Segoe UI", 6f);
			using (textFont)
			{
				// Draw the text.
				int pageNumber = this.PageNode.PageNumber + 1;
				Point point = new Point(imageRect.X, imageRect.Y);

				// Draw the text.
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				TextRenderer.DrawText(e.Graphics, pageNumber.ToString(), textFont, point, Color.Black, Color.Transparent);
			}
		}

		[Description("Recalculates the layout of the control.")]
		public void RecalcLayout()
		{
			// Without an owner there is no page image, so the size is left as it is.
			if (Owner == null)
				return;

			Image image = Owner.GetPageImage();
			Size = image.Size;
		}

		#endregion

		#region Properties

		[Browsable(false)]
		[ReadOnly(true)]
		[Description("The down state of the button.")]
		public bool Down
		{
			get
			{
				return (buttonState & ButtonState.Down) == ButtonState.Down;
			}
			set
			{
				// The setter repaints only on a real change, so Hot being set on every mouse move
				// does not repaint each time.
				if (value && !Down)
				{
					buttonState |= ButtonState.Down;
					Invalidate();
				}
				else if (!value && Down)
				{
					buttonState &= ~ButtonState.Down;
					Invalidate();
				}
			}
		}

		[Description("The hot state of the button.")]
		[ReadOnly(true)]
		[Browsable(false)]
		public bool Hot
		{
			get
			{
				return (buttonState & ButtonState.Hot) == ButtonState.Hot;
			}
			set
			{
				if (value && !Hot)
				{
					buttonState |= ButtonState.Hot;
					Invalidate();
				}
				else if (!value && Hot)
				{
					buttonState &= ~ButtonState.Hot;
					Invalidate();
				}
			}
		}

		[Description("The PageControl owner.")]
		[ReadOnly(true)]
		[Browsable(false)]
		public PageControl Owner
		{
			get
			{
				return PageNode.Owner;
			}
		}

		[Description("The PageControl item for the control.")]
		[Browsable(false)]
		[ReadOnly(true)]
		public PageNode PageNode
		{
			get
			{
				return pageNode;
			}
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Starts with no bits set: not down, not hot.
		/// </summary>
		[Description("The current button state.")]
		private ButtonState buttonState;

		[Description("The outer page node for this control.")]
		private PageNode pageNode;
		#endregion
	}
}
