/*
 * Defines a cone crusher diagram element that shows a bitmap picture and can also draw a vector
 * symbol made of a circle, a four-segment outline and two stacked rectangles. The default
 * constructor sets the size to 2 m by 2.7 m before it lays the picture over the bounding
 * rectangle. Adding the element to a diagram resets that size, then places the inlet and outlet
 * connection points at zero offsets from the top-left and bottom-left corners. Binary
 * serialization adds only a version stamp after the base data, and the XML members forward to the
 * base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;
using IxdaLio;
using CycadDOM = IxdaLio.DrariRix;


namespace ZenleTor
{
	[CustomElementType("JALTELIN Crusher Cone", "Syterix", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	public class JALTELINCrusherConeImage1 : JALTELINCrusherBase
	{
        private ImageProvider _imageProvider;

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return ("Cone Crusher"); }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return ("Cone Crusher"); }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return ("CRC"); }
		}

		public JALTELINCrusherConeImage1()
			: base()
		{
			// The size is set before the picture, so the picture reads the bounding rectangle that
			// results from these dimensions.
			this.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
            // DrawSymbol runs only when Standard is selected, so with Both the vector symbol is
            // not drawn until the selection changes.
            this.DrawingSelection = eDrawingSelection.Both;
            _imageProvider = ImageProvider.GetInstance;
            var img = _imageProvider.GetImage("JALTELIN_RaptorConeCrusher.png");
            ElePicture = new Picture(new ImageDescriptor(img), BoundingRectangle, 1.0f);
        }

        [Description("Constructor.")]
		protected JALTELINCrusherConeImage1(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		#region members of IElementSerializable

        [Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(1, 0, 0, 1);
			// no more to serialize
		}

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
				archive.ReadVersion(1, 0, 0, 1);
			// Parent links are restored only after the base data and the version have both been
			// read.
			this.AssignPaternity();
		}

		#endregion

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		public new void AssignPaternity()
		{
			base.AssignPaternity();
		}

		#region Drawing

		protected override void DrawShape(IRenderEngine engine)
		{
			// The symbol is drawn before the base shape, so anything the base draws lands on top
			// of it.
			if (DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);
			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D tempPoint2D = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			Point2D rightTop = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
			MeasurementUnit unitWidth = new MeasurementUnit();
			unitWidth = BoundingRectangle.Width;
			MeasurementUnit unitHeight = BoundingRectangle.Height;
			Point2D newPointSt = new Point2D();
			Point2D newPointEn = new Point2D();
			Polyspline tempParingPolyspline = new Polyspline();
			Line tempLine = new Line();

			MeasurementUnit capX;
			MeasurementUnit capY;

			// For the default 2 m by 2.7 m size, capX is 1 m and capY is 2.7 / 16 = 0.16875 m;
			// capX also sets the outline's vertical offsets below.
			capX = unitWidth * 0.5;
			capY = unitHeight / 16.0;

			// The outlet is capX wide and centred horizontally, so with a 2 m width it spans
			// center ± 0.5 m and is capY tall at the bottom edge.
			Rectangle2D outlet = new Rectangle2D(BoundingRectangle.Center.X - (capX / 2.0),
				BoundingRectangle.Bottom - capY, capX, capY);

			MeasurementUnit boxX = unitWidth;
			MeasurementUnit boxY = unitHeight / 16.0;
			// Center minus capX is the left edge, because capX is half the width, so this box
			// spans the full width one boxY beyond the outlet.
			Rectangle2D outlet2 = new Rectangle2D(BoundingRectangle.Center.X - capX,
				BoundingRectangle.Bottom - capY - boxY, boxX, boxY);

			// draw the base of the cone.
			Arc ArcProc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - (unitWidth / 4.0),
				BoundingRectangle.Top, unitWidth / 2.0, unitWidth / 2.0), 0, 360);
			// The full circle fits a square of side width / 2, centred horizontally at the top
			// edge, so it is 1 m across for a 2 m width.
			Rendering.DrawGeometryPrimitive(engine, ArcProc);
			Rendering.FillGeometryPrimitive(engine, ArcProc);

			MeasurementUnit stemX = unitWidth * 0.75;
			MeasurementUnit stemY = unitHeight - capY - boxY - (capX / 3.0);
			// For 2 m by 2.7 m, the first segment runs from (left + 0.25, bottom - 0.3375) to
			// (left, top + 0.5). The second segment crosses the full width at capX / 4 from the
			// top, and the third mirrors the first on the right.
			newPointSt.X = tempPoint2D.X + unitWidth / 8.0;
			newPointSt.Y = BoundingRectangle.Bottom - capY - boxY;
			newPointEn.X = tempPoint2D.X;
			newPointEn.Y = tempPoint2D.Y + capX / 2.0;
			tempLine = new Line(newPointSt, newPointEn);
			tempParingPolyspline.AddToTail(tempLine);
			newPointSt.X = tempPoint2D.X;
			newPointSt.Y = tempPoint2D.Y + capX / 4.0;
			newPointEn.X = tempPoint2D.X + unitWidth;
			newPointEn.Y = tempPoint2D.Y + capX / 4.0;
			tempLine = new Line(newPointSt, newPointEn);
			tempParingPolyspline.AddToTail(tempLine);
			newPointSt.X = tempPoint2D.X + unitWidth;
			newPointSt.Y = tempPoint2D.Y + capX / 2.0;
			newPointEn.X = tempPoint2D.X + unitWidth - unitWidth / 8.0;
			newPointEn.Y = BoundingRectangle.Bottom - capY - boxY;
			tempLine = new Line(newPointSt, newPointEn);
			tempParingPolyspline.AddToTail(tempLine);
			newPointSt.X = tempPoint2D.X + unitWidth - unitWidth / 8.0;
			newPointSt.Y = BoundingRectangle.Bottom - capY - boxY;
			// Only these start values take effect, and the end point is still the one left by the
			// third segment, so this segment joins the two lower points one eighth in from each
			// side.
			newPointSt.X = tempPoint2D.X + unitWidth / 8.0;
			newPointSt.Y = BoundingRectangle.Bottom - capY - boxY;
			tempLine = new Line(newPointSt, newPointEn);
			tempParingPolyspline.AddToTail(tempLine);

			Rendering.FillGeometryPrimitive(engine, tempParingPolyspline);
			Rendering.DrawGeometryPrimitive(engine, tempParingPolyspline);

			tempParingPolyspline.CloseFigure();

			#region Apply solid borders
			// The element style is copied into a disposable Style, so the heavier outline applies
			// only to the two rectangles.
			using (var style = new CycadDOM.Style())
			{
				Style.CopyValue(style);

				var borderWeight = Style.OutlineProperties.Weight;

				// The weight keeps its unit and is multiplied by 1.5, so a weight of 2 becomes 3.
				var drawingWeight = new MeasurementUnit(1.5 * borderWeight.Weight.Value, borderWeight.Weight.UnitType);
				style.OutlineProperties.Weight = new LineWeight(drawingWeight);

				engine.Graphics.SetStyle(style);
				Rendering.DrawGeometryPrimitive(engine, outlet);
				Rendering.FillGeometryPrimitive(engine, outlet);
				Rendering.DrawGeometryPrimitive(engine, outlet2);
				Rendering.FillGeometryPrimitive(engine, outlet2);
			}
			#endregion

		}

		#endregion

		protected override void OnAddToDiagram(Document document)
		{
			// After base setup and parent links, the size is forced back to 2 m by 2.7 m,
			// overriding any size carried in; the connection points are then positioned and
			// colored.
			base.OnAddToDiagram(document);
			AssignPaternity();
			Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
			PositionConnectionPoints();
			ColorAllConnectionPoints();
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
		}

        protected override void PositionConnectionPoints()
        {
            // All positioning depends on an Inlet point, so an element with only an Outlet keeps
            // its existing offsets.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                Point2D p2;

                MeasurementUnit Width = BoundingRectangle.Right - BoundingRectangle.Left;
                MeasurementUnit Height = BoundingRectangle.Top - BoundingRectangle.Bottom;

                p2 = new Point2D();
                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Every term here evaluates to zero (-Width * 0 and Top - Top), so the Inlet
                    // sits exactly on the parent's top-left corner and the Outlet below on the
                    // bottom-left corner.
                    p2.X = -Width * 0;
                    p2.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.RelativeToParentTopLeft;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(p2);
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    p2.X = -Width * 0;
                    p2.Y = Height * 0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.RelativeToParentBottomLeft;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(p2);
                    ConnectionPoints["Outlet"].Product = "Cone Crusher Product";
                }
            }
        }

        #region Deserialization and serialization of XML
        /// <summary>
        /// These members are declared new, so they hide the base members instead of overriding
        /// them; a call through a base-class reference goes straight to the base, and through this
        /// type they only forward.
        /// </summary>
        public new void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
		private new void XmlProcessUnitReadVerbose(XmlNode nodeP)
        {
            base.XmlProcessUnitReadVerbose(nodeP);
		}

		private new void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc)
		{
            base.XmlProcessUnitWriteVerbose(node, doc);
		}		
		#endregion
	}
}
