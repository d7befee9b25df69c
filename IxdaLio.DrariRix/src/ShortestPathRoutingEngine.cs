using System;
using System.Drawing;
using System.ComponentModel;
using IxdaLio.Serialization;
using System.Drawing.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The short path routing engine class.
	/// </summary>
	/// <remarks>
	/// The shortest path routing engine will calculate the shortest path between two 
	/// connector points.\n
	/// This implements the IRoutingEngine interface.
	/// </remarks>
	public class ShortestPathRoutingEngine : RoutingEngineBase, IRoutingEngine
	{
		/// <summary>
		///	Default constructor.
		/// </summary>
		/// <remarks>
		///	This constructor is not meant to be used in user code.
		/// </remarks>
		public ShortestPathRoutingEngine()
			: base()
		{
			
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="container">The routing engine container.</param>
		public ShortestPathRoutingEngine(IElementContainer container)
			: base(container)
		{

		}

		/// <summary>
		///	Constructor.
		/// </summary>
		/// <param name="archive">The archive from which to construct the routing engine instance.</param>
		/// <remarks>
		/// Constructor used for deserialization.
		/// </remarks>
		[Description("Constructor.")]
		protected ShortestPathRoutingEngine(StructuredDeserializationArchive archive)
			: base(archive)
		{

		}

		/// <summary>
		/// Clone of the internal state of ourselves to the given shallow copy object.
		/// </summary>
		/// <param name="shallowCopy">The shallow copy object to which to clone our internal state.</param>
		protected override void CloneInternals(IRoutingEngine shallowCopy)
		{
			//base class
			base.CloneInternals(shallowCopy);
		}

		/// <summary>
		/// Deserializes the object using the given context.
		/// </summary>
		/// <param name="archive">The archive from which to read the object.</param>
		[Description("Deserializes the object using the given context.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			//base class
			base.Deserialize(archive);

			//deserialize
			archive.ReadVersion(1, 0, 0, 0);
		}

		/// <summary>
		/// Gets the movement cost value.
		/// </summary>
		/// <param name="movementCost">The movement cost.</param>
		/// <param name="routeStartPoint">The starting point of the movement cost calculation.</param>
		/// <param name="routeEndPoint">The end point of the movement cost calculation.</param>
		/// <returns>The movement cost value.</returns>
		/// <remarks>
		/// This method will calculate the movement cost value between two points considering the routing cost and the distance.
		/// This method implements IRoutingEngine::GetMovementCostValue.
		/// </remarks>
		public override double GetMovementCostValue(MovementCost movementCost, PointF routeStartPoint, PointF routeEndPoint)
		{
			//calculate movement cost value
			double distanceValue = this.GetDistanceValue(movementCost.Distance, routeStartPoint, routeEndPoint);
			// The turn penalty is Turns/20 of the Manhattan distance; for example 2 turns over a
			// 30 by 40 step cost 0.1 × 70 = 7. The minimal-bending engine uses /4 here, so this
			// engine favours distance over fewer bends.
			double turnCostValue = (movementCost.Turns > 0 ? ((movementCost.Turns / 20.0) * (Math.Abs(routeStartPoint.X - routeEndPoint.X) + Math.Abs(routeStartPoint.Y - routeEndPoint.Y))) : 0);
			// When Turns is zero or less the cost is the distance value alone.
			return (distanceValue + turnCostValue);
		}

		/// <summary>
		/// Serializes the object using the given context.
		/// </summary>
		/// <param name="archive">The archive of which to store the object.</param>
		[Description("Serializes the object using the given context.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			//base class
			base.Serialize(archive);

			//serialize
			archive.WriteVersion(1, 0, 0, 0);
		}

		#region IRoutingEngine Members
		/// <summary>
		/// The friendly description of the routing engine.
		/// </summary>
		/// <remarks>
		///	This is used in the user interface such as the page setup dialog.\n
		///	This implements IRoutingEngine::Description.
		/// </remarks>
		[Browsable(false)]
		public override string Description
		{
			get
			{
				// This text and Name are fixed per engine and appear in the user interface, such
				// as the page setup dialog.
				return "Produces the routing path with shortest distance";
			}
		}

		/// <summary>
		/// The friendly user interface name of the routing engine.
		/// </summary>
		/// <remarks>
		///	This is used in the user interface such as the page setup dialog.\n
		///	This implements IRoutingEngine::Name.
		/// </remarks>
		[Browsable(false)]
		public override string Name
		{
			get
			{
				return "Shortest Path";
			}
		}
		#endregion
	}
}
