/*
 * Runs a dialog that loads a crusher's stored parameters and its input stream, lets the user pick
 * a model and set availability, run time, crusher count and a Rosin–Rammler product curve, and
 * writes these back on Apply. On Load the model table is filled first, then CrusherLoad pulls the
 * input stream, derives the per-crusher design rate and the feed and product size curves, fills
 * the grid and charts, and builds the summary text. CalculateCrusher fills the motor-speed table
 * and compares each capacity with design_feed_rate, so that rate has to be set before it runs. The
 * handlers share the field state (design_feed_rate, the size arrays, rr_d80, rr_alpha), recompute
 * on each change, re-enable Apply and disable OK. Apply stores the gradation arrays and design
 * values in the caller's Parameters; OK and Cancel only close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorvoTec;
using System.Xml.Serialization;
using FarPoint.Win.Chart;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread;
using FarPoint.Win;


namespace ZenleTor
{
    public partial class FLSHPGRParametersForm : Form
    {

        /// <summary>
        /// The crusher passed to the constructor; its Parameters supply every value loaded and
        /// receive what PutDataInClass and PutGradationData write.
        /// </summary>
        private JALTELINCrusherHPGR cast_calling_class;
        private string hpgrModel = "";
        private double rollSpeed;
        private double motorSpeed;
        /// <summary>
        /// Multiplier in the capacity formula, read from textBoxMdot; when the text does not parse,
        /// UserInput keeps the previous value, which starts at 250.
        /// </summary>
        private double mdot = 250;
        private double simulation_dry_feed_rate = 600;
        private ProcessStream ps_crusher_input;
        private string feed_material_type = "";
        private double average_power_kW;
        private int number_of_crushers = 1;
        private double availability = 100;
        private double runtime = 24; // h
        private double capacity_modelled;
        private bool use_simulation_for_design; // whether simulation or design values used for capacity
        /// <summary>
        /// Rate each crusher must carry; SetDesignParameterTextBoxes and ApplyDesignValues derive
        /// it, and CalculateCrusher compares capacities with it.
        /// </summary>
        private double design_feed_rate; // mtph
        private JALTELINHelperClass helper;
        /// <summary>
        /// Six coefficients per model, keyed by the same strings as the combo items.
        /// CalculateCrusher uses index 0 as the roll-speed factor, 1 as the capacity factor, 2 as
        /// the largest feed F80 accepted, 3 and 4 as the printed roll dimensions, and 5 as the
        /// installed power.
        /// </summary>
        private IDictionary<string, double[]> hpgrModels = new Dictionary<string, double[]>();
        /// <summary>
        /// These 86-element arrays are replaced by GetGradationData or
        /// CalculateGradationFromControls, so their initial length is not kept.
        /// </summary>
        private double[] grad_sizes = new double[86];
        private double[] product_gradation_data = new double[86];

        private double[] feed_sizes = new double[86]; // mm
        private double[] feed_cdf = new double[86]; // %
        private Distribution feedDistribution;
        private JALTELINCrusherFeedParameters feedParameters;
        private JALTELINCrusherDesignParameters designParameters;
        private double rr_d80 = 100; // mm
        private double rr_alpha = 2;
        /// <summary>
        /// Stays true until CrusherLoad finishes with an input stream. While it is true, the
        /// availability, run-time and crusher-count handlers ignore the values that
        /// SetDesignParameterTextBoxes assigns.
        /// </summary>
        private bool loading_class = true;

        /// <summary>
        /// OK starts disabled and only Apply enables it, so closing with OK always follows a
        /// write-back. The cast throws InvalidCastException when the argument is any other type.
        /// </summary>
        public FLSHPGRParametersForm(object calling_class) // JALTELINCrusherHPGR
        {
            InitializeComponent();
            
            but_OK1.Enabled = false;
            but_cancel1.Enabled = true;
            but_apply1.Enabled = true;
            
            cast_calling_class = (JALTELINCrusherHPGR)calling_class;
            // This is the stored distribution; CrusherLoad replaces it with one built from the
            // input stream.
            feedDistribution = cast_calling_class.Parameters.DesignParameters.FeedPSDData;
            feedParameters = cast_calling_class.Parameters.FeedParameters;
            designParameters = cast_calling_class.Parameters.DesignParameters;
            helper = new JALTELINHelperClass();
        }
        private void FLSHPGRParameters_Load(object sender, EventArgs e)
        {
            // Has to run before CrusherLoad: setting the model combo's Text there can raise
            // SelectedIndexChanged, and its CalculateCrusher call looks the model up in
            // hpgrModels.
            LoadHpgrModels();

            CrusherLoad();

            // The renderer ends up transparent, so fpSpread2 draws no visible focus rectangle on
            // the clicked cell.
            SolidFocusIndicatorRenderer renderer = new SolidFocusIndicatorRenderer(Color.Blue, 2);
           
            renderer.Thickness = 1;
            renderer.Color = Color.Transparent;

            
            fpSpread2.FocusRenderer = renderer;
           
        }

        public void CrusherLoad()
        {
            ps_crusher_input = helper.GetInputStreamData(cast_calling_class, feedParameters);
            if(ps_crusher_input != null)
            {
                // Runs first because it sets design_feed_rate, which CalculateCrusher uses to
                // colour the table. Its combo Text assignment may already run CalculateCrusher
                // with the earlier rate, and the explicit call further down refreshes the result.
                SetDesignParameterTextBoxes();
                feedDistribution = helper.FeedDistribution(ps_crusher_input);
                // feed_sizes must be filled before GetGradationData. The numeric assignments there
                // can fire the Rosin–Rammler handlers, which have no loading guard and compute
                // from feed_sizes.
                helper.GetFeedPsd(feedDistribution, out feed_sizes, out feed_cdf);
                // GetFValues gets feedParameters together with the feed curve, and it runs ahead
                // of the steps that show FeedF80 and test it.
                helper.GetFValues(feedDistribution, feedParameters, feed_sizes, feed_cdf);
                GetGradationData();
                ReductionRatioTextBox();
                SetFeedParameterTextBoxes();
                FillSpreadGrid();
                label2.Text = CalculateCrusher();
                PlotFeedCurves();
                PlotGradationCurve();
                loading_class = false;
            }
            else
            {
                // Without an input stream the form closes with nothing loaded, and loading_class
                // stays true.
                Close();
            }
        }

        /// <summary>
        /// Apply runs CalculateCrusher just before this. The combo therefore has a selected item,
        /// and rollSpeed holds the full-speed value, which equals alpha (1.30 for S360); that is
        /// the value RollSpeed.Speed receives.
        /// </summary>
        public void PutDataInClass()
        {
            JALTELINCrusherParameters crusherParameters = cast_calling_class.Parameters;
            crusherParameters.DesignParameters.NumberOfCrushers = (int)numUpDown_num_crushers.Value;
            crusherParameters.DesignParameters.CrusherAvailability = (double)numUpDown_availability.Value;
            crusherParameters.DesignParameters.CrusherRunTime = (double)numUpDown_runtime.Value;
            crusherParameters.FeedParameters.SimulationFeedRate = simulation_dry_feed_rate;
            crusherParameters.DesignParameters.DesignCapacity = design_feed_rate;
         
            crusherParameters.DesignParameters.CrusherModel = cmbBox_crusher_model.SelectedItem.ToString();
            cast_calling_class.RollSpeed.Speed = rollSpeed.ToString();
            crusherParameters.DesignParameters.CrusherAveragePowerkW = average_power_kW;
            cast_calling_class.Parameters = crusherParameters;
            cast_calling_class.EquipmentDescriptionAndType.Model.Model = crusherParameters.DesignParameters.CrusherModel;
            cast_calling_class.EquipmentDescriptionAndType.AddDescriptionToTag = true;
            
        }
        /// <summary>
        /// Copies the current curve pair by pair, so product_gradation_data must be at least as
        /// long as grad_sizes. PsdXClasses stays zero while the lists are empty and gets the new
        /// count at the end.
        /// </summary>
        private void PutGradationData()
        {
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter1 = (double)numUpDown_rr_d80.Value;
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter2 = (double)numUpDown_rr_alpha.Value;
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Clear();
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Clear();
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXClasses = 0;
            for (int i = 0; i < grad_sizes.Length; i++)
            {
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Add(grad_sizes[i]);
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[i]);
            }
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;
        }
        private void GetGradationData()
        {
            rr_d80 = cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter1;
            rr_alpha = cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter2;
            // A zero alpha counts as unset and becomes 0.8. d80 becomes 50 only when it is also
            // zero; a stored nonzero d80 is kept.
            if(rr_alpha == 0)
            {
                rr_alpha = 0.8;
                if(rr_d80 == 0)
                {
                    rr_d80 = 50;
                }
            }
            // Assigning a value outside the control range (alpha 0–10, d80 0–800) throws. A
            // changed value fires the rr handlers, which recompute from feed_sizes before the
            // branch below overwrites the arrays.
            numUpDown_rr_alpha.Value = (decimal)rr_alpha;
            numUpDown_rr_d80.Value = (decimal)rr_d80;

            if (cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Count == 0)
            {
                helper.CalculateGradationCurves(cast_calling_class.Parameters.DesignParameters.GradationData, feed_sizes, out grad_sizes, out product_gradation_data);
            }
            else
            {
                // When sizes are stored, the stored values are discarded. The curve is rebuilt on
                // the input stream's size classes from rr_d80 and rr_alpha, and the result is
                // written back into the caller's lists.
                int n = ps_crusher_input.MBStream.PSDOverall.PsdXSizes.Count;
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Clear();
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Clear();
                grad_sizes = new double[n];
                product_gradation_data = new double[n];
                for (int i = 0; i < n; i++)
                {
                    cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Add(ps_crusher_input.MBStream.PSDOverall.PsdXSizes[i]);
                    grad_sizes[i] = (double)cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes[i];
                    // With the constant 1.609, a size equal to d80 passes 100(1 − e^−1.609) ≈ 80
                    // %. For d80 50 and alpha 0.8, a 25 mm class gives 0.5^0.8 = 0.574, then
                    // exp(−0.924) = 0.397, so 60.3 % passes.
                    product_gradation_data[i] = 100 * (1 - Math.Exp(-1.609 * Math.Pow(grad_sizes[i] / rr_d80, rr_alpha)));
                    cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[i]);
                }
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;
            }
        }
        /// <summary>
        /// Refreshes hpgrModel and mdot from the controls and resets motorSpeed to 100 before each
        /// CalculateCrusher.
        /// </summary>
        private void UserInput()
        {
            // When the stored crusher model matches none of the combo items, the first item is
            // selected.
            if (cmbBox_crusher_model.SelectedItem == null)
            {
                cmbBox_crusher_model.SelectedIndex = 0;
            }
            hpgrModel = cmbBox_crusher_model.SelectedItem.ToString();
            // check motor speed
            motorSpeed = 100;

            double mdot_double;
            if (Double.TryParse(textBoxMdot.Text, out mdot_double))
            {
                mdot = mdot_double;
            }

        }


        /// <summary>
        /// Writes roll speed and capacity for each speed column of the motor-speed table. It then
        /// recomputes at full motor speed and returns the summary shown in label2, leaving
        /// rollSpeed and capacity_modelled at their full-speed values.
        /// </summary>
        private string CalculateCrusher()
        {

            string sReturn = "";
            UserInput();

            // The lookup cannot miss once LoadHpgrModels has run, because the combo items and the
            // dictionary keys are the same nine strings.
            double[] crusherData = hpgrModels[hpgrModel];


            double alpha = crusherData[0];
            double beta = crusherData[1];
            double cdim = crusherData[2];
            double dim = crusherData[3];
            double dim2 = crusherData[4];
            double power = crusherData[5];

            // Column 0 is skipped. Row 0 of each later column holds a speed percentage, and rows 1
            // and 2 receive roll speed and capacity.
            for (int i = 1; i < fpSpread2_Sheet1.ColumnCount; i++)
            {
                // '%' becomes a space, and double.TryParse accepts surrounding white space, so
                // "80%" parses to 80 and motorSpeed becomes 0.8. A cell that does not parse leaves
                // motorSpeed at the previous column's value, or at 100 from UserInput for the
                // first column.
                string speedString = fpSpread2_Sheet1.Cells[0, i].Text.Replace('%', ' ');

                speedString.Trim();
                double ms = 0;
                if (double.TryParse(speedString, out ms))
                {
                    motorSpeed = ms / 100;
                }
                rollSpeed = alpha * motorSpeed;

                // Capacity = beta × roll speed × specific throughput × (1 + moisture), the
                // moisture a fraction as the combined feed stream gives it. For S360 at 80 %: roll
                // speed is 1.30 × 0.8 = 1.04 and capacity is 0.36 × 1.04 × 250 = 93.6 tph before
                // moisture. A FeedMoisture of 0.08 makes it 101.
                capacity_modelled = beta * rollSpeed * mdot * (1 + feedParameters.FeedMoisture); //tph

                // "#.#0" keeps two decimals (1.04 shows as "1.04"); "#" rounds capacity to whole
                // tph.
                fpSpread2_Sheet1.Cells[1, i].Text = rollSpeed.ToString("#.#0");
                fpSpread2_Sheet1.Cells[2, i].Text = capacity_modelled.ToString("#");
                // Green marks speeds whose capacity reaches the per-crusher design rate.
                if (capacity_modelled < design_feed_rate) // simulation_dry_rate_tph
                {
                    fpSpread2_Sheet1.Cells[1, i].BackColor = Color.AliceBlue;
                    fpSpread2_Sheet1.Cells[2, i].BackColor = Color.AliceBlue;
                }
                else
                {
                    fpSpread2_Sheet1.Cells[1, i].BackColor = Color.LightGreen;
                    fpSpread2_Sheet1.Cells[2, i].BackColor = Color.LightGreen;
                }
            }

            // The summary uses full motor speed, so roll speed equals alpha. For S360 with mdot
            // 250 and FeedMoisture 0.08: 0.36 × 1.30 × 250 × 1.08 = 126.36 tph.
            motorSpeed = 100;
            rollSpeed = alpha * motorSpeed / 100;
            capacity_modelled = beta * rollSpeed * mdot * (1 + feedParameters.FeedMoisture); //tph
            if (capacity_modelled < design_feed_rate)
            {
                sReturn = "Capacity of selected HPGR too low." +
                "\nCapacity is " + capacity_modelled.ToString("###.#0") + " mtph.";
            }
            else
            {
                sReturn = "Crusher: " + hpgrModel;
                sReturn += "\n\nCapacity: " + capacity_modelled.ToString("#.#") + " mtph " +
                    " Installed power: " + power.ToString() + " kW";
            }

            // cdim is the largest F80 accepted, and the roll dimensions are appended only when the
            // feed fits. S360 (30 mm) with a 100 mm F80 gets the size warning instead.
            if (feedParameters.FeedF80 > cdim)
            {
                sReturn = sReturn + "\nFeed size p80 exceeds required size of " + cdim.ToString("###.#") + " mm.";
            }
            else
                sReturn = sReturn + "\n\n" + dim.ToString() + " m rolls x " + dim2.ToString() + " m wide.";

            return sReturn;
        }

        /// <summary>
        /// Each input change recalculates the table and summary at once; OK stays disabled until
        /// Apply stores the new state.
        /// </summary>
        private void cmbBox_crusher_model_SelectedIndexChanged(object sender, EventArgs e)
        {
            label2.Text = CalculateCrusher();
            but_apply1.Enabled = true;
            but_OK1.Enabled = false;
        }

        private void textBoxMdot_TextChanged(object sender, EventArgs e)
        {
            label2.Text = CalculateCrusher();
            but_apply1.Enabled = true;
            but_OK1.Enabled = false;
        }

        private void comboBoxMotorSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            label2.Text = CalculateCrusher();
            but_apply1.Enabled = true;
            but_OK1.Enabled = false;
        }

        private void comboBoxRollSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            but_apply1.Enabled = true;
            but_OK1.Enabled = false;
        }

        /// <summary>
        /// Copies stored design values into fields and controls while loading_class is still true,
        /// so the numeric handlers ignore these assignments.
        /// </summary>
        private void SetDesignParameterTextBoxes()
        {
            cmbBox_crusher_model.Text = designParameters.CrusherModel;
            simulation_dry_feed_rate = helper.GetDryFeedRate(ps_crusher_input);
            availability = cast_calling_class.Parameters.DesignParameters.CrusherAvailability;
            runtime = cast_calling_class.Parameters.DesignParameters.CrusherRunTime;
            number_of_crushers = cast_calling_class.Parameters.DesignParameters.NumberOfCrushers;
            // Gross rate is spread over available hours and crushers. For 600 tph, 90 %
            // availability, 20 h and 2 crushers: 600 / 0.9 = 666.7, / (20/24) = 800, / 2 = 400
            // tph, which gives 9,600 tpd and 3,504,000 tpa. A zero availability or run time gives
            // an infinite double, not an exception.
            design_feed_rate = simulation_dry_feed_rate / (availability / 100) / (runtime / 24) / number_of_crushers;
            txtbox_simulation_dry_feedrate_mtph.Text = simulation_dry_feed_rate.ToString("##0.00");
            txtbox_design_capacity_mtph.Text = design_feed_rate.ToString("##0.00");
            txtbox_design_capacity_mtpd.Text = (design_feed_rate * 24).ToString("##0.00");
            txtbox_design_capacity_mtpa.Text = (design_feed_rate * 24 * 365).ToString("##0.00");
            numUpDown_availability.Value = (decimal)cast_calling_class.Parameters.DesignParameters.CrusherAvailability;
            numUpDown_runtime.Value = (decimal)cast_calling_class.Parameters.DesignParameters.CrusherRunTime;
            numUpDown_num_crushers.Value = (decimal)cast_calling_class.Parameters.DesignParameters.NumberOfCrushers;
        }
        /// <summary>
        /// Uses the same formula with the fields the handlers just updated. It does not rerun
        /// CalculateCrusher, so table colours and label2 keep the previous rate until the next
        /// recalculation.
        /// </summary>
        private void ApplyDesignValues()
        {
            design_feed_rate = simulation_dry_feed_rate / (availability / 100) / (runtime / 24) / number_of_crushers;
            txtbox_design_capacity_mtph.Text = design_feed_rate.ToString("##0.00");
            txtbox_design_capacity_mtpd.Text = (design_feed_rate * 24).ToString("##0.00");
            txtbox_design_capacity_mtpa.Text = (design_feed_rate * 24 * 365).ToString("##0.00");
        }
        private void SetFeedParameterTextBoxes()
        {
            txtbox_simulation_dry_feedrate_mtph.Text = simulation_dry_feed_rate.ToString("##0.00");
            cmbBox_material_type.Text = feed_material_type;
            bool found = false;
            for (int i = 0; i < cmbBox_material_type.Items.Count; i++)
            {
                // Only the stored name is upper-cased; the items are already upper case. If
                // nothing matches, index 0 is selected.
                if (cmbBox_material_type.Items[i].ToString() == feed_material_type.ToUpper())
                {
                    cmbBox_material_type.SelectedIndex = i;
                    found = true;
                    break;
                }
            }
            if (!found) { cmbBox_material_type.SelectedIndex = 0; }
            txtbox_feed_f100_mm.Text = feedParameters.FeedF100.ToString("##0.00");
            txtbox_feed_f80_mm.Text = feedParameters.FeedF80.ToString("##0.00");
            // FeedMoisture is held as a fraction and shown as a percent: 0.08 shows as "8.00".
            txtbox_feed_moisture.Text = (feedParameters.FeedMoisture * 100).ToString("##0.00");
            txtbox_feed_clay.Text = feedParameters.FeedClayPercent.ToString("##0.00");
            txtbox_specific_gravity.Text = feedParameters.FeedSpecificGravity.ToString("##0.00");
            txtbox_bulk_density.Text = feedParameters.FeedBulkDensity.ToString("##0.00");
            txtbox_design_crusher_bond.Text = feedParameters.FeedWorkIndexCrusher.ToString("##0.00");
            txtbox_design_abrasion.Text = feedParameters.FeedAbrasionIndex.ToString("##0.00");
            txtbox_design_ucs.Text = feedParameters.FeedUCStrength.ToString("##0.00");
        }


        private void but_cancel1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void fpSpread2_CellClick(object sender, CellClickEventArgs e)
        {

        }

        /// <summary>
        /// The data was already written by Apply, which is the only step that enables this button.
        /// </summary>
        private void but_OK1_Click_1(object sender, EventArgs e)
        {
            Close();
        }


        private void but_apply1_Click_1(object sender, EventArgs e)
        {
            Apply();
            but_apply1.Enabled = false;
            but_OK1.Enabled = true;
        }
        /// <summary>
        /// Clears the shared dictionary first, so a second load does not throw on duplicate Add;
        /// the returned reference is the field itself.
        /// </summary>
        private IDictionary<string, double[]> LoadHpgrModels()
        {
            hpgrModels.Clear();
            double[] s360 = { 1.30, 0.36, 30, 0.9, 0.40, 375 };
            double[] s900 = { 1.60, 0.90, 35, 1.36, 0.66, 900 };
            double[] f1300 = { 1.68, 1.26, 40, 1.4, 0.90, 1200 };
            double[] f1600 = { 1.92, 1.60, 45, 1.6, 1.0, 1750 };
            double[] f2500 = { 2.28, 2.47, 50, 1.9, 1.30, 3200 };
            double[] f3200 = { 2.64, 3.19, 55, 2.2, 1.45, 4800 };
            double[] f3900 = { 2.88, 3.84, 60, 2.4, 1.6, 6300 };
            double[] f5000 = { 3.24, 5.00, 70, 2.7, 1.85, 9200 };
            double[] f6000 = { 3.6, 6.0, 75, 3.0, 2.0, 12000 };

            hpgrModels.Add("S360", s360);
            hpgrModels.Add("S900", s900);
            hpgrModels.Add("F1300", f1300);
            hpgrModels.Add("F1600", f1600);
            hpgrModels.Add("F2500", f2500);
            hpgrModels.Add("F3200", f3200);
            hpgrModels.Add("F3900", f3900);
            hpgrModels.Add("F5000", f5000);
            hpgrModels.Add("F6000", f6000);

            return hpgrModels;
        }
        /// <summary>
        /// The row count comes from feed_sizes, but the cells are read from the gradation arrays,
        /// so those must be at least as long. Column 0 converts mm to inches (50.8 mm gives 2.0);
        /// column 2 is not written.
        /// </summary>
        private void FillSpreadGrid()
        {
            if(fpSpread1_Sheet2 == null)
            {
                return;
            }
            int rows = feed_sizes.Length;
            fpSpread1_Sheet2.RowCount = rows;
            for (int i = 0; i < rows; i++)
            {
                fpSpread1_Sheet2.Cells[i, 3].Value = product_gradation_data[i];
                fpSpread1_Sheet2.Cells[i, 1].Value = grad_sizes[i];
                fpSpread1_Sheet2.Cells[i, 0].Value = grad_sizes[i] / 25.4;
            }
        }
        private void ReductionRatioTextBox()
        {
            // "0.##" drops trailing zeros: 4.567 shows as "4.57" and 4 shows as "4".
            double reductionRatio = helper.ReductionRatio(feedParameters, grad_sizes, product_gradation_data);
            txtBox_reduction_ratio.Text = reductionRatio.ToString("0.##");
            
        }

        /// <summary>
        /// Rebuilds fpChart3 with a Feed line and a Product line. The alpha values 255 and 180 are
        /// the only thing that tells the two lines apart.
        /// </summary>
        private void PlotGradationCurve()
        {
            // clear the chart series collection and build it again
            while (fpChart3.Model.PlotAreas[0].Series.Count > 0)
            {
                // Always removes the first series until none are left, so no index shifts during
                // removal.
                Series series = fpChart3.Model.PlotAreas[0].Series[0];
                fpChart3.Model.PlotAreas[0].Series.Remove(series);
            }

            XYLineSeries correctedSeries = new XYLineSeries();
            correctedSeries.SmoothedLine = true;
            Color lineColor = Color.FromArgb(255, Color.FromArgb(128, 191, 20));
            correctedSeries.LineBorder = new SolidLine(lineColor, 3);
            correctedSeries.PointMarker = new BuiltinMarker(MarkerShape.Circle, 0.1f);
            correctedSeries.SeriesName = "Feed";
            correctedSeries.XValues.AddRange(feed_sizes);
            correctedSeries.YValues.AddRange(feed_cdf);

            fpChart3.Model.PlotAreas[0].Series.Add(correctedSeries);
            ((XYPlotArea)fpChart3.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((XYPlotArea)fpChart3.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];

            // The X axis (logarithmic in the layout) runs from feed_sizes[1] to the last feed
            // size, so at least two feed sizes are needed.
            correctedSeries = new XYLineSeries();
            correctedSeries.SmoothedLine = true;
            lineColor = Color.FromArgb(180, Color.FromArgb(128, 191, 20));
            correctedSeries.LineBorder = new SolidLine(lineColor, 3);
            correctedSeries.PointMarker = new BuiltinMarker(MarkerShape.Circle, 0.1f);
            correctedSeries.SeriesName = "Product";
            correctedSeries.XValues.AddRange(grad_sizes);
            correctedSeries.YValues.AddRange(product_gradation_data);

            fpChart3.Model.PlotAreas[0].Series.Add(correctedSeries);
        }

        /// <summary>
        /// Same two lines for fpChart2; here the axis range is set before the old series are
        /// cleared.
        /// </summary>
        private void PlotFeedCurves()
        {
            XYLineSeries correctedSeries = new XYLineSeries();
            correctedSeries.SmoothedLine = true;
            Color lineColor = Color.FromArgb(255, Color.FromArgb(128, 191, 20));
            correctedSeries.LineBorder = new SolidLine(lineColor, 3);
            correctedSeries.PointMarker = new BuiltinMarker(MarkerShape.Circle, 0.1f);
            correctedSeries.SeriesName = "Feed";
            correctedSeries.XValues.AddRange(feed_sizes);
            correctedSeries.YValues.AddRange(feed_cdf);


            ((XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];

            while (fpChart2.Model.PlotAreas[0].Series.Count > 0)
            {
                Series series = fpChart2.Model.PlotAreas[0].Series[0];
                fpChart2.Model.PlotAreas[0].Series.Remove(series);
            }
            fpChart2.Model.PlotAreas[0].Series.Add(correctedSeries);

            correctedSeries = new XYLineSeries();
            correctedSeries.SmoothedLine = true;
            lineColor = Color.FromArgb(180, Color.FromArgb(128, 191, 20));
            correctedSeries.LineBorder = new SolidLine(lineColor, 3);
            correctedSeries.PointMarker = new BuiltinMarker(MarkerShape.Circle, 0.1f);
            correctedSeries.SeriesName = "Product Distribution";
            correctedSeries.XValues.AddRange(grad_sizes);
            correctedSeries.YValues.AddRange(product_gradation_data);
            fpChart2.Model.PlotAreas[0].Series.Add(correctedSeries);

        }
        private void fpChart2_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// CalculateCrusher runs first so that PutDataInClass finds a selected model and the
        /// full-speed roll speed. PutGradationData stores the arrays currently plotted.
        /// </summary>
        private void Apply()
        {
            label2.Text = CalculateCrusher();
            PutGradationData();
            PutDataInClass();
            but_OK1.Enabled = true;
            but_apply1.Enabled = false;
            // Once the values are written back, Cancel is disabled and OK is left to close the
            // form.
            but_cancel1.Enabled = false;
        }

        /// <summary>
        /// Unlike the design handlers this one has no loading_class guard, so it also runs when
        /// GetGradationData sets the value during load.
        /// </summary>
        private void numUpDown_rr_d80_ValueChanged(object sender, EventArgs e)
        {
            rr_d80 = (double)numUpDown_rr_d80.Value;
            CalculateGradationFromControls();
            ReductionRatioTextBox();
            FillSpreadGrid();
            PlotGradationCurve();
            PlotFeedCurves();
            but_apply1.Enabled = true;
            but_OK1.Enabled = false;
        }

        private void numUpDown_availability_ValueChanged(object sender, EventArgs e)
        {
            // Skips recalculation during load, when SetDesignParameterTextBoxes sets the control
            // from stored data.
            if(!loading_class)
            {
                availability = (double)numUpDown_availability.Value;
                but_apply1.Enabled = true;
                but_OK1.Enabled = false;
                ApplyDesignValues();
            }
        }

        private void numUpDown_runtime_ValueChanged(object sender, EventArgs e)
        {
            if(!loading_class)
            {
                runtime = (double)numUpDown_runtime.Value;
                but_apply1.Enabled = true;
                but_OK1.Enabled = false;
                ApplyDesignValues();
            }
        }

        private void numUpDown_num_crushers_ValueChanged(object sender, EventArgs e)
        {
            if(!loading_class)
            {
                // The control's 1 to 5 range keeps the divisor in the design-rate formula nonzero.
                number_of_crushers = (int)numUpDown_num_crushers.Value;
                but_apply1.Enabled = true;
                but_OK1.Enabled = false;
                ApplyDesignValues();
            }
        }

        private void numUpDown_rr_alpha_ValueChanged(object sender, EventArgs e)
        {
            rr_alpha = (double)numUpDown_rr_alpha.Value;
            CalculateGradationFromControls();
            ReductionRatioTextBox();
            FillSpreadGrid();
            PlotGradationCurve();
            PlotFeedCurves();
            but_apply1.Enabled = true;
            but_OK1.Enabled = false;
        }

        // The caller's gradation parameters are restored after the calculation, so a change is
        // only stored by Apply.
        private void CalculateGradationFromControls()
        {
            // Replaces grad_sizes and product_gradation_data with the helper's outputs for the
            // current rr_d80 and rr_alpha, evaluated on feed_sizes.
            var gradation = cast_calling_class.Parameters.DesignParameters.GradationData;
            double stored_d80 = gradation.PsdParameter1;
            double stored_alpha = gradation.PsdParameter2;
            gradation.PsdParameter1 = rr_d80;
            gradation.PsdParameter2 = rr_alpha;
            helper.CalculateGradationCurves(gradation, feed_sizes, out grad_sizes, out product_gradation_data);
            gradation.PsdParameter1 = stored_d80;
            gradation.PsdParameter2 = stored_alpha;
        }

        private void label57_Click(object sender, EventArgs e)
        {

        }

        private void gbox_RR_parameters_Enter(object sender, EventArgs e)
        {

        }
    }
}
