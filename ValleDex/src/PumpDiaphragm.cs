/*
 * Defines a diaphragm pump diagram element with a default size of 0.5 m square. In the standard
 * drawing mode it outlines its bounding rectangle and draws one inward-bulging arc at each side
 * before the base class draws. Each arc passes through the two corners of its side and through a
 * point a third of the width inward at mid-height. DrawArcL and DrawArcR both find the circle
 * through those three points and differ only in how they turn its angles into a start and a sweep.
 * Adding the element to a diagram places Inlet and Outlet at the bottom corners, colors them and
 * moves the equipment tag to the middle left.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{

/// <summary>
/// The class for a diaphragm pump process unit.
/// </summary>
[CustomElementType("PumpDiaphragm", "Jordan Ellis", "Steady State")]
[TypeConverter(typeof(CycadElementTypeConverter))]
public class PumpDiaphragm : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer,
    IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
{
    //Constructor.
    public PumpDiaphragm()
    {
        Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter),
            new MeasurementUnit(0.5, MeasurementUnitType.Meter));
    }

    //Deserialization constructor.
    [Description("Constructor.")]
    protected PumpDiaphragm(StructuredDeserializationArchive archive)
        : base(archive)
    {
    }

    #region Serialization/Deserialization/Clone

    #region BaseObject overrides

    /// <summary>Serializes the object info part for the element.</summary>
    /// <param name="archive">An instance of a StructuredSerializationArchive class.</param>
    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
        base.SerializeObjectInfo(archive);
        // The stamp is written after the base data and must equal the one read back in
        // DeserializeObjectInfo.
        archive.WriteVersion(2, 0, 0, 7);
    }

    /// <summary>Deserializes the object info part for the element.</summary>
    /// <param name="archive">An instance of a StructuredDeserializationArchive class.</param>
    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
        base.DeserializeObjectInfo(archive);
        archive.ReadVersion(2, 0, 0, 7);
    }

    /// <summary>Clones the element.</summary>
    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
        base.CloneInternals(shallowCopy, resetNontransferableData);
    }

    #endregion BaseObject overrides

    #endregion

    protected override void DrawShape(IRenderEngine engine)
    {
        // The symbol is drawn only for the standard selection, before base.DrawShape, which runs
        // in every mode.
        if (DrawingSelection == eDrawingSelection.Standard)
        {
            DrawSymbol(engine);
        }

        base.DrawShape(engine);
    }

    private void DrawSymbol(IRenderEngine engine)
    {
        var pointOrigin = new Point2D(new MeasurementUnit(BoundingRectangle.Left),
            new MeasurementUnit(BoundingRectangle.Top));

        var width = new MeasurementUnit();
        width = BoundingRectangle.Width;
        var height = new MeasurementUnit();
        height = BoundingRectangle.Height;

        Rendering.DrawRectangle(engine, BoundingRectangle);

        // Left arc points: the top-left corner, a point width/3 in at mid-height, and the
        // bottom-left corner, which are (0,0), (0.167,0.25) and (0,0.5) from the corner for a 0.5
        // m box.
        Point2D point1 = new Point2D(new MeasurementUnit(BoundingRectangle.Left),
            new MeasurementUnit(BoundingRectangle.Top));
        Point2D point2 = new Point2D(new MeasurementUnit(BoundingRectangle.Left + width / 3),
            new MeasurementUnit(BoundingRectangle.Top + height / 2));
        Point2D point3 = new Point2D(new MeasurementUnit(BoundingRectangle.Left),
            new MeasurementUnit(BoundingRectangle.Bottom));
        DrawArcL(engine, point1, point2, point3);
        // The right arc mirrors the left one about the vertical center line and bulges in from the
        // right edge.
        point1 = new Point2D(new MeasurementUnit(BoundingRectangle.Right),
            new MeasurementUnit(BoundingRectangle.Top));
        point2 = new Point2D(new MeasurementUnit(BoundingRectangle.Right - width / 3),
            new MeasurementUnit(BoundingRectangle.Top + height / 2));
        point3 = new Point2D(new MeasurementUnit(BoundingRectangle.Right),
            new MeasurementUnit(BoundingRectangle.Bottom));
        DrawArcR(engine, point1, point2, point3);
    }

    private void DrawArcL(IRenderEngine engine, Point2D point1, Point2D point2, Point2D point3)
    {
        // The math runs on raw numbers, and the unit is reattached from the bounding rectangle
        // when the enclosing square is built.
        var x1 = point1.X.Value;
        var x2 = point2.X.Value;
        var x3 = point3.X.Value;
        var y1 = point1.Y.Value;
        var y2 = point2.Y.Value;
        var y3 = point3.Y.Value;

        // These are the slopes of the two chords. Equal slopes mean the points are collinear, so
        // no circle passes through them and nothing is drawn. Each chord needs distinct end x
        // values, which the points from DrawSymbol have for any nonzero width.
        var k12 = (y2 - y1) / (x2 - x1);
        var k23 = (y3 - y2) / (x3 - x2);

        if (k12 == k23)
        {
            return;
        }

        // The center is where the perpendicular bisectors of the two chords cross. For the left
        // points above, k12 = 1.5 and k23 = -1.5, giving centerX = -0.625/6 ≈ -0.104 and centerY =
        // 0.125 + 0.1875/1.5 = 0.25, with radius ≈ 0.271.
        var centerX = (k12 * k23 * (y3 - y1) + k12 * (x2 + x3) - k23 * (x1 + x2)) / (2 * (k12 - k23));
        var centerY = (y1 + y2) / 2 - (centerX - (x1 + x2) / 2) / k12;
        var radius = Math.Pow(Math.Pow(x2 - centerX, 2) + Math.Pow(y2 - centerY, 2), 0.5);
        var measurementType = BoundingRectangle.GetUnitType();

        // This square encloses the whole circle, which is the rectangle the Arc constructor takes
        // together with angles in degrees.
        var enveloper = new Rectangle2D(centerX - radius, centerY - radius, radius * 2, radius * 2,
            measurementType);

        //弧度
        var startAngle = Math.Asin((y3 - centerY) / radius);
        // Asin returns angles within ±π/2, the right half of the circle where this arc lies; in
        // the example p3 gives about +1.176 rad and p1 about -1.176 rad.
        var endAngle = Math.Asin((y1 - centerY) / radius);

        // The span is about 134.8 degrees. The arc starts at p3's 67.4° and sweeps by the negated
        // span to p1, passing 0°, the circle point level with the center, which is p2.
        var staArcAngle = (startAngle - endAngle) / 2 / Math.PI * 360;

        var arc = new Arc(enveloper, (float)(startAngle / 2 / Math.PI * 360), -(float)staArcAngle);
        Rendering.DrawGeometryPrimitive(engine, arc);
    }

    private void DrawArcR(IRenderEngine engine, Point2D point1, Point2D point2, Point2D point3)
    {
        var x1 = point1.X.Value;
        var x2 = point2.X.Value;
        var x3 = point3.X.Value;
        var y1 = point1.Y.Value;
        var y2 = point2.Y.Value;
        var y3 = point3.Y.Value;

        var k12 = (y2 - y1) / (x2 - x1);
        var k23 = (y3 - y2) / (x3 - x2);

        if (k12 == k23)
        {
            return;
        }

        var centerX = (k12 * k23 * (y3 - y1) + k12 * (x2 + x3) - k23 * (x1 + x2)) / (2 * (k12 - k23));
        var centerY = (y1 + y2) / 2 - (centerX - (x1 + x2) / 2) / k12;
        var radius = Math.Pow(Math.Pow(x2 - centerX, 2) + Math.Pow(y2 - centerY, 2), 0.5);
        var measurementType = BoundingRectangle.GetUnitType();

        var enveloper = new Rectangle2D(centerX - radius, centerY - radius, radius * 2, radius * 2,
            measurementType);

        //弧度
        var startAngle = Math.PI - Math.Asin((y3 - centerY) / radius);
        // The right arc's points lie on the left half of their circle, so each angle is π minus
        // its Asin, giving about 112.6° for p3 and 247.4° for p1 in the 0.5 m box.
        var endAngle = Math.PI - Math.Asin((y1 - centerY) / radius);
        startAngle = startAngle / 2 / Math.PI * 360;
        // Here the sweep is positive, 247.4 - 112.6 ≈ 134.8 degrees, passing 180°, the circle
        // point level with the center, which is p2.
        var staArcAngle = endAngle / 2 / Math.PI * 360 - startAngle;
        var arc = new Arc(enveloper, (float)startAngle, (float)staArcAngle);
        Rendering.DrawGeometryPrimitive(engine, arc);
    }


    protected override void OnAddToDiagram(Document document)
    {
        base.OnAddToDiagram(document);
        // Placement and coloring run after the base has handled the addition.
        PositionConnectionPoints();

        ColorAllConnectionPoints();


        EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
    }


    protected override void OnSizePositionChanged(EventArgs e)
    {
        base.OnSizePositionChanged(e);

        // A size or position change that leaves the size in pixel units switches its unit type
        // back to meters.
        if (Size.GetUnitType() == MeasurementUnitType.Pixel)
        {
            Size.SetUnitType(MeasurementUnitType.Meter);
        }
    }

    /// <summary>
    /// Returns a friendly name describing the element type.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string FriendlyProcessName => "Diaphragm Pump";

    /// <summary>
    /// Returns a friendly name describing the element type.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string FriendlyFullProcessName => "Diaphragm Pump";

    /// <summary>
    /// Returns a friendly name describing the element type.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string EquipmentCode => "PMD";

    protected override void PositionConnectionPoints()
    {
        // Acts only when an Inlet exists; block mode hands placement to
        // PositionConnectionPointsDrawAsABlock.
        if (ConnectionPoints.Contains("Inlet"))
        {
            if (DrawAsBlock)
            {
                PositionConnectionPointsDrawAsABlock();
                return;
            }

            MeasurementUnit width = new MeasurementUnit();
            width = BoundingRectangle.Right - BoundingRectangle.Left;
            MeasurementUnit height = new MeasurementUnit();
            height = BoundingRectangle.Bottom - BoundingRectangle.Top;

            Point2D offset = new Point2D();
            // Both offsets are zero, so the Inlet and Outlet sit exactly at the BottomLeft and
            // BottomRight anchors.
            offset.X = BoundingRectangle.Left - BoundingRectangle.Left;
            offset.Y = BoundingRectangle.Left - BoundingRectangle.Left;
            if (ConnectionPoints.Contains("Inlet"))
            {
                ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.BottomLeft;
                ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
            }

            offset.X = BoundingRectangle.Left - BoundingRectangle.Left;
            offset.Y = BoundingRectangle.Left - BoundingRectangle.Left;
            if (ConnectionPoints.Contains("Outlet"))
            {
                ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomRight;
                ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                ConnectionPoints["Outlet"].Product = "Diaphragm Pump Discharge";
            }
        }
    }
}
}
