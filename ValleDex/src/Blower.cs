using System;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;


namespace ValleDex
{
	/// <summary>
	/// Blower - Pressure increasing
	/// </summary>
	[CustomElementType("Blower", "Morgan Hale", "Steady State")]
	[TypeConverterAttribute(typeof(CycadElementTypeConverter))]
	public class Blower : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
	{
		#region CONSTRUCTION

		///<summary>
		/// Blower - Defaults
		/// </summary>
		public Blower()
		{
			// The default is 0.75 by 0.75, so the symbol starts as a circle.
			Size = new Size2D(new MeasurementUnit(0.75, MeasurementUnitType.Meter),
                              new MeasurementUnit(0.75, MeasurementUnitType.Meter));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected Blower(StructuredDeserializationArchive archive)
			: base(archive)
		{
			// Serialized in base class
		}

		#endregion


		#region SERIALIZATION AND CLONING

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// The version ends in 7, not the mill's 8. DeserializeObjectInfo must read these same
			// bytes in the same order after the base data.
			base.SerializeObjectInfo(archive);

			// Serialization version handling
			archive.WriteVersion((byte)2,
				/* ValleDex */(byte)0,
				/* DorvoTec    */(byte)0,
				/* CycadLibrary           */(byte)7);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// This must stay in step with SerializeObjectInfo.
			base.DeserializeObjectInfo(archive);
			// Deserialization version handling
			archive.ReadVersion((byte)2,
				/* ValleDex */(byte)0,
				/* DorvoTec    */(byte)0,
				/* CycadLibrary           */(byte)7);
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <param name="shallowCopy"></param>
		/// <param name="resetNontransferableData"></param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#endregion


		#region OPERATIONS

		/// <summary>
		/// Draw this element.
		/// </summary>
		/// <param name="engine"></param>
		protected override void DrawShape(IRenderEngine engine)
		{
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		/// <summary>
		/// This is protected, so derived elements can reuse the symbol.
		/// </summary>
		protected void DrawSymbol(IRenderEngine engine)
		{
			// draw picture which looks like a Blower for the drawing
			Point2D TopLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			MeasurementUnit Width = BoundingRectangle.Width;
			MeasurementUnit Height = BoundingRectangle.Height;

			Point2D pt1 = new Point2D();
			Point2D pt2 = new Point2D();
			Point2D pt3 = new Point2D();
			Point2D pt4 = new Point2D();

			//Left bottom
			pt1.X = TopLeft.X;
			// The two lines converge from the left edge and open toward the right. Take Height 30
			// and Width 20: the left ends sit at 13 and 17, and the right ends sit at x 18, y 6
			// and y 24.
			pt1.Y = TopLeft.Y + Height * 0.4333;

			//Right top
			pt2.X = TopLeft.X + Width * 0.9;
			pt2.Y = TopLeft.Y + Height * 0.2000;

			//Left top
			pt3.X = TopLeft.X;
			pt3.Y = TopLeft.Y + Height * 0.5667;

			//Right bottom
			pt4.X = TopLeft.X + Width * 0.9;
			pt4.Y = TopLeft.Y + Height * 0.8000;

			// A full 0 to 360 arc filling the bounding rectangle gives the body. It becomes an
			// ellipse when Width and Height differ.
			Arc RoundBlower = new Arc(new Rectangle2D(BoundingRectangle.Left,BoundingRectangle.Top,Width,Height), 0, 360);
			Line Line1 = new Line(pt1, pt2);
			Line Line2 = new Line(pt3, pt4);

			Polyspline polyLine = new Polyspline();
			polyLine.AddToTail(Line1);
			polyLine.AddToTail(Line2);

			// The order is fill, outline, then lines, so both lines stay visible over the fill.
			Rendering.FillGeometryPrimitive(engine, RoundBlower);
			Rendering.DrawGeometryPrimitive(engine, RoundBlower);
			Rendering.DrawGeometryPrimitive(engine, Line1);
			Rendering.DrawGeometryPrimitive(engine, Line2);
		}

		/// <summary>
		/// Object is being added into Diagram Document.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// After the base runs, a unitless size is replaced with 0.5 by 0.75. The constructor's
			// 0.75 by 0.75 is kept when a unit is present.
			if (Size.GetUnitType() == MeasurementUnitType.Display)
			{
				Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter),
					  new MeasurementUnit(0.75, MeasurementUnitType.Meter));
			}
			PositionConnectionPoints();
			ColorAllConnectionPoints();

			EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
		}

		/// <summary>
		/// Size/Position has changed, Move/resize all connection points.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizePositionChanged(EventArgs e)
        {
			base.OnSizePositionChanged(e);
			if (Size.GetUnitType() == MeasurementUnitType.Display)             //// this section is for velocity diagram when it drags with twisted line
			{
                // This keeps the size values but gives them a unit again after a move or resize.
                Size.SetUnitType(MeasurementUnitType.Centimeter);
			}
		}

		#endregion


		#region PARAMETERS AND OPTIONS

		/// <summary>
		/// Friendly Process Name.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{ 
			get
			{
				return "Blower";
			}
		}

		/// <summary>
		/// Friendly Full Process Name.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyFullProcessName 
		{ 
			get
			{
				return "Blower";
			}
		}

		/// <summary>
		/// Equipment Code.
		/// </summary>
		[Browsable(false)]
		public override string EquipmentCode { get { return "BLW"; } }

		protected override void PositionConnectionPoints()
		{
			// As in the mill, nothing is positioned unless an Inlet exists. Block mode returns
			// early.
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}
				//Position/align the inlet connection point. Position is a relative distance from original bounding rect
				if (ConnectionPoints.Contains("Inlet"))
				{
					// Only the position type is set. Any existing Offset is left unchanged.
					ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.RelativeAlignment;
				}


				if (ConnectionPoints.Contains("Outlet"))
				{
					ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.RelativeAlignment;
					// This names the stream leaving the blower.
					ConnectionPoints["Outlet"].Product = "Blower Discharge";
				}
			}
		}

		#endregion
	}
}
