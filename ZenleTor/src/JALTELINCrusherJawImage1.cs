/*
 * Defines a jaw crusher diagram element with the same layout as the cone crusher: a bitmap picture
 * over a 2 m by 2.7 m bounding rectangle, an optional vector symbol, and inlet and outlet points
 * pinned to the top-left and bottom-left corners. Its XML export replaces the base output with a
 * GradationData node. That node holds a comma-separated list of particle sizes, a matching list of
 * passing fractions, and the unit mm. When the gradation parameters hold no classes, the export
 * first fills them with a default 39-class table and then writes that table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;
using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;
using CycadDOM = IxdaLio.DrariRix;


namespace ZenleTor
{
	[CustomElementType("JALTELIN Crusher Jaw", "Syterix", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	public class JALTELINCrusherJawImage1 : JALTELINCrusherBase
	{
		private double maxWI;
        private eMaterialHardness hardness_category = eMaterialHardness.Medium;
        private ImageProvider _imageProvider;

        [Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return ("Jaw Crusher"); }
		}

        [Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return ("Jaw Crusher"); }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return ("CRJ"); }
		}


		public JALTELINCrusherJawImage1()
			: base()
		{
			// The size precedes the picture, so the picture is laid over the resulting 2 m by 2.7
			// m rectangle.
			this.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
            // DrawSymbol runs only under Standard, so with Both it is skipped by default.
            this.DrawingSelection = eDrawingSelection.Both;
            _imageProvider = ImageProvider.GetInstance;
            var img = _imageProvider.GetImage("JALTELIN_JawCrusher.png");
            ElePicture = new Picture(new ImageDescriptor(img), BoundingRectangle, 1.0f);
        }

        [Description("Constructor.")]
		protected JALTELINCrusherJawImage1(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		#region members of IElementSerializable

        [Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2, 0, 0, 8);
			// no more to serialize
		}

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
				archive.ReadVersion(2, 0, 0, 8);
			this.AssignPaternity();
		}

		#endregion

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#region Drawing

		protected override void DrawShape(IRenderEngine engine)
		{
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

			// With the default size, capX is 1 m and capY is 0.16875 m; both rectangles and the
			// outline's vertical offsets derive from these two values.
			MeasurementUnit capX = unitWidth * 0.5;
			MeasurementUnit capY = unitHeight / 16.0;
			Rectangle2D outlet = new Rectangle2D(BoundingRectangle.Center.X - (capX / 2.0),
				BoundingRectangle.Bottom - capY, capX, capY);

			MeasurementUnit boxX = unitWidth;
			MeasurementUnit boxY = unitHeight / 16.0;
			Rectangle2D outlet2 = new Rectangle2D(BoundingRectangle.Center.X - capX,
				BoundingRectangle.Bottom - capY - boxY, boxX, boxY);

			// draw the base of the cone.
			Arc ArcProc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - (unitWidth / 4.0),
				BoundingRectangle.Top, unitWidth / 2.0, unitWidth / 2.0), 0, 360);
			Rendering.DrawGeometryPrimitive(engine, ArcProc);
			Rendering.FillGeometryPrimitive(engine, ArcProc);

			MeasurementUnit stemX = unitWidth * 0.75;
			MeasurementUnit stemY = unitHeight - capY - boxY - (capX / 3.0);
			// The outline runs from one eighth in on the left, at the top of the stacked boxes,
			// out to the left edge. It then crosses the full width, comes back down the mirrored
			// right side, and ends along the bottom between the two inner points.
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
			// The end point carried over from the third segment completes the bottom edge.
			newPointSt.X = tempPoint2D.X + unitWidth / 8.0;
			newPointSt.Y = BoundingRectangle.Bottom - capY - boxY;
			tempLine = new Line(newPointSt, newPointEn);
			tempParingPolyspline.AddToTail(tempLine);

			Rendering.FillGeometryPrimitive(engine, tempParingPolyspline);
			Rendering.DrawGeometryPrimitive(engine, tempParingPolyspline);

			tempParingPolyspline.CloseFigure();

			#region Apply solid borders
			// Both rectangles are drawn with a copy of the element style whose outline weight is
			// 1.5 times larger in the same unit; the element's own Style object is left unchanged.
			using (var style = new CycadDOM.Style())
			{
				Style.CopyValue(style);

				var borderWeight = Style.OutlineProperties.Weight;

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
			base.OnAddToDiagram(document);
			// The size is reset to 2 m by 2.7 m after base setup, and only then are the points
			// positioned and colored.
			AssignPaternity();
			Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
			PositionConnectionPoints();
			ColorAllConnectionPoints();
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
		}

        protected override void PositionConnectionPoints()
        {
            // Without an Inlet nothing is repositioned, even when an Outlet exists.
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
                    // Every term here evaluates to zero, so each point sits exactly on its corner.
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
                    ConnectionPoints["Outlet"].Product = "Jaw Crusher Product";
                }
            }
        }

        #region Deserialization and serialization of XML
        /// <summary>
        /// This method overrides the base export without calling it, so the node receives only the
        /// GradationData child built here.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			CycadXml oXml = new CycadXml();
			XmlNode GrandChild = node.OwnerDocument.CreateElement("GradationData");
			// Both lists begin with a leading size of 0 and a fraction of 0.0, ahead of any stored
			// class.
			string values = "";
			string Class = "";
			double Weight;
			if (Parameters.DesignParameters.GradationData.PsdXClasses > 0)
			{
				Class = "0";
				values = "0.0";
				int ind = 0;
				double lastSize = 0;
				// Order is judged only from the first and last stored sizes. For sizes [10, 5]
				// this is false, so the loop reads index 1 and then index 0.
				bool ascending = Convert.ToDouble(Parameters.DesignParameters.GradationData.PsdXSizes[0]) < Convert.ToDouble(Parameters.DesignParameters.GradationData.PsdXSizes[Parameters.DesignParameters.GradationData.PsdXClasses - 1]);
				for (int i = 0; i < Parameters.DesignParameters.GradationData.PsdXClasses; i++)
				{
					// Descending data is read from the last index down, so the written order is the
					// reverse of how PsdXSizes is stored; ascending data is written in stored order.
					// PsdXClasses must not exceed the count of either list, or the indexer throws.
					ind = ascending ? i : Parameters.DesignParameters.GradationData.PsdXClasses - i - 1;
					// InvariantCulture keeps a period as the decimal separator, so commas appear
					// only as list separators.
					Class = Class + "," + Convert.ToString(Parameters.DesignParameters.GradationData.PsdXSizes[ind], CultureInfo.InvariantCulture);
					// lastSize holds the largest size written so far, which decides where the
					// fixed sizes below begin.
					lastSize = Math.Max(lastSize, Convert.ToDouble(Parameters.DesignParameters.GradationData.PsdXSizes[ind]));
					// Stored values are percentages and are divided by 100 here; the unboxing cast
					// requires each entry to be a boxed double. Sizes [10, 5] with values [100,
					// 40] give Classes "0,5,10" and Size "0.0,0.4,1".
					Weight = (double)Parameters.DesignParameters.GradationData.PsdXValues[ind] / 100;
					values = values + "," + Weight.ToString(CultureInfo.InvariantCulture);
				}
				// Those of these 19 fixed sizes that lie above the stored classes follow them, each
				// at fraction 1.0. With N classes all below 152.4, both lists end with N + 20 entries.
				double[] ArrayClass = {
								152.4, 165.1, 177.8, 190.5, 203.2, 215.9, 228.6, 241.3, 254, 266.7, 279.4,
								304.8, 330.2, 355.6, 381, 406.4, 431.8, 457.2, 508
							};
				for (int i = 0; i < ArrayClass.Length; i++)
				{
					// Fixed sizes at or below the largest stored size are skipped: with lastSize
					// 10 all 19 are kept, and with 508 none are.
					if (ArrayClass[i] <= lastSize)
						continue;
					Class = Class + "," + ArrayClass[i].ToString(CultureInfo.InvariantCulture);
					values = values + "," + "1.0";
				}
			}
			else
			{
				// With a zero or negative class count, the parameters themselves are overwritten
				// with this default table in mm before it is written.
				Parameters.DesignParameters.GradationData.PsdXClasses = 39;
				// The default sizes from 152.4 upward equal the fixed list, so if this table later
				// goes through the branch above, lastSize is 508 and nothing is appended.
				Parameters.DesignParameters.GradationData.PsdXSizes = new System.Collections.ArrayList() { 2.00, 3.00, 6.35, 9.525, 12.70, 15.875, 19.05, 22.225, 25.40, 31.75, 38.10, 44.45, 50.8, 63.5, 76.2, 88.9, 101.6, 114.3, 127, 139.7, 152.4, 165.1, 177.8, 190.5, 203.2, 215.9, 228.6, 241.3, 254, 266.7, 279.4, 304.8, 330.2, 355.6, 381, 406.4, 431.8, 457.2, 508.0 };
				Parameters.DesignParameters.GradationData.PsdXValues = new System.Collections.ArrayList() { 38.0, 52.0, 84.0, 99.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0 };
				Parameters.DesignParameters.GradationData.PsdUnitXClass = "mm";
				Class = "0";
				values = "0.0";
				// The default table is already ascending, so it is written in stored order; for
				// example, 38 is written as 0.38.
				for (int i = 0; i < Parameters.DesignParameters.GradationData.PsdXClasses; i++)
				{
					Class = Class + "," + Convert.ToString(Parameters.DesignParameters.GradationData.PsdXSizes[i], CultureInfo.InvariantCulture);
					Weight = (double)Parameters.DesignParameters.GradationData.PsdXValues[i] / 100;

					values = values + "," + Weight.ToString(CultureInfo.InvariantCulture);
				}
			}
			oXml.AppendXmlNode(GrandChild, "Classes", Class);
			oXml.AppendXmlNode(GrandChild, "Size", values);
			// The unit is written as mm in both branches, and the first branch never reads
			// PsdUnitXClass.
			oXml.AppendXmlNode(GrandChild, "Unit", "mm");
			node.AppendChild(GrandChild);
		}
		#endregion    
	}
}
