/*
 * Defines a nanofiltration separator element drawn as a filled rectangle crossed by six evenly
 * spaced vertical lines. It stores no fields of its own, so serialization adds only a version
 * marker after the base data, and cloning runs only the base copy. Several properties pass
 * straight through to the separator base, redeclared here to carry designer and editor attributes.
 * When the element is added to a diagram, it renames its outlet points to Concentrate and
 * Permeate, removes wash inputs if present, and places both outputs on its left side.
 */
using System;

using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Collections;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using IxdaLio.Serialization;

using DorvoTec;



namespace ValleDex
{
    [IxdaLio.DrariRix.Library.CustomElementType("Nanofiltration", "Jane", "Steady State")]
    [System.ComponentModel.Description("Nanofiltration")]
    [CycadElementAttribute("Nanofiltration")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class Nanofiltration : SeparatorBase, ISeparator
    {
        public Nanofiltration()
        {

            // Default size is 2.5 by 1.5 inch. The divider spacing and outlet offsets scale from
            // the resulting bounding rectangle.
            this.Size = new Size2D(new MeasurementUnit(2.5, MeasurementUnitType.Inch),
                                    new MeasurementUnit(1.5, MeasurementUnitType.Inch));

            	}


		[ System.ComponentModel.Description ( "Constructor.")]
		protected	Nanofiltration ( StructuredDeserializationArchive archive) : base ( archive )
		{
		}

        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // This marker must match the ReadVersion call in DeserializeObjectInfo, and nothing is
            // written after it.
            archive.WriteVersion(1, 0, 0, 1);
        }


		[ System.ComponentModel.Description ( "Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo ( StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo ( archive ) ;

			archive.ReadVersion ( 1 , 0 , 0 , 1 ) ;

 		}

		protected override void CloneInternals ( BaseObject	shallowCopy ,
												 bool		resetNontransferableData )
		{

			// There is no class-specific state to copy, so the clone depends entirely on the base.
			base.CloneInternals ( shallowCopy , resetNontransferableData ) ;


		}

		protected override void DrawShape ( IRenderEngine engine )
		{
			// Only the standard drawing selection adds the symbol. The base drawing runs
			// afterwards in every case.
			if ( DrawingSelection == eDrawingSelection.Standard )
			{

				DrawSymbol ( engine ) ;
			}

			base.DrawShape ( engine );

		}


		protected void DrawSymbol ( IRenderEngine engine )
		{
			MeasurementUnit			delta = new MeasurementUnit () ;

			// delta is 7.5 percent of the height, which is 0.1125 inch at 1.5 inch high. The
			// dividers extend past the rectangle by this amount at both top and bottom.
			delta = base.BoundingRectangle.Height * 0.075;
			


			// The rectangle is filled before it is outlined, so the border draws over the fill.
			Rendering.FillGeometryPrimitive ( engine , base.BoundingRectangle ) ;
			Rendering.DrawRectangle ( engine , base.BoundingRectangle ) ;


			// Now calc the dividing lines

			int			subDivisions = 6;

			MeasurementUnit			step = new MeasurementUnit () ;

			// Six lines split the width into seven equal gaps. At 2.5 inch wide each step is about
			// 0.357 inch.
			step = ( BoundingRectangle.Right - BoundingRectangle.Left ) / ( subDivisions + 1 ) ;

			Point2D			startPoint = new Point2D () ;

			startPoint.Y = BoundingRectangle.Top ;
			startPoint.X = BoundingRectangle.Left ;

			Point2D			pt1 = new Point2D () ;
			Point2D			pt2 = new Point2D () ;

			pt1.X = startPoint.X;
			pt2.X = startPoint.X;

			pt1.Y = startPoint.Y - delta;
			pt2.Y = startPoint.Y + delta + BoundingRectangle.Height;

            // X starts at Left and advances before each draw. No line lands on the left edge, and
            // the sixth line sits one step short of Right, at 6/7 of the width.
            for (int i = 0; i < subDivisions; i++)
            {
                pt1.X += step;
                pt2.X += step;

                Line line = new Line(pt1, pt2);

                Rendering.DrawGeometryPrimitive(engine, line);

            }





		}







        /// <summary>
        /// Passes through to the base list and is hidden from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ArrayList ComponentsList
        {
            get
            {
                return base.ComponentsList;
            }
            set
            {
                base.ComponentsList = value;
            }

        }


        [System.ComponentModel.Category("Calculation"),
         System.ComponentModel.Description("The type of model to be used.")]
        [CycadElementAttribute()]
        public eSeparationModel Model
        {
            get
            {
                return ( base.Model );
            }
            set
            {

                // The base Model is assigned only when the value actually differs.
                if ( base.Model  != value )
                {
                    base.Model = value;
                }

            }

        }

        /// <summary>
        /// Passes through to the base parameters. It is excluded from XML serialization and edited
        /// through the separator parameter editor, and the element invalidates when it changes.
        /// </summary>
        [System.ComponentModel.Category("Calculation"),
System.Xml.Serialization.XmlIgnore,
HookableAttribute(true),
System.ComponentModel.MergableProperty(false),
CycadElementAttribute(),
InvalidateOnChanged(true),
System.ComponentModel.Editor(typeof(UISeparatorBaseParameterEventEditor),
    typeof(UITypeEditor)),
Description("Parameter Property Editor")]
        public string Parameters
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


        [System.ComponentModel.Category("Calculation"),
System.Xml.Serialization.XmlIgnore,
HookableAttribute(true),
System.ComponentModel.MergableProperty(false),
System.ComponentModel.Editor(typeof(UISeparatorBaseParameterEventEditor), typeof(UITypeEditor)),
InvalidateOnChanged(true),
Description("Separation factors for each component in feed stream")]
        public ArrayList SeparationsList
        {
            get
            {
                if (( ( SeparatorBase ) this ).SeparationsList != null )
                {
                    return ( ( SeparatorBase ) this ).SeparationsList;
                }
                return null;
            }

            set
            {
                // ArrayList comparison is by reference. Assigning a different instance raises the
                // changing and changed events even when the contents match, while edits made
                // inside the current list raise none.
                if ( ( ( SeparatorBase ) this ).SeparationsList != value )
                {
                    this.RaisePropertyChangingEvent ( "SeparationsList" , true ) ;

                    ( ( SeparatorBase ) this ).SeparationsList = value ;

                    this.RaisePropertyChangedEvent ( "SeparationsList" , true ) ;
                }

            }

        }


        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }


       

		protected override void OnAddToDiagram ( IxdaLio.DrariRix.Document document )
		{
			// Renaming happens before positioning because PositionConnectionPoints looks the
			// points up by their new names, Concentrate and Permeate.
			base.OnAddToDiagram ( document );

			// Ensure the symbol is nicely displayed with ports next to enclsoure
			ReplaceConnectionPointName ( "Outlet" , "Concentrate" ) ;
			ReplaceConnectionPointName ( "Separated" , "Permeate" ) ;

			PositionConnectionPoints () ;

			ColorAllConnectionPoints () ;
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopRight  ;

		}

		[ System.ComponentModel.Browsable ( false ) ]
		public override string	FriendlyProcessName
		{
			get
			{
                return ("Nanofiltration") ;
            }
		}

		[ System.ComponentModel.Browsable ( false ) ]
		public override string	FriendlyFullProcessName
		{
			get
			{
                return ("Nanofiltration");
            }
		}

		[ System.ComponentModel.Browsable ( false ) ]
		public override string EquipmentCode
		{
			get
			{
				return ( "FNN" );
			}
		}


        protected override void PositionConnectionPoints()
        {
            Point2D pt = new Point2D();

            if (ConnectionPoints.Contains("Wash Water"))
            {
                // Each wash point is located by index and removed only when that index falls
                // inside the current list.
                int i = ConnectionPoints.IndexOf(ConnectionPoints["Wash Water"]);

                if (i >= 0 && i < ConnectionPoints.Count)
                {
                    ConnectionPoints.RemoveAt(i);
                }
            }


            if (ConnectionPoints.Contains("Wash"))
            {
                int i = ConnectionPoints.IndexOf(ConnectionPoints["Wash"]);

                if (i >= 0 && i < ConnectionPoints.Count)
                {
                    ConnectionPoints.RemoveAt(i);
                }
            }

            // Both outputs use the Left anchor. Concentrate is shifted by -0.3 of the height and
            // Permeate by +0.3, which is 0.45 inch either way at 1.5 inch high. The X term is
            // multiplied by zero, so neither output moves horizontally.
            if (ConnectionPoints.Contains("Concentrate"))
            {
                pt.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                pt.Y = -(BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.3;

                ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.Left;
                ConnectionPoints["Concentrate"].Product = "Nanofiltration Concentrate";
            }

            if (ConnectionPoints.Contains("Permeate"))
            {
                pt.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                pt.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.3;

                ConnectionPoints["Permeate"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Permeate"].PositionType = ElementPointPositionType.Left;
                ConnectionPoints["Permeate"].Product = "Nanofiltration Permeate";
            }
        }

    }
}
