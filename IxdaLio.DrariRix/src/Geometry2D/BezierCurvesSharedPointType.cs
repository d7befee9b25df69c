using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// How the two control points on either side of a shared point of a BezierCurves move together.
	/// </summary>
	public enum BezierCurvesSharedPointType
	{
		/// <summary>
		/// The control points move independently.
		/// </summary>
		Cubic,
		/// <summary>
		/// The control points stay on one line through the shared point, at the same distance.
		/// </summary>
		Symmetric,
		/// <summary>
		/// The control points stay on one line through the shared point, each at its own distance.
		/// </summary>
		Asymmetric,
		/// <summary>
		/// The curves only share the point: same as Cubic.
		/// </summary>
		Connected = Cubic
	}
}
