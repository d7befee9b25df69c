/*
 * Defines a diagram element for a material source: a 1 m by 1 m process unit that, when added to a
 * diagram, drops any "Inlet" connection point so only an outlet stays, then lays out and colors
 * its points. Rendering goes through DrawShape, which for the standard drawing selection paints a
 * circle, repaints it with a gray hatched fill, and draws a right-pointing arrow inside before
 * letting the base class draw the rest. Serialization and cloning defer to the base class, with
 * serialization adding a version stamp that deserialization reads back in the same place.
 */
using System;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using System.ComponentModel;
using DorvoTec;
using Rendering = IxdaLio.DrariRix.Rendering;

using IxdaLio.DrariRix.Library;
using System.Xml;
using IxdaLio.Serialization;
using System.Drawing;

namespace ValleDex
{
	/// <summary>
	/// This class represents a block in a process flow diagram
	/// </summary>
	[CustomElementTypeAttribute("MaterialSink","Sam Carter","Dynamic"),TypeConverter(typeof(CycadElementTypeConverter))]
	public class MaterialSink : PFDLibProcessUnitBase, IMaterialSourceSink
	{

		/// <summary>
		/// Starts every new sink at a square size, which the circle-based arrow geometry in
		/// DrawSymbol relies on, with Behavior.Protection set to None.
		/// </summary>
		public MaterialSink()
			: base()
		{

			// Both sides are 1 meter, so the arrow points computed from the width in DrawSymbol
			// land exactly on the drawn circle.
			Size = new Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.0,IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter), new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.0,IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter));
			Behavior.Protection = Protection.None;
		}

		/// <summary>
		/// Deserializing constructor
		/// </summary>
		/// <param name="archive">StructuredDeserialzationArchive</param>
		[Description("Constructor.")]
		protected MaterialSink(StructuredDeserializationArchive archive): base(archive)
		{
		}




		#region Serialization/copy and paste
		/// <summary>
		/// Serialization Method
		/// </summary>
		/// <param name="archive">SerializationArchive in which to write into</param>
		[Description("Serializes the object info part for the element."),
		System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming","CA1716")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Base data is written first and the version stamp after it; DeserializeObjectInfo
			// reads in the same order, so changing one side without the other misaligns the
			// archive.
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2,0,0,7);
		}

		/// <summary>
		/// Deserialization Method
		/// </summary>
		/// <param name="archive">DeserialzationArchive from which to read</param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			// Reads the stamp written after the base data by SerializeObjectInfo; these four
			// numbers must match those passed to WriteVersion.
			archive.ReadVersion(2,0,0,7);
		}


		/// <summary>
		/// Makes a deep copy of a object... just like a clone
		/// </summary>
		/// <param name="shallowCopy">Shallow Copy</param>
		/// <param name="resetNontransferableData">Whether this is a resetNontransferableDataing copy or not</param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// The sink declares no fields of its own, so copying is left entirely to the base
			// class.
			base.CloneInternals(shallowCopy, resetNontransferableData);


		
		}
	#endregion


		
		/// <summary>
		/// Draws the symbol for the standard drawing selection
		/// </summary>
		/// <param name="engine">Engine</param>
		[Category("Equipment"),CycadElement()]
		protected override void DrawShape(IRenderEngine engine)
		{
			// Only the standard drawing selection gets the circle-and-arrow symbol; any other
			// selection gets just the base drawing.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
			// Runs after the symbol in every case, so whatever the base class paints lands on top
			// of it.
			base.DrawShape(engine);
		}


		/// <summary>
		/// Draws a circle filling the bounding rectangle, then a closed seven-point arrow pointing
		/// right whose head and tail corners sit on that circle.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D ptUpperLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			MeasurementUnit width = new MeasurementUnit();
			width = BoundingRectangle.Width;
			MeasurementUnit height = new MeasurementUnit();
			height = BoundingRectangle.Height;
			double angleInRadians = 0.2617993877991494;  //15 degrees
			double angleInRadians2 = 1.0471975511965976; //60 degrees;
			Point2D point1 = new Point2D();

			Point2D point2 = new Point2D();
			// point1 and point2 are offsets from the circle's top-center to its points 15 and 60
			// degrees around from the top, for a radius of width/2; with a 1 m width, point1 is
			// about (0.129, 0.017) and point2 about (0.433, 0.25).
			point1.X = width/2*Math.Sin(angleInRadians);
			point1.Y = width/2*(1-Math.Cos(angleInRadians));
			point2.X = width/2*Math.Sin(angleInRadians2);
			point2.Y = width/2*(1-Math.Cos(angleInRadians2));

			// Sweeping 0 to 360 degrees gives a full circle over the box, filled and outlined with
			// whatever style the engine currently holds.
			Arc ringInlet = new Arc(new Rectangle2D(BoundingRectangle.Left,BoundingRectangle.Top,width,height),0,360) ;

			Rendering.FillGeometryPrimitive(engine,ringInlet as IGeometryPrimitive);
			Rendering.DrawGeometryPrimitive(engine,ringInlet as IGeometryPrimitive);
			

			Point2D p1 = new Point2D();
			Point2D p2 = new Point2D();
			Point2D p3 = new Point2D();
			Point2D p4 = new Point2D();
			Point2D p5 = new Point2D();
			Point2D p6 = new Point2D();
			Point2D p7 = new Point2D();

			// For a 1 m square at the origin: p1 (1, 0.5) is the tip, p2 (0.629, 0.017) and p7
			// (0.629, 0.983) are the head's outer corners, p3 (0.629, 0.25) and p6 (0.629, 0.75)
			// join head and shaft, and p4 (0.067, 0.25) and p5 (0.067, 0.75) are the tail corners.
			p1.X = ptUpperLeft.X+width;
			p1.Y = ptUpperLeft.Y+height/2;

			p2.X = ptUpperLeft.X+width/2+point1.X;
			p2.Y = ptUpperLeft.Y+point1.Y;

			p3.X = ptUpperLeft.X+width/2+point1.X;
			p3.Y = ptUpperLeft.Y+point2.Y;

			p4.X = ptUpperLeft.X+width/2-point2.X;
			p4.Y = ptUpperLeft.Y+point2.Y;

			p5.X = ptUpperLeft.X+width/2-point2.X;
			p5.Y = ptUpperLeft.Y+height-point2.Y;

			p6.X = ptUpperLeft.X+width/2+point1.X;
			p6.Y = ptUpperLeft.Y+height-point2.Y;

			p7.X = ptUpperLeft.X+width/2+point1.X;
			p7.Y = ptUpperLeft.Y+height-point1.Y;


			Line l1 = new Line(p1, p2);
			Line l2 = new Line(p2, p3);
			Line l3 = new Line(p3, p4);
			Line l4 = new Line(p4, p5);
			Line l5 = new Line(p5, p6);
			Line l6 = new Line(p6, p7);
			Line l7 = new Line(p7, p1);

			// Lines are appended in vertex order p1 through p7 and back to p1; CloseFigure makes
			// the outline a closed shape that can be filled.
			Polyspline pl = new Polyspline();
			pl.AddToTail(l1);
			pl.AddToTail(l2);
			pl.AddToTail(l3);
			pl.AddToTail(l4);
			pl.AddToTail(l5);
			pl.AddToTail(l6);
			pl.AddToTail(l7);
			pl.CloseFigure();

			// The temporary style gives only the arrow a gray-to-white hatched fill and is
			// disposed when the block ends.
			using(Style st = new Style())
			{
				st.FillProperties.Color = System.Drawing.Color.Gray;
				st.FillProperties.EndColor = System.Drawing.Color.White;
				st.FillProperties.HatchType = (HatchType) 34; 
				engine.Graphics.SetStyle(st);
				Rendering.FillGeometryPrimitive(engine,pl as IGeometryPrimitive);
				Rendering.DrawGeometryPrimitive(engine,pl as IGeometryPrimitive);
				// Puts the element's own Style back on the engine before the temporary one is
				// disposed, so later drawing, including base.DrawShape, does not inherit the
				// arrow's fill.
				engine.Graphics.SetStyle(Style);
			}
		}


		/// <summary>
		/// Whenever an object is added to a document, this method gets called
		/// </summary>
		/// <param name="document">Document being added to</param>
		protected override void OnAddToDiagram(Document document)
		{
			// we call the base class AddToDiagram...so that the connection line gets added to the document
			base.OnAddToDiagram(document);

            // Removes the Outlet point if present, so once on a diagram the sink keeps no outlet;
            // this comes before positioning and coloring so both act only on the remaining points.
            if (ConnectionPoints.Contains("Outlet"))
            {
                int index = ConnectionPoints.IndexOf(ConnectionPoints["Outlet"]);
                ConnectionPoints.RemoveAt(index);
            }
			this.PositionConnectionPoints();
			this.ColorAllConnectionPoints();
			
		}


		/// <summary>
		/// Position the connection points
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			// Block drawing mode uses its own layout and skips the left/right placement below.
			if (DrawAsBlock == true)
			{
				this.PositionConnectionPointsDrawAsABlock();
				return;
			}
			// Each lookup is guarded because the point may be absent; the cast assumes the stored
			// point is an ElementPoint.
			if (ConnectionPoints.Contains("Inlet"))
			{
				((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Left;
			}
			// After OnAddToDiagram this finds no Outlet, so it only applies when positioning runs
			// while one still exists.
			if (ConnectionPoints.Contains("Outlet"))
			{
				((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.Right;
			}
		}


		/// <summary>
		/// Adds nothing to the base XML output.
		/// </summary>
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
		}

	}
}
