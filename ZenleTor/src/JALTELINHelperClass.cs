/*
 * Helpers for process units on a flowsheet page: finding the streams wired to a unit, mixing its
 * feed streams into one stream, reading feed parameters, and doing size-distribution maths.
 * GetInputStreamData calls CombineFeedProcessStreams, which gathers inlet streams through
 * GetInputStreamsToUnit and merges their flows and particle size distributions weighted by solids
 * mass. GetFeedPsd turns a distribution into size and percent-passing arrays for GetFValues and
 * ReductionRatio, and both of those rely on LinearInterpolation. The partition-curve methods are
 * standalone formulas that callers evaluate one size at a time. The class keeps no state, so any
 * method can be called in any order.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace ZenleTor
{
	/// <summary>
	/// Has no fields; every method works only on its arguments and on the page objects reached
	/// through them.
	/// </summary>
	public class JALTELINHelperClass
	{
		public JALTELINHelperClass ()
		{
		}

		/// <summary>
		/// Scans every connection point whose name equals named, and takes the owner of its first
		/// connection. If several points share that name, the last one with a connection wins.
		/// Returns null when nothing is connected or the owner is not a ProcessStream.
		/// </summary>
		public ProcessStream GetNamedOutletProcessStream(JALTELINProcessBase jaltelinUnit , string named )
		{
			ProcessStream return_element = null;
			ConnectionPointCollection connectionPoints = new ConnectionPointCollection(jaltelinUnit);
			Element connected_unit = null;

			int nConnectionPoints = jaltelinUnit.ConnectionPoints.Count;
			for (int k = 0; k < jaltelinUnit.ConnectionPoints.Count; k++)
			{
				if (jaltelinUnit.ConnectionPoints[k].Name == named)
				{
					if (jaltelinUnit.ConnectionPoints [k].Connections.Count > 0) {
						connected_unit = jaltelinUnit.ConnectionPoints [k].Connections [0].Owner;
					}
				}
			}
			if (connected_unit != null)
			{
				if (connected_unit is ProcessStream)
				{
					return_element = (ProcessStream)connected_unit;
				}
			}

			return return_element;
		}

		/// <summary>
		/// Casts the unit's Container to Page, so the unit must sit directly on a page. For each
		/// point named "Inlet" or "inlet", it adds every ProcessStream on the page that has a plug
		/// point in that point's connections lying at the stream's EndPoint, meaning the stream
		/// ends at this unit. Streams come back in page element order, each tagged with the inlet
		/// name.
		/// </summary>
		public SimpleElementCollection GetInputStreamsToUnit(JALTELINProcessBase jaltelinUnit )
		{
			Page page = (Page)jaltelinUnit.Container;
			ConnectionPointCollection connectionPoints = new ConnectionPointCollection(jaltelinUnit);
			int nConnectionPoints = jaltelinUnit.ConnectionPoints.Count;
			int stream_number = -1;
			SimpleElementCollection feed_streams = new SimpleElementCollection();

			for (int k = 0; k < jaltelinUnit.ConnectionPoints.Count; k++)
			{
				ConnectionCollection connections = jaltelinUnit.ConnectionPoints[k].Connections;
				string connection_name = jaltelinUnit.ConnectionPoints[k].Name;

				if ((connection_name == "Inlet") || (connection_name == "inlet"))
				{
					foreach (Element element in page.Elements)
					{
						if (element is ProcessStream)
						{
							for (int l = 0; l < element.PlugPoints.Count; l++)
							{
								if (connections.Contains(element.PlugPoints[l]))
								{
									if (element.PlugPoints[l].Location == element.EndPoint)
									{
										stream_number = stream_number + 1;
										feed_streams.Add(element);
										((ProcessStream)feed_streams[stream_number]).ConnectionTag = connection_name;
									}
								}
							}
						}
					}
				}
			}
			return feed_streams;
		}

		/// <summary>
		/// Returns the first ProcessStream found whose plug point lies in any of the element's
		/// connections, whatever the point's name, and sits at the stream's StartPoint, so the
		/// stream leaves the unit. Returns null if there is none.
		/// </summary>
		public ProcessStream GetOutputStreamsToUnit(Element element , Page page )
		{
			ConnectionPointCollection connectionPoints = new ConnectionPointCollection(element);
			int nConnectionPoints = element.ConnectionPoints.Count;
			int stream_number = -1;
			SimpleElementCollection product_streams = new SimpleElementCollection();

			for (int k = 0; k < element.ConnectionPoints.Count; k++)
			{
				ConnectionCollection connections = element.ConnectionPoints[k].Connections;
				string connection_name = element.ConnectionPoints[k].Name;

				foreach (Element element1 in page.Elements)
				{
					if (element1 is ProcessStream)
					{
						for (int l = 0; (l < element1.PlugPoints.Count); l++)
						{
							if ((connections.Contains(element1.PlugPoints[l])&& (element1.PlugPoints[l].Location == element1.StartPoint)))
							{
								stream_number = stream_number + 1;
								return (ProcessStream)element1;
							}
						}
					}
				}
			}

			return null;
		}
		/// <summary>
		/// Starts from a fresh ProcessStream and fills it from the unit's inlet streams. Returns
		/// null, after the warning box, when there are no inlets or the first one has no size
		/// classes.
		/// </summary>
		public ProcessStream CombineFeedProcessStreams(JALTELINProcessBase jaltelinUnit )
		{
			ProcessStream combined_inputs = new ProcessStream();
			SimpleElementCollection input_streams = GetInputStreamsToUnit(jaltelinUnit);

			combined_inputs = CombineFeedProcessStreams(input_streams, combined_inputs);
			return combined_inputs;
		}

		/// <summary>
		/// Mixes input_streams into combined_inputs, changing that object in place and returning
		/// it. Flows are added index by index, so every input stream's FlowList and PSD classes
		/// must line up with those of the first stream. Only the first stream's PSD is checked for
		/// size classes. Material properties and solid density are taken from the first stream
		/// alone.
		/// </summary>
		public ProcessStream CombineFeedProcessStreams(SimpleElementCollection input_streams , ProcessStream combined_inputs)
		{
			if ((input_streams.Count > 0) && (((ProcessStream)input_streams[0]).MBStream.PSDOverall.PsdXSizes.Count > 0))
			{
				ProcessStream first_input_stream = (ProcessStream)input_streams[0];
				combined_inputs.MBStream.MaterialProperties = (MaterialProperties)first_input_stream.MBStream.MaterialProperties.Clone();
				combined_inputs.MBStream.MaterialProperties.BulkDensity.Density = first_input_stream.MBStream.MaterialProperties.BulkDensity.Density;
				combined_inputs.MBStream.DensitySolid = first_input_stream.MBStream.DensitySolid;

				// A new target gets zero-rate copies of the first stream's flows. A reused target
				// keeps its flows and only has its rates reset, so totals from an earlier call are
				// not added twice.
				if (combined_inputs.MBStream.FlowList.Count == 0)
				{
					for (int k = 0; k < first_input_stream.MBStream.FlowList.Count; k++)
					{
						Flow flow = new Flow(0.0, ((Flow)first_input_stream.MBStream.FlowList[k]).Component,
							((Flow)first_input_stream.MBStream.FlowList[k]).State,
							((Flow)first_input_stream.MBStream.FlowList[k]).Units,

							((Flow)first_input_stream.MBStream.FlowList[k]).ChemicalFormula,
							((Flow)first_input_stream.MBStream.FlowList[k]).ChemicalFormulaName,
							((Flow)first_input_stream.MBStream.FlowList[k]).DataBase);

						combined_inputs.MBStream.FlowList.Add(flow);
					}
				}
				else
				{
					for (int k = 0; k < combined_inputs.MBStream.FlowList.Count; k++)
					{
						((Flow)combined_inputs.MBStream.FlowList[k]).Flowrate = 0.0;
					}
				}

				combined_inputs.MBStream.PSDOverallCheck = true;
				Distribution combined_distribution = combined_inputs.MBStream.PSDOverall;
				combined_distribution = combined_inputs.MBStream.PSDOverall;
				// Clears the target's old distribution so that the first input below can seed it.
				combined_distribution.PsdXSizes.Clear();
				combined_distribution.PsdXValues.Clear();
				combined_distribution.PsdXClasses = 0;
				int num_stream = 1;
				double m_solid = 0.0;
				double beta = 0.0;

				foreach (ProcessStream stream in input_streams)
				{
					for (int k= 0; k < stream.MBStream.FlowList.Count; k++)
					{
						// For a solids flow, beta is the solids share already mixed in. Example:
						// 30 t/h mixed so far plus 10 t/h in this stream gives beta = 30/40 =
						// 0.75. With several solids flows, the last one sets beta. It is read only
						// from the second stream onward.
						if (((Flow)stream.MBStream.FlowList[k]).State == "(s)") //find solids mass
						{
							double m_sum = ((Flow)combined_inputs.MBStream.FlowList[k]).Flowrate;
							m_solid = ((Flow)stream.MBStream.FlowList[k]).Flowrate;
							beta = m_sum / (m_sum + m_solid); //beta is combined inputs share of the new stream
						}
						((Flow)combined_inputs.MBStream.FlowList[k]).Flowrate = ((Flow)combined_inputs.MBStream.FlowList[k]).Flowrate +
						((Flow)stream.MBStream.FlowList[k]).Flowrate;
					}
					Distribution stream_distribution = (Distribution)stream.MBStream.PSDOverall.Clone();
					// The first stream's distribution is copied as is, and its size grid becomes
					// the grid for the mix.
					if (num_stream == 1)
					{
						combined_distribution.PsdXClasses = stream_distribution.PsdXClasses;
						combined_distribution.PsdUnitXClass = "mm";
						combined_distribution.PsdXSizes.Clear();
						combined_distribution.PsdXValues.Clear();

						for (int i = 0; i < stream_distribution.PsdXClasses; i++)
						{
							combined_distribution.PsdXSizes.Add(stream_distribution.PsdXSizes[i]);
							combined_distribution.PsdXValues.Add(stream_distribution.PsdXValues[i]);
						}
						// PsdXClasses is reset to the number of sizes actually copied.
						combined_distribution.PsdXClasses = combined_distribution.PsdXSizes.Count;
					}
					else
					{
						// Each stream after the first blends in by solids weight. Example with
						// beta 0.75: a mixed value of 0.6 and a stream value of 0.2 give 0.75*0.6
						// + 0.25*0.2 = 0.5.
						for (int i = 0; i < stream_distribution.PsdXClasses; i++)
						{
							double v1 = beta * (double)combined_distribution.PsdXValues[i];
							double v2 = (1.0 - beta) * (double)stream_distribution.PsdXValues[i];
							combined_distribution.PsdXValues[i] = (v1 + v2);
						}
					}
					num_stream++;
				}

				// Totals are rebuilt from the summed flows, counting only "(s)" and "(l)" states.
				// Example: 90 solid and 10 liquid give Moisture 10/100 = 0.1. With zero total
				// mass, Moisture keeps its earlier value.
				combined_inputs.MBStream.StreamTotalMassSolid = 0;
				combined_inputs.MBStream.StreamTotalMassLiquid = 0;
				for (int k = 0; k < combined_inputs.MBStream.FlowList.Count; k++)
				{
					if (((Flow)combined_inputs.MBStream.FlowList[k]).State == "(s)")
					{
						combined_inputs.MBStream.StreamTotalMassSolid += ((Flow)combined_inputs.MBStream.FlowList[k]).Flowrate;
					}
					if (((Flow)combined_inputs.MBStream.FlowList[k]).State == "(l)")
					{
						combined_inputs.MBStream.StreamTotalMassLiquid += ((Flow)combined_inputs.MBStream.FlowList[k]).Flowrate;
					}
				}
				if ((combined_inputs.MBStream.StreamTotalMassSolid + combined_inputs.MBStream.StreamTotalMassLiquid) > 0)
				{
					combined_inputs.MBStream.Moisture = combined_inputs.MBStream.StreamTotalMassLiquid /
						(combined_inputs.MBStream.StreamTotalMassSolid + combined_inputs.MBStream.StreamTotalMassLiquid);
				}
				combined_inputs.MBStream.StreamTotalMass = combined_inputs.MBStream.StreamTotalMassSolid + combined_inputs.MBStream.StreamTotalMassLiquid;
			}
            else
            {
				//	combined_inputs not defined
				MessageBox.Show("You must connect the streams and configure streams before configuring process unit!", "Critical Warning", MessageBoxButtons.OK);
				return null;
            }
			return combined_inputs;
		}

		/// <summary>
		/// Fills feed_parameters from the mixed feed and returns the mix, or null if mixing failed,
		/// leaving feed_parameters untouched.
		/// </summary>
		public ProcessStream GetInputStreamData(JALTELINProcessBase jaltelinUnit,  JALTELINCrusherFeedParameters feed_parameters )
		{
			double conv;
			ProcessStream combined_inputs = CombineFeedProcessStreams(jaltelinUnit);
			if (combined_inputs == null)
            {
				return null;
            }

			feed_parameters.SimulationFeedRate = combined_inputs.MBStream.StreamTotalMassSolid;
			feed_parameters.FeedMaterialType = combined_inputs.MBStream.MaterialProperties.MaterialType.ToString();
			feed_parameters.FeedMoisture = combined_inputs.MBStream.Moisture;

			// A TryParse that fails sets conv to 0, so a text property that is not numeric gives 0
			// for that field.
			Double.TryParse(combined_inputs.MBStream.MaterialProperties.ClayPercent.Percentage, out conv);
			feed_parameters.FeedClayPercent = conv;
			Double.TryParse(combined_inputs.MBStream.MaterialProperties.BulkDensity.Density, out conv);
			feed_parameters.FeedBulkDensity = conv;
			Double.TryParse(combined_inputs.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex, out conv);
			feed_parameters.FeedWorkIndexCrusher = conv;
			Double.TryParse(combined_inputs.MBStream.MaterialProperties.BondBallWorkIndex.WorkIndex, out conv);
			feed_parameters.FeedWorkIndexBondBall = conv;
			Double.TryParse(combined_inputs.MBStream.MaterialProperties.BondRodWorkIndex.WorkIndex, out conv);
			feed_parameters.FeedWorkIndexBondRod = conv;
			Double.TryParse(combined_inputs.MBStream.MaterialProperties.AbrasionIndex.AbrasionIndex, out conv);
			feed_parameters.FeedAbrasionIndex = conv;
			Double.TryParse(combined_inputs.MBStream.MaterialProperties.UniaxialCompressiveStrength.Pressure, out conv);
			feed_parameters.FeedUCStrength = conv;

			// DensitySolid is the fallback, replaced only when SpecificDensity parses as a number.
			feed_parameters.FeedSpecificGravity = combined_inputs.MBStream.DensitySolid;
			if (Double.TryParse(combined_inputs.MBStream.MaterialProperties.SpecificDensity.Density, out conv))
            {
				feed_parameters.FeedSpecificGravity = conv;
			}

			// Solids content is stored as text. Example: 90 solid out of 100 total gives "90".
			if (combined_inputs.MBStream.StreamTotalMass > 0)
			{
				double solids_percentage = (combined_inputs.MBStream.StreamTotalMassSolid / combined_inputs.MBStream.StreamTotalMass) * 100.0;
				feed_parameters.FeedSolidsContent.Percentage = solids_percentage.ToString();
			}
			else
			{
				feed_parameters.FeedSolidsContent.Percentage = "0.0";
			}

			return combined_inputs;
		}

		/// <summary>
		/// Returns the result of Clone on the stream's PSDOverall, not the stream's own
		/// distribution object.
		/// </summary>
		public Distribution FeedDistribution(ProcessStream ps_input)
		{
			return (Distribution)ps_input.MBStream.PSDOverall.Clone();
		}
		public Distribution ProductDistribution(ProcessStream ps_output)
		{
			return (Distribution)ps_output.MBStream.PSDOverall.Clone();
		}

		/// <summary>
		/// Here feed_cdf serves as x and feed_sizes as y, so each value is the size at that
		/// cumulative percent passing. F80 is the size at 80% passing.
		/// </summary>
		public void GetFValues(Distribution feed_psd_data, JALTELINCrusherFeedParameters feed_parameters, double[] feed_sizes, double[] feed_cdf)
        {
			feed_parameters.FeedF100 = LinearInterpolation(100.0, feed_cdf, feed_sizes, "linear");
			feed_parameters.FeedF80 = LinearInterpolation(80.0, feed_cdf, feed_sizes, "linear");
			feed_parameters.FeedF50 = LinearInterpolation(50.0, feed_cdf, feed_sizes, "linear");
		}

		public double GetDryFeedRate(ProcessStream ps_input)
		{
			return (ps_input.MBStream.StreamTotalMassSolid); //ton/hr
		}


		/// <summary>
		/// Scales each stored value by 100, so a stored 0.8 becomes 80. feed_cdf can then be
		/// compared with the 100, 80 and 50 targets in GetFValues.
		/// </summary>
		public void GetFeedPsd(Distribution feed_psd_data, out double[] feed_sizes, out double[] feed_cdf)
		{
			feed_sizes = new double[feed_psd_data.PsdXClasses];
			feed_cdf = new double[feed_psd_data.PsdXClasses]; 

			for (int i = 0; i< feed_psd_data.PsdXClasses; i++)
			{
				feed_sizes[i] = (double)feed_psd_data.PsdXSizes[i];
				feed_cdf[i] = (double)feed_psd_data.PsdXValues[i] * 100.0; 
			}
		}

		/// <summary>
		/// Takes P80 from the product curve the same way F80 was found and returns F80/P80.
		/// Example: F80 150 and P80 30 give 5. Returns 0 when P80 is not positive.
		/// </summary>
		public double ReductionRatio(JALTELINCrusherFeedParameters feedParameters, double[] grad_sizes, double[] product_gradation_data)
		{
			double reduction_ratio = 0.0;
			double Gp80 = LinearInterpolation(80.0, product_gradation_data, grad_sizes, "linear");

			if (Gp80 > 0)
			{
				//F80/ P80
				reduction_ratio = feedParameters.FeedF80 / Gp80;
			}
			return reduction_ratio;
		}
		/// <summary>
		/// Builds a percent-passing curve on the feed size grid: 100*(1 - exp(-1.609*(x/m)^n)).
		/// Since exp(-1.609) is about 0.2, a size equal to m gives 80% passing. Zero parameters
		/// default to m = 50 and n = 0.8. Each value is clamped to 0..100.
		/// </summary>
		public void CalculateGradationCurves(Distribution grad, double[] feed_sizes, out double[] grad_sizes, out double[] product_gradation_data)
		{
			int classes = feed_sizes.Length;
			grad_sizes = new double[classes];
			product_gradation_data = new double[classes];
			double sharpness_coefficient = 0.0;
			double mass_median_size = 0.0;

			mass_median_size = (double)grad.PsdParameter1;
			sharpness_coefficient = (double)grad.PsdParameter2;

			for (int i = 0; i < classes; i++)
			{
				grad_sizes[i] = feed_sizes[i];
				if (sharpness_coefficient == 0.0)
				{
					sharpness_coefficient = 0.8;
				}
				if (mass_median_size == 0.0)
				{
					mass_median_size = 50.0;
				}
				product_gradation_data[i] = 100.0* ( 1.0 - Math.Exp(-1.609 * Math.Pow(grad_sizes[i] / mass_median_size, sharpness_coefficient)));
				product_gradation_data[i] = Math.Max(product_gradation_data[i], 0.0);
				product_gradation_data[i] = Math.Min(product_gradation_data[i], 100);
			}
		}

		/// <summary>
		/// At size = D50 the ideal part is 0.5. The short-circuit factor s lifts the floor: s + (1
		/// - s)*part. Example: s = 0.1 at D50 gives 0.1 + 0.9*0.5 = 0.55.
		/// </summary>
		public double CalculateActualPartitionCurve(double size , double D50, double alpha, double short_circuit_factor)
		{
			double part = 0.0;
			double actual_part = 0.0;
			double exps = Math.Log(0.5);
			part = 1.0 - Math.Exp(exps * Math.Pow(size / D50, alpha));
			actual_part = short_circuit_factor + (1 - short_circuit_factor) * part;
			return actual_part;
		}
		/// <summary>
		/// Double.Parse throws FormatException on parameter text that is not numeric. Parameter1 is
		/// d50, 2 is curvature, 3 is short circuit and 4 is the percent recovered at d50.
		/// </summary>
		public double CalculateActualPartitionCurveSI(double size , PartitionCurve partition_curve)
		{
			double d50 = Double.Parse(partition_curve.PartitionCurveParameter1);
			double curvature = Double.Parse(partition_curve.PartitionCurveParameter2);
			double shortcircuit = Double.Parse(partition_curve.PartitionCurveParameter3);
			double sharpness = Double.Parse(partition_curve.PartitionCurveParameter4);

			sharpness = Math.Max(0.0, sharpness);
			sharpness = Math.Min(100.0, sharpness);
			// After clamping to 0..100, any sharpness outside 1..99 falls back to 50. This keeps
			// the log below finite and the d50 share strictly between 0 and 1.
			if((sharpness < 1) || (sharpness > 99))
            {
				sharpness = 50.0;
            }

			// With this exponent, part at size = d50 equals sharpness/100. Example: 50 gives 0.5.
			double exps = Math.Log(1.0-sharpness/100.0);
			double part = 0.0;
			double sharp = 0.0;

			// Curvature in 0..1 maps to exponent -1.572/ln(c). Example: c = 0.5 gives about 2.27.
			// Exactly 0 or 1 gives a zero or negative exponent, so part stays 0 and only the
			// short-circuit value is returned.
			if (curvature < 0)
			{
				sharp = 0.0001;
			}
			else if (curvature > 1)
			{
				sharp = 0.99999;
			} 
			else
			{
				sharp = -1.572 / Math.Log(curvature);
			}
			if (d50 > 0 && sharp > 0)
			{
				part = 1.0 - Math.Exp(exps * Math.Pow(size / d50, sharp));
			}
			return (shortcircuit + (1 - shortcircuit) * part);
		}

		/// <summary>
		/// Same curve as CalculateActualPartitionCurve with no short circuit. Part is 0.5 at size =
		/// D50.
		/// </summary>
		public double CalculateIdealPartitionCurve(double size, double D50 , double alpha)
		{
			double part = 0.0;
			double exps = Math.Log(0.5);
			part = 1.0 - Math.Exp(exps * Math.Pow(size / D50, alpha));
			return part;
		}
		/// <summary>
		/// Maps sharpness_index to an exponent the same way as the curvature in
		/// CalculateActualPartitionCurveSI, but always puts 50% at D50. A non-positive D50 or
		/// exponent yields 0.
		/// </summary>
		private double CalculateIdealPartitionCurveSI(double size, double D50, double sharpness_index)
		{ 
			double part = 0.0;
			double sharp = 0.0; 

			double exps = Math.Log(0.5);
			if (sharpness_index < 0)
			{
				sharp = 0.0001;
			}
			else if (sharpness_index > 1)
			{
				sharp = 0.99999;
			}
			else
			{
				sharp = -1.572 / Math.Log(sharpness_index);
			} 
			if (D50 > 0 && sharp > 0)
			{
				part = 1.0 - Math.Exp(exps * Math.Pow(size / D50, sharp));
			}
			return part;
		}
		/// <summary>
		/// Takes its direction from x_data but compares y_data against y_input. It returns the
		/// first index where y reaches y_input, at or above it when x rises and at or below it when
		/// x falls. If no value qualifies it returns classes - 1, and it returns 0 for empty input.
		/// Elements must be boxed doubles or the casts throw.
		/// </summary>
		public int FindSizeQuartile(double y_input, object[] x_data, object[] y_data)
		{ 
			int classes = x_data.Length;
			if (classes == 0)
			{
				return 0;
			}

			bool data_increasing = true;
			if ((double)x_data[classes - 1] < (double)x_data[0])
				data_increasing = false;

			int index_number = -1;
			double data_value = 0;

			for (int i = 0; i < classes; i = i + 1)
			{
				index_number = index_number + 1;
				data_value = (double)y_data[i];
				if (data_increasing)
				{
					if (data_value >= y_input)
					{
						// Setting i to classes ends the loop, leaving index_number on the matching
						// entry.
						i = classes;
					}
				}
				else
				{
					if (data_value <= y_input)
					{
						i = classes;
					}
				}
			}
			return index_number;
		}

		/// <summary>
		/// Returns 0.0 for text that does not parse, so 0 and bad input look the same to callers.
		/// </summary>
		public double Parse(string p)
		{
			double result = 0.0;
			double value = 0.0;
			if (Double.TryParse(p, out value))
			{
				result = value;
			}

			return result;
		}
		/// <summary>
		/// Finds the first x at or past x_input in the data's direction, then interpolates on the
		/// segment ending there. Example: x {10,20,40}, y {1,2,4}, input 30 picks 20..40 and gives
		/// 2 + 0.5*2 = 3. Inputs outside the data extrapolate from the first or last segment. "log"
		/// interpolates ln y and needs positive y values.
		/// </summary>
		public double LinearInterpolation(double x_input, double[] x_data, double[] y_data, string method)
		{
			double interpolated_output = 0;
			int classes = x_data.Length;

			if (classes == 0)
			{
				return 0.0;
			}

			var data_increasing = true;
			if (x_data[classes - 1] < x_data[0])
				data_increasing = false;

			int index_number = -1;
			double data_value = 0;

			for (int i = 0; i < classes; i = i + 1)
			{
				index_number = index_number + 1;
				data_value = x_data[i];
				if (data_increasing)
				{
					if (data_value >= x_input)
					{
						i = classes;
					}
				}
				else
				{
					if (data_value <= x_input)
					{
						i = classes;
					}
				}
			}

			int iLowerIndex = index_number - 1;
			if (iLowerIndex < 0)
			{
				iLowerIndex = 0;
			}
			// With a single data point, iLowerIndex is 0 = classes - 1 and that point's y is
			// returned, with no segment to divide by.
			if (iLowerIndex == classes - 1)
			{
				if (data_increasing)
				{
					interpolated_output = y_data[classes - 1];
				}
				else
				{
					interpolated_output = y_data[0];
				}
				return interpolated_output;
			}

			double x_lower = x_data[iLowerIndex];
			double x_upper = x_data[iLowerIndex + 1];

			double y_lower = y_data[iLowerIndex];
			double y_upper = y_data[iLowerIndex + 1];

			if (method == "log")
			{ //log interpolation
				interpolated_output = Math.Exp(Math.Log(y_lower) + (x_input - x_lower) / (x_upper - x_lower) * (Math.Log(y_upper) - Math.Log(y_lower)));
			}
			else
			{
				interpolated_output = y_lower + (x_input - x_lower) / (x_upper - x_lower) * (y_upper - y_lower);
			}

			return interpolated_output;
		}

		/// <summary>
		/// Copies one column of the matrix, one value per row, into a new array.
		/// </summary>
		public double[] GetColumn(double[,] whole_matrix, int column_number)
		{
			return Enumerable.Range(0, whole_matrix.GetLength(0))
					.Select(x => whole_matrix[x, column_number])
					.ToArray();
		}

		/// <summary>
		/// Copies one row of the matrix, one value per column, into a new array.
		/// </summary>
		public double[] GetRow(double[,] whole_matrix, int row_number)
		{
			return Enumerable.Range(0, whole_matrix.GetLength(1))
					.Select(x => whole_matrix[row_number, x])
					.ToArray();
		}

	}
}
