using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxdaLio.ToolboxCore {
	[Description ( "Zoom Button class." )]
	public class ZoomButton : Button {
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description ( "Constructor." )]
		public ZoomButton ( ) {
			SetStyle ( ControlStyles.ResizeRedraw, true );
			SetStyle ( ControlStyles.Selectable, true );
			SetStyle ( ControlStyles.DoubleBuffer, true );
			SetStyle ( ControlStyles.UserPaint, true );
			SetStyle ( ControlStyles.AllPaintingInWmPaint, true );
			Size = new Size ( 16, 16 );
			// Fixed width and height together with SetBoundsCore keep the button at 16 by 16.
			SetStyle ( ControlStyles.FixedWidth, true );
			SetStyle ( ControlStyles.FixedHeight, true );
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		[Description ( "Cleans up any resources being used." )]
		protected override void Dispose ( bool disposing ) {
			try {
				if ( disposing ) {
					// The owned image is disposed only on an explicit dispose; base.Dispose runs
					// in finally so it still happens if that throws.
					if ( image != null ) {
						image.Dispose ( );
						image = null;
					}
				}
			}
			finally {
				base.Dispose ( disposing );
			}
		}
		#endregion
		#region EventHandlers
		/// <summary>
		/// Handles the GotFocus event.
		/// </summary>
		[Description ( "Handles the GotFocus event." )]
		protected override void OnGotFocus ( EventArgs e ) {
			base.OnGotFocus ( e );
			Invalidate ( );
		}
		/// <summary>
		/// Handles the KeyDown event.
		/// </summary>
		[Description ( "Handles the KeyDown event." )]
		protected override void OnKeyDown ( KeyEventArgs e ) {
			base.OnKeyDown ( e );

			// Only Space counts as a key press; any other key clears the key-down state.
			if ( e.KeyCode == Keys.Space ) {
				DownByKey = true;
			}
			else {
				DownByKey = false;
			}
		}
		/// <summary>
		/// Handles the KeyUp event.
		/// </summary>
		[Description ( "Handles the KeyUp event." )]
		protected override void OnKeyUp ( KeyEventArgs e ) {
			base.OnKeyUp ( e );
			DownByKey = false;
		}
		/// <summary>
		/// Handles the LostFocus event.
		/// </summary>
		[Description ( "Handles the LostFocus event." )]
		protected override void OnLostFocus ( EventArgs e ) {
			base.OnLostFocus ( e );
			Invalidate ( );
		}
		/// <summary>
		/// Handles the MouseDown event.
		/// </summary>
		[Description ( "Handles the MouseDown event." )]
		protected override void OnMouseDown ( MouseEventArgs e ) {
			base.OnMouseDown ( e );

			// Only the left mouse button presses the button; taking focus lets Space and focus
			// repaints apply afterwards.
			if ( ( e.Button & MouseButtons.Left ) == MouseButtons.Left ) {
				Down = true;
				Focus ( );
			}
		}
		/// <summary>
		/// Handles the MouseEnter event.
		/// </summary>
		[Description ( "Handles the MouseEnter event." )]
		protected override void OnMouseEnter ( EventArgs e ) {
			base.OnMouseEnter ( e );
			Hot = true;
		}
		/// <summary>
		/// Handles the MouseLeave event.
		/// </summary>
		[Description ( "Handles the MouseLeave event." )]
		protected override void OnMouseLeave ( EventArgs e ) {
			base.OnMouseLeave ( e );
			Hot = false;
		}
		/// <summary>
		/// Handles the MouseMove event.
		/// </summary>
		[Description ( "Handles the MouseMove event." )]
		protected override void OnMouseMove ( MouseEventArgs e ) {
			base.OnMouseMove ( e );

			// While the left button is held, Hot follows whether the pointer is still inside the
			// button, so dragging out and back in updates the state.
			if ( Down ) {
				Point point = new Point ( e.X, e.Y );
				point.Offset ( ClientRectangle.Left, ClientRectangle.Top );
				Hot = ClientRectangle.Contains ( point );
			}
		}
		/// <summary>
		/// Handles the MouseUp event.
		/// </summary>
		[Description ( "Handles the MouseUp event." )]
		protected override void OnMouseUp ( MouseEventArgs e ) {
			base.OnMouseUp ( e );

			if ( ( e.Button & MouseButtons.Left ) == MouseButtons.Left ) {
				Down = false;
			}
		}
		#endregion
		#region PaintEventHandlers
		/// <summary>
		/// Handles the Paint event.
		/// </summary>
		[Description ( "Handles the Paint event." )]
		protected override void OnPaint ( PaintEventArgs e ) {
			// The whole surface is cleared first because AllPaintingInWmPaint skips the separate
			// background erase.
			e.Graphics.Clear ( BackColor );
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			if ( Image == null ) {
				return;
			}

			if ( Enabled ) {
				// The image is drawn unscaled at the top-left corner, so anything past 16 by 16
				// pixels is clipped.
				e.Graphics.DrawImageUnscaled ( Image, Point.Empty );
			}
			else {
				// When disabled, the image is drawn greyed against the back colour instead.
				ControlPaint.DrawImageDisabled ( e.Graphics, Image, 0, 0, BackColor );
			}
		}
		#endregion
		#region SetBounds
		/// <summary>
		/// Handles the set bounds for manipulating size changes.
		/// </summary>
		[Description ( "Handles the set bounds for manipulating size changes." )]
		protected override void SetBoundsCore ( int x, int y, int width, int height, BoundsSpecified specified ) {
			// Width and height are forced to 16 only when that dimension is being set, so a layout
			// or designer request for another size still ends up 16 by 16.
			if ( ( specified & BoundsSpecified.Width ) == BoundsSpecified.Width && width != 16 ) {
				width = 16;
			}

			if ( ( specified & BoundsSpecified.Height ) == BoundsSpecified.Height && height != 16 ) {
				height = 16;
			}

			base.SetBoundsCore ( x, y, width, height, specified );
		}
		#endregion
		#region Properties
		/// <summary>
		/// The Button State enumeration.
		/// </summary>
		[Description ( "The Button State enumeration." )]
		[Flags]
		protected enum ButtonState {
			Down = 1,
			Hot = 2,
			DownByKey = 4
		}
		#endregion
		#region Variables
		/// <summary>
		/// The current button state.
		/// </summary>
		[Description ( "The current button state." )]
		private ButtonState buttonState;
		/// <summary>
		/// The default size for the control.
		/// </summary>
		[Description ( "The default size for the control." )]
		protected override Size DefaultSize => new Size ( 16, 16 );
		/// <summary>
		/// The down state of the button
		/// </summary>
		[Description ( "The down state of the button" )]
		private bool Down {
			// Down, DownByKey and Hot are separate bits of one field, so each can change without
			// touching the others.
			get { return ( buttonState & ButtonState.Down ) == ButtonState.Down; }
			set {
				// Invalidate runs only on a real change, so repeated mouse moves or key repeats do
				// not trigger needless repaints.
				if ( value && !Down ) {
					buttonState |= ButtonState.Down;
					Invalidate ( );
				}
				else if ( !value && Down ) {
					buttonState &= ~ButtonState.Down;
					Invalidate ( );
				}
			}
		}
		/// <summary>
		/// The down by key state of the button
		/// </summary>
		[Description ( "The down by key state of the button" )]
		private bool DownByKey {
			get { return ( buttonState & ButtonState.DownByKey ) == ButtonState.DownByKey; }
			set {
				if ( value && !DownByKey ) {
					buttonState |= ButtonState.DownByKey;
					Invalidate ( );
				}
				else if ( !value && DownByKey ) {
					buttonState &= ~ButtonState.DownByKey;
					Invalidate ( );
				}
			}
		}
		/// <summary>
		/// The hot state of the button
		/// </summary>
		[Description ( "The hot state of the button" )]
		private bool Hot {
			get { return ( buttonState & ButtonState.Hot ) == ButtonState.Hot; }
			set {
				if ( value && !Hot ) {
					buttonState |= ButtonState.Hot;
					Invalidate ( );
				}
				else if ( !value && Hot ) {
					buttonState &= ~ButtonState.Hot;
					Invalidate ( );
				}
			}
		}
		/// <summary>
		/// The image for the button.
		/// </summary>
		[Description ( "The image for the button." )]
		private Image image;
		/// <summary>
		/// The Image for the button.
		/// </summary>
		[Browsable ( true )]
		[Category ( "Appearance" )]
		[Description ( "The Image for the button." )]
		public Image Image {
			get { return image; }
			set {
				// Assigning a new image disposes the previous one, so the button owns its image:
				// an image shared with other code must not be given here, and setting the same
				// instance again does nothing.
				if ( value != image ) {
					if ( image != null ) {
						image.Dispose ( );
					}

					image = value;
					Invalidate ( );
				}
			}
		}
		#endregion
	}
}
