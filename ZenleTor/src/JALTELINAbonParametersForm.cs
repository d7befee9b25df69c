/*
 * Lets the user choose a crusher application and model, set Rosin–Rammler product gradation
 * parameters, and review feed properties and design capacity for the JALTELINAbonSizer passed in
 * as the caller. The constructor clones the caller's feed and design parameters. Load then builds
 * the nine-entry model table and runs CrusherLoad, which pulls the input stream through the helper
 * and fills the text boxes, the selection table, the gradation grid and both charts. Numeric
 * controls recompute the per-crusher design rate or the product curve into fields. Apply copies
 * the gradation into the caller's Parameters, and OK copies the gradation and the design values.
 * The loading_class flag stops the design-rate handlers from reading their controls until Load has
 * finished.
 */
using System;
using System.Collections.Generic;
using DorvoTec;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Chart;

namespace ZenleTor
{
    public partial class JALTELINAbonParametersForm : Form
    {
        #region variables

        /// <summary>
        /// The sizer that opened this form; its Parameters are read during load and written by
        /// Apply and OK.
        /// </summary>
        private JALTELINAbonSizer cast_calling_class;

        /// <summary>
        /// While true, the three design-rate handlers recompute from the fields without reading
        /// their controls, so values pushed into the controls by SetDesignParameterTextBoxes do not
        /// replace the caller's values.
        /// </summary>
        private bool loading_class = true; //To handle the changing of parameters in the new window, to not cause a bug to make the value, same as the dry feed rate

        private double rollSpeed;
        private double motorSpeed;
        private string selectedAbonModel = ""; //Selected Model
        private string selectedAbonType = ""; //Selected Type (Secondary, Tertiary)
        /// <summary>
        /// These defaults only apply until CrusherLoad and SetDesignParameterTextBoxes replace them
        /// with the stream's dry rate and the caller's stored design values.
        /// </summary>
        private double nominal_dry_feed_rate = 600;
        private int number_of_crushers = 1;
        private double availability = 100; //Percentage
        private double runtime = 18; //Hours
        /// <summary>
        /// Keyed by model name, with a six-value spec array per model. The first four entries added
        /// are shown for SECONDARY and the rest for TERTIARY, by position in the enumeration.
        /// </summary>
        private IDictionary<string, object[]> abonModels = new Dictionary<string, object[]>(); //Models of crushers to choose from
        private ProcessStream ps_crusher_input;
        /// <summary>
        /// The 86-element arrays are placeholders; helper calls or GetGradationData replace them
        /// with arrays of the real class count.
        /// </summary>
        private double[] grad_sizes = new double[86];
        private double[] product_gradation_data = new double[86];
        /// <summary>
        /// Tonnes per hour per crusher, from the dry feed rate grossed up for availability and run
        /// time. It is stored as DesignCapacity by PutDataInClass.
        /// </summary>
        private double design_feed_rate;
        private double[] feed_sizes = new double[86];
        private double[] feed_cdf = new double[86];
        /// <summary>
        /// Overwritten from the caller's stored PSD parameters in GetGradationData, and afterwards
        /// by the two Rosin–Rammler controls.
        /// </summary>
        private double rr_d80 = 100;
        private double rr_alpha = 2;

        private Distribution feedDistribution;
        /// <summary>
        /// A clone, so edits made through feedParameters do not reach the caller's FeedParameters
        /// object. The helper uses it for the stream lookup and the F-values.
        /// </summary>
        private JALTELINCrusherFeedParameters feedParameters;
        /// <summary>
        /// A clone that is only read to preset the type and model combo boxes; the other design
        /// values are read from and written to the caller's object directly.
        /// </summary>
        private JALTELINCrusherDesignParameters designParameters;
        private JALTELINHelperClass helper;
        #endregion

        /// <summary>
        /// The caller is passed as object and cast here. No data is loaded into controls until the
        /// Load event runs CrusherLoad.
        /// </summary>
        public JALTELINAbonParametersForm(object calling_class)
        {
            InitializeComponent();

            // OK stays disabled until Apply has stored the gradation, so a fresh form can only be
            // left with Cancel.
            but_OK1.Enabled = false;
            but_cancel1.Enabled = true;
            but_apply1.Enabled = true;
            
            // Throws InvalidCastException if the caller is not a JALTELINAbonSizer.
            cast_calling_class = (JALTELINAbonSizer)calling_class;

            //Gradation Data.
            feedDistribution = cast_calling_class.Parameters.DesignParameters.FeedPSDData;

            //Get the parameters from the classes, and set up copies.
            feedParameters = (JALTELINCrusherFeedParameters)cast_calling_class.Parameters.FeedParameters.Clone();
            // Clone gives the form copies of the parameter objects instead of references to the
            // caller's.
            designParameters = (JALTELINCrusherDesignParameters)cast_calling_class.Parameters.DesignParameters.Clone();

            helper = new JALTELINHelperClass();
        }

        /// <summary>
        /// The order matters. PopulateModels, called inside CrusherLoad, selects index 0 of a list
        /// built from abonModels, so LoadAbonModels must fill the dictionary first.
        /// </summary>
        private void JALTELINParameters_Load(object sender, EventArgs e)
        {
            //Load the available crusher models
            LoadAbonModels();
            // At this point the model combo still shows its designer text, "7/160".
            selectedAbonModel = cmbBox_crusher_model.Text; //Indicates current crusher model selection

            CrusherLoad();

            // The focus indicator is created with its colour then set to Transparent, so no focus
            // border is drawn around the current cell of the selection table.
            var selectCellBorderRender = new FarPoint.Win.Spread.SolidFocusIndicatorRenderer(Color.Blue,2);
            selectCellBorderRender.Thickness = 1;
            selectCellBorderRender.Color = Color.Transparent;
            fpSpread2.FocusRenderer = selectCellBorderRender;

            // From here on, the availability, run time and crusher-count controls feed their
            // values into the design-rate calculation.
            loading_class = false;
        }

        /// <summary>
        /// If the helper finds no input stream, the form closes at once without touching any
        /// control.
        /// </summary>
        public void CrusherLoad()
        {
            //Extract stream and design data
            ps_crusher_input = helper.GetInputStreamData(cast_calling_class, feedParameters);

            // The rest of this block depends on ps_crusher_input, including GetGradationData,
            // which reads its overall PSD sizes.
            if (ps_crusher_input != null)
            {
                // SetDesignParameterTextBoxes fetches this same value again from the stream before
                // using it.
                nominal_dry_feed_rate = helper.GetDryFeedRate(ps_crusher_input);

                //Get Size distribution and set to class = in an array - x values are passing % (y value)
                feedDistribution = helper.FeedDistribution(ps_crusher_input);

                //get the size distribution values
                helper.GetFeedPsd(feedDistribution, out feed_sizes, out feed_cdf);

                //Get the f80 and f100, etc.
                helper.GetFValues(feedDistribution, feedParameters, feed_sizes, feed_cdf);

                // Fills the model combo for the type currently shown. At this point
                // selectedAbonType is still empty, so the type combo's text decides which models
                // are listed.
                PopulateModels();

                // Must run before FillSpreadGrid and the plots, because it produces grad_sizes and
                // product_gradation_data. Setting the Rosin–Rammler controls inside it can also
                // fire their change handlers.
                GetGradationData();

                //Populate the textboxes
                SetFeedParameterTextBoxes();
                // Runs while loading_class is true, so its writes to the numeric controls only
                // trigger a recompute with the caller's values.
                SetDesignParameterTextBoxes();

                //Fill the gradation grid
                FillSpreadGrid();

                //Fill the crusher selection table
                CalculateCrusher();

                // fpChart2 on the selection tab gets the same feed and product curves that
                // PlotGradationCurve puts on fpChart3.
                PlotFeedCurves();

                PlotGradationCurve();                
            }

            else
                Close();

        }

        /// <summary>
        /// Copies the design controls and computed rates into the caller's Parameters. Both combo
        /// boxes must have a selected item, or SelectedItem.ToString() throws.
        /// </summary>
        public void PutDataInClass()
        {
            // This updates the caller's parameter object in place. Any field not set below keeps
            // the caller's previous value.
            JALTELINCrusherParameters tempParametersClass = cast_calling_class.Parameters;
            // The cast truncates the control's decimal value, whose range is 1 to 5.
            tempParametersClass.DesignParameters.NumberOfCrushers = (int)numUpDown_num_crushers.Value;
            tempParametersClass.DesignParameters.CrusherAvailability = (double)numUpDown_availability.Value;
            tempParametersClass.DesignParameters.CrusherRunTime = (double)numUpDown_runtime.Value;

            tempParametersClass.FeedParameters.SimulationFeedRate = nominal_dry_feed_rate;
            tempParametersClass.DesignParameters.DesignCapacity = design_feed_rate;
            tempParametersClass.DesignParameters.CrusherModel = cmbBox_crusher_model.SelectedItem.ToString();
            tempParametersClass.DesignParameters.CrusherApplication = cmbBox_crusher_type.SelectedItem.ToString();

            // The local variable holds the same object that was just modified, so this assignment
            // passes that object back to the caller's setter.
            cast_calling_class.Parameters = tempParametersClass;
        }

        /// <summary>
        /// Stores the current control values and product curve as the caller's gradation data.
        /// Apply and OK both call it.
        /// </summary>
        private void PutGradationData()
        {
            //PSD Parameters
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter1 = (double)numUpDown_rr_d80.Value;
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter2 = (double)numUpDown_rr_alpha.Value;

            //PSD Details
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Clear();
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Clear();
            // PsdXClasses is zero while the lists are rebuilt and is then set to the number of
            // sizes copied.
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXClasses = 0;
            for (int psd_iter = 0; psd_iter < grad_sizes.Length; psd_iter++)
            {
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Add(grad_sizes[psd_iter]);
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[psd_iter]);
            }
            cast_calling_class.Parameters.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;
        }

        /// <summary>
        /// Restores the Rosin–Rammler parameters from the caller. It then derives the product curve
        /// from the helper when no sizes are stored, or from the input stream's size classes when
        /// sizes are present.
        /// </summary>
        private void GetGradationData()
        {
            //The grind products.  ~  Get the parameters from the classes, and set up copies.
            rr_d80 = cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter1;
            rr_alpha = cast_calling_class.Parameters.DesignParameters.GradationData.PsdParameter2;

            // Defaults apply only when alpha is zero. For example, stored 0 and 0 becomes d80 50
            // with alpha 0.8, while stored d80 120 with alpha 0 keeps d80 120 and uses alpha 0.8.
            if (rr_alpha == 0) //If the alpha parameter is zero, replace with default values for alpha and d80
            {
                rr_alpha = 0.8;
                if (rr_d80 == 0)
                    rr_d80 = 50;
            }
            // Both fields are assigned before either control, so the handler fired by the first
            // assignment already sees the new pair. The values must fit the controls' ranges,
            // alpha 0–100 by default and d80 0–2048, or NumericUpDown throws.
            numUpDown_rr_alpha.Value = (decimal)rr_alpha;
            numUpDown_rr_d80.Value = (decimal)rr_d80;

            // With no stored sizes, the helper builds both arrays from the feed sizes and the
            // stored parameters.
            if (cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Count == 0)
            {
                //Get the gradation data
                helper.CalculateGradationCurves(cast_calling_class.Parameters.DesignParameters.GradationData, feed_sizes, out grad_sizes, out product_gradation_data);
            }
            else
            {
                //if the PSD has been entered, use its sizes to calculate the relationship.
                int class_count = ps_crusher_input.MBStream.PSDOverall.PsdXSizes.Count;
                // Any stored sizes are replaced by the current input stream's size classes, so the
                // stored classes only decide which branch runs, not the grid.
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Clear();
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Clear();
                grad_sizes = new double[class_count];
                product_gradation_data = new double[class_count];
                for (int psd_iter = 0; psd_iter < class_count; psd_iter++)
                {
                    cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes.Add(ps_crusher_input.MBStream.PSDOverall.PsdXSizes[psd_iter]);
                    grad_sizes[psd_iter] = (double)cast_calling_class.Parameters.DesignParameters.GradationData.PsdXSizes[psd_iter];
                    // Rosin–Rammler percent passing, where 1.609 makes size d80 give 100·(1 −
                    // e^−1.609) ≈ 80%. For example, with d80 100 and alpha 2, size 50 gives
                    // 0.25·1.609 = 0.402, e^−0.402 ≈ 0.669, so about 33.1% passing.
                    product_gradation_data[psd_iter] = 100 * (1 - Math.Exp(-1.609 * Math.Pow((grad_sizes[psd_iter] / rr_d80), rr_alpha)));
                    cast_calling_class.Parameters.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[psd_iter]);
                }
                cast_calling_class.Parameters.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;
            }
        }

        /// <summary>
        /// Needs a selected crusher type; with none, SelectedItem is null and ToString() throws.
        /// </summary>
        private void UserInput() //Take User Input of Crusher Type and Model. Set internal variables for ease of use. 
        {
            selectedAbonType = cmbBox_crusher_type.SelectedItem.ToString();

            if (cmbBox_crusher_model.SelectedItem != null)
                selectedAbonModel = cmbBox_crusher_model.SelectedItem.ToString();
            else
            {
                // Falls back to the first listed model when none is selected, which also fires the
                // model combo's change handler.
                cmbBox_crusher_model.SelectedIndex = 0;
                selectedAbonModel = cmbBox_crusher_model.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Writes the selection table for the current type. It returns an empty string, so Apply
        /// clears label2.
        /// </summary>
        private string CalculateCrusher()
        {
            string calculatedCrusher = "";
            //Show the models of the chosen crusher type in the selection table
            UserInput();    //Sets internal variables for the machine type and model

            // Only the exact text "SECONDARY" takes this branch; any other type shows the entries
            // after the first four.
            if (selectedAbonType == "SECONDARY")
            {
                int counter = 0;
                foreach (KeyValuePair<string, object[]> element in abonModels)
                {
                    string crusherModel = element.Key;
                    // Model names go in row 0 from column 1 onward; column 0 is not written here.
                    fpSpread2_Sheet1.Cells[0, counter + 1].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
                    fpSpread2_Sheet1.Cells[0, counter + 1].Value = crusherModel;

                    object[] crusherModelSpecs = element.Value;

                    for (int loopVar = 0; loopVar < crusherModelSpecs.Length; loopVar++)
                    {
                        // Each spec value goes one row below the name, so a six-value array fills
                        // rows 1 to 6.
                        fpSpread2_Sheet1.Cells[(loopVar + 1), (counter + 1)].Text = crusherModelSpecs[loopVar].ToString();
                    }

                    counter++;
                    // Stops after the fourth dictionary entry, which is the last secondary model
                    // added by LoadAbonModels.
                    if (counter > 3)
                        break;
                }

            }
            else //Show Tertiary Crusher Information
            {
                int counter = 0;
                foreach (KeyValuePair<string, object[]> element in abonModels)
                {
                    // Skips the first four entries. Entries at counter 4 to 8 land in columns 1 to
                    // 5 through counter - 3.
                    if (counter > 3)
                    {
                        string crusherModel = element.Key;
                        fpSpread2_Sheet1.Cells[0, (counter - 3)].Text = crusherModel;

                        object[] crusherModelSpecs = element.Value;

                        for (int loopVar = 0; loopVar < crusherModelSpecs.Length; loopVar++)
                        {
                            fpSpread2_Sheet1.Cells[(loopVar + 1), (counter - 3)].Text = crusherModelSpecs[loopVar].ToString();
                        }
                    }
                    counter++;
                }
            }


            return calculatedCrusher;
        }

        /// <summary>
        /// Only records the selection and shows the model name in label2; the selection table is
        /// not recalculated.
        /// </summary>
        private void cmbBox_crusher_model_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedAbonModel = cmbBox_crusher_model.Text;
            selectedAbonType = cmbBox_crusher_type.Text;

            label2.Text = selectedAbonModel;
        }

        /// <summary>
        /// CalculateCrusher runs before PopulateModels, so it still reads the model list of the
        /// previous type. PopulateModels then selects the first model of the new type, and the
        /// model handler updates selectedAbonModel before label2 is set.
        /// </summary>
        private void cmbBox_crusher_selection_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedAbonModel = cmbBox_crusher_model.Text;
            selectedAbonType = cmbBox_crusher_type.Text;

            CalculateCrusher();
            PopulateModels();

            label2.Text = selectedAbonModel;
        }

        /// <summary>
        /// Rebuilds the model combo from abonModels: the first four keys for SECONDARY, the
        /// remaining keys otherwise. The first model is then always selected, which throws if the
        /// dictionary is empty.
        /// </summary>
        private void PopulateModels()
        {
            cmbBox_crusher_model.Items.Clear();

            // The combo text is checked as well because selectedAbonType is still empty during the
            // first load.
            if (selectedAbonType == "SECONDARY" || cmbBox_crusher_type.Text == "SECONDARY")
            {
                int counter = 0;
                foreach (KeyValuePair<string, object[]> element in abonModels)
                {
                    string crusherModel = element.Key;
                    
                    cmbBox_crusher_model.Items.Add(crusherModel);
                    counter++;
                    if (counter > 3)
                        break;
                }
                cmbBox_crusher_model.SelectedIndex = 0;
            }
            else
            {
                int counter = 0;
                foreach (KeyValuePair<string, object[]> element in abonModels)
                {
                    if (counter > 3)
                    {
                        string crusherModel = element.Key;
                       cmbBox_crusher_model.Items.Add(crusherModel);
                    }
                        counter++;
                }

                cmbBox_crusher_model.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Presets the combos from the cloned design parameters and computes the design rate from
        /// the caller's stored count, availability and run time. For example, 600 tph at 80% and 20
        /// h with 2 crushers gives 600/0.8 = 750, then 750/(20/24) = 900, then 450 tph, 10800 tpd
        /// and 3942000 tpa.
        /// </summary>
        private void SetDesignParameterTextBoxes()
        {
            cmbBox_crusher_type.Text = designParameters.CrusherApplication;
            cmbBox_crusher_model.Text = designParameters.CrusherModel;
            number_of_crushers = cast_calling_class.Parameters.DesignParameters.NumberOfCrushers;
            nominal_dry_feed_rate = helper.GetDryFeedRate(ps_crusher_input);
            availability = cast_calling_class.Parameters.DesignParameters.CrusherAvailability;
            runtime = cast_calling_class.Parameters.DesignParameters.CrusherRunTime;
            // The arithmetic is in double, so a zero availability, run time or crusher count gives
            // Infinity instead of throwing.
            design_feed_rate = (nominal_dry_feed_rate / (availability / 100)) / (runtime / 24) / number_of_crushers;

            txtbox_simulation_dry_feedrate_mtph.Text = nominal_dry_feed_rate.ToString("##0.00");
            txtbox_design_capacity_mtph.Text = design_feed_rate.ToString("##0.00");
            txtbox_design_capacity_mtpd.Text = (design_feed_rate * 24).ToString("##0.00");
            txtbox_design_capacity_mtpa.Text = ((design_feed_rate) * 24 * 365).ToString("##0.00");

            // The stored values must fit the controls' ranges (availability 0–100, run time 0–24,
            // crushers 1–5), or NumericUpDown throws.
            numUpDown_availability.Value = (decimal)cast_calling_class.Parameters.DesignParameters.CrusherAvailability;
            numUpDown_runtime.Value = (decimal)cast_calling_class.Parameters.DesignParameters.CrusherRunTime;
            numUpDown_num_crushers.Value = (decimal)cast_calling_class.Parameters.DesignParameters.NumberOfCrushers;
        }

        /// <summary>
        /// Same formula as SetDesignParameterTextBoxes but using the current fields; the nominal
        /// feed rate box is left unchanged.
        /// </summary>
        private void ApplyDesignValues()
        {
            design_feed_rate = (nominal_dry_feed_rate / (availability / 100)) / (runtime / 24) / number_of_crushers;

            txtbox_design_capacity_mtph.Text = design_feed_rate.ToString("##0.00");
            txtbox_design_capacity_mtpd.Text = (design_feed_rate * 24).ToString("##0.00");
            txtbox_design_capacity_mtpa.Text = ((design_feed_rate) * 24 * 365).ToString("##0.00");
        }

        private void SetFeedParameterTextBoxes()
        {
            cmbBox_material_type.Text = feedParameters.FeedMaterialType;
            txtbox_feed_f100_mm.Text = feedParameters.FeedF100.ToString("##0.00");
            txtbox_feed_f80_mm.Text = feedParameters.FeedF80.ToString("##0.00");
            // Moisture is held as a fraction and shown as a percentage, so 0.08 displays as
            // "8.00".
            txtbox_feed_moisture.Text = (feedParameters.FeedMoisture * 100).ToString("##0.00");
            txtbox_feed_clay.Text = feedParameters.FeedClayPercent.ToString("##0.00");
            txtbox_specific_gravity.Text = feedParameters.FeedSpecificGravity.ToString("##0.00");
            txtbox_bulk_density.Text = feedParameters.FeedBulkDensity.ToString("##0.00");
            txtbox_design_crusher_bond.Text = feedParameters.FeedWorkIndexCrusher.ToString("##0.00");
            txtbox_design_abrasion.Text = feedParameters.FeedAbrasionIndex.ToString("##0.00");
            txtbox_design_ucs.Text = feedParameters.FeedUCStrength.ToString("##0.00");
        }

        /// <summary>
        /// Closes without running PutDataInClass or PutGradationData. Cancel is disabled once Apply
        /// has run.
        /// </summary>
        private void but_cancel1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void fpSpread2_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {

        }

        /// <summary>
        /// OK is only enabled after Apply. It stores the gradation again and then the design values
        /// before closing.
        /// </summary>
        private void but_OK1_Click_1(object sender, EventArgs e)
        {
            Finalise();

            Close();
        }

        private void but_apply1_Click_1(object sender, EventArgs e)
        {
            Apply();
        }

        private void Finalise()
        {
            PutGradationData();
            PutDataInClass();
        }

        /// <summary>
        /// Clears and refills the model table, so repeated calls do not hit duplicate keys. The
        /// four secondary models are added before the five tertiary ones, and the position counters
        /// in PopulateModels and CalculateCrusher depend on that split.
        /// </summary>
        private IDictionary<string, object[]> LoadAbonModels()
        {
            abonModels.Clear();
            //Loading Secondary Models
            object[] crushingChamber7_160 = new object[] { 1600, 100, 0, 1000, 150, 500 };
            object[] crushingChamber7_220 = new object[] { 2200, 100, 0, 2000, 150, 500 };
            object[] crushingChamber7_250 = new object[] { 2500, 100, 0, 2400, 150, 500 };
            object[] crushingChamber7_330 = new object[] { 3300, 100, 0, 3000, 150, 500 };

            //Loading Tertiary Models
            object[] crushingChamber7_160_HSC_CHD_CG = new object[] { 1600, 50, 0, 400, 150, 250 };
            object[] crushingChamber7_250_HSS_HSC = new object[] { 2500, 50, 0, 900, 250, 250 };
            object[] crushingChamber7_330_HSSTD_HSCTD = new object[] { 3300, 50, 0, 1200, 250, 500 };
            object[] crushingChamber7_420_HSSTD_HSCTD = new object[] { 4200, 50, 0, 1800, 500, 500 };
            object[] crushingChamber7_330_HSCTD_CG_550 = new object[] { 3300, 50, 400, 550, 500, 500 };

            abonModels.Add("7/160", crushingChamber7_160);
            abonModels.Add("7/220", crushingChamber7_220);
            abonModels.Add("7/250", crushingChamber7_250);
            abonModels.Add("7/330", crushingChamber7_330);

            abonModels.Add("7/160 HSC/CHD(CG)", crushingChamber7_160_HSC_CHD_CG);
            abonModels.Add("7/250 HSS/HSC", crushingChamber7_250_HSS_HSC);
            abonModels.Add("7/330 HSS/HSCTD", crushingChamber7_330_HSSTD_HSCTD);
            abonModels.Add("7/420 HSSTD/HSCTD", crushingChamber7_420_HSSTD_HSCTD);
            abonModels.Add("7/330 HSCTD-CG 550", crushingChamber7_330_HSCTD_CG_550);

            return abonModels;
        }

        /// <summary>
        /// Rows follow the feed size count while the values come from the product arrays, so those
        /// arrays need at least as many entries as feed_sizes.
        /// </summary>
        private void FillSpreadGrid()
        {
            if (fpSpread1_Sheet2 == null)
                return;

            //Set Row Count
            int modelAbonSizePoints = feed_sizes.Length;
            fpSpread1_Sheet2.RowCount = modelAbonSizePoints;

            for (int loopVar = 0; loopVar < modelAbonSizePoints; loopVar++)
            {
                //Put product passing into Cell 3
                fpSpread1_Sheet2.Cells[loopVar, 3].Value = product_gradation_data[loopVar];

                //Put Size into Cell 1
                fpSpread1_Sheet2.Cells[loopVar, 1].Value = grad_sizes[loopVar];

                //Put Inches into Cell 0
                fpSpread1_Sheet2.Cells[loopVar, 0].Value = grad_sizes[loopVar] / 25.4;
            }
        }

        /// <summary>
        /// The helper derives the ratio from the feed parameters and the product curve. The "0.##"
        /// format shows 4.5 as "4.5" and 4 as "4".
        /// </summary>
        private void ReductionRatioTextBox()
        {
            double reduction_ratio = helper.ReductionRatio(feedParameters, grad_sizes, product_gradation_data);

            txtBox_reduction_ratio.Text = reduction_ratio.ToString("0.##");
        }

        /// <summary>
        /// Replaces every series in fpChart3's first plot area with a feed curve and a product
        /// curve. The two share a colour but use alpha 255 and 180 so they can be told apart.
        /// </summary>
        private void PlotGradationCurve()
        {
            //Clear series from the chart before adding the new series.
            Series series1;
            // Removing index 0 until the count is zero empties the collection without skipping
            // entries.
            while (fpChart3.Model.PlotAreas[0].Series.Count > 0)
            {
                series1 = fpChart3.Model.PlotAreas[0].Series[0];
                fpChart3.Model.PlotAreas[0].Series.Remove(series1);
            }

            //Add the series to the list to create the chart
            //Add Plot data arrays to the plot chart
            Series seriesPower = new FarPoint.Win.Chart.XYLineSeries();

            ((FarPoint.Win.Chart.XYLineSeries)seriesPower).SmoothedLine = true;

            Color tagColour = Color.FromArgb(255, Color.FromArgb(128, 191, 20));

            ((FarPoint.Win.Chart.XYLineSeries)seriesPower).LineBorder = new SolidLine(tagColour, 3);
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower).PointMarker = new FarPoint.Win.Chart.BuiltinMarker(MarkerShape.Circle, 0.1f);
            seriesPower.SeriesName = "Feed";
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower).XValues.AddRange(feed_sizes);
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower).YValues.AddRange(feed_cdf);
            // The X axis minimum comes from the second feed size, so feed_sizes needs at least two
            // entries.
            fpChart3.Model.PlotAreas[0].Series.Add(seriesPower);
            ((XYPlotArea)fpChart3.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((XYPlotArea)fpChart3.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];

            Series seriesPower2 = new FarPoint.Win.Chart.XYLineSeries();

            ((FarPoint.Win.Chart.XYLineSeries)seriesPower2).SmoothedLine = true;

            tagColour = Color.FromArgb(180, Color.FromArgb(128, 191, 20));

            ((FarPoint.Win.Chart.XYLineSeries)seriesPower2).LineBorder = new SolidLine(tagColour, 3);
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower2).PointMarker = new FarPoint.Win.Chart.BuiltinMarker(MarkerShape.Circle, 0.1f);
            seriesPower2.SeriesName = "Product";
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower2).XValues.AddRange(grad_sizes);
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower2).YValues.AddRange(product_gradation_data);
            fpChart3.Model.PlotAreas[0].Series.Add(seriesPower2);
        }

        /// <summary>
        /// Same two curves as PlotGradationCurve, drawn on fpChart2. The axis limits are set before
        /// the old series are removed.
        /// </summary>
        private void PlotFeedCurves()
        {
            Series series_feed_cdf = new FarPoint.Win.Chart.XYLineSeries();

            ((FarPoint.Win.Chart.XYLineSeries)series_feed_cdf).SmoothedLine = true;

            Color tag_product_cdf = Color.FromArgb(255, Color.FromArgb(128, 191, 20));

            ((FarPoint.Win.Chart.XYLineSeries)series_feed_cdf).LineBorder = new SolidLine(tag_product_cdf, 3);
            ((FarPoint.Win.Chart.XYLineSeries)series_feed_cdf).PointMarker = new FarPoint.Win.Chart.BuiltinMarker(MarkerShape.Circle, 0.1f);
            series_feed_cdf.SeriesName = "Feed";
            ((FarPoint.Win.Chart.XYLineSeries)series_feed_cdf).XValues.AddRange(feed_sizes);
            ((FarPoint.Win.Chart.XYLineSeries)series_feed_cdf).YValues.AddRange(feed_cdf);
            ((XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];

            //Clear series from the chart before adding the new series.
            Series series1;
            while (fpChart2.Model.PlotAreas[0].Series.Count > 0)
            {
                series1 = fpChart2.Model.PlotAreas[0].Series[0];
                fpChart2.Model.PlotAreas[0].Series.Remove(series1);
            }

            fpChart2.Model.PlotAreas[0].Series.Add(series_feed_cdf);

            Series seriesPower3 = new FarPoint.Win.Chart.XYLineSeries();

            ((FarPoint.Win.Chart.XYLineSeries)seriesPower3).SmoothedLine = true;

            tag_product_cdf = Color.FromArgb(180, Color.FromArgb(128, 191, 20));

            ((FarPoint.Win.Chart.XYLineSeries)seriesPower3).LineBorder = new SolidLine(tag_product_cdf, 3);
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower3).PointMarker = new FarPoint.Win.Chart.BuiltinMarker(MarkerShape.Circle, 0.1f);
            seriesPower3.SeriesName = "Product Distribution";
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower3).XValues.AddRange(grad_sizes);
            ((FarPoint.Win.Chart.XYLineSeries)seriesPower3).YValues.AddRange(product_gradation_data);
            fpChart2.Model.PlotAreas[0].Series.Add(seriesPower3);
        }

        private void fpChart2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After Apply, OK is the only enabled button, so the user can no longer leave through
        /// Cancel.
        /// </summary>
        private void Apply()
        {            
            //Refresh the selection table and store the gradation data
            label2.Text = CalculateCrusher();

            // Writes the control values and current product curve into the caller's gradation data
            // straight away, before OK is pressed.
            PutGradationData();

            but_OK1.Enabled = true;
            but_apply1.Enabled = false;
            but_cancel1.Enabled = false;
        }

        /// <summary>
        /// Recomputes the product curve, then refreshes the reduction ratio, the grid and both
        /// charts in that order, since all of them read the new arrays.
        /// </summary>
        private void numUpDown_rr_d80_ValueChanged(object sender, EventArgs e)
        {
            rr_d80 = (double)numUpDown_rr_d80.Value;
            // The caller's gradation parameters are restored after the calculation, so the change
            // is only stored by Apply or OK. It also runs during load, when GetGradationData sets
            // the control.
            CalculateGradationFromControls();

            ReductionRatioTextBox();
            FillSpreadGrid();
            PlotGradationCurve();
            PlotFeedCurves();
        }

        private void numUpDown_rr_alpha_ValueChanged(object sender, EventArgs e)
        {
            // Same refresh sequence as the d80 handler, but driven by the alpha control.
            rr_alpha = (double)numUpDown_rr_alpha.Value;
            CalculateGradationFromControls();
           
            ReductionRatioTextBox();
            FillSpreadGrid();
            PlotGradationCurve();
            PlotFeedCurves();
        }

        /// <summary>
        /// The helper reads d80 and alpha from the gradation object, so the control values are
        /// swapped in for the call and the stored pair is put back afterwards. Only the output
        /// arrays keep the new curve.
        /// </summary>
        private void CalculateGradationFromControls()
        {
            var gradation = cast_calling_class.Parameters.DesignParameters.GradationData;
            double stored_d80 = gradation.PsdParameter1;
            double stored_alpha = gradation.PsdParameter2;
            gradation.PsdParameter1 = rr_d80;
            gradation.PsdParameter2 = rr_alpha;
            helper.CalculateGradationCurves(gradation, feed_sizes, out grad_sizes, out product_gradation_data);
            gradation.PsdParameter1 = stored_d80;
            gradation.PsdParameter2 = stored_alpha;
        }

        /// <summary>
        /// During load the control value is ignored and the stored count is used; afterwards each
        /// change is copied into the field before the design rate is recomputed.
        /// </summary>
        private void numUpDown_num_crushers_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                number_of_crushers = (int)numUpDown_num_crushers.Value;
            }
            ApplyDesignValues();
        }

        /// <summary>
        /// For example, changing availability from 100 to 80 with 600 tph, 24 h and one crusher
        /// moves the design rate from 600 to 750 tph.
        /// </summary>
        private void numUpDown_availability_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                availability = (double)numUpDown_availability.Value;
            }
            ApplyDesignValues();
        }

        /// <summary>
        /// The run time control is limited to 0–24 hours in steps of 0.01. Setting it to 0 after
        /// load drives the design rate to Infinity.
        /// </summary>
        private void numUpDown_runtime_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                runtime = (double)numUpDown_runtime.Value;
            }
            ApplyDesignValues();
        }

        private void gbox_RR_parameters_Enter(object sender, EventArgs e)
        {

        }
    }
}
