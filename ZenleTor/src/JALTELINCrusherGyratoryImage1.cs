using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using CycadDOM = IxdaLio.DrariRix;
using CycadPD = DorvoTec;
using CycadGeo = IxdaLio.DrariRix.Geometry2D;
using CycadMES = IxdaLio.DrariRix.Measurement;
using CycadSer = IxdaLio.Serialization;
using ValleDex;
using ImageProviderClass = DorneNor.ImageProvider.ImageProvider;

namespace ZenleTor
{
    /// <summary>
    /// Picture-based gyratory crusher. Its default size of 2 by 2.7 length units is twice that of
    /// JALTELINCrusherGyratory, with the same height-to-width ratio of 1.35.
    /// </summary>
    [CustomElementType("JALTELIN Crusher Gyratory", "Sam Carter", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINCrusherGyratoryImage1 : JALTELINCrusherBase
    {
        /// <summary>
        /// Holds the provider obtained in the constructor, which is where the picture is loaded.
        /// </summary>
        private ImageProviderClass _imageProvider;

        /// <summary>
        /// Returns the same label as FriendlyFullProcessName and as the vector-drawn crusher.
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
            // Same code as JALTELINCrusherGyratory, so both crusher kinds report CRG.
            get { return "CRG"; }
        }
        #region Constructor
        /// <summary>
        /// The size is set first so that the bounding rectangle used to frame the picture below
        /// already has the 2 by 2.7 metre bounds.
        /// </summary>
        public JALTELINCrusherGyratoryImage1()
        {
            this.Size = new CycadGeo.Size2D(new CycadMES.MeasurementUnit(2, CycadMES.MeasurementUnitType.Meter),
            new CycadMES.MeasurementUnit(2.7, CycadMES.MeasurementUnitType.Meter));
             
            // Full-block drawing is selected right after sizing and before the picture is
            // attached.
            DrawingSelection = eDrawingSelection.FullBlock;

            // The provider comes from GetInstance rather than being constructed here.
            _imageProvider = ImageProviderClass.GetInstance;
            // The image is looked up by its file name through the provider.
            System.Drawing.Image im = _imageProvider.GetImage("JALTELIN_GyratoryCrusher.png");
            
            // The picture is framed by the bounding rectangle as it stands after the size is set;
            // OnAddToDiagram sets the same size again, so the frame and the element agree.
            ElePicture = new CycadGeo.Picture(new CycadGeo.ImageDescriptor(im), BoundingRectangle, 1f);
        }
        #endregion
        #region Constructor, Serialization / Deserialization
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The archive to read from.</param>
        [Description("Constructor.")]
        protected JALTELINCrusherGyratoryImage1(CycadSer.StructuredDeserializationArchive archive)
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
            base.SerializeObjectInfo(archive);
            // This class's stamp follows the base data. Archives carrying this stamp take none of
            // the legacy reads in DeserializeObjectInfo.
            archive.WriteVersion(2, 0, 0, 11);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive to read from.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(CycadSer.StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int version = archive.ReadVersion(2, 0, 0, 11);
            if (version < CycadSer.DottedVersion.BuildVersion(2, 0, 0, 11))
            {
                if (version > CycadSer.DottedVersion.BuildVersion(2, 0, 0, 08))
                {
                    // The three strings are read in a fixed order: eccentric speed type, eccentric
                    // throw, mantle size. The order must match the archive layout, or every later
                    // value is shifted.
                    this.Parameters.DesignParameters.CrusherEccentricSpeedType = archive.ReadString();
                    this.Parameters.DesignParameters.CrusherEccentricThrow = archive.ReadString();
                    this.Parameters.DesignParameters.CrusherMantleSize = archive.ReadString();
                }
                if (version > CycadSer.DottedVersion.BuildVersion(2, 0, 0, 9))
                {
                    this.Parameters.DesignParameters.CrusherOpenSideSetting = archive.ReadString();
                }
            }
            // Runs after all archived data, including any legacy strings, has been assigned;
            // OnAddToDiagram makes the same call.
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

        #region draw operations

        /// <summary>
        /// Draws the element itself.
        /// </summary>
        /// <param name="engine">The render engine.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Adds nothing to the base drawing, so what appears on screen comes entirely from the
            // base class.
            base.DrawShape(engine);
        }
        private void DrawSymbol(IRenderEngine engine)
        {
            CycadGeo.Point2D demirror = new CycadGeo.Point2D(((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Left)), ((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Top)));
            CycadGeo.Point2D mylocation = new CycadGeo.Point2D(((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Right)), ((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Top)));
            CycadMES.MeasurementUnit width;
            width = new CycadMES.MeasurementUnit();
            width = this.BoundingRectangle.Width;
            CycadMES.MeasurementUnit height = this.BoundingRectangle.Height;

            CycadGeo.Point2D sp;
            sp = new CycadGeo.Point2D();
            CycadGeo.Point2D ep;
            ep = new CycadGeo.Point2D();
            CycadGeo.Polyspline outerpoly = new CycadGeo.Polyspline();
            CycadGeo.Line line0 = new CycadGeo.Line();
            CycadMES.MeasurementUnit supportWidth = width * .5;
            CycadMES.MeasurementUnit supportHeight = height / 16;
            //provide support on bottom
            CycadGeo.Rectangle2D supportSquare = new CycadGeo.Rectangle2D(((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Center.X - supportWidth / 2)),
                                                                    ((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Bottom - supportHeight)),
                                                                    ((CycadMES.IMeasurementUnit)supportWidth),
                                                                    ((CycadMES.IMeasurementUnit)supportHeight));
            CycadMES.MeasurementUnit support1Width = width;
            CycadMES.MeasurementUnit support1Height = height / 16;
            CycadGeo.Rectangle2D support1 = new CycadGeo.Rectangle2D(((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Center.X - supportWidth)),
            ((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Bottom - supportHeight - support1Height)),
            ((CycadMES.IMeasurementUnit)support1Width),
           ((CycadMES.IMeasurementUnit)support1Height));


            CycadGeo.Arc arc = new CycadGeo.Arc(
                new CycadGeo.Rectangle2D(((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Center.X - width / 4)),
                                                            ((CycadMES.IMeasurementUnit)(this.BoundingRectangle.Top)),
                                                            ((CycadMES.IMeasurementUnit)(width / 2d)),
                                                            ((CycadMES.IMeasurementUnit)(width / 2d))), 0, 360);
            CycadDOM.Rendering.DrawGeometryPrimitive(engine, arc);
            CycadDOM.Rendering.FillGeometryPrimitive(engine, arc);

            //diagonal cone rims

            CycadMES.MeasurementUnit midwidth;
            midwidth = width * .75;
            CycadMES.MeasurementUnit supportheightvec1 = height - supportHeight - support1Height;
            CycadMES.MeasurementUnit supportheightvec2 = height - supportHeight - support1Height - supportWidth / 3;


            sp.X = demirror.X + width / 8;
            sp.Y = this.BoundingRectangle.Bottom - supportHeight - support1Height;
            ep.X = demirror.X;
            ep.Y = demirror.Y + supportWidth / 2;
            line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);


            sp.X = demirror.X;
            sp.Y = demirror.Y + supportWidth / 4;
            ep.X = demirror.X + width;
            ep.Y = demirror.Y + supportWidth / 4;
            line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);


            sp.X = demirror.X + width;
            sp.Y = demirror.Y + supportWidth / 2;
            ep.X = demirror.X + width - width / 8; ;
            ep.Y = this.BoundingRectangle.Bottom - supportHeight - support1Height;
            line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);


            sp.X = demirror.X + width - width / 8;
            sp.Y = this.BoundingRectangle.Bottom - supportHeight - support1Height;
            sp.X = demirror.X + width / 8;
            sp.Y = this.BoundingRectangle.Bottom - supportHeight - support1Height;

            line0 = new CycadGeo.Line(sp, ep);
            outerpoly.AddToTail(line0);

            CycadDOM.Rendering.FillGeometryPrimitive(engine, outerpoly); ;
            CycadDOM.Rendering.DrawGeometryPrimitive(engine, outerpoly);

            outerpoly.CloseFigure();


            using (CycadDOM.Style tmpStyle = new CycadDOM.Style())
            {
                this.Style.CopyValue(tmpStyle);
                CycadDOM.LineWeight wdOutlinecharacter = this.Style.OutlineProperties.Weight;

                CycadMES.IMeasurementUnit characterunit = new CycadMES.MeasurementUnit(1.5 * wdOutlinecharacter.Weight.Value, wdOutlinecharacter.Weight.UnitType);
                tmpStyle.OutlineProperties.Weight = new CycadDOM.LineWeight(characterunit);
                engine.Graphics.SetStyle(tmpStyle);


                CycadDOM.Rendering.DrawGeometryPrimitive(engine, supportSquare);
                CycadDOM.Rendering.FillGeometryPrimitive(engine, supportSquare);

                CycadDOM.Rendering.DrawGeometryPrimitive(engine, support1);
                CycadDOM.Rendering.FillGeometryPrimitive(engine, support1);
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
            // The 2 by 2.7 size is re-applied before PositionConnectionPoints, so the edge
            // positions come from the final bounds; it must match the constructor's size.
            this.Size = new CycadGeo.Size2D(new CycadMES.MeasurementUnit(2, CycadMES.MeasurementUnitType.Meter),
            new CycadMES.MeasurementUnit(2.7, CycadMES.MeasurementUnitType.Meter));
            
            this.PositionConnectionPoints();
            ColorAllConnectionPoints();
            
            // The equipment tag is placed at bottom centre, as for the vector-drawn crusher.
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
                    // Both components are reassigned to zero before reuse, and Outlet sits on the
                    // anchor of the bottom edge.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                    ConnectionPoints["Outlet"].PositionType = CycadDOM.ElementPointPositionType.BottomEdge;
                    ConnectionPoints["Outlet"].Offset = (CycadGeo.Point2DExtended)(offset);
                    // The product label is set on the outlet each time points are positioned,
                    // matching the vector-drawn crusher.
                    ConnectionPoints["Outlet"].Product = "Gyratory Crusher Product";
                }
            }
        }
        #endregion
    }
}
