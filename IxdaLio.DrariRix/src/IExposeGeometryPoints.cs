/*
 * Indexed point-list access to an object's geometry: add, insert, set, get, remove, clear, copy
 * out and enumerate. It also exposes a sync root and a minimum point count for the editor.
 */
using System.Collections;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix {
	public interface IExposeGeometryPoints { 

		int AddPoint(Point2D point);

		void ClearPoints();

		void CopyPointsTo(Point2D[] array, int index);

		Point2D GetPoint(int index);

		IEnumerator GetPointsEnumerator();

		void InsertPoint(int index, Point2D point);

		void RemovePoint(int index);

		void SetPoint(int index, Point2D point);

		int MinNumberOfPointsInEditor { get; }

		int PointsCount { get; }

		bool PointsSynchronized { get; }

		object PointsSyncRoot { get; }
	}
}
