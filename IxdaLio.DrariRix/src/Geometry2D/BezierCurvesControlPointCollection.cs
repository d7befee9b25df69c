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
	/// The control point pairs of the curves of a BezierCurves.
	/// </summary>
	public class BezierCurvesControlPointCollection : BezierCurvesItemCollection
	{
		public BezierCurvesControlPoints this[int index]
		{
			get { return (BezierCurvesControlPoints)InnerList[index]; }
		}
	}
}
