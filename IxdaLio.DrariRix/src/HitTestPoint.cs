using System;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// A candidate point of the hit test search around an element: where it is, the pad
	/// width tested there, and the directions in which the search goes on from it.
	/// </summary>
	internal sealed class HitTestPoint
	{
		private Point2D location;
		private MeasurementUnit padWidth;
		private HitTestDirection nextAnalyzedLocations;

		public HitTestPoint(Point2D location, MeasurementUnit padWidth, HitTestDirection nextAnalyzedLocations)
		{
			this.location = location;
			this.padWidth = padWidth;
			this.nextAnalyzedLocations = nextAnalyzedLocations;
		}

		public Point2D Location
		{
			get { return this.location; }
		}

		public MeasurementUnit PadWidth
		{
			get { return this.padWidth; }
		}

		public HitTestDirection NextAnalyzedLocations
		{
			get { return this.nextAnalyzedLocations; }
		}
	}
}
