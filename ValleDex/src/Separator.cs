/*
 * Defines a column separator element for a process flow diagram. It is drawn as a capsule-shaped
 * vessel, and its connection points are renamed to tops and bottoms when it is placed on a
 * diagram. Its serialization, clone, XML and model members defer to the separator base class.
 * Serialization adds only a version stamp. The property overrides re-expose base values under this
 * element's attributes, so they show up in the calculation category with their own editors. The
 * order matters when the element is added to a diagram: ports are renamed first, then positioned
 * and labelled, then coloured.
 */
namespace ValleDex
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using FarPoint.Win.Spread;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;

    using DorvoTec;

    [CustomElementType( "Separator", "Alex", "Steady State")]
    [Description("Separator")]
    [CycadElement( "Separator" )]
    [TypeConverter( typeof( CycadElementTypeConverter ) )]
    public class Separator : SeparatorBase, ISeparator
    {
        /// <summary>
        /// Starts the element at 1 inch by 3.5 inches, which gives the tall narrow outline that
        /// DrawSymbol builds its end caps from.
        /// </summary>
        public Separator()
            : base()
        {
            this.Size = new Size2D( new MeasurementUnit( 1, MeasurementUnitType.Inch ), new MeasurementUnit( 3.5, MeasurementUnitType.Inch ) );
        }

        [Description( "Constructor." )]
        protected Separator( StructuredDeserializationArchive archive )
            : base( archive )
        {
        }

        [Description( "Serializes the object info part for the element." )]
        protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
        {
            base.SerializeObjectInfo( archive );
            archive.WriteVersion( 1, 0, 0, ( byte )1 );
        }

        [Description( "Deserializes the object info part for the element." )]
        protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
        {
            base.DeserializeObjectInfo( archive );
            archive.ReadVersion( 1, 0, 0, ( byte )1 );
        }

        /// <summary>
        /// Separator holds no fields of its own, so cloning only needs the base class copy.
        /// </summary>
        protected override void CloneInternals( BaseObject shallowCopy, bool resetNontransferableData )
        {
            base.CloneInternals( shallowCopy, resetNontransferableData );
        }

        /// <summary>
        /// The symbol is drawn only for the standard drawing selection, and before the base shape,
        /// so anything the base draws lands on top of it.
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
        /// Builds the vessel from the bounding box, with D set to half the box width. For the
        /// default 1 by 3.5 inch box, D is 0.5 inch. The top cap ellipse box runs from the top edge
        /// down to top + 0.5, and the bottom cap from bottom - 0.5 to the bottom. Both caps are
        /// centred 0.25 inch in from their ends. The straight body rectangle runs between the two
        /// cap centres and is 3.0 inches tall.
        /// </summary>
        protected void DrawSymbol( IRenderEngine engine )
        {
            MeasurementUnit D = new MeasurementUnit();
            D = ( this.BoundingRectangle.Right - this.BoundingRectangle.Left ) / 2.0;
            Point2D A = new Point2D();
            A.Y = this.BoundingRectangle.Top + D / 2.0;
            A.X = this.BoundingRectangle.Left;
            Point2D B = new Point2D();
            B.Y = this.BoundingRectangle.Top + D / 2.0;
            B.X = this.BoundingRectangle.Right;
            Point2D C = new Point2D();
            C.Y = this.BoundingRectangle.Bottom - D / 2.0;
            C.X = this.BoundingRectangle.Left;
            Point2D E = new Point2D();
            E.Y = this.BoundingRectangle.Bottom - D / 2.0;
            E.X = this.BoundingRectangle.Right;

            // circle is the straight body rectangle. Its height is the box height minus D, because
            // each cap centre is D/2 in from its end.
            Rectangle2D circle = new Rectangle2D( A.X, A.Y, B.X - A.X, C.Y - A.Y );
            Rectangle2D circleTop = new Rectangle2D( A.X, A.Y - D / 2.0, B.X - A.X, D );
            Rectangle2D circleBottom = new Rectangle2D( C.X, C.Y - D / 2.0, B.X - A.X, D );

            // The top half-arc and bottom half-arc are joined tail to tail, and CloseFigure links
            // their ends. This gives one outline that can be filled and then stroked.
            Polyspline fillPolyspline = new Polyspline() ;
            fillPolyspline.AddToTail( new Arc( circleTop, 180, 180 ) );
            fillPolyspline.AddToTail( new Arc( circleBottom, 0, 180 ) );
            fillPolyspline.CloseFigure();

            Rendering.FillGeometryPrimitive( engine, fillPolyspline );
            Rendering.DrawGeometryPrimitive( engine, fillPolyspline );
            // Drawn last, so the body rectangle's edges stay visible over the fill.
            Rendering.DrawRectangle( engine, circle );
        }

        [Category( "Calculation" )]
        [Description( "The type of model to be used." )]
        [CycadElement]
        public new eSeparationModel Model
        {
            get
            {
                return base.Model;
            }
            // Assigns to the base only when the value actually changes, so setting the same model
            // again does not reach the base setter.
            set
            {
                if( this.Model != value )
                {
                    base.Model = value;
                }
            }
        }

        [XmlIgnore]
        [Category( "Calculation" )]
        [Description( "Parameter Property Editor" )]
        [Hookable( true )]
        [InvalidateOnChanged( true )]
        [MergableProperty( false )]
        [CycadElement]
        [Editor( typeof( UISeparatorBaseParameterEventEditor ), typeof( UITypeEditor ) )]
        public new string Parameters
        {
            get
            {
                return base.Parameters;
            }
            set
            {
                base.Parameters = value;
            }
        }

        [XmlIgnore]
        [Category( "Calculation" )]
        [Description( "Separation factors for each component in feed stream" )]
        [Hookable( true )]
        [InvalidateOnChanged( true )]
        [MergableProperty( false )]
        [Editor( typeof( UISeparatorBaseParameterEventEditor ), typeof( UITypeEditor ) )]
        public new ArrayList SeparationsList
        {
            get
            {
                if( base.SeparationsList != null )
                {
                    return base.SeparationsList;
                }
                return null;
            }
            // The changing and changed events fire only when a different list instance is
            // assigned. They wrap the base assignment in that order.
            set
            {
                if( base.SeparationsList != value )
                {
                    base.RaisePropertyChangingEvent( "SeparationsList", true );
                    base.SeparationsList = value;
                    base.RaisePropertyChangedEvent( "SeparationsList", true );
                }
            }
        }

        public override void XmlProcessUnit( XmlNode node, XmlDocument doc )
        {
            base.XmlProcessUnit( node, doc );
        }

        /// <summary>
        /// The ports are renamed before PositionConnectionPoints runs, because that method finds
        /// them by the new names "Tops" and "Bottoms". If the order were swapped, the product
        /// labels and the bottoms position would be skipped.
        /// </summary>
        protected override void OnAddToDiagram( Document document )
        {
            base.OnAddToDiagram( document );
            this.ReplaceConnectionPointName( "Outlet", "Tops" );
            this.ReplaceConnectionPointName( "Separated", "Bottoms" );
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }

        [Browsable( false )]
        public override string FriendlyProcessName
        {
            get
            {
                return "Column Seperator";
            }
        }

        [Browsable( false )]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Column Separator";
            }
        }

        [Browsable( false )]
        public override string EquipmentCode
        {
            get
            {
                return "CLM";
            }
        }

        /// <summary>
        /// Removes any "Wash Water" and "Wash" ports. It then labels the tops and bottoms products
        /// and moves bottoms to the centre left. Each step runs only if its port exists, so the
        /// method can be called again after the ports are gone.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if( this.ConnectionPoints.Contains( "Wash Water" ) )
            {
                // The index is checked against the collection bounds before RemoveAt, so a lookup
                // that returns -1 removes nothing.
                int where = this.ConnectionPoints.IndexOf( this.ConnectionPoints[ "Wash Water" ] );
                if( ( where >= 0 ) && ( where < this.ConnectionPoints.Count ) )
                {
                    this.ConnectionPoints.RemoveAt( where );
                }
            }
            if( this.ConnectionPoints.Contains( "Wash" ) )
            {
                int where = this.ConnectionPoints.IndexOf( this.ConnectionPoints[ "Wash" ] );
                if( ( where >= 0 ) && ( where < this.ConnectionPoints.Count ) )
                {
                    this.ConnectionPoints.RemoveAt( where );
                }
            }
            if( this.ConnectionPoints.Contains( "Tops" ) )
            {
                this.ConnectionPoints[ "Tops" ].Product = "Separator Tops";
            }
            if( this.ConnectionPoints.Contains( "Bottoms" ) )
            {
                this.ConnectionPoints[ "Bottoms" ].PositionType = ElementPointPositionType.CenterLeft;
                this.ConnectionPoints[ "Bottoms" ].Product = "Separator Bottoms";
            }
        }
    }
}
