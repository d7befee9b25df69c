/*
 * Holds a tree node together with a minimum and a maximum MeasurementUnit range; the public
 * constructor sets them, and they are exposed read-only.
 */
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	internal sealed class TreeLayoutConstraint
	{
		MeasurementUnit maxRange;
		MeasurementUnit minRange;
		Generator.TreeNode node;

		/// <summary>
		/// This constructor sets empty ranges and no node, and it is not callable from outside.
		/// </summary>
		private TreeLayoutConstraint() 
		{
			minRange = MeasurementUnit.Empty;
			maxRange = MeasurementUnit.Empty;
			node = null;
		}

		public TreeLayoutConstraint(MeasurementUnit minRange, MeasurementUnit maxRange, Generator.TreeNode node)
		{
			this.minRange = minRange;
			this.maxRange = maxRange;
			this.node = node;
		}
	
		public MeasurementUnit MaxRange { get { return maxRange; } }

		public MeasurementUnit MinRange { get { return minRange; } }

		public Generator.TreeNode Node { get { return node; } }
	}
}
