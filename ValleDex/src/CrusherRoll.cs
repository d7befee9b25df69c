/*
 * Defines a roll-crusher element for a process flow diagram on top of CrusherBase. In standard
 * drawing mode its symbol is a filled rectangle over the whole bounding box with two equal circles
 * drawn on it, and the base class then draws its own part. Saving and loading run the base archive
 * routines first and then a version stamp with object id 8, so the write and read steps must stay
 * mirror images. When the element is added to a diagram, it anchors its Inlet and Outlet
 * connection points to the bounding box and then colours them.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix;
using DorvoTec;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace ValleDex
{
    /// Model of a CrusherRoll
	[CustomElementTypeAttribute("CrusherRoll", "Ellis", "Steady State")]
    [TypeConverterAttribute(typeof(CycadElementTypeConverter))]
    internal class CrusherRoll : CrusherBase, IGradationCurves
    {
        /// Constructor. Initializes the member variables
        public CrusherRoll()
        {
            // The default footprint is 1.65 in wide by 1.0 in high. DrawSymbol places the two
            // circles from these proportions, so changing the ratio changes how close the circles
            // sit.
            Size = new Size2D(new MeasurementUnit(1.65, MeasurementUnitType.Inch), 
                      new MeasurementUnit(1.0, MeasurementUnitType.Inch));
            Behavior.Protection = Protection.None;            
        }

        #region Serialization

        /// <summary>
        /// The deserialization constructor leaves all reading to the base constructor, because this
        /// class has no fields of its own to restore.
        /// </summary>
        [Description("Constructor.")]
        protected CrusherRoll(StructuredDeserializationArchive archive) : base(archive)
        {
            
        }       
        #endregion

        #region Serialization
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
            // Base data is written before the version stamp. DeserializeObjectInfo reads in the
            // same order, so the two methods must change together.
            base.SerializeObjectInfo(archive);

            // These constants must match the ones in DeserializeObjectInfo exactly. FlotationCell2
            // uses object id 7 and this class uses 8.
            const byte
                currentMajorVersion = 2,
                currentMinorVersion = 0,
                revision = 0,
                serializedObjectId = 8;

            archive.WriteVersion(currentMajorVersion, currentMinorVersion, revision, serializedObjectId);    
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
            base.DeserializeObjectInfo(archive);

            const byte
                currentMajorVersion = 2,
                currentMinorVersion = 0,
                revision = 0,
                serializedObjectId = 8;
            // The version is read only after the base class has consumed its own part of the
            // archive, which mirrors the write order.
            archive.ReadVersion(currentMajorVersion, currentMinorVersion, revision, serializedObjectId);    
		}

		#endregion

        #region Behavior

        /// Copies the contents of an object to another; to be overridden by derived classes
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Cloning is left entirely to the base, since no extra state needs copying here.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Rendering
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the standard selection. The base drawing runs in every
            // mode and is layered after the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            // Corners p1 to p4 go clockwise from the top-left of the bounding box, so the
            // rectangle outline covers the element's full extent.
            Point2D tl =new Point2D(BoundingRectangle.Left,BoundingRectangle.Top);

            MeasurementUnit w =new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            w = BoundingRectangle.Width;

            MeasurementUnit h =new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            h = BoundingRectangle.Height;

            Point2D p1=new Point2D();
            Point2D p2=new Point2D();
            Point2D p3=new Point2D();
            Point2D p4=new Point2D();

            p1.X=tl.X;
            p1.Y=tl.Y;

            p2.X=tl.X+w;
            p2.Y=tl.Y;

            p3.X=tl.X+w;
            p3.Y=tl.Y+h;

            p4.X=tl.X;
            p4.Y=tl.Y+h;           

            // Each circle has a diameter of half the height and starts a quarter of the height
            // down, so it is centred vertically. At the default 1.65 x 1.0 in, the circles are 0.5
            // in across and span 0.3135–0.8135 in and 0.825–1.325 in from the left edge, leaving a
            // gap of about 0.01 in between them.
            Arc arc1=new Arc(new Rectangle2D(BoundingRectangle.Left+w*0.19,
                                             BoundingRectangle.Top+h*0.25,
                                             h/2,h/2),0.0f,360.0f);

            // The second circle starts at half the width. Its horizontal position scales with
            // width while its size scales with height, so stretching the element moves the circles
            // apart or together.
            Arc arc2=new Arc(new Rectangle2D(BoundingRectangle.Left+w*0.50,
                                             BoundingRectangle.Top+h*0.25,
                                             h/2,h/2),0.0f,360.0f);

            Line line1=new Line(p1,p2);
            Line line2=new Line(p2,p3);
            Line line3=new Line(p3,p4);
            Line line4=new Line(p4,p1);

            Polyspline spline=new Polyspline();

            spline.AddToTail(line1);
            spline.AddToTail(line2);
            spline.AddToTail(line3);
            spline.AddToTail(line4);
            // Closing the figure makes the four lines one region that can be filled, not just an
            // open outline.
            spline.CloseFigure();

            // The rectangle is filled and stroked before the circles, so the circles are painted
            // on top of it.
            Rendering.FillGeometryPrimitive(engine,spline);
            Rendering.DrawGeometryPrimitive(engine,spline);

            Rendering.FillGeometryPrimitive(engine,arc1);
            Rendering.DrawGeometryPrimitive(engine,arc1);

            Rendering.FillGeometryPrimitive(engine,arc2);
            Rendering.DrawGeometryPrimitive(engine,arc2);
        }//end of drawsymbol

        /// Overridden from OnAddToDiagram to perform initializations after adding to the diagram
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Connection points are positioned before they are coloured, and both steps run only
            // after the base has attached the element to the document.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }
        #endregion //rendering

        #region Properties
		/// Friendly process name
        [Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Roll Crusher"; }
		}

		/// Friendly full process name
        [Browsable(false)]
        public override string FriendlyFullProcessName
		{
			get { return "Roll Crusher"; }
		}

		/// EquipmentCode assigned to this equipment    
        [Browsable(false)]
        public override string EquipmentCode
        {
            // A fixed code that identifies this equipment type. It does not depend on instance
            // data.
            get { return "CRR"; }
        }
	   
        protected override void PositionConnectionPoints()
        {
            // Nothing is repositioned unless an Inlet point exists. Outlet is placed only inside
            // this branch.
            if(ConnectionPoints.Contains("Inlet"))
            {
                if(DrawAsBlock)
                {
                    // Block drawing mode hands placement to the base block layout and skips the
                    // symbol-specific anchors below.
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                else
                {
                    Point2D offset = new IxdaLio.DrariRix.Geometry2D.Point2D();

                    if(ConnectionPoints.Contains("Inlet"))
                    {
                        // Multiplying by 0.0 makes both offset components zero, so Inlet sits
                        // exactly on the top-left corner.
                        offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                        offset.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                    }

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                        offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                        // Outlet sits exactly on the bottom-right corner, and its Product label
                        // names the stream leaving the crusher.
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomRight;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                        ConnectionPoints["Outlet"].Product = "Roll Crusher Product";
                    }
                }
            }
        }
        #endregion
    }
}
