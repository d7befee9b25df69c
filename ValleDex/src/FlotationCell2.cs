/*
 * Defines a flotation-cell element for a process flow diagram on top of FlotationBase. In standard
 * drawing mode it draws a square tank centred on the lower part of the bounding box, flanked by
 * two narrow boxes on the left and right. Above the tank it adds an inner triangle and a vertical
 * line, a shaft and box, and a small closed outline, all sized from the tank width. Connection
 * points Feed, Tailings and Concentrate are anchored to match that drawing. Sizes given in display
 * units are switched to inches both when the element is added and whenever it is resized.
 * Serialization mirrors the base order and stamps object id 7.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;


/// Main namespace for the entire Cycad Process Plant Flow Diagram Library
namespace ValleDex
{
    /// Model of a FlotationCell2
	[CustomElementTypeAttribute("FlotationCell2", "Ellis", "Steady State")]
    [TypeConverterAttribute(typeof(CycadElementTypeConverter))]
    internal class FlotationCell2 : FlotationBase
    {
        /// Constructor. Initializes the member variables
        public FlotationCell2() 
        {
            // The default footprint is 1.5 x 1.5 in. OnAddToDiagram may replace it with 1.0 x 1.5
            // in when the size arrives in display units.
            Size = new Size2D(new MeasurementUnit(1.5,MeasurementUnitType.Inch), new MeasurementUnit(1.5,MeasurementUnitType.Inch));
            Behavior.Protection = Protection.None;
        }

        #region Serialization
        /// <summary>
        /// Everything is restored by the base constructor, because no fields are declared here.
        /// </summary>
        [Description("Constructor.")]
        protected FlotationCell2(StructuredDeserializationArchive archive) : base(archive)
        {
        }
        #endregion

        #region Behavior
        /// Copies the contents of an object to another; to be overridden by derived classes
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }        
        #endregion

        #region Serialization
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base is written first and then the version. DeserializeObjectInfo must read in
            // the same order with identical constants.
            base.SerializeObjectInfo(archive);

            const byte
                currentMajorVersion = 2,
                currentMinorVersion = 0,
                revision = 0,
                serializedObjectId = 7;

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
                serializedObjectId = 7;
            // These must equal the constants written in SerializeObjectInfo, or the stamp will not
            // match on reading.
            archive.ReadVersion(currentMajorVersion, currentMinorVersion, revision, serializedObjectId);
        }

        #endregion

        #region Rendering
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol appears only for the standard selection. The base drawing always follows
            // it.
            if(DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
        
            base.DrawShape(engine);     
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D tl =new Point2D(BoundingRectangle.Left,BoundingRectangle.Top);

            MeasurementUnit w =new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            // The tank is two thirds of the element width. DrawOneSymbol makes it as tall as it is
            // wide, so its top sits w above the bottom edge.
            w = BoundingRectangle.Width*2/3;

            MeasurementUnit h =new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            h = BoundingRectangle.Height;

            // Shifting by a sixth of the width centres the tank. For a 1.5 in wide element, w is
            // 1.0 in and the tank spans 0.25–1.25 in, leaving 0.25 in strips on each side.
            Point2D tl1=new Point2D(BoundingRectangle.Left+BoundingRectangle.Width/6,BoundingRectangle.Bottom-w);
            DrawOneSymbol(engine,tl1,w,h);

            Point2D tl2=new Point2D(BoundingRectangle.Left,BoundingRectangle.Bottom-w);            
            // Inside DrawInAndOutLet, w is the full element width and h is the tank height, so the
            // side boxes fill the two strips that the tank leaves free.
            DrawInAndOutLet(engine,tl2,BoundingRectangle.Width, w);
        }

        private void DrawInAndOutLet(IRenderEngine engine,Point2D tl,MeasurementUnit w,MeasurementUnit h)
        {
            // The left box is one sixth of the width and rises a fifth of the tank height above
            // the tank top. At 1.5 in wide it spans 0–0.25 in and is 1.2 in tall.
            Rectangle2D rt1=new Rectangle2D(tl.X,tl.Y-h/5,w/6,h+h/5);
            Rendering.DrawGeometryPrimitive(engine,rt1);

            // The right box fills the last sixth of the width, from the tank top down to the
            // bottom.
            Rectangle2D rt2=new Rectangle2D(tl.X+w*5/6,tl.Y,w/6,h);
            Rendering.DrawGeometryPrimitive(engine,rt2);
        }

        private void DrawOneSymbol(IRenderEngine engine,Point2D tl,MeasurementUnit w,MeasurementUnit h)
        {
            Point2D p1=new Point2D();
            Point2D p2=new Point2D();

            MeasurementUnit r=new MeasurementUnit(0.0,MeasurementUnitType.Inch);
            // The tank height r is set equal to w, which makes the outline square.
            r=w;

            p1=tl;
            p2.X=p1.X+w;
            p2.Y=p1.Y;

            // The four lines trace the tank clockwise from the top-left corner tl.
            Line line1=new Line(p1,p2);//top line

            p1=p2;
            p2.X=p1.X;
            p2.Y=p1.Y+r;

            Line line2=new Line(p1,p2);//vertical right line

            p1=p2;
            p2.X=p1.X-w;
            p2.Y=p1.Y;

            Line line3=new Line(p1,p2);//bottom line

            p1=p2;
            p2=tl;

            Line line4=new Line(p1,p2);//vertical left line

            Polyspline spline=new Polyspline();

            spline.AddToTail(line1);
            spline.AddToTail(line2);
            spline.AddToTail(line3);
            spline.AddToTail(line4);
            spline.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine,spline);

            //second line
            p1.X=tl.X;
            // The inner triangle starts w/8 below the tank top. Its apex is at the horizontal
            // centre, r/3 lower.
            p1.Y=tl.Y+w/8;
            p2.X=p1.X+w/2;
            p2.Y=p1.Y+r/3;

            Line line5=new Line(p1,p2);

            p1=p2;
            p2.X=p1.X+w/2;
            p2.Y=tl.Y+w/8;

            Line line6=new Line(p1,p2);

            Polyspline spline1=new Polyspline();
            spline1.AddToTail(line5);
            spline1.AddToTail(line6);
            Rendering.DrawGeometryPrimitive(engine,spline1);

            p1.X=tl.X;
            p1.Y=tl.Y+w/8;

            // At this point p2 is the right end of the V. Drawing it back to the left end closes
            // the V into a triangle.
            Rendering.DrawLine(engine,p2,p1);

            p1.X=tl.X+w/2;
            p1.Y=tl.Y+w/8+r/3;
            p2.X=p1.X;
            // This line drops from the triangle's apex to the tank bottom at tl.Y + w.
            p2.Y=tl.Y+w;

            Rendering.DrawLine(engine,p1,p2);

            p1.X=tl.X+w*0.4750;
            p1.Y=tl.Y;
            p2.X=p1.X;
            // The two short lines at 0.475w and 0.525w rise 0.2r above the tank top to form a
            // narrow shaft.
            p2.Y=p1.Y-0.2*r;
            Line line7=new Line(p1,p2);
            Rendering.DrawGeometryPrimitive(engine,line7);

            p1.X=tl.X+w*0.5250;
            p1.Y=tl.Y;
            p2.X=p1.X;
            p2.Y=p1.Y-0.2*r;
            Line line8=new Line(p1,p2);
            Rendering.DrawGeometryPrimitive(engine,line8);

            p1.X=tl.X+0.4*w;
            p1.Y=tl.Y-0.35*r;
            // The box spans 0.4w to 0.9w, and its bottom at -0.35r + 0.15r = -0.2r meets the top
            // of the shaft lines.
            Rectangle2D rct= new Rectangle2D(p1.X,p1.Y,w/2,r*0.15);            
            Rendering.DrawGeometryPrimitive(engine,rct);

            p1.X=tl.X+w*0.75;
            // The closed outline starts on the box's bottom edge at 0.75w. It dips to 0.1r above
            // the tank, runs across with small diagonal corners of 0.025w, rises again at 0.85w,
            // and closes back along the box edge.
            p1.Y=tl.Y-0.2*r;
            p2.X=p1.X;
            p2.Y=p1.Y+0.1*r;
            Line line9=new Line(p1,p2);

            p1=p2;
            p2.X=p1.X+w*0.1*0.25;
            p2.Y=p1.Y+w*0.1*0.25;
            Line line10=new Line(p1,p2);

            p1=p2;
            p2.X=tl.X+w*0.85-w*0.1*0.25;
            p2.Y=p1.Y;
            Line line11=new Line(p1,p2);

            p1=p2;
            p2.X=tl.X+w*0.85;
            p2.Y=tl.Y-0.1*r;
            Line line12=new Line(p1,p2);

            p1.X=tl.X+w*0.85;
            p1.Y=tl.Y-0.1*r;
            p2.X=p1.X;
            p2.Y=p1.Y-0.1*r;
            Line line13=new Line(p1,p2);

            Polyspline spline2=new Polyspline();

            spline2.AddToTail(line9);
            spline2.AddToTail(line10);
            spline2.AddToTail(line11);
            spline2.AddToTail(line12);
            spline2.AddToTail(line13);
            spline2.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine,spline2);
        }
        #endregion
       
        #region Process

        /// Overridden from OnAddToDiagram to perform initializations after adding to the diagram
        protected override void OnAddToDiagram(Document document)    
        {            
            base.OnAddToDiagram(document);
            
            // A size expressed in display units is replaced with a fixed 1.0 x 1.5 in before the
            // connection points are placed.
            if(Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Inch), new MeasurementUnit(1.5, MeasurementUnitType.Inch));
            }

            // Positioning runs after the size fix so that the anchors use the final bounding box.
            // Colouring comes last.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if(Size.GetUnitType() == MeasurementUnitType.Display)
            {
                // After any move or resize, a display-unit size is switched to inches so it stays
                // in the unit used elsewhere in this class.
                Size.SetUnitType(MeasurementUnitType.Inch);
            }
        }
       
        /// XML process unit
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // No extra XML is written here; the work is done by the base.
            base.XmlProcessUnit(node, doc);         
        }        
        #endregion

        #region Properties
        /// Friendly process name
        [Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Flotation Cell"; }
		}

		/// Friendly full process name
        [Browsable(false)]
        public override string FriendlyFullProcessName
		{
			get { return "Flotation Cell"; }
		}

 		/// EquipmentCode assigned to this equipment    
        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "FTC"; }
        }
 
        protected override void PositionConnectionPoints()
        {
            // Placement happens only when a Feed point exists. Tailings and Concentrate are
            // handled only inside this branch.
            if (ConnectionPoints.Contains("Feed"))
            {
                if (DrawAsBlock)
                {
                    // Block mode uses the base block layout instead of the symbol-specific
                    // anchors.
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D offset = new Point2D();

                MeasurementUnit h = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                h = BoundingRectangle.Height;
                MeasurementUnit w = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                w = BoundingRectangle.Width;

                if (ConnectionPoints.Contains("Feed"))
                {
                    // Width/12 is the middle of the left box, which is width/6 wide. At 1.5 in
                    // wide this gives 0.125 in.
                    offset.X = (BoundingRectangle.Right - BoundingRectangle.Left) / 12;
                    // The factor 1.2 matches the left box height (1.2 times the tank height of 2/3
                    // width), so this value is the element height minus the box height. At 1.5 x
                    // 1.5 in this is 1.5 - 1.2 = 0.3 in.
                    offset.Y = h - w*2/3*1.2;
                    ConnectionPoints["Feed"].PositionType = ElementPointPositionType.BottomLeft;
                    ConnectionPoints["Feed"].Offset = (Point2DExtended)(offset);
                }

                if (ConnectionPoints.Contains("Tailings"))
                {
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    // The offset is zero horizontally and a tenth of the height vertically from
                    // the middle of the right edge, which is -0.15 in for a 1.5 in tall element.
                    offset.Y = -h * 0.1;
                    ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.MiddleRight;
                    ConnectionPoints["Tailings"].Offset = (Point2DExtended)(offset);
                    ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                }

                if (ConnectionPoints.Contains("Concentrate"))
                {
                    // Both components are reset to zero because offset is reused from the previous
                    // branches, so Concentrate sits exactly on the bottom-right corner.
                    offset.Y = BoundingRectangle.Width * -0.0;
                    offset.X = BoundingRectangle.Width * -0.0;
                    ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.BottomRight;
                    ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(offset);
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                }
            }
        }
        #endregion
    }
}
