using System;
using System.Drawing;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Used to describe the cost of movement for this object.
	/// </summary>
	/// <remarks>
	/// This structure contains two values describing the cost in movement across the diagram.
	/// </remarks>
	public struct MovementCost
	{
		private SizeF distance;
		private int turns;

		/// <summary>
		/// Initializes a new Node Cost.
		/// </summary>
		/// <param name="distance">The distance cost in a two dimensional metric's dimension provided by SizeF.</param>
		/// <param name="turns">The number of discrete changes in direction.</param>
		/// <exception cref="System.ArgumentException">The value of 'distance' cannot be negative. -or- The value of 'turns' cannot be negative.</exception>
		public MovementCost(SizeF distance, int turns)
		{
			// Width and height are checked separately, and zero is allowed, so Empty and a cost
			// along a single axis are both valid.
			if (distance.Width < 0 || distance.Height < 0)
			{
				throw new ArgumentException("Invalid value. Cannot be negative.", "distance");
			}
			if (turns < 0)
			{
				throw new ArgumentException("Invalid value. Cannot be negative.", "turns");
			}

			// Both fields are assigned only after both checks pass, so a rejected argument never
			// leaves a half-built value.
			this.distance = distance;
			this.turns = turns;
		}

		/// <summary>
		/// Gets an empty instance of MovementCost which has a distance of zero and a turns of zero.
		/// </summary>
		public static MovementCost Empty
		{
			// A new value is built on each read. It is equal to default(MovementCost), because
			// both fields are zero.
			get { return new MovementCost(SizeF.Empty, 0); }
		}

		/// <summary>
		/// Gets the distance cost. Cannot be negative.
		/// </summary>
		public SizeF Distance
		{
			get {return this.distance;}
			set
			{
				// This is the same non-negative rule the constructor applies to distance, so a set
				// cannot make a cost the constructor would reject.
				if (value.Width < 0 || value.Height < 0)
				{
					throw new ArgumentException("Invalid value. Cannot be negative.", "value");
				}
				this.distance = value;
			}
		}

		/// <summary>
		/// Gets the turns cost.
		/// </summary>
		public int Turns
		{
			get {return this.turns;}
			set {this.turns = value;}
		}
	}
}
