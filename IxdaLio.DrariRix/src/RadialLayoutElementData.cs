using System;
using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// What the radial layout engine works out for one tree node: its size, its angular widths
	/// (in the units CalculateElementAngularWidth gives) and its sector in degrees.
	/// </summary>
	internal class RadialLayoutElementData
	{
		private RadialLayoutEngine engine;
		private TreeNode node;
		private Size2D nodeSize = Size2D.Empty;
		private MeasurementUnit minDistanceToParent = MeasurementUnit.Empty;
		private double elementAngularWidth;
		private double childrenAngularWidth;
		private double sectorStartAngle;
		private double sectorSweepAngle;

		public RadialLayoutElementData(RadialLayoutEngine engine, TreeNode node)
		{
			this.engine = engine;
			this.node = node;
		}

		/// <summary>
		/// The size of the node's element.
		/// </summary>
		public Size2D NodeSize
		{
			get { return nodeSize; }
			set { nodeSize = value; }
		}

		/// <summary>
		/// The diagonal of the node's size: the diameter of the circle around the element.
		/// </summary>
		public MeasurementUnit Diameter
		{
			get
			{
				double width = nodeSize.Width.Inch;
				double height = nodeSize.Height.Inch;
				return MeasurementUnit.Convert(new MeasurementUnit(Math.Sqrt(width * width + height * height), MeasurementUnitType.Inch), nodeSize.Width.UnitType);
			}
		}

		/// <summary>
		/// The least distance between the centres of the parent and this node.
		/// </summary>
		public MeasurementUnit MinDistanceToParent
		{
			get { return minDistanceToParent; }
			set { minDistanceToParent = value; }
		}

		/// <summary>
		/// The distance at which the node is placed from its parent.
		/// </summary>
		public MeasurementUnit DistanceToParent
		{
			get { return minDistanceToParent; }
		}

		public double ElementAngularWidth
		{
			get { return elementAngularWidth; }
			set { elementAngularWidth = value; }
		}

		public double ChildrenAngularWidth
		{
			get { return childrenAngularWidth; }
			set { childrenAngularWidth = value; }
		}

		/// <summary>
		/// The angular width the node's subtree needs: the wider of its own and its children's.
		/// </summary>
		public double SubtreeAngularWidth
		{
			get { return Math.Max(elementAngularWidth, childrenAngularWidth); }
		}

		public double SectorStartAngle
		{
			get { return sectorStartAngle; }
			set { sectorStartAngle = value; }
		}

		public double SectorSweepAngle
		{
			get { return sectorSweepAngle; }
			set { sectorSweepAngle = value; }
		}
	}
}
