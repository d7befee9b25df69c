/*
 * Defines a diagram element that draws a triangular pile with a heavier base line, shows its tag
 * text centred under the shape, and shows an optional description to the lower right. It holds
 * link values for streams (linked process stream, connected stream, feed ID), a connection flag
 * and a direction, and writes them to the archive and reads them back in a fixed order. When the
 * element is added to a diagram it gets a single input connection point on the south side. The
 * appearance properties wrap the base members so that each real change raises changing and changed
 * events around a redraw.
 */
using System;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("StockpileProduct", "Jordan Weller", "Steady State")]
    [System.ComponentModel.Description("StockpileProduct")]
    [CycadElement("Stream Flag")]
    [System.ComponentModel.TypeConverter(typeof(CycadElementTypeConverter))]
    public class StockpileProduct : Custom2DElement, IStreamFlagProduct
    {
        /// <summary>
        /// Changed only through the IsConnected setter, which assigns without raising change events
        /// or invalidating, and saved in the archive with the other link values.
        /// </summary>
        private bool isConnected = false;
        /// <summary>
        /// Recomputed at the start of each DrawShape call as 5% of the bounding width; it is used
        /// only to pull the pile's two bottom corners inward.
        /// </summary>
        private MeasurementUnit dent;
        /// <summary>
        /// One input point is created per instance; OnAddToDiagram adds it to ConnectionPoints, and
        /// PositionConnectionPoints keeps it on the south side.
        /// </summary>
        private ConnectionPoint input1 = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.South, "Feed Stream");
        /// <summary>
        /// These three values start at -1 and keep it until they are set through their properties
        /// or read from an archive.
        /// </summary>
        private int linkedProcessStream = -1;
        private int connectedStream = -1;
        private int streamFlagFeedID = -1;

        /// <summary>
        /// Starts empty; DrawShape draws it under the shape even when it is empty.
        /// </summary>
        private string streamFlagTag = "";

        /// <summary>
        /// Starts empty; DrawText draws it only when it is not null, not empty and not a single
        /// space.
        /// </summary>
        private string streamFlagDescription = "";
        /// <summary>
        /// Saved as an int; setting Direction re-runs PositionConnectionPoints before the redraw.
        /// </summary>
        private eFlipped flipped = eFlipped.Horizontal;

        /// <summary>
        /// Constructor.
        /// </summary>
        public StockpileProduct()
            : base()
        {
            // Sets a 0.5 mm outline and a default size of 3 m by 1.2 m; DrawShape scales the whole
            // pile geometry from this bounding box.
            MeasurementUnit linewidth = new MeasurementUnit(0.5, MeasurementUnitType.Millimeter);
            Style.OutlineProperties.Weight = new LineWeight(linewidth);
            Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Meter), new MeasurementUnit(1.2, MeasurementUnitType.Meter));
        }

       

        #region Serialization

        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
        protected StockpileProduct(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // DeserializeObjectInfo checks the same version numbers, and the fields that follow
            // must be written in exactly the order they are read there, or every later value is
            // misread.
            archive.WriteVersion(2, 0, 0, 2);
            archive.Write(linkedProcessStream);
            archive.Write(connectedStream);
            archive.Write(streamFlagFeedID);
            archive.Write(isConnected);
            archive.Write(streamFlagTag);
            archive.Write(streamFlagDescription);
            // The enum is stored through its integer value.
            archive.Write((int)flipped);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 2);
            linkedProcessStream = archive.ReadInt32();
            connectedStream = archive.ReadInt32();
            streamFlagFeedID = archive.ReadInt32();
            isConnected = archive.ReadBoolean();
            streamFlagTag = archive.ReadString();
            streamFlagDescription = archive.ReadString();
            // The value is read as Int32 and narrowed to Int16 before the enum conversion, so the
            // stored value round-trips only if it fits in the Int16 range.
            flipped = (eFlipped)(Int16)archive.ReadInt32();
        }

        #endregion Serialization

        /// <inherit />
        public override ElementCapabilities Capabilities
        {
            get
            {
                // The flags are combined with bitwise OR into one value, so adding or removing one
                // member changes only that capability for this element.
                return ElementCapabilities.CanHaveConnectionPoints | ElementCapabilities.CanHavePlugPoints |
                    ElementCapabilities.CanChangeBackColor | ElementCapabilities.CanChangeForeColor |
                    ElementCapabilities.CanRotate | ElementCapabilities.CanHaveFixedSize |
                    ElementCapabilities.CanChangeLineWeight | ElementCapabilities.CanHavePinPoint |
                    ElementCapabilities.CanChangeLineColor | ElementCapabilities.AlwaysUseCustomPaintOutline |
                    ElementCapabilities.CanChangeOpacity | ElementCapabilities.CanHaveText | ElementCapabilities.CanBeGrouped;
            }
        }

        #region Element Properties

        /// <summary>
        /// Gets or sets if the element is visible.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Visibility")]
        [Hookable(true), Recordable(true), InvalidateOnChanged(true)]
        [System.ComponentModel.MergableProperty(false)]
        [CycadElement()
]
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // The setter acts only when the value differs, so assigning the current value
                // raises no events and causes no redraw. The changing event comes before the
                // assignment and the changed event after it, so handlers see the old value and
                // then the new one.
                if (base.Visible != value)
                {
                    RaisePropertyChangingEvent("Visible", false);
                    base.Visible = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Visible", false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Style")]
        [CycadElement()
]
        public new Style Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                // The comparison goes through the Style getter, which returns base.Style, so this
                // is the same changed-only check as the other setters.
                if (Style != value)
                {
                    RaisePropertyChangingEvent("Style", true);
                    base.Style = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Style", true);
                }
            }
        }

        /// <summary>
        /// Gets the ElementLayerCollection to which this element belongs to.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Set the layer to which this drawing element belongs.")]
        [CycadElement()
]
        public new ElementLayerCollection Layers
        {
            get
            {
                // There is no setter; layer membership is changed through the returned collection
                // itself.
                return base.Layers;
            }
        }

        /// <summary>
        /// Gets or sets the size of the element
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Size")]
        [CycadElement()
]
        public new Size2D Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // Same pattern as Visible: events and a redraw happen only on a real size change.
                if (base.Size != value)
                {
                    RaisePropertyChangingEvent("Size", false);
                    base.Size = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Size", false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the opacity value for the element.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Opacity")]
        [CycadElement()
]
        public new float Opacity
        {
            get { return base.Opacity; }
            set
            {
                // Opacity is a float compared with !=, so any non-identical value counts as a
                // change and triggers the events and a redraw.
                if (base.Opacity != value)
                {
                    RaisePropertyChangingEvent("Opacity", false);
                    base.Opacity = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Opacity", false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the point that is actually connected to the element location.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Pinpoint")]
        [CycadElement()
]
        public new ElementPinPoint PinPoint
        {
            get
            {
                return base.PinPoint;
            }
            set
            {
                if (base.PinPoint != value)
                {
                    // The event name used here is "Pinpoint", not the property name "PinPoint", so
                    // listeners that filter by name must match this spelling.
                    RaisePropertyChangingEvent("Pinpoint", false);
                    base.PinPoint = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Pinpoint", false);
                }
            }
        }

        /// <inherit />
        [System.ComponentModel.Browsable(false)]
        public override string FriendlyTypeName
        {
            // Both FriendlyTypeName and Description return fixed strings, whatever the element's
            // state.
            get { return "StreamFlag NextPage"; }
        }

        /// <inherit />
        [System.ComponentModel.Browsable(false)]
        public override string Description
        {
            get { return "StreamFlag PageNext"; }
        }

        #endregion Element Properties
        #region Properties

        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Gets or sets the StreamFlag Tag value.")]
        [CycadElement()
]
        [System.ComponentModel.Editor(typeof(MultilineTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string StreamFlagTag
        {
            get
            {
                return streamFlagTag;
            }
            set
            {
                // Unlike the appearance setters, the changed event is raised before Invalidate
                // here, and the redraw then shows the new tag under the pile.
                if (streamFlagTag != value)
                {
                    RaisePropertyChangingEvent("StreamFlagTag", false);
                    streamFlagTag = value;
                    RaisePropertyChangedEvent("StreamFlagTag", false);
                    Invalidate();
                }
            }
        }

        [System.ComponentModel.Category("Properties")]
        [CycadElement()
]
        public eFlipped Direction
        {
            get
            {
                return flipped;
            }
            set
            {
                if (flipped != value)
                {
                    // PositionConnectionPoints runs before Invalidate, so the point is placed
                    // before the redraw. As written, it puts the input on the south side for any
                    // direction value.
                    RaisePropertyChangingEvent("Direction");
                    flipped = value;
                    PositionConnectionPoints();
                    Invalidate();
                    RaisePropertyChangedEvent("Direction");
                }
            }
        }

        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Enter a description for the stream flag.")]
        [CycadElement()
]
        [System.ComponentModel.Editor(typeof(MultilineTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string StreamFlagDescription
        {
            get
            {
                return streamFlagDescription;
            }
            set
            {
                // An empty or single-space value here turns off the description block in DrawText
                // on the next redraw.
                if (streamFlagDescription != value)
                {
                    RaisePropertyChangingEvent("StreamFlagDescription", false);
                    streamFlagDescription = value;
                    RaisePropertyChangedEvent("StreamFlagDescription", false);
                    Invalidate();
                }
            }
        }

        [System.ComponentModel.Category("Stream Continuation Flag Properties")]
        [System.ComponentModel.Description("Show whether a flag is connected to another stream flag..")]
        [System.ComponentModel.ReadOnly(true)]
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                // Only the field changes; no property events are raised and no redraw is
                // requested.
                if (isConnected != value)
                {
                    isConnected = value;

                }
            }
        }

        [System.ComponentModel.Category("Stream Flag Properties")]
        [System.ComponentModel.Description("The stream that is connected to this Flag.")]
        [System.ComponentModel.ReadOnly(true)]
        [CycadElement()
]
        public int ConnectedStream
        {
            get
            {
                return connectedStream;
            }
            set
            {
                if (connectedStream != value)
                {
                    // The value is read-only in the property grid, but code can still set it, and
                    // doing so raises events when the value differs.
                    RaisePropertyChangingEvent("ConnectedStream", true);
                    connectedStream = value;
                    RaisePropertyChangedEvent("ConnectedStream", true);
                }
            }
        }

        [System.ComponentModel.Category("Stream Continuation Flag Properties")]
        [System.ComponentModel.Description("ID of this Flag.")]
        [System.ComponentModel.ReadOnly(true)]
        [CycadElement()
]
        public int StreamFlagFeedID
        {
            get
            {
                return streamFlagFeedID;
            }
            set
            {
                if (streamFlagFeedID != value)
                {
                    // The event name "StockpileProductID" differs from the property name, so
                    // listeners keyed by name must use that string.
                    RaisePropertyChangingEvent("StockpileProductID", true);
                    streamFlagFeedID = value;
                    RaisePropertyChangedEvent("StockpileProductID", true);
                }
            }
        }

        [System.ComponentModel.Category("Stream Continuation Flag Properties")]
        [System.ComponentModel.Description("Gets or sets the ProcessStream to which this Flag is linked.")]
        [System.ComponentModel.ReadOnly(true)]
        [CycadElement()
]
        public int LinkedProcessStream
        {
            get
            {
                return linkedProcessStream;
            }
            set
            {
                if (linkedProcessStream != value)
                {
                    // This uses the RaisePropertyChangingEvent overload without the bool argument,
                    // unlike most other setters here.
                    RaisePropertyChangingEvent("LinkedProcessStream");
                    linkedProcessStream = value;
                    RaisePropertyChangedEvent("LinkedProcessStream");
                }
            }
        }

        #endregion Properties

        #region Overrides

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // If the size has arrived in pixel units, it is replaced with 1.5 m by 0.6 m (half the
            // constructor's default) and the element's unit type is switched to meters, so the
            // shape keeps metric geometry.
            if (base.Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                base.Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(0.6, MeasurementUnitType.Meter));
                UnitType = MeasurementUnitType.Meter;
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            //Set the connection points
            if (ConnectionPoints.Count == 0)
            {
                // The input point is added only when the collection is empty, so adding the
                // element to a diagram again, or loading one that already has points, does not
                // create duplicates.
                ConnectionPoints.Add(input1);
            }
            // This runs on every add, so the input is placed on the south side even when it was
            // already in the collection.
            PositionConnectionPoints();

        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // For example, with the default 3 m width, dent is 0.15 m.
            dent = 0.05 * BoundingRectangle.Width;
            Point2D startPoint = new Point2D();
            startPoint.Y = BoundingRectangle.Top;
            startPoint.X = BoundingRectangle.Left;
            Point2D currentPoint = new Point2D();
            Point2D nextPoint = new Point2D();


            IxdaLio.DrariRix.Geometry2D.Polyspline squiggle = new IxdaLio.DrariRix.Geometry2D.Polyspline();
            // The first vertex is the apex, at the top edge and half the width from the left edge.
            currentPoint.X = startPoint.X + BoundingRectangle.Width / 2;
            currentPoint.Y = startPoint.Y;

            // The second vertex is the bottom right, inset by dent. With a 3 m by 1.2 m box this
            // is left + 1.5 + 1.5 - 0.15 = left + 2.85 m, at top + 1.2 m.
            nextPoint.X = currentPoint.X + BoundingRectangle.Width / 2 - dent;
            nextPoint.Y = currentPoint.Y + BoundingRectangle.Height;
            Line line = new Line(currentPoint, nextPoint);
            squiggle.AddToTail(line);
            currentPoint = nextPoint;

            // The third vertex is the bottom left at left + dent (left + 0.15 m in the example),
            // at the same height as the previous vertex.
            nextPoint.X = startPoint.X + dent;
            nextPoint.Y = currentPoint.Y;
            line = new Line(currentPoint, nextPoint);
            squiggle.AddToTail(line);
            currentPoint = nextPoint;

            // The last segment goes back to the apex, and CloseFigure closes the three-line
            // triangle so it can be filled.
            nextPoint.X = startPoint.X + BoundingRectangle.Width / 2;
            nextPoint.Y = startPoint.Y;
            line = new Line(currentPoint, nextPoint);
            squiggle.AddToTail(line);
            squiggle.CloseFigure();


            //draw line at the bottom of the pile
            currentPoint.X = startPoint.X;
            // The base line runs the full width along the bottom edge, so it sticks out past the
            // inset corners of the triangle by dent on each side.
            currentPoint.Y = startPoint.Y + BoundingRectangle.Height;
            nextPoint.X = startPoint.X + BoundingRectangle.Width;
            nextPoint.Y = startPoint.Y + BoundingRectangle.Height;

            line = new Line(currentPoint, nextPoint);

            // The triangle is filled and outlined with a fresh default style with flat end caps.
            // The element's own Style is set back before the temporary style is disposed, so later
            // drawing does not use a disposed style.
            using (Style heapLeachCellStyle = new Style())
            {
                heapLeachCellStyle.OutlineProperties.EndCap = LineCap.Flat;
                engine.Graphics.SetStyle(heapLeachCellStyle);
                Rendering.FillGeometryPrimitive(engine, squiggle);
                Rendering.DrawGeometryPrimitive(engine, squiggle);
                engine.Graphics.SetStyle(Style);
            }
            // The base line is drawn separately at 1.25 mm weight, thicker than the 0.5 mm outline
            // set in the constructor, and the element style is restored afterwards.
            using (Style heapLeachCellStyle = new Style())
            {
                heapLeachCellStyle.OutlineProperties.EndCap = LineCap.Flat;
                heapLeachCellStyle.OutlineProperties.Weight =
                    new LineWeight(new MeasurementUnit(1.25, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(heapLeachCellStyle);
                Rendering.DrawGeometryPrimitive(engine, line);
                engine.Graphics.SetStyle(Style);
            }

            //Draw the tag text
            string processStreamText = string.Format("{0}", streamFlagTag);
            // The measured size is converted to meters, and its millimeter values are used below
            // to build the text box.
            Size2D size = Rendering.MeasureString(engine, processStreamText);
            size.SetUnitType(MeasurementUnitType.Meter);
            Point2D point = new Point2D();

            point.Y = BoundingRectangle.Bottom;
            point.X = BoundingRectangle.Center.X;
            // The tag box is centred on the bottom-centre point and pushed down by 20% of the text
            // height. For example, text 20 mm wide and 5 mm high gives x = centre - 10 mm and y =
            // bottom + 1 mm.
            Rectangle2D rectangle2D = new Rectangle2D(GetInvertedPoint(point).X.Millimeter - size.Width.Millimeter / 2, GetInvertedPoint(point).Y.Millimeter + size.Height.Millimeter * 0.2, size.Width.Millimeter, size.Height.Millimeter, (MeasurementUnitType.Millimeter));

            ParagraphText pText = new ParagraphText(processStreamText, rectangle2D);
            pText.RenderFill(engine.Graphics);
        }

        protected override void DrawText(IRenderEngine engine)
        {
            base.DrawText(engine);
            // The description is drawn only for a non-null value that is neither empty nor a
            // single space; other whitespace still gets drawn.
            if (streamFlagDescription != null && streamFlagDescription != "" && streamFlagDescription != " ")
            {

                using (Style textStyle = new Style())
                {
                    textStyle.TextProperties.VerticalAlignment = VerticalAlignment.Top;
                    textStyle.TextProperties.HorizontalAlignment = StringAlignment.Near;
                    // A new Font is built from the name, size and style of the element's font and
                    // disposed after drawing, while the temporary style sets top and near
                    // alignment.
                    using (Font font = new Font(Style.TextProperties.Font.Name, Style.TextProperties.Font.Size, Style.TextProperties.Font.Style))
                    {
                        textStyle.TextProperties.Font = font;
                        engine.Graphics.SetStyle(textStyle);
                        Point2D point = new Point2D();

                        point.Y = BoundingRectangle.Bottom;
                        point.X = BoundingRectangle.Right;
                        string text = "";

                        text = string.Format("{0}", streamFlagDescription);

                        Size2D size = Rendering.MeasureString(engine, text);
                        size.SetUnitType(MeasurementUnitType.Meter);
                        // The box starts to the right of the bottom-right corner, offset by 20% of
                        // the text width, and reaches one text height up. For example, text 30 mm
                        // wide and 6 mm high starts at right + 6 mm and y = bottom - 6 mm.
                        Rectangle2D rectangle2D = new Rectangle2D(GetInvertedPoint(point).X.Millimeter + size.Width.Millimeter * 0.2, GetInvertedPoint(point).Y.Millimeter - size.Height.Millimeter, size.Width.Millimeter, size.Height.Millimeter, (MeasurementUnitType.Millimeter));
                        Rendering.DrawString(engine, text, rectangle2D);
                    }
                }
            }
        }

        void PositionConnectionPoints()
        {

            // The same position is set for any Direction value, so flipping the element does not
            // move the input point.
            input1.PositionType = ElementPointPositionType.South;
        }

        #endregion Overrides

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // The base clones first; if the copy is not a StockpileProduct, nothing more is done.
            // Only the tag and description are assigned here, through the copy's setters, so
            // change events fire on the copy.
            if (!(shallowCopy is StockpileProduct))
                return;
            (shallowCopy as StockpileProduct).StreamFlagTag = streamFlagTag;
            (shallowCopy as StockpileProduct).StreamFlagDescription = streamFlagDescription;

        }


        #region UIActivation
        /// <inherited />
        public override bool CanEditText()
        {
            // In-place text editing is turned off; the shown text comes only from the tag and
            // description properties.
            return false;
        }
        #endregion UIActivation

        #region DockingEvents

        protected override void OnConnectedToPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
        {
            // Both docking handlers only pass the call to the base, and they do not update
            // IsConnected or ConnectedStream.
            base.OnConnectedToPlugPoint(connectionPoint, plugPoint);

        }

        protected override void OnDisconnectedFromPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
        {
            base.OnDisconnectedFromPlugPoint(connectionPoint, plugPoint);

        }
        #endregion DockingEvents
    }


}
