#region Using Directives

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace IxdaLio.DesktopHost.Tools
{
	#region ParagraphTextTool Class

	/// <summary>
	/// Paragraph Text Tool class
	/// </summary>
	[Description("Paragraph Text Tool class")]
	public class ParagraphTextTool : DesktopTool
	{
		#region Fields

		[Description("The current drawing state of the tool.")]
		private DrawingState drawingState = DrawingState.NotDrawing;

		/// <summary>
		/// Index 0 is the anchor set on mouse down. Index 1 is the opposite corner, possibly
		/// squared by Shift. Index 2 keeps the raw mouse position so the unconstrained corner can
		/// be restored when Shift is released.
		/// </summary>
		[Description("Points for the artistic text.")]
		private Point[] points = new Point[3];

		[Description("Cursors that will be used by this tool.")]
		private static Cursor[] cursors = 
			new Cursor[2] { 
				new Cursor(typeof(DesktopHost), "Cursors.ParagraphText.cur"), 
				new Cursor(typeof(DesktopHost), "Cursors.ParagraphText_EndPoint.cur")};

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
				// Normalize point rectangle
				Rectangle newRct = DesktopToolHelper.NormalizeRectangle(
					new Rectangle(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y));
				if (!newRct.Size.IsEmpty)
				{
					// Graphics.DrawRectangle paints one pixel past Width and Height, so the bounds
					// grow by one to cover that edge. For example, a drag from (10,10) to (30,20)
					// gives X=10, Y=10, 21x11. Size.IsEmpty is true only when both sides are zero,
					// so a flat drag still grows.
					newRct.Width += 1;
					newRct.Height += 1;
				}
				return newRct;
			}
		}

		/// <summary>
		/// The current drawing state of the tool.
		/// </summary>
		protected DrawingState CurrentState
		{ get { return drawingState; } set { drawingState = value; } }

		/// <summary>
		/// The collection of cursors for the desktop tool.
		/// </summary>
		[Description("The collection of cursors for the desktop tool.")]
		protected override Cursor[] Cursors
		{ get { return cursors; } }

		/// <summary>
		/// The flag to indicate that this tool is used to create elements.
		/// </summary>
		[Description("The flag to indicate that this tool is used to create elements.")]
		public override bool ElementCreationTool
		{
			get { return true; }
		}

		/// <summary>
		/// Points for the line element being drawn.
		/// </summary>
		protected Point[] Points
		{ get { return points; } }

		/// <summary>
		/// The virtual point flags for the tool.
		/// </summary>
		[Description("The virtual point flags for the tool.")]
		public override DesktopVirtualPointFlags VirtualPointFlags
		{
			get { return DesktopVirtualPointFlags.DefaultForAreaTools; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ParagraphTextTool()
		{
			CursorIndex = 0;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Build the element for the tool
		/// </summary>
		[Description("Build the element for the tool")]
		protected virtual Element BuildElement()
		{
			string text = "{text}";

			// A click with no drag leaves both points equal, so a default 100x40 box is placed at
			// the click. This writes into points[1] itself.
			if (points[0] == points[1])
			{
				points[1].X = points[0].X + 100;
				points[1].Y = points[0].Y + 40;
			}

			// Take the min and max of each axis so pt1 is always the top-left and pt2 the
			// bottom-right, whatever the drag direction.
			int left = points[0].X;
			if (left > points[1].X)
			{
				left = points[1].X;
			}

			int top = points[0].Y;
			if (top > points[1].Y)
			{
				top = points[1].Y;
			}

			int right = points[1].X;
			if (right < points[0].X)
			{
				right = points[0].X;
			}

			int bottom = points[1].Y;
			if (bottom < points[0].Y)
			{
				bottom = points[0].Y;
			}

			Point2D pt1 = base.GetElementStartPoint(new Point(left, top));
			Point2D pt2 = base.GetElementEndPoint(new Point(right, bottom));

			Rectangle2D rct = Rectangle2D.FromLTRB(pt1.X, pt1.Y, pt2.X, pt2.Y);

			// An empty converted rectangle builds no element, and OnFinishInteractiveSession then
			// only resets the tool.
			if (rct.Size.IsEmpty)
			{
				return null;
			}

			return CreateElement(text, rct);
		}

		/// <summary>
		/// Creates the text element in the given rectangle; the artistic text tool makes artistic
		/// text.
		/// </summary>
		protected virtual Element CreateElement(string text, Rectangle2D rct)
		{
			return new ElementParagraphText(text, rct);
		}

		/// <summary>
		/// Check the shift key
		/// </summary>
		[Description("Check the shift key")]
		protected void CheckShiftKey()
		{
			// Shift squares the box along the longer drag axis. For example, dx=30 and dy=-10 have
			// different signs, so direction is -1 and the corner becomes (x0+30, y0-30).
			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				int distX = points[1].X - points[0].X;
				int distY = points[1].Y - points[0].Y;

				int directionX = 1; // left to right (1); right-to-left (-1)

				// Math.Sign(0) is 0, so a drag with zero distance on one axis counts as having
				// opposite signs.
				if (Math.Sign(distY) != Math.Sign(distX))
				{
					directionX = -1;
				}

				if (Math.Abs(distX) >= Math.Abs(distY))
				{
					// Keep 45degree angle with x.
					points[1].X = points[0].X + distX;
					points[1].Y = points[0].Y + distX * directionX;
				}
				else
				{
					// Keep 45degree angle with y.
					points[1].X = points[0].X + distY * directionX;
					points[1].Y = points[0].Y + distY;
				}
			}
			else
			{
				// Without Shift, restore the raw mouse corner recorded in OnMouseMove.
				points[1] = points[2];
			}
		}

		/// <summary>
		/// Draws the interactive drawing onto a graphics object.
		/// </summary>
		[Description("Draws the interactive drawing onto a graphics object.")]
		public override void Draw(Graphics graphics)
		{
			if (CurrentState != DrawingState.NotDrawing)
			{
				Rectangle pointRect = new Rectangle(points[0].X, points[0].Y,
					points[1].X - points[0].X, points[1].Y - points[0].Y);
				graphics.DrawRectangle(Pens.Black, DesktopToolHelper.NormalizeRectangle(pointRect));
			}
		}

		/// <summary>
		/// Handles the double-click event for the editor.
		/// </summary>
		[Description("Handles the double-click event for the editor.")]
		public override IDesktopTool OnDoubleClick(
			Point mouse,
			MouseButtons button)
		{
			if (CurrentState != DrawingState.NotDrawing)
			{
				return this;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the TextEditorTool for the new element, or null. Every path leaves the cursor
		/// and state reset, so this instance can start a new drag.
		/// </summary>
		protected IDesktopTool OnFinishInteractiveSession(bool cancel)
		{
			if (cancel == false)
			{
				// Build the element using the location information.
				Element newElement = BuildElement();
				if (newElement != null)
				{
					// The add and the selection clear run inside one atomic action. The end event
					// is raised in finally so the action is always closed, flagged true when
					// adding threw.
					ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Insert Paragraph Text",
						"Inserting a new paragraph text element into the document");

					bool actionSuccessful = true;

					// Put the new element in the viewer's document.
					try
					{
						PageFunctionality.AddElementToPage(Viewer.Page, newElement, 0);

						// Deselect everything, because we don't want the current element to be selected.
						Viewer.Page.SelectedElements.Clear();
					}
					catch
					{
						// Any exception from adding is swallowed here; the tool then resets and
						// returns null instead of an editor.
						actionSuccessful = false;
					}
					finally
					{
						ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, !actionSuccessful);
					}

					if (actionSuccessful)
					{
						TextEditorTool newTextEditorTool = new TextEditorTool(newElement, this);

						// Initialize the returned tool with the same values as
						// this tool, simulating a deep clone.
						newTextEditorTool.Initialize(Owner, Viewer);
						// Reset before handing over, so this tool is idle if it becomes active
						// again.
						CursorIndex = 0;
						CurrentState = DrawingState.NotDrawing;
						return newTextEditorTool;
					}
				}
			}

			CursorIndex = 0;
			CurrentState = DrawingState.NotDrawing;
			return null;
		}

		/// <summary>
		/// Handles the key down event for the editor.
		/// </summary>
		[Description("Handles the key down event for the editor.")]
		public override IDesktopTool OnKeyDown(KeyEventArgs keys)
		{
			if (CurrentState != DrawingState.NotDrawing)
			{
				// Escape discards the box through Revoke(true) and ends the session.
				if (keys.KeyCode == Keys.Escape)
				{
					Revoke(true);
					return null;
				}

				// Re-check on key down and key up so pressing or releasing Shift reshapes the box
				// without a mouse move.
				CheckShiftKey();

				return this;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Handles the key press event for the editor.
		/// </summary>
		[Description("Handles the key press event for the editor.")]
		public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
		{
			if (CurrentState != DrawingState.NotDrawing)
			{
				return this;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Handles the key up event for the editor.
		/// </summary>
		[Description("Handles the key up event for the editor.")]
		public override IDesktopTool OnKeyUp(KeyEventArgs keys)
		{
			if (CurrentState != DrawingState.NotDrawing)
			{
				CheckShiftKey();

				return this;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Handles the mouse down event for the editor.
		/// </summary>
		[Description("Handles the mouse down event for the editor.")]
		public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				// DrawingBounds is the only other state, and a left press during a drag throws.
				if (CurrentState == DrawingState.NotDrawing)
				{
					// All three points start at the click so a click without movement reaches
					// BuildElement with equal points.
					points[0] = mouse;
					points[1] = mouse;
					points[2] = mouse;
					CursorIndex = 1;
					CurrentState = DrawingState.DrawingBounds;
				}
				else
				{
					throw new NotSupportedException(
						string.Format("Support for DrawingState.{0} is not implemented", CurrentState));
				}

				return this;
			}
			else if (CurrentState != DrawingState.NotDrawing)
			{
				return this;
			}
			return null;
		}

		/// <summary>
		/// Handles the mouse move event for the editor.
		/// </summary>
		[Description("Handles the mouse move event for the editor.")]
		public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
		{
			if (CurrentState != DrawingState.NotDrawing)
			{
				points[1] = mouse;
				// Record the raw position before CheckShiftKey may overwrite points[1].
				points[2] = mouse;
				CheckShiftKey();
				return this;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Handles the mouse up event for the editor.
		/// </summary>
		[Description("Handles the mouse up event for the editor.")]
		public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
		{
			if (CurrentState == DrawingState.NotDrawing)
			{
				return null;
			}
			else if (button == MouseButtons.Left)
			{
				return OnFinishInteractiveSession(false);
			}

			return this;
		}

		/// <summary>
		/// Handles the mouse wheel event for the editor.
		/// </summary>
		[Description("Handles the mouse wheel event for the editor.")]
		public override IDesktopTool OnMouseWheel(Point mouse, int delta)
		{
			if (CurrentState != DrawingState.NotDrawing)
			{
				return this;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Revokes the tool from the page viewer prematurely.
		/// </summary>
		[Description("Revokes the tool from the page viewer prematurely.")]
		public override void Revoke(bool cancel)
		{
			// Revoke(false) commits the box as if the mouse were released; Revoke(true) discards
			// it.
			OnFinishInteractiveSession(cancel);
		}

		#endregion

		#region Drawing State enumeration

		/// <summary>
		/// Drawing State enumeration
		/// </summary>
		[Description("Drawing State enumeration")]
		protected enum DrawingState
		{
			/// <summary>
			/// Not drawing.
			/// </summary>
			NotDrawing,
			/// <summary>
			/// Drawing bounds.
			/// </summary>
			DrawingBounds,
		}

		#endregion
	}

	#endregion
}
