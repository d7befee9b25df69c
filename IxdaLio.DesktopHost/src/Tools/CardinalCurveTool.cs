/*
 * Records a left-button drag: the press starts a session, each mouse move while drawing appends a
 * point, and the release either builds a cardinal curve element or cancels. Draw previews a curve
 * through every second recorded point using the owner's default tension, and BuildElement uses the
 * same subsampling. Escape or Revoke also end the session through OnFinishInteractiveSession,
 * which clears the points, the viewer's virtual glue and merge points, the cursor and the state.
 * While a session is active the input handlers return this; otherwise they return null.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DesktopHost.Tools
{
	[Description("Freehand Line Tool class")]
	public class CardinalCurveTool : DesktopTool
	{
		[Description("The current drawing state of the tool.")]
		private DrawingState drawingState = DrawingState.NotDrawing;
		
		[Description("Points for the cardinal curve.")]
		private PointCollection points = new PointCollection();

		[Description("Drawing State enumeration")]
		enum DrawingState {NotDrawing, DrawingCurve};
		
		[Description("Constructor.")]
		public CardinalCurveTool()
		{
			// Index 0 selects the plain curve cursor; index 1, the end-point cursor, is used while
			// a curve is being drawn.
			CursorIndex = 0;
		}
		
		[Description("Build the element for the tool")]
		private void BuildElement()
		{
			CardinalCurve curve = new CardinalCurve(Owner.DefaultCardinalCurveTension);
			// Only even indices are used. With 7 points, index 0 goes through start-point mapping,
			// index 6 through end-point mapping (6 >= 5), and indices 2 and 4 through middle-point
			// mapping.
			for (int i = 0; i < points.Count; i += 2)
			{
				Point2D p = Point2D.Empty;
				if (i == 0)
					p = GetElementStartPoint(points[i]);
				else if (i >= points.Count - 2)
					p = GetElementEndPoint(points[i]);
				else
					p = GetElementMiddlePoint(points[i]);
				curve.Add(p);
			}
			
			ElementCardinalCurve element = new ElementCardinalCurve(curve);

			// The page insert, selection clear and glue and merge commits are grouped under one
			// atomic action. The element must already be on the page before its plug points are
			// committed.
			ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Insert Cardinal Curve", "Inserting a new cardinal curve element into the document");
			PageFunctionality.AddElementToPage(Viewer.Page, element, 0);
			Viewer.Page.SelectedElements.Clear();
			Viewer.CommitVirtualGluePoints(element, element.PlugPoints[0], element.PlugPoints[1]);
			Viewer.CommitVirtualMergePoints(element);
			ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
		}

		[Description("The bounding Rectangle for the tool's interactive drawing region.")]
		public override Rectangle BoundingRectangle
		{
			get
			{
				// Starts from opposite extremes so the first point sets all four edges.
				int left = int.MaxValue, right = int.MinValue, top = int.MaxValue, bottom = int.MinValue;

				foreach (Point p in points)
				{
					if(p.X < left)
						left = p.X;
					if(p.X > right)
						right = p.X;
					if(p.Y < top)
						top = p.Y;
					if(p.Y > bottom)
						bottom = p.Y;
				}
				Rectangle rect = new Rectangle(left, top, right - left, bottom - top);
				// Adds 1 so both extreme pixels are covered. For example, points (2,3) and (10,5)
				// give 8x2, widened to 9x3. A single point stays 0x0.
				if (!rect.Size.IsEmpty)
				{
					rect.Width += 1; rect.Height += 1;
				}

				return rect;
			}
		}
		
		[Description("The collection of cursors for the desktop tool.")]
		protected override Cursor[] Cursors
		{
			get {return cursors;}
		}

		[Description("The flag to indicate that this tool is used to create elements.")]
		public override bool ElementCreationTool
		{
			get {return true;}
		}

		[Description("Cursors that will be used by this tool.")]
		private static Cursor[] cursors = new Cursor[]{new Cursor(typeof(DesktopHost), "Cursors.CardinalCurve.cur"),
					new Cursor(typeof(DesktopHost), "Cursors.CardinalCurve_EndPoint.cur")};

		[Description("Draws the interactive drawing onto a graphics object.")]
		public override void Draw(Graphics graphics)
		{
			if (drawingState != DrawingState.NotDrawing)
			{
				// Allocates one slot per even index; for example, 5 recorded points give 3 slots
				// (indices 0, 2, 4). DrawCurve needs at least two points, so a one-point preview
				// draws nothing.
				Point[] points = new Point[(this.points.Count + 1) / 2];
				for (int i = 0; i < this.points.Count; i += 2)
					points[i / 2] = this.points[i];
				if (points.Length > 1)
					graphics.DrawCurve(Pens.Black, points, Owner.DefaultCardinalCurveTension);
			}
		}

		[Description("Handles the double-click event for the editor.")]
		public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
		{
			if (drawingState == DrawingState.NotDrawing)
				return null;
			return this;
		}
		protected void OnFinishInteractiveSession(bool cancel)
		{
			// BuildElement runs before the points are cleared because it reads them.
			if (!cancel)
				BuildElement();
			points.Clear();
			Viewer.StartVirtualGluePoint = null;
			Viewer.EndVirtualGluePoint = null;
			Viewer.StartVirtualMergePoint = null;
			Viewer.EndVirtualMergePoint = null;
			CursorIndex = 0;
			drawingState = DrawingState.NotDrawing;
		}
	
		[Description("Handles the key down event for the editor.")]
		public override IDesktopTool OnKeyDown(KeyEventArgs keys)
		{
			if (drawingState == DrawingState.NotDrawing)
				return null;
			if (keys.KeyCode == Keys.Escape)
			{
				// Escape discards the recorded points without building an element.
				Revoke(true);
				return null;
			}
			return this;
		}

		[Description("Handles the key press event for the editor.")]
		public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
		{
			if (drawingState == DrawingState.NotDrawing)
				return null;
			return this;
		}

		[Description("Handles the key up event for the editor.")]
		public override IDesktopTool OnKeyUp(KeyEventArgs keys)
		{
			if (drawingState == DrawingState.NotDrawing)
				return null;
			return this;
		}
		
		[Description("Handles the mouse down event for the editor.")]
		public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
		{
			// Non-left buttons are ignored, but the tool keeps the input while a session is
			// active.
			if (button != MouseButtons.Left)
			{
				if (drawingState == DrawingState.NotDrawing)
					return null;
				else
					return this;
			}
			switch (drawingState)
			{
				// Only a press from NotDrawing is handled; a left press while already drawing
				// reaches the throw.
				case DrawingState.NotDrawing:
					points.Add(mouse);
					CursorIndex = 1;
					drawingState = DrawingState.DrawingCurve;
					return this;
			}
			throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", drawingState));
		}

		[Description("Handles the mouse move event for the editor.")]
		public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
		{
			if (drawingState == DrawingState.NotDrawing)
				return null;
			// Every move is appended, duplicates included, so the list grows with the length of
			// the drag.
			points.Add(mouse);
			return this;
		}

		[Description("Handles the mouse up event for the editor.")]
		public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
		{
			if (drawingState != DrawingState.NotDrawing)
			{
				switch (button)
				{
					case MouseButtons.Left:
						// Cancels when there is at most one point (a click without movement), or
						// exactly two identical points; otherwise the curve is built. Other
						// buttons leave the session running.
						OnFinishInteractiveSession(points.Count <= 1 || (points.Count == 2 && points[0] == points[points.Count - 1]));
						return null;
				}
				return this;
			}
			return null;
		}

		[Description("Handles the mouse wheel event for the editor.")]
		public override IDesktopTool OnMouseWheel(Point mouse, int delta)
		{
			if (drawingState == DrawingState.NotDrawing)
				return null;
			return this;
		}

		[Description("Revokes the tool from the page viewer prematurely.")]
		public override void Revoke(bool cancel)
		{
			OnFinishInteractiveSession(cancel);
		}
		
		[Description("The virtual point flags for the tool.")]
		public override DesktopVirtualPointFlags VirtualPointFlags
		{
			// These flags match the virtual glue and merge points that BuildElement commits and
			// OnFinishInteractiveSession clears.
			get{return DesktopVirtualPointFlags.UsesVirtualGluePoints | DesktopVirtualPointFlags.UsesVirtualMergePoints;}
		}
	}
}
