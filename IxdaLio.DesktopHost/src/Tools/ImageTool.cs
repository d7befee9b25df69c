using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Actions = IxdaLio.DrariRix.Actions;
using DOM = IxdaLio.DrariRix;
using Geometry2D = IxdaLio.DrariRix.Geometry2D;
using Measurement = IxdaLio.DrariRix.Measurement;
using Rendering = IxdaLio.Rendering;
using Utility = IxdaLio.Utility;

namespace IxdaLio.DesktopHost.Tools {
	/// <summary>
	/// Image Tool class
	/// </summary>
	[Description("Image Tool class")]
	public class ImageTool : DesktopTool {
		/// <summary>
		/// Drawing State enumeration
		/// </summary>
		[Description("Drawing State enumeration")]
		private enum DrawingState {
			/// <summary>
			/// Not drawing
			/// </summary>
			NotDrawing,

			/// <summary>
			/// Drawing the bounds
			/// </summary>
			DrawingBounds
		}
		#region Member Fields

		/// <summary>
	/// Cursors that will be used by this tool.
	/// </summary>
	[Description("Cursors that will be used by this tool.")]
	private static Cursor[] cursors = 
			new Cursor[] {
				new Cursor(typeof(DesktopHost), "Cursors.Image.cur"),
				new Cursor(typeof(DesktopHost), "Cursors.Image_EndPoint.cur")
			};
		/// <summary>
		/// The current drawing state of the tool.
		/// </summary>
		[Description("The current drawing state of the tool.")]
		private DrawingState drawingState;

		/// <summary>
		/// Points for the image.
		/// </summary>
		[Description("Points for the image.")]
		private Point[] points = new Point[3];
		#endregion
		#region Functions

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ImageTool() {
			// Cursor 0 is the idle image cursor; 1 is shown while the end point is being dragged.
			this.CursorIndex = 0;
		}

		/// <summary>
		/// Build the element for the tool
		/// </summary>
		[Description("Build the element for the tool")]
		private void BuildElement() {
			// show the dialog
			OpenFileDialog dialog = new OpenFileDialog();
			// Lists TIFF, icon and metafile types beyond the first group, which Image.FromFile may
			// also read.
			dialog.Filter = "All image files (*.bmp;*.jpg;*.jpeg;*.gif;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.png|"
									+	"Bitmap files (*.bmp)|*.bmp|"
									+ "JPEG files (*.jpg;*.jpeg)|*.jpg;*.jpeg|"
									+ "CompuServe GIF files (*.gif)|*.gif|"
									+ "Portable Network Graphics files (*.png)|*.png|"
									+ "Exchangeable Image files (*.exif)|*.exif|"
									+ "Tag Image File Format files (*.tif;*.tiff)|*.tif;*.tiff|"
									+ "Windows Icon files (*.ico)|*.ico|"
									+ "Windows Metafile files (*.wmf;*.emf)|*.wmf;*.emf|"
									+ "All files (*.*)|*.*";
			dialog.Title = "Choose a image file...";
			if (dialog.ShowDialog() == DialogResult.OK) {
				try {
					using (Image image = Image.FromFile(dialog.FileName)) {
						// A click without a drag sizes the box to the image at the page zoom, e.g.
						// 200 px wide at zoom 150 gives 300 px.
						if (this.points[0] == this.points[1]) {
							double zoomLevel = this.Viewer.Page.ZoomLevel.Value;
							this.points[1].X += (int)(image.Width * zoomLevel / 100.0);
							this.points[1].Y += (int)(image.Height * zoomLevel / 100.0);
						}
						// Keeps this tool active after the modal dialog so the element is built
						// with it.
						this.Viewer.SetCurrentTool(this);
						this.BuildImageElement(new Geometry2D.ImageDescriptor(System.IO.File.ReadAllBytes(dialog.FileName)));
					}
				} catch (Exception exception) {
					// Load errors are reported only when a user can see a message box; otherwise
					// they are dropped.
					if (Environment.UserInteractive == true) {
						MessageBox.Show(String.Format("Failed to load the image:\n\n{0}", exception.Message), Utility.TitleStripper.GetStrippedTitle(this.Owner.TopLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Build the element for the tool
		/// </summary>
		[Description("Build the element for the tool")]
		private void BuildImageElement(Geometry2D.ImageDescriptor image) {
			// Fallback size in unscaled pixels when the points still match.
			if (this.points[0] == this.points[1]) {
				this.points[1].X = this.points[0].X + image.Image.Width;
				this.points[1].Y = this.points[0].Y + image.Image.Height;
			}
			// Orders corners so left/top are the minimum and right/bottom the maximum, for boxes
			// dragged in any direction.
			int left = this.points[0].X;
			if (left > this.points[1].X) {
				left = this.points[1].X;
			}
			int top = this.points[0].Y;
			if (top > this.points[1].Y) {
				top = this.points[1].Y;
			}
			int right = this.points[1].X;
			if (right < this.points[0].X) {
				right = this.points[0].X;
			}
			int bottom = this.points[1].Y;
			if (bottom < this.points[0].Y) {
				bottom = this.points[0].Y;
			}
			Geometry2D.Point2D startPoint = this.GetElementStartPoint(new Point(left, top));
			Geometry2D.Point2D endPoint = this.GetElementEndPoint(new Point(right, bottom));
			Geometry2D.Rectangle2D rectangle = Geometry2D.Rectangle2D.FromLTRB(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
			// A zero-area rectangle adds no element.
			if (rectangle.IsEmpty == false) {
				DOM.ElementPicture element = new IxdaLio.DrariRix.ElementPicture(image, rectangle);
				// Wraps the insert and selection clear in one atomic action so they undo as a
				// single step.
				Actions.ActionUtility.RaiseStartAtomicActionEvent(this.Owner.InstanceId, "Insert Image", "Inserting a new image element into the document");
				Actions.PageFunctionality.AddElementToPage(this.Viewer.Page, element, 0);
				this.Viewer.Page.SelectedElements.Clear();
				Actions.ActionUtility.RaiseEndAtomicActionEvent(this.Owner.InstanceId, false);
			}
		}

		/// <summary>
		/// Check the shift key
		/// </summary>
		[Description("Check the shift key")]
		private void CheckShiftKey() {
			// With Shift, the box is made square using the longer side, keeping the sign of each
			// axis; e.g. delta (40, -10) becomes (40, -40).
			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
				int deltaX = this.points[1].X - this.points[0].X;
				int deltaY = this.points[1].Y - this.points[0].Y;
				int sign = 1;
				if (Math.Sign(deltaX) != Math.Sign(deltaY)) {
					sign = -1;
				}
				if (Math.Abs(deltaX) >= Math.Abs(deltaY)) {
					this.points[1].X = this.points[0].X + deltaX;
					this.points[1].Y = this.points[0].Y + deltaX * sign;
				} else {
					this.points[1].X = this.points[0].X + deltaY * sign;
					this.points[1].Y = this.points[0].Y + deltaY;
				}
			} else {
				// Without Shift, the raw mouse position kept in points[2] is restored, undoing any
				// earlier squaring.
				this.points[1] = this.points[2];
			}
		}

		/// <summary>
		/// Draws the interactive drawing onto a graphics object.
		/// </summary>
		[Description("Draws the interactive drawing onto a graphics object.")]
		public override void Draw(Graphics graphics) {
			if (this.drawingState != DrawingState.NotDrawing) {
				// Width and height may be negative for leftward or upward drags, so the rectangle
				// is normalized before drawing.
				Rectangle rectangle = new Rectangle(this.points[0].X, this.points[0].Y, this.points[1].X - this.points[0].X, this.points[1].Y - this.points[0].Y);
				graphics.DrawRectangle(Pens.Black, DesktopToolHelper.NormalizeRectangle(rectangle));
			}
		}

		/// <summary>
		/// Handles the double-click event for the editor.
		/// </summary>
		[Description("Handles the double-click event for the editor.")]
		public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button) {
			if (this.drawingState == DrawingState.NotDrawing) {
				return null;
			}
			return this;
		}

		/// <summary>
		/// Called when the session to interactive images ends.
		/// </summary>
		protected void OnFinishInteractiveSession(bool cancel) {
			if (cancel == false) {
				this.BuildElement();
			}
			this.CursorIndex = 0;
			this.drawingState = DrawingState.NotDrawing;
		}

		/// <summary>
		/// Handles the key down event for the editor.
		/// </summary>
		[Description("Handles the key down event for the editor.")]
		public override IDesktopTool OnKeyDown(KeyEventArgs keys) {
			if (this.drawingState == DrawingState.NotDrawing) {
				return null;
			}
			if (keys.KeyCode == Keys.Escape) {
				this.OnFinishInteractiveSession(true);
				return null;
			}
			this.CheckShiftKey();
			return this;
		}

		/// <summary>
		/// Handles the key press event for the editor.
		/// </summary>
		[Description("Handles the key press event for the editor.")]
		public override IDesktopTool OnKeyPress(KeyPressEventArgs keys) {
			if (this.drawingState == DrawingState.NotDrawing) {
				return null;
			}
			return this;
		}

		/// <summary>
		/// Handles the key up event for the editor.
		/// </summary>
		[Description("Handles the key up event for the editor.")]
		public override IDesktopTool OnKeyUp(KeyEventArgs keys) {
			if (this.drawingState == DrawingState.NotDrawing) {
				return null;
			}
			this.CheckShiftKey();
			return this;
		}

		/// <summary>
		/// Handles the mouse down event for the editor.
		/// </summary>
		[Description("Handles the mouse down event for the editor.")]
		public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button) {
			// Other buttons are swallowed while a box is being drawn so the session stays with
			// this tool.
			if (button != MouseButtons.Left) {
				if (this.drawingState == DrawingState.NotDrawing) {
					return null;
				}
				return this;
			}
			if (this.drawingState == DrawingState.NotDrawing) {
				this.points[0] = mouse;
				this.points[1] = mouse;
				this.points[2] = mouse;
				this.CursorIndex = 1;
				this.drawingState = DrawingState.DrawingBounds;
			} else {
				// Only one drawing state follows NotDrawing; a second left press during drawing is
				// not handled.
				throw new NotSupportedException(String.Format("Support for DrawingState.{0} is not implemented", this.drawingState));
			}
			return this;
		}

		/// <summary>
		/// Handles the mouse move event for the editor.
		/// </summary>
		[Description("Handles the mouse move event for the editor.")]
		public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button) {
			if (this.drawingState == DrawingState.NotDrawing) {
				return null;
			}
			// points[2] keeps the unconstrained position so Shift can be toggled on and off
			// mid-drag.
			this.points[1] = mouse;
			this.points[2] = mouse;
			this.CheckShiftKey();
			return this;
		}

		/// <summary>
		/// Handles the mouse up event for the editor.
		/// </summary>
		[Description("Handles the mouse up event for the editor.")]
		public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button) {
			if (this.drawingState != DrawingState.NotDrawing) {
				// Only releasing the left button ends the session and opens the file dialog.
				if (button != MouseButtons.Left) {
					return this;
				}
				this.OnFinishInteractiveSession(false);
			}
			return null;
		}

		/// <summary>
		/// Handles the mouse wheel event for the editor.
		/// </summary>
		[Description("Handles the mouse wheel event for the editor.")]
		public override IDesktopTool OnMouseWheel(Point mouse, int delta) {
			if (this.drawingState == DrawingState.NotDrawing) {
				return null;
			}
			return this;
		}

		/// <summary>
		/// Revokes the tool from the page viewer prematurely.
		/// </summary>
		[Description("Revokes the tool from the page viewer prematurely.")]
		public override void Revoke(bool cancel) {
			// With cancel false, revoking still opens the dialog and may build an element.
			this.OnFinishInteractiveSession(cancel);
		}
		#endregion
		#region Properties
		/// <summary>
		/// The bounding Rectangle for the tool's interactive drawing region.
		/// </summary>
		[Description("The bounding Rectangle for the tool's interactive drawing region.")]
		public override Rectangle BoundingRectangle {
			get {
				// One pixel is added so the invalidated area includes the right and bottom edges
				// of the drawn outline.
				Rectangle rectangle = DesktopToolHelper.NormalizeRectangle(new Rectangle(this.points[0].X, this.points[0].Y, this.points[1].X - this.points[0].X, this.points[1].Y - this.points[0].Y));
				if (rectangle.Size.IsEmpty == false) {
					rectangle.Width++;
					rectangle.Height++;
				}
				return rectangle;
			}
		}

		/// <summary>
		/// The collection of cursors for the desktop tool.
		/// </summary>
		[Description("The collection of cursors for the desktop tool.")]
		protected override Cursor[] Cursors {
			get {
				return ImageTool.cursors;
			}
		}

		/// <summary>
		/// The flag to indicate that this tool is used to create elements.
		/// </summary>
		[Description("The flag to indicate that this tool is used to create elements.")]
		public override bool ElementCreationTool {
			get {
				return true;
			}
		}

		/// <summary>
		/// The virtual point flags for the tool.
		/// </summary>
		[Description("The virtual point flags for the tool.")]
		public override DesktopVirtualPointFlags VirtualPointFlags {
			get {
				return DesktopVirtualPointFlags.DefaultForAreaTools;
			}
		}
		#endregion
	}
}
