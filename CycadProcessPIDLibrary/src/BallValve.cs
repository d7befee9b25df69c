/*
 * Draws a ball valve symbol for the P&ID library on top of whatever the two-way valve base class
 * renders. DrawShape builds a full-ellipse ball in the middle of the bounding rectangle and a
 * closed four-segment bowtie whose orientation follows ValveDirection. It then fills and outlines
 * both shapes, painting them black when the valve is not open. Serialization, deserialization and
 * cloning only call the base class, so the class keeps no state of its own.
 */
namespace CycadProcessPIDLibrary
{
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.Serialization;
    using DorvoTec;
    using System.ComponentModel;
    using System.Drawing;

    [CustomElementType("BallValve", "Jordan", "P&ID Library")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
	public class BallValve : TwoWayValveBase
	{
		public BallValve()
		{
		}		

		/// <summary>
		/// Passes the archive to the base constructor; this class has nothing of its own to read.
		/// </summary>
		protected BallValve(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
		}
        		
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
		}
        
		protected override void DrawShape(IRenderEngine engine)
		{
			// Base drawing runs first so the valve symbol is painted over it.
			base.DrawShape(engine);

			Point2D topLeftPoint = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
			Point2D topRightPoint = new Point2D(this.BoundingRectangle.Right, this.BoundingRectangle.Top);
            MeasurementUnit valveWidth = new MeasurementUnit();
            valveWidth = this.BoundingRectangle.Width;
			MeasurementUnit valveHeight = new MeasurementUnit();
			valveHeight = this.BoundingRectangle.Height;
			

			// The ball spans 40% to 60% of the width and 30% to 70% of the height, centred in the
			// box; a 100 by 50 box gives a 20 by 20 rectangle at offset (40, 15), and the ellipse
			// is a circle only when the width is twice the height.
			Arc ball = new Arc(new Rectangle2D(
				this.BoundingRectangle.Left + valveWidth * (4.0 / 10.0),
				this.BoundingRectangle.Top + valveHeight * (0.3 / 1.0),
				valveWidth * (2.0 / 10.0), 
				valveHeight * (2.0 / 5.0)), 0, 360.0f);


			Polyspline triangle = new Polyspline();


			// Directions not listed in the cases draw nothing beyond the base shape.
			switch (this.ValveDirection)
			{
				case eTwoWayValveDirection.Right:
				case eTwoWayValveDirection.Left:
					Point2D topLeftPoint2 = new Point2D();
					Point2D botLeftPoint2 = new Point2D();
					Point2D midPoint2 = new Point2D();
					Point2D topRightPoint2 = new Point2D();
					Point2D botRightPoint2 = new Point2D();
					
					topLeftPoint2.X = topLeftPoint.X;
					topLeftPoint2.Y = topLeftPoint.Y;

					botLeftPoint2.X = topLeftPoint.X;
					botLeftPoint2.Y = topLeftPoint.Y + valveHeight;

					midPoint2.X = topLeftPoint.X + valveWidth * 0.5;
					midPoint2.Y = topLeftPoint.Y + valveHeight * 0.5;

					topRightPoint2.X = topLeftPoint.X + valveWidth;
					topRightPoint2.Y = topLeftPoint.Y;

					botRightPoint2.X = topLeftPoint.X + valveWidth;
					botRightPoint2.Y = topLeftPoint.Y + valveHeight;
				
					// The second and fourth segments are diagonals that cross at the centre, so
					// the four segments form a bowtie of two triangles with vertical bases on the
					// left and right edges; Left and Right draw the same figure.
					Line line6 = new Line(topLeftPoint2, botLeftPoint2);
					Line line7 = new Line(botLeftPoint2, topRightPoint2);
					Line line8 = new Line(topRightPoint2, botRightPoint2);
					Line line9 = new Line(botRightPoint2, topLeftPoint2);

					triangle.AddToTail(line6);
					triangle.AddToTail(line7);
					triangle.AddToTail(line8);
					triangle.AddToTail(line9);
				
					triangle.CloseFigure();
					// An open valve uses whatever style is already set on the engine; the ball is
					// drawn after the bowtie so it covers the crossing point.
					if (this.ValveState == eTwoWayValveState.Open)
					{
						Rendering.FillGeometryPrimitive(engine, triangle);
						Rendering.DrawGeometryPrimitive(engine, triangle);
						Rendering.FillGeometryPrimitive(engine, ball);
						Rendering.DrawGeometryPrimitive(engine, ball);
                    
					}
					else
					{
						// A valve that is not open is filled solid black but keeps the element's
						// own outline; the temporary style is disposed when the block ends.
						using (Style fillstyle = new Style())
						{
							fillstyle.OutlineProperties = this.Style.OutlineProperties;
							fillstyle.FillProperties.Color = Color.Black;
							engine.Graphics.SetStyle(fillstyle);
						
							Rendering.FillGeometryPrimitive(engine, triangle);
							Rendering.DrawGeometryPrimitive(engine, triangle);
							Rendering.FillGeometryPrimitive(engine, ball);
							Rendering.DrawGeometryPrimitive(engine, ball);
						}				
					}
					break;
				
				case eTwoWayValveDirection.Up:
				case eTwoWayValveDirection.Down:
					// Here the parallel edges are the top and bottom, so the bowtie's triangles
					// point up and down toward the centre; Up and Down share this figure.
					Point2D botLeftPoint3 = new Point2D(topLeftPoint.X, topLeftPoint.Y + valveHeight);
					Point2D botRightPoint3 = new Point2D(topRightPoint.X, topRightPoint.Y + valveHeight);

					triangle.AddToTail(new Line(topLeftPoint, topRightPoint));
					triangle.AddToTail(new Line(topRightPoint, botLeftPoint3));
					triangle.AddToTail(new Line(botLeftPoint3, botRightPoint3));
					triangle.AddToTail(new Line(botRightPoint3, topLeftPoint));

					triangle.CloseFigure();
					// Same open and not-open painting as the horizontal case.
					if (this.ValveState == eTwoWayValveState.Open)
					{
						Rendering.FillGeometryPrimitive(engine, triangle);
						Rendering.DrawGeometryPrimitive(engine, triangle);
						Rendering.FillGeometryPrimitive(engine, ball);
						Rendering.DrawGeometryPrimitive(engine, ball);
                    
					}
					else
					{
						using (Style fillstyle = new Style())
						{
							fillstyle.OutlineProperties = this.Style.OutlineProperties;
							fillstyle.FillProperties.Color = Color.Black;
							engine.Graphics.SetStyle(fillstyle);
						
							Rendering.FillGeometryPrimitive(engine, triangle);
							Rendering.DrawGeometryPrimitive(engine, triangle);
							Rendering.FillGeometryPrimitive(engine, ball);
							Rendering.DrawGeometryPrimitive(engine, ball);
						}				
					}
					break;
			}
		}

        
		/// <summary>
		/// Copies nothing extra; the clone's state comes entirely from the base classes.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
	}
}
