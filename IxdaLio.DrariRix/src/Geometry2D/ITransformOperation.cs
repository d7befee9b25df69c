using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// One operation (translate, rotate, scale, skew, flip) of a TransformOperationQueue.
	/// </summary>
	public interface ITransformOperation : ICloneable
	{
		/// <summary>
		/// Raised after a property of the operation changed.
		/// </summary>
		event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised before a property of the operation changes.
		/// </summary>
		event PropertyChangedEventHandler PropertyChanging;

		/// <summary>
		/// Indicates whether the operation is the identity transform.
		/// </summary>
		bool IsEmpty { get; }

		/// <summary>
		/// Appends the operation to the matrix, whose coordinates are in unitType.
		/// </summary>
		void Apply(Matrix matrix, MeasurementUnitType unitType);

		/// <summary>
		/// Indicates whether the given operation can be merged into this one.
		/// </summary>
		bool CanMerge(ITransformOperation operation);

		/// <summary>
		/// Merges the given operation into this one.
		/// </summary>
		void Merge(ITransformOperation operation);

		/// <summary>
		/// Returns the operation that undoes this one.
		/// </summary>
		ITransformOperation Invert();
	}
}
