/*
 * Models a solvent-extraction mixer-settler as a diagram element that owns an AgitatorBlade child
 * and draws it inside its own box. The agitator field is shared state: the two agitator properties
 * forward to it, serialization writes and reads it after the version marker, cloning gives each
 * copy its own clone, and every standard render resizes, moves and rotates it. When added to a
 * diagram, the element drops its "Outlet" point, lays out the remaining connection points with
 * product labels, and puts its tag at middle right.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    #region MixerSettlerBlock

    [CustomElementType("MixerSettlerBlock", "Sam Carter", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class MixerSettlerBlock : SolventExtractionBase, IMixerSettler
    {
        #region Variables

        /// <summary>
        /// DeserializeObjectInfo and CloneInternals replace this instance outright, so a reference
        /// taken earlier can end up pointing at an agitator that is no longer drawn.
        /// </summary>
        public AgitatorBlade agitator = new AgitatorBlade();

        #endregion

        #region Properties

        #region Equipment

        [CycadElement]
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        public EquipmentTagAndPositionNew AgitatorTagAndPosition
        {
            get
            {
                return agitator.EquipmentTagAndPosition;
            }
            set
            {
                // Events and the redraw fire only on a real change; the changing event comes
                // before the assignment, and the changed event comes after Invalidate.
                if (agitator.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    agitator.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        public AgitatorBlade Agitator
        {
            get
            {
                return agitator;
            }
        }

        [CycadElement]
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        public eAgitatorType AgitatorType
        {
            get
            {
                return agitator.AgitationEquipment;
            }
            set
            {
                // This follows the same change-guarded pattern as AgitatorTagAndPosition,
                // forwarding to the agitator's AgitationEquipment.
                if (agitator.AgitationEquipment != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    agitator.AgitationEquipment = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        #endregion

        #endregion

        #region Constructors and Deserializers

        public MixerSettlerBlock()
        {
            // The default size is 2.6 cm by 1 cm. The divider line, the agitator size and the
            // connection point offsets are all derived from the bounding rectangle, so they follow
            // any resize.
            Size = new Size2D(new MeasurementUnit(2.6, MeasurementUnitType.Centimeter),
                              new MeasurementUnit(1, MeasurementUnitType.Centimeter));

            
            // Only this constructor sets the routing; the archive constructor does not, so a
            // loaded element uses whatever agitator object is read from the archive.
            agitator.Behavior.ConnectorRouting = ConnectorRouting.All;
        }

        [Description("Constructor.")]
        protected MixerSettlerBlock(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Never forget to serialize the base class object info first.
            base.SerializeObjectInfo(archive);

            // Write a version number for this class
            archive.WriteVersion(2, 0, 0, 12);
            // The agitator is written after the version marker, and DeserializeObjectInfo reads it
            // back in the same order.
            archive.WriteObject(agitator);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Never forget to deserialize the base class object info first.
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 12);
            // If the object read is not an AgitatorBlade, the as cast leaves agitator null.
            agitator = archive.ReadObject() as AgitatorBlade;
        }

        /// <summary>
        /// Creates a deep copy (clone) of the object
        /// </summary>
        /// <param name="shallowCopy">The shallow copy.</param>
        /// <param name="resetNontransferableData">if set to <c>true</c> [reset nontransferable data].</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // A copy of another type gets only the base data. A MixerSettlerBlock copy gets its
            // own agitator clone, so the two elements never share one blade.
            if (!(shallowCopy is MixerSettlerBlock))
            {
                return;
            }

            (shallowCopy as MixerSettlerBlock).agitator = ((AgitatorBlade)(agitator.Clone()));
        }

        #endregion

        #region FriendlyMappingName, Description

        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get
            {
                return "MixerSettlerBlock";
            }
        }

        [Browsable(false)]
        public override string Description
        {
            get
            {
                return ("MixerSettlerBlock");
            }
        }

        #endregion

        #region Overrides

        protected override void DrawShape(IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
                DrawAgitator(engine);
            }

            base.DrawShape(engine);
        }

        private void DrawAgitator(IRenderEngine engine)
        {
            double dx = 1;
            double dy = 1;

            // Raw values are taken as centimetres. At the default 2.6 by 1 size, dx = 2.6 × 0.75 /
            // 4 = 0.4875 and dy = 1 × 0.75 / 2 = 0.375.
            dx = (BoundingRectangle.Width.Value * 0.75) / 4;
            dy = (BoundingRectangle.Height.Value * 0.75) / 2;

            agitator.Size = new Size2D(new MeasurementUnit(dx, MeasurementUnitType.Centimeter), new MeasurementUnit(dy, MeasurementUnitType.Centimeter));

            Point2D location = new Point2D();
            location = Location;

            // Get the offsetauto
            Point2D offset = new Point2D(); 
            int orientation;

            // A negative first matrix element means the x scale is mirrored. The orientation sign
            // then flips the horizontal offset so the agitator follows the mirror. The matrix is
            // disposed at the end of the using block.
            using (Matrix myMatrix = GetTransformMatrix(engine.Graphics.UnitType))
            {
                if (myMatrix.Elements[0] < 0.0f) //x scale
                {
                    orientation = -1;
                }
                else
                {
                    orientation = 1;
                }
            }

            // Worked case: at 0 degrees, unmirrored, width 2.6 cm, X = -1 × 2.6 × 3/8 × cos 0 =
            // -0.975 and Y = 1 × height × sin 0 = 0, so the agitator sits 0.975 cm along negative
            // X from Location.
            offset.X = (-orientation) * ((BoundingRectangle.Right - BoundingRectangle.Left) * 3 / 8) * Math.Cos(Angle.Radian);
            offset.Y = orientation * (BoundingRectangle.Height) * Math.Sin(-Angle.Radian);

            // As a INFO block with regards to Geometry2D.Location :
            // If this mixer settler element is rotated to its left (eg. 90 degrees) and its agitator is
            // rightside up, its position will not be calculated correctly with regards to it's base,
            // because the two elements will be rotated differently.  For a correct position calculation,
            // the solution is to always make surethis mixer settler element is aligned at 0 degrees
            // BEFORE rotating it's agitator, as rotation is inherited.  Once it's agitator is rotated, then
            // the agitator can always be rotated back to vertical by some offset without affecting its position
            // in the element.  (12 Oct 2007, Flotation v.7 Rev. 2.2.2)
            location.Offset(offset);
            agitator.Location = location;
            Angle angle;
            angle = new Angle(Angle.Degree + 90, AngleUnitType.Degree);
            // Rotate takes a change in angle, so subtracting the current angle leaves the agitator
            // at the element's angle plus 90 degrees on every render. For example, with the
            // element at 30 degrees and the agitator already at 120, the change is 0.
            agitator.Rotate(angle - agitator.Angle);

            // A temporary copy of the element style with a 0.45 pt outline is used for the
            // agitator and its tag text. The element's own Style is set back afterwards so the
            // base drawing uses it.
            using (IxdaLio.DrariRix.Style myStyle = new IxdaLio.DrariRix.Style())
            {
                // Render agitator
                Style.CopyValue(myStyle);
                myStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Point));
                engine.Graphics.SetStyle(myStyle);
                agitator.Render(engine);
                agitator.DrawTagText(engine);
                engine.Graphics.SetStyle(Style);
            }
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit vertLine;

            // The divider is placed a quarter of the width in from the left edge, which is 0.65 cm
            // at the default 2.6 cm width.
            vertLine = BoundingRectangle.Width / 4.0;

            Rendering.FillGeometryPrimitive(engine, BoundingRectangle);
            Rendering.DrawGeometryPrimitive(engine, BoundingRectangle);

            Point2D TopPt;
            TopPt = new Point2D();
            Point2D BottomPt;
            BottomPt = new Point2D();

            // This is a fresh style with only the outline weight set, used just for the divider
            // line.
            using (IxdaLio.DrariRix.Style myStyle = new IxdaLio.DrariRix.Style())
            {
                MeasurementUnit lineWeight = new MeasurementUnit(0.5, MeasurementUnitType.Point);

                myStyle.OutlineProperties.Weight = new LineWeight(lineWeight);
                engine.Graphics.SetStyle(myStyle);

                TopPt.Y = BoundingRectangle.Top;
                TopPt.X = BoundingRectangle.Left + vertLine;
                BottomPt.Y = BoundingRectangle.Bottom;
                BottomPt.X = BoundingRectangle.Left + vertLine;

                Rendering.DrawLine(engine, TopPt, BottomPt);
            }
        }

        #endregion

        protected override void OnAddToDiagram(Document document)
        {
            // The base setup runs first, then the Outlet point is removed before the remaining
            // points are positioned and coloured.
            base.OnAddToDiagram(document);
            RemoveConnectionPointName("Outlet");
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // patches everything up every time we add it to the project
            // well it does for the base class.  Function should be virtual!
            // doent work too well when dropped into the diagram... we need to do this
            // manually.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "SX Mixer Settler";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "SX Mixer Settler";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "SXM";
            }
        }

        /// <summary>
        /// Each connection point gets an anchor PositionType plus an offset scaled from the
        /// bounding box. Points absent from the collection are skipped, and pt is reassigned before
        /// every use, so no value carries over from one point to the next.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            Point2D pt;

            pt = new Point2D();

            MeasurementUnit dx, dy;

            dx = BoundingRectangle.Width;
            dy = BoundingRectangle.Height;

            // set all positions to zeros, before point positions being set.
            pt.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
            pt.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter);


            if (input1 != null)
            {
                pt.X = dx * 0;
                // input1 uses Free positioning with an offset of a quarter of the height, which is
                // 0.25 cm at the default 1 cm height.
                pt.Y = dy / 4;
                input1.PositionType = ElementPointPositionType.Free;
                input1.Offset = new Point2DExtended(pt);
            }

            if (input2 != null)
            {
                pt.X = dx * 0;
                // input2 is anchored BottomLeft with an offset of a quarter of the height in
                // negative Y.
                pt.Y = -dy / 4;
                input2.PositionType = ElementPointPositionType.BottomLeft;
                input2.Offset = new Point2DExtended(pt);
            }

            if (ConnectionPoints.Contains("Outlet"))
            {
                // Outlet gets only a product label here and no position.
                ConnectionPoints["Outlet"].Product = "Evaporation";
            }

            if (ConnectionPoints.Contains("Aqueous Out"))
            {
                pt.X = dx * 0;
                pt.Y = -dy / 4;
                // Aqueous Out mirrors input2 on the other side: a BottomRight anchor with an
                // offset of a quarter of the height in negative Y.
                ConnectionPoints["Aqueous Out"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Aqueous Out"].PositionType = ElementPointPositionType.BottomRight;
                ConnectionPoints["Aqueous Out"].Product = "SX Aqueous Product";
            }

            if (ConnectionPoints.Contains("Organic Out"))
            {
                pt.X = dx * 0;
                pt.Y = dy / 4;
                // Organic Out is anchored TopRight with an offset of a quarter of the height in
                // positive Y.
                ConnectionPoints["Organic Out"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Organic Out"].PositionType = ElementPointPositionType.TopRight;
                ConnectionPoints["Organic Out"].Product = "SX Organic Product";
            }

            if (ConnectionPoints.Contains("Vent"))
            {
                pt.X = dx * 0;
                // The expression dy / 4 * 0 is zero, so Vent sits exactly on the Right anchor.
                pt.Y = dy / 4 * 0;
                ConnectionPoints["Vent"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Right;
                ConnectionPoints["Vent"].Product = "SX Vent";
            }
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Adds nothing beyond the base class XML output.
            base.XmlProcessUnit(node, doc);
        }
    }

    #endregion
}
