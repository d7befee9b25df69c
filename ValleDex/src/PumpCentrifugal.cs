/*
 * Defines a centrifugal pump diagram element with a default size of 0.5 m by 0.55 m. In the
 * standard drawing mode it paints a circle over a triangular base, with a filled square in the
 * circle's top-right quarter, and then lets the base class draw. When the element is added to a
 * diagram, a pixel size is restored to the meter default, the size is protected, and the Inlet and
 * Outlet connection points are placed from the bounding rectangle and then colored. Serialization
 * adds only a version stamp after the base data.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{

/// <summary>
/// The class for a centrifugal pump process unit.
/// </summary>
[CustomElementType("PumpCentrifugal", "Jordan Ellis", "Steady State")]
[TypeConverter(typeof(CycadElementTypeConverter))]
public class PumpCentrifugal : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer,
    IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
{
    //Constructor.
    public PumpCentrifugal()
    {
        // The width becomes the circle's diameter and the height sets the triangle's base line, so
        // with 0.5 by 0.55 the triangle reaches 0.05 m below the circle.
        Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter),
            new MeasurementUnit(0.55, MeasurementUnitType.Meter));
    }

    //Deserialization constructor.
    [Description("Constructor.")]
    protected PumpCentrifugal(StructuredDeserializationArchive archive)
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
        // The stamp is written after the base data and must equal the one DeserializeObjectInfo
        // reads back at the same position.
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
        // The symbol is painted only for the standard selection; base.DrawShape runs in every mode
        // and after the symbol.
        if (DrawingSelection == eDrawingSelection.Standard)
        {
            DrawSymbol(engine);
        }

        base.DrawShape(engine);
    }

    protected void DrawSymbol(IRenderEngine engine)
    {
        // Every symbol coordinate is measured from the bounding rectangle's top-left corner.
        var pointOrigin = new Point2D(new MeasurementUnit(BoundingRectangle.Left),
            new MeasurementUnit(BoundingRectangle.Top));

        //计算宽度
        var height = new MeasurementUnit();
        height = BoundingRectangle.Bottom - BoundingRectangle.Top;
        var width = new MeasurementUnit();
        width = BoundingRectangle.Right - BoundingRectangle.Left;

        var center = new Point2D(
            new MeasurementUnit(pointOrigin.X + width / 2),
            new MeasurementUnit(pointOrigin.Y));
        // Square of side width/2 whose top-left is the top-center of the box, so it covers the
        // top-right quarter of the circle's square; for a 0.5 m width it spans 0.25 to 0.5 m
        // across and 0 to 0.25 m down from the corner.
        var rectCount = new Rectangle2D(new MeasurementUnit(center.X),
            new MeasurementUnit(center.Y),
            new MeasurementUnit(width / 2),
            new MeasurementUnit(width / 2));
        Rendering.FillGeometryPrimitive(engine, rectCount);
        Rendering.DrawGeometryPrimitive(engine, rectCount);
        Point2D point1 = new Point2D() { X = center.X, Y = pointOrigin.Y + height * 0.1 };

        Point2D point2 = new Point2D() { X = pointOrigin.X, Y = pointOrigin.Y + height };

        Point2D point3 = new Point2D() { X = pointOrigin.X + width, Y = pointOrigin.Y + height };

        var line1 = new Line(point1, point2);
        var line2 = new Line(point2, point3);
        var line3 = new Line(point3, point1);

        var polysplineIn = new Polyspline();
        polysplineIn.AddToTail(line1);
        polysplineIn.AddToTail(line2);
        polysplineIn.AddToTail(line3);
        polysplineIn.CloseFigure();
        Rendering.DrawGeometryPrimitive(engine, polysplineIn);
        //圆
        var circle = new Arc(new Rectangle2D(new MeasurementUnit(pointOrigin.X),
            new MeasurementUnit(pointOrigin.Y), new MeasurementUnit(width),
            new MeasurementUnit(width)), 0, 360);
        // The full 0-to-360 arc is wrapped in a polyspline so it can be filled as well as
        // outlined; it is painted after the square and triangle, so it lies over them where they
        // overlap.
        var polysplinecircle = new Polyspline();
        polysplinecircle.AddToTail(circle);
        Rendering.FillGeometryPrimitive(engine, polysplinecircle);
        Rendering.DrawGeometryPrimitive(engine, polysplinecircle);

        //图形画完，在里面加上英文
        DrawTagText(engine);
    }

    protected override void OnAddToDiagram(Document document)
    {
        base.OnAddToDiagram(document);

        // The pixel size is replaced before the connection points are positioned, because their
        // offsets are computed from the bounding rectangle.
        if (Size.GetUnitType() == MeasurementUnitType.Pixel)
        {
            Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter),
                new MeasurementUnit(0.55, MeasurementUnitType.Meter));
        }

        Behavior.Protection = Protection.Size;
        // Positioning runs after any size reset above, and coloring runs after positioning.
        PositionConnectionPoints();

        ColorAllConnectionPoints();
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
    public override string FriendlyProcessName => "Pump";

    /// <summary>
    /// Returns a friendly name describing the element type.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string FriendlyFullProcessName => "Centrifugal Pump";

    /// <summary>
    /// Returns a friendly name describing the element type.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override string EquipmentCode => "PMP";

    protected override void PositionConnectionPoints()
    {
        // Nothing is placed unless an Inlet point exists; in block mode, placement is handed to
        // PositionConnectionPointsDrawAsABlock and the code below is skipped.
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

            Point2D point = new Point2D();
            if (ConnectionPoints.Contains("Inlet"))
            {
                // The Inlet is anchored to the Left position with offset (0, width/2), which is
                // 0.25 m for the default width.
                point.X = (BoundingRectangle.Left - BoundingRectangle.Left) * 0;
                point.Y = width / 2;
                ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                ConnectionPoints["Inlet"].Offset = (Point2DExtended)(point);
            }

            point.X = (BoundingRectangle.Left - BoundingRectangle.Left) * 0;
            // The Outlet offset Y is minus half the height plus an eighth of the width: with 0.55
            // by 0.5 this is -0.275 + 0.0625 = -0.2125 m, paired with the Top position type.
            point.Y = -BoundingRectangle.Height / 2 + BoundingRectangle.Width * 0.125;
            if (ConnectionPoints.Contains("Outlet"))
            {
                ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Top;
                ConnectionPoints["Outlet"].Offset = (Point2DExtended)(point);
                ConnectionPoints["Outlet"].Product = "Pump Discharge";
            }
        }
    }
}
}
