/*
 * Fits distribution parameters to XY points by an amoeba (Nelder–Mead) search: Driver builds a
 * three-vertex 2-D amoeba from the caller's guess, runs 50 iterations and keeps the best vertex in
 * sln, while ObjectiveFunction scores each vertex as a sum of squared errors.
 */
using System;
using System.Collections.Generic;
using DorvoTec;
using System.Windows.Forms;

namespace ZenleTor
{
    public class JALTELINAmoebaMinimization
    {
        public JALTELINSolution sln;

		public JALTELINAmoebaMinimization() { }

        public void Driver(object _data, double[] guess)
        {
			try
			{
				// 2D function Amoeba Minimization
				int dim = 2;
				int amoeba_size = 3;
				int max_loop = 50;
				object data = _data;
				double[] vector = new double[dim];

				for (int j = 0; j < dim; j++)
				{
					// The amoeba constructor overwrites these: vertex i becomes guess times 0.8,
					// or 1.2 in coordinate i-1, so guess {2,5} gives {1.6,4}, {2.4,4}, {1.6,6}.
					vector[j] = 1.0;
				}

				JALTELINAmoeba amoeba = new JALTELINAmoeba(amoeba_size, dim, vector, max_loop, data, guess);
				sln = amoeba.Solve();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

        public static double ObjectiveFunction(double[] vector, object dataSource)
		{
			ObjData objData = (ObjData)dataSource;
			List<DataXY> dataXYList = objData.dataXYList;
			string option = objData.option;

			Distribution dist = new Distribution();
			dist.PsdName = option;

			dist.PsdParameter1 = vector[0];
			dist.PsdParameter2 = vector[1];

			if (vector.Length > 2)
				dist.PsdParameter3 = vector[2];

			if (vector.Length > 3)
				dist.PsdParameter4 = vector[3];

			double ssqError = 0;

			for (int i = 0; i < dataXYList.Count; i++)
			{
				double xVal = dataXYList[i].X;
				double yVal = dataXYList[i].Y;

                // Each Y is compared with the distribution value scaled by 100.
                double yFit = dist.GetDistributionAtSize(xVal)*100.0; // Multiple by 100

				// Error
				ssqError += (yVal - yFit) * (yVal - yFit);

			}

			return ssqError; // Sum of Squared Error
		}
	}
}
