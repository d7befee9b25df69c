using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	///	The routing line plug point class.
	/// </summary>
	public class RoutingLinePlugPoint : PlugPoint, ICloneable
	{
		/// <summary>
		/// A constructor.
		/// </summary>
		/// <param name="archive">A deserialization context from which to deserialize this object.</param>
		[Description("Constructor.")]
		protected RoutingLinePlugPoint(IxdaLio.Serialization.StructuredDeserializationArchive archive)
			: base(archive)
		{

		}

		/// <summary>
		/// Initializes a new instance with the given plug point properties.
		/// </summary>
		/// <param name="type">Plug point type.</param>
		/// <param name="position">Plug point position.</param>
		public RoutingLinePlugPoint(PlugPointType type, ElementPointPositionType position)
			: base(type, position)
		{
		
		}

		/// <summary>
		/// Initializes a new instance with the given plug point properties.
		/// </summary>
		/// <param name="type">Plug point type.</param>
		/// <param name="position">Plug point position.</param>
		/// <param name="offset">Plug point offset with respect to element bounds corner.</param>
		public RoutingLinePlugPoint(PlugPointType type, ElementPointPositionType position, Point2DExtended offset)
			: base(type, position, offset)
		{
			
		}

		/// <summary>
		/// Creates an exact copy of the RoutingLinePlugPoint object.
		/// </summary>
		public override object Clone()
		{
			//Create instance of plug point.
			RoutingLinePlugPoint plugPoint = new RoutingLinePlugPoint(this.Type, this.PositionType, this.Offset);

			//Copy properties.
			plugPoint.FillColor = this.FillColor;
			// Only these appearance and lock settings are copied onto the new instance built from
			// type, position and offset; the owner is not carried over.
			plugPoint.OutlineColor = this.OutlineColor;
			plugPoint.ShapeSize = this.ShapeSize;
			plugPoint.ShapeType = this.ShapeType;
			plugPoint.Locked = this.Locked;
			// Direct access to the base field copies its flag without going through any property
			// logic.
			plugPoint.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return plugPoint;
		}

		/// <summary>
		/// Creates a selectable link proxy element based on connector owner.
		/// </summary>
		protected override Element CreateProxyForInteractiveMove()
		{
			//Create proxy from ownner's clone.
			bool cloneOwner = !(this.Owner is RoutingConnector) ||
				((this.Owner as RoutingConnector).RerouteAutomatically == false ||
				this.Owner.Page == null || this.Owner.Page.Elements.Count <= 50);

			// For an automatically rerouting connector on a page with more than 50 elements, a
			// plain line between the inverted end points is used instead of a full clone, so a
			// drag does not copy and reroute a heavy connector. A missing owner gives no proxy.
			Element proxy = (this.Owner == null) ? null :
				(cloneOwner ? this.Owner.Clone() as Element :
				new ElementLine(this.Owner.GetInvertedPoint(this.Owner.StartPoint), this.Owner.GetInvertedPoint(this.Owner.EndPoint)));

			// The proxy points back to the real connector through ProxyOwner, shows no text, and
			// keeps its plug points visible during the drag.
			if(proxy != null)
			{
				//Set proxy owner to owner.
				proxy.ProxyOwner = this.Owner;

				//Clear owner's text.
				proxy.Text = string.Empty;

				//Set proxy attributes.
				ElementBehavior behavior = proxy.Behavior;
				behavior.ShowInNormalState |= ShowElementAttributes.PlugPoints;
			}
			return proxy;
		}
	}
}
