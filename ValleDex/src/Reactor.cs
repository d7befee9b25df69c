/*
 * Defines flowsheet diagram elements: a reactor base that holds heat-transfer and energy-loss
 * data, and three concrete elements (a reactor, a storage silo and a storage hopper). Each
 * concrete element sets a default size in its constructor and draws its own symbol from the
 * bounding rectangle when the standard drawing selection is active, before the base drawing runs.
 * When added to a diagram, each one places its named connection points. Serialization always calls
 * the base first and then writes or reads a version marker and any fields in a fixed order, so the
 * write and read sequences of each class must stay matched. The reactor base also writes its
 * heat-transfer settings into an XML parameter list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using System.Xml;

namespace ValleDex
{
    /// <summary>
    /// Base for reactor elements; adds energy-balance data (an equipment kind, a heat-transfer
    /// object and an energy-loss object) to the process-unit base, and these are saved and loaded
    /// with the element.
    /// </summary>
    [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    public class ReactorBase : PFDLibProcessUnitBase, IProcessUnitResultsExtended
    {
        #region Attributes

        /// <summary>
        /// Defaults to Reactor; it is refreshed from the heat-transfer object whenever the
        /// HeatTransfer property is read, and it is written to archives as an int.
        /// </summary>
        eHeatTransferEquipment heatTransferEquipment = eHeatTransferEquipment.Reactor;
        private HeatTransfer heatTransfer = new HeatTransfer();
        /// <summary>
        /// Only serialization reads and writes this object here; it is stored between the equipment
        /// kind and the heat-transfer object.
        /// </summary>
        private EnergyLoss heatloss = new EnergyLoss();

        #endregion

        #region Constructors
        public ReactorBase()
        {
            // Default size of 2.5 by 2.5 inches; a derived constructor runs after this one and can
            // replace it, as Reactor does with 2 by 1 inches.
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D
            (
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.5, MeasurementUnitType.Inch),
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.5, MeasurementUnitType.Inch)
            );
        }

        #region Serialization

        /// <summary>
        /// Field initializers still run for this constructor, so heatloss and heatTransfer start as
        /// new objects until DeserializeObjectInfo replaces them.
        /// </summary>
        [Description("Constructor.")]
        protected ReactorBase(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data goes first because DeserializeObjectInfo reads the base part before
            // this class's version marker and fields.
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 9);
            // The enum is stored as an int; the reader reads an Int32 and narrows it back through
            // Int16.
            archive.Write((int)this.heatTransferEquipment);
            archive.WriteObject(this.heatloss);
            archive.WriteObject(this.heatTransfer);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            if (archive.ReadVersion(2, 0, 0, 9) > DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                this.heatTransferEquipment = (eHeatTransferEquipment)(Int16)archive.ReadInt32();
                // The objects are read in the same order they were written; if a stored object is
                // not of the expected type, the as cast yields null.
                this.heatloss = archive.ReadObject() as EnergyLoss;
                this.heatTransfer = archive.ReadObject() as HeatTransfer;
            }
        }

        #endregion


        /// <summary>
        /// Only the base clone logic runs; no energy-balance field is handled here.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        /// <summary>
        /// Exposes the heat-transfer settings in the EnergyBalance category of the property grid.
        /// </summary>
        [Category("EnergyBalance"), CycadElement]
        [Description("Set the information required in order to calculate the heat transfer to the equipment.")]
        public HeatTransfer HeatTransfer
        {
            get
            {

                // Each read copies the equipment kind from the heat-transfer object into the field
                // (so a later save stores the current kind) and then invalidates the element.
                this.heatTransferEquipment = this.heatTransfer.HeatTransferEquipment;
                Invalidate();
                return this.heatTransfer;
            }
            set
            {
                // Assigning the same value does nothing; otherwise the changing and changed
                // notifications bracket the swap, and the element is redrawn.
                if (this.heatTransfer != value)
                {

                    RaisePropertyChangingEvent("HeatTransfer");
                    this.heatTransfer = value;
                    Invalidate();
                    RaisePropertyChangedEvent("HeatTransfer");
                }
            }


        }

        #region Methods

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        /// <summary>
        /// Writes the base process-unit XML first, then hands the current heat-transfer settings to
        /// HeatTransfer.XmlHeatTransfer together with the EnergyBalanceList element.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            var cx = new CycadXml();

            // The node must have a ParameterList child; SelectSingleNode returns null when no
            // match exists, and the next call would then fail.
            var pl = node.SelectSingleNode("ParameterList");
    
            var equp = pl.SelectSingleNode("EnergyBalanceList");
            HeatTransfer h = new HeatTransfer();
            h.XmlHeatTransfer(this.heatTransfer, (XmlElement)equp);
        }
        #endregion

    }

    /// <summary>
    /// Steady-state reactor element, drawn as a horizontal capsule with rounded ends.
    /// </summary>
    [CustomElementType("Reactor", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class Reactor : ReactorBase
    {      
        #region Constructors

        public Reactor()
        {
            // A 2 by 1 inch element replaces the 2.5 by 2.5 inch default set by ReactorBase.
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D
            (
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.0, MeasurementUnitType.Inch),
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.0, MeasurementUnitType.Inch)
            );
        }

        #region Serialization

        [Description("Constructor.")]
        protected Reactor(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // This marker comes after everything ReactorBase writes and carries no fields of its
            // own.
            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // The marker is read and discarded to keep the stream aligned; parent links are
            // assigned only after all data is loaded.
            archive.ReadVersion(2, 0, 0, 8);
            AssignPaternity();
        }

        /// <summary>
        /// Declared without override, so it hides the base method and simply forwards to it.
        /// </summary>
        public void AssignPaternity()
        {
            base.AssignPaternity();
        }


        #endregion




        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion
        #region Methods

        /// <summary>
        /// The symbol is drawn first so that anything the base draws appears on top of it; other
        /// drawing selections get only the base drawing.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {

                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds a closed outline: a top and a bottom edge inset by one sixth of the width at each
        /// end, with arcs in the end strips. Example: a 2 inch width gives r/6 of about 0.333 inch,
        /// so the top edge runs from Left+0.333 to Right-0.333.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            //oval side 1/6 width
            MeasurementUnit r = new MeasurementUnit();
            r = base.BoundingRectangle.Right - base.BoundingRectangle.Left;

            Point2D pt1 = new Point2D();
            pt1.Y = base.BoundingRectangle.Top;
            pt1.X = base.BoundingRectangle.Left + r / 6;

            Point2D pt2 = new Point2D();
            pt2.Y = base.BoundingRectangle.Top;
            pt2.X = base.BoundingRectangle.Right - r / 6;

            Point2D pt3 = new Point2D();
            pt3.Y = base.BoundingRectangle.Bottom;
            pt3.X = base.BoundingRectangle.Left + r / 6;

            Point2D pt4 = new Point2D();
            pt4.Y = base.BoundingRectangle.Bottom;
            pt4.X = base.BoundingRectangle.Right - r / 6;

            // aRec covers the left strip (Left to Left+r/6) and bRec covers the right strip
            // (Right-r/6 to Right); both span the full height, Bottom minus Top.
            IxdaLio.DrariRix.Geometry2D.Rectangle2D aRec = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(pt1.X - r / 6, pt1.Y, r / 6, pt3.Y - pt1.Y);
            IxdaLio.DrariRix.Geometry2D.Rectangle2D bRec = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(pt2.X, pt2.Y, r / 6, pt3.Y - pt1.Y);

            Polyspline elementGeometry = new Polyspline();

            Line tailLine = new Line(pt1, pt2);
            Arc aArc = new Arc(bRec, 270, 180);
            Line headBottom = new Line(pt4, pt3);
            Arc bArc = new Arc(aRec, 90, 180);

            // These two vertical lines at the inset points are not part of the filled outline;
            // they are drawn afterwards to mark where the ends meet the body.
            Line j1 = new Line(pt1, pt3);
            Line j2 = new Line(pt4, pt2);

            // Segments are added in travel order (top left to right, right arc, bottom right to
            // left, left arc) so the outline closes into one figure.
            elementGeometry.AddToTail(tailLine);
            elementGeometry.AddToTail(aArc);
            elementGeometry.AddToTail(headBottom);
            elementGeometry.AddToTail(bArc);
            elementGeometry.CloseFigure();

            // The fill is applied before the outline so that the fill does not cover the outline.
            Rendering.FillGeometryPrimitive(engine, elementGeometry);
            Rendering.DrawGeometryPrimitive(engine, elementGeometry);
            Rendering.DrawGeometryPrimitive(engine, j1);
            Rendering.DrawGeometryPrimitive(engine, j2);
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Parent links are set before the connection points are positioned and colored.
            AssignPaternity();
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // The tag label is placed at the middle right of the symbol.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
        }
        #endregion
        #region Properties

        [Browsable(false)]
        public override string FriendlyProcessName { get { return "Reactor"; } }

        [Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Reactor"; } }

        [Browsable(false)]
        public override string EquipmentCode { get { return "RXT"; } }

        /// <summary>
        /// Connection points are positioned only when an Inlet exists; in block mode the base block
        /// layout is used and the method returns early. Otherwise the inlet sits at the left center
        /// and the outlet at the right center, and the outlet is labeled with its product.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (this.ConnectionPoints.Contains("Inlet"))
            {

                if (this.DrawAsBlock == true)
                {

                    base.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                if (this.ConnectionPoints.Contains("Inlet"))
                {

                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.LeftCenter;
                }
                if (this.ConnectionPoints.Contains("Outlet"))
                {

                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.RightCenter;
                    this.ConnectionPoints["Outlet"].Product = "Reactor Product";
                }
            }



        }
        #endregion
    }

    /// <summary>
    /// Storage silo element, drawn as an upright body with an arched top.
    /// </summary>
    [CustomElementType("Silo", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class Silo : StorageBase
    {
        #region Constructors

        public Silo()
        {
            // A tall default size: 1 inch wide by 2 inches high.
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D
            (
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.0, MeasurementUnitType.Inch),
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.0, MeasurementUnitType.Inch)
            );
        }

        #region Serialization

        [Description("Constructor.")]
        protected Silo(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 8);
        }


        #endregion


        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

        }
        #endregion

        #region Methods
        protected override void DrawShape(IRenderEngine engine)
        {
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {

                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// The arch takes the top sixth of the height, and the straight sides run from there to the
        /// bottom. Example: a 2 inch height gives hs of about 0.333 inch, so the sides start 0.333
        /// inch below Top.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit hs = new MeasurementUnit();
            hs = base.BoundingRectangle.Height / 6;

            MeasurementUnit w = new MeasurementUnit();
            w = base.BoundingRectangle.Width;

            MeasurementUnit h = new MeasurementUnit();
            h = base.BoundingRectangle.Height;

            Point2D pt1 = new Point2D();
            pt1.Y = base.BoundingRectangle.Top;
            pt1.X = base.BoundingRectangle.Left;

            Point2D pt2 = new Point2D();
            Point2D pt3 = new Point2D();

            // The arc's rectangle spans the full width and the top hs of the bounding box.
            Arc aArc = new Arc(new Rectangle2D(pt1.X, pt1.Y, base.BoundingRectangle.Width, hs), 180, 180);

            pt2.X = pt1.X + w;
            pt2.Y = pt1.Y + hs;
            pt3.X = pt1.X + w;
            pt3.Y = pt1.Y + h;
            Line rs = new Line(pt2, pt3);

            // pt2 and pt3 are reused: each new segment starts where the previous one ended, so the
            // outline runs right side, bottom, left side.
            pt2.X = pt3.X;
            pt2.Y = pt3.Y;
            pt3.X = pt1.X;
            pt3.Y = pt1.Y + h;
            Line bottom = new Line(pt2, pt3);

            pt2.X = pt3.X;
            pt2.Y = pt3.Y;
            pt3.X = pt1.X;
            pt3.Y = pt1.Y + hs;
            Line ls = new Line(pt2, pt3);

            Polyspline elementGeometry = new Polyspline();

            elementGeometry.AddToTail(aArc);
            elementGeometry.AddToTail(rs);
            elementGeometry.AddToTail(bottom);
            elementGeometry.AddToTail(ls);
            elementGeometry.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, elementGeometry);
            Rendering.DrawGeometryPrimitive(engine, elementGeometry);

            // A 0.4 mm line is drawn across the full width at half the arch height, and the
            // element's own style is restored before the temporary style is disposed.
            using (Style narrowLine = new Style())
            {
                narrowLine.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(narrowLine);
                pt2.X = pt1.X;
                pt2.Y = pt1.Y + hs / 2;

                pt3.X = pt1.X + w;
                pt3.Y = pt1.Y + hs / 2;

                Rendering.DrawLine(engine, pt2, pt3);
                engine.Graphics.SetStyle(this.Style);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Unlike Reactor, no parent links or tag position are set here.
            PositionConnectionPoints();
            ColorAllConnectionPoints();

        }
        #endregion
        #region Properties

        [Browsable(false)]
        public override string FriendlyProcessName { get { return "Storage Silo"; } }

        [Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Storage Silo"; } }

        [Browsable(false)]
        public override string EquipmentCode { get { return "SIL"; } }

        /// <summary>
        /// Same rules as the reactor, except that the outlet is placed at the bottom left and
        /// labeled as silo discharge.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (this.ConnectionPoints.Contains("Inlet"))
            {

                if (this.DrawAsBlock == true)
                {

                    base.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                if (this.ConnectionPoints.Contains("Inlet"))
                {

                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.LeftCenter;
                }
                if (this.ConnectionPoints.Contains("Outlet"))
                {

                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomLeftEndToEnd;
                    this.ConnectionPoints["Outlet"].Product = "Silo Discharge";
                }
            }



        }
        #endregion
    }

    /// <summary>
    /// Storage hopper element, drawn as a box with a tapered bottom that ends in a point.
    /// </summary>
    [CustomElementType("StorageHopper", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class StorageHopper : StorageBase
    {
        #region Constructors

        public StorageHopper()
        {
            // Default size of 2 by 2.75 inches.
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D
            (
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.0, MeasurementUnitType.Inch),
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.75, MeasurementUnitType.Inch)
            );
        }

        #region Serialization

        [Description("Constructor.")]
        protected StorageHopper(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 8);
        }


        #endregion


        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

        }
        #endregion

        #region Methods
        protected override void DrawShape(IRenderEngine engine)
        {
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {

                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// A closed five-point outline: straight sides down to 65% of the height, then two edges
        /// that meet at the bottom center. Example: a 2.75 inch height gives sides ending 1.7875
        /// inches below Top, and the point sits 1 inch across a 2 inch width, at the full height.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D corner = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);

            MeasurementUnit w = new MeasurementUnit();
            w = base.BoundingRectangle.Width;

            MeasurementUnit h = new MeasurementUnit();
            h = base.BoundingRectangle.Height;

            Point2D pt1 = new Point2D();
            Point2D pt2 = new Point2D();
            Point2D pt3 = new Point2D();
            Point2D pt4 = new Point2D();
            Point2D pt5 = new Point2D();
            pt1.X = corner.X;
            pt1.Y = corner.Y;
            pt2.X = corner.X;
            pt2.Y = corner.Y + h * 0.65;
            pt3.X = corner.X + w * 0.5;
            pt3.Y = corner.Y + h;
            pt4.X = corner.X + w;
            pt4.Y = corner.Y + h * 0.65;
            pt5.X = corner.X + w;
            pt5.Y = corner.Y;

            Line l1 = new Line(pt1, pt2);
            Line l2 = new Line(pt2, pt3);
            Line l3 = new Line(pt3, pt4);
            Line l4 = new Line(pt4, pt5);
            Line l5 = new Line(pt5, pt1);

            Polyspline elementGeometry = new Polyspline();

            elementGeometry.AddToTail(l1);
            elementGeometry.AddToTail(l2);
            elementGeometry.AddToTail(l3);
            elementGeometry.AddToTail(l4);
            elementGeometry.AddToTail(l5);
            elementGeometry.CloseFigure();

            // The fill is applied before the outline so that the fill does not cover the outline.
            Rendering.FillGeometryPrimitive(engine, elementGeometry);
            Rendering.DrawGeometryPrimitive(engine, elementGeometry);
        }

        /// <summary>
        /// Runs the base handling first, then checks the unit of the resulting size.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // Change a size given in metres to imperial units.
            if (this.Size.GetUnitType() == MeasurementUnitType.Meter)
            {

                this.Size.SetUnitType(MeasurementUnitType.Inch);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            PositionConnectionPoints();
            ColorAllConnectionPoints();

        }
        #endregion
        #region Properties
        /// <summary>
        /// Re-declares the inherited tag property with a category and description for the property
        /// grid; reading and writing go through the base property.
        /// </summary>
        [Category("Process Unit"), CycadElement]
        [Description("The equipment number or tag.")]
        public EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // An unchanged value triggers no notifications and no redraw.
                if (base.EquipmentTagAndPosition != value)
                {

                    this.RaisePropertyChangingEvent("EquipmentTagAndPosition", false);

                    base.EquipmentTagAndPosition = value;

                    this.Invalidate();

                    this.RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        [Browsable(false)]
        public override string FriendlyProcessName { get { return "Hopper"; } }

        [Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Hopper"; } }

        [Browsable(false)]
        public override string EquipmentCode { get { return "HPR"; } }

        /// <summary>
        /// Only applies when an Inlet exists and the element is not drawn as a block. Inlets go to
        /// the top left and top center, the outlet to the bottom left with its product label, and
        /// the vent to the top right.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (this.ConnectionPoints.Contains("Inlet"))
            {

                if (this.DrawAsBlock == true)
                {

                    base.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                if (this.ConnectionPoints.Contains("Inlet"))
                {

                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeftEndToEnd;
                }

                if (this.ConnectionPoints.Contains("Inlet2"))
                {

                    this.ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.TopCenter;
                }

                if (this.ConnectionPoints.Contains("Outlet"))
                {

                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomLeftEndToEnd;
                    this.ConnectionPoints["Outlet"].Product = "Hopper Discharge";
                }

                if (this.ConnectionPoints.Contains("Vent"))
                {

                    this.ConnectionPoints["Vent"].PositionType = ElementPointPositionType.TopRightEndToEnd;
                }

                // Outlet2 and GasIn are removed whenever points are positioned, so a hopper keeps
                // neither once it is added to a diagram.
                if (this.ConnectionPoints.Contains("Outlet2"))
                {

                    this.ConnectionPoints.Remove(this.ConnectionPoints["Outlet2"]);
                }

                if (this.ConnectionPoints.Contains("GasIn"))
                {

                    this.ConnectionPoints.Remove(this.ConnectionPoints["GasIn"]);
                }
            }



        }
        #endregion
    }
}
