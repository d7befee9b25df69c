/*
 * Gives typed access to the shared points; the indexer casts from InnerList, so an entry of
 * another type, which InnerListAdd accepts, throws InvalidCastException.
 */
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
	/// The shared points of a BezierCurves.
	/// </summary>
	public class BezierCurvesSharedPointCollection : BezierCurvesItemCollection
	{
		public BezierCurvesSharedPoint this[int index]
		{
			get { return (BezierCurvesSharedPoint)InnerList[index]; }
		}
	}
}
