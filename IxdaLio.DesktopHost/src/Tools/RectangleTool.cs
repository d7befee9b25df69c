using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
	/// <summary>
	/// Rectangle Tool class: a left drag spans the box of the new element, from a corner or (by
	/// the host's RectangleBounding) from the centre; Shift makes it square.
	/// </summary>
	[Description("Rectangle Tool class")]
	public class RectangleTool : DesktopTool
	{
		#region Fields

		/// <summary>
		/// Cursors that will be used by this tool.
		/// </summary>
		[Description("Cursors that will be used by this tool.")]
		private static Cursor[] cursors = new Cursor[] { System.Windows.Forms.Cursors.Cross };

		/// <summary>
		/// The flag that a drag is under way.
		/// </summary>
		[Description("The flag that a drag is under way.")]
		private bool drawing;

		/// <summary>
		/// Index 0 is the anchor, index 1 the opposite corner (squared by Shift), index 2 the raw
		/// mouse position.
		/// </summary>
		[Description("Points for the rectangle.")]
		private Point[] points = new Point[3];

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public RectangleTool()
		{
			CursorIndex = 0;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates the element bounded by the given rectangle.
		/// </summary>
		[Description("Creates the element bounded by the given rectangle.")]
		protected virtual Element CreateElement(Rectangle2D rct)
		{
			return new ElementRectangle(rct);
		}

		/// <summary>
		/// Build the element for the tool and put it on the page in one atomic action.
		/// </summary>
		[Description("Build the element for the tool")]
		private void BuildElement()
		{
			Rectangle box = DragRectangle;
			Point2D pt1 = GetElementStartPoint(box.Location);
			Point2D pt2 = GetElementEndPoint(new Point(box.Right, box.Bottom));
			Rectangle2D rct = Rectangle2D.FromLTRB(pt1.X, pt1.Y, pt2.X, pt2.Y);
			if (rct.Size.IsEmpty)
			{
				return;
			}

			Element element = CreateElement(rct);
			ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId,
				"Insert " + element.FriendlyTypeName, "Inserting a new element into the document");
			PageFunctionality.AddElementToPage(Viewer.Page, element, 0);
			Viewer.Page.SelectedElements.Clear();
			ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
		}

		/// <summary>
		/// Check the shift key: Shift squares the box along the longer drag axis.
		/// </summary>
		[Description("Check the shift key")]
		private void CheckShiftKey()
		{
			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				int distX = points[2].X - points[0].X;
				int distY = points[2].Y - points[0].Y;
				int side = Math.Max(Math.Abs(distX), Math.Abs(distY));
				points[1].X = points[0].X + (distX < 0 ? -side : side);
				points[1].Y = points[0].Y + (distY < 0 ? -side : side);
			}
			else
			{
				points[1] = points[2];
			}
		}

		/// <summary>
		/// Draws the interactive drawing onto a graphics object.
		/// </summary>
		[Description("Draws the interactive drawing onto a graphics object.")]
		public override void Draw(Graphics graphics)
		{
			if (drawing)
			{
				graphics.DrawRectangle(Pens.Black, DragRectangle);
			}
		}

		/// <summary>
		/// Ends the drag, building the element unless cancelled.
		/// </summary>
		protected void OnFinishInteractiveSession(bool cancel)
		{
			if (cancel == false)
			{
				BuildElement();
			}
			CursorIndex = 0;
			drawing = false;
		}

		[Description("Handles the double-click event for the editor.")]
		public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
		{
			return drawing ? this : null;
		}

		[Description("Handles the key down event for the editor.")]
		public override IDesktopTool OnKeyDown(KeyEventArgs keys)
		{
			if (!drawing)
			{
				return null;
			}
			if (keys.KeyCode == Keys.Escape)
			{
				OnFinishInteractiveSession(true);
				return null;
			}
			CheckShiftKey();
			return this;
		}

		[Description("Handles the key press event for the editor.")]
		public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
		{
			return drawing ? this : null;
		}

		[Description("Handles the key up event for the editor.")]
		public override IDesktopTool OnKeyUp(KeyEventArgs keys)
		{
			if (!drawing)
			{
				return null;
			}
			CheckShiftKey();
			return this;
		}

		[Description("Handles the mouse down event for the editor.")]
		public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
		{
			if (button != MouseButtons.Left)
			{
				return drawing ? this : null;
			}
			points[0] = mouse;
			points[1] = mouse;
			points[2] = mouse;
			drawing = true;
			return this;
		}

		[Description("Handles the mouse move event for the editor.")]
		public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
		{
			if (!drawing)
			{
				return null;
			}
			points[1] = mouse;
			points[2] = mouse;
			CheckShiftKey();
			return this;
		}

		[Description("Handles the mouse up event for the editor.")]
		public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
		{
			if (!drawing)
			{
				return null;
			}
			if (button != MouseButtons.Left)
			{
				return this;
			}
			// A click without a drag adds nothing.
			OnFinishInteractiveSession(points[0] == points[1]);
			return null;
		}

		[Description("Handles the mouse wheel event for the editor.")]
		public override IDesktopTool OnMouseWheel(Point mouse, int delta)
		{
			return drawing ? this : null;
		}

		[Description("Revokes the tool from the page viewer prematurely.")]
		public override void Revoke(bool cancel)
		{
			OnFinishInteractiveSession(cancel);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The bounding Rectangle for the tool's interactive drawing region.
		/// </summary>
		[Description("The bounding Rectangle for the tool's interactive drawing region.")]
		public override Rectangle BoundingRectangle
		{
			get
			{
				Rectangle rectangle = DragRectangle;
				if (!rectangle.Size.IsEmpty)
				{
					// One pixel more on each axis covers the last row and column DrawRectangle paints.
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
		protected override Cursor[] Cursors
		{
			get { return cursors; }
		}

		/// <summary>
		/// The dragged box in control coordinates, with positive width and height.
		/// </summary>
		protected Rectangle DragRectangle
		{
			get
			{
				if (FromCenter)
				{
					// The anchor is the centre and the mouse a corner, so the box spans both ways.
					int dx = Math.Abs(points[1].X - points[0].X);
					int dy = Math.Abs(points[1].Y - points[0].Y);
					return new Rectangle(points[0].X - dx, points[0].Y - dy, 2 * dx, 2 * dy);
				}
				return DesktopToolHelper.NormalizeRectangle(
					new Rectangle(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y));
			}
		}

		/// <summary>
		/// The flag that the drag starts at the centre of the box (the host's rectangle bounding
		/// method is CenterCorner).
		/// </summary>
		protected virtual bool FromCenter
		{
			get { return Owner.RectangleBounding == RectangleBoundingMethods.CenterCorner; }
		}

		/// <summary>
		/// The flag that a drag is under way.
		/// </summary>
		protected bool Drawing
		{
			get { return drawing; }
		}

		/// <summary>
		/// The flag to indicate that this tool is used to create elements.
		/// </summary>
		[Description("The flag to indicate that this tool is used to create elements.")]
		public override bool ElementCreationTool
		{
			get { return true; }
		}

		/// <summary>
		/// The virtual point flags for the tool.
		/// </summary>
		[Description("The virtual point flags for the tool.")]
		public override DesktopVirtualPointFlags VirtualPointFlags
		{
			get { return DesktopVirtualPointFlags.DefaultForAreaTools; }
		}

		#endregion
	}
}
