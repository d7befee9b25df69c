using System;
using System.ComponentModel;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// A straight line element: a polyline of exactly a start and an end point.
	/// </summary>
	public class ElementLine : ElementLines
	{
		public ElementLine()
		{
		}

		public ElementLine(Point2D startPoint, Point2D endPoint)
			: base(new Lines(new Point2D[] { startPoint, endPoint }, 0))
		{
		}

		[Description("Constructor.")]
		protected ElementLine(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>
		/// Gets a value indicating the friendly type name for the element.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				// As in ElementLines, a name customised by a derived class is kept.
				string result = "Line";
				string baseFriendlyTypeName = base.FriendlyTypeName;
				if (baseFriendlyTypeName != "Polyline")
				{
					result = baseFriendlyTypeName;
				}
				return result;
			}
		}
	}

	/// <summary>
	/// A straight line that connects two elements through its start and end plug points.
	/// </summary>
	public class ConnectorLine : ElementLine, IConnector
	{
		public ConnectorLine()
		{
		}

		public ConnectorLine(Point2D startPoint, Point2D endPoint)
			: base(startPoint, endPoint)
		{
		}

		[Description("Constructor.")]
		protected ConnectorLine(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>
		/// Builds the behavior of a connector: routed through, rotated only by moving its ends.
		/// </summary>
		protected override ElementBehavior BuildBehavior()
		{
			ElementBehavior behavior = base.BuildBehavior();
			behavior.ShowInSelectedState = DefaultAttributesFor1DElementInSelectedState
				^ ShowElementAttributes.ForRotation;
			behavior.ConnectorRouting = ConnectorRouting.RouteThrough;
			return behavior;
		}

		/// <summary>
		/// Builds the start (index 0) and end (index 1) plug points.
		/// </summary>
		protected override PlugPointCollection BuildPlugPoints()
		{
			PlugPointCollection plugPoints = new PlugPointCollection(this);
			plugPoints.DelayCollectionChangedEvent(true, false);
			try
			{
				plugPoints.Add(new RoutingLinePlugPoint(PlugPointType.Start, ElementPointPositionType.StartPoint));
				plugPoints.Add(new RoutingLinePlugPoint(PlugPointType.End, ElementPointPositionType.EndPoint));
			}
			finally
			{
				plugPoints.DelayCollectionChangedEvent(false, false);
			}
			return plugPoints;
		}

		/// <summary>
		/// A connector connects only through its plug points, never dynamically.
		/// </summary>
		public override bool CanGlueDynamically()
		{
			return false;
		}

		/// <summary>
		/// Gets the plug point at the start or the end of the connector.
		/// </summary>
		public PlugPoint GetPlugPoint(PlugPointType type)
		{
			switch (type)
			{
				case PlugPointType.Start:
					return PlugPoints[0];
				case PlugPointType.End:
					return PlugPoints[1];
				default:
					throw new NotImplementedException(String.Format("Support for PlugPointType.{0} is not implemented", type));
			}
		}

		[Hookable(false)]
		Element IConnector.Element
		{
			get { return this; }
		}

		/// <summary>
		/// Gets a value indicating the friendly type name for the element.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string result = "LineConnector";
				string baseFriendlyTypeName = base.FriendlyTypeName;
				if (baseFriendlyTypeName != "Line")
				{
					result = baseFriendlyTypeName;
				}
				return result;
			}
		}
	}
}
