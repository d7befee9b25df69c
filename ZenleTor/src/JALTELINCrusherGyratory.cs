/*
 * Defines a gyratory crusher element drawn from vector shapes at a default size of 1 by 1.35
 * metres. The constructor and OnAddToDiagram both apply that size. OnAddToDiagram then places the
 * Inlet and Outlet connection points, colours them and puts the equipment tag at bottom centre.
 * DrawShape draws the base element and calls DrawSymbol only when no picture image is set and the
 * element is not drawn as a block. DrawSymbol derives every shape from the bounding rectangle: a
 * circle at the top, a four-segment cone outline, and two stacked base bars drawn with a heavier
 * outline. The closed side setting is an editable property that writes through to the shared
 * design parameters, and serialization adds only a version stamp after the base data.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using IxdaLio.DrariRix;
using CycadDOM = IxdaLio.DrariRix;
using CycadPD = DorvoTec;
using CycadGeo = IxdaLio.DrariRix.Geometry2D;
using CycadMES = IxdaLio.DrariRix.Measurement;
using CycadSer = IxdaLio.Serialization;





namespace ZenleTor
{
    /// <summary>
    /// Vector-drawn gyratory crusher at 1 by 1.35 length units, half the size of
    /// JALTELINCrusherGyratoryImage1. Being internal, it is created directly only within this
    /// assembly.
    /// </summary>
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    internal class JALTELINCrusherGyratory : JALTELINCrusherBase
    {
        #region Custom Parameters

        /// <summary>
        /// This label and FriendlyFullProcessName return the same text, and Browsable(false) keeps
        /// all three overrides out of the property grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Gyratory Crusher";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Gyratory Crusher";
            }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            // Shared with JALTELINCrusherGyratoryImage1, so both kinds report CRG.
            get { return "CRG"; }
        }
        #endregion

        
        #region Constructor
        /// <summary>
        /// The default size of 1 by 1.35 metres is set here and again in OnAddToDiagram, so the two
        /// places must be changed together.
        /// </summary>
        public JALTELINCrusherGyratory()
        {
            this.Size = new CycadGeo.Size2D(new CycadMES.MeasurementUnit(1, CycadMES.MeasurementUnitType.Meter),
            new CycadMES.MeasurementUnit(1.35, CycadMES.MeasurementUnitType.Meter));
        }
        #endregion
        #region Constructor, Serialization / Deserialization
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The archive to read from.</param>
        [Description("Constructor.")]
        protected JALTELINCrusherGyratory(CycadSer.StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive to write to.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(CycadSer.StructuredSerializationArchive archive)
        {
            // Base data is written first and this class's version stamp after it;
            // DeserializeObjectInfo reads in the same order, so the two methods must stay in step.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive to read from.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(CycadSer.StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // The stamp is consumed so the archive stays aligned, but no fields follow it for this
            // class, so every stored stamp gives the same result.
            int version = archive.ReadVersion(2, 0, 0, 8);
            // Runs only after all archived data is in place; OnAddToDiagram makes the same call.
            AssignPaternity();
        }

        #endregion


        #region shallow pointer copy
        /// <summary>
        /// Adds nothing of its own, so a clone carries exactly what the base class copies.
        /// </summary>
        protected override void CloneInternals(CycadDOM.BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Custom property editing
        /// <summary>
        /// Gets or sets the crusher closed side setting.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher closed side setting.")]
        public double CrusherClosedSideSetting
        {
            // The value is not stored on the element itself but in Parameters.DesignParameters, so
            // anything else sharing those parameters sees the same number.
            get { return Parameters.DesignParameters.CrusherClosedSideSetting; }
            set
            {
                // Assigning an equal value is a no-op that raises no events. A real change raises
                // Changing before the store and Changed after it, so listeners see the old value
                // first and then the new one.
                if (Parameters.DesignParameters.CrusherClosedSideSetting != value)
                {
                    RaisePropertyChangingEvent("CrusherClosedSideSetting");//for Undo - Redo 
                    Parameters.DesignParameters.CrusherClosedSideSetting = value;
                    RaisePropertyChangedEvent("CrusherClosedSideSetting");
                }
            }
        }
        #endregion

        #region draw operations

        /// <summary>
        /// Draws the element itself.
        /// </summary>
        /// <param name="engine">The render engine.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The base drawing always comes first, and the vector symbol is painted over it.
            base.DrawShape(engine);
            // The vector symbol is only a fallback. When a picture with an image is set, or when
            // DrawAsBlock is true, only the base drawing appears.
            if (this.ElePicture == null || this.ElePicture.Image == null)
            {
                if (this.DrawAsBlock == false)
                {
                    DrawSymbol(engine);
                }
            }
        }
        private void DrawSymbol(IRenderEngine engine)
        {
            // Outline settings are reset before the style is handed to the engine, so every
            // primitive below starts from the same outline.
            Style.ResetOutlineProperties();
            engine.Graphics.SetStyle(Style);
            // demirror is the top-left corner of the bounding rectangle and serves as the origin
            // for all cone points below.
            CycadGeo.Point2D demirror = new CycadGeo.Point2D(((CycadMES.IMeasurementUnit)(BoundingRectangle.Left)), ((CycadMES.IMeasurementUnit)(BoundingRectangle.Top)));
            CycadGeo.Point2D mylocation = new CycadGeo.Point2D(((CycadMES.IMeasurementUnit)(BoundingRectangle.Right)), ((CycadMES.IMeasurementUnit)(BoundingRectangle.Top)));
            CycadMES.MeasurementUnit width;
            width = new CycadMES.MeasurementUnit();
            width = BoundingRectangle.Width;
            CycadMES.MeasurementUnit height = BoundingRectangle.Height;

            CycadGeo.Point2D sp;
            sp = new CycadGeo.Point2D();
            CycadGeo.Point2D ep;
            ep = new CycadGeo.Point2D();
            CycadGeo.Polyspline outerpoly = new CycadGeo.Polyspline();
            CycadGeo.Line line0 = new CycadGeo.Line();
            // All proportions scale with the bounds. For the default 1 by 1.35 size, supportWidth
            // is 0.5 and supportHeight is 0.084375, so the plinth is half the width and a
            // sixteenth of the height, centred at the bottom.
            CycadMES.MeasurementUnit supportWidth = width * .5;
            CycadMES.MeasurementUnit supportHeight = height  / 16;
            //provide support on bottom
            CycadGeo.Rectangle2D supportSquare = new CycadGeo.Rectangle2D(((CycadMES.IMeasurementUnit)(BoundingRectangle.Center.X - supportWidth / 2)),
                                                                    ((CycadMES.IMeasurementUnit)(BoundingRectangle.Bottom - supportHeight)),
                                                                    ((CycadMES.IMeasurementUnit)supportWidth),
                                                                    ((CycadMES.IMeasurementUnit)supportHeight));
            // The second bar is the full width and sits directly on the plinth, with its left side
            // at Center.X minus half the width. At default size it spans from Bottom − 0.16875 to
            // Bottom − 0.084375.
            CycadMES.MeasurementUnit support1Width = width;
            CycadMES.MeasurementUnit support1Height = height / 16;
            CycadGeo.Rectangle2D support1 = new CycadGeo.Rectangle2D(((CycadMES.IMeasurementUnit)(BoundingRectangle.Center.X - supportWidth)),
            ((CycadMES.IMeasurementUnit)(BoundingRectangle.Bottom - supportHeight - support1Height)),
            ((CycadMES.IMeasurementUnit)support1Width),
           ((CycadMES.IMeasurementUnit)support1Height));


            // A full 0 to 360 degree arc inside a square of side width/2, centred horizontally and
            // touching Top, gives a circle of diameter 0.5 at default size. It is outlined and
            // then filled.
            CycadGeo.Arc arc = new CycadGeo.Arc(
                new CycadGeo.Rectangle2D(((CycadMES.IMeasurementUnit)(BoundingRectangle.Center.X - width/4)),
                                                            ((CycadMES.IMeasurementUnit)(BoundingRectangle.Top)),
                                                            ((CycadMES.IMeasurementUnit)(width/2)),
                                                            ((CycadMES.IMeasurementUnit)(width/2))), 0, 360);
            CycadDOM.Rendering.DrawGeometryPrimitive(engine, arc);
            CycadDOM.Rendering.FillGeometryPrimitive(engine, arc);

            //diagonal cone rims

            CycadMES.MeasurementUnit midwidth;
            midwidth = width * .75;
            CycadMES.MeasurementUnit supportheightvec1 = height  - supportHeight - support1Height;
            CycadMES.MeasurementUnit supportheightvec2 = height  - supportHeight - support1Height - supportWidth / 3;


            // The left cone side runs from a point inset width/8 on the top line of the base bars
            // (Bottom − 2 × H/16) up to the left edge at Top + width/4. At default size that is (L
            // + 0.125, Bottom − 0.16875) to (L, T + 0.25).
            sp.X = demirror.X + width / 8;
            sp.Y = BoundingRectangle.Bottom - supportHeight - support1Height;
            ep.X = demirror.X;
            ep.Y = demirror.Y + supportWidth / 2;
            line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);


            // The rim line crosses the full width at Top + width/8, which is 0.125 below Top at
            // default size.
            sp.X =  demirror.X;
            sp.Y = demirror.Y + supportWidth / 4 ;
            ep.X = demirror.X + width;
            ep.Y = demirror.Y + supportWidth / 4 ;
            line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);


            // This side mirrors the left one, running from the right edge at Top + width/4 down to
            // the point inset width/8 from the right on the base-bar line.
            sp.X =  demirror.X + width;
            sp.Y = demirror.Y + supportWidth / 2;
            ep.X = demirror.X + width - width / 8;;
            ep.Y = BoundingRectangle.Bottom - supportHeight - support1Height;
            line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);


            sp.X =demirror.X + width - width / 8;
            sp.Y = BoundingRectangle.Bottom - supportHeight - support1Height;
            sp.X = demirror.X + width / 8;
            sp.Y = BoundingRectangle.Bottom - supportHeight - support1Height;

             // sp now holds the left inset point, and ep still holds the right inset point from
             // the previous segment. This segment therefore runs along the base-bar line and is
             // 0.75 of the width long.
             line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);

            // The path is closed before it is filled and outlined.
            outerpoly.CloseFigure();

            // Filling before drawing keeps the outline visible on top of the fill.
            CycadDOM.Rendering.FillGeometryPrimitive(engine, outerpoly);;
            CycadDOM.Rendering.DrawGeometryPrimitive(engine, outerpoly);


            // The using block disposes the scratch style after the base bars, so the heavier
            // outline never touches the element's own Style.
            using (CycadDOM.Style tmpStyle = new CycadDOM.Style())
            {
                Style.CopyValue(tmpStyle);
                CycadDOM.LineWeight wdOutlinecharacter = Style.OutlineProperties.Weight;

                // The bars get 1.5 times the element's outline weight in the same unit. For
                // example, a weight of 0.2 becomes 0.3.
                CycadMES.IMeasurementUnit characterunit = new CycadMES.MeasurementUnit(1.5 * wdOutlinecharacter.Weight.Value, wdOutlinecharacter.Weight.UnitType);
                tmpStyle.OutlineProperties.Weight = new CycadDOM.LineWeight(characterunit);
                engine.Graphics.SetStyle(tmpStyle);


                // The plinth and then the full-width bar are each outlined and then filled with
                // the heavier style.
                CycadDOM.Rendering.DrawRectangle(engine, supportSquare);
                CycadDOM.Rendering.FillGeometryPrimitive(engine, supportSquare);

                CycadDOM.Rendering.DrawRectangle(engine, support1);
                CycadDOM.Rendering.FillGeometryPrimitive(engine, support1);

                // The element's Style goes back to the engine before tmpStyle is disposed, so
                // later drawing does not use the scratch style.
                engine.Graphics.SetStyle(Style);
            }
        }

        #endregion

        #region overwritten 
        /// <summary>
        /// Called after the object is added to the diagram, i.e. is a safe point to set the size.
        /// </summary>
        /// <param name="document">The document to which the element is added.</param>
        protected override void OnAddToDiagram(Document document)
        {
            // The base runs first, and the size and connection points set afterwards take effect
            // on top of whatever it assigns.
            base.OnAddToDiagram(document);
            AssignPaternity();
            // The size must be set before PositionConnectionPoints so that the edge positions are
            // taken from the final bounding rectangle.
            Size = new CycadGeo.Size2D(new CycadMES.MeasurementUnit(1, CycadMES.MeasurementUnitType.Meter),
            new CycadMES.MeasurementUnit(1.35, CycadMES.MeasurementUnitType.Meter));

            PositionConnectionPoints();
            ColorAllConnectionPoints();

            // The equipment tag is placed at the bottom centre, below the base bars.
            this.EquipmentTagAndPosition.Position = ValleDex.eEquipmentTagPosition.BottomCenter;
        }
        #endregion

        #region Connection point positioning
        /// <summary>
        /// Position connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Everything depends on an Inlet point existing. Without one, no point is moved,
            // including Outlet.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // In block mode, placement is left entirely to
                // PositionConnectionPointsDrawAsABlock, and the edge placement below is skipped.
                if (DrawAsBlock == true)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                CycadGeo.Point2D offset = new CycadGeo.Point2D();
                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Both components come out as zero (width × 0.0 and Top − Top), so Inlet sits
                    // on the anchor of the left edge with no shift.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = CycadDOM.ElementPointPositionType.LeftEdge;
                    ConnectionPoints["Inlet"].Offset = (CycadGeo.Point2DExtended)(offset);
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    // The same offset object is reused after both components are reassigned.
                    // Outlet also gets a zero offset and sits on the bottom edge.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                    ConnectionPoints["Outlet"].PositionType = CycadDOM.ElementPointPositionType.BottomEdge;
                    ConnectionPoints["Outlet"].Offset = (CycadGeo.Point2DExtended)(offset);
                    // The product label is attached to the outlet each time points are positioned.
                    ConnectionPoints["Outlet"].Product = "Gyratory Crusher Product";
                }
            }
        }
        #endregion
    }
    
}
