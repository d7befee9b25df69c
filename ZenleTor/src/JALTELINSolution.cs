using System;

namespace ZenleTor
{
    // JALTELINSolution has a vector (solution) and
	// outputs the value of the objective function for that solution)
	// JALTELINSolution can be compared to another JALTELINSolution
	// JALTELINSolution can be converted to a string description
	
	public class JALTELINSolution : IComparable<JALTELINSolution>
	{
		public double[] vector;  // the parameter
		public double value;    // objective function value

		public JALTELINSolution(double[] vector, object data)
		{
			// The vector is copied, so later changes to the caller's array do not alter this
			// solution.
			this.vector = new double[vector.Length];
			Array.Copy(vector, this.vector, vector.Length);
			this.value =JALTELINAmoebaMinimization.ObjectiveFunction(this.vector, data);
		}

		/// <summary>
		/// Sorts in ascending order of objective value, so Array.Sort puts the best solution at
		/// index 0.
		/// </summary>
		public int CompareTo(JALTELINSolution other)
		{
			if (this.value < other.value)
				return -1;
			else if (this.value > other.value)
				return 1;
			else
				return 0;
		}

		public override string ToString()
		{
			string s = "[ ";
			for (int j = 0; j < vector.Length; ++j)
			{
				// Pads non-negative values to line up with the minus sign of negative ones.
				if (vector[j] >= 0.0) s += " "; // Space for +1
				s += vector[j].ToString("F2") + " ";
			}
			s += "]  val = " + value.ToString("F4");
			return s;
		}
	}
}
