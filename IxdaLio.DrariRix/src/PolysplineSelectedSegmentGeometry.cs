using System;
using System.ComponentModel;
using System.Collections;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Exposes the control points of the polyspline's selected segment to the point editor. Points
	/// can be moved, but adding, removing or clearing throws NotSupportedException.
	/// </summary>
	internal sealed class PolysplineSelectedSegmentGeometry : IExposeGeometryPoints
	{
		private ElementPolyspline element;

		private ArrayList geometryControlPoints;
        
		/// <summary>
		/// Events are hooked here so that a change of selected segment invalidates the cached point
		/// list.
		/// </summary>
		internal PolysplineSelectedSegmentGeometry(ElementPolyspline element)
		{
			// Check parameters
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			
			// Attach
			this.element = element;
			
			// Hook events
			HookElementEvents();
		}

		/// <summary>
		/// Returns control points whose Geometry is the selected segment, in ControlPoints order.
		/// The list is empty when no segment is selected.
		/// </summary>
		private ArrayList CollectSegmentControlPoints()
		{
			// Create the list
			ArrayList pointList = new ArrayList();

			// Get the element
			IGeometry1DPrimitive geometry = element.SelectedSegment;
			if(geometry != null)
			{
				for(int index = 0;index < element.ControlPoints.Count;index++)
				{
					ControlPoint controlPoint = element.ControlPoints[index];

					// Check
					if(controlPoint.GetType().GetInterface(typeof(IGeometryControlPoint).FullName) != null)
					{
						IGeometryControlPoint geometryControlPoint = (IGeometryControlPoint)controlPoint;

						// Check
						if(geometryControlPoint.Geometry == geometry)
						{
							pointList.Add(controlPoint);
						}
					}
				}
			}

			// Return it
			return pointList;
		}

		int IExposeGeometryPoints.AddPoint(Point2D point)
		{
			// We can't add points to a polyspline segment in the editor
			throw new NotSupportedException("Adding or removing geometry points for " +
				"polyspline segment is not supported");
		}

		void IExposeGeometryPoints.ClearPoints()
		{
			// We can't remove points to a polyspline segment in the editor
			throw new NotSupportedException("Adding or removing geometry points for " +
				"polyspline segment is not supported");
		}

		/// <summary>
		/// Writes PointsCount points starting at array[index]. The array must have room for all of
		/// them.
		/// </summary>
		void IExposeGeometryPoints.CopyPointsTo(Point2D[] array, int index)
		{
			for(int pointIndex = 0;pointIndex < GeometryControlPoints.Count;pointIndex++)
			{
				array[pointIndex + index] = ((IExposeGeometryPoints)this).GetPoint(pointIndex);
			}
		}

		Point2D IExposeGeometryPoints.GetPoint(int index)
		{
			return (((ControlPoint)GeometryControlPoints[index])).Location;
		}

		IEnumerator IExposeGeometryPoints.GetPointsEnumerator()
		{
			// Create an array
			Point2D[] points = new Point2D[GeometryControlPoints.Count];
			
			// Copy control point list to array
			((IExposeGeometryPoints)this).CopyPointsTo(points, 0);

			// Create a collection
			Point2DCollection collection = new Point2DCollection(points, 0);

			// Return enumerator
			return collection.GetEnumerator();
		}

		void IExposeGeometryPoints.InsertPoint(int index, Point2D point)
		{
			// We can't add points to a polyspline segment in the editor
			throw new NotSupportedException("Adding or removing geometry points for " +
				"polyspline segment is not supported");
		}

		void IExposeGeometryPoints.RemovePoint(int index)
		{
			// We can't remove points to a polyspline segment in the editor
			throw new NotSupportedException("Adding or removing geometry points for " +
				"polyspline segment is not supported");
		}

		void IExposeGeometryPoints.SetPoint(int index, Point2D point)
		{
			// Obtain the control point location
			Point2D location = ((ControlPoint)GeometryControlPoints[index]).Location;

			// Move the control point
			((ControlPoint)GeometryControlPoints[index]).Move(new Size2D(point.X - location.X, point.Y - location.Y));
		}

		private void HookElementEvents()
		{
			// Hook the events of the element
			if(element != null)
			{
				// Hook the element property changed event
				element.PropertyChanged += new PropertyChangedEventHandler(OnElementPropertyChanged);
			}
		}
		
		private void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Check to see if the selected segment has been modified
			if(e.PropertyName == "SelectedSegment")
			{
				// Clear the control points
				geometryControlPoints = null;
			}
		}

		int IExposeGeometryPoints.MinNumberOfPointsInEditor
		{
			get
			{
				return 0;
			}
		}

		int IExposeGeometryPoints.PointsCount
		{
			get
			{
				return GeometryControlPoints.Count;
			}
		}

		bool IExposeGeometryPoints.PointsSynchronized
		{
			get
			{
				return GeometryControlPoints.IsSynchronized;
			}
		}

		object IExposeGeometryPoints.PointsSyncRoot
		{
			get
			{
				return GeometryControlPoints.SyncRoot;
			}
		}

		/// <summary>
		/// Built lazily. Null means the cache is stale.
		/// </summary>
		[Hookable(false)]
		[Recordable(false)]
		private ArrayList GeometryControlPoints
		{
			get
			{
				if(geometryControlPoints == null)
				{
					geometryControlPoints = CollectSegmentControlPoints();
				}

				return geometryControlPoints;
			}
		}
	}
}
