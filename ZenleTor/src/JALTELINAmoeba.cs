using System;
using DorvoTec;

namespace ZenleTor
{
    // JALTELINAmoeba has a collection of JALTELINSolution objects
	// and procedures to create them using a computation
	// and replacement strategy
	
	public class JALTELINAmoeba
	{
		public int amoebaSize;
        public int dim;
        public JALTELINSolution[] solutions;
		public double minX;
		public double maxX;
		public double alpha;
		public double beta;
		public double gamma;
		public int maxLoop;
		private object data;

		public JALTELINAmoeba(int amoebaSize, int dim, double[] v, int maxLoop, object _data, double[] guess)
		{
			this.amoebaSize = amoebaSize;
			this.dim = dim;

			this.data = _data;
			this.alpha = 1.0;
			this.beta = 0.5;
			this.gamma = 2.0;

			this.maxLoop = maxLoop;
			this.solutions = new JALTELINSolution[amoebaSize];
			for (int i = 0; i < solutions.Length; ++i)
			{
				for (int j = 0; j < this.dim; ++j)
				{
					// Vertex i scales guess[i-1] by 1.2 and every other coordinate by 0.8. With
					// guess {10, 2} this gives {8, 1.6}, {12, 1.6} and {8, 2.4}. The guess needs
					// at least dim entries, and the caller's v array is overwritten.
					v[j] = (i == j + 1) ? 1.2 : 0.8;
                    v[j] = v[j] * guess[j];


				}
				this.solutions[i] = new JALTELINSolution(v, data);
			}
			// Every later step relies on solutions being sorted with the best first and the worst
			// last.
			Array.Sort(solutions);
		}

		public JALTELINSolution Centroid()
		{
			double[] c = new double[dim];  // centroid of clock (all but worst)
			for (int i = 0; i < amoebaSize - 1; ++i)
			{
				for (int j = 0; j < dim; ++j)
				{
					c[j] += solutions[i].vector[j];
				}
			}
			for (int j = 0; j < dim; ++j)
			{
				c[j] = c[j] / (amoebaSize - 1);
			}

			return new JALTELINSolution(c, data);
		}

		public JALTELINSolution Reflected(JALTELINSolution centroid)
		{
			double[] r = new double[dim];
			double[] p = solutions[amoebaSize - 1].vector;

			for (int j = 0; j < dim; ++j)
			{
				// With alpha 1 this is 2c - p, so centroid (2, 2) and worst (4, 0) give (0, 4).
				r[j] = (1.0 + alpha) * centroid.vector[j] - alpha * p[j];
			}
			return new JALTELINSolution(r, data);
		}

		public JALTELINSolution Expanded(JALTELINSolution reflected, JALTELINSolution centroid)
		{
			double[] ex = new double[dim];
			for (int j = 0; j < dim; ++j)
			{
				// With gamma 2 this is 2r - c, so the example reflection (0, 4) expands to (-2,
				// 6).
				ex[j] = (gamma * reflected.vector[j]) +
				  ((1.0 - gamma) * centroid.vector[j]);
			}
			return new JALTELINSolution(ex, data);
		}

		public JALTELINSolution Contracted(JALTELINSolution centroid)
		{
			double[] con = new double[dim];
			double[] p = solutions[amoebaSize - 1].vector;

			for (int j = 0; j < dim; ++j)
			{
				// With beta 0.5 this is the midpoint of the worst vertex and the centroid, which
				// is (3, 1) in the example.
				con[j] = (beta * p[j]) + ((1.0 - beta) * centroid.vector[j]);
			}
			return new JALTELINSolution(con, data);
		}

		public void Shrink()
		{
			// Vertex 0, the best, stays in place while the others move halfway toward it.
			for (int i = 1; i < amoebaSize; ++i)
			{
				for (int j = 0; j < dim; ++j)
				{
					solutions[i].vector[j] = (solutions[i].vector[j] +
					  solutions[0].vector[j]) / 2;
					solutions[i].value = JALTELINAmoebaMinimization.ObjectiveFunction(solutions[i].vector, data);
				}
			}
			Array.Sort(solutions);
		}

		public void ReplaceWorst(JALTELINSolution newJALTELINSolution)
		{
			for (int j = 0; j < dim; ++j)
			{
				solutions[amoebaSize - 1].vector[j] = newJALTELINSolution.vector[j];
			}
			solutions[amoebaSize - 1].value = newJALTELINSolution.value;
			// Re-sorting restores the best-first order that Centroid and Solve assume.
			Array.Sort(solutions);
		}

		public bool IsWorseThanAllButWorst(JALTELINSolution reflected)
		{
			for (int k = 0; k < amoebaSize - 1; ++k)
			{
				// A tie with any non-worst vertex counts as not worse.
				if (reflected.value <= solutions[k].value)
				{
					return false;
				}
			}
			return true;
		}



		public JALTELINSolution Solve()
		{
			int t = 0; // loop counter
			// Always runs maxLoop iterations, with no early stop on convergence.
			while (t < maxLoop)
			{
				++t;
				if (t % 10 == 0)
				{
					System.Console.WriteLine("At t = " + t + " curr best solution = " +
					  solutions[0].ToString());
				}
				JALTELINSolution centroid = Centroid(); // centroid of the best amoebaSize-1 solutions

				JALTELINSolution reflected = Reflected(centroid);
				if (reflected.value < solutions[0].value)  // better than the best solution
				{
					JALTELINSolution expanded = Expanded(reflected, centroid);
					if (expanded.value < solutions[0].value)  // better than the best solution
						ReplaceWorst(expanded);
					else  // the expanded solution is not better than the best, replace with reflected solution
						ReplaceWorst(reflected);
				}

				// you could either replace the worst solution by the reflected solution or any
				// solution better than reflected. Since we're only searching for better solutions
				// than the worst, replace by reflected immediately pathway

				else if (IsWorseThanAllButWorst(reflected))
				{
					// Taking the reflection first when it is no worse makes the contraction start
					// from the better of the two points.
					if (reflected.value <= solutions[amoebaSize - 1].value)
						ReplaceWorst(reflected);

					JALTELINSolution contracted = Contracted(centroid);
					// The contraction did not beat the current worst, so the whole simplex shrinks
					// toward the best vertex.
					if (contracted.value > solutions[amoebaSize - 1].value)
					{
						Shrink();
					}
					else
					{
						ReplaceWorst(contracted);
					}
				}
				else // better than all but worst
				{
					ReplaceWorst(reflected);
				}
			} // while
			return solutions[0];
		}

		public override string ToString()
		{
			string s = "";
			for (int i = 0; i < solutions.Length; ++i)
			    s += "[" + i + "] " + solutions[i].ToString() + Environment.NewLine;
			return s;
		}
	}
}
