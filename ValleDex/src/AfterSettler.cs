/*
 * Defines a diagram element for a solvent-extraction after settler. The element is a 1.5 by 1.0
 * metre box drawn with a small corner mark, and its connection points get fixed anchors, offsets
 * and product labels. When the element is added to a diagram, its "Outlet" point is renamed to
 * "Vent" before the points are positioned and colored. Serialization adds only a version stamp on
 * top of the base data, and cloning and XML export defer to the base class.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{

#region AfterSettler

	[CustomElementType(
		"AfterSettler",
		"Frank Caldatec",
		"Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class AfterSettler :
		SolventExtractionBase, IMixerSettler
	{
		#region Construction

		/// <summary>constructor</summary>
		public AfterSettler()
		{
			// Default size in metres. DrawSymbol and PositionConnectionPoints derive every offset
			// from the bounding rectangle, so a resized element scales them.
			Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
		}

		/// <summary>Constructor.</summary>
		[Description("Constructor.")]
		protected AfterSettler(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>Serializes the object info part for the element.</summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// Written after the base data, with the same version numbers that
			// DeserializeObjectInfo reads back in the same order.
			archive.WriteVersion(2, 0, 0, 12);
		}

		/// <summary>Deserializes the object info part for the element.</summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(
			StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 12);
		}

		#endregion
		#region Cloning

		///<summary>cloning method</summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		#endregion

		#region Main
		
		
		/// <summary>
		/// name of EquipmentData
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				return "AfterSettler";
			}
		}

		[Browsable(false)]
		public override string Description
		{
			get { return "AfterSettler"; }
		}

		/// <summary>Method that draws the non selection and non-connection point related portions of the shape.</summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			// The symbol is drawn only in standard drawing mode, while base.DrawShape runs in
			// every mode.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}

			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			Rendering.FillGeometryPrimitive(engine, BoundingRectangle);
			Rendering.DrawGeometryPrimitive(engine, BoundingRectangle);

			// The corner point takes the rectangle's Top and Right. Both lines step left by a
			// fifth of the width and toward +Y by a fifth of the height. At the default 1.5 by 1.0
			// m, line1 runs from (Right−0.3, Top) to (Right−0.3, Top+0.2), and line2 runs from
			// that point to (Right, Top+0.2).
			Point2D lowerLeft = default(Point2D);
			lowerLeft.Y = BoundingRectangle.Top;
			lowerLeft.X = BoundingRectangle.Right;

			MeasurementUnit width = BoundingRectangle.Width;
			MeasurementUnit height = BoundingRectangle.Height;

			Point2D startPt = default(Point2D);
			Point2D endPt = default(Point2D);

			startPt.X= lowerLeft.X - width / 5.0;
			startPt.Y = lowerLeft.Y ;
			endPt.X = lowerLeft.X - width / 5.0;
			endPt.Y = lowerLeft.Y + height / 5.0;
			Line line1 = new Line(startPt, endPt);

			startPt.X = lowerLeft.X - width / 5.0;
			startPt.Y = lowerLeft.Y + height / 5.0;
			endPt.X = lowerLeft.X;
			endPt.Y = lowerLeft.Y + height / 5.0;
			Line line2 = new Line(startPt, endPt);

			// The two lines are joined tail to tail into one open L-shaped path, which is then
			// filled and outlined like the rectangle.
			Polyspline polyspline = new Polyspline();
			polyspline.AddToTail(line1);
			polyspline.AddToTail(line2);

			Rendering.FillGeometryPrimitive(engine, polyspline);
			Rendering.DrawGeometryPrimitive(engine, polyspline);
		}

		/// <summary>Method that takes action when this element is being added to the given diagram.</summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// The rename comes before PositionConnectionPoints so that the point is looked up
			// there under "Vent", which places it at the top and labels it "SX Vent".
			ReplaceConnectionPointName("Outlet", "Vent");
			PositionConnectionPoints();
			ColorAllConnectionPoints();
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
		}

		/// <summary>
		/// name of ProcessUnitData
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
				return "SX After Settler";
			}
		}

		/// <summary>
		/// full name of ProcessUnitData
		/// </summary>
		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "SX After Settler";
			}
		}

		/// <summary>
		/// code for EquipmentData
		/// </summary>
		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				return "SXA";
			}
		}

		/// <summary>Method to position points that are specific to the shape.</summary>
		protected override void PositionConnectionPoints()
		{
			// This offset is reused by every branch, and each branch sets both X and Y before
			// assigning it, so no value carries over from one point to the next.
			Point2D attachmentOffset = default(Point2D);
			MeasurementUnit width = BoundingRectangle.Width;
			MeasurementUnit height = BoundingRectangle.Height;
			attachmentOffset.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
			attachmentOffset.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);


			// The two inlets sit on the left edge, a quarter of the height in from the top-left
			// and bottom-left anchors. At the default height of 1.0 m, the offsets are +0.25 m and
			// −0.25 m.
			if (input1 != null)
			{
				attachmentOffset.X = width * 0.0;
				attachmentOffset.Y = height / 4.0;
                input1.PositionType = ElementPointPositionType.TopLeft;
				input1.Offset = new Point2DExtended(attachmentOffset);
			}
			if (input2 != null)
			{
				attachmentOffset.X = width * 0.0;
				attachmentOffset.Y = -height / 4.0;
				input2.PositionType = ElementPointPositionType.BottomLeft;
				input2.Offset = new Point2DExtended(attachmentOffset);
            }

			// Only a product label is set here, so a point still named "Outlet" keeps its existing
			// position.
			if (ConnectionPoints.Contains("Outlet"))
			{
				ConnectionPoints["Outlet"].Product = "Evaporation";
			}
			if (ConnectionPoints.Contains("Aqueous Out"))
			{
				// Multiplying by 0.0 gives a zero offset, so Aqueous Out sits exactly on its
				// bottom-right anchor.
				attachmentOffset.X = width * 0.0;
				attachmentOffset.Y = -height / 4.0 * 0.0;
				ConnectionPoints["Aqueous Out"].Offset = (Point2DExtended)(attachmentOffset);
                ConnectionPoints["Aqueous Out"].PositionType = ElementPointPositionType.BottomRight;
				ConnectionPoints["Aqueous Out"].Product = "SX Aqueous Product";
			}
			if (ConnectionPoints.Contains("Organic Out"))
			{
				attachmentOffset.X = width * 0.0;
				// Organic Out is shifted a tenth of the height from its top-right anchor, which is
				// 0.1 m at the default size.
				attachmentOffset.Y = height / 10.0;
				ConnectionPoints["Organic Out"].Offset = (Point2DExtended)(attachmentOffset);
                ConnectionPoints["Organic Out"].PositionType = ElementPointPositionType.TopRight;
				ConnectionPoints["Organic Out"].Product = "SX Organic Product";
			}
			if (ConnectionPoints.Contains("Vent"))
			{
				attachmentOffset.X = width * 0.0;
				// The offset is zero, so the vent sits exactly at the top anchor.
				attachmentOffset.Y = height / 4.0 * 0.0;
				ConnectionPoints["Vent"].Offset = (Point2DExtended)(attachmentOffset);
				ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Top;
				ConnectionPoints["Vent"].Product = "SX Vent";
			}
		}

		/// <summary>
		/// XmlProcessUnit
		/// </summary>
		/// <param name="node"></param>
		/// <param name="doc"></param>
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			// Adds nothing of its own and passes the node and document to the base export
			// unchanged.
			base.XmlProcessUnit(node, doc);
		}
		#endregion
	}
	#endregion
}
