/*
 * Lets a PrimitiveElement whose geometry is a Point2DCollection expose its points through
 * IExposeGeometryPoints. The stored points are untransformed: writes pass through
 * GetInvertedPoint, and reads pass through GetTransformedPoint when the transform queue is not
 * empty. For open figures, the first and last indices go through StartPoint and EndPoint instead.
 * It also offsets and scales the stored geometry, keeping SavedGeometryForScaling aligned with it,
 * and creates the Points wrapper lazily.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Poly primitive element.
	/// </summary>
	public abstract class PolyPrimitiveElement : PrimitiveElement, IExposeGeometryPoints
	{
		private ElementGeometryPoints points;


		protected PolyPrimitiveElement()
			: base()
		{
		}

		[Description("Constructor.")]
		protected PolyPrimitiveElement( StructuredDeserializationArchive archive )
			: base( archive )
		{
		}


		#region IExposeGeometryPoints Members

		int IExposeGeometryPoints.AddPoint( Point2D point )
		{
			return InternalGeometryPoints.Add( GetInvertedPoint( point ) );
		}

		void IExposeGeometryPoints.ClearPoints()
		{
			InternalGeometryPoints.Clear();
		}

		void IExposeGeometryPoints.CopyPointsTo( Point2D[] array, int index )
		{
			InternalGeometryPoints.CopyTo( array, index );
			// Transforms every array entry from index to the array's end, not only the entries
			// just copied.
			if ( !IsTransformQueueEmpty )
			{
				//Traverse the point array starting from index
				for( int i = index; i < array.Length; i++ )
				{
					array[i] = GetTransformedPoint( array[i] );
				}
			}
		}

		Point2D IExposeGeometryPoints.GetPoint( int index )
		{
			// For an open figure, index 0 and the last index read StartPoint and EndPoint; every
			// other index, and every index of a closed figure, reads the stored point transformed.
			bool isClosedFigure = IsClosedFigure;
			if( !isClosedFigure && index == 0 )
			{
				return StartPoint;
			}
			else if( !isClosedFigure && index == InternalGeometryPoints.Count - 1 )
			{
				return EndPoint;
			}

			return GetTransformedPoint( InternalGeometryPoints[index] );
		}

		IEnumerator IExposeGeometryPoints.GetPointsEnumerator()
		{
			if ( IsTransformQueueEmpty )
			{
				return InternalGeometryPoints.GetEnumerator();
			}

			// Create a clone and transformed the cloned points.
			Point2DCollection points = (Point2DCollection)InternalGeometryPoints.Clone();

			for( int i = 0; i < points.Count; i++ )
			{
				points[i] = GetTransformedPoint( points[i] );
			}

			// Return the transformed points enumerator.
			return points.GetEnumerator();
		}

		void IExposeGeometryPoints.InsertPoint( int index, Point2D point )
		{
			InternalGeometryPoints.Insert( index, GetInvertedPoint( point ) );
		}

		void IExposeGeometryPoints.RemovePoint( int index )
		{
			InternalGeometryPoints.RemoveAt( index );
		}

		void IExposeGeometryPoints.SetPoint( int index, Point2D point )
		{
			bool isClosedFigure = IsClosedFigure;
			if( !isClosedFigure && index == 0 )
			{
				StartPoint = point;
			}
			else if( !isClosedFigure && index == InternalGeometryPoints.Count - 1 )
			{
				EndPoint = point;
			}
			else
			{
				InternalGeometryPoints[index] = GetInvertedPoint( point );
			}
		}

		int IExposeGeometryPoints.MinNumberOfPointsInEditor
		{
			get
			{
				return InternalGeometryPoints.MinNumberOfPointsInEditor;
			}
		}


		int IExposeGeometryPoints.PointsCount
		{
			get
			{
				return InternalGeometryPoints.Count;
			}
		}

		bool IExposeGeometryPoints.PointsSynchronized
		{
			get
			{
				return true;
			}
		}

		object IExposeGeometryPoints.PointsSyncRoot
		{
			get
			{
				return null;
			}
		}

		#endregion


		#region overrides
		
		
		public override bool Move( IMeasurementUnit offsetX, IMeasurementUnit offsetY )
		{
			// A zero offset on both axes skips all work and returns true. A blocked move returns
			// false without changing anything.
			if( offsetX.Value != 0 || offsetY.Value != 0 )
			{
				if( !CanMove( offsetX, offsetY ) )
				{
					return false;
				}

				// The offset is mapped back through the element transform as a vector, since the
				// geometry is stored untransformed.
				Point2D offset = GetInvertedVector( new Point2D( offsetX, offsetY ) );
				// Set only around the Offset call and reset in finally, so it applies only to this
				// move, even if Offset throws.
				KeepCachedGeometryOnMove = true;
				try
				{
					InternalGeometry.Offset( offset );
				}
				finally
				{
					KeepCachedGeometryOnMove = false;
				}
				
				// The saved scaling snapshot is moved by the same offset, so it stays aligned with
				// the geometry.
				if(SavedGeometryForScaling != null &&
					Width.IsEmpty == false && Height.IsEmpty == false )
					{
						this.SavedGeometryForScaling.Offset( offset );
					}
			}
			return true;
		}

		public override bool Scale( float scaleX, float scaleY, Point2D point )
		{
			// Elements with fewer than 10 points are scaled by the base class; only larger point
			// sets take the path below.
			if(Points.Count < 10)
			{
				return base.Scale (scaleX, scaleY, point);
			}


			if( scaleX != 1f || scaleY != 1f )
			{
				if( !CanScale( scaleX, scaleY, point ) )
				{
					return false;
				}
				// The geometry is cloned only before the first scale while no snapshot exists and
				// both Width and Height are set. Later scales leave that snapshot untouched.
				if( SavedGeometryForScaling == null &&
					Width.IsEmpty == false && Height.IsEmpty == false)
				{
					SavedGeometryForScaling = InternalGeometry.Clone() as IGeometryPrimitive;
				}

				point = GetInvertedPoint( point );
				InternalGeometry.Scale( scaleX, scaleY, point );
			}

			return true;
		}
		#endregion
		
		#region protected members

		protected virtual ElementGeometryPoints CreateElementGeometryPoints()
		{
			return new ElementGeometryPoints( this );
		}
		#endregion

		#region Properties

		[Hookable( false )]
		[Recordable( false )]
		private Point2DCollection InternalGeometryPoints
		{
			// Returns null when the geometry is not a Point2DCollection.
			get { return InternalGeometry as Point2DCollection; }
		}

		[RefreshProperties( RefreshProperties.All )]
		[Recordable(false)]
		[Hookable( false )]
		[TypeConverter( typeof( StaticNamePoint2DCollectionConverter ) )]
		[Description("Collection of points that define the element geometry.")]
		[MergableProperty( false )]
		[Category("Size and location")]
		[BrowseInCartesianCoordinates( true )]
		public ElementGeometryPoints Points
		{
			get
			{
				// Creates the wrapper on first read, but not while the element is disposed or
				// disposing, so it returns null then if none was created earlier.
				if ( points == null && !Disposed && !Disposing )
				{
					points = CreateElementGeometryPoints();
				}
				return points;
			}
		}

		#endregion


		#region IDispose Members
		
		protected override void ExecuteDispose()
		{
			// Drops the Points wrapper so it is not reused after disposal; the Points getter will
			// not recreate it once the element is disposed.
			this.points = null;
			base.ExecuteDispose ();
		}
		#endregion
		
	}
}
