/*
 * Defines a stockpile feeder element for a diagram, built on JALTELINFeederBase. The public feeder
 * properties pass straight through to the base class and raise change events around each real
 * change. Serialization adds a version stamp after the base data and reads it back in the same
 * order. When the element is added to a diagram it resets its size and sets up its connection
 * points. The drawing code can render a ball-and-legs symbol above two bars, scaled to the
 * bounding rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;

using ValleDex;
using DorvoTec;

namespace ZenleTor
{
	/// <summary>
	/// Represents a feeder stockpile
	/// </summary>
	[CustomElementTypeAttribute("JALTELIN Feed Stockpile", "Syterix", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	public class JALTELINFeederStockpile : JALTELINFeederBase, IFLSFeederStockpile
	{
		/// <summary>
		/// Filled from the ImageProvider singleton and used only by the constructor to load the
		/// stockpile picture.
		/// </summary>
		private ImageProvider _imageProvider;

		#region Construction
		/// <summary>
		/// Size is set to 4 m by 2 m before the picture is created, so the picture is built from
		/// the bounding rectangle at that size.
		/// </summary>
		public JALTELINFeederStockpile()
		{
			Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
			DrawingSelection = eDrawingSelection.RenderDesignElement | eDrawingSelection.RenderDescription;
			_imageProvider = ImageProvider.GetInstance;
			Image iImage = _imageProvider.GetImage("TempStockpile.png");
			ElePicture = new Picture(new ImageDescriptor(iImage), BoundingRectangle, 1f);

		}

		/// <summary>
		/// Adds nothing beyond the base archive constructor; this class's own stamp is read later
		/// in DeserializeObjectInfo.
		/// </summary>
		[Description("Constructor.")]
		protected JALTELINFeederStockpile(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		#endregion

		#region Clone
		//Serialize here internal worker variables.
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2, 0, 0, 8);
		}

		//Deserialize and RAISEChanged the internal worker variables.
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 8);
			// Runs only after the base data and the version stamp have been read.
			AssignPaternity();
		}

		//Add here worker variables (witot the property set method)
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// The class keeps no worker fields of its own, so the base copy is the whole clone.
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		#endregion

		#region					Properties

		#region					JALTELINEssential
		/// <summary>
		/// Each property below forwards to the base-class member of the same name. The setter
		/// raises the changing and changed events only when the new value differs, so setting the
		/// same value again raises no events.
		/// </summary>
		[Category("Feeder Parameters")]
		[Description("Method used for estimating the stream PSD.")]
		#endregion
		[CycadJALTELINElement]
		public string PSDEstimationMethod
		{
			get
			{
				return base.PSDEstimationMethod;
			}
			set
			{
				// The events surround the base assignment, so changing handlers still see the old
				// value.
				if (base.PSDEstimationMethod != value)
				{
					RaisePropertyChangingEvent("PSDEstimationMethod");
					base.PSDEstimationMethod = value;
					RaisePropertyChangedEvent("PSDEstimationMethod");
				}
			}
		}

		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Rosin-Rammler D80 parameter if used for PSD.")]
		#endregion
		[CycadJALTELINElement]
		public double PSDRosinRammlerD80
		{
			get
			{
				return base.PSDRosinRammlerD80;
			}
			set
			{
				if (base.PSDRosinRammlerD80 != value)
				{
					RaisePropertyChangingEvent("PSDRosinRammlerD80");
					base.PSDRosinRammlerD80 = value;
					RaisePropertyChangedEvent("PSDRosinRammlerD80");
				}
			}
		}

		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Rosin-Rammler alpha parameter if used for PSD.")]
		#endregion
		[CycadJALTELINElement]
		public double PSDRosinRammlerAlpha
		{
			get
			{
				return base.PSDRosinRammlerAlpha;
			}
			set
			{
				if (base.PSDRosinRammlerAlpha != value)
				{
					RaisePropertyChangingEvent("PSDRosinRammlerAlpha");
					base.PSDRosinRammlerAlpha = value;
					RaisePropertyChangedEvent("PSDRosinRammlerAlpha");
				}
			}
		}

		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Third parameter for  PSD.")]
		#endregion
		[CycadJALTELINElement]
		public double PSDb
		{
			get
			{
				return base.PSDb;
			}
			set
			{
				if (base.PSDb != value)
				{
					RaisePropertyChangingEvent("PSDb");
					base.PSDb = value;
					RaisePropertyChangedEvent("PSDb");
				}
			}
		}

		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Target F80 for ConeCrusher Method.")]
		#endregion
		[CycadJALTELINElement]
		public double PSDConeCrusherF80
		{
			get
			{
				return base.PSDConeCrusherF80;
			}
			set
			{
				if (base.PSDConeCrusherF80 != value)
				{
					RaisePropertyChangingEvent("PSDConeCrusherF80");
					base.PSDConeCrusherF80 = value;
					RaisePropertyChangedEvent("PSDConeCrusherF80");
				}
			}
		}

		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Target F80 for ConeCrusher Method.")]
		#endregion
		[CycadJALTELINElement]
		public double PSDConeCrusherF100
		{
			get
			{
				return base.PSDConeCrusherF100;
			}
			set
			{
				if (base.PSDConeCrusherF100 != value)
				{
					RaisePropertyChangingEvent("PSDConeCrusherF100");
					base.PSDConeCrusherF100 = value;
					RaisePropertyChangedEvent("PSDConeCrusherF100");
				}
			}
		}


		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Target moisture for stream.")]
		#endregion
		[CycadJALTELINElement]
		public ValueAndPercentage TargetMoisture
		{
			get
			{
				return base.TargetMoisture;
			}
			set
			{
				// Uses the type's != operator on ValueAndPercentage. What counts as a change
				// depends on that operator.
				if (base.TargetMoisture != value)
				{
					RaisePropertyChangingEvent("TargetMoisture");
					base.TargetMoisture = value;
					RaisePropertyChangedEvent("TargetMoisture");
				}
			}
		}

		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Process stream containing all stream proaperties.")]
		#endregion
		[CycadJALTELINElement]
		public ProcessStream OutputProcessStream
		{
			get
			{
				return base.OutputProcessStream;
			}
			set
			{
				// Uses != on ProcessStream, so whether a new stream object counts as a change
				// depends on that type's equality.
				if (base.OutputProcessStream != value)
				{
					RaisePropertyChangingEvent("OutputProcessStream");
					base.OutputProcessStream = value;
					RaisePropertyChangedEvent("OutputProcessStream");
				}
			}
		}

		#region					JALTELINEssential
		[Category("Feeder Parameters")]
		[Description("Flag for whether to update all streams or just the feeder unit stream.")]
		#endregion
		[CycadJALTELINElement]
		public bool UpdateAllStreams
		{
			get
			{
				return base.UpdateAllStreams;
			}
			set
			{
				if (base.UpdateAllStreams != value)
				{
					RaisePropertyChangingEvent("UpdateAllStreams");
					base.UpdateAllStreams = value;
					RaisePropertyChangedEvent("UpdateAllStreams");
				}
			}
		}


		#endregion

		#region					Draw
		protected override void DrawShape(IRenderEngine engine)
		{
			// Draws the symbol only when the selection is exactly Standard. The constructor sets
			// RenderDesignElement | RenderDescription, so a newly built element skips the symbol
			// until the selection changes.
			if (DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);
			base.DrawShape(engine);
		}

		/// <summary>
		/// All sizes scale from the bounding rectangle. At the default 4 m by 2 m, R is 2 m, HR and
		/// HEI are 0.125 m, and the ball is a 2 m circle.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			/* Computes the bounding rectangle */
			/* ------------------------------------------ */
			Point2D BottLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			Point2D BottRight = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
			MeasurementUnit W = BoundingRectangle.Width;
			MeasurementUnit H = BoundingRectangle.Height;
			/* ------------------------------------------ */


			Point2D P1 = new Point2D();
			Point2D P2 = new Point2D();
			/* ********************************************************** */
			Polyspline rightLeg = new Polyspline();
			Line line = new Line();
			/* ********************************************************** */
			MeasurementUnit R = W * (1 / 2.0F);

			MeasurementUnit HR = H / 16;
			// rect0 starts R/2 left of centre and is R wide, so it is centred. At 4 m by 2 m it
			// spans centre −1 m to centre +1 m and is 0.125 m tall.
			Rectangle2D rect0 = new Rectangle2D(BoundingRectangle.Center.X - R / 2, BoundingRectangle.Bottom - HR, R, HR);

			MeasurementUnit WID = W;
			MeasurementUnit HEI = H / 16;
			// rect1 starts R, which is W/2, left of centre and is W wide, so it spans the full
			// width just above rect0.
			Rectangle2D rect1 = new Rectangle2D(BoundingRectangle.Center.X - R, BoundingRectangle.Bottom - HR - HEI, WID, HEI);

			// The ball's box is W/2 square, centred horizontally and starting at Top. With a 4 m
			// by 2 m rectangle, its 2 m height fills the full height.
			Arc arcball = new Arc(new Rectangle2D(BoundingRectangle.Center.X - W / 4, BoundingRectangle.Top, W / 2, W / 2), 0, 360);
			Rendering.DrawGeometryPrimitive(engine, arcball);
			Rendering.FillGeometryPrimitive(engine, arcball);

			/* -------------------------------------- */
			P1.X = BottLeft.X + W / 8;
			P1.Y = BoundingRectangle.Bottom - HR - HEI;
			P2.X = BottLeft.X;
			P2.Y = BottLeft.Y + R / 2;
			// The legs are a chain of lines, from a point W/8 in from each side at the top of
			// rect1 to the rectangle's edges, with a crossbar R/4 from Top.
			line = new Line(P1, P2);
			rightLeg.AddToTail(line);
			P1.X = BottLeft.X;
			P1.Y = BottLeft.Y + R / 4;
			P2.X = BottLeft.X + W;
			P2.Y = BottLeft.Y + R / 4;
			line = new Line(P1, P2);
			rightLeg.AddToTail(line);
			P1.X = BottLeft.X + W;
			P1.Y = BottLeft.Y + R / 2;
			P2.X = BottLeft.X + W - W / 8;
			P2.Y = BoundingRectangle.Bottom - HR - HEI;
			line = new Line(P1, P2);
			rightLeg.AddToTail(line);
			P1.X = BottLeft.X + W - W / 8;
			P1.Y = BoundingRectangle.Bottom - HR - HEI;
			P1.X = BottLeft.X + W / 8;
			P1.Y = BoundingRectangle.Bottom - HR - HEI;
			line = new Line(P1, P2);
			rightLeg.AddToTail(line);


			// The shape is filled and outlined before CloseFigure is called.
			Rendering.FillGeometryPrimitive(engine, rightLeg);
			Rendering.DrawGeometryPrimitive(engine, rightLeg);
			rightLeg.CloseFigure();
			/* -------------------------------------- */


			using (Style s = new Style())
			{
				// The element's own style is copied first, so only the outline weight differs. A
				// weight of 0.2 becomes 0.3 in the same unit.
				Style.CopyValue(s);
				LineWeight LW = Style.OutlineProperties.Weight;
				MeasurementUnit L = new MeasurementUnit(1.5f * LW.Weight.Value, LW.Weight.UnitType);
				s.OutlineProperties.Weight = new LineWeight(L);
				// The thicker style applies only to the two bars drawn inside this block.
				engine.Graphics.SetStyle(s);
				//  recangle fo corps
				Rendering.DrawGeometryPrimitive(engine, rect0);
				Rendering.FillGeometryPrimitive(engine, rect0);

				Rendering.DrawGeometryPrimitive(engine, rect1);
				Rendering.FillGeometryPrimitive(engine, rect1);
			}
		}
		#endregion

		#region					Job block
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// Size is set back to 4 m by 2 m every time the element is added to a diagram,
			// replacing any size set before.
			AssignPaternity();
			Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
			// Connection points are placed after the resize, so their positions match the new
			// bounds before they are coloured.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}
		#endregion

		#region					Connection points
		protected override void PositionConnectionPoints()
		{
			// Without an Outlet point nothing is changed, including in block mode.
			if (!ConnectionPoints.Contains("Outlet"))
				return;
			if(DrawAsBlock)
			{
				PositionConnectionPointsDrawAsABlock();
				return;
			}

			Point2D P = new Point2D();

			// A stockpile feeder keeps no inlet, so any point named Inlet is removed.
			if (ConnectionPoints.Contains("Inlet"))
				for (int i = 0; i < ConnectionPoints.Count; i++)
				{
					var CP0 = ConnectionPoints[i];
					if (CP0.Name == "Inlet")
						ConnectionPoints.Remove(CP0);
				}
			if (ConnectionPoints.Contains("Outlet"))
				{
					// Both terms are multiplied by 0, so the outlet offset is the zero point in
					// absolute positioning.
					P.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0f;
					P.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0f;
					ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Absolute;
					ConnectionPoints["Outlet"].Offset = (Point2DExtended)(P);
					// Tags the outlet's product as Feed.
					ConnectionPoints["Outlet"].Product = "Feed";

				}

		}
		#endregion
	}
}
