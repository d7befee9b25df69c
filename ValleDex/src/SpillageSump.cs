/*
 * Defines a spillage sump tag that draws a trough-shaped outline: a shallow open-topped basin with
 * a narrow notch in the middle. The element starts at 2 by 0.5 inches. When it is added to a
 * diagram or resized, its size is kept in inches rather than display units. Serialization adds
 * only a version stamp after the base data.
 */
namespace ValleDex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using FarPoint.Win.Spread;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;

    using DorvoTec;

    [CustomElementType( "SpillageSump", "Alex Morgan", "Steady State" )]
    [TypeConverter( typeof( CycadElementTypeConverter ) )]
    public class SpillageSump : PFDLibTagBase
    {
        public SpillageSump()
            : base()
        {
            this.Size = new Size2D( new MeasurementUnit( 2, MeasurementUnitType.Inch ), new MeasurementUnit( 0.5, MeasurementUnitType.Inch ) );
        }

        [Description( "Constructor." )]
        protected SpillageSump( StructuredDeserializationArchive archive )
            : base( archive )
        {
        }

        [Description( "Serializes the object info part for the element." )]
        protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
        {
            base.SerializeObjectInfo( archive );
            archive.WriteVersion( 2, 0, 0, ( byte )7 );
        }

        [Description( "Deserializes the object info part for the element." )]
        protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
        {
            base.DeserializeObjectInfo( archive );
            archive.ReadVersion( 2, 0, 0, ( byte )7 );
        }

        protected override void CloneInternals( BaseObject shallowCopy, bool resetNontransferableData )
        {
            base.CloneInternals( shallowCopy, resetNontransferableData );
        }

        /// <summary>
        /// The symbol is drawn only for the standard selection, before the base shape.
        /// </summary>
        protected override void DrawShape( IRenderEngine engine )
        {
            if( this.DrawingSelection == eDrawingSelection.Standard )
            {
                DrawSymbol( engine );
            }
            base.DrawShape( engine );
        }

        /// <summary>
        /// Traces seven joined segments from the top left corner to the top right corner, reusing
        /// points a and b to walk the outline. For w = 2 and h = 0.5 inch, the path goes down the
        /// left edge to y = 0.1. It slants in to x = 0.75, y = 0.3, then drops to the bottom at
        /// 0.5. It crosses to x = 1.25, rises to 0.3, slants out to the right edge at 0.1, and goes
        /// up to the top. The notch width w2 is fixed at 0.5 inch whatever the element's width.
        /// </summary>
        private void DrawSymbol( IRenderEngine engine )
        {
            Point2D upperLeft = new Point2D( this.BoundingRectangle.Left, this.BoundingRectangle.Top );
            MeasurementUnit w = new MeasurementUnit();
            MeasurementUnit h = new MeasurementUnit();
            w = this.BoundingRectangle.Width;
            h = this.BoundingRectangle.Height;
            MeasurementUnit w2 = new MeasurementUnit( 0.5, MeasurementUnitType.Inch );

            Point2D a = new Point2D();
            Point2D b = new Point2D();
            a.X = upperLeft.X;
            a.Y = upperLeft.Y;
            b.X = a.X;
            b.Y = upperLeft.Y + h * 0.2;

            Line line1 = new Line( a, b );
            a.X = b.X;
            a.Y = b.Y;
            b.X = upperLeft.X + w / 2.0 - w2 / 2.0;
            b.Y = upperLeft.Y + h * 0.6;

            Line line2 = new Line( a, b );
            a.X = b.X;
            a.Y = b.Y;
            b.X = upperLeft.X + w / 2.0 - w2 / 2.0;
            b.Y = upperLeft.Y + h;

            Line line3 = new Line( a, b );
            a.X = b.X;
            a.Y = b.Y;
            b.X = upperLeft.X + w / 2.0 + w2 / 2.0;
            b.Y = upperLeft.Y + h;

            Line line4 = new Line( a, b );
            a.X = b.X;
            a.Y = b.Y;
            b.X = upperLeft.X + w / 2.0 + w2 / 2.0;
            b.Y = upperLeft.Y + h * 0.6;

            Line line5 = new Line( a, b );
            a.X = b.X;
            a.Y = b.Y;
            b.X = upperLeft.X + w;
            b.Y = upperLeft.Y + h * 0.2;

            Line line6 = new Line( a, b );
            a.X = b.X;
            a.Y = b.Y;
            b.X = upperLeft.X + w;
            b.Y = upperLeft.Y;

            Line line7 = new Line( a, b );
            Polyspline s = new Polyspline();
            s.AddToTail( line1 );
            s.AddToTail( line2 );
            s.AddToTail( line3 );
            s.AddToTail( line4 );
            s.AddToTail( line5 );
            s.AddToTail( line6 );
            s.AddToTail( line7 );

            // The path is left open at the top and is only stroked, never filled.
            Rendering.DrawGeometryPrimitive( engine, s );
        }

        /// <summary>
        /// If the element arrives sized in display units, its size is replaced with 0.5 by 1.5
        /// inches, which is not the constructor's 2 by 0.5.
        /// </summary>
        protected override void OnAddToDiagram( Document document )
        {
            base.OnAddToDiagram( document );
            // Ensure measurement unit.
            if( this.Size.GetUnitType() == MeasurementUnitType.Display )
            {
                this.Size = new Size2D( new MeasurementUnit( 0.5, MeasurementUnitType.Inch ), new MeasurementUnit( 1.5, MeasurementUnitType.Inch ) );
            }
        }

        /// <summary>
        /// After every resize or move, the size's unit type is switched to inches if it had become
        /// display units.
        /// </summary>
        protected override void OnSizePositionChanged( EventArgs e )
        {
            base.OnSizePositionChanged( e );

            if( this.Size.GetUnitType() == MeasurementUnitType.Display )
            {
                this.Size.SetUnitType( MeasurementUnitType.Inch );
            }
        }
    }
}
