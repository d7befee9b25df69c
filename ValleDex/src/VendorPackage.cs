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

    [CustomElementType( "VendorPackage", "Alex Morgan", "Steady State" )]
    [TypeConverter( typeof( CycadElementTypeConverter ) )]
    public class VendorPackage : PFDLibTagBase
    {
        public VendorPackage()
            : base()
        {
            this.Size = new Size2D( new MeasurementUnit( 2, MeasurementUnitType.Inch ), new MeasurementUnit( 2, MeasurementUnitType.Inch ) );
        }

        [Description( "Constructor." )]
        protected VendorPackage( StructuredDeserializationArchive archive )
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
        /// The dashed box is drawn only for the standard selection, before the base shape.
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
        /// A temporary style with a dashed outline and a transparent fill is applied only while the
        /// bounding rectangle is drawn. The element's own style is then put back, so later drawing
        /// is not dashed. The style is restored before the using block ends and disposes it.
        /// </summary>
        private void DrawSymbol( IRenderEngine engine )
        {
            using( Style style = new Style() )
            {
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                style.FillProperties.Color = Color.Transparent;
                style.FillProperties.EndColor = Color.Transparent;

                engine.Graphics.SetStyle( style );
                Rendering.DrawGeometryPrimitive( engine, this.BoundingRectangle );
                engine.Graphics.SetStyle( this.Style );

            }
        }

        /// <summary>
        /// If the element arrives sized in display units, its size is replaced with 0.5 by 1.5
        /// inches instead of the constructor's 2 by 2.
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
        /// After every resize or move, the size is switched back to inches if it had become display
        /// units.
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
