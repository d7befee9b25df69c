/*
 * Defines a stockpile feeder element for the diagram, built on the shared feeder settings and
 * adding its own look and connection layout. The constructor and OnAddToDiagram both fix the
 * element at 4 m by 2 m. Drawing combines a picture from the image provider with a custom symbol
 * drawn over the base shape. The feeder properties are redeclared with new so they carry the
 * CycadJALTELINElement attribute, each forwarding to the base property. Serialization appends its
 * own version marker after the feeder block, and connection layout keeps an Outlet point at zero
 * offset.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.Drawing;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using DorneNor.ImageProvider;

namespace ZenleTor
{
    /// <summary>
    /// Registers the stockpile under the JALTELIN library so the diagram tool can list and create
    /// it; the type converter controls how its properties appear in the property grid.
    /// </summary>
    [CustomElementType("JALTELINFeederStockpile", "Jorrin", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINFeederStockpile : JALTELINFeederBase, IFLSFeederStockpile
    {
        /// <summary>
        /// Taken from the provider's shared instance in the constructor and used there to load the
        /// stockpile picture.
        /// </summary>
        private DorneNor.ImageProvider.ImageProvider _imageProvider;

        public JALTELINFeederStockpile()
            : base()
        {
            // Default size is 4 m wide by 2 m high; DrawSymbol derives each of its shapes from the
            // resulting bounding rectangle.
            Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));

            // The flags are combined with |, so the custom shape and the picture are both enabled
            // together.
            this.DrawingSelection = global::ValleDex.eDrawingSelection.UseCustomShape | global::ValleDex.eDrawingSelection.UsePicture;


            _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;
            var image = _imageProvider.GetImage("TempStockpile.png");


            // The picture is fitted to the bounding rectangle as it stands right after the size is
            // set above.
            this.ElePicture = new ElementPicture(new IxdaLio.DrariRix.Geometry2D.
            ImageDescriptor(image), BoundingRectangle);
        }

        [global::System.ComponentModel.DescriptionAttribute("Constructor.")]
        protected JALTELINFeederStockpile(StructuredDeserializationArchive archive)
          : base(archive)
        {
        }

        [global::System.ComponentModel.DescriptionAttribute("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 8);
        }

        [global::System.ComponentModel.DescriptionAttribute("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion((byte)2, (byte)0, (byte)0, (byte)8);
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // There is no stockpile-specific state to copy, so cloning is left entirely to the
            // feeder base.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #region IFLSFeederStockpile Members

        /// <summary>
        /// Method used for estimating the stream PSD.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Method used for estimating the stream PSD.")]
        [CycadJALTELINElement]
        public new string PSDEstimationMethod
        {
            get
            {
                return base.PSDEstimationMethod;
            }
            set
            {
                // The outer guard raises PropertyChanging, then the base setter repeats its own
                // check and raises its own pair for the same name, then the outer PropertyChanged
                // runs. The same nesting holds for each property in this region.
                if (base.PSDEstimationMethod != value)
                {
                    this.RaisePropertyChangingEvent("PSDEstimationMethod");
                    base.PSDEstimationMethod = value;
                    this.RaisePropertyChangedEvent("PSDEstimationMethod");
                }
            }
        }
        /// <summary>
        /// Rosin-Rammler D80 parameter if used for PSD.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Rosin-Rammler D80 parameter if used for PSD.")]
        [CycadJALTELINElement]
        public new double PSDRosinRammlerD80
        {
            get
            {
                return base.PSDRosinRammlerD80;
            }
            set
            {
                if (base.PSDRosinRammlerD80 != value)
                {
                    this.RaisePropertyChangingEvent("PSDRosinRammlerD80");
                    base.PSDRosinRammlerD80 = value;
                    this.RaisePropertyChangedEvent("PSDRosinRammlerD80");
                }
            }

        }
        /// <summary>
        /// Rosin-Rammler alpha parameter if used for PSD.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Rosin-Rammler alpha parameter if used for PSD.")]
        [CycadJALTELINElement]
        public new double PSDRosinRammlerAlpha
        {
            get
            {
                return base.PSDRosinRammlerAlpha;
            }
            set
            {
                if (base.PSDRosinRammlerAlpha != value)
                {
                    this.RaisePropertyChangingEvent("PSDRosinRammlerAlpha");
                    base.PSDRosinRammlerAlpha = value;
                    this.RaisePropertyChangedEvent("PSDRosinRammlerAlpha");
                }
            }
        }

        /// <summary>
        /// Target F80 for ConeCrusher Method.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Target F80 for ConeCrusher Method.")]
        [CycadJALTELINElement]
        public new double PSDConeCrusherF80
        {
            get
            {
                return base.PSDConeCrusherF80;
            }
            set
            {
                if (base.PSDConeCrusherF80 != value)
                {
                    this.RaisePropertyChangingEvent("PSDConeCrusherF80");
                    base.PSDConeCrusherF80 = value;
                    this.RaisePropertyChangedEvent("PSDConeCrusherF80");
                }
            }
        }

        /// <summary>
        /// Specified F100 for ConeCrusher Method.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Target F80 for ConeCrusher Method.")]
        [CycadJALTELINElement]
        public new double PSDConeCrusherF100
        {
            get
            {
                return base.PSDConeCrusherF100;
            }
            set
            {
                if (base.PSDConeCrusherF100 != value)
                {
                    this.RaisePropertyChangingEvent("PSDConeCrusherF100");
                    base.PSDConeCrusherF100 = value;
                    this.RaisePropertyChangedEvent("PSDConeCrusherF100");
                }
            }
        }

        /// <summary>
        /// Target moisture for stream.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Target moisture for stream.")]
        [CycadJALTELINElement]
        public new ValueAndPercentage TargetMoisture
        {
            get
            {
                return base.TargetMoisture;
            }
            set
            {
                if (base.TargetMoisture != value)
                {
                    this.RaisePropertyChangingEvent("TargetMoisture");
                    base.TargetMoisture = value;
                    this.RaisePropertyChangedEvent("TargetMoisture");
                }
            }
        }


        /// <summary>
        /// Process stream containing all stream proaperties.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Process stream containing all stream proaperties.")]
        [CycadJALTELINElement]
        public new ProcessStream OutputProcessStream
        {
            get
            {
                return base.OutputProcessStream;
            }
            set
            {
                if (base.OutputProcessStream != value)
                {
                    this.RaisePropertyChangingEvent("OutputProcessStream");
                    base.OutputProcessStream = value;
                    this.RaisePropertyChangedEvent("OutputProcessStream");
                }
            }
        }

        /// <summary>
        /// Like the other members of this region, this hides the base property with new; only this
        /// declaration has the CycadJALTELINElement attribute, and access through a
        /// JALTELINFeederBase reference reaches the base declaration instead.
        /// </summary>
        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Flag for whether to update all streams or just the feeder unit stream.")]
        [CycadJALTELINElement]
        public new bool UpdateAllStreams
        {
            get
            {
                return base.UpdateAllStreams;
            }
            set
            {
                if (base.UpdateAllStreams != value)
                {
                    this.RaisePropertyChangingEvent("UpdateAllStreams");
                    base.UpdateAllStreams = value;
                    this.RaisePropertyChangedEvent("UpdateAllStreams");
                }
            }
        }

        #endregion
        /// <summary>
        /// The symbol is drawn after the base shape so it lands on top of it.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
            DrawSymbol(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D origin = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D width = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            // All measures come from the bounding rectangle; with the default size, length is 4 m
            // and height is 2 m, which the worked numbers below use.
            MeasurementUnit length = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            Point2D pt1 = new Point2D();
            Point2D pt2 = new Point2D();

            Polyspline ply = new Polyspline();
            Line line = new Line();

            // size is half the width (2 m) and barH a sixteenth of the height (0.125 m). The first
            // rectangle is a bar of width size centred on Center.X, spanning Bottom - 0.125 m to
            // Bottom in y.
            MeasurementUnit size = length * 0.5;
            MeasurementUnit barH = height / 16;
            Rectangle2D rectangle = new Rectangle2D(BoundingRectangle.Center.X - size / 2, BoundingRectangle.Bottom - barH,
                size, barH);
            MeasurementUnit barW = length * 1;
            MeasurementUnit baseH = height / 16;
            // recBase starts at Center.X - size, which is the left edge when size is half the
            // width. It spans the full width (barW = 4 m) with baseH = 0.125 m, and its y range,
            // Bottom - 0.25 m to Bottom - 0.125 m, adjoins the bar's.
            Rectangle2D recBase = new Rectangle2D(BoundingRectangle.Center.X - size, BoundingRectangle.Bottom - barH - baseH,
                barW, baseH);

            // The arc sweeps a full 0 to 360 degrees inside a square of side length/2 (2 m)
            // centred on Center.X and starting at Top, so at the default size it is as tall as the
            // element. It is outlined and then filled before the polyspline.
            Arc arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - length / 4,
                BoundingRectangle.Top,
                length / 2, length / 2), 0,360);

            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, arc);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, arc);

            MeasurementUnit h1 = length * .75;
            MeasurementUnit h2 = height - barH - baseH - size / 3;

            // The first segment runs from the base's top coordinate, length/8 (0.5 m) in from the
            // left, to the left edge at Top + size/2 (Top + 1 m).
            pt1.X = origin.X + length / 8;
            pt1.Y = BoundingRectangle.Bottom - barH - baseH;
            pt2.X = origin.X;
            pt2.Y = origin.Y + size / 2;
            line = new Line(pt1, pt2);
            ply.AddToTail(line);

            // The second segment spans the full width at Top + size/4 (Top + 0.5 m).
            pt1.X = origin.X;
            pt1.Y = origin.Y + size / 4;
            pt2.X = origin.X + length;
            pt2.Y = origin.Y + size / 4;
            line = new Line(pt1, pt2);
            ply.AddToTail(line);

            // The third segment mirrors the first on the right side, ending length/8 in from the
            // right edge at the base's top coordinate.
            pt1.X = origin.X + length;
            pt1.Y = origin.Y + size / 2;
            pt2.X = origin.X + length - length / 8;
            pt2.Y = BoundingRectangle.Bottom - barH - baseH;
            line = new Line(pt1, pt2);
            ply.AddToTail(line);

            pt1.X = origin.X + length - length / 8;
            pt1.Y = BoundingRectangle.Bottom - barH - baseH;

            // pt2 still holds the third segment's end point, so this last segment joins the two
            // feet along Bottom - barH - baseH.
            pt1.X = origin.X + length / 8;
            pt1.Y = BoundingRectangle.Bottom - barH - baseH;
            line = new Line(pt1, pt2);
            ply.AddToTail(line);

            // The polyspline is filled and outlined before the engine style is changed below; the
            // thicker outline applies only to the two rectangles.
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, ply);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, ply);
            ply.CloseFigure();

            // The element's style is copied into a temporary Style so the outline weight can be
            // raised to 1.5 times without altering this.Style, and the using block disposes the
            // copy. A weight value of 0.5 becomes 0.75, expressed in millimetres.
            using (Style style = new Style())
            {
                this.Style.CopyValue(style);
                LineWeight weight = this.Style.OutlineProperties.Weight;
                MeasurementUnit mu = new MeasurementUnit(1.5 * weight.Weight.Value, MeasurementUnitType.Millimeter);
                style.OutlineProperties.Weight = new LineWeight(mu);
                engine.Graphics.SetStyle(style);

                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, recBase);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, recBase);
            }
        }

        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);

            // Size is reset to 4 m by 2 m after the base has run the process base layout, then the
            // stockpile layout runs so the outlet matches the final size.
            Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));

            PositionConnectionPoints();
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is laid out unless an Outlet point exists.
            if (ConnectionPoints.Contains("Outlet"))
            {
                // Block mode uses the block layout and returns before the Inlet handling below.
                if ((this as IElement).DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D pt = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    for (int i = 0; i < ConnectionPoints.Count; i++)
                    {
                        ConnectionPoint item = ConnectionPoints[i];
                        if (item.Name == "Inlet")
                        {
                            ConnectionPoints.Remove(item);
                        }
                    }
                }

                // Both offset products multiply by zero, so at any size the outlet gets offset (0,
                // 0). For the 4 m width, -(4 m) * 0.0 gives 0.
                if (ConnectionPoints.Contains("Outlet"))
                {
                    pt.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0d;
                    pt.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0d;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.LinkedPointOffset;
                    ConnectionPoints["Outlet"].Offset = pt;
                }
            }
        }
    }
}
