using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// A simple image button class.
	/// </summary>
	[Description("Simple Image Button class.")]
	[DefaultEvent("Click")]
	[DefaultProperty("Text")]
	[System.ComponentModel.ToolboxItem(true)]
	public class SimpleImageButton : System.Windows.Forms.Button
	{
		/// <summary>
		/// The button states.
		/// </summary>
		[Flags]
		[Description("The button state enumeration.")]
		protected enum ButtonState
		{
			/// <summary>
			/// Down state.
			/// </summary>
			Down = 1,
			/// <summary>
			/// Hot - tracking mouse over button state.
			/// </summary>
			Hot = 2,
			/// <summary>
			/// Down by key state.
			/// </summary>
			DownByKey = 4,
		}

		// variables
		/// <summary>
		/// The current button state.
		/// </summary>
		[Description("The current button state.")]
		SimpleImageButton.ButtonState buttonState;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public SimpleImageButton()
		{
			//setup styles
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			// Double buffering with AllPaintingInWmPaint lets OnPaint clear and redraw the whole
			// control without flicker; UserPaint makes OnPaint do all the drawing instead of the
			// base button.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// The default size is 30 by 20 pixels, which leaves a 26 by 16 image area once OnPaint
			// insets it by 2 on each side.
			this.Width = 30;
			this.Height = 20;
			this.FlatStyle = FlatStyle.Popup;
		}

		/// <summary>
		/// Handle the KeyDown event for this control.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the KeyDown event for this control.")]
		protected override void OnKeyDown(KeyEventArgs e)
		{
			//base
			base.OnKeyDown(e);

			// Any key other than Space clears the key-down state, so pressing another key while
			// Space is held lifts the drawn image back up.
			if (e.KeyCode == Keys.Space)
				this.DownByKey = true;
			else
				this.DownByKey = false;
		}

		/// <summary>
		/// Handle the KeyUp event for this control.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the KeyUp event for this control.")]
		protected override void OnKeyUp(KeyEventArgs e)
		{
			//base
			base.OnKeyUp(e);

			// Releasing any key clears the key-down state, not just Space.
			this.DownByKey = false;
		}

		/// <summary>
		/// Handle the MouseDown event for this control.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the MouseDown event for this control.")]
		protected override void OnMouseDown(MouseEventArgs e)
		{
			//base
			base.OnMouseDown(e);

			//set
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
				this.Down = true;
		}

		/// <summary>
		/// Handle the MouseEnter event for this control.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the MouseEnter event for this control.")]
		protected override void OnMouseEnter(EventArgs e)
		{
			//base
			base.OnMouseEnter(e);
			
			//set
			this.Hot = true;
		}

		/// <summary>
		/// Handle the MouseLeave event for this control.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the MouseLeave event for this control.")]
		protected override void OnMouseLeave(EventArgs e)
		{
			//base
			base.OnMouseLeave(e);

			//set
			this.Hot = false;
		}

		/// <summary>
		/// Handle the MouseMove event for this control.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the MouseMove event for this control.")]
		protected override void OnMouseMove(MouseEventArgs e)
		{
			//base
			base.OnMouseMove(e);

			//check down
			if (this.Down)
			{
				//check point in client rectangle
				Point mousePoint = new Point(e.X, e.Y);
				// ClientRectangle of a control starts at 0,0, so this offset normally adds nothing
				// and the test is a plain bounds check.
				Rectangle clientRect = this.ClientRectangle;
				mousePoint.Offset(clientRect.Left, this.ClientRectangle.Top);
				// While the left button is held, dragging out of the control turns the hover
				// border off and dragging back in turns it on again; the Down flag stays set
				// either way.
				this.Hot = this.ClientRectangle.Contains(mousePoint);
			}
		}

		/// <summary>
		///  Handle the MouseUp event for this control.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the MouseUp event for this control.")]
		protected override void OnMouseUp(MouseEventArgs e)
		{
			//base
			base.OnMouseUp(e);

			//set
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
				this.Down = false;
		}

		/// <summary>
		/// Handle the Paint event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the Paint event.")]
		protected override void OnPaint(PaintEventArgs e)
		{
			//clear
			e.Graphics.Clear(this.BackColor);

			//local
			Rectangle clientRect = this.ClientRectangle;

			//draw image
			if (this.Image != null)
			{
				//draw
				Rectangle imageRect = clientRect;
				// The 2-pixel inset keeps the image clear of the 1-pixel hover border drawn below.
				imageRect.Inflate(-2, -2);

				//enabled
				if (this.Enabled)
				{
					//check down
					if (this.Down || this.DownByKey)
						imageRect.Offset(1, 1);

					//draw
					e.Graphics.DrawImage(this.Image, imageRect);
				}
				else
					//disabled
					ControlPaint.DrawImageDisabled(e.Graphics, this.Image, imageRect.X, imageRect.Y, this.BackColor);
			}

			//hot
			if (this.Hot && this.Enabled)
			{
				//top / left
				using (Pen p = new Pen(SystemBrushes.ControlLightLight, 1))
				{
					//draw
					e.Graphics.DrawLine(p, clientRect.Left, clientRect.Top, clientRect.Right - 2, clientRect.Top);
					// Light top and left edges with dark bottom and right edges give the raised
					// look shown while hovering.
					e.Graphics.DrawLine(p, clientRect.Left, clientRect.Top, clientRect.Left, clientRect.Bottom - 2);
				}

				//bottom / right
				using (Pen p = new Pen(SystemBrushes.ControlDarkDark, 1))
				{
					//draw
					e.Graphics.DrawLine(p, clientRect.Right - 1, clientRect.Bottom - 1, clientRect.Left - 1, clientRect.Bottom - 1);
					// These lines end at Left - 1 and Top - 1, one pixel outside the client area,
					// so they overlap the ends of the light lines.
					e.Graphics.DrawLine(p, clientRect.Right - 1, clientRect.Bottom - 1, clientRect.Right - 1, clientRect.Top - 1);
				}
			}
		}

		/// <summary>
		/// The down state of the button.
		/// </summary>
		[Description("The down state of the button.")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		public bool Down
		{
			get
			{
				// Each state is one bit in buttonState, so Down, Hot and DownByKey can be set at
				// once; for example Down and Hot together give 3.
				return ((this.buttonState & ButtonState.Down) == ButtonState.Down);
			}
			// The setter invalidates only when the bit really changes, so repeated mouse events do
			// not cause extra repaints.
			set
			{
				//set
				if ((value) && (!this.Down))
				{
					//set
					this.buttonState |= ButtonState.Down;

					//invalidate
					this.Invalidate();
				}
				else if ((!value) && (this.Down))
				{
					//set
					this.buttonState &= ~ButtonState.Down;

					//invalidate
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// The down by key state of the button.
		/// </summary>
		[Description("The down by key state of the button.")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		public bool DownByKey
		{
			get
			{
				return ((this.buttonState & ButtonState.DownByKey) == ButtonState.DownByKey);
			}
			// Like Down, this only repaints on a real change; OnPaint offsets the image for either
			// pressed flag.
			set
			{
				//set
				if ((value) && (!this.DownByKey))
				{
					//set
					this.buttonState |= ButtonState.DownByKey;

					//invalidate
					this.Invalidate();
				}
				else if ((!value) && (this.DownByKey))
				{
					//set
					this.buttonState &= ~ButtonState.DownByKey;

					//invalidate
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// The hot state of the button.
		/// </summary>
		[Description("The hot state of the button.")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		public bool Hot
		{
			get
			{
				return ((this.buttonState & ButtonState.Hot) == ButtonState.Hot);
			}
			// Hot is set from enter, leave and drag, and repaints only when its bit flips.
			set
			{
				//set
				if ((value) && (!this.Hot))
				{
					//set
					this.buttonState |= ButtonState.Hot;

					//invalidate
					this.Invalidate();
				}
				else if ((!value) && (this.Hot))
				{
					//set
					this.buttonState &= ~ButtonState.Hot;

					//invalidate
					this.Invalidate();
				}
			}
		}
	}
}
