/*
 * Defines a conveyor element for a process diagram. The constructor sets a 1.8 m by 2.7 m size,
 * block drawing mode and a picture from the shared image provider. When the element is added to a
 * diagram, OnAddToDiagram links its children, resizes it to 2 m by 2.7 m, and places and colours
 * its connection points. A unit count is kept in number_of_units, shown as NumberOfConveyors and
 * written after a version stamp. The base class chooses which symbol to draw from
 * DrawingSelection, while DrawSymbol builds a circle, a four-line outline and two stacked
 * rectangles from the bounding rectangle.
 */
using System;
using System.ComponentModel;
using DorneNor.ImageProvider ;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;

using IxdaLio.Serialization;
//EXCLUDE_START
using DorvoTec ;
using ValleDex;
//EXCLUDE_END

using System.Runtime.Remoting.Channels;

namespace ZenleTor
{
	/// <summary>
	/// TypeConverter hands designer and property-grid conversion of this element to
	/// CycadJALTELINElementTypeConverter.
	/// </summary>
	[CustomElementType("JALTELIN Conveyor", "Tobin", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	public class JALTELINConveyor : JALTELINProcessBase
	{
		#region STATIC DATA
			private DorneNor.ImageProvider.ImageProvider _imageProvider ;
			/// <summary>
			/// Unit count, starting at 1; a loaded document keeps this 1 when its stored version is
			/// too old to carry a count.
			/// </summary>
			private int number_of_units = 1;
		#endregion

		#region PROPERTIES
			/// <summary>
			/// Browsable(false) keeps these constant identity strings, including the CNV equipment
			/// code, out of the property grid.
			/// </summary>
			[Browsable(false)]
			public override string FriendlyProcessName { get { return "Conveyor"; } }
			[Browsable(false)]
			public override string FriendlyFullProcessName { get { return "Conveyor"; } }
			[Browsable(false)]
			public override string EquipmentCode { get { return "CNV" ; } }
		#endregion

		#region CONSTRUCTOR
			//Constructor.			
			public JALTELINConveyor ()
			{
				// Starting size only: OnAddToDiagram replaces it with 2 m by 2.7 m once the
				// element joins a diagram.
				Size = new Size2D(new MeasurementUnit(1.8, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
				DrawingSelection = (eDrawingSelection.BLOCK_ENG_PLOT_OUTPUT);

				// Loads the conveyor image through the shared provider instance and wraps it as
				// the element picture over the current bounding rectangle.
				_imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;
				System.Drawing.Image image = _imageProvider.GetImage("JALTELIN_Conveyor.png");
				ElePicture = new Picture(new ImageDescriptor(image), BoundingRectangle, 1);			
			}

			//Deserialization constructor.
			[Description("Constructor.")]
			protected JALTELINConveyor (StructuredDeserializationArchive archive) : base(archive)
			{
			}
		#endregion

		#region SERIALIZATION METHODS
			//Serializes the object info part for the element.
			[Description("Serializes the object info part for the element.")]
			protected override void SerializeObjectInfo (StructuredSerializationArchive archive)
			{
				// Base data goes first and DeserializeObjectInfo reads in the same order, so the
				// version stamp and the count must stay after the base call.
				base.SerializeObjectInfo(archive);
				// The count follows the version; documents written at 1.0.0.1 end at the version.
				archive.WriteVersion(1, 0, 0, 2);
				archive.Write(number_of_units);
			}

			//Deserializes the object info part for the element.
			[Description("Deserializes the object info part for the element.")]
			protected override void DeserializeObjectInfo (StructuredDeserializationArchive archive)
			{
				//Deserialize the base.
				base.DeserializeObjectInfo(archive);

				int dotted_version = archive.ReadVersion(1, 0, 0, 2);
				if (dotted_version > DottedVersion.BuildVersion(1, 0, 0, 1))
				{
					number_of_units = archive.ReadInt32();
				}

				// Runs the same parent linking that OnAddToDiagram performs, once all fields are
				// read.
				AssignPaternity();
			}
		#endregion

		#region CLONE METHODS
			protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
			{
				base.CloneInternals(shallowCopy, resetNontransferableData);
			}
		#endregion

		#region DRAW METHODS
			[Category("Feeder Parameters")]
			[Description("Number of units.")]
			[CycadJALTELINElement()]
			public int NumberOfConveyors
			{
				get
				{
					return number_of_units;
				}
				set
				{
					// Events fire only on a real change, Changing before the field is written and
					// Changed after it, so setting the same value raises nothing.
					if (number_of_units != value)
					{
						RaisePropertyChangingEvent("NumberOfConveyors");
						number_of_units = value;
						RaisePropertyChangedEvent("NumberOfConveyors");
					}
				}
			}

			protected override void DrawShape(IRenderEngine engine)
			{
				base.DrawShape(engine);

				//JALTELINProcessBase has figured out what symbol to draw based on DrawingSelection
			}

			/// <summary>
			/// Draws the symbol from BoundingRectangle alone; each size below scales with the
			/// element's width and height.
			/// </summary>
			private void DrawSymbol(IRenderEngine engine)
			{
				MeasurementUnit height = BoundingRectangle.Height;
				MeasurementUnit width = BoundingRectangle.Width;

				Point2D p1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

				Point2D p = new Point2D() ;
				Point2D p3 = new Point2D() ;
				Point2D p4 = new Point2D() ;
				Rectangle2D rect ;
				Rectangle2D rect2 ;
				Line line ;
				Arc arc ;

				Polyspline polyspline = new Polyspline() ;
				// With the 2 m by 2.7 m diagram size, feet = 1 m and minih = 2.7 / 16 = 0.16875 m,
				// so rect is a 1 m wide strip centred on the bottom edge.
				MeasurementUnit feet = (MeasurementUnit)(width * 0.5) ;
				MeasurementUnit minih = (MeasurementUnit)(height / 16);
				rect = new Rectangle2D(
						BoundingRectangle.Center.X - (MeasurementUnit)(feet /2), BoundingRectangle.Bottom - minih, feet, minih);

				MeasurementUnit biggerfeet = (MeasurementUnit)width ;
				MeasurementUnit biggerminih = (MeasurementUnit)(height / 16);
				// rect2 spans the full width, because Center.X - feet equals Left when feet is
				// half the width, and sits directly above rect at the same 0.16875 m height.
				rect2 = new Rectangle2D(
						BoundingRectangle.Center.X - feet, BoundingRectangle.Bottom - minih - biggerminih, biggerfeet, biggerminih);
				// A full 0 to 360 sweep in a square of side width/2 (1 m here), centred
				// horizontally and touching the top edge, gives a circle.
				arc  = new Arc(new Rectangle2D(BoundingRectangle.Center.X - width / 4, BoundingRectangle.Top, width / 2, width / 2), 0, 360) ;
				IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, arc);
				IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, arc);

				// Outline, step one: a line from width/8 in from the left at the top of rect2, to
				// the left edge at feet/2 from Top.
				p.X = p1.X + width / 8 ;
				p.Y = BoundingRectangle.Bottom - minih - biggerminih ;

				p3.X = p1.X ;
				p3.Y = p1.Y + feet / 2 ;

				line = new Line (p, p3) ;
				polyspline.AddToTail(line) ;

				// Second line crosses the full width at feet/4 from Top; third runs from the right
				// edge at feet/2 to width/8 in from the right at the top of rect2.
				p.X = p1.X ;
				p.Y = p1.Y + feet / 4 ;

				p4.X = p1.X + width ;
				p4.Y = p1.Y + feet / 4 ;

				line = new Line (p, p4) ;
				polyspline.AddToTail(line) ;

				p.X = p1.X + width ;
				p.Y = p1.Y + feet / 2 ;

				p3.X = p1.X + width - width / 8 ;
				p3.Y = BoundingRectangle.Bottom - minih - biggerminih ;
				line = new Line (p, p3) ;
				polyspline.AddToTail(line) ;

				// p3 still holds the right-hand bottom point from the previous step, so this line
				// joins the two bottom ends of the outline.
				p.X = p1.X + width / 8 ;
				p.Y = BoundingRectangle.Bottom - minih - biggerminih ;
				line = new Line (p, p3) ;
				polyspline.AddToTail(line) ;
				IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, polyspline);
				IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, polyspline);
				polyspline.CloseFigure();
				// Draws both rectangles with a copy of the element style whose outline weight is
				// 1.5 times the original in the same unit, so 0.2 mm becomes 0.3 mm; the using
				// block disposes the copy afterwards.
				using (Style style = new IxdaLio.DrariRix.Style())
				{
					base.Style.CopyValue(style);
					LineWeight originalWeight = base.Style.OutlineProperties.Weight;
					MeasurementUnit newWeight = new MeasurementUnit(1.5 * originalWeight.Weight.Value, originalWeight.Weight.UnitType);
					style.OutlineProperties.Weight = new LineWeight(newWeight);
					engine.Graphics.SetStyle(style);
					IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rect) ;
					IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rect) ;
					IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rect2) ;
					IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rect2) ;
				}
			}
		#endregion
		
		#region EVENT METHODS
			//Event handler for handling the adding to diagram process. 
			protected override void OnAddToDiagram (Document document)
			{
				// Connection points are positioned only after the final size is set, because their
				// offsets are computed from BoundingRectangle.
				base.OnAddToDiagram (document);

				//Set up defaults.
				AssignPaternity();
				Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
				this.PositionConnectionPoints();
				this.ColorAllConnectionPoints();

				EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter ;
		}
		#endregion

		#region CONNECTION POINTS POSITION
			/// <summary>
			/// Nothing is placed unless an Inlet exists; block mode hands placement to
			/// PositionConnectionPointsDrawAsABlock, and otherwise Inlet goes on the ARC anchor and
			/// Outlet on LEFT_CENTER.
			/// </summary>
			protected override void PositionConnectionPoints()
			{
				//If the connection points are present, place them in the correct locations.
				if (ConnectionPoints.Contains("Inlet"))
				{
					if (this.DrawAsBlock)
					{
						PositionConnectionPointsDrawAsABlock();
					}
					else
					{
						Point2D offset = new Point2D() ;
						if (ConnectionPoints.Contains("Inlet"))
						{
							// Both parts of the offset work out to zero (width × 0 and Top − Top),
							// so Inlet sits exactly on its anchor.
							offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
							offset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
	
							ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.ARC;
							ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
						}

						if (ConnectionPoints.Contains("Outlet"))
						{
							// Outlet's offset is zero as well; besides its position it gets the
							// product label Conveyor Discharge.
							offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0 ;
							offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0 ;

							ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.LEFT_CENTER ;
							ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);

							ConnectionPoints["Outlet"].Product = "Conveyor Discharge";
						}
					}
				}
			}
		#endregion
	}
}
