/*
 * Draws a plug valve symbol inside the valve rectangle supplied by the two-way valve base class.
 * Left and Right directions get two vertical edge lines and Up and Down get two horizontal ones.
 * In both cases a closed diamond is added whose corners sit at the midpoints of the rectangle's
 * four edges. The diamond is painted with the current style when the valve is open and filled
 * black otherwise, over whatever the base class has drawn. Serialization and cloning add nothing,
 * so the archive layout is the base class's.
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

    [CustomElementType("PlugValve", "Casey", "P&ID Library")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
	public class PIDPlugValve : TwoWayValveBase
	{
		public PIDPlugValve()
		{			
		}

		/// <summary>
		/// NOTE: must call DeserializeObjectInfo() from within the derived subclass
		/// </summary>
		[Description("Constructor.")]
		protected PIDPlugValve(StructuredDeserializationArchive archive) : base(archive)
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
			// Drawn first so the symbol lands on top of the base output; directions outside the
			// four cases add nothing more.
			base.DrawShape(engine);
			switch (this.ValveDirection)
			{
				case eTwoWayValveDirection.Right:
				case eTwoWayValveDirection.Left:
					// Geometry is taken from the base class's valveRect, not from the full
					// bounding rectangle.
					Point2D topLeftPoint = new Point2D(this.valveRect.Left, this.valveRect.Top);
					Point2D topRightPoint = new Point2D(this.valveRect.Right, this.valveRect.Top);
					MeasurementUnit valveWidth = new MeasurementUnit(this.valveRect.Width);
					MeasurementUnit valveHeight = new MeasurementUnit(this.valveRect.Height);

					Point2D topLeftPoint2 = new Point2D(topLeftPoint.X, topLeftPoint.Y);
					Point2D botLeftPoint2 = new Point2D(topLeftPoint.X, topLeftPoint.Y + valveHeight);
					Point2D topRightPoint2 = new Point2D(topLeftPoint.X + valveWidth, topLeftPoint.Y);
					Point2D botRightPoint2 = new Point2D(topLeftPoint.X + valveWidth, topLeftPoint.Y + valveHeight);
					              				
					// The left and right edges are stroked as separate lines and are never filled.
					Line line1 = new Line(topLeftPoint2, botLeftPoint2);
					Line line2 = new Line(topRightPoint2, botRightPoint2);

					Rendering.DrawGeometryPrimitive(engine, line1);
					Rendering.DrawGeometryPrimitive(engine, line2);
                    
					
					// Despite the variable names, the diamond corners are the edge midpoints: for
					// a 40 by 20 rectangle at (0, 0) they are (20, 0), (0, 10), (20, 20) and (40,
					// 10).
					Point2D topLeftPoint3 = new Point2D(topLeftPoint.X + valveWidth * 0.5, topLeftPoint.Y);
					Point2D botLeftPoint3 = new Point2D(topLeftPoint.X, topLeftPoint.Y + valveHeight * 0.5);
					Point2D midPoint3 = new Point2D(topLeftPoint.X + valveWidth * 0.5, topLeftPoint.Y + valveHeight);
					Point2D topRightPoint3 = new Point2D(topLeftPoint.X + valveWidth, topLeftPoint.Y + valveHeight * 0.5);
				
					Line line6 = new Line(topLeftPoint3, botLeftPoint3);
					Line line7 = new Line(botLeftPoint3, midPoint3);
					Line line8 = new Line(midPoint3, topRightPoint3);
					Line line9 = new Line(topRightPoint3, topLeftPoint3);

					Polyspline triangle = new Polyspline();
					triangle.AddToTail(line6);
					triangle.AddToTail(line7);
					triangle.AddToTail(line8);
					triangle.AddToTail(line9);
				
					triangle.CloseFigure();
					// An open valve keeps the engine's current style; otherwise a temporary style
					// copies the element's outline and fills black.
					if (this.ValveState == eTwoWayValveState.Open)
					{
						Rendering.FillGeometryPrimitive(engine, triangle);
						Rendering.DrawGeometryPrimitive(engine, triangle);
						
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
						}				
					}
					break;
				case eTwoWayValveDirection.Up:
				case eTwoWayValveDirection.Down:
					// The vertical case rebuilds the same values under new names because all
					// sections of a switch share one variable scope.
					Point2D topLeftPointX = new Point2D(this.valveRect.Left, this.valveRect.Top);
					Point2D topRightPointX = new Point2D(this.valveRect.Right, this.valveRect.Top);
					MeasurementUnit valveWidthX = new MeasurementUnit(this.valveRect.Width);
					MeasurementUnit valveHeightX = new MeasurementUnit(this.valveRect.Height);

					Point2D topLeftPointX2 = new Point2D(topLeftPointX.X, topLeftPointX.Y + valveHeightX);
					Point2D botRightPointX2 = new Point2D(topLeftPointX.X + valveWidthX, topLeftPointX.Y + valveHeightX);
					Point2D midPointX2 = new Point2D(topLeftPointX.X + valveWidthX * 0.5, topLeftPointX.Y);	
					Point2D topLeftPointX3 = new Point2D(topLeftPointX.X, topLeftPointX.Y + valveHeightX * 0.5);
					Point2D midPointX3 = new Point2D(topLeftPointX.X + valveWidthX * 0.5, topLeftPointX.Y + valveHeightX);
					Point2D botRightPointX3 = new Point2D(topLeftPointX.X + valveWidthX, topLeftPointX.Y + valveHeightX * 0.5);
				
					// Here the top and bottom edges are the parallel lines, not the left and
					// right.
					Line lineX1 = new Line(topLeftPointX, topRightPointX);
					Line lineX2 = new Line(topLeftPointX2, botRightPointX2);

					Rendering.DrawGeometryPrimitive(engine, lineX1);
					Rendering.DrawGeometryPrimitive(engine, lineX2);
                    
                    
					// Same diamond as the horizontal case, running top midpoint, left midpoint,
					// bottom midpoint, right midpoint, whatever the variable names say.
					Line lineX6 = new Line(midPointX2, topLeftPointX3);
					Line lineX7 = new Line(topLeftPointX3, midPointX3);
					Line lineX8 = new Line(midPointX3, botRightPointX3);
					Line lineX9 = new Line(botRightPointX3, midPointX2);

					Polyspline X_polyspline = new Polyspline();
					X_polyspline.AddToTail(lineX6);
					X_polyspline.AddToTail(lineX7);
					X_polyspline.AddToTail(lineX8);
					X_polyspline.AddToTail(lineX9);
				
					X_polyspline.CloseFigure();
					// Same open and not-open painting; the temporary black style is disposed when
					// the using block ends.
					if (this.ValveState == eTwoWayValveState.Open)
					{
						Rendering.FillGeometryPrimitive(engine, X_polyspline);
						Rendering.DrawGeometryPrimitive(engine, X_polyspline);
						
					}
					else
					{
						using (Style fillstyle = new Style())
						{
							fillstyle.OutlineProperties = this.Style.OutlineProperties;
							fillstyle.FillProperties.Color = Color.Black;
							engine.Graphics.SetStyle(fillstyle);
						
							Rendering.FillGeometryPrimitive(engine, X_polyspline);
							Rendering.DrawGeometryPrimitive(engine, X_polyspline);
						}				
					}
					break;
			}
		}
	}
}
