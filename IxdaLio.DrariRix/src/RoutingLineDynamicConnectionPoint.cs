using System;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Dynamic connection point assigned to a routing line.
	/// </summary>
	public class RoutingLineDynamicConnectionPoint : DynamicConnectionPoint, System.ICloneable
	{
		/// <summary>
		/// The relative distance from the start of the routing line.
		/// </summary>
		private UnitPercentage relativeDistanceFromStart;

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		[System.ComponentModel.Description("Constructor.")]
		protected RoutingLineDynamicConnectionPoint(StructuredDeserializationArchive archive) 
			: base(archive)
		{
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public RoutingLineDynamicConnectionPoint() 
			: base(null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="location">The location.</param>
		/// <param name="dissolveWhenNoConnections">Should the connection point stay in the element 
		/// without any connections.</param>
		public RoutingLineDynamicConnectionPoint(ConnectionPointType type, Element owner, Point2D location, 
			bool dissolveWhenNoConnections) 
			: base(type, ElementPointPositionType.Custom, dissolveWhenNoConnections)
		{
			// The owner must be set before the relative distance is computed, because that
			// computation casts Owner to ElementRoutingLine.
			this.SetOwner(owner);
			this.InitializeRelativeDistance(location);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="location">The location.</param>
		/// <param name="name">The name.</param>
		/// <param name="dissolveWhenNoConnections">Should the connection point stay in the element 
		/// without any connections.</param>
		public RoutingLineDynamicConnectionPoint(ConnectionPointType type, Element owner, Point2D location, 
			string name, bool dissolveWhenNoConnections) 
			: base(type, ElementPointPositionType.Custom, name, dissolveWhenNoConnections)
		{
			this.SetOwner(owner);
			this.InitializeRelativeDistance(location);
		}

		/// <summary>
		/// Implementation of System.ICloneable.
		/// </summary>
		/// <returns>Clone of the object.</returns>
		public override object Clone()
		{
			RoutingLineDynamicConnectionPoint result = 
				new RoutingLineDynamicConnectionPoint(this.Type, this.Owner, this.Location, this.Name, 
				this.DissolveWhenNoConnections);
			result.FillColor = this.FillColor;
			result.OutlineColor = this.OutlineColor;
			result.ShapeSize = this.ShapeSize;
			result.ShapeType = this.ShapeType;
			result.ConnectionsLimit = this.ConnectionsLimit;
			result.AllowNoConnections = this.AllowNoConnections;
			// The relative distance is copied directly; the constructor recomputes it from
			// Location, and copying keeps the clone identical to the source.
			result.relativeDistanceFromStart = this.relativeDistanceFromStart;
			result.Locked = this.Locked;
			result.rarelyModifiedPropertiesNeedSerialization = 
				this.rarelyModifiedPropertiesNeedSerialization;
			return result;
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to deserialize the object from.</param>
		[System.ComponentModel.Description("Deserializes the object using the given archive.")]
		public override void Deserialize(IxdaLio.Serialization.StructuredDeserializationArchive archive)
		{
			base.Deserialize (archive);
			// The version is read after the base data and must match the order written in
			// Serialize.
			archive.ReadVersion((byte)1, (byte)0, (byte)0, (byte)0);
			this.relativeDistanceFromStart = DomSerializationHelper.ReadUnitPercentage(archive);
		}

		/// <summary>
		/// Implementation of the DynamicConnectionPoint.GetCustomElementPointLocation.
		/// </summary>
		protected override Point2D GetCustomElementPointLocation()
		{
			ElementRoutingLine element = (ElementRoutingLine)Owner;
			MeasurementUnit totalLength = MeasurementUnit.Empty;
			// A routing line with n routing points has n + 1 bridge segments.
			int elementCount = element.RoutingPoints.Count + 1;
			for(int i = 0; i < elementCount; i++)
			{
				Line line = element.GetBridgeLine(i);
				totalLength += line.Length;
			}
			// RelativeDistanceFromStart holds a percentage, so it is divided by 100; for example,
			// a total length of 200 at 25 percent gives a distance of 50.
			MeasurementUnit distance = totalLength*(this.RelativeDistanceFromStart.Value/100.0);
			totalLength = MeasurementUnit.Empty;
			for(int i = 0; i < elementCount; i++)
			{
				Line line = element.GetBridgeLine(i);
				totalLength += line.Length;
				// The last segment is always accepted so that rounding, or a percentage above 100,
				// still yields a point on the final segment instead of reaching the throw.
				if(totalLength >= distance || i == elementCount - 1)
				{
					// Steps back from the segment end along its angle by the part of the segment
					// past the target distance; for example, a cumulative length of 60 with a
					// distance of 50 lands 10 units before the end point.
					IxdaLio.DrariRix.Measurement.MeasurementUnit rest = totalLength - distance;
					IxdaLio.DrariRix.Measurement.Angle angle = line.Angle;
					Point2D endPoint = line.EndPoint;
					return new IxdaLio.DrariRix.Geometry2D.Point2D(
						endPoint.X - System.Math.Cos(angle.Radian)*rest,
						line.EndPoint.Y - System.Math.Sin(angle.Radian)*rest);
				}
			}
			throw new System.Exception("Failed to calculate the location for the routing line dynamic connection point");
		}

		/// <summary>
		/// Initializes the relative distance from the start of the routing line.
		/// </summary>
		/// <param name="location">The location.</param>
		protected void InitializeRelativeDistance(Point2D location)
		{
            ElementRoutingLine element = (ElementRoutingLine)Owner;
			IxdaLio.DrariRix.Measurement.MeasurementUnit totalLength = MeasurementUnit.Empty;
            IxdaLio.DrariRix.Measurement.MeasurementUnit distance = MeasurementUnit.Empty;
			int elementCount = element.RoutingPoints.Count+ 1;
            bool distanceSet = false;
			for(int i = 0; i < elementCount; i++)
			{
				Line line = element.GetBridgeLine(i);
				totalLength += line.Length;
                // Once the segment containing the location is found, later segments only add to
                // the total length.
                if(!distanceSet)
                {
				    if(line.Contains(location))
				    {
                        distance += new Line(line.StartPoint, location).Length;
                        distanceSet = true;
                    }
                    else
                    {
                        // While the location has not been found, the distance tracks the full
                        // length so far, so the distance on the containing segment is added on top
                        // of all earlier segments.
                        distance = totalLength;
                    }
				}
			}
            // The distance is scaled by 100 to store a percentage of the total length; a location
            // that lies on no segment ends up at 100 percent.
            this.relativeDistanceFromStart = new UnitPercentage(distance*100, totalLength);
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to serialize the object to.</param>
		[System.ComponentModel.Description("Serializes the object using the given archive.")]
		public override void Serialize(IxdaLio.Serialization.StructuredSerializationArchive archive)
		{
			base.Serialize (archive);
			// The version is written after the base data and must match the read order in
			// Deserialize.
			archive.WriteVersion((byte)1, (byte)0, (byte)0, (byte)0);
			DomSerializationHelper.WriteUnitPercentage(archive, this.relativeDistanceFromStart);
		}

		/// <summary>
		/// Overridden to provide description of the connection point.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string Description
		{
			get
			{
				return string.Format("Dynamic connection point - {0}", this.Type);
			}
		}

		/// <summary>
		/// Gets the relative distance from the start of the routing line.
		/// </summary>
		protected IxdaLio.DrariRix.Measurement.UnitPercentage RelativeDistanceFromStart
		{
			get
			{
				return this.relativeDistanceFromStart;
			}
		}
	}
}
