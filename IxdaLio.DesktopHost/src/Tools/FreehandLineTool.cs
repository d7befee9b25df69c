namespace IxdaLio.DesktopHost.Tools
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using IxdaLio.DrariRix;
	using IxdaLio.DrariRix.Actions;
	using IxdaLio.DrariRix.Geometry2D;

	/// <summary>
	/// Freehand Line Tool class
	/// </summary>
	public class FreehandLineTool : DesktopTool
	{
		/// <summary>
		/// Cursors that will be used by this tool.
		/// </summary>
		private static Cursor[] cursors =
			new Cursor[]{
				new Cursor(typeof(DesktopHost), "Cursors.FreehandLine.cur"),
				new Cursor(typeof(DesktopHost), "Cursors.FreehandLine_EndPoint.cur")
			};

		/// <summary>
		/// Drawing State enumeration
		/// </summary>
		private enum DrawingState
		{
			/// <summary>
			/// A stroke starts on a left press and ends on a left release or Escape.
			/// </summary>
			NotDrawing,
			DrawingCurve,
		}

		/// <summary>
		/// The current drawing state of the tool.
		/// </summary>
		private DrawingState drawingState;

		/// <summary>
		/// Points for the freehand line.
		/// </summary>
		private PointCollection points = new PointCollection();

		/// <summary>
		/// Constructor.
		/// </summary>
		public FreehandLineTool()
		{
			// Cursor 0 is shown when idle and cursor 1 while a stroke is in progress.
			this.CursorIndex = 0;
		}

		/// <summary>
		/// Build the element for the tool
		/// </summary>
		private void BuildElement()
		{
			// The first point converts as a start point, the last as an end point, and the rest as
			// middle points. With two points there are no middle points.
			Lines lines = new Lines();
			for(int i = 0 ; i < this.points.Count ; ++i)
			{
				Point2D element = Point2D.Empty;

				if (i == 0)
				{
					element = GetElementStartPoint(this.points[i]);
				}
				else if (i == this.points.Count-1)
				{
					element = GetElementEndPoint(this.points[i]);
				}
				else
				{
					element = GetElementMiddlePoint(this.points[i]);
				}

				lines.Add(element);
			}

			ElementFreeline freeline = new ElementFreeline(lines);

			// The start and end events bracket the insert and the selection clear as one atomic
			// action, so they must stay paired.
			ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Insert Freehand", "Inserting a new freehand element into the document");
			PageFunctionality.AddElementToPage(this.Viewer.Page, freeline, 0);
			this.Viewer.Page.SelectedElements.Clear();
			ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
		}

		/// <summary>
		/// Draws the interactive drawing onto a graphics object.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
			// points[0] exists here because the press that enters DrawingCurve adds it.
			if(this.drawingState != DrawingState.NotDrawing)
			{
				Point lastPoint = this.points[0];
				for(int i = 1 ; i < this.points.Count ; ++i)
				{
					Point newPoint = this.points[i];

					graphics.DrawLine(Pens.Black, lastPoint, newPoint);

					lastPoint = newPoint;
				}
			}
		}

		/// <summary>
		/// Handles the double-click event for the editor.
		/// </summary>
		public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
		{
			// Like the key and wheel handlers, this returns this only while a stroke is in
			// progress and null otherwise.
			if(this.drawingState == DrawingState.NotDrawing)
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// On Finish interactive session.
		/// </summary>
		protected void OnFinishInteractiveSession(bool cancel)
		{
			if(!cancel)
			{
				this.BuildElement();
			}

			this.points.Clear();
			this.CursorIndex = 0;
			this.drawingState = DrawingState.NotDrawing;
		}

		/// <summary>
		/// Handles the key down event for the editor.
		/// </summary>
		public override IDesktopTool OnKeyDown(KeyEventArgs keys)
		{
			if(this.drawingState == DrawingState.NotDrawing)
			{
				return null;
			}

			if(keys.KeyCode == Keys.Escape)
			{
				// Escape discards the recorded points without inserting anything.
				this.OnFinishInteractiveSession(true);
				return null;
			}

			return this;
		}

		/// <summary>
		/// Handles the key press event for the editor.
		/// </summary>
		public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
		{
			if(this.drawingState == DrawingState.NotDrawing)
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// Handles the key up event for the editor.
		/// </summary>
		public override IDesktopTool OnKeyUp(KeyEventArgs keys)
		{
			if(this.drawingState == DrawingState.NotDrawing)
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// Handles the mouse down event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
		{
			// Only the left button starts a stroke. Other buttons are passed over when idle.
			if(button != MouseButtons.Left)
			{
				if(this.drawingState == DrawingState.NotDrawing)
				{
					return null;
				}

				return this;
			}

			switch(this.drawingState)
			{
				case DrawingState.NotDrawing:
				{
					this.points.Add(mouse);
					this.CursorIndex = 1;
					this.drawingState = DrawingState.DrawingCurve;
					break;
				}
				default:
					// A left press while a stroke is already in progress reaches this and throws.
					throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", this.drawingState));
			}

			return this;
		}

		/// <summary>
		/// Handles the mouse move event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
		{
			if(this.drawingState == DrawingState.NotDrawing)
			{
				return null;
			}

			// Every move is appended, even repeats of the same position.
			points.Add(mouse);
			return this;
		}

		/// <summary>
		/// Handles the mouse up event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
		{
			if(this.drawingState != DrawingState.NotDrawing)
			{
				// Releasing any other button leaves the stroke running.
				if(button != MouseButtons.Left)
				{
					return this;
				}

				// Cancels when there are 0 or 1 points, or exactly 2 identical points. For
				// example, a press at (5,5) followed by a move to (5,5) inserts nothing, but three
				// identical points are kept.
				this.OnFinishInteractiveSession(this.points.Count <= 1 || (this.points.Count == 2 && this.points[0] == this.points[this.points.Count - 1]) );
				return null;
			}

			return null;
		}

		/// <summary>
		/// Handles the mouse wheel event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseWheel(Point mouse, int delta)
		{
			if(this.drawingState == DrawingState.NotDrawing)
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// Revokes the tool from the page viewer prematurely.
		/// </summary>
		public override void Revoke(bool cancel)
		{
			// With cancel false and at least two points, the points recorded so far are turned into an element.
			OnFinishInteractiveSession(cancel || this.points.Count <= 1);
		}

		/// <summary>
		/// The bounding Rectangle for the tool's interactive drawing region.
		/// </summary>
		public override Rectangle BoundingRectangle
		{
			get {
				int left = int.MaxValue;
				int right = int.MinValue;
				int top = int.MaxValue;
				int bottom = int.MinValue;

				foreach(Point point in this.points)
				{
					if(point.X < left)
					{
						left = point.X;
					}
					
					if(point.X > right)
					{
						right = point.X;
					}
					
					if(point.Y < top)
					{
						top = point.Y;
					}
					
					if(point.Y > bottom)
					{
						bottom = point.Y;
					}
				}

				// Adds 1 so the last pixel row and column are included. Points spanning x 10 to 20
				// on one row give an 11x1 rectangle. A single point stays 0x0.
				Rectangle rect = new Rectangle(left, top, right - left, bottom - top);

				if(!rect.Size.IsEmpty)
				{
					rect.Width += 1;
					rect.Height += 1;
				}

				return rect;
			}
		}

		/// <summary>
		/// The collection of cursors for the desktop tool.
		/// </summary>
		protected override System.Windows.Forms.Cursor[] Cursors
		{
			get{ return cursors; }
		}

		/// <summary>
		/// The flag to indicate that this tool is used to create elements.
		/// </summary>
		public override bool ElementCreationTool
		{
			get {  return true; }
		}

		/// <summary>
		/// The virtual point flags for the tool.
		/// </summary>
		public override DesktopVirtualPointFlags VirtualPointFlags
		{
			get{ return DesktopVirtualPointFlags.NoVirtualPoints; }
		}
	}
}
