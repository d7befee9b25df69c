namespace IxdaLio.DrariRix.Geometry2D
{
	#region Using directives

	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Runtime.Serialization.Formatters.Soap;
	using System.Windows.Forms;

	using IxdaLio.Serialization;
	using IxdaLio.DrariRix.Measurement;

	#endregion


	/// <summary>
	/// 	<para>Polyline is a collection of <see cref="Point2D"/>.</para>
	/// </summary>
	public class Lines : Point2DCollection, IGeometry1DPrimitive
	{
		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Lines"/> instance
		/// </summary>
		public Lines()
			: base( 2 )
		{ }

		/// <summary>
		/// Serialization constructor
		/// </summary>
		/// <param name="archive"></param>
		[Description( "Constructor." )]
		private Lines( StructuredDeserializationArchive archive )
			: base( archive )
		{ }

		/// <summary>
		/// Creates a new <see cref="Lines"/> instance based on an array of <see cref="Point2D"/> objects.
		/// </summary>
		/// <param name="array">The array of <see cref="Point2D"/>.</param>
		/// <param name="index">The index in the source array in which serialization should start. Zero by default.</param>
		public Lines( Point2D[] array, int index )
			: base( array, index, 2 )
		{ }

		/// <summary>
		/// Creates a new <see cref="Lines"/> instance based on an array of <see cref="PointF"/> objects measured in indicated unit type.
		/// </summary>
		/// <param name="array">The array of <see cref="PointF"/>.</param>
		/// <param name="unitType">The type of the unit that the array of <see cref="PointF"/> are measured in.</param>
		/// <param name="index">The index in the source array in which serialization should start. Zero by default.</param>
		public Lines( PointF[] array, MeasurementUnitType unitType, int index )
			: base( array, unitType, index, 2 )
		{ }

		/// <summary>
		/// Creates a new <see cref="Lines"/> instance based on an array of <see cref="PointF"/> objects measured in inches with specified horizontal and vertical resolution.
		/// </summary>
		/// <param name="array">The array of <see cref="PointF"/>.</param>
		/// <param name="dpiX">The value of horizontal pixels per inch.</param>
		/// <param name="dpiY">The value of vertical pixels per inch.</param>
		/// <param name="index">The index in the source array in which serialization should start. Zero by default.</param>
		public Lines( PointF[] array, float dpiX, float dpiY, int index )
			: base( array, dpiX, dpiY, index, 2 )
		{ }

		#endregion

		#region Methods

		/// <summary>
		/// Converts this <see cref="Lines"/> into an array of <see cref="PointF"/> objects
		/// and adds it to the current figure in the specified <see cref="GraphicsPath"/> . 
		/// </summary>
		/// <param name="path">The <see cref="GraphicsPath"/> to which the line will be added.</param>
		/// <param name="unitType">The unit type the points are converted to.</param>
		public void AddToGraphicsPath( GraphicsPath path, MeasurementUnitType unitType )
		{
			AddToGraphicsPath( path, unitType, false );
		}

		/// <summary>
		/// Converts this <see cref="Lines"/> into an array of <see cref="PointF"/> objects
		/// and adds it to the current figure in the specified <see cref="GraphicsPath"/> . 
		/// </summary>
		/// <param name="path">The <see cref="GraphicsPath"/> to which the line will be added.</param>
		/// <param name="unitType">The unit type the points are converted to.</param>
		/// <param name="flatten">Not used by this primitive.</param>
		public void AddToGraphicsPath( GraphicsPath path, MeasurementUnitType unitType, bool flatten )
		{
			// This check runs even when the polyline is empty, so a null path always throws.
			if ( path == null )
			{
				throw new ArgumentNullException( "path" );
			}

			// Fewer than two points add nothing to the path and set no marker.
			if ( !this.IsEmpty )
			{
				PointF[] points = new PointF[ this.Count ];
				this.CopyTo( points, unitType, 0 );

				//add the line to the graphics path
				path.AddLines( points );
				
				// Sets a marker after the added lines.
				path.SetMarkers();

				return;
			}
		}

		/// <summary>
		/// Breaks the <see cref="Lines"/> at given <paramref name="breakPoint"/> for a given line with specified <paramref name="index"/> value.
		/// </summary>
		/// <param name="index">The zero-based index of the line to be broken.</param>
		/// <param name="breakPoint">The break point on the breakline.</param>
		public void BreakLine( int index, Point2D breakPoint )
		{
			// Valid segment indices run from 0 to LineCount - 1, so a polyline with fewer than two
			// points has no segment to break and always throws here.
			if ( index < 0 || index >= this.LineCount )
			{
				throw new ArgumentOutOfRangeException( "index" );
			}

			// insert the break point at the specified line index.
			this.Insert( index + 1, breakPoint );
		}

		/// <summary>
		/// Makes a copy of <see cref="Lines"/>.
		/// </summary>
		/// <returns>A copy of <see cref="Lines"/></returns>
		public object Clone()
		{
			// The copy is filled through InnerList rather than Add, so any handling that Add
			// performs is skipped for the copied points.
			Lines polyline = new Lines();

			foreach( Point2D point in this.List )
			{
				polyline.InnerList.Add( point );
			}

			return polyline;
		}

		/// <summary>
		/// Collapses given range of lines starting from the first line index <paramref name="indexFirstLine"/> 
		/// and ending the last line index <paramref name="indexLastLine"/>.<br/>
		/// The given range will replaced with single line starting from start point of first line and ending
		/// at end point of last line.<br/>
		/// For example consider a breakline having points ( 1,1 ), ( 20,10 ), ( 30,20 ), ( 43,46 ), ( 70,76 ) and ( 80,100 ).<br/>
		/// Now this breakline has 5 linear segments, if we use this method to collapse lines starting from first line, index 0
		/// (first line created by the first and second point) and ending at last line, index 4 
		/// (last line created by the last and second last point) then after collapsing lines this breakline will 
		/// be a ( 1,1 ), ( 80, 100 ) breakline with only one linear segment.
		/// </summary>
		/// <param name="indexFirstLine">The index of the line where the collapsing is starting.</param>
		/// <param name="indexLastLine">The index of the line where the collapsing is ending.</param>
		/// <exception cref="ArgumentOutOfRangeException">If <paramref name="indexLastLine"/> or <paramref name="indexFirstLine"/> is less 
		/// than zero or greater than number of lines minus one.</exception>
		/// <exception cref="ArgumentException">If <paramref name="indexLastLine"/> is coming before <paramref name="indexFirstLine"/>.</exception>
		public void CollapseLines( int indexFirstLine, int indexLastLine )
		{
			// This check runs before range validation, so equal indices return without error even
			// when both are out of range.
			if ( indexFirstLine == indexLastLine ) // No need to do anything
			{
				return;
			}

			if ( indexFirstLine < 0 || indexFirstLine >= this.LineCount )
			{
				throw new ArgumentOutOfRangeException( "indexFirstLine" );
			}
			
			if ( indexLastLine < 0 || indexLastLine >= this.LineCount )
			{
				throw new ArgumentOutOfRangeException( "indexLastLine" );
			}

			// After the two range checks, this is the only ordering rule left; the equal case has
			// already returned.
			if ( indexLastLine < indexFirstLine )
			{
				throw new ArgumentException( "indexLastLine must be larger than indexFirstLine" );
			}

			// Remove all points after the first point up to and including
			// the start point of the last line.
			for ( int count = 0; count < indexLastLine - indexFirstLine; count++ )
			{
				this.List.RemoveAt( indexFirstLine + 1 );
			}
		}

		/// <summary>
		/// Determines whether or not this <see cref="Lines"/> contains a specified Point in two dimensional world.
		/// </summary>
		/// <param name="point">Point to check if it lies inside this line.</param>
		/// <returns><b>True</b> if specified <paramref name="point"/> lies inside this line; <b>False</b> otherwise.</returns>
		public bool Contains( Point2D point )
		{
			// Fewer than two points count as empty, so a single point never contains anything.
			if ( this.IsEmpty )
			{
				return false;
			}

			return GenericGeometry2D.Contains( this, point );
		}

		/// <summary>
		/// Determines whether or not this <see cref="Lines"/> contains a specified Point in two dimensional world.
		/// </summary>
		/// <param name="point">Point to check if it lies inside this line.</param>
		/// <param name="outlineWeight">outline weight used to fill the line.</param>
		/// <returns><b>True</b> if specified <paramref name="point"/> lies inside this line; <b>False</b> otherwise.</returns>
		public bool Contains( Point2D point, IMeasurementUnit outlineWeight )
		{
			if ( this.IsEmpty )
			{
				return false;
			}

			return GenericGeometry2D.Contains( this, point, outlineWeight );
		}

		/// <summary>
		/// Determines whether or not this <see cref="Lines"/> contains the specified Point including its outline.
		/// </summary>
		/// <param name="point">Point to check if it lies on or inside this line.</param>
		/// <returns><b>True</b> if specified <paramref name="point"/> lies on the line outline or inside line; <b>False</b> otherwise.</returns>
		public bool ContainsOnOutline( Point2D point )
		{
			if ( this.IsEmpty )
			{
				return false;
			}

			return GenericGeometry2D.ContainsOnOutline( this, point );
		}

		/// <summary>
		/// Determines whether or not this <see cref="Lines"/> contains the specified Point including its outline.
		/// </summary>
		/// <param name="point">Point to check if it lies on or inside this line.</param>
		/// <param name="outlineWeight">the outline weight to use.</param>
		/// <returns><b>True</b> if specified <paramref name="point"/> lies on the line outline or inside line; <b>False</b> otherwise.</returns>
		public bool ContainsOnOutline( Point2D point, IMeasurementUnit outlineWeight )
		{
			if ( this.IsEmpty )
			{
				return false;
			}

			return GenericGeometry2D.ContainsOnOutline( this, point, outlineWeight );
		}

		/// <summary>
		/// Copies this <see cref="Lines"/>from the specified <see cref="Lines"/>.
		/// </summary>
		/// <param name="source">The <see cref="Lines"/> from which to get copied.</param>
		public void CopyFrom( Lines source )
		{
			if ( source == null )
			{
				throw new ArgumentNullException( "source" );
			}

			base.CopyFrom( source );
		}

		/// <summary>
		/// Copies this object from indicated primitive.
		/// </summary>
		/// <param name="primitive">Primitive to derive this object from.</param>
		void IGeometryPrimitive.CopyFrom( IGeometryPrimitive primitive )
		{
			// Any primitive that is not a Lines becomes null here, so the call throws
			// ArgumentNullException rather than copying.
			this.CopyFrom( primitive as Lines );
		}

		/// <summary>
		/// Inverse transforms the geometry.
		/// </summary>
		/// <param name="transforms">Transforms to inverse.</param>		
		/// <returns>2D geometry (<see cref="Lines"/>) which is behind in the transformation(s) specified.</returns>
		IGeometryPrimitive IGeometryPrimitive.Invert( TransformOperationQueue transforms )
		{
			if ( transforms == null )
			{
				throw new ArgumentNullException( "transforms" );
			}

			// Get all the points to transform.
			bool success;
			Point2D[] points = new Point2D[this.Count];
			this.CopyTo( points, 0 );
			// The points are inverted in the local array; this polyline is never modified.
			transforms.InvertPoints( points, out success );
			// A null result signals that the queue could not be inverted. Callers must check for
			// it.
			if ( !success )
			{
				return null;
			}

			// A new polyline is built from the results, so the caller receives a separate object.
			Lines polyline = new Lines();
			for ( int count = 0; count < points.Length; count++ )
			{
				polyline.Add( points[count] );
			}

			return polyline;
		}

		/// <summary>
		/// Transforms the geometry with indicated transforms.
		/// </summary>
		/// <param name="transforms">The transforms to use.</param>
		/// <returns>2D geometry (<see cref="Lines"/>) which is changed after applying the transformation(s) specified.</returns>
		IGeometryPrimitive IGeometryPrimitive.Transform( TransformOperationQueue transforms )
		{
			if ( transforms == null )
			{
				throw new ArgumentNullException( "transforms" );
			}

			// Get all the points to transform.
			Point2D[] points = new Point2D[this.Count];
			this.CopyTo( points, 0 );
			// The points are transformed in the local array, so this polyline keeps its
			// coordinates.
			transforms.TransformPoints( points );

			Lines polyline = new Lines();

			for ( int count = 0; count < points.Length; count++ )
			{
				polyline.Add( points[count] );
			}

			return polyline;
		}

		/// <summary>
		/// Indicates whether this <see cref="Lines"/> is equal to a specified object.
		/// </summary>
		/// <param name="obj">An object to be compared with current <see cref="Lines"/>.</param>
		/// <returns><b>True</b> if this <see cref="Lines"/> equals the specified object; <b>false</b> otherwise.</returns>
		public override bool Equals( object obj )
		{
			if ( obj == null )
			{
				return false;
			}

			if ( !( obj is Lines ) )
			{
				return false;
			}

			Lines polyline = ( Lines ) obj;

			// compare sizes
			if ( this.Count != polyline.Count )
			{
				return false;
			}

			// The comparison depends on order: the same points in reverse order are not equal.
			for ( int count = 0; count < this.Count; count++ )
			{
				if ( !this[ count ].Equals( ( object ) polyline[ count ] ) ) 
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns a hash code for this <see cref="Lines"/>.
		/// </summary>
		/// <returns>The hash code for this <see cref="Lines"/>.</returns>
		public override int GetHashCode() 
		{
			return base.GetHashCode();
		}


		/// <summary>
		/// Gets the straight <see cref="Line"/> formed between the points stored at index and index plus one.
		/// </summary>
		/// <param name="index">The zero-based index into the line.</param>
		/// <returns>The <see cref="Line"/> formed between the points stored at index and index plus one.</returns>
		public Line GetLine( int index )
		{
			if ( index < 0 || index >= this.LineCount )
			{
				throw new ArgumentOutOfRangeException( "index" );
			}

			Point2D start = this[ index ];
			Point2D end = this[ index + 1 ];

			return new Line( start, end );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Lines"/> are equal.
		/// </summary>
		/// <param name="polyline1">The first <see cref="Lines"/> to compare.</param>
		/// <param name="polyline2">The second <see cref="Lines"/> to compare</param>
		/// <returns><b>True</b> if the two <see cref="Lines"/> are equal; false otherwise.</returns>
		public static bool operator ==( Lines polyline1, Lines polyline2 )
		{
			// The casts to object keep these null checks from calling this operator again.
			if ( ( object ) polyline1 == null && ( object ) polyline2 == null )
			{
				return true;
			}

			// Exactly one null operand gives false. Otherwise the result comes from the
			// point-by-point Equals.
			return ( ( ( object ) polyline1 != null ) && ( ( object ) polyline2 != null ) 
				&& polyline1.Equals( polyline2 ) );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Lines"/> are not equal.
		/// </summary>
		/// <param name="polyline1">The first <see cref="Lines"/> to compare.</param>
		/// <param name="polyline2">The second <see cref="Lines"/> to compare</param>
		/// <returns><b>True</b> if the two <see cref="Lines"/> are not equal; false otherwise.</returns>
		public static bool operator !=( Lines polyline1, Lines polyline2 )
		{
			if ( ( object ) polyline1 == null && ( object ) polyline2 == null )
			{
				return false;
			}

			// This mirrors operator ==, so the two operators always return opposite results.
			return ( ( ( object ) polyline1 == null ) || ( ( object ) polyline2 == null )
				||!polyline1.Equals( polyline2 ) );
		}

		/// <summary>
		/// Removes a line straight and single line from the given index <paramref name="indexLine"/>.
		/// The last line is removed by removing the end point; any other line by removing the point stored at that index.
		/// </summary>
		/// <param name="indexLine">The index of the line to remove.</param>
		/// <exception cref="ArgumentOutOfRangeException">If <paramref name="indexLine"/> is less than 
		/// zero or greater than number of lines minus one.</exception>
		public void RemoveLine( int indexLine )
		{
			// Only indices of existing segments are accepted, so a polyline with fewer than two
			// points always throws.
			if ( indexLine < 0 || indexLine >= this.LineCount )
			{
				throw new ArgumentOutOfRangeException( "indexLine" );
			}

			// For the last line remove the point after the given index,
			// which is the end point.
			if ( indexLine == this.LineCount - 1 )
			{
				// Removing the final point drops the last segment, and the previous segment
				// becomes the new end.
				this.List.RemoveAt( indexLine + 1 );
			}
			// Otherwise remove the point at the given index.
			else
			{
				// Removing the start point of this segment joins the previous segment to the
				// following point. For index 0, the first point simply drops away, so the
				// remaining shape stays unchanged.
				this.List.RemoveAt( indexLine );
			}
		}

		/// <summary>
		/// Renders the fill area using graphics.
		/// </summary>
/// <param name="graphics">A graphics interface to render.</param>
		public void RenderFill( IRenderGraphics graphics )
		{
			if ( !this.IsEmpty )
			{
				PointF[]  points = new PointF[ this.Count ];
				// The points are converted to the unit type of the graphics target, so callers do
				// not convert them beforehand.
				this.CopyTo( points, graphics.UnitType, 0 );

				//fills the area enclosed by the points
				graphics.FillPolygon( points );
			}
		}

		/// <summary>
		/// Renders an outline of shape using graphics.
		/// </summary>
		/// <param name="graphics">A graphics interface to render.</param>
		public void RenderOutline( IRenderGraphics graphics )
		{
			if ( !this.IsEmpty )
			{
					PointF[]  points = new PointF[ this.Count ];
					this.CopyTo( points, graphics.UnitType, 0 );

					//draws the connected lines
					graphics.DrawLines( points );
			}
		}

		/// <summary>
		/// Reverses start and end points of the breakline.
		/// </summary>
		/// <returns>A breakline with reversed start and end points.</returns>
		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			Lines polyline = new Lines();

			// Every point is copied in reverse order, not only the two ends. The new polyline's
			// start is this polyline's end, and its end is this polyline's start.
			for ( int count = this.Count - 1; count >= 0; count-- )
			{
				polyline.Add( this[ count ] );
			}

			return polyline;
		}

		/// <summary>
		/// Converts this <see cref="Lines"/> to a <see cref="CardinalCurve"/>.
		/// </summary>
		/// <returns>The <see cref="CardinalCurve"/> represented by this <see cref="Lines"/>.</returns>
		public CardinalCurve ToCardinalCurve()
		{
			CardinalCurve curve = new CardinalCurve();

			for ( int count = 0; count < this.Count; count++ )
			{
				curve.Add( this[ count ] );
			}

			// A single segment gets its center point inserted, so the curve receives three points
			// instead of two. For example, (0,0),(10,20) becomes (0,0),(5,10),(10,20) when the
			// center is the midpoint.
			if ( this.Count == 2 )
			{
				Point2D midPoint = new Line( this.StartPoint, this.EndPoint ).CenterPoint;
				curve.Insert( 1, midPoint );
			}

			return curve;
		}

		/// <summary>
		/// Converts this <see cref="Lines"/> to an <see cref="Element"/>.
		/// </summary>
		/// <returns>An <see cref="Element"/> instance from current <see cref="Lines"/>.</returns>
		public Element ToElement()
		{
			return new ElementLines( this );
		}

		/// <summary>
		/// Converts this <see cref="Lines"/> to a <see cref="Path"/>.
		/// </summary>
		/// <param name="closeFigure">Whether to close the figure.</param>
		/// <returns>A <see cref="Path"/> from current <see cref="Lines"/>.</returns>
		public Path ToPath( bool closeFigure )
		{
			return GenericGeometry2D.ConvertToPath( this, closeFigure );
		}

		/// <summary>
		/// Converts this <see cref="Lines"/> to a <see cref="Polygon"/>.
		/// </summary>
		/// <returns>The <see cref="Polygon"/> represented by this <see cref="Lines"/>.</returns>
		public Polygon ToPolygon()
		{
			Polygon polygon = new Polygon();
			
			for ( int count = 0; count < this.Count; count++ )
			{
				// A repeated closing point is dropped only when there are more than three points.
				// A closed triangle stored as 4 points becomes a 3-point polygon, while 3 points
				// whose ends coincide are kept as they are.
				if ( count == this.Count - 1 && this.Count > 3 && this.StartPoint == this.EndPoint )
				{
					continue;
				}
				
				polygon.Add( this[ count ] );
			}

			return polygon;
		}

		/// <summary>
		/// Converts this <see cref="Lines"/> to a <see cref="Polyspline"/>.
		/// </summary>
		/// <returns>The <see cref="Polyspline"/> represented by this <see cref="Lines"/>.</returns>
		public Polyspline ToPolyspline()
		{
			Polyspline curve = new Polyspline();

			// Each segment is appended as its own Line, so an empty polyline yields an empty
			// polyspline.
			for ( int count = 0; count < this.LineCount; count++ )
			{
				Line line = this.GetLine( count );
				curve.AddToTail( line );
			}

			return curve;
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Gets the bounding <see cref="Rectangle2D"/> of this <see cref="Lines"/> structure 
		/// measured in user defined unit.
		/// </summary>
		[RecordableAttribute( false )]
		[Browsable( false )]
		public Rectangle2D Bounds
		{
			get
			{
				return GenericGeometry2D.GetBounds( this, false );
			}
		}

		/// <summary>
		/// Gets whether or not a breakline is closed.
		/// </summary>
		[Browsable( false )]
		public bool Closed
		{
			get
			{
				// This type is always an open chain. A repeated end point does not make it report
				// as closed.
				return false;
			}
		}

		/// <summary>
		/// Gets and Sets the ending point of this <see cref="Lines"/>.
		/// </summary>
		[Browsable( false )]
		[RecordableAttribute( false )]
		[HookableAttribute( false )]
		public Point2D EndPoint
		{
			get
			{
				if ( this.Count != 0 )
				{
					// With Count - 1 segments, index LineCount is the last point.
					return this[ this.LineCount ];
				}

				return Point2D.Empty;
			}
			set
			{
				if ( this.Count == 0 )
				{
					// With no points, both the start and the end are set to the same value, which
					// makes the first segment have zero length.
					this[ 0 ] = value;
					this[ 1 ] = value;
				}
				else
				{
					this[ this.LineCount ] = value;
				}
			}
		}

		/// <summary>
		/// Gets whether this <see cref="Lines"/> is empty.
		/// </summary>
		[Browsable( false )]
		public bool IsEmpty
		{
			get
			{
				// A single point has no segment, so it counts as empty here even though Count is
				// 1.
				return ( this.LineCount < 1 );
			}
		}

		/// <summary>
		/// Gets the number of straight lines in a breakline.
		/// </summary>
		[Browsable( false )]
		public int LineCount
		{
			get
			{
				if ( this.Count != 0 )
				{
					// N points form N - 1 connected segments. For example, 6 points give 5 lines.
					return this.Count - 1;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Gets and Sets the start point of this <see cref="Lines"/>.
		/// </summary>
		[Browsable( false )]
		[RecordableAttribute( false )]
		[HookableAttribute( false )]
		public Point2D StartPoint 
		{
			get
			{
				if ( this.Count != 0 )
				{
					return this[ 0 ];
				}

				return Point2D.Empty;
			}
			set
			{
				if ( this.Count == 0 )
				{
					// This mirrors EndPoint: on an empty polyline, the start and end are both set
					// to the value.
					this[ 0 ] = value;
					this[ 1 ] = value;
				}
				else
				{
					this[ 0 ] = value;
				}
			}
		} 

		#endregion
	}
}
