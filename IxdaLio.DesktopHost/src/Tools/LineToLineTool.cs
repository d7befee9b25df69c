using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DesktopHost.Tools
{
	/// <summary>
	/// Line To Line Tool class
	/// </summary>
	[System.ComponentModel.Description("Line To Line Tool class")]
	public class LineToLineTool : DesktopTool, IDesktopTool{
		/// <summary>
		/// Drawing State enumeration
		/// </summary>
		private enum DrawingState{
			///<summary>Element is not being drawn</summary>
			NotDrawing, 

			///<summary>A new line is being drawn</summary>
			DrawingLine, 

			///<summary>Waiting the user draws another line</summary>
			WaitingNextLine
		}

		///<summary>Cursors that will be used by this tool.</summary>
		private static Cursor[] cursors = new Cursor[]{
			new Cursor(typeof(DesktopHost), "Cursors.LineToLine.cur"), 
			new Cursor(typeof(DesktopHost), "Cursors.LineToLine_EndPoint.cur"), 
			new Cursor(typeof(DesktopHost), "Cursors.LineToLine_NextPoint.cur")
		};

		/// <summary>The current drawing state of the tool.</summary>
		private DrawingState drawingState;

		///<summary>Points for the mouse position unconstrained</summary>
		private System.Drawing.Point mousePoint = System.Drawing.Point.Empty;
		
		/// <summary>Collection of points for the lines</summary>
		public PointCollection points = new PointCollection();

		/// <summary>
		/// Constructor.
		/// </summary>
		public LineToLineTool(){
			this.CursorIndex = 0;
		}
		
		/// <summary>
		/// Build the element for the tool 
		/// </summary>
		private void BuildElement(bool closeAsPolygon){
			if(closeAsPolygon){
				Polygon polygon = new Polygon();
				// A closed polygon has no free ends, so every vertex uses the middle-point
				// conversion.
				for(int i = 0; i < points.Count; i++){
					Point2D point = this.GetElementMiddlePoint(points[i]);
					polygon.Add(point);
				}

				ElementPolygon ep = new ElementPolygon(polygon);
				// The start and end events group the insert, the selection clear and the glue
				// commits into one undoable step.
				ActionUtility.RaiseStartAtomicActionEvent(
					this.Owner.InstanceId,
					"Insert Polygon", 
					"Inserting a new polygon element into the document");
				PageFunctionality.AddElementToPage(this.Viewer.Page, ep, 0);
				this.Viewer.Page.SelectedElements.Clear();
				ActionUtility.RaiseEndAtomicActionEvent(
					this.Owner.InstanceId, 
					false);
			}
			else{
				Lines lines = new Lines();
				for(int i = 0; i < points.Count; i++){
					Point2D point = Point2D.Empty;

					//for the first point of the lines
					if(i == 0)
						point = this.GetElementStartPoint(this.points[i]);
					//for the last point of the lines
					else if(i == this.points.Count - 1)
						point = this.GetElementEndPoint(this.points[i]);
					//for points sharing two segments 
					else
						point = this.GetElementMiddlePoint(this.points[i]);

					lines.Add(point);
				}

				//create the element 
				IxdaLio.DrariRix.ElementLines eline = new ElementLines(lines);
				ActionUtility.RaiseStartAtomicActionEvent(
					this.Owner.InstanceId,
					"Insert Lines", 
					"Inserting a new line-to-line element into the document");
				PageFunctionality.AddElementToPage(this.Viewer.Page, eline, 0);
				this.Viewer.Page.SelectedElements.Clear();
				// Glue and merge points are committed inside the atomic action so that undo
				// removes them together with the element.
				this.Viewer.CommitVirtualGluePoints(
					eline, 
					eline.PlugPoints[0], 
					eline.PlugPoints[1]);
				this.Viewer.CommitVirtualMergePoints(eline);
				ActionUtility.RaiseEndAtomicActionEvent(
					this.Owner.InstanceId, 
					false);
			}
		}

		/// <summary>
		/// Check the shift key
		/// </summary>
		private void CheckShiftKey(){
			if(this.drawingState == DrawingState.DrawingLine && this.points.Count >= 2){
				if((Control.ModifierKeys & Keys.Shift) == Keys.Shift){
					// Shift snaps the last segment to the axis with the larger extent, and ties go
					// horizontal. For example, with a previous point of (10,10) and a current
					// point of (50,30), dx=40 and dy=20, so the point becomes (50,10).
					int distanceX1 = points[this.points.Count - 1].X - points[this.points.Count - 2].X;
					int distanceY1 = points[this.points.Count - 1].Y - points[this.points.Count - 2].Y;

					if(Math.Abs(distanceX1) >= Math.Abs(distanceY1))
						this.points[points.Count - 1] = 
							new System.Drawing.Point(this.points[points.Count - 2].X + distanceX1, 
							this.points[points.Count - 2].Y);
					else
						this.points[points.Count - 1] = 
							new System.Drawing.Point(this.points[points.Count - 2].X, 
							this.points[points.Count - 2].Y + distanceY1);
				}
				else{
					// The constrained value has overwritten the stored point, so the raw mouse
					// position is restored when Shift is not held.
					this.points[points.Count - 1] = this.mousePoint;
				}
			}
		}

		#region IDesktopTool Members

		/// <summary>
		/// Draws the interactive drawing onto a graphics object.
		/// </summary>
		public override void Draw(Graphics graphics){
			if(this.drawingState != DrawingState.NotDrawing){
				// This reads points[0] without a check. It relies on every non-NotDrawing state
				// being entered only after the first click has added two points.
				System.Drawing.Point ptLast = this.points[0];
				for(int i = 1; i < points.Count; i++){
					System.Drawing.Point ptCurrent = points[i];
					graphics.DrawLine(Pens.Black, ptLast, ptCurrent);
					ptLast = ptCurrent;
				}
			}
		}

		/// <summary>
		/// Handles the double-click event for the editor.
		/// </summary>
		public override IDesktopTool OnDoubleClick(System.Drawing.Point mouse, MouseButtons button){
			if(this.drawingState == DrawingState.NotDrawing)
				return null;
			return this;
		}

		/// <summary>
        /// Finishes the interactive drawing session.
		/// </summary>
		protected virtual void OnFinishInteractiveSession(bool cancel, bool closeAsPolygon){
			if(!cancel){
				this.BuildElement(closeAsPolygon);
			}
			// Virtual glue and merge points are cleared on both cancel and finish so no stale
			// markers remain for the next session.
			this.Viewer.StartVirtualGluePoint = null;
			this.Viewer.EndVirtualGluePoint = null;
			this.Viewer.StartVirtualMergePoint = null;
			this.Viewer.EndVirtualMergePoint = null;
			this.CursorIndex = 0;
			this.drawingState = DrawingState.NotDrawing;
			this.points.Clear();
		}

		/// <summary>
		/// Handles the key down event for the editor.
		/// </summary>
		public override IDesktopTool OnKeyDown(KeyEventArgs keys){
			if(this.drawingState == DrawingState.NotDrawing)
				return null;
			if(keys.KeyCode == Keys.Escape){
				this.OnFinishInteractiveSession(true, false);
				return null;
			}
			if(keys.KeyCode == Keys.Return){
				// Only Ctrl alone closes a polygon, because the modifiers must equal Control
				// exactly. Ctrl+Shift+Enter therefore finishes as open lines.
				this.OnFinishInteractiveSession(false, keys.Modifiers == Keys.Control); 
				return null;
			}
			// Re-evaluating on key events lets pressing or releasing Shift re-snap the preview
			// without moving the mouse.
			this.CheckShiftKey();
			return this;
		}

		/// <summary>
		/// Handles the key press event for the editor.
		/// </summary>
		public override IDesktopTool OnKeyPress(KeyPressEventArgs keys){
			if(this.drawingState == DrawingState.NotDrawing)
				return null;
			return this;
		}

		/// <summary>
		/// Handles the key up event for the editor.
		/// </summary>
		public override IDesktopTool OnKeyUp(KeyEventArgs keys){
			if(this.drawingState == DrawingState.NotDrawing)
				return null;
			this.CheckShiftKey();
			return this;
		}

		/// <summary>
		/// Handles the mouse down event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseDown(System.Drawing.Point mouse, MouseButtons button){
			if(button == MouseButtons.Right){
				if(this.drawingState != DrawingState.NotDrawing){
					// With fewer than two points there is no segment, so a right-click cancels
					// instead of building.
					bool cancel = this.points.Count < 2;
					bool closeAsPolygon = false;
					this.OnFinishInteractiveSession(cancel, closeAsPolygon);
				}
				return null;				
			}
			if(button != MouseButtons.Left){
				if(this.drawingState == DrawingState.NotDrawing)
					return null;
				return this;
			}
			switch(this.drawingState){
				case DrawingState.NotDrawing:
					// The first click stores the point twice: index 0 is the fixed anchor, and the
					// last entry is the rubber-band end that mouse moves overwrite.
					points.Add(mouse);
					points.Add(mouse);
					this.mousePoint = mouse;
					this.drawingState = DrawingState.DrawingLine;
					this.CursorIndex = 1;
					break;
				case DrawingState.WaitingNextLine:
					// Clicking exactly on the current end point resumes dragging that point
					// instead of adding a duplicate vertex.
					if(points[points.Count - 1] == mouse){
						this.drawingState = DrawingState.DrawingLine;
						this.CursorIndex = 2;
						break;
					}
					// Each later click appends a new rubber-band point, and the previous end
					// becomes a fixed vertex.
					points.Add(mouse);
					this.mousePoint = mouse;
					this.drawingState = DrawingState.DrawingLine;
					this.CursorIndex = 2;
					this.CheckShiftKey();
					break;
				default: 
					throw new NotSupportedException(
						string.Format("Support for DrawingState.{0} is not implemented", drawingState));
			}
			return this;
		}

		/// <summary>
		/// Handles the mouse move event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseMove(System.Drawing.Point mouse, MouseButtons button){
			if(this.drawingState == DrawingState.NotDrawing)
				return null;
			if(this.drawingState == DrawingState.DrawingLine){
				this.points[points.Count - 1] = mouse;
				this.mousePoint = mouse;
				this.CheckShiftKey();
			}
			return this;
		}

		/// <summary>
		/// Handles the mouse up event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseUp(System.Drawing.Point mouse, MouseButtons button){
			if(this.drawingState == DrawingState.NotDrawing)
				return null;
			if(button == MouseButtons.Left){
				// A press and release on the same spot leaves two identical points and no segment,
				// so the session is cancelled rather than inserting a zero-length line.
				if(this.points.Count == 2 && this.points[0] == this.points[this.points.Count-1]){
					this.OnFinishInteractiveSession(true, false);
					return null;
				}
				// Left-button release is only expected while a segment is being dragged.
				if(this.drawingState != DrawingState.DrawingLine)
					throw new NotSupportedException(
						string.Format("Support for DrawingState.{0} is not implemented", drawingState));
				this.drawingState = DrawingState.WaitingNextLine;
				this.CursorIndex = 2;
			}
			return this;
		}

		/// <summary>
		/// Handles the mouse wheel event for the editor.
		/// </summary>
		public override IDesktopTool OnMouseWheel(System.Drawing.Point mouse, int delta){
			if(this.drawingState == DrawingState.NotDrawing)
				return null;
			return this;
		}

		/// <summary>
		/// Revokes the tool from the page viewer prematurely.
		/// </summary>
		public override void Revoke(bool cancel){
			this.OnFinishInteractiveSession(cancel, false);
		}

		/// <summary>
		/// The bounding Rectangle for the tool's interactive drawing region.
		/// </summary>
		public override System.Drawing.Rectangle BoundingRectangle{
			get{
				int left = int.MaxValue;
				int right = int.MinValue;
				int top  = int.MaxValue;
				int bottom  = int.MinValue;
				foreach(System.Drawing.Point point in this.points){
					if(point.X < left)
						left = point.X;
					if(point.X > right)
						right = point.X;
					if(point.Y < top )
						top = point.Y;
					if(point.Y > bottom)
						bottom = point.Y;
				}
				// Width and height are max minus min, so a single-pixel-wide stroke would
				// otherwise be clipped.
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, top, right - left, bottom - top);
				// Size.IsEmpty is true only when both sides are zero. Points (0,0) and (10,0) give
				// 10x0, which is grown to 11x1.
				if(!rect.Size.IsEmpty){
					rect.Width += 1;
					rect.Height += 1;
				}
				return rect;
			}
		}

		/// <summary>
		/// The end point follows the mouse during moves, matching OnMouseMove overwriting the last
		/// point.
		/// </summary>
		bool IDesktopTool.ChangingEndPointOnMouseMove{
			get{return true;}
		}

		/// <summary>
		/// The collection of cursors for the desktop tool.
		/// </summary>
		protected override Cursor[] Cursors{
			get{return cursors;}
		}

		/// <summary>
		/// The flag to indicate that this tool is used to create elements.
		/// </summary>
		public override bool ElementCreationTool{
			get { return true; }
		}

		/// <summary>
		/// The virtual point flags for the tool.
		/// </summary>
		public override DesktopVirtualPointFlags VirtualPointFlags{
			get { return DesktopVirtualPointFlags.DefaultForLineTools; }
		}

		#endregion
	}
}
