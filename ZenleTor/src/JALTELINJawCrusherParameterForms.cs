/*
 * Runs a jaw crusher sizing dialog. It reads feed properties and the feed size distribution from
 * the first process stream attached to the unit's inlet, and lets the user pick a crusher model,
 * closed side setting, availability, run time and crusher count. It then shows whether the model's
 * tabulated capacity covers the adjusted design rate. The constructor clones the unit's parameters
 * into p, loads gradation tables from five hidden spreadsheets, and loads capacity, gape, setting
 * and feed-opening tables from literals. The Load event runs CrusherLoad, which copies saved
 * values into fields, overrides them from the inlet stream, fills the controls under the
 * loading_class guard and runs one UpdateCalculations pass; every later control change reruns that
 * pass. Results stay in fields until Apply enables OK and OK calls Finalise, which writes a new
 * parameters object and a model label back to the unit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.ToolboxCore;
using DorvoTec;


namespace ZenleTor
{
    public partial class JALTELINJawCrusherParameterForms : System.Windows.Forms.Form
    {
        /// <summary>
        /// True while CrusherLoad copies stored values into the controls; every change handler
        /// checks it, so the spinner and combo events raised by those assignments do not
        /// recalculate from half-loaded state.
        /// </summary>
        bool loading_class = true;
        /// <summary>
        /// Set once the Help tab has been opened, so the help lookup in
        /// tabCrusher_SelectedIndexChanged runs only once per form.
        /// </summary>
        bool pdfLoaded;
        string helpFileName = "";
        /// <summary>
        /// The diagram unit that opened the form; its Parameters, DesignFactor, NumberOf and
        /// description are read on load and written back by Finalise.
        /// </summary>
        JALTELINCrusherJawImage1 cast_calling_class;
        /// <summary>
        /// First inlet stream found by GetInputStreamData; null until a stream with a size
        /// distribution is attached.
        /// </summary>
        DorvoTec.ProcessStream ps_crusher_input;

        /// <summary>
        /// When true, the design rate is derived from the inlet stream's solids rate, scaled by
        /// availability and run time; when false, the stored DesignCapacity is kept. CrusherLoad
        /// forces it false if no inlet stream is found.
        /// </summary>
        private bool use_simulation_for_design;
        /// <summary>
        /// Raw capacity rows per model as declared below, keyed by the names in
        /// cmbBox_crusher_model; TSTTable resolves them into numbers or messages.
        /// </summary>
        private IDictionary<string, object[]> capacityTST = new Dictionary<string, object[]>();
        /// <summary>
        /// Capacities after density scaling, rebuilt in place by CapacityTable on each capacity
        /// pass; each entry is a double or the text "INCREASE CSS".
        /// </summary>
        private IDictionary<string, object[]> capacity = new Dictionary<string, object[]>();
        /// <summary>
        /// Gape in mm per model; looked up by the combo text during the capacity pass, so that text
        /// must be one of these keys.
        /// </summary>
        private IDictionary<string, double> gape = new Dictionary<string, double>();
        /// <summary>
        /// Maps each cmbBox_CSS item text to its setting in mm; the keys must match the designer
        /// item strings exactly, since UpdateCapacityCalculations indexes this table with
        /// cmbBox_CSS.Text.
        /// </summary>
        private IDictionary<string, double> closed_side_settings = new Dictionary<string, double>();
        /// <summary>
        /// Feed opening in mm per model, used to name the first model whose opening exceeds the
        /// feed F100.
        /// </summary>
        private IDictionary<string, double> radial_feed_opening = new Dictionary<string, double>();

        // CAPACITY MODELS FOR TST 1100 to 1900
        object[] capacityTST1100 = { 180,  202,  224,  269,  314,  358,  403,    0,   0,    0,    0 };
        /// <summary>
        /// All five rows share one layout: eleven entries, one per cmbBox_CSS item in the same
        /// order. A positive number is a capacity, -1 becomes "INCREASE CSS", and 0 stays 0.0,
        /// which never exceeds a positive design rate. An "s*N" string yields N only under the work
        /// index and ratio limits checked in TSTTable.
        /// </summary>
        object[] capacityTST1200 = { "s*215",  "s*248",  270,  322,  375,  427,  479,  530,    0,    0,    0 };
        object[] capacityTST1400 = { -1,  "s*296",  "s*324",  388,  450,  512,  574,  636,  698,    0,    0 };
        object[] capacityTST1550 = { -1,  -1,  "s*372", "s*442",  513,  584,  654,  725,  795,  865,  935 };
        object[] capacityTST1900 = { -1,  -1,  "s*480", "s*569",  656,  744,  833,  921, 1010, 1098, 1186 };

        /// <summary>
        /// Count of parallel units; the simulated feed is divided evenly among them.
        /// </summary>
        private int number_of_crushers = 1;
        /// <summary>
        /// Inverse of the fraction of time running; GetCapacityFactors recomputes it from
        /// availability and run time, e.g. 80 % and 20 h give 1/0.8/(20/24) = 1.5.
        /// </summary>
        private double design_factor = 1.0;
        /// <summary>
        /// Percent of time the crusher is available, held to 0 to 100 by the spinner's default
        /// range.
        /// </summary>
        private double availability = 100;
        private double run_time_hrs = 24;
        /// <summary>
        /// Solids rate of the inlet stream in t/h, before the design factor and the split across
        /// crushers.
        /// </summary>
        private double simulation_dry_feed_rate;
        /// <summary>
        /// Per-crusher design rate in metric t/h; after GetCapacityFactors runs, the daily and
        /// annual values are 24 and 24*365 times this.
        /// </summary>
        private double design_capacity_mtph;
        private double design_capacity_mtpd;
        private double design_capacity_mtpa;

        private string feed_material_type = "";
        /// <summary>
        /// Feed size classes and cumulative percent passing, paired by index; GetInputStreamData
        /// replaces the 52-slot defaults with arrays sized to the stream's class count.
        /// </summary>
        private double[] feed_sizes = new double[52];
        private double[] feed_cdf = new double[52];
        /// <summary>
        /// Defaults until an inlet stream supplies F100 (read at 98 % passing), F80 and F50.
        /// </summary>
        private double feed_size_F100_mm = 200; 
        private double feed_size_F80_mm = 100; 
        private double feed_size_F50_mm = 50;
        private double feed_moisture = 8.0;
        private double feed_specific_gravity = 2.1; 
        private double feed_bulk_density_tpm3 = 1.8;
        /// <summary>
        /// Crusher work index in kWh/t; it sets the hardness class and the oversize factor, and
        /// decides whether "s*" capacity entries are allowed.
        /// </summary>
        private double feed_crusher_avgbond = 10.0; 
        private double feed_crusher_maxbond = 10.0;
        private double feed_abrasion_index = 0.15;
        /// <summary>
        /// Updated only when the selected model's numeric capacity exceeds the adjusted design
        /// rate; otherwise it keeps its last value.
        /// </summary>
        private double max_crusher_capacity;
        private double average_power_kW;
        private double peak_power_kW;

        private double feed_fines_percent;
        private double feed_clay_percent;
        private double feed_ucs = 0.0;

         /// <summary>
         /// Selected model name, one of crusher_list; overwritten from the combo text on every
         /// capacity pass.
         /// </summary>
         private string selected_crusher_model = "FJ1100";
        /// <summary>
        /// Closed side setting in mm, parsed from the chosen cmbBox_CSS item.
        /// </summary>
        private double selected_closed_side_setting_mm = 76.0;
        
        string[] crusher_list = { "FJ1100", "FJ1200", "FJ1400", "FJ1550", "FJ1900" };
 
        /// <summary>
        /// Percent passing tables, one per hardness class: rows follow grad_sizes and columns
        /// follow the eleven CSS settings. The constructor fills them from the hidden spreadsheets.
        /// </summary>
        double[,] soft_grad_dataset = new double[29, 11];
        double[,] medium_grad_dataset = new double[29, 11];
        double[,] mediumhard_grad_dataset = new double[29, 11];
        double[,] hard_grad_dataset = new double[29, 11];
        double[,] veryhard_grad_dataset = new double[29, 11];

        /// <summary>
        /// The eleven settings in inches, in the same order as the cmbBox_CSS items and the
        /// gradation table columns.
        /// </summary>
        double [] grad_sets_availabile = new double[] { 3.0, 3.5, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        /// <summary>
        /// Product size grid, descending as declared; ReadGradationCurvesFromSpreadsheet overwrites
        /// it with column 1 of each sheet in turn.
        /// </summary>
        double [] grad_sizes = new double [] { 22, 20, 18, 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4.5, 4, 3.5, 3.0, 2.5, 2.0, 1.75, 1.50, 1.25, 1.0, 0.75, 0.5, 0.25 };
        /// <summary>
        /// Product percent passing for the current hardness class and setting, parallel to
        /// grad_sizes.
        /// </summary>
        double [] product_gradation_data = new double[29];

        double[] soft_category =   new double[] { 0, 9};
        double[] medium_category = new double[] { 9, 13 };
        double[] mediumhard_category = new double[] { 13, 18 };
        double[] hard_category =  new double[] { 18, 30 };
        double[] veryhard_category =  new double[] { 22, 35 };

        /// <summary>
        /// Product size at 80 % passing, and feed F80 divided by it; both are set by
        /// UpdateGradationCurve.
        /// </summary>
        private double final_product_p80_mm;
        private double final_reduction_ratio;

        /// <summary>
        /// Working copy of the unit's parameters; UpdateGradationCurve writes size distributions
        /// into it.
        /// </summary>
        JALTELINCrusherParameters p;
        /// <summary>
        /// Casts the caller to the crusher unit, so any other type throws InvalidCastException,
        /// then clones its Parameters so the form reads from a copy. The gradation tables are
        /// loaded here, before any calculation indexes them.
        /// </summary>
        public JALTELINJawCrusherParameterForms(object calling_class)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            cast_calling_class = (JALTELINCrusherJawImage1)calling_class;
            p = (JALTELINCrusherParameters)cast_calling_class.Parameters.Clone();

            // Only the configuration, feed and help tabs stay visible. The removed pages keep
            // their controls, so the hidden spreadsheets on tabPage6 and the boxes on tabPage3 and
            // tabPage5 are still read and written.
            tabCrusher.TabPages.Remove(tabPage3);
            tabCrusher.TabPages.Remove(tabPage4);
            tabCrusher.TabPages.Remove(tabPage5);
            tabCrusher.TabPages.Remove(tabPage6);
      
            ReadGradationCurvesFromSpreadsheet();
            ReadCapacitiesGapesAndCss();
        }
  
        /// <summary>
        /// Fills the lookup tables from literals. Dictionary.Add throws ArgumentException on a
        /// repeated key, so this must run only once per form, as it does from the constructor.
        /// </summary>
        void ReadCapacitiesGapesAndCss()
        {
            capacityTST.Add("FJ1100", capacityTST1100);
            capacityTST.Add("FJ1200", capacityTST1200);
            capacityTST.Add("FJ1400", capacityTST1400);
            capacityTST.Add("FJ1550", capacityTST1550);
            capacityTST.Add("FJ1900", capacityTST1900);

            gape.Add("FJ1100", 850.0);
            gape.Add("FJ1200", 920.0);
            gape.Add("FJ1400", 1160.0);
            gape.Add("FJ1550", 1280.0);
            gape.Add("FJ1900", 1600.0);

            closed_side_settings.Add("3 inch, 76 mm",   76.0);
            closed_side_settings.Add("3.5 inch, 89 mm",   89.0);
            closed_side_settings.Add("4 inch, 102 mm",   102.0);
            closed_side_settings.Add("5 inch, 127 mm",   127.0);
            closed_side_settings.Add("6 inch, 152 mm",   152.0);
            closed_side_settings.Add("7 inch, 178 mm",   178.0);
            closed_side_settings.Add("8 inch, 203 mm",   203.0);
            closed_side_settings.Add("9 inch, 229 mm",   229.0);
            closed_side_settings.Add("10 inch, 254 mm",  254.0);
            closed_side_settings.Add("11 inch, 279 mm",  279.0);
            closed_side_settings.Add("12 inch, 305 mm",  305.0);

            // FJ1100's opening is 0, so a positive F100 is never below it, and the feed-size
            // search in UpdateCapacityCalculations always passes over it.
            radial_feed_opening.Add("FJ1100", 0);
            radial_feed_opening.Add("FJ1200", 722.5);
            radial_feed_opening.Add("FJ1400", 782.0);
            radial_feed_opening.Add("FJ1550", 986.0);
            radial_feed_opening.Add("FJ1900", 1088.0);
        }

        /// <summary>
        /// Copies each hardness sheet into its table. Column 1 holds the size and columns 2 onward
        /// hold percent passing per setting, so a sheet with c columns fills c-2 setting columns.
        /// Each sheet must have at most 29 rows and 13 columns to fit the arrays, and every cell
        /// read must hold a boxed double, or the cast throws.
        /// </summary>
        void ReadGradationCurvesFromSpreadsheet()
        {
            int rows = fpSpread2.Sheets[0].RowCount;
            int cols = fpSpread2.Sheets[0].ColumnCount-2;

            for (int i = 0; i < rows; i++)
            {
                // All five sheets write the same grid slots, so the very hard sheet, read last,
                // leaves its sizes in place.
                grad_sizes[i] = (double)fpSpread2.Sheets[0].Cells[i, 1].Value;
                for (int j = 0; j < cols; j++)
                    soft_grad_dataset[i, j] = (double)fpSpread2.Sheets[0].Cells[i, j + 2].Value;  
            }

            rows = fpSpread3.Sheets[0].RowCount;
            cols = fpSpread3.Sheets[0].ColumnCount - 2;

            for (int i = 0; i < rows; i++)
            {
                grad_sizes[i] = (double)fpSpread3.Sheets[0].Cells[i, 1].Value;
                for (int j = 0; j < cols; j++)
                    medium_grad_dataset[i, j] = (double)fpSpread3.Sheets[0].Cells[i, j + 2].Value;  
            }

            rows = fpSpread4.Sheets[0].RowCount;
            cols = fpSpread4.Sheets[0].ColumnCount - 2;

            for (int i = 0; i < rows; i++)
            {
                grad_sizes[i] = (double)fpSpread4.Sheets[0].Cells[i, 1].Value;
                for (int j = 0; j < cols; j++)
                    mediumhard_grad_dataset[i, j] = (double)fpSpread4.Sheets[0].Cells[i, j + 2].Value;  
            }

            rows = fpSpread5.Sheets[0].RowCount;
            cols = fpSpread5.Sheets[0].ColumnCount - 2;

            for (int i = 0; i < rows; i++)
            {
                grad_sizes[i] = (double)fpSpread5.Sheets[0].Cells[i, 1].Value;
                for (int j = 0; j < cols; j++)
                    hard_grad_dataset[i, j] = (double)fpSpread5.Sheets[0].Cells[i, j + 2].Value;  
            }

            rows = fpSpread6.Sheets[0].RowCount;
            cols = fpSpread6.Sheets[0].ColumnCount - 2;

            for (int i = 0; i < rows; i++)
            {
                grad_sizes[i] = (double)fpSpread6.Sheets[0].Cells[i, 1].Value;
                for (int j = 0; j < cols; j++)
                    veryhard_grad_dataset[i, j] = (double)fpSpread6.Sheets[0].Cells[i, j + 2].Value;  
            }
        }

        /// <summary>
        /// Fires when the form first appears; all setup past the constructor happens in
        /// CrusherLoad.
        /// </summary>
        private void JALTELINJawCrusherParameters_Load(object sender, EventArgs e)
        {
            CrusherLoad();
        }



            /// <summary>
            /// Order matters here. Stored values go into fields first, GetInputStreamData then
            /// overrides the feed values from the inlet stream, and the spinners and combos are set
            /// while loading_class is true. Only after the guard drops does one UpdateCalculations
            /// pass run. OK stays disabled until Apply is pressed.
            /// </summary>
            public void CrusherLoad()
        {
            loading_class = true;
            but_OK1.Enabled = false;
            but_apply1.Enabled = true;

            use_simulation_for_design = p.DesignParameters.UseSimulationForDesign;
            number_of_crushers = p.DesignParameters.NumberOfCrushers;

            // Taken from the unit, but GetCapacityFactors recomputes it from availability and run
            // time before it is used.
            design_factor = cast_calling_class.DesignFactor;
            availability = p.DesignParameters.CrusherAvailability;
            run_time_hrs = p.DesignParameters.CrusherRunTime;
            simulation_dry_feed_rate = p.FeedParameters.SimulationFeedRate;



            // Without the simulation, the stored design rate is kept and its box made writable;
            // with it, the rate is derived in GetCapacityFactors.
            if (!use_simulation_for_design)
            {
                design_capacity_mtph = p.DesignParameters.DesignCapacity;
                textBox_design_capacity_mtph.ReadOnly = false;
            }
            else
            {
                textBox_design_capacity_mtph.ReadOnly = true;
            }

            feed_material_type = p.FeedParameters.FeedMaterialType;

            feed_size_F100_mm = p.FeedParameters.FeedF100;
            feed_size_F80_mm = p.FeedParameters.FeedF80;
            feed_size_F50_mm = p.FeedParameters.FeedF80;
            feed_fines_percent = p.FeedParameters.FeedFinesPercent;
            feed_moisture = p.FeedParameters.FeedMoisture;
            feed_clay_percent = p.FeedParameters.FeedClayPercent;
            feed_specific_gravity = p.FeedParameters.FeedSpecificGravity;
            feed_bulk_density_tpm3 = p.FeedParameters.FeedBulkDensity;
            feed_crusher_avgbond = p.FeedParameters.FeedWorkIndexCrusher;
            feed_abrasion_index = p.FeedParameters.FeedAbrasionIndex;
            feed_ucs = p.FeedParameters.FeedUCStrength;

            selected_crusher_model = p.DesignParameters.CrusherModel;
            selected_closed_side_setting_mm = p.DesignParameters.CrusherClosedSideSetting;

            // Returns 0 when no inlet stream with a size distribution is attached; the form is
            // then closed and the design falls back to the stored rate.
            if (GetInputStreamData() == 0)
                use_simulation_for_design = false;

            // These assignments raise ValueChanged, but the loading_class guard keeps the handlers
            // idle. A stored value outside a spinner's range, such as availability above 100, run
            // time above 24 or more than 10 crushers, makes the assignment throw
            // ArgumentOutOfRangeException.
            numUpDown_number_crushers.Value = number_of_crushers;
            numUpDown_availability.Value = (decimal)availability;
            numUpDown_runtime.Value = (decimal)run_time_hrs;
            // The design rate per crusher is shown as on any later change of these values: the feed
            // scaled up for lost time and split over the crushers, and that rate over 24 h and a year.
            GetCapacityFactors();
            SetCapacity();
            
            bool selected_crusher_found = false;

            // There is no break, so the last matching item wins; with unique items that is the
            // only match. Falls back to the first model when the stored name is absent.
            for (int i = 0; i < cmbBox_crusher_model.Items.Count; i++)
            {
                if ( cmbBox_crusher_model.Items[i].ToString() == selected_crusher_model)
                {
                    cmbBox_crusher_model.SelectedIndex = i;
                    selected_crusher_found = true;
                }
            }

            if (!selected_crusher_found)
                cmbBox_crusher_model.SelectedIndex = 0;

            bool selected_css_found = false;

            for (int i = 0; i < cmbBox_CSS.Items.Count; i++)
            {
                // Parses the mm value from items like "3 inch, 76 mm": the comma split gives " 76
                // mm", whose leading space makes the space split give "", "76" and "mm", so index
                // 1 is the number. It is compared as text with the stored setting, e.g. 76.0
                // formats as "76".
                string[] wa1 = cmbBox_CSS.Items[i].ToString().Split(',');
                wa1[1].Trim();
                string[] wa2 = wa1[1].Split(' ');

                if ( wa2[1] == selected_closed_side_setting_mm.ToString())
                {
                    cmbBox_CSS.SelectedIndex = i;
                    selected_css_found = true;
                }
            }

            if (!selected_css_found)
                cmbBox_CSS.SelectedIndex = 0;

            // The guard drops before the pass, so from here on every control change recalculates.
            loading_class = false;
            UpdateCalculations();
        }

        /// <summary>
        /// Steps run in a fixed order: the capacity pass, then the hardness class, which
        /// UpdateGradationCurve reads back from textBox_hardness_category, then the gradation and
        /// P80, then the product chart. TSTTable inside the capacity pass reads
        /// final_reduction_ratio before UpdateGradationCurve updates it, so each capacity check
        /// uses the ratio from the previous pass, 0 on the first.
        /// </summary>
        private void UpdateCalculations()
        {
            UpdateCapacityCalculations();
            UpdateMaterialHardness();
            UpdateGradationCurve();
            PlotGradationCurve();
        }

        private void fpSpread1_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
        }

        /// <summary>
        /// Apply only unlocks OK; nothing is saved until OK runs Finalise.
        /// </summary>
        private void but_apply1_Click(object sender, EventArgs e)
        {
            but_OK1.Enabled = true;
            but_apply1.Enabled = false;
        }

        /// <summary>
        /// Takes the column for the selected setting from the table of the current hardness class,
        /// stores the product and feed distributions in p, and derives P80 and the reduction ratio.
        /// If the hardness text matches none of the five classes, e.g. the initial "0.24",
        /// product_gradation_data keeps its previous values, all zeros at first.
        /// </summary>
        private void UpdateGradationCurve()
        {
            string material_hardness_category = textBox_hardness_category.Text;
            // The column index equals the CSS combo index; -1, meaning no selection, makes the
            // table reads throw.
            int col = cmbBox_CSS.SelectedIndex;
            int size_index;

            if (material_hardness_category == "Soft")
            {
                for (int i = 0; i < grad_sizes.Length; i++)
                {
                    product_gradation_data[i] = soft_grad_dataset[i, col];
                }
            }
            else if (material_hardness_category == "Medium")
            {
                for (int i = 0; i < grad_sizes.Length; i++)
                {
                    product_gradation_data[i] = medium_grad_dataset[i, col];
                }
            }
            else if (material_hardness_category == "Medium-Hard")
            {
                for (int i = 0; i < grad_sizes.Length; i++)
                {
                    product_gradation_data[i] = mediumhard_grad_dataset[i, col];
                }
            }
            else if (material_hardness_category == "Hard")
            {
                for (int i = 0; i < grad_sizes.Length; i++)
                {
                    product_gradation_data[i] = hard_grad_dataset[i, col];
                }
            }
            else if (material_hardness_category == "Very Hard")
            {
                for (int i = 0; i < grad_sizes.Length; i++)
                {
                    product_gradation_data[i] = veryhard_grad_dataset[i, col];
                }
            }

            // Clearing before refilling keeps repeated passes from appending duplicate classes.
            p.DesignParameters.GradationData.PsdXSizes.Clear();
            p.DesignParameters.GradationData.PsdXValues.Clear();
            p.DesignParameters.GradationData.PsdXClasses = 0;

            p.DesignParameters.FeedPSDData.PsdXSizes.Clear();
            p.DesignParameters.FeedPSDData.PsdXValues.Clear();
            p.DesignParameters.FeedPSDData.PsdXClasses = 0;


            // Walks from the end, so p receives sizes in the reverse of grad_sizes order,
            // ascending for the declared descending grid; the gradation tab's spreadsheet gets
            // column 3 in the original order.
            size_index = 0;
            for (int i = 0; i < grad_sizes.Length; i++)
            {
                size_index = grad_sizes.Length - i - 1;
                p.DesignParameters.GradationData.PsdXSizes.Add(grad_sizes[size_index]);
                p.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[size_index]);

                fpSpread1_Sheet2.Cells[i, 3].Value = product_gradation_data[i];
            }
            p.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;

            for (int i = 0; i < feed_sizes.Length; i++)
            {
                size_index = feed_sizes.Length - i - 1;
                p.DesignParameters.FeedPSDData.PsdXSizes.Add(feed_sizes[size_index]);
                p.DesignParameters.FeedPSDData.PsdXValues.Add(feed_cdf[size_index]);
            }
            p.DesignParameters.FeedPSDData.PsdXClasses = feed_sizes.Length;


            // Product percent passing is the x data and size is the y data, so this returns the
            // size where 80 % passes; e.g. between 70 % at 15 mm and 90 % at 25 mm it gives 20 mm.
            final_product_p80_mm = linear_interpolate(80.0, product_gradation_data, grad_sizes, "linear");
            txtBox_product_p80_mm.Text = final_product_p80_mm.ToString("0.##");

            txtbox_feed_f80_mm2.Text = feed_size_F80_mm.ToString("0.##");
            // E.g. F80 100 mm over P80 20 mm gives 5; a P80 of 0 gives positive infinity.
            final_reduction_ratio = feed_size_F80_mm / final_product_p80_mm;
            txtBox_reduction_ratio.Text = final_reduction_ratio.ToString("0.##");
        }

        private void fpChart2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The design factor spinner is hidden and disabled, and its value is not read here,
        /// because GetCapacityFactors recomputes the factor from availability and run time.
        /// </summary>
        private void numUpDown_design_factor_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                GetCapacityFactors();
                SetCapacity();
                UpdateCalculations();
            }
        }

        /// <summary>
        /// Shows the metric rates and their short-ton equivalents, dividing by 0.9; e.g. 450 t/h
        /// shows as 500 stph. The formats round to whole numbers with thousands separators.
        /// </summary>
        private void SetCapacity()
        {
            textBox_design_capacity_mtph.Text = design_capacity_mtph.ToString("#,##0");
            txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
            txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");
        
            txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
            txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
            txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");
        }

        /// <summary>
        /// Each setting handler stores the new value, recomputes the rates, refreshes the boxes and
        /// runs the full pass; the loading_class check skips all of it during CrusherLoad.
        /// </summary>
        private void numUpDown_availability_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                availability = (double)numUpDown_availability.Value;
                GetCapacityFactors();
                SetCapacity();
                UpdateCalculations();
            }
        }

        private void numUpDown_runtime_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                run_time_hrs = (double)numUpDown_runtime.Value;
                GetCapacityFactors();
                SetCapacity();
                UpdateCalculations();
            }
        }

        private void numUpDown_num_crushers_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                // The spinner allows zero crushers; with the simulation on, the split then yields
                // positive infinity.
                number_of_crushers = (int)numUpDown_number_crushers.Value;
                GetCapacityFactors();
                SetCapacity();
                UpdateCalculations();
            }
        }

        private void textBox_design_capacity_mtph_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtbox_simulation_dry_feedrate_mtph_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Classes by work index over half-open bands: (0,9] Soft, (9,13] Medium, (13,18]
        /// Medium-Hard, (18,22] Hard and (22,35] Very Hard. A value of 0 or below, or above 35,
        /// leaves the previous text; e.g. 13.0 is Medium and 13.01 is Medium-Hard.
        /// </summary>
        private void UpdateMaterialHardness()
        {
            if (feed_crusher_avgbond > 0.0 && feed_crusher_avgbond <= 9.0)
            {
                textBox_hardness_category.Text = "Soft";
            }
            else if (feed_crusher_avgbond > 9.0 && feed_crusher_avgbond <= 13.0)
            {
                textBox_hardness_category.Text = "Medium";
            }
            else if (feed_crusher_avgbond > 13.0 && feed_crusher_avgbond <= 18.0)
            {
                textBox_hardness_category.Text = "Medium-Hard";
            }
            else if (feed_crusher_avgbond > 18.0 && feed_crusher_avgbond <= 22.0)
            {
                textBox_hardness_category.Text = "Hard";
            }
            else if (feed_crusher_avgbond > 22.0 && feed_crusher_avgbond <= 35.0)
            {
                textBox_hardness_category.Text = "Very Hard";
            }
        }

        /// <summary>
        /// Scales the simulated rate up for downtime, then splits it: 600 t/h at 80 % and 20 h
        /// becomes 900 t/h, which is 450 per crusher with two units, 10,800 t/d and 3,942,000 t/a.
        /// Without the simulation, only the daily and annual values are recomputed from the stored
        /// hourly rate. Zero availability or run time gives an infinite factor.
        /// </summary>
        private void GetCapacityFactors()
        {
            design_factor = 1.0/(availability / 100.0)/(run_time_hrs/24.0);
            if (use_simulation_for_design)
                design_capacity_mtph = simulation_dry_feed_rate * design_factor/number_of_crushers;
            design_capacity_mtpd = design_capacity_mtph * 24;
            design_capacity_mtpa = design_capacity_mtpd * 365;
        }

        /// <summary>
        /// Reads the F100 shown on the feed tab, returning 0 when the text does not parse.
        /// </summary>
        private double GetF100()
        {
            double f100 = 0.0;
            double f100_val;

            if (Double.TryParse(txtbox_feed_f100_mm.Text, out f100_val))
            {
                f100 = f100_val;
            }
            return f100;
        }

        /// <summary>
        /// Adjusts the design rate for oversize, moisture and clay, builds the density-scaled
        /// capacity table and reports two results. The first is the first model whose capacity at
        /// the chosen setting exceeds the adjusted rate. The second is, for the selected model,
        /// either its capacity or the model suited to the feed top size. The combo texts must be
        /// keys of gape and closed_side_settings, or the lookups throw KeyNotFoundException.
        /// </summary>
        private void UpdateCapacityCalculations()
        { 
            int css = cmbBox_CSS.SelectedIndex;
            selected_crusher_model = cmbBox_crusher_model.Text;

            GetCapacityFactors();
            double f100_mm = GetF100();

            //minimum of bulk density factor or spg density factor
            double density_factor = Math.Min(feed_bulk_density_tpm3 / 1.6, feed_specific_gravity / 2.6);

            //percent oversize
            double percent_oversize_factor = 0.0;
            // Harder feed raises the adjusted rate: a work index of 20 gives 1 - (15/20)^(1/3) =
            // 0.091, while 15 or less adds nothing.
            if (feed_crusher_avgbond > 15)
                percent_oversize_factor = 1 - Math.Pow(15 / feed_crusher_avgbond, 1 / 3.0);

            //fraction passing 50% over gape
            double equiv_gape = 0.0;
            double gape_to_p50_ratio = 0.0;
            double feed_p50 = 0.0;

            equiv_gape = gape[selected_crusher_model];
            feed_p50 = feed_size_F50_mm;
            if (0.5 - equiv_gape / feed_p50 > 0.0)
                gape_to_p50_ratio = equiv_gape / feed_p50;

            //fines factor
            double feedmoisture = 0.0;
            double percent_minus_CSS;
            double final_product_p80_ratio;

            percent_minus_CSS = 0.5 * closed_side_settings[cmbBox_CSS.Text];
            final_product_p80_ratio = linear_interpolate(percent_minus_CSS, feed_sizes, feed_cdf, "linear")/100.0;

            // The moisture term is a parabola in the moisture fraction that is zero at 5 % and 13
            // % and peaks at 9 %; 8 % gives -50*0.0064 + 0.72 - 0.325 = 0.075. Outside that band
            // the term stays 0.
            if (feed_moisture >= 5.0 && feed_moisture <= 13.0)
            {
                feedmoisture = (-50.0 * Math.Pow(feed_moisture / 100.0, 2.0) + 9 * (feed_moisture / 100.0) - 0.3250);
                if (feedmoisture < 0.0) feedmoisture = 0.0;
            }
            
            double clay_factor = 0.0;
            double factor = 0.0;
            double dry_clay_wt_percent = 0.0;
            double moisture_wt_percent = 0.0;
            string too_much_clay_message = "";

            if (feed_clay_percent > 0.0)
            {  
                dry_clay_wt_percent = feed_moisture / (feed_clay_percent + feed_moisture);
               
                if (dry_clay_wt_percent > 0.0 && dry_clay_wt_percent <= 0.2)
                {
                factor = 0.4 * dry_clay_wt_percent + 0.0;
                }
                else if (dry_clay_wt_percent < 0.5)
                {
                    factor = 1.41 * dry_clay_wt_percent - 0.205;
                }

               // Continuing the 2 % and 8 % case: the total of 10 % is under 20, optimal is
               // 0.10*0.08 = 0.008, and the upper limit -0.5*0.04 - 0.03 + 0.20 = 0.15 is above
               // 0.10, so nothing is extracted and clay_factor becomes 0.008. A sum above 0.25
               // flags "CHECK CLAY" instead and leaves the clay term at 0.
               if ( (feed_moisture + feed_clay_percent < 20.0) && (dry_clay_wt_percent < 0.5) && (factor < 0.5))
               {
                    double extractedmoisture = 0.0;
                    double optimalmoisture = (feed_moisture + feed_clay_percent) / 100.0 * factor;
                    double moistureUL = -0.5 * Math.Pow(dry_clay_wt_percent, 2) - 0.15 * dry_clay_wt_percent + 0.20;

                    if ((feed_moisture + feed_clay_percent) / 100.0 > moistureUL)
                    {
                        extractedmoisture = (feed_moisture + feed_clay_percent) / 100.0 - moistureUL;
                    }
                    else
                    {
                        extractedmoisture = 0.0;
                    }

                    //height above equilibrium
                    if (extractedmoisture + optimalmoisture > 0.25)
                    {
                        too_much_clay_message = "CHECK CLAY";
                    }
                    else
                    {
                        clay_factor = extractedmoisture + optimalmoisture;
                    }
                } 
            }

              // The terms are fractions added to 1; e.g. 450 t/h with 0.091, 0.075 and 0.008
              // becomes 450*1.174 = 528 t/h. moisture_wt_percent is 0 at this point.
              double new_design_capacity_mtph = design_capacity_mtph * (1.0 + percent_oversize_factor + feedmoisture
                + moisture_wt_percent + clay_factor);

            // The raw table is resolved first, because its "s*" entries depend on the work index
            // and the reduction ratio.
            IDictionary<string, object[]> tst = TSTTable(); 

            // Every numeric entry is then multiplied by the density factor, min(bulk density/1.6,
            // specific gravity/2.6); e.g. 1.8 and 2.7 give 1.038, so 388 becomes about 403.
            capacity = CapacityTable(tst, density_factor);

            KeyValuePair<string, object[]> row=new KeyValuePair<string, object[]>();
            bool value_exceeded_message_given = false;

            // Scans the models in the dictionary's enumeration order and keeps the first whose
            // numeric capacity at this setting exceeds the adjusted rate; the flag ends the loop
            // on the next iteration. Message entries and zeros never match.
            foreach (KeyValuePair<string, object[]> kvp in capacity)
            {
                if (value_exceeded_message_given) break;
                
                if (!(kvp.Value[css] is String))
                {
                    double capacity_val=0.0;
                    if( Double.TryParse(kvp.Value[css].ToString(), out capacity_val))
                    {
                        if (capacity_val > new_design_capacity_mtph)
                        {
                            value_exceeded_message_given = true; // data gives certain ranges use first exceed of design capacity
                            row = kvp;
                        }
                    }
                }
            }

            string increase_CSS_message = "";
            // With no model large enough, the advice is to open the setting; otherwise it is the
            // first adequate model's name.
            if (!value_exceeded_message_given)
            {
                increase_CSS_message = "INCREASE CSS";
            }
            else if (value_exceeded_message_given)
            {
                increase_CSS_message = row.Key;
            }

             double radial_feed_open = radial_feed_opening[selected_crusher_model];

             int i1 = 0;
             bool crusher_not_found = false;

             // Finds the first model whose feed opening exceeds F100; e.g. an F100 of 750 mm
             // passes 0 and 722.5 and stops at 782, giving FJ1400. If the feed is larger than
             // every opening, the selected model is reported.
             foreach ( KeyValuePair<string, double> kvp in radial_feed_opening)
             {
                 if (feed_size_F100_mm < kvp.Value)
                 {
                     crusher_not_found = true;
                     break;
                 }

                 i1++;
             }
             
             string crusher_based_on_feed_size;
             if (crusher_not_found)
             {
                 crusher_based_on_feed_size = radial_feed_opening.ElementAt(i1).Key;
             }
             else
             {
                 crusher_based_on_feed_size = selected_crusher_model;
             }

            double capacity_value = 0.0;
            bool capacity_string_value = false;

            // After TSTTable and CapacityTable, each entry is either a string or a boxed double,
            // so the cast unboxes a double.
            if (capacity[selected_crusher_model][css] is String)
            {
                capacity_string_value = true;
            }
            else
            {
                capacity_value = (double)capacity[selected_crusher_model][css];
            }

            // If the selected model's capacity covers the adjusted rate, that capacity is shown
            // and stored; otherwise, including message entries and zeros, the feed-size model is
            // shown.
            if (!capacity_string_value && new_design_capacity_mtph < capacity_value)
            {
                label_top_size_capacity.Text = "Maximum Capacity, tph";
                textBox_recommend_top_size.Text = capacity_value.ToString("#,##0");
                max_crusher_capacity = capacity_value;
            }
            else
            {
                label_top_size_capacity.Text = "Based On Feed Top Size";
                textBox_recommend_top_size.Text = crusher_based_on_feed_size;
            }

            // The clay warning takes priority over the open-setting advice; both show in red,
            // while a model name shows on white.
            if (too_much_clay_message != "")
            {
                textBox_recommended_capacity.BackColor = Color.Red;
                textBox_recommended_capacity.Text = too_much_clay_message;
            }
            else if ((increase_CSS_message == "INCREASE CSS" || increase_CSS_message == "INCREASE UNITS"))
            {
                textBox_recommended_capacity.BackColor = Color.Red;
                textBox_recommended_capacity.Text = increase_CSS_message;
            }
            else
            {
                textBox_recommended_capacity.BackColor = Color.White;
                textBox_recommended_capacity.Text = increase_CSS_message;
            }
        }


        /// <summary>
        /// Average power in the form of Bond's energy equation: work index times 10 over the square
        /// root of each size in micrometres, with the difference multiplied by the design rate.
        /// With 10 kWh/t, a P80 of 20 mm and an F80 of 100 mm it is (0.707 - 0.316)*450 = 176 kW. A
        /// P80 of 0 makes the first term infinite.
        /// </summary>
        private void UpdatePowerCalculations()
        {
            double work_index = p.FeedParameters.FeedWorkIndexCrusher;
            average_power_kW = (feed_crusher_avgbond * 10.0 / Math.Sqrt(final_product_p80_mm * 1000)
             - feed_crusher_avgbond * 10.0 / Math.Sqrt(feed_size_F80_mm * 1000)) * design_capacity_mtph;

            p.DesignParameters.CrusherAveragePowerkW = average_power_kW;
        }
        /// <summary>
        /// Only restores the arrow cursor; the DialogResult values set on the OK and Cancel buttons
        /// are what close a modally shown form.
        /// </summary>
        public void Exit()
        {
            this.Cursor = Cursors.Arrow;

        }
       

        /// <summary>
        /// Saves and labels the unit before Exit; Cancel skips Finalise, so nothing is written
        /// through SaveDataToClass.
        /// </summary>
        private void but_OK1_Click(object sender, EventArgs e)
        {
            Finalise();
            Exit();
        }

        private void but_cancel3_Click(object sender, EventArgs e)
        {
            Exit();
        }
        /// <summary>
        /// The first time the Help tab is selected, shows a progress animation while it looks for
        /// HelpScreen.pdf in the common application data folder, records the path if the file
        /// exists, and sets pdfLoaded so later selections do nothing.
        /// </summary>
        private void tabCrusher_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((tabCrusher.SelectedTab == HelpPage) && (pdfLoaded == false))
            {
                ProgressThread progressThread = new ProgressThread(this, 280, DefaultAnimationImages.DiagramAnimation, 1000);
                progressThread.Start();
                progressThread.Title = "Loading...";
                string applocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CycadProcess\";
                if (File.Exists(applocation + "HelpScreen.pdf"))
                {
                    helpFileName = applocation+ "HelpScreen.pdf";
                }

                if (progressThread != null)
                    progressThread.End();

                progressThread = null;
                pdfLoaded = true;
            }
        }

        



        /// <summary>
        /// Clears and refills the capacity field itself and returns it, so the caller's assignment
        /// keeps the same dictionary. Strings pass through, numbers are scaled (e.g. 388 * 1.038 is
        /// about 403), and anything that does not parse is copied unchanged.
        /// </summary>
        private IDictionary<string,object[]> CapacityTable(IDictionary<string, object[]> tst, double density_factor)
        {
            capacity.Clear();

            foreach (KeyValuePair<string, object[]> kvp in tst)
            {
                object[] capacity_table = new object[kvp.Value.Length];
                for (int i = 0; i < kvp.Value.Length; i++)
                {
                    if (kvp.Value[i] is String)
                    {
                        capacity_table[i] = kvp.Value[i];
                    }
                    else
                    {
                        double capacity_val=0.0;
                        if (Double.TryParse(kvp.Value[i].ToString(), out capacity_val))
                        {
                            capacity_table[i] = capacity_val * density_factor;
                        }
                        else
                        {
                            capacity_table[i] = kvp.Value[i];
                        }
                    }
                }
                capacity.Add(kvp.Key, capacity_table);
            }

            return capacity;
        }

        /// <summary>
        /// Resolves the raw rows into doubles or "INCREASE CSS" without changing capacityTST. Each
        /// slot starts at 0.0, and numbers below 0 become the message. An "s*N" entry gives N only
        /// when the work index is at most 10 and the last reduction ratio is under 4.5; e.g.
        /// FJ1200's "s*215" is 215 at work index 8 and ratio 4, but the message at work index 12.
        /// Strings without exactly one '*' stay 0.0.
        /// </summary>
        private IDictionary<string, object[]> TSTTable()
        {
            IDictionary<string, object[]> capacity = new Dictionary<string, object[]>();

            foreach (KeyValuePair<string, object[]> kvp in capacityTST)
            {
                object[] capacity_table = new object[kvp.Value.Length];
                for (int i = 0; i < kvp.Value.Length; i++)
                {
                    object tst_row = kvp.Value[i];

                    double tst_val = 0.0;
                    capacity_table[i] = 0.0;

                    // Boxed ints format as plain digits, so "180" parses here while "s*215" falls
                    // to the else branch.
                    if (Double.TryParse(tst_row.ToString() , out tst_val))
                    {
                        if (tst_val < 0)
                            capacity_table[i] = "INCREASE CSS";
                        else
                            capacity_table[i] = tst_val;
                    }
                    else
                    {
                        string [] wtst = tst_row.ToString().Split('*');

                        if (wtst.Length == 2)
                        {
                            if (feed_crusher_avgbond <= 10 && final_reduction_ratio < 4.5)
                            {
                                double _tst_val = 0.0;
                                if (double.TryParse(wtst[1], out _tst_val))
                                    capacity_table[i] = _tst_val;
                            }
                            else
                            {
                                capacity_table[i] = "INCREASE CSS";
                            }
                        }
                    }
                }
                KeyValuePair<string, object[]> kvp2 = new KeyValuePair<string, object[]>(kvp.Key, capacity_table);
                  capacity.Add(kvp2);
            }

            return capacity;
        }

        /// <summary>
        /// Replaces any existing series with one smoothed line of the feed distribution; the x axis
        /// spans feed_sizes[1] to the last feed size.
        /// </summary>
        private void PlotFeedCurve()
        {

            // Removes from the front until none remain, so repeated calls do not stack series.
            while (fpChart1.Model.PlotAreas[0].Series.Count > 0)
            {
                FarPoint.Win.Chart.Series s = fpChart1.Model.PlotAreas[0].Series[0];
                fpChart1.Model.PlotAreas[0].Series.Remove(s);
            }

            FarPoint.Win.Chart.XYLineSeries sc1 = new FarPoint.Win.Chart.XYLineSeries();
            sc1.SmoothedLine = true;
            Color colfeed = Color.FromArgb(255, Color.FromArgb(128, 191, 20));
            sc1.LineBorder = new FarPoint.Win.Chart.SolidLine(colfeed, 2f);
            sc1.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Cross, 0.1f);
            sc1.SeriesName = "Feed";

            ((FarPoint.Win.Chart.XYPlotArea)fpChart1.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((FarPoint.Win.Chart.XYPlotArea)fpChart1.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];
            sc1.XValues.AddRange(feed_sizes);
            sc1.YValues.AddRange(feed_cdf);

            fpChart1.Model.PlotAreas[0].Series.Add(sc1);
        }


        /// <summary>
        /// Redraws the product chart with the feed curve and with the product curve from grad_sizes
        /// and product_gradation_data; the product line uses the same green at alpha 150. The x
        /// axis limits come from the feed sizes, so product sizes outside that span fall off the
        /// chart.
        /// </summary>
        private void PlotGradationCurve()
        {

            while (fpChart2.Model.PlotAreas[0].Series.Count > 0)
            {
                FarPoint.Win.Chart.Series s = fpChart2.Model.PlotAreas[0].Series[0];
                fpChart2.Model.PlotAreas[0].Series.Remove(s);
            }

            FarPoint.Win.Chart.XYLineSeries sc1 = new FarPoint.Win.Chart.XYLineSeries();
            sc1.SmoothedLine = true;
            Color colfeed = Color.FromArgb(255, Color.FromArgb(128, 191, 20));
            sc1.LineBorder = new FarPoint.Win.Chart.SolidLine(colfeed, 3f);
            sc1.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Cross, 0.1f);
            sc1.SeriesName = "Feed";

            ((FarPoint.Win.Chart.XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((FarPoint.Win.Chart.XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];
            sc1.XValues.AddRange(feed_sizes);
            sc1.YValues.AddRange(feed_cdf);

            fpChart2.Model.PlotAreas[0].Series.Add(sc1);

            FarPoint.Win.Chart.XYLineSeries sc2 = new FarPoint.Win.Chart.XYLineSeries();
            sc2.SmoothedLine = true;
            sc2.LineBorder = new FarPoint.Win.Chart.SolidLine(Color.FromArgb(150, colfeed), 3f);
      
            sc2.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Cross, 0.1f);
            sc2.SeriesName = "Product";
            sc2.XValues.AddRange(grad_sizes);
            sc2.YValues.AddRange(product_gradation_data);

            fpChart2.Model.PlotAreas[0].Series.Add(sc2);

        }

        /// <summary>
        /// Stores the picked or typed model and reruns the full pass; skipped during CrusherLoad.
        /// </summary>
        private void cmbBox_crusher_model_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                selected_crusher_model = cmbBox_crusher_model.Text;
                UpdateCalculations();
            }
        }

        /// <summary>
        /// Parses the setting from the item text as CrusherLoad does (e.g. "6 inch, 152 mm" gives
        /// 152), reads the feed percent passing at that size as the fines value, shows it and
        /// reruns the pass.
        /// </summary>
        private void cmbBox_CSS_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                string[] wa1, wa2;

                wa1 = cmbBox_CSS.Text.Split(',');
                wa1[1].Trim();
                wa2 = wa1[1].Split(' ');
                selected_closed_side_setting_mm = double.Parse(wa2[1]);

                feed_fines_percent = linear_interpolate(selected_closed_side_setting_mm,
                    feed_sizes, feed_cdf, "linear");

                txtbox_fines_factor.Text = feed_fines_percent.ToString("#0.00");

                UpdateCalculations();
            }
        }

        /// <summary>
        /// Writes the new parameters, then labels the unit with p.DesignParameters.CrusherModel, a
        /// line break, the per-crusher rate and the setting (e.g. "450 tph, 152 mm."), and sets the
        /// unit count.
        /// </summary>
        private void Finalise()
        {
            SaveDataToClass();

            cast_calling_class.EquipmentDescriptionAndType.Model.Model = p.DesignParameters.CrusherModel;
            cast_calling_class.EquipmentDescriptionAndType.Model.Model +=
                "\n" + design_capacity_mtph.ToString("#,##0") + " tph, " +
                       selected_closed_side_setting_mm.ToString() + " mm.";

            cast_calling_class.EquipmentDescriptionAndType.AddDescriptionToTag = true;

            cast_calling_class.NumberOf = number_of_crushers;
        }

        /// <summary>
        /// Builds a fresh parameters object from the form's fields; the local p hides the working
        /// copy, so only what is set here reaches the unit. Distributions are written in grad_sizes
        /// and feed_sizes order, the reverse of the order UpdateGradationCurve puts into the
        /// working copy.
        /// </summary>
        public void SaveDataToClass()
        {
            JALTELINCrusherParameters p = new JALTELINCrusherParameters();

            p.DesignParameters.UseSimulationForDesign = use_simulation_for_design;
            p.DesignParameters.NumberOfCrushers = number_of_crushers;

            // The design factor goes to the unit directly rather than into the parameters object.
            cast_calling_class.DesignFactor = design_factor;
            p.DesignParameters.CrusherAvailability = availability;
            p.DesignParameters.CrusherRunTime = run_time_hrs;
            p.FeedParameters.SimulationFeedRate = simulation_dry_feed_rate;
            p.DesignParameters.DesignCapacity = design_capacity_mtph;
            p.DesignParameters.CrusherModel = selected_crusher_model;
            p.DesignParameters.CrusherClosedSideSetting = selected_closed_side_setting_mm;
            p.DesignParameters.CrusherAveragePowerkW = average_power_kW;
            p.DesignParameters.CrusherPeakPowerkW = peak_power_kW;
            p.DesignParameters.ReductionRatio = final_reduction_ratio;
            p.DesignParameters.MaxCapacity = max_crusher_capacity;
            p.DesignParameters.ProductP80 = final_product_p80_mm;

            p.FeedParameters.FeedMaterialType = feed_material_type;
	        p.FeedParameters.FeedF100 = feed_size_F100_mm;
	        p.FeedParameters.FeedF80 = feed_size_F80_mm;
            p.FeedParameters.FeedFinesPercent = feed_fines_percent;
            p.FeedParameters.FeedMoisture = feed_moisture;
            p.FeedParameters.FeedClayPercent = feed_clay_percent;
            p.FeedParameters.FeedSpecificGravity = feed_specific_gravity;
            p.FeedParameters.FeedBulkDensity = feed_bulk_density_tpm3;
            p.FeedParameters.FeedAbrasionIndex = feed_abrasion_index;
            p.FeedParameters.FeedWorkIndexCrusher = feed_crusher_avgbond;
            p.FeedParameters.FeedUCStrength = feed_ucs;

            p.DesignParameters.GradationData.PsdXSizes.Clear();
            p.DesignParameters.GradationData.PsdXValues.Clear();
            p.DesignParameters.GradationData.PsdXClasses = 0;

            p.DesignParameters.FeedPSDData.PsdXSizes.Clear();
            p.DesignParameters.FeedPSDData.PsdXValues.Clear();
            p.DesignParameters.FeedPSDData.PsdXClasses = 0;

            for (int i = 0; i < grad_sizes.Length; i++)
            {
                p.DesignParameters.GradationData.PsdXSizes.Add(grad_sizes[i]);
                p.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[i]);
            }
            p.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;

            for (int i = 0; i < feed_sizes.Length; i++)
            {
                p.DesignParameters.FeedPSDData.PsdXSizes.Add(feed_sizes[i]);
                p.DesignParameters.FeedPSDData.PsdXValues.Add(feed_cdf[i]);
            }
            p.DesignParameters.FeedPSDData.PsdXClasses = feed_sizes.Length;



            // Replacing Parameters is the only point where these values reach the unit.
            cast_calling_class.Parameters = p;
        }

        /// <summary>
        /// Collects process streams whose end point plugs into one of this unit's connection points
        /// named "Inlet" or "inlet", by scanning every element on the unit's page. Each match is
        /// tagged with the connection name; input_count tracks the index of the last added element,
        /// so the tag lands on that item.
        /// </summary>
        private IxdaLio.DrariRix.SimpleElementCollection GetInputStreamsToUnit()
        {
            IxdaLio.DrariRix.Page p = (IxdaLio.DrariRix.Page)this.cast_calling_class.Container;

            ConnectionPointCollection connectionPoints = new ConnectionPointCollection(cast_calling_class);
            int connectionsCount = cast_calling_class.ConnectionPoints.Count;

            int input_count = -1;
            SimpleElementCollection se = new SimpleElementCollection();

            for (int i = 0; i < cast_calling_class.ConnectionPoints.Count; i++)
            {
                ConnectionCollection connections = cast_calling_class.ConnectionPoints[i].Connections;
                string connType = cast_calling_class.ConnectionPoints[i].Name;
                if (connType == "Inlet" || connType == "inlet")
                {
                    foreach (Element el in p.Elements)
                    {
                        if (el is ProcessStream)
                        {
                            for (int j = 0; j < el.PlugPoints.Count; j++)
                            {
                                if (connections.Contains(el.PlugPoints[j]) && el.PlugPoints[j].Location == el.EndPoint)
                                {
                                    input_count++;
                                    se.Add(el);
                                    ((ProcessStream)se[input_count]).ConnectionTag = connType;
                                }
                            }
                        }
                    }
                }
            }

            return se;
        }

        /// <summary>
        /// Uses only the first inlet stream. When it carries a size distribution, its solids rate,
        /// moisture, density and material properties replace the form's feed fields, and the feed
        /// arrays are resized to its class count and filled. F100, F80 and F50 are then read off
        /// the curve, and the feed tab is filled and plotted. Otherwise it warns, closes the form
        /// and returns 0.
        /// </summary>
        private int GetInputStreamData()
        {
            int input_found = 0;

            SimpleElementCollection se = GetInputStreamsToUnit();

            // The first stream must exist and have at least one size class.
            if (se.Count > 0 && ((ProcessStream)se[0]).MBStream.PSDOverall.PsdXSizes.Count > 0 )
            {
                input_found = 1;
                ps_crusher_input = (ProcessStream)se[0];
                simulation_dry_feed_rate = ps_crusher_input.MBStream.StreamTotalMassSolid;
                if (use_simulation_for_design)
                    design_capacity_mtph = simulation_dry_feed_rate;

                feed_material_type = ps_crusher_input.MBStream.MaterialProperties.MaterialType.ToString();
                feed_moisture = ps_crusher_input.MBStream.Moisture;

                // double.TryParse sets the field to 0 when the text does not parse, so a blank
                // property becomes 0; a work index of 0 then matches no hardness class.
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.ClayPercent.Percentage, out feed_clay_percent);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.BulkDensity.Density, out feed_bulk_density_tpm3);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex, out feed_crusher_avgbond);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.AbrasionIndex.AbrasionIndex, out feed_abrasion_index);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.UniaxialCompressiveStrength.Pressure, out feed_ucs);

                feed_specific_gravity = ps_crusher_input.MBStream.DensitySolid;

                Distribution feed_distribution = ps_crusher_input.MBStream.PSDOverall;

                // if no feed distribution then dont use feed input
                if (feed_distribution == null) return 0;
                if (feed_sizes == null) return 0;

                if (feed_sizes.Length != feed_distribution.PsdXClasses)
                {
                    feed_sizes = new double[feed_distribution.PsdXClasses];
                    feed_cdf = new double[feed_distribution.PsdXClasses];
                }

                for (int i = 0; i < feed_distribution.PsdXClasses; i++)
                {
                    feed_sizes[i] = (double)feed_distribution.PsdXSizes[i];
                    // Stream values are fractions; multiplying by 100 gives percent passing, the
                    // scale that all later lookups use.
                    feed_cdf[i] = (double)feed_distribution.PsdXValues[i] * 100.0;
                }

                // Size at a given percent passing, with the cdf as the x data; F100 is taken at 98
                // % passing, so 95 % at 180 mm and 100 % at 200 mm give 192 mm.
                feed_size_F100_mm = linear_interpolate(98.0, feed_cdf, feed_sizes, "linear");
                feed_size_F80_mm = linear_interpolate(80.0, feed_cdf, feed_sizes, "linear");
                feed_size_F50_mm = linear_interpolate(50.0, feed_cdf, feed_sizes, "linear");

                // Percent of feed finer than the setting, read from the cdf at that size.
                feed_fines_percent = linear_interpolate(selected_closed_side_setting_mm,
                    feed_sizes, feed_cdf, "linear");

                txtbox_simulation_dry_feedrate_mtph.Text = simulation_dry_feed_rate.ToString("##0.00");
                textBox_design_capacity_mtph.Text = design_capacity_mtph.ToString();

                bool material_found = false;

                // Compares each item against the upper-cased stream type; an unknown type selects
                // the first item.
                for (int i = 0; i < cmbBox_material_type.Items.Count; i++)
                {
                    if (cmbBox_material_type.Items[i].ToString() == feed_material_type.ToUpper())
                    {
                        cmbBox_material_type.SelectedIndex = i;
                        material_found = true;
                        break;
                    }
                }

                if (!material_found)
                    cmbBox_material_type.SelectedIndex = 0;


                txtbox_feed_f100_mm.Text = feed_size_F100_mm.ToString("##0.00");
                txtbox_feed_f80_mm.Text = feed_size_F80_mm.ToString("##0.00");
                txtbox_feed_moisture.Text = feed_moisture.ToString("##0.00");
                txtbox_feed_clay.Text = feed_clay_percent.ToString("##0.00");

                txtbox_specific_gravity.Text = feed_specific_gravity.ToString("##0.00");
                txtbox_bulk_density.Text = feed_bulk_density_tpm3.ToString("##0.00");
                

                txtbox_design_crusher_bond.Text = feed_crusher_avgbond.ToString("##0.00");
                txtbox_design_abrasion.Text = feed_abrasion_index.ToString("##0.00");
                txtbox_design_ucs.Text = feed_ucs.ToString("##0.00");

                txtbox_fines_factor.Text = feed_fines_percent.ToString("#0.00");

                PlotFeedCurve();
              }
            else
            {
                MessageBox.Show("You must connect the streams and configure streams before configuring process unit!", 
                    "Critical Warning", MessageBoxButtons.OK);
                this.Close();
            }
            return input_found;
        }

        /// <summary>
        /// Copies one column into a new array with one entry per row.
        /// </summary>
        private double[] GetColumn(double[,] whole_matrix, int column_number)
        {
            return Enumerable.Range(0, whole_matrix.GetLength(0))
                .Select(x => whole_matrix[x, column_number])
                .ToArray();
        }

        /// <summary>
        /// Copies one row into a new array with one entry per column.
        /// </summary>
        private double[] GetRow(double[,] whole_matrix, int row_number)
        {
            return Enumerable.Range(0, whole_matrix.GetLength(1))
                .Select(x => whole_matrix[row_number, x])
                .ToArray();
        }

        //linear interpolation-option for logarithmic (curving line from point to point
        private double linear_interpolate(double x_input, double[] x_data, double[] y_data, string method)
        {
            double result = 0.0;

            int data_length = x_data.Length;
            // Only empty arrays are checked; a y_data shorter than x_data throws when indexed.
            if (x_data.Length == 0) return 0.0;
            if (y_data.Length == 0) return 0.0;

            // Direction is taken from the first and last x alone, so x_data must be monotonic. The
            // scan stops at the first x at or past the input, and the pair before it forms the
            // segment.
            bool ascending = true;
            if (x_data[data_length - 1] < x_data[0]) ascending = false;

            int i1 = -1;
            double xtemp = 0.0;

            // Setting i to data_length ends the loop after i1 has reached the matching index; with
            // no match, i1 ends at the last index.
            for (int i = 0; i < data_length; i++)
            {
                i1++;
                xtemp = x_data[i];

                if (ascending)
                {
                    if (xtemp >= x_input)
                    {
                        i = data_length; // break out of loop
                    }
                }
                else
                {
                    if (xtemp <= x_input)
                    {
                        i = data_length;
                    }
                }
            }

            // The segment starts one before the match, clamped to 0, so inputs outside the data
            // extrapolate along the first or last segment: for x 10, 20, 40 with y 1, 2, 4, the
            // result is 2.5 at 25 and 5 at 50. The end-value branch is reached only with a single
            // data point.
            int index = i1 - 1;
            if (index < 0) index = 0;
            if (index == data_length - 1)
            {
                if (ascending)
                {
                    result = y_data[data_length - 1];
                }
                else
                {
                    result = y_data[0];
                }
                return result;
            }

            double x1 = x_data[index];
            double x2 = x_data[index + 1];
            double y1 = y_data[index];
            double y2 = y_data[index + 1];

            // The "log" method interpolates log y, so its y values must be positive; equal
            // neighbouring x values make either form divide by zero.
            if (method == "log")
            {
                result = Math.Exp(Math.Log(y1) + ((x_input - x1) / (x2 - x1)) * (Math.Log(y2) - Math.Log(y1)));
            }
            else
            {
                result = y1 + ((x_input - x1) / (x2 - x1)) * (y2 - y1);
            }

            return result;
        }

    }
}
