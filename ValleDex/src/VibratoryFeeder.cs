using System;
using System.Linq;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("VibratoryFeeder", "Sam Example", "Steady State")]
    [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    public class VibratoryFeeder : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        #region Constructors and Destructor

        public VibratoryFeeder()
        {
            this.Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));   //Default size
        }
        [Description("Constructor.")]
        protected VibratoryFeeder(StructuredDeserializationArchive archive) : base(archive)
        {
        }
    
        #endregion

        #region Serialization

        [Description("Serializes the object info part for the element.")]
	    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
	   	    base.SerializeObjectInfo (archive);
            // Reading checks the same version numbers, so these must change together with
            // DeserializeObjectInfo.
            archive.WriteVersion(2, 0, 0, 7);
	    }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
       	    base.DeserializeObjectInfo (archive);
            // Must match the version written in SerializeObjectInfo.
            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Rendering

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the standard selection; the base drawing always
            // follows, so it ends up on top.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D tl = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);       //Top Left corner in model coordinates

            //define units to be used for consistent scaling 
            MeasurementUnit w = this.BoundingRectangle.Width;
            MeasurementUnit h = this.BoundingRectangle.Height;
            // With the default 2 x 1 size, both steps are 0.02 (2.0/100 and 1.0/50), so the symbol
            // keeps its proportions only while width stays twice height.
            MeasurementUnit s = w / 100.0;      //1/100th of width
            MeasurementUnit d = h / 50.0;       //1/50th of height

            DrawVibrator(engine, tl, s, d);
            DrawBody(engine, tl, s, d);
        }

        /// <summary>
        /// The caller passes (s, d), so here d holds the width step (width/100) and s the height
        /// step (height/50); every offset below uses them in that sense.
        /// </summary>
        private void DrawVibrator(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D o = new Point2D(tl.X + 8 * d, tl.Y + 15 * s);       //left end of vibrator
            //rectangular body of the vibrator
            Rectangle2D rect = new Rectangle2D(o.X, o.Y, 65 * d, 23 * s);

            Angle ang = new Angle(-8, AngleUnitType.Degree);       //Angle between vibrator and screen
            //the rest of the TransformOperation input are left to be null for default: center of rotation is the shape center;
            //TheTransformTranslate input with offsets 0,0 are also default.

            TransformOperationQueue queue = new TransformOperationQueue();
            // Rotation runs before translation, so the 3-step shift is applied in unrotated model
            // axes after tilting about the vibrator's left end.
            queue.Enqueue(new TransformRotate(ang, o));     //rotate around the left end of the vibrator
            queue.Enqueue(new TransformTranslate(new Point2D(0*s, 3 * s)));

            Rendering.FillGeometryPrimitive(engine, rect.Transform(queue));
            Rendering.DrawGeometryPrimitive(engine, rect.Transform(queue));


            //Eccentric on the vibrator
            MeasurementUnit diameter = 10 * s / 2;
            // The eccentric is a circle of radius 5 steps, centred 10 steps right of and 16 steps
            // below the vibrator origin.
            Rectangle2D circle = new Rectangle2D((o.X + (20 * s / 2)) - diameter, (o.Y + (32 * s / 2)) - diameter, diameter * 2, diameter * 2);

            Angle ang2 = new Angle(-8, AngleUnitType.Degree);            //Angle between eccentric and screen
            //the rest of the TransformOperation input are left to be null for default: center of rotation is the shape center;
            //TheTransformTranslate input with offsets 0,0 are also default.

            TransformOperationQueue queue2 = new TransformOperationQueue();
            queue2.Enqueue(new TransformRotate(ang2, o));    //rotate around the left end of the vibrator

            Arc arc = new Arc(circle, 0, 360);
            Rendering.FillGeometryPrimitive(engine, arc.Transform(queue2));
            Rendering.DrawGeometryPrimitive(engine, arc.Transform(queue2));
        }

        /// <summary>
        /// The caller passes (s, d), so here d holds the width step (width/100) and s the height
        /// step (height/50).
        /// </summary>
        private void DrawBody(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            //The vibratory chute 
            Polyspline polyspline = new Polyspline();
            Point2D p1 = new Point2D(), p2 = new Point2D();
            Line line = new Line();

            // Starting at 100 width steps puts the chute's first corner on the right edge of the
            // bounding box.
            p1.X = (tl.X + d * 100);
            p1.Y = (tl.Y);

            //left side of the chute
            p2.X = p1.X;
            p2.Y = p1.Y + 20 * s;
            line = new Line(p1, p2);
            polyspline.AddToTail(line);

            //bottom
            p1 = p2;
            // The bottom spans 90 width steps and the hopper leg 10 more, so the outline reaches
            // exactly the left edge.
            p2.X = p1.X - 90 * d;
            p2.Y = p1.Y;
            line = new Line(p1,p2);
            polyspline.AddToTail(line);

            //lower hopper
            p1 = p2;
            p2.X = p1.X - 10 * d;
            p2.Y = p1.Y - 16 * s;
            line = new Line(p1, p2);
            polyspline.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + 10 * d;
            // The hopper legs rise 16 + 4 = 20 height steps, so the top edge returns to tl.Y and
            // the outline closes at the height it started from.
            p2.Y = p1.Y - 4 * s;            //this gives the hopper an incline
            line = new Line(p1, p2);
            polyspline.AddToTail(line);

            // The lower-left corner of the hopper is the pivot for the 6 degree tilt of both the
            // conveyor and the chute.
            Point2D o = p1;

            
            p1 = p2;
            p2.X = p1.X + 90 * d;
            p2.Y = p1.Y - 0 * s;           //this makes the conveyor level
            
            line = new Line(p1, p2);
            polyspline.AddToTail(line);

            //close the figure so that it can be filled
            polyspline.CloseFigure();


            //The Conveyor
            Rectangle2D conveyor = new Rectangle2D(tl.X + 77*d, tl.Y + 20*s, 23 * d, 4 * s);

            // Positive 6 degrees, about the hopper corner rather than the shape centre.
            Angle ang = new Angle(6, AngleUnitType.Degree);
            //the rest of the TransformOperation input are left to be null for default: center of rotation is the shape center;
            //TheTransformTranslate input with offsets 0,0 are also default.

            TransformOperationQueue queue = new TransformOperationQueue();
            queue.Enqueue(new TransformRotate(ang, o));

            Rendering.FillGeometryPrimitive(engine, conveyor.Transform(queue));
            Rendering.DrawGeometryPrimitive(engine, conveyor.Transform(queue));

            // The chute is filled after the conveyor, so it is painted over the part of the
            // conveyor it overlaps.
            Rendering.FillGeometryPrimitive(engine, polyspline.Transform(queue));
            Rendering.DrawGeometryPrimitive(engine, polyspline.Transform(queue));
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Points are positioned before they are coloured.
            PositionConnectionPoints();
            ColorAllConnectionPoints();

            // This is set after the base call, so this default replaces any position the base
            // applied.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;   //Default notation position
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Vibratory Feeder"; }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Vibratory Feeder"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "FDV"; }
        }
        #endregion

        #region Connections

        protected override void PositionConnectionPoints()
        {
            MeasurementUnit width;
            MeasurementUnit height;
            Point2D tl = new Point2D();

            // Nothing is repositioned until an Inlet point exists, even when an Outlet is present.
            if (this.ConnectionPoints.Contains("Inlet")) 
            {
                if (this.DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    width = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
                    height = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
                    // The inlet offset is relative to the element: one sixth of the width along
                    // the top edge, for example 0.333 for a width of 2.
                    tl.X = (width / 6.0);
                    tl.Y = (height * 0.0);

                    if (this.ConnectionPoints.Contains("Inlet"))
                    {
                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.ByXYOffset;
                        this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(tl);
                    }

                    if (this.ConnectionPoints.Contains("Outlet"))
                    {
                        // The outlet follows the right side of the shape instead of a fixed
                        // offset, so it moves with resizing.
                        this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.ScreenRight;
                        this.ConnectionPoints["Outlet"].Product = "Vibratory Feeder Discharge";
                    }
                }
            }
        }
        #endregion
    }
}
