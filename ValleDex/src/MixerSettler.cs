/*
 * Defines a diagram element for a mixer-settler unit that owns an Agitator object and draws a
 * process symbol with that agitator placed over it. Serialization writes a version marker and then
 * the agitator after the base data, and reads them back in the same order. Cloning gives each copy
 * its own agitator clone. DrawShape draws the symbol and then the agitator only for the standard
 * drawing selection, and then calls the base drawing. When the element is added to a diagram, it
 * removes its Outlet point, places its other connection points relative to its bounding rectangle,
 * and moves its tag to the top right.
 */
using System;

using IxdaLio.DrariRix ;
using IxdaLio.DrariRix.Geometry2D ;
using IxdaLio.DrariRix.Measurement ;
using IxdaLio.Serialization ;

using DorvoTec ;


namespace ValleDex
{
	[IxdaLio.DrariRix.Library.CustomElementType ( "MixerSettler" , 
														 "Jane Doe" , 
														 "Steady State" )]
	[System.ComponentModel.TypeConverter (typeof (CycadElementTypeConverter))]
	public  class MixerSettler : SolventExtractionBase, IMixerSettler
	{
		/// <summary>
		/// Owned agitator. The initializer creates it for new elements, deserialization replaces
		/// it, and cloning copies it per instance. Its tag, type and location are all set through
		/// this element.
		/// </summary>
		public	Agitator					agitator = new Agitator () ;


		public MixerSettler ()
		{

			// Default size is 2.6 by 1.0 inch. Every symbol coordinate and connection point offset
			// below is a fraction of the bounding rectangle, so they scale with this size.
			this.Size = new Size2D (new MeasurementUnit ( 2.6 , MeasurementUnitType.Inch ) ,
									new MeasurementUnit ( 1.0 , MeasurementUnitType.Inch )) ;
			
			// Connectors attached to the agitator route around other elements by default.
			agitator.Behavior.ConnectorRouting = ConnectorRouting.DefaultAvoidingOthers;

		}

		/// <summary>
		/// The field initializer still runs here and creates a fresh agitator. The stored one
		/// replaces it when DeserializeObjectInfo reads the archive.
		/// </summary>
		[ System.ComponentModel.Description ( "Constructor.")]
		protected MixerSettler ( StructuredDeserializationArchive archive) : base ( archive )
		{
		}

		[ System.ComponentModel.Description ( "Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo ( StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo ( archive ) ;

			// The version is written between the base data and the agitator, so
			// DeserializeObjectInfo must read the same version before reading the object. Changing
			// only one side would misalign the stream.
			archive.WriteVersion ( 2 , 0 , 0 , 12 ) ;
			archive.WriteObject ( this.agitator ) ;

		}


		[ System.ComponentModel.Description ( "Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo ( StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo ( archive ) ;

			archive.ReadVersion ( 2 , 0 , 0 , 12 ) ;
			// The as cast leaves agitator null if the stored object is not an Agitator.
			this.agitator = archive.ReadObject () as Agitator ;

		}


		protected override void CloneInternals ( BaseObject	shallowCopy ,
												 bool		resetNontransferableData )
		{

			base.CloneInternals ( shallowCopy , resetNontransferableData ) ;

			// The base may pass a copy of another type. Only a MixerSettler copy receives a cloned
			// agitator, so the original and the copy do not share one.
			if ( !( shallowCopy is MixerSettler ))
			{
				return ;
			}
			( shallowCopy as MixerSettler).agitator = (Agitator)this.agitator.Clone () ;

		}

		[System.ComponentModel.Browsable ( false )]
		public	override string		FriendlyTypeName
		{
			get
			{
				return "MixerSettler" ;
			}
		}
		[System.ComponentModel.Browsable ( false ) ]
		public	override string			Description
		{
			get
			{
				
				return "MixerSettler" ;
			}
		}
				/// <summary>
		/// Draws the agitator on the shaft, a quarter of the width in from the right edge.
		/// </summary>
		private void DrawAgitator ( IRenderEngine engine )
		{
			// With Left 0 and Right 2.6 inch, the agitator sits at X = 2.6 - 2.6/4 = 1.95 inch on
			// the top edge. The location is recomputed on every draw, so it follows moves and
			// resizes.
			agitator.Location = new Point2D ( BoundingRectangle.Right - ( BoundingRectangle.Right - BoundingRectangle.Left ) / 4, BoundingRectangle.Top ) ;
			agitator.Render ( engine ) ;
		}

		protected override void DrawShape ( IRenderEngine engine )
		{
			// We assume the correct style has already been setup for the object.

			if ( DrawingSelection == eDrawingSelection.Standard )
			{
				// The symbol is drawn before the agitator, so the agitator appears over the filled
				// tank body. Other drawing selections skip both, and only the base drawing runs.
				DrawSymbol ( engine ) ;
				DrawAgitator ( engine ) ;

			}

			base.DrawShape ( engine );

		}

		/// <summary>
		/// Draws the tank as an open outline that is filled and then stroked. It adds a partition
		/// line at a quarter of the width, an optional flat lid line, and a shaft with short
		/// strokes and two small arcs near the right end. Every position is derived from the
		/// bounding rectangle.
		/// </summary>
		private void DrawSymbol ( IRenderEngine engine )
		{
			MeasurementUnit			delta = new MeasurementUnit () ;


			MeasurementUnit			deltaX = base.BoundingRectangle.Width ;
			MeasurementUnit			deltaY = base.BoundingRectangle.Height ;

			// steptangle is a quarter of the width and delta is an eighth. At 2.6 inch wide they
			// are 0.65 and 0.325 inch.
			MeasurementUnit			steptangle = deltaX / 4;
			delta						= steptangle / 2 ;


			Point2D					pt1 = new Point2D () ;
			pt1.Y = base.BoundingRectangle.Top ;
			pt1.X = base.BoundingRectangle.Left ;

			Point2D					pt2 = new Point2D () ;
			pt2.Y = base.BoundingRectangle.Top - delta / 4;
			pt2.X = base.BoundingRectangle.Left + steptangle ;


			Point2D					pt3 = new Point2D () ;
			pt3.Y = base.BoundingRectangle.Bottom ;
			pt3.X = base.BoundingRectangle.Left ;

			Point2D					pt4 = new Point2D () ;
			pt4.Y = base.BoundingRectangle.Bottom ;
			pt4.X = base.BoundingRectangle.Left + steptangle ;


			Point2D					pt5 = new Point2D () ;
			pt5.Y = (base.BoundingRectangle.Bottom + base.BoundingRectangle.Top) / 2 ;
			pt5.X = base.BoundingRectangle.Right  ;

			Point2D					pt6 = new Point2D () ;
			pt6.Y = (base.BoundingRectangle.Bottom  + base.BoundingRectangle.Top + delta / 2) / 2 ;
			pt6.X = base.BoundingRectangle.Left + steptangle ;

			Point2D					pt7 = new Point2D () ;
			pt7.Y = pt2.Y + delta / 2 + delta * 0.25 ;
			pt7.X = base.BoundingRectangle.Right ;

			Point2D					pt8 = new Point2D () ;
			pt8.Y = base.BoundingRectangle.Bottom ;
			pt8.X = (base.BoundingRectangle.Left + base.BoundingRectangle.Right)/ 2 ;

			Point2D					pt9 = new Point2D () ;
			pt9.Y = base.BoundingRectangle.Top ;
			pt9.X = (base.BoundingRectangle.Right + base.BoundingRectangle.Left)/ 2 ;



			Point2D					pt10 = new Point2D () ;
			pt10.Y = base.BoundingRectangle.Bottom ;
			pt10.X = base.BoundingRectangle.Left ;

			Point2D					pt11 = new Point2D () ;
			pt11.Y = base.BoundingRectangle.Bottom ;
			pt11.X = base.BoundingRectangle.Right ;

			Point2D					pt12 = new Point2D () ;
			pt12.Y = base.BoundingRectangle.Top ;
			pt12.X = base.BoundingRectangle.Right ;


			Polyspline				pLine = new Polyspline () ;

			// The three lines run along the left side, the bottom and the right side, leaving the
			// top edge open. The lid switch below adds a top line only for a flat lid.
			Line					l1 = new Line ( pt1 , pt3 ) ;
			Line					l2 = new Line ( pt3 , pt11 ) ;
			Line					l3 = new Line ( pt11 , pt12 ) ;;

			pLine.AddToTail ( l1 ) ;
			pLine.AddToTail ( l2 ) ;
			pLine.AddToTail ( l3 ) ;

			// Filling before drawing keeps the outline visible over the fill.
			Rendering.FillGeometryPrimitive ( engine , pLine );
			Rendering.DrawGeometryPrimitive ( engine , pLine );


			Point2D					p1 = new Point2D () ;
			Point2D					p2 = new Point2D () ;

			// A fresh style with a 0.5 point outline is set for the inner lines and disposed at
			// the end of the block.
			using ( Style s = new Style ())
			{
				MeasurementUnit			outlineWeight = new MeasurementUnit ( 0.5 , MeasurementUnitType.Point ) ; 

				s.OutlineProperties.Weight = new LineWeight ( outlineWeight ) ;
				engine.Graphics.SetStyle ( s ) ;


				// The partition runs from Top offset by delta/3 down to Bottom, a quarter of the
				// width in from Left. At 2.6 inch wide that is 0.65 inch.
				p1.Y = base.BoundingRectangle.Top + delta / 3 ;
				p1.X = base.BoundingRectangle.Left + steptangle ;

				p2.Y = base.BoundingRectangle.Bottom;
				p2.X = base.BoundingRectangle.Left + steptangle ;

				Rendering.DrawLine ( engine , p1 , p2 );

				p1.Y = base.BoundingRectangle.Top + delta * 2 / 3;
				p1.X = base.BoundingRectangle.Right;

				p2.Y = base.BoundingRectangle.Top + delta * 2 / 3;
				p2.X = base.BoundingRectangle.Left;


				// Open draws nothing and Flat draws a line along the top edge. Any value not
				// listed here also draws nothing.
				switch ( this.Lid )
				{
					case eTankLid.Open :
						break;

					case eTankLid.Flat :

						Point2D					ptA = new Point2D () ;
						ptA.Y = base.BoundingRectangle.Top;
						ptA.X = base.BoundingRectangle.Left;

						Point2D					ptB = new Point2D () ;
						ptB.Y = base.BoundingRectangle.Top;
						ptB.X = base.BoundingRectangle.Right;


						Rendering.DrawLine ( engine , ptA , ptB );
					
						break;
				
				
				
				}



			}

			// A second style scope with the same 0.5 point weight covers the shaft drawing near
			// the right end.
			using ( Style s = new Style ())
			{
				MeasurementUnit			outlineWeight = new MeasurementUnit ( 0.5 , MeasurementUnitType.Point ) ; 

				s.OutlineProperties.Weight = new LineWeight ( outlineWeight ) ;
				engine.Graphics.SetStyle ( s ) ;

				MeasurementUnit			deltaX2 = base.BoundingRectangle.Width ;
				MeasurementUnit			deltaY2 = base.BoundingRectangle.Height ;



				pt2.Y = base.BoundingRectangle.Top ;
				pt2.X = base.BoundingRectangle.Right ;

				pt4.Y = base.BoundingRectangle.Bottom ;
				pt4.X = base.BoundingRectangle.Right ;

				pt3.X = base.BoundingRectangle.Left ;


				// The shaft X is a quarter of the width in from Right, the same X that
				// DrawAgitator uses. The shaft is inset by an eighth of the height at both ends,
				// which is 0.125 inch at 1.0 inch high.
				p1.X = pt2.X - deltaX2/ 4;
				p1.Y = pt2.Y + deltaY2/ 8;

				p2.X = pt2.X - deltaX2/ 4;
				p2.Y = pt4.Y - deltaY2 / 8;

				Rendering.DrawLine ( engine , p1 , p2 );


				// The second vertical stroke is an eighth of the width right of the shaft and
				// spans the lower half of the height.
				p1.X = pt2.X - deltaX2/ 4 + deltaX2 / 8;
				p1.Y = pt4.Y - deltaY2 * 4 / 8;

				p2.X = pt2.X - deltaX2/ 4 + deltaX2 / 8;
				p2.Y = pt4.Y ;

				Rendering.DrawLine ( engine , p1 , p2 );

				p1.X = pt2.X - deltaX2/ 4 + deltaX2 / 9;
				p1.Y = pt4.Y - deltaY2 / 4;

				p2.X = pt2.X - deltaX2/ 4 + deltaX2 / 9 + deltaX2 / 12;
				p2.Y = pt4.Y - deltaY2 / 4;

				p1.X = pt2.X - deltaX2/ 4 + deltaX2 / 9 + deltaX2 / 12;
				p1.Y = pt4.Y - deltaY2 / 4;

				p2.X = pt2.X - deltaX2/ 4 + deltaX2 / 9 + deltaX2 / 12;
				p2.Y = pt4.Y - deltaY2 / 4 - deltaY2/ 8;

				// The arc's bounding square is height/18 on each side, about 0.056 inch at 1.0
				// inch high. The 90 and 360 arguments are passed unchanged to the Arc constructor.
				IxdaLio.DrariRix.Geometry2D.Arc				arc1 = new IxdaLio.DrariRix.Geometry2D.Arc ( new IxdaLio.DrariRix.Geometry2D.Rectangle2D ( p1.X - deltaY2 / 18 , p1.Y - deltaY2 / 36 , deltaY2 / 18, deltaY2 / 18 ) , 90 , 360 );

				Rendering.DrawGeometryPrimitive ( engine , arc1 );


				// A horizontal stroke a twelfth of the width long sits a third of the height from
				// Top, followed by a vertical stroke an eighth of the height long at its right
				// end.
				p1.X = pt2.X - deltaX2/ 4  ;
				p1.Y = pt2.Y + deltaY2/ 3;

				p2.X = pt2.X - deltaX2/ 4 + deltaX2 / 12;
				p2.Y = pt2.Y + deltaY2/ 3;

				Rendering.DrawLine ( engine , p1 , p2 );

				p1.X = pt2.X - deltaX2/ 4 + deltaX2 / 12;
				p1.Y = pt2.Y + deltaY2/ 3;

				p2.X = pt2.X - deltaX2/ 4 + deltaX2 / 12;
				p2.Y = pt2.Y + deltaY2/ 3 - deltaY2/ 8;

				Rendering.DrawLine ( engine , p1 , p2 );

				// The second arc is offset from the end of the vertical stroke by height/18 plus
				// width/36 in X and by height/9 in Y.
				IxdaLio.DrariRix.Geometry2D.Arc				arc2 = new IxdaLio.DrariRix.Geometry2D.Arc ( new IxdaLio.DrariRix.Geometry2D.Rectangle2D ( p1.X - deltaY2 / 18 - deltaX2 / 36 , p1.Y - deltaY2 / 9  , deltaY2 / 18, deltaY2 / 18 ) , 90 , 360 );

				Rendering.DrawGeometryPrimitive ( engine , arc2 );




			}

		}




		/// <summary>
		/// Exposes the agitator's tag as a property of this element. The setter raises the changing
		/// and changed events only when the value differs, and it invalidates the element so the
		/// symbol redraws.
		/// </summary>
		[System.ComponentModel.Category ( "Process Unit" )]
		[System.ComponentModel.Description ( "The equipment number or tag." )]
		[CycadElementAttribute]
		public	EquipmentTagAndPositionNew	AgitatorTagAndPosition
		{
			get
			{
				return this.agitator.EquipmentTagAndPosition ;
			}
			set
			{
				if ( this.agitator.EquipmentTagAndPosition != value )
				{
					this.RaisePropertyChangingEvent ( "EquipmentTagAndPosition" , false ) ;


					this.agitator.EquipmentTagAndPosition = value ;
					this.Invalidate () ;

					this.RaisePropertyChangedEvent ( "EquipmentTagAndPosition" , false ) ;
				}


			}
		}

		/// <summary>
		/// Read-only access to the owned agitator. Callers get the same instance this element draws
		/// and serializes.
		/// </summary>
		public Agitator Agitator
		{
			get
			{
				return agitator ;
			}
		}
		/// <summary>
		/// Reads and writes the agitator's equipment type. As with the tag, events and invalidation
		/// happen only on an actual change.
		/// </summary>
		[System.ComponentModel.Category ( "Process Unit" )]
		[System.ComponentModel.Description ( "The equipment number or tag." )]
		[CycadElementAttribute]
		public	eAgitatorType				AgitatorType
		{
			get
			{
				return this.agitator.AgitationEquipment ;
			}
			set
			{
				if ( this.agitator.AgitationEquipment != value )
				{
					this.RaisePropertyChangingEvent ( "EquipmentTagAndPosition" , false ) ;


					this.agitator.AgitationEquipment = value ;
					this.Invalidate () ;

					this.RaisePropertyChangedEvent ( "EquipmentTagAndPosition" , false ) ;
				}


			}
		}


		/// <summary>
		/// Base setup runs first. Outlet is then removed before PositionConnectionPoints runs, so
		/// positioning works on the reduced set of points.
		/// </summary>
		protected override void OnAddToDiagram ( IxdaLio.DrariRix.Document document )
		{
			base.OnAddToDiagram ( document );

			RemoveConnectionPointName ( "Outlet" ) ;
			// Ensure the symbol is nicely displayed with ports next to enclsoure
			PositionConnectionPoints () ;
			ColorAllConnectionPoints () ;
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopRight  ;

		}

		[System.ComponentModel.Browsable ( false ) ]
		public override string FriendlyProcessName
		{
			get
			{
				return ( "SX Mixer Settler" ) ;
			}
		}

		[System.ComponentModel.Browsable ( false ) ]
		public override string FriendlyFullProcessName
		{
			get
			{
				return ( "SX Mixer Settler" ) ;
			}
		}

		[System.ComponentModel.Browsable ( false ) ]
		public override string EquipmentCode
		{
			get
			{
				return ( "SXM" ) ;
			}
		}

        /// <summary>
        /// When present, input1 and input2 get Specified offsets of width/36 and width/18 with zero
        /// Y. At 2.6 inch wide these are about 0.072 and 0.144 inch.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            Point2D pt = new Point2D();

            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            pt.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
            pt.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);

            if (input1 != null)
            {
                pt.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                pt.X = width / 36;

                input1.PositionType = ElementPointPositionType.Specified;
                input1.Offset = new Point2DExtended(pt);
            }

            if (input2 != null)
            {
                pt.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                pt.X = width / 18;

                input2.PositionType = ElementPointPositionType.Specified;
                input2.Offset = new Point2DExtended(pt);

            }

            // This branch applies only if Outlet is still present, because OnAddToDiagram removes
            // it before calling this method.
            if (ConnectionPoints.Contains("Outlet"))
            {
                ConnectionPoints["Outlet"].Product = "SX Evaporation";
            }

            // Aqueous Out is anchored bottom-left and shifted by -height/4, and Organic Out is
            // anchored top-right and shifted by +height/4. At 1.0 inch high the shift is 0.25 inch
            // each way.
            if (ConnectionPoints.Contains("Aqueous Out"))
            {
                pt.X = width* 0;
                pt.Y = -height / 4;

                // pt is reused across branches, so each branch sets both X and Y before copying it
                // into an offset.
                ConnectionPoints["Aqueous Out"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Aqueous Out"].PositionType = ElementPointPositionType.BottomLeft;
                ConnectionPoints["Aqueous Out"].Product = "SX Aqueous Product";
            }

            if (ConnectionPoints.Contains("Organic Out"))
            {
                pt.X = width * 0;
                pt.Y = height / 4;

                ConnectionPoints["Organic Out"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Organic Out"].PositionType = ElementPointPositionType.TopRight;
                ConnectionPoints["Organic Out"].Product = "SX Organic Product";
            }



            // Vent gets a zero offset, so it sits exactly on the top-center anchor.
            if (ConnectionPoints.Contains("Vent"))
            {
                pt.X = width * 0;
                pt.Y = height /4 * 0;

                ConnectionPoints["Vent"].Offset = (Point2DExtended)(pt);
                ConnectionPoints["Vent"].PositionType = ElementPointPositionType.TopCenter;

                ConnectionPoints["Vent"].Product = "SX Vent";
            }



        }

        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
    }

}
