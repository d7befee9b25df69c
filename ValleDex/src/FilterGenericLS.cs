/*
 * Defines a diagram element that draws a filter as a rectangle crossed by a diagonal from its
 * top-left to its bottom-right corner, with an "S" label in the upper-right quarter and an "L"
 * label in the lower-left quarter. When the element is added to a diagram, it places its named
 * connection points on the sides of the shape and then colors them. It reports "Filter" as both
 * process names and "FLR" as its equipment code. Serialization, cloning and XML processing run the
 * base behavior, and serialization adds a version stamp.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
namespace ValleDex
{
	[CustomElementType("FilterGenericLS", "FKC", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
	internal class FilterGenericLS : FilterBase
	{
		public FilterGenericLS()
		{
			// A new filter starts as a 1 m by 1 m square.
			Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
		}

		[Description("Constructor.")]
		protected FilterGenericLS(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The version is written after the base data, so DeserializeObjectInfo must read the
			// same version at the same point.
			archive.WriteVersion(1, 0, 0, 1);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			// This must mirror the order and version written in SerializeObjectInfo.
			archive.ReadVersion(1, 0, 0, 1);
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// The class adds no fields of its own, so the base copy is all that cloning needs.
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		protected override void DrawShape(IRenderEngine engine)
		{
			// The symbol is drawn only in the standard selection, but the base shape is drawn
			// after it in every case.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			// The two corners give the diagonal that splits the rectangle into the solid half and
			// the liquid half.
			Point2D topLeft;
			topLeft = default(Point2D);
			topLeft.Y = BoundingRectangle.Top;
			topLeft.X = BoundingRectangle.Left;
			Point2D bottomRight;
			bottomRight = default(Point2D);
			bottomRight.Y = BoundingRectangle.Bottom;
			bottomRight.X = BoundingRectangle.Right;
			Rendering.DrawRectangle(engine, BoundingRectangle);
			Rendering.DrawLine(engine, topLeft, bottomRight);
			Point2D liquidLabelPosition;
			liquidLabelPosition = default(Point2D);
			// Quarter points place each label in its own half. For Left=0, Top=0, Width=4,
			// Height=4, the liquid label goes at (1,3) and the solid label at (3,1).
			liquidLabelPosition.Y = BoundingRectangle.Top + BoundingRectangle.Height * 3.0 / 4.0;
			liquidLabelPosition.X = BoundingRectangle.Left + BoundingRectangle.Width * 1.0 / 4.0;
			Point2D solidLabelPosition;
			solidLabelPosition = default(Point2D);
			solidLabelPosition.Y = BoundingRectangle.Top + BoundingRectangle.Height * 1.0 / 4.0;
			solidLabelPosition.X = BoundingRectangle.Left + BoundingRectangle.Width * 3.0 / 4.0;
			// A zero-degree angle, used as the rotation for both labels.
			Angle angle = new Angle(0.0, AngleUnitType.Degree);
			TransformOperationQueue transformOperationQueue = new TransformOperationQueue();
			Point2D center;
			center = default(Point2D);
			ParagraphText paragraphText = new ParagraphText("S", BoundingRectangle);
			if (paragraphText != null)
			{
				IRenderGraphics graphics = engine.Graphics;
				// The state is saved so the transform set below can be undone after the "S" label
				// is filled.
				IRenderGraphicsState graphicsState = graphics.SaveState();
				paragraphText = new ParagraphText("S", BoundingRectangle);
				Size2D textSize = Rendering.MeasureString(engine, paragraphText.Text);
				// Centers the measured text on the label point. A 0.2-wide label at X=3 gets
				// Left=2.9.
				Rectangle2D textRectangle = new Rectangle2D((solidLabelPosition.X - textSize.Width / 2.0), (solidLabelPosition.Y - textSize.Height / 2.0), textSize.Width, textSize.Height);
				paragraphText.BoundingRectangle = textRectangle;
				center = paragraphText.BoundingRectangle.Center;
				transformOperationQueue.Enqueue(new TransformRotate(angle, center));
				// The composite matrix is built in the graphics unit type before the text is
				// drawn.
				graphics.Transform = transformOperationQueue.GetCompositeMatrix(graphics.UnitType);
				Point2D textCenter;
				textCenter = default(Point2D);
				textCenter.X = paragraphText.BoundingRectangle.Center.X;
				textCenter.Y = paragraphText.BoundingRectangle.Center.Y;
				// The label's center is passed through GetTransformedPoint, and the rectangle is
				// rebuilt around the returned point.
				textCenter = GetTransformedPoint(textCenter);
				textRectangle = new Rectangle2D((textCenter.X - textSize.Width / 2.0), (textCenter.Y - textSize.Height / 2.0), textSize.Width, textSize.Height);
				paragraphText.BoundingRectangle = textRectangle;
				// The text rectangle is in world coordinates and is converted to page coordinates
				// before it is filled.
				CoordinateConverter.WorldToPage(this, paragraphText).RenderFill(graphics);
				graphics.RestoreState(graphicsState);
				IRenderGraphics secondGraphics = engine.Graphics;
				IRenderGraphicsState secondGraphicsState = secondGraphics.SaveState();
				// Repeats the same steps for the "L" label at the liquid position.
				paragraphText = new ParagraphText("L", BoundingRectangle);
				textSize = Rendering.MeasureString(engine, paragraphText.Text);
				textRectangle = new Rectangle2D((liquidLabelPosition.X - textSize.Width / 2.0), (liquidLabelPosition.Y - textSize.Height / 2.0), textSize.Width, textSize.Height);
				paragraphText.BoundingRectangle = textRectangle;
				center = paragraphText.BoundingRectangle.Center;
				// The queue still holds the first rotation, so the composite built next combines
				// both rotations.
				transformOperationQueue.Enqueue(new TransformRotate(angle, center));
				graphics.Transform = transformOperationQueue.GetCompositeMatrix(secondGraphics.UnitType);
				textCenter = default(Point2D);
				textCenter.X = paragraphText.BoundingRectangle.Center.X;
				textCenter.Y = paragraphText.BoundingRectangle.Center.Y;
				textCenter = GetTransformedPoint(textCenter);
				textRectangle = new Rectangle2D((textCenter.X - textSize.Width / 2.0), (textCenter.Y - textSize.Height / 2.0), textSize.Width, textSize.Height);
				paragraphText.BoundingRectangle = textRectangle;
				CoordinateConverter.WorldToPage(this, paragraphText).RenderFill(secondGraphics);
				graphics.RestoreState(secondGraphicsState);
			}
		}

		protected override void OnAddToDiagram(Document document)
		{
			// The base runs first, then the points are positioned, then they are colored.
			base.OnAddToDiagram(document);
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}

		[Browsable(false)]
		public override string FriendlyProcessName => "Filter";

		[Browsable(false)]
		public override string FriendlyFullProcessName => "Filter";

		[Browsable(false)]
		public override string EquipmentCode => "FLR";

		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an "Inlet" point exists.
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock)
				{
					// Block drawing uses its own layout instead of the per-point sides below.
					PositionConnectionPointsDrawAsABlock();
				}
				else
				{
					if (ConnectionPoints.Contains("Inlet"))
					{
						// Each named point is set only if it exists, so a missing point is
						// skipped. Cake, Filtrate and Wash also receive a product name.
						ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Right;
					}
					if (ConnectionPoints.Contains("Cake"))
					{
						ConnectionPoints["Cake"].PositionType = ElementPointPositionType.Top;
						ConnectionPoints["Cake"].Product = "Filter Cake";
					}
					if (ConnectionPoints.Contains("Filtrate"))
					{
						ConnectionPoints["Filtrate"].PositionType = ElementPointPositionType.Bottom;
						ConnectionPoints["Filtrate"].Product = "Filtrate";
					}
					if (ConnectionPoints.Contains("Wash Water"))
					{
						ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.Left;
					}
					if (ConnectionPoints.Contains("Wash"))
					{
						ConnectionPoints["Wash"].PositionType = ElementPointPositionType.BottomRight;
						ConnectionPoints["Wash"].Product = "Filter Wash";
					}
				}
			}
		}

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			// XML processing is left entirely to the base class.
			base.XmlProcessUnit(node, doc);
		}
	}
}
