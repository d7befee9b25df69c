/*
 * Sizes a gyratory crusher for the unit it is attached to. Feed and design inputs come either from
 * the parameter objects (LoadData) or from the first stream connected to the unit's inlet
 * (GetInputStreamData), and every input, table and result is kept in instance fields that later
 * methods read. UpdateCalculations runs the chain: per-crusher design capacity, a product
 * gradation blended between soft and hard curves read from spreadsheet sheets, then pro-rates for
 * speed, moisture, density and fall-through. From these it picks the lowest tabulated mantle
 * capacity above the adjusted process capacity, and then the smallest eccentric power rating that
 * reaches the minimum motor power. The sheet fields must be assigned before LoadData, the
 * open-side setting string must have been parsed once before UpdateCalculations, and
 * SaveDataToParameters then copies the results into a new parameter object.
 */
using FarPoint.Win.Spread;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using DorvoTec;
using ValleDex;
using FarPoint.Win;

namespace ZenleTor
{
    /// <summary>
    /// Methods whose names end in Info rebuild their lookup tables on every call. MantleInfo,
    /// EccentricInfo and EccentricPowerInfo clear and refill shared fields, so an outer collection
    /// obtained from them earlier is the same object and is emptied and refilled when they run
    /// again.
    /// </summary>
    public class JALTELINCalculateGyratory
    {
        /// <summary>
        /// Unit element whose connection points and Container page are searched for inlet streams,
        /// and whose DesignFactor is written by SaveDataToParameters. It stays null under the
        /// parameterless constructor, so both of those paths need the four-argument constructor.
        /// </summary>
        private JALTELINCrusherGyratoryImage1 gyra = null;
        /// <summary>
        /// Its LinearInterpolation takes a value, the table it is looked up in and the table it is
        /// read from. Passing (size, feed_sizes, feed_cdf) gives the percent passing at a size;
        /// swapping the arrays, as with (80, cdf, sizes), gives the size at a percent passing.
        /// </summary>
        private JALTELINHelperClass helper = new JALTELINHelperClass();
        /// <summary>
        /// Read by LoadData and written back by GetDesignCapacity (design capacity) and
        /// UpdateGradationCurve (product and feed size distributions).
        /// </summary>
        private JALTELINCrusherDesignParameters designParameters = null;
        private JALTELINCrusherFeedParameters feedParameters = null;
        private JALTELINGyratoryCrusherParametersForm form = null;
        /// <summary>
        /// Sheet receiving the computed product gradation in column 3 of UpdateGradationCurve; it
        /// needs at least as many rows as grad_sizes has entries.
        /// </summary>
        public FarPoint.Win.Spread.SheetView fpSpread1_Sheet1 = null;
        public FarPoint.Win.Spread.SheetView fpSpread1_Sheet2 = null;
        /// <summary>
        /// Source of hard_grad_dataset despite its name: column 1 holds sizes and columns 2 onward
        /// hold one curve each.
        /// </summary>
        public FarPoint.Win.Spread.SheetView fpSpread3_Soft = null;
        /// <summary>
        /// Source of soft_grad_dataset, laid out like fpSpread3_Soft; must be assigned before
        /// LoadData reads it.
        /// </summary>
        public FarPoint.Win.Spread.SheetView fpSpread2_Sheet1 = null;
        public bool use_simulation_for_design = false;
        /// <summary>
        /// Total dry solids rate from the feed parameters or the inlet stream; CalculateCapacity
        /// scales it by the design factor and divides it among the crushers.
        /// </summary>
        public double nominal_dry_feed_rate = 0.0;
        /// <summary>
        /// Design throughput per crusher per hour; the daily and annual figures below are this
        /// value times 24 and then times 365.
        /// </summary>
        public double design_capacity_mtph = 0.0;
        public double design_capacity_mtpd = 0.0;
        public double design_capacity_mtpa = 0.0;
		/// <summary>
		/// Overwritten in three places: GetInputStreamData and UpdateCalculations store the
		/// cumulative percent passing at the open-side setting, and SaveDataToParameters stores the
		/// fall-through factor times 100.
		/// </summary>
		public double feed_fines_percent = 0.0;
        public double feed_clay_percent = 0.0;
        public double feed_ucs = 0.0;
        /// <summary>
        /// Rating of the chosen power-table entry; SaveDataToParameters saves it as both average
        /// and peak power.
        /// </summary>
        public double crusherPower = 0.0;
        /// <summary>
        /// Product size at 80 percent passing, set by UpdateGradationCurve and used as the divisor
        /// of the reduction ratio.
        /// </summary>
        public double final_product_p80_mm = 0.0;
        public double final_reduction_ratio = 0.0;
        /// <summary>
        /// Column 0 to 3 of the four-entry mantle arrays. MantleProRate measures change against
        /// column 1, so a value of 1 gives zero change, while MantleSize returns the entry itself.
        /// </summary>
        public int mantle_select = 0;
        /// <summary>
        /// Column 0 to 4 shared by the eccentric throw arrays, the eccentric power arrays and the
        /// MinimumOSS array, all of which have five entries. EccentricProRate measures change
        /// against column 3.
        /// </summary>
        public int eccentric_select = 0;
        /// <summary>
        /// Result of RecommendedOpening; it is 0 when no threshold in the table exceeds F100 or
        /// when a trailing zero entry is picked.
        /// </summary>
        public double opening = 0.0;
        /// <summary>
        /// Fraction of feed treated as falling through, set by FallThroughFactor.
        /// </summary>
        public double fall_thru = 0.0;
        public double relative_moisture = 0.0;
        /// <summary>
        /// Column used both for the gradation datasets (14 columns) and for the open-side capacity
        /// arrays (14 or 18 entries). UpdateCalculations reaches the gradation lookup first, so a
        /// value of 14 or more fails there.
        /// </summary>
        public int index = 0;
        /// <summary>
        /// Sum of process, slip and idle power; PowerSelection picks the first rating at or above
        /// it.
        /// </summary>
        public double minimum_motor_power = 0.0;

        IDictionary<string, double[]> capacity = new Dictionary<string, double[]>();
        /// <summary>
        /// Built by ReadCapacitiesOpenings with Dictionary.Add, so running LoadData a second time
        /// on the same instance throws on the duplicate keys.
        /// </summary>
        IDictionary<string, double[,]> radial_feed_opening = new Dictionary<string, double[,]>();
        /// <summary>
        /// Last MantleProRate result, keyed by mantle name. UpdateCapacityCalculations iterates it,
        /// and its keys drive the lookups in the eccentric and open-side results.
        /// </summary>
        IDictionary<string, double> mantle = new Dictionary<string, double>();
        IDictionary<string, IDictionary<string, double[]>> mantles = new Dictionary<string, IDictionary<string, double[]>>();
        IDictionary<string, IDictionary<string, double>> idlePowers = new Dictionary<string, IDictionary<string, double>>();
        IDictionary<string, IDictionary<string, double[]>> eccentrics = new Dictionary<string, IDictionary<string, double[]>>();
        List<KeyValuePair<string, List<KeyValuePair<string, double[]>>>> eccentricPower = new List<KeyValuePair<string, List<KeyValuePair<string, double[]>>>>();
        /// <summary>
        /// Divisor in CalculateCapacity; zero makes the per-crusher capacity infinite or NaN.
        /// </summary>
        public int number_of_crushers = 1;
        public double design_factor = 1.0;
        /// <summary>
        /// Percent of time the crusher is available, and below it the operating hours per day. Both
        /// are divisors in the design factor, so zero gives an infinite capacity.
        /// </summary>
        public double availability = 100;
        public double run_time_hrs = 24;
        public double feed_size_F100_mm = 200.0;
        public double feed_size_F80_mm = 100.0;
        public double feed_size_F50_mm = 50.0;
        public double feed_moisture = 8.0;
        public double feed_specific_gravity = 2.1;
        public double feed_bulk_density_tpm3 = 1.8;
        /// <summary>
        /// Work index that sets the hardness category, the soft-to-hard blend of the product curve
        /// and the process power.
        /// </summary>
        public double feed_crusher_avgbond = 10.0;
        public double feed_crusher_maxbond = 10.0;
        public double feed_abrasion_index = 0.15;
        public string feed_material_type = "";
        /// <summary>
        /// Default of 52 size classes, replaced by arrays matching the stream's class count in
        /// GetInputStreamData. feed_cdf holds cumulative percent passing, that is, stream fractions
        /// times 100.
        /// </summary>
        public double[] feed_sizes = new double[52];
        public double[] feed_cdf = new double[52];
        /// <summary>
        /// Key into the opening, speed, opening-size and selection tables, which accept only "TC",
        /// "NT", "TSU" or "TSUV". LoadData replaces this default with the design-parameter model.
        /// </summary>
        public string selected_crusher_model = "FJ1100";
        public string crusherEccentricSpeedType = "";
        public string crusherEccentricThrow = "";
        public string crusherMantleSize = "";
        /// <summary>
        /// Parsed as a label, a comma, then a space-led number and unit. For example, "3.5 inch, 89
        /// mm" yields 89.
        /// </summary>
        public string selected_open_side_setting_mm = "3.5 inch, 89 mm";
        private JALTELINCrusherGyratoryImage1 cast_calling_class;
        /// <summary>
        /// Set by UpdateMaterialHardness; it keeps its previous value for work indexes at or below
        /// 0 or above 35.
        /// </summary>
        private string hardness_category = "Hard";
        /// <summary>
        /// Holds the chosen mantle key, or "Min OSS Exceeded" when the parsed open-side setting is
        /// below MinimumOSS.
        /// </summary>
        private string recommendedCapacity = "";
        /// <summary>
        /// Position in the ascending capacity list of the first entry that beats the process
        /// capacity. Selection treats it as a 1-based row number of the selection table.
        /// </summary>
        public int capacity_index = 0;
        DorvoTec.ProcessStream ps_crusher_input = null;
        /// <summary>
        /// Crusher key for the mantle, eccentric, open-side, idle-power and power tables. It must
        /// be one of the four crusher keys before UpdateCalculations, or the dictionary lookups
        /// throw.
        /// </summary>
        public string crusher_select = "";
        /// <summary>
        /// Text of the last successfully parsed open-side setting. UpdateCalculations passes it to
        /// Double.Parse, so it must be non-empty by then.
        /// </summary>
        public string open_side_setting = "";
        /// <summary>
        /// Speed type "Low", "Standard" or "High"; any other text maps to the Low column in
        /// SpeedProRate. SaveDataToParameters saves this value, not crusherEccentricSpeedType, as
        /// the eccentric speed type.
        /// </summary>
        public string item = "";
        /// <summary>
        /// Final text result: "power-table key, rating kW", "NOT POSSIBLE" or one of the sentinel
        /// keys passed through.
        /// </summary>
        public string selection = "";
        /// <summary>
        /// Mantle key chosen by UpdateCapacityCalculations. It can also be "INCREASE OSS" or "ZERO
        /// CAPACITY", or empty when no list entry exceeds the process capacity.
        /// </summary>
        public string baseCrusherSelection = "";
        public string[] crusher_list = { "TC", "NT", "TSU", "TSUV" };
        /// <summary>
        /// 33 size rows by 14 curve columns, filled from the sheets; the sheets must not exceed
        /// these bounds.
        /// </summary>
        public double[,] soft_grad_dataset = new double[33, 14];
        public double[,] hard_grad_dataset = new double[33, 14];
        public double[] grad_sets_availabile = { 3.0, 3.5, 4.0, 5.0, 6.0, 7.0, 8.0, 9.0, 10.0, 11.0, 12.0 };
        /// <summary>
        /// Sizes shared by both gradation datasets and the product curve, kept in sheet row order;
        /// exports write them in reverse.
        /// </summary>
        public double[] grad_sizes = new double[33];
        public double[] product_gradation_data = new double[33];

        public double[] soft_category = { 0, 9 };
        public double[] medium_category = { 9, 13 };
        public double[] mediumhard_category = { 13, 18 };
        public double[] hard_category = { 18, 30 };
        public double[] veryhard_category = { 22, 35 };

        /// <summary>
        /// Leaves the unit, parameter objects and sheets null, so LoadData, GetInputStreamData,
        /// UpdateGradationCurve and SaveDataToParameters fail on null references until those are
        /// supplied.
        /// </summary>
        public JALTELINCalculateGyratory()
        {

        }

        /// <summary>
        /// Only stores the references; nothing is read until LoadData or GetInputStreamData runs.
        /// </summary>
        public JALTELINCalculateGyratory(JALTELINCrusherGyratoryImage1 _gyra, JALTELINCrusherDesignParameters _designParameters, JALTELINCrusherFeedParameters _feedParameters, JALTELINGyratoryCrusherParametersForm _form)
        {
            gyra = _gyra;
            designParameters = _designParameters;
            feedParameters = _feedParameters;
            form = _form;
        }

        /// <summary>
        /// Copies the design and feed inputs into fields, then builds the opening table and reads
        /// the gradation sheets. Because both of those steps add to fixed structures, it is meant
        /// to run once per instance.
        /// </summary>
        public void LoadData()
        {
            use_simulation_for_design = designParameters.UseSimulationForDesign;
            number_of_crushers = designParameters.NumberOfCrushers;
            availability = designParameters.CrusherAvailability;
            run_time_hrs = designParameters.CrusherRunTime;
            nominal_dry_feed_rate = feedParameters.SimulationFeedRate;
            crusherEccentricSpeedType = designParameters.CrusherEccentricSpeedType;
            crusherEccentricThrow = designParameters.CrusherEccentricThrow;
            crusherMantleSize = designParameters.CrusherMantleSize;
            design_capacity_mtph = designParameters.DesignCapacity;
            feed_material_type = feedParameters.FeedMaterialType;
            feed_size_F100_mm = feedParameters.FeedF100;
            feed_size_F80_mm = feedParameters.FeedF80;
            feed_size_F50_mm = feedParameters.FeedF80;
            feed_fines_percent = feedParameters.FeedFinesPercent;
            feed_moisture = feedParameters.FeedMoisture;
            feed_clay_percent = feedParameters.FeedClayPercent;
            feed_specific_gravity = feedParameters.FeedSpecificGravity;
            feed_bulk_density_tpm3 = feedParameters.FeedBulkDensity;
            feed_crusher_avgbond = feedParameters.FeedWorkIndexCrusher;
            feed_abrasion_index = feedParameters.FeedAbrasionIndex;
            feed_ucs = feedParameters.FeedUCStrength;
            selected_crusher_model = designParameters.CrusherModel;
            selected_open_side_setting_mm = designParameters.CrusherOpenSideSetting;
            // Uses Dictionary.Add, so a second LoadData on the same object throws an
            // ArgumentException for the repeated crusher keys.
            ReadCapacitiesOpenings();
            // Reads fpSpread2_Sheet1 and fpSpread3_Soft, which must be assigned beforehand.
            ReadGradationCurvesFromSpreadsheet();
        }

        /// <summary>
        /// Builds a new parameter object from the current field values. It is meaningful only after
        /// UpdateCalculations has set the selection, power and product curve.
        /// </summary>
        public JALTELINCrusherParameters SaveDataToParameters()
        {
            JALTELINCrusherParameters parameters = new JALTELINCrusherParameters();
            // The mantle key goes into the recommended model, and the formatted "key, rating kW"
            // text goes into the recommended crusher.
            parameters.DesignParameters.CrusherRecommendedModel = baseCrusherSelection;
            parameters.DesignParameters.CrusherRecommendedCrusher = selection;
            parameters.DesignParameters.UseSimulationForDesign = use_simulation_for_design;
            parameters.DesignParameters.NumberOfCrushers = number_of_crushers;
            // The design factor is stored on the unit element, not in the returned parameters.
            gyra.DesignFactor = design_factor;
            parameters.DesignParameters.CrusherAvailability = availability;
            parameters.DesignParameters.CrusherRunTime = run_time_hrs;
            parameters.FeedParameters.SimulationFeedRate = nominal_dry_feed_rate;
            parameters.DesignParameters.DesignCapacity = design_capacity_mtph;
            parameters.DesignParameters.CrusherModel = selected_crusher_model;
            parameters.DesignParameters.CrusherOpenSideSetting = selected_open_side_setting_mm;
            parameters.DesignParameters.CrusherEccentricSpeedType = item;
            parameters.DesignParameters.CrusherEccentricThrow = crusherEccentricThrow;
            parameters.DesignParameters.CrusherMantleSize = crusherMantleSize;
            parameters.DesignParameters.CrusherAveragePowerkW = crusherPower;
            parameters.DesignParameters.CrusherPeakPowerkW = crusherPower;

            // With no product P80 the ratio keeps its previous value, which starts at 0. For
            // example, F80 100 mm and P80 25 mm give a ratio of 4.
            if (final_product_p80_mm > 0)
            {
                final_reduction_ratio = feed_size_F80_mm / final_product_p80_mm;
            }
            parameters.DesignParameters.ReductionRatio = final_reduction_ratio;
            parameters.DesignParameters.ProductP80 = final_product_p80_mm;
            // Recomputes the fall-through factor from the open-side setting and feed curve, and
            // stores it as a percent in the fines field.
            feed_fines_percent = FallThroughFactor() * 100;
            parameters.FeedParameters.FeedMaterialType = feed_material_type;
            parameters.FeedParameters.FeedF100 = feed_size_F100_mm;
            parameters.FeedParameters.FeedF80 = feed_size_F80_mm;
            parameters.FeedParameters.FeedFinesPercent = feed_fines_percent;
            parameters.FeedParameters.FeedMoisture = feed_moisture;
            parameters.FeedParameters.FeedClayPercent = feed_clay_percent;
            parameters.FeedParameters.FeedSpecificGravity = feed_specific_gravity;
            parameters.FeedParameters.FeedBulkDensity = feed_bulk_density_tpm3;
            parameters.FeedParameters.FeedAbrasionIndex = feed_abrasion_index;
            parameters.FeedParameters.FeedUCStrength = feed_ucs;
            
            // Both distributions are emptied and their class counts reset before refilling, so the
            // lists hold exactly one copy of each curve.
            parameters.DesignParameters.GradationData.PsdXSizes.Clear();
            parameters.DesignParameters.GradationData.PsdXValues.Clear();
            parameters.DesignParameters.GradationData.PsdXClasses = 0;
            parameters.DesignParameters.FeedPSDData.PsdXSizes.Clear();
            parameters.DesignParameters.FeedPSDData.PsdXValues.Clear();
            parameters.DesignParameters.FeedPSDData.PsdXClasses = 0;

            int n = 0;
            // Adds from the last index down, so the exported curves run in reverse of the array
            // order; for 33 sizes the first entry added is grad_sizes[32].
            for (int i = 0; i < grad_sizes.Length; i++)
            {
                n = grad_sizes.Length - i - 1;
                parameters.DesignParameters.GradationData.PsdXSizes.Add(grad_sizes[n]);
                parameters.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[n]);
            }
            parameters.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;

            for (int i = 0; i < feed_sizes.Length; i++)
            {
                n = feed_sizes.Length - i - 1;
                parameters.DesignParameters.FeedPSDData.PsdXSizes.Add(feed_sizes[n]);
                parameters.DesignParameters.FeedPSDData.PsdXValues.Add(feed_cdf[n]);
            }
            parameters.DesignParameters.FeedPSDData.PsdXClasses = feed_sizes.Length;

            return parameters;
        }

        /// <summary>
        /// Row 0 holds F100 thresholds and row 1 the radial feed opening for the same column. TC
        /// and NT share one array instance, as do TSU and TSUV, so changing one entry changes both
        /// keys.
        /// </summary>
        public void ReadCapacitiesOpenings()
        { 
            double[,] matrix1 = new double[2,7]
            {
                { 0.0, 855.0, 1045.0, 1235.0, 1330.0, 1520.0, 1520.0 },
                { 900, 1100, 1300, 1400, 1600, 1800, 0.0 },
            };

            double[,] matrix2 = new double[2,6]
            {
                { 0.0, 1013.0, 1231.0, 1303.0, 1448.0, 1520.0 },
                { 1067, 1295, 1372, 1524, 1600, 0.0 },
            };

            radial_feed_opening.Add("TC", matrix2);
            radial_feed_opening.Add("NT", matrix2);
            radial_feed_opening.Add("TSU", matrix1);
            radial_feed_opening.Add("TSUV", matrix1);
        }

        /// <summary>
        /// Column 1 of each sheet is the size and columns 2 onward are curves, hence the column
        /// count minus two. Each cell is unboxed with a double cast, so a cell holding an integer,
        /// text or nothing throws. A sheet with more than 33 rows or 14 curve columns overruns the
        /// arrays.
        /// </summary>
        private void ReadGradationCurvesFromSpreadsheet()
        {
            int nrows = fpSpread2_Sheet1.RowCount;
            int ncols = fpSpread2_Sheet1.ColumnCount - 2;

            for (int row = 0; row < nrows; row++)
            {
                grad_sizes[row] = (double)fpSpread2_Sheet1.Cells[row, 1].Value;
                for (int col = 0; col < ncols; col++)
                {
                    soft_grad_dataset[row, col] = (double)fpSpread2_Sheet1.Cells[row, col + 2].Value;
                }
            }

            nrows = fpSpread3_Soft.RowCount;
            ncols = fpSpread3_Soft.ColumnCount - 2;

            for (int row = 0; row < nrows; row++)
            {
                // grad_sizes is refilled from this sheet's column 1, so the sizes that remain are
                // the second sheet's.
                grad_sizes[row] = (double)fpSpread3_Soft.Cells[row, 1].Value;
                for (int col = 0; col < ncols; col++)
                {
                    hard_grad_dataset[row, col] = (double)fpSpread3_Soft.Cells[row, col + 2].Value;
                }
            }
        }

        /// <summary>
        /// Scans the threshold row for the first column whose value is above F100 and returns the
        /// opening below it. For TC with F100 1100 mm, the scan passes 0 and 1013, stops at 1231 in
        /// column 2, and returns 1372.
        /// </summary>
        public double RecommendedOpening()
        {
            string model = selected_crusher_model;
            opening = 0.0;

            // Throws KeyNotFoundException unless the model is one of the four keys loaded by
            // ReadCapacitiesOpenings.
            double[,] recommended_opening = radial_feed_opening[model];

            double elements = 0;

            // For a two-row table, Length divided by Rank gives the column count: 14/2 = 7 for the
            // TSU table and 12/2 = 6 for the TC table.
            if (recommended_opening.Rank != 0)
            {
                elements = recommended_opening.Length / recommended_opening.Rank;
            }

            for (int i = 0; i < elements; i++)
            {
                if (recommended_opening[0, i] > feed_size_F100_mm)
                {
                    opening = recommended_opening[1, i];
                    break; 
                }
            }
            return opening;
        }

        /// <summary>
        /// Returns the millimetre value from the second comma-separated part of the setting text,
        /// and records its text in open_side_setting.
        /// </summary>
        private double OpenSideSetting()
        {
            double oss_setting = 0.0;
            // A setting without a comma makes the index 1 lookup below throw
            // IndexOutOfRangeException.
            string[] tokens_oss = selected_open_side_setting_mm.Split(',');
            string token = tokens_oss[1].Trim();
            // The untrimmed part keeps its leading space, so splitting " 89 mm" on spaces gives
            // "", "89" and "mm", and element 1 is the number.
            string[] tokens2_oss = tokens_oss[1].Split(' ');

            double value;

            // On a parse failure it returns 0 and leaves open_side_setting unchanged.
            if (double.TryParse(tokens2_oss[1], out value))
            {
                oss_setting = value;
                open_side_setting = oss_setting.ToString();
            }

            return oss_setting;
        }

        /// <summary>
        /// Reads the feed's percent passing at the full and half open-side setting and takes the
        /// point a quarter of the way from the half to the full value, returned as a fraction. For
        /// example, 10 percent at 44.5 mm and 30 percent at 89 mm give 10 + 20 × 0.25 = 15 percent,
        /// or 0.15.
        /// </summary>
        private double FallThroughFactor()
        {
            double oss_setting = OpenSideSetting();

            double p80feed_for_oss = helper.LinearInterpolation(oss_setting, feed_sizes, feed_cdf, "linear");
            double p80feed_for_halfoss = helper.LinearInterpolation(oss_setting / 2.0, feed_sizes, feed_cdf, "linear");
            fall_thru = p80feed_for_halfoss + (p80feed_for_oss - p80feed_for_halfoss) * 0.25; // 25%
            fall_thru = fall_thru / 100.0;
            return fall_thru;
        }

        /// <summary>
        /// Uses the same parsing as OpenSideSetting, but a failed parse leaves the setting at 0 and
        /// open_side_setting is not touched. The result is moisture / (moisture + percent passing
        /// at half OSS); for moisture 8 and 10 percent passing it is 8/18 ≈ 0.444.
        /// </summary>
        public double RelativeMoisture()
        {
            string[] tokens_oss = selected_open_side_setting_mm.Split(',');
            string token = tokens_oss[1].Trim();
            string[] tokens2_oss = tokens_oss[1].Split(' ');
            double oss_setting = 0.0;

            double.TryParse(tokens2_oss[1], out oss_setting);

            double half_oss = oss_setting / 2.0;

            double p80feed_for_halfoss = helper.LinearInterpolation(half_oss, feed_sizes, feed_cdf, "linear");

            relative_moisture = 0.0;

            // Zero or negative moisture gives 0, which also keeps the denominator away from zero
            // when nothing passes half the OSS.
            if (feed_moisture > 0.0)
            {
                relative_moisture = feed_moisture / (feed_moisture + p80feed_for_halfoss);
            }
            return relative_moisture;
        }

        /// <summary>
        /// Maps the speed text to column 0, 1 or 2 and returns that model's pro-rate. High returns
        /// 0 for TSU and TSUV, and unrecognised text falls back to Low.
        /// </summary>
        public double SpeedProRate(string item, string model)
        {
            int i = 0;

            if (item == "Low")
            {
                i = 0;
            }
            else if (item == "Standard")
            {
                i = 1;
            }
            else if (item == "High")
            {
                i = 2;
            }
            // Rebuilt on every call; a model outside the four keys throws KeyNotFoundException.
            IDictionary<string, double[]> speed_prorates = new Dictionary<string, double[]>();

            // UpdateCapacityCalculations subtracts these values from 1 without scaling, so only
            // Standard leaves the speed term neutral.
            double[] speed = new double[] { -7.5, 0.0, 7.5 };
            double[] speed2 = new double[] { -7.5, 0.0, 7.5 };
            double[] speed3 = new double[] { -7.5, 0.0, 0.0 };
            double[] speed4 = new double[] { -7.5, 0.0, 0.0 };
            speed_prorates.Add("TC", speed);
            speed_prorates.Add("NT", speed2);
            speed_prorates.Add("TSU", speed3);
            speed_prorates.Add("TSUV", speed4);

            return speed_prorates[model][i];
        }

        /// <summary>
        /// The quadratic applies only strictly inside (0.05, 0.13). At or outside those bounds the
        /// pro-rate is zero.
        /// </summary>
        public double MoistureProRate()
        {
            double moisture_prorate = 0.0;
            double actual_relative_moisture = RelativeMoisture();

            if ((actual_relative_moisture > 0.05) && (actual_relative_moisture < 0.13))
            {
                // The quadratic is zero at both bounds, for example −50 × 0.0025 + 0.45 − 0.325 =
                // 0 at 0.05, so the pro-rate has no jump at the limits. It peaks at 0.09, where it
                // is −0.405 + 0.81 − 0.325 = 0.08.
                moisture_prorate = (-50 * Math.Pow(actual_relative_moisture, 2.0) + (9.0 * actual_relative_moisture)) + -0.325;
            }
            return moisture_prorate;
        }

        private double DensityProRate() // DensityProRate is the variation to capacity based on changes in SG and BD
        {                               // Positive values mean increased capacity while negative values mean reduced capacity
            // Each term is 1 minus reference / actual, so SG 2.6 or BD 1.6 gives 0, and SG 2.1
            // gives 1 − 1.238 ≈ −0.238. The smaller term wins. Zero density makes the ratio
            // infinite and the result negative infinity.
            double specific_gravity_prorate = 1 - ((2.6 / feed_specific_gravity) / 1.0);
            double bulk_density_prorate = 1 - ((1.6 / feed_bulk_density_tpm3) / 1.0);
            return Math.Min(specific_gravity_prorate, bulk_density_prorate);
        }

        /// <summary>
        /// Clears the shared mantles field and refills it with four values per mantle name for each
        /// crusher key; NT and TC share one inner dictionary. The mantle-name keys per crusher
        /// match those of the eccentric, open-side and idle-power tables, which the key lookups in
        /// UpdateCapacityCalculations and IdlePower rely on.
        /// </summary>
        private IDictionary<string, IDictionary<string, double[]>> MantleInfo()
        {
            mantles.Clear();
            IDictionary<string, double[]> mantle1 = new Dictionary<string, double[]>();
            IDictionary<string, double[]> mantle2 = new Dictionary<string, double[]>();
            IDictionary<string, double[]> mantle3 = new Dictionary<string, double[]>();

            double[] mantle1_1 = { 3250, 3300, 3350, 3400 };
            double[] mantle1_2 = { 2850, 2900, 2950, 3000 };
            double[] mantle1_3 = { 2550, 2600, 2650, 2700 };
            double[] mantle1_4 = { 2050, 2100, 2150, 2200 };
            double[] mantle1_5 = { 1750, 1800, 1850, 1900 };

            mantle1.Add("1600/1800 x 3300", mantle1_1);
            mantle1.Add("1600/1800 x 2900", mantle1_2);
            mantle1.Add("1600/1800 x 2600", mantle1_3);
            mantle1.Add("1600 x 2100", mantle1_4);
            mantle1.Add("1100/1300 x 1800", mantle1_5);

            double[] mantle2_1 = { 3250, 3300, 3350, 3400 };
            double[] mantle2_2 = { 2850, 2900, 2950, 3000 };
            double[] mantle2_3 = { 2550, 2600, 2650, 2700 };
            double[] mantle2_4 = { 2050, 2100, 2150, 2200 };
            double[] mantle2_5 = { 1750, 1800, 1850, 1900 };
            double[] mantle2_6 = { 1350, 1400, 1450, 1500 };

            mantle2.Add("1600 x 3300", mantle2_1);
            mantle2.Add("1600 x 2900", mantle2_2);
            mantle2.Add("1600 x 2400", mantle2_3);
            mantle2.Add("1400 x 2100", mantle2_4);
            mantle2.Add("1100/1300 x 1800", mantle2_5);
            mantle2.Add("900 x 1400", mantle2_6);

            double[] mantle3_1 = { 110, 113, 115, 117 };
            double[] mantle3_2 = { 87, 89, 91, 93 };
            double[] mantle3_3 = { 77, 79, 81, 83 };
            double[] mantle3_4 = { 75, 77, 79, 81 };
            double[] mantle3_5 = { 67, 69, 71, 73 };

            mantle3.Add("60 x 113", mantle3_1);
            mantle3.Add("60 x 89", mantle3_2);
            mantle3.Add("63 x 79", mantle3_3);
            mantle3.Add("54 x 77", mantle3_4);
            mantle3.Add("42/51 x 65", mantle3_5);

            mantles.Add("TSUV", mantle1);
            mantles.Add("TSU", mantle2);
            mantles.Add("NT", mantle3);
            mantles.Add("TC", mantle3);
            return mantles;
        }

        /// <summary>
        /// Returns, for each mantle of the crusher, the fractional change of column mantle_select
        /// against column 1. For "60 x 113" with {110, 113, 115, 117} and column 3, this is (117 −
        /// 113) / 113 ≈ 0.035. A zero baseline gives 0 instead of dividing, and a column outside 0
        /// to 3 throws.
        /// </summary>
        private IDictionary<string, double> MantleProRate(int mantle_select, string crusher_select)
        {
            mantles = MantleInfo();
            IDictionary<string, double[]> dia = new Dictionary<string, double[]>();

            dia = mantles[crusher_select];

            IDictionary<string, double> mantle = new Dictionary<string, double>();
            double percent_capacity_change = 0.0;

            foreach (var kvp in dia)
            {

                if (kvp.Value[1] > 0)
                {
                    percent_capacity_change = (kvp.Value[mantle_select] - kvp.Value[1]) / kvp.Value[1];
                }
                else
                {
                    percent_capacity_change = 0.0;
                }
                mantle.Add(kvp.Key, percent_capacity_change);
            }
            return mantle;
        }

        /// <summary>
        /// Returns the raw mantle-table value in column mantle_select for each mantle of the
        /// crusher, keyed by mantle name.
        /// </summary>
        private IDictionary<string, double> MantleSize(int mantle_select, string crusher_select)
        {
            IDictionary<string, double> mantle = new Dictionary<string, double>();
            IDictionary<string, double[]> dia = new Dictionary<string, double[]>();
            mantles = MantleInfo();

            dia = mantles[crusher_select];

            IDictionary<string, double> mantle_sizes = new Dictionary<string, double>();
            double mantle_size;
            foreach (var kvp in dia)
            {
                mantle_size = kvp.Value[mantle_select];
                mantle.Add(kvp.Key, mantle_size);
            }
            return mantle;
        }

        /// <summary>
        /// Clears and refills the shared eccentricPower list. Each crusher key pairs with a list of
        /// "mantle, variant" names, and each name has five power ratings indexed by
        /// eccentric_select. A zero rating is picked only when the required power is zero or less.
        /// </summary>
        private List<KeyValuePair<string, List<KeyValuePair<string, double[]>>>> EccentricPowerInfo()
        {
            eccentricPower.Clear();
            List<KeyValuePair<string, double[]>> JALTELINNomec1600x1800ec = new List<KeyValuePair<string, double[]>>();
            List<KeyValuePair<string, double[]>> NominalEc1600 = new List<KeyValuePair<string, double[]>>();
            List<KeyValuePair<string, double[]>> NominalEc1000 = new List<KeyValuePair<string, double[]>>();
            List<KeyValuePair<string, double[]>> NominalEc60 = new List<KeyValuePair<string, double[]>>();
            List<KeyValuePair<string, string>> modelname1 = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> modelname2 = new List<KeyValuePair<string, string>>();

            modelname1.Add(new KeyValuePair<string, string>("1600/1800 x 3300", "TSUV"));
            modelname1.Add(new KeyValuePair<string, string>("1600/1800 x 2900", "TSUV"));
            modelname1.Add(new KeyValuePair<string, string>("1600/1800 x 2600", "TSUV"));
            modelname1.Add(new KeyValuePair<string, string>("1600 x 2100", "TSUV"));
            modelname1.Add(new KeyValuePair<string, string>("1100/1300 x 1800", "TSUV"));

            modelname2.Add(new KeyValuePair<string, string>("1600 x 3000", "TSU^2"));
            modelname2.Add(new KeyValuePair<string, string>("1600 x 3000", "TSU"));
            modelname2.Add(new KeyValuePair<string, string>("1600 x 2900", "TS"));
            modelname2.Add(new KeyValuePair<string, string>("1600 x 2400", "TSU"));
            modelname2.Add(new KeyValuePair<string, string>("1400 x 2100", "TSU"));
            modelname2.Add(new KeyValuePair<string, string>("1300 x 1800", "TSU"));
            modelname2.Add(new KeyValuePair<string, string>("1100 x 1800", "TSU"));
            modelname2.Add(new KeyValuePair<string, string>("900 x 1400", "TSU"));

            double[] power85Hz3_3m = { 857, 1071, 1286, 1500, 1500 };
            double[] power80Hz3_0m = { 685, 860, 1030, 1200, 1200 };
            double[] power75Hz2_6m = { 570, 715, 850, 1000, 1000 };
            double[] power70Hz2_1m = { 540, 645, 750, 750, 0 };
            double[] power60Hz1_8m = { 400, 500, 600, 600, 0 };

            JALTELINNomec1600x1800ec.Add(new KeyValuePair<string, double[]>("1600/1800 x 3300, TSUV", power85Hz3_3m));
            JALTELINNomec1600x1800ec.Add(new KeyValuePair<string, double[]>("1600/1800 x 2900, TSUV", power80Hz3_0m));
            JALTELINNomec1600x1800ec.Add(new KeyValuePair<string, double[]>("1600/1800 x 2600, TSUV", power75Hz2_6m));
            JALTELINNomec1600x1800ec.Add(new KeyValuePair<string, double[]>("1600 x 2100, TSUV", power70Hz2_1m));
            JALTELINNomec1600x1800ec.Add(new KeyValuePair<string, double[]>("1100/1300 x 1800, TSUV", power60Hz1_8m));

            double[] power80Hz3_0m_1600 = { 685, 860, 1030, 1200, 1200 };
            double[] power75Hz2_6m_1600 = { 570, 715, 850, 1000, 1000 };
            double[] power70Hz2_1m_1600 = { 430, 540, 645, 750, 750 };
            double[] power70Hz2_1m_1400 = { 430, 540, 645, 750, 750 };
            double[] power60Hz1_8m_1400 = { 400, 500, 600, 600, 0 };
            double[] power55Hz1_4m_1400 = { 300, 375, 450, 450, 0 };
            double[] power55Hz1_4m_1300 = { 300, 375, 450, 450, 0 };
            double[] power45Hz1_4m_1300 = { 300, 375, 375, 0, 0 };

            NominalEc1600.Add(new KeyValuePair<string, double[]>("1600 x 3300, TSU^2", power80Hz3_0m_1600));
            NominalEc1600.Add(new KeyValuePair<string, double[]>("1600 x 3300, TSU", power75Hz2_6m_1600));
            NominalEc1600.Add(new KeyValuePair<string, double[]>("1600 x 2900, TS", power70Hz2_1m_1600));
            NominalEc1600.Add(new KeyValuePair<string, double[]>("1600 x 2400, TSU", power70Hz2_1m_1400));
            NominalEc1600.Add(new KeyValuePair<string, double[]>("1400 x 2100, TSU", power60Hz1_8m_1400));
            NominalEc1600.Add(new KeyValuePair<string, double[]>("1300 x 1800, TSU", power55Hz1_4m_1400));
            NominalEc1600.Add(new KeyValuePair<string, double[]>("1100 x 1800, TSU", power55Hz1_4m_1300));
            NominalEc1600.Add(new KeyValuePair<string, double[]>("900 x 1400, TSU", power45Hz1_4m_1300));

            double[] power50Hz1_75m = { 0, 0, 750, 1000, 1000 };
            double[] power45Hz1_5m = { 0, 0, 670, 750, 750 };
            double[] power40Hz1_25m = { 0, 0, 485, 600, 600 };
            double[] power50Hz1_75m_54x77 = { 0, 375, 450, 450, 0 };
            double[] power45Hz1_5m_54x77 = { 0, 450, 600, 600, 0 };
            double[] power45Hz1_5m_48x69 = { 0, 375, 450, 450, 0 };
            double[] power40Hz1_25m_51x59 = { 0, 300, 375, 375, 0 };
            double[] power40Hz1_25m_42x59 = { 0, 300, 375, 375, 0 };


            NominalEc1000.Add(new KeyValuePair<string, double[]>("60 x 113, UD", power50Hz1_75m));
            NominalEc1000.Add(new KeyValuePair<string, double[]>("60 x 113, NT", power45Hz1_5m));
            NominalEc1000.Add(new KeyValuePair<string, double[]>("60 x 89, NT", power40Hz1_25m));
            NominalEc1000.Add(new KeyValuePair<string, double[]>("63 x 79, NT", power50Hz1_75m_54x77));
            NominalEc1000.Add(new KeyValuePair<string, double[]>("54 x 77, UD", power45Hz1_5m_54x77));
            NominalEc1000.Add(new KeyValuePair<string, double[]>("54 x 77, NT", power45Hz1_5m_48x69));
            NominalEc1000.Add(new KeyValuePair<string, double[]>("51 x 69, NT", power40Hz1_25m_51x59));
            NominalEc1000.Add(new KeyValuePair<string, double[]>("42 x 69, NT", power40Hz1_25m_42x59));

            double[] power60Hz1_15 = { 0, 560, 670, 750, 750 };
            double[] power55Hz1_15m = { 0, 400, 485, 600, 600 };

            NominalEc60.Add(new KeyValuePair<string, double[]>("60 x 113, TC", power60Hz1_15));
            NominalEc60.Add(new KeyValuePair<string, double[]>("60 x 89, TC", power55Hz1_15m));

            eccentricPower.Add(new KeyValuePair<string, List<KeyValuePair<string, double[]>>>("TSUV", JALTELINNomec1600x1800ec));
            eccentricPower.Add(new KeyValuePair<string, List<KeyValuePair<string, double[]>>>("TSU", NominalEc1600));
            eccentricPower.Add(new KeyValuePair<string, List<KeyValuePair<string, double[]>>>("NT", NominalEc1000));
            eccentricPower.Add(new KeyValuePair<string, List<KeyValuePair<string, double[]>>>("TC", NominalEc60));
            return eccentricPower;
        }

        /// <summary>
        /// Clears and refills the shared eccentrics field with five throw values per mantle name,
        /// indexed by eccentric_select; NT and TC share one inner dictionary.
        /// </summary>
        private IDictionary<string, IDictionary<string, double[]>> EccentricInfo()
        {
            eccentrics.Clear();
            IDictionary<string, double[]> JALTELINNomec1600x1800 = new Dictionary<string, double[]>();
            IDictionary<string, double[]> NominalEc1600 = new Dictionary<string, double[]>();
            IDictionary<string, double[]> NominalEc1000 = new Dictionary<string, double[]>();

            double[] eccentric17_17x21 = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric17_17x21_1600 = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric17_17x21_2400MAX = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric17_17x21_2100 = { 0, 1.25, 1.5, 1.75, 0 };
            double[] eccentric17_17x21_1800 = { 0, 1.25, 1.5, 1.75, 0 };

            JALTELINNomec1600x1800.Add("1600/1800 x 3300", eccentric17_17x21);
            JALTELINNomec1600x1800.Add("1600/1800 x 2900", eccentric17_17x21_1600);
            JALTELINNomec1600x1800.Add("1600/1800 x 2600", eccentric17_17x21_2400MAX);
            JALTELINNomec1600x1800.Add("1600 x 2100", eccentric17_17x21_2100);
            JALTELINNomec1600x1800.Add("1100/1300 x 1800", eccentric17_17x21_1800);

            double[] eccentric17_17x21_MNT = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric17_17x21_F = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric17_17x21_1600_F = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric17_17x21_2100_1800 = { 0, 1.25, 1.5, 1.75, 0 };
            double[] eccentric17_17x21_2100_1800_1300 = { 0, 1.25, 1.5, 1.75, 0 };
            double[] eccentric13_17x21_2100_1800_1100 = { 1, 1.25, 1.5, 0, 0 };

            NominalEc1600.Add("1600 x 3300", eccentric17_17x21_MNT);
            NominalEc1600.Add("1600 x 2900", eccentric17_17x21_F);
            NominalEc1600.Add("1600 x 2400", eccentric17_17x21_1600_F);
            NominalEc1600.Add("1400 x 2100", eccentric17_17x21_2100_1800);
            NominalEc1600.Add("1100/1300 x 1800", eccentric17_17x21_2100_1800_1300);
            NominalEc1600.Add("900 x 1400", eccentric13_17x21_2100_1800_1100);

            double[] eccentric60_x113 = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric60_x89 = { 0, 0, 1.5, 1.75, 2.0 };
            double[] eccentric63_x79 = { 0, 1.25, 1.5, 1.75, 0 };
            double[] eccentric54_x77 = { 0, 1.25, 1.5, 1.75, 0 };
            double[] eccentric42_51_x65 = { 0, 1.25, 1.5, 1.75, 0 };


            NominalEc1000.Add("60 x 113", eccentric60_x113);
            NominalEc1000.Add("60 x 89", eccentric60_x89);
            NominalEc1000.Add("63 x 79", eccentric63_x79);
            NominalEc1000.Add("54 x 77", eccentric54_x77);
            NominalEc1000.Add("42/51 x 65", eccentric42_51_x65);

            eccentrics.Add("TSUV", JALTELINNomec1600x1800);
            eccentrics.Add("TSU", NominalEc1600);
            eccentrics.Add("NT", NominalEc1000);
            eccentrics.Add("TC", NominalEc1000);
            return eccentrics;
        }

        /// <summary>
        /// Returns, for each mantle, the fractional change of column eccentric_select against
        /// column 3. For "60 x 113" with {0, 0, 1.5, 1.75, 2.0}, column 4 gives 0.25 / 1.75 ≈
        /// 0.143, and column 0 gives −1. A zero baseline gives 0.
        /// </summary>
        private IDictionary<string, double> EccentricProRate(int eccentric_select, string crusher_select)
        {
            IDictionary<string, double[]> eccen_size = new Dictionary<string, double[]>();
            eccentrics = EccentricInfo();

            eccen_size = eccentrics[crusher_select];

            IDictionary<string, double> eccentric = new Dictionary<string, double>();
            double percent_capacity_change = 0.0;

            foreach (var kvp in eccen_size)
            {
                if (kvp.Value[3] > 0)
                {
                    percent_capacity_change = (kvp.Value[eccentric_select] - kvp.Value[3]) / kvp.Value[3];
                }
                else
                {
                    percent_capacity_change = 0.0;
                }
                eccentric.Add(kvp.Key, percent_capacity_change);
            }
            return eccentric;
        }

        /// <summary>
        /// Builds a fresh table of capacity values per mantle at each open-side column. TSUV arrays
        /// have 18 entries and the TSU, NT and TC arrays have 14. UpdateCapacityCalculations keeps
        /// an entry of exactly 1.0 unscaled.
        /// </summary>
        private IDictionary<string, IDictionary<string, double[]>> OpenSideSettingInfo()
        {
            IDictionary<string, IDictionary<string, double[]>> openSideSettings = new Dictionary<string, IDictionary<string, double[]>>();
            IDictionary<string, double[]> OpenSideSetting1 = new Dictionary<string, double[]>();
            IDictionary<string, double[]> OpenSideSetting2 = new Dictionary<string, double[]>();
            IDictionary<string, double[]> OpenSideSetting3 = new Dictionary<string, double[]>();

            double[] OpenSideSetting35_1600_3300 = { 531, 1193, 1481, 2753, 3035, 3422, 3700, 4491, 5620, 6138, 6705, 7052, 7663, 8184, 8605, 9225, 9546, 9967 };
            double[] OpenSideSetting3_1600_2900 = { 531, 1193, 1363, 2533, 2792, 3148, 3404, 3671, 3926, 4194, 4461, 4717, 4850, 4984, 0, 0, 0, 0 };
            double[] OpenSideSetting2_5_1600_2600 = { 531, 1193, 1363, 2233, 2455, 2763, 3004, 3234, 3463, 3692, 3921, 4150, 0, 0, 0, 0, 0, 0 };
            double[] OpenSideSetting2_1600_2100 = { 531, 1193, 1363, 1521, 1671, 1891, 2046, 2200, 2354, 2522, 0, 0, 1, 1, 0, 0, 0, 0 };
            double[] OpenSideSetting2_1100_1800 = { 531, 848, 1088, 1315, 1449, 1633, 1760, 1898, 2036, 2163, -1, 0, 1, 1, 0, 0, 0, 0 };

            OpenSideSetting1.Add("1600/1800 x 3300", OpenSideSetting35_1600_3300);
            OpenSideSetting1.Add("1600/1800 x 2900", OpenSideSetting3_1600_2900);
            OpenSideSetting1.Add("1600/1800 x 2600", OpenSideSetting2_5_1600_2600);
            OpenSideSetting1.Add("1600 x 2100", OpenSideSetting2_1600_2100);
            OpenSideSetting1.Add("1100/1300 x 1800", OpenSideSetting2_1100_1800);

            double[] OpenSideSetting35_1600_3300_2 = { 474, 1038, 1365, 2536, 2796, 3056, 3303, 3563, 3811, 4070, 4330, 4577, 4707, 4837 };
            double[] OpenSideSetting3_1600_2900_2 = { 474, 1038, 1256, 2334, 2572, 2811, 3039, 3278, 3506, 3745, 3983, 4211, 4331, 4450 };
            double[] OpenSideSetting2_5_1600_2400MAXTSU = { 474, 1038, 1256, 2057, 2262, 2467, 2683, 2887, 3092, 3296, 3501, 3706, 1, 1 }; ;
            double[] OpenSideSetting2_1600_2100_2 = { 474, 1038, 1256, 1401, 1539, 1689, 1826, 1964, 2102, 2252, 1, 1, 1, 1 };
            double[] OpenSideSetting1_8_1400_1800 = { 474, 826, 1002, 1212, 1335, 1458, 1571, 1695, 1818, 1931, 1, 1, 1, 1 };
            double[] OpenSideSetting1_5_900_1400 = { 474, 558, 656, 772, 852, 922, 1002, 1082, 1, 1, 1, 1, 1, 1 };

            OpenSideSetting2.Add("1600 x 3300", OpenSideSetting35_1600_3300_2);
            OpenSideSetting2.Add("1600 x 2900", OpenSideSetting3_1600_2900_2);
            OpenSideSetting2.Add("1600 x 2400", OpenSideSetting2_5_1600_2400MAXTSU);
            OpenSideSetting2.Add("1400 x 2100", OpenSideSetting2_1600_2100_2);
            OpenSideSetting2.Add("1100/1300 x 1800", OpenSideSetting1_8_1400_1800);
            OpenSideSetting2.Add("900 x 1400", OpenSideSetting1_5_900_1400);

            double[] OpenSideSetting90_1600_3300 = { 1, 904, 1093, 2150, 2370, 2590, 2800, 3020, 3230, 3450, 3670, 3880, 3990, 4100 };
            double[] OpenSideSetting70_1600_2900 = { 1, 904, 1093, 1810, 1990, 2170, 2360, 2540, 2720, 2900, 3080, 3260, 1, 1 };
            double[] OpenSideSetting60_1600_2400MAXTSU = { 1, 904, 1093, 1241, 1372, 1495, 1617, 1739, 1870, 1993, 1, 1, 1, 1 }; ;
            double[] OpenSideSetting45_1600_2100 = { 1, 904, 1093, 1220, 1340, 1470, 1590, 1710, 1830, 1960, 1, 1, 1, 1 };
            double[] OpenSideSetting40_1800 = { 1, 804, 976, 1180, 1300, 1420, 1530, 1650, 1770, 1880, 1, 1, 1, 1 };

            OpenSideSetting3.Add("60 x 113", OpenSideSetting90_1600_3300);
            OpenSideSetting3.Add("60 x 89", OpenSideSetting70_1600_2900);
            OpenSideSetting3.Add("63 x 79", OpenSideSetting60_1600_2400MAXTSU);
            OpenSideSetting3.Add("54 x 77", OpenSideSetting45_1600_2100);
            OpenSideSetting3.Add("42/51 x 65", OpenSideSetting40_1800);

            openSideSettings.Add("TSUV", OpenSideSetting1);
            openSideSettings.Add("TSU", OpenSideSetting2);
            openSideSettings.Add("NT", OpenSideSetting3);
            openSideSettings.Add("TC", OpenSideSetting3);
            return openSideSettings;
        }
       
        /// <summary>
        /// Despite the name, it returns the tabulated capacity value at column Oss_select for each
        /// mantle, not a fraction. A column beyond the crusher's array length throws.
        /// </summary>
        private IDictionary<string, double> OpenSideSettingProrate(int Oss_select, string crusher_select)
        {
            IDictionary<string, double[]> select_crusher = new Dictionary<string, double[]>();

            select_crusher = OpenSideSettingInfo()[crusher_select];

            IDictionary<string, double> capacity_decrease = new Dictionary<string, double>();
            double power_values = 0.0;

            foreach (var kvp in select_crusher)
            {
                power_values = kvp.Value[Oss_select];
                capacity_decrease.Add(kvp.Key, power_values);
            }
            return capacity_decrease;
        }

        /// <summary>
        /// Refreshes the feed from the inlet stream and returns the nominal rate. Without a usable
        /// stream it shows the warning and returns the previous value.
        /// </summary>
        public double GetNominalCapacity()
        {
            GetInputStreamData();
            return nominal_dry_feed_rate;
        }

        /// <summary>
        /// CalculateCapacity also runs inside GetInputStreamData on success. Calling it again here
        /// lets the result reflect the current fields even when no stream was found, and the value
        /// is then written back to the design parameters.
        /// </summary>
        public double GetDesignCapacity()
        {
            GetInputStreamData();
            CalculateCapacity();
            designParameters.DesignCapacity = design_capacity_mtph;
            return design_capacity_mtph;
        }

        /// <summary>
        /// Returns 1 when a stream was read and 0 otherwise. On success it replaces the feed rate,
        /// material properties and feed curve, derives F100, F80 and F50, and parses the open-side
        /// setting.
        /// </summary>
        public int GetInputStreamData()
        {


            Int32 retval = 0;
            SimpleElementCollection streamsToUnit = GetInputStreamsToUnit();
            // Needs at least one inlet stream whose overall size distribution has sizes; only the
            // first stream found is used.
            if (streamsToUnit.Count > 0 && ((DorvoTec.ProcessStream)streamsToUnit[0]).MBStream.PSDOverall.PsdXSizes.Count > 0)
            {
                retval = 1;
                ps_crusher_input = (DorvoTec.ProcessStream)streamsToUnit[0];
                nominal_dry_feed_rate = ps_crusher_input.MBStream.StreamTotalMassSolid;
                // Capacity is recomputed as soon as the new feed rate is known, before the
                // material properties are read.
                CalculateCapacity();
                feed_material_type = ps_crusher_input.MBStream.MaterialProperties.MaterialType.ToString();
                feed_moisture = ps_crusher_input.MBStream.Moisture;
                // These properties arrive as text; a value that fails to parse sets its field to 0
                // through TryParse.
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.ClayPercent.Percentage, out feed_clay_percent);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.BulkDensity.Density, out feed_bulk_density_tpm3);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex, out feed_crusher_avgbond);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.AbrasionIndex.AbrasionIndex, out feed_abrasion_index);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.UniaxialCompressiveStrength.Pressure, out feed_ucs);
                feed_specific_gravity = ps_crusher_input.MBStream.DensitySolid;
                DorvoTec.Distribution psd = ps_crusher_input.MBStream.PSDOverall;

                // The arrays are reallocated only when the class count changes; otherwise they are
                // overwritten in place.
                if (feed_sizes.Length != psd.PsdXClasses)
                {
                    feed_sizes = new double[psd.PsdXClasses];
                    feed_cdf = new double[psd.PsdXClasses];
                }

                for (int i = 0; i < psd.PsdXClasses; i++)
                {
                    feed_sizes[i] = (double)psd.PsdXSizes[i];
                    // Stream values are fractions, scaled to percent so that the 99.9, 80 and 50
                    // lookups below and the fall-through calculation use a 0 to 100 scale.
                    feed_cdf[i] = (double)psd.PsdXValues[i] * 100.0;
                }

                // Swapping the arrays looks up the size at a given percent passing; 99.9 rather
                // than 100 stands in for F100.
                feed_size_F100_mm = helper.LinearInterpolation(99.9, feed_cdf, feed_sizes, "linear");
                feed_size_F80_mm = helper.LinearInterpolation(80.0, feed_cdf, feed_sizes, "linear");
                feed_size_F50_mm = helper.LinearInterpolation(50.0, feed_cdf, feed_sizes, "linear");

                // Also sets open_side_setting, which UpdateCalculations later parses.
                double oss_setting = OpenSideSetting();

                feed_fines_percent = helper.LinearInterpolation(oss_setting, feed_sizes, feed_cdf, "linear");
            }
            else
            {
                // Nothing is changed in this case, and callers receive 0.
                MessageBox.Show("You must connect the streams and configure streams before configuring process unit!", "Critical Warning", MessageBoxButtons.OK);
            }
            return retval;
        }

        /// <summary>
        /// Design factor = 1 / (availability fraction) / (run hours / 24). With 90 percent
        /// availability and 20 hours this is 1 / 0.9 × 1.2 ≈ 1.333. A 1000 t/h feed over 2 crushers
        /// then gives 666.7 t/h each, 16,000 t per day and 5,840,000 t per year.
        /// </summary>
        public void CalculateCapacity()
        {
            design_factor = 1.0 / (availability / 100.0) / (run_time_hrs / 24);
            design_capacity_mtph = nominal_dry_feed_rate * design_factor / number_of_crushers;// dry feed in MTPH            
            design_capacity_mtpd = design_capacity_mtph * 24;// in terms of dry feed (determines crusher size)
            design_capacity_mtpa = design_capacity_mtpd * 365;
        }

        /// <summary>
        /// Order matters: capacity feeds the process capacity, the gradation sets the product P80
        /// used for power, and the selection must exist before the power step.
        /// </summary>
        public void UpdateCalculations()
        {
            CalculateCapacity();

            // Needs the gradation datasets from LoadData and an index below 14.
            UpdateGradationCurve(index);

            UpdateMaterialHardness();

            double recommended_opening = RecommendedOpening();

            // Double.Parse throws FormatException if OpenSideSetting has never parsed a value,
            // because open_side_setting is then still empty.
            feed_fines_percent = helper.LinearInterpolation(Double.Parse(open_side_setting), feed_sizes, feed_cdf, "linear");

            // Also refreshes the relative_moisture field.
            double relative_moist = RelativeMoisture();

            // This local holds the chosen mantle key. The crusher_select field, used as the table
            // key inside the called methods, is not changed by it.
            string crusher_select = UpdateCapacityCalculations();

            SelectionEccPower(crusher_select, recommended_opening);
        }

        /// <summary>
        /// Adjusts design capacity for fall-through and pro-rates, then returns the first mantle
        /// whose adjusted tabulated capacity exceeds it. It also sets capacity_index and
        /// recommendedCapacity.
        /// </summary>
        public string UpdateCapacityCalculations()
        {
            double speed_prorate = SpeedProRate(item, selected_crusher_model);

            double moisture_prorate = MoistureProRate();

            double density_prorate = DensityProRate();

            double fall_thruFactor = FallThroughFactor();

            // Example: 1000 t/h, fall-through 0.15, speed 0, density −0.238 and moisture 0 give
            // 1000 × 0.85 × 0.762 ≈ 647.7 t/h.
            double process_capacity = design_capacity_mtph * (1 - fall_thruFactor) * (1 - speed_prorate + density_prorate - moisture_prorate);
            mantle = MantleProRate(mantle_select, crusher_select);
            IDictionary<string, double> eccen = new Dictionary<string, double>();
            eccen = EccentricProRate(eccentric_select, crusher_select);
            IDictionary<string, double> oss = new Dictionary<string, double>();
            oss = OpenSideSettingProrate(index, crusher_select);
            IDictionary<string, double> adjust_tph = new Dictionary<string, double>();
            
            List<KeyValuePair<string, double>> sortable_list = new List<KeyValuePair<string, double>>();
            
            // Sentinel with a capacity of 20000: when every mantle is below the process capacity
            // but this value is not, the selection reports "INCREASE OSS".
            KeyValuePair<string, double> newitem = new KeyValuePair<string, double>("INCREASE OSS", 20000);
            adjust_tph.Add("INCREASE OSS", 0.0);
            sortable_list.Add(newitem);
            double add_all = 0.0;
            double increase_tph = 0.0;
            foreach (var kvp in mantle)
            {
                string my_key = kvp.Key;
                // The eccentric result must contain every mantle key; a missing key throws
                // KeyNotFoundException.
                add_all = mantle[my_key] + eccen[my_key];
                // Clamping at −1 keeps the multiplier 1 + add_all from going negative. A sum that
                // prints as NaN is replaced by zero.
                if (add_all < -1.0)
                {
                    add_all = -1.0;
                }
                else if (add_all.ToString() == "NaN")
                {
                    add_all = 0.0;
                }
                adjust_tph.Add(my_key, add_all);
                // Example: an open-side value of 3000 with mantle +0.035 and eccentric +0.143
                // becomes 3000 × 1.178 ≈ 3535 t/h.
                increase_tph = (oss[my_key]);
                if (increase_tph == 1.0)
                {
                    increase_tph = 1.0;
                }
                else
                {
                    increase_tph *= (1.0 + add_all);
                }
                newitem = new KeyValuePair<string, double>(my_key, increase_tph);
                sortable_list.Add(newitem);
            }

            // Sentinel at zero capacity, chosen only when the process capacity is negative.
            newitem = new KeyValuePair<string, double>("ZERO CAPACITY", 0.0);
            adjust_tph.Add("ZERO CAPACITY", 0.0);
            sortable_list.Add(newitem);
            // Ascending by capacity. List.Sort is not stable, so entries with equal capacity may
            // come out in either order.
            sortable_list.Sort((x, y) => x.Value.CompareTo(y.Value));

            // The counter stops at the chosen entry's position; if nothing exceeds the process
            // capacity, the selection stays empty and the counter equals the list length.
            capacity_index = 0;
            baseCrusherSelection = "";
            foreach (var kvp in sortable_list)
            {
                if (kvp.Value > process_capacity)
                {
                    baseCrusherSelection = kvp.Key;
                    double increment_choice = kvp.Value;
                    break;
                }
                capacity_index++;
            }
            recommendedCapacity = baseCrusherSelection;

            // A setting below the minimum changes only the recommendation text; the returned
            // selection is still the capacity-based choice.
            double MinOSS = MinimumOSS();
            if (OpenSideSetting() < MinOSS)
            {
                recommendedCapacity = "Min OSS Exceeded";
            }
            return baseCrusherSelection;
        }

        /// <summary>
        /// Three times the throw for the selected eccentric column, converted from inches at 25.4
        /// mm each. Column 2 gives 1.5 × 25.4 × 3 = 114.3 mm.
        /// </summary>
        private double MinimumOSS()
        {
            double[] adjustedOSS = { 1.0, 1.25, 1.5, 1.75, 2.0 };
            return (adjustedOSS[eccentric_select] * 25.4 * 3.0);
        }

        /// <summary>
        /// Sets minimum_motor_power, selection and, for a real mantle key, crusherPower. Sentinel
        /// keys are returned as the selection text, and an empty key becomes "NOT POSSIBLE".
        /// </summary>
        private string SelectionEccPower(string volume_selection, double opening)
        {
            // Computed before the sentinel check, so minimum_motor_power is refreshed even when no
            // mantle was chosen.
            minimum_motor_power = EccPowerLimit(volume_selection);

            selection = "";
            IDictionary<string, double[]> dia = new Dictionary<string, double[]>();

            IDictionary<string, double> mantle_size = new Dictionary<string, double>();
            mantle_size = MantleSize(mantle_select, crusher_select);
            double mantle_size_select = 0;

            // Sentinels and empty text would not be found in the mantle table, so they skip the
            // lookups.
            if (volume_selection != "INCREASE OSS" && volume_selection != "ZERO CAPACITY" && volume_selection != "NaN" && volume_selection != "")
            {
                mantle_size_select = mantle_size[volume_selection];
                string counter = Selection(mantle_size_select, opening);
                KeyValuePair<string, double> myselection = PowerSelection(crusher_select, counter, minimum_motor_power);

                // "##.#0" prints two decimals, so 1030 becomes "1030.00". If no rating was high
                // enough, the default pair gives ", .00 kW" and a power of 0.
                selection = myselection.Key + ", " + myselection.Value.ToString("##.#0") + " kW";
                crusherPower = myselection.Value;
            }
            else if (volume_selection == "")
            {
                selection = "NOT POSSIBLE";
            }
            else
            {
                selection = volume_selection;
            }
            return selection;
        }

        /// <summary>
        /// Takes the crusher's power list, pairs each name with its rating at eccentric_select,
        /// sorts ascending and returns the first rating at or above process_power. If the crusher
        /// key is unknown or no rating is high enough, it returns a default pair with a null key
        /// and 0.
        /// </summary>
        private KeyValuePair<string, double> PowerSelection(string crusher_select, string intermed_selection, double process_power)
        {
            List<KeyValuePair<string, List<KeyValuePair<string, double[]>>>> km = EccentricPowerInfo();
            List<KeyValuePair<string, double[]>> result_list = null;
            List<KeyValuePair<string, double>> result_final = new List<KeyValuePair<string, double>>();
            KeyValuePair<string, double> myselection;
            foreach (var kvp in km)
            {
                if (kvp.Key == crusher_select)
                {
                    result_list = kvp.Value;

                }
            }
            if (result_list != null)
            {
                foreach (var kvp in result_list)
                {
                    result_final.Add(new KeyValuePair<string, double>(kvp.Key, kvp.Value[eccentric_select]));
                }
            }
            result_final.Sort((x, y) => x.Value.CompareTo(y.Value));

            myselection = new KeyValuePair<string, double>();
            if (result_list != null)
            {
                foreach (var kvp in result_final)
                {
                    if (kvp.Value >= process_power)
                    {
                        myselection = kvp;
                        break;
                    }
                }
            }
            return myselection;
        }

        /// <summary>
        /// Five radial openings per crusher. Selection matches the opening from RecommendedOpening
        /// against these exactly to choose a column.
        /// </summary>
        private Dictionary<string, double[]> OpeningSizeInfo()
        {
            Dictionary<string, double[]> crusher = new Dictionary<string, double[]>();

            double[] OpeningSize1 = { 1067, 1295, 1372, 1524, 1600 };
            double[] OpeningSize2 = { 900, 1100, 1300, 1400, 1600 };
            double[] OpeningSize3 = { 1100, 1300, 1400, 1600, 1800 };

            crusher.Add("TC", OpeningSize1);
            crusher.Add("NT", OpeningSize1);
            crusher.Add("TSU", OpeningSize2);
            crusher.Add("TSUV", OpeningSize3);
            return crusher;
        }

        /// <summary>
        /// For each crusher key, this maps mantle diameters to five mantle names, one per opening
        /// column. TSU and TSUV share the same inner table. Selection picks a row by its position
        /// in enumeration order.
        /// </summary>
        private Dictionary<string, Dictionary<double, string[]>> SelectionInfo()
        {
            Dictionary<double, string[]> diameter113 = new Dictionary<double, string[]>();
            Dictionary<double, string[]> diameter3000 = new Dictionary<double, string[]>();
            Dictionary<double, string[]> diameter3300 = new Dictionary<double, string[]>();

            Dictionary<string, Dictionary<double, string[]>> selected_capacity = new Dictionary<string, Dictionary<double, string[]>>(); // level 1    "TC", "NT", "TSU", "TSUV"

            string[] cap1 = { "60 x 113", "60 x 113", "60 x 113", "60 x 113", "60 x 113" };
            string[] cap2 = { "60 x 89", "60 x 89", "60 x 89", "60 x 89", "60 x 89" };
            string[] cap3 = { "63 x 79", "63 x 79", "63 x 79", "63 x 79", "63 x 79" };
            string[] cap4 = { "54 x 77", "54 x 77", "54 x 77", "63 x 79", "63 x 79" };
            string[] cap5 = { "42 x 69", "51 x 69", "54 x 77", "63 x 79", "63 x 79" };

            diameter113.Add(113, cap1);
            diameter113.Add(89, cap2);
            diameter113.Add(79, cap3);
            diameter113.Add(77, cap4);
            diameter113.Add(69, cap5);

            string[] capTSU1 = { "1600 x 3000", "1600 x 3000", "1600 x 3000", "1600 x 3000", "1600 x 3000" };
            string[] capTSU2 = { "1600 x 2900", "1600 x 2900", "1600 x 2900", "1600 x 2900", "1600 x 2900" };
            string[] capTSU3 = { "1600 x 2400", "1600 x 2400", "1600 x 2400", "1600 x 2400", "1600 x 2400" };
            string[] capTSU4 = { "1400 x 2100", "1400 x 2100", "1400 x 2100", "1400 x 2100", "1600 x 2400" };
            string[] capTSU5 = { "1100 x 1800", "1100 x 1800", "1300 x 1800", "1400 x 2100", "1600 x 2400" };
            string[] capTSU6 = { "900 x 1400", "1100 x 1800", "1300 x 1800", "1400 x 2100", "1600 x 2400" };
            diameter3000.Add(3000, capTSU1);
            diameter3000.Add(2900, capTSU2);
            diameter3000.Add(2400, capTSU3);
            diameter3000.Add(2100, capTSU4);
            diameter3000.Add(1800, capTSU5);
            diameter3000.Add(1400, capTSU6);

            string[] capTSUV1 = { "1600/1800 x 3300", "1600/1800 x 3300", "1600/1800 x 3300", "1600/1800 x 3300", "1600/1800 x 3300" };
            string[] capTSUV2 = { "1600/1800 x 2900", "1600/1800 x 2900", "1600/1800 x 2900", "1600/1800 x 2900", "1600/1800 x 2900" };
            string[] capTSUV3 = { "1600/1800 x 2600", "1600/1800 x 2600", "1600/1800 x 2600", "1600/1800 x 2600", "1600/1800 x 2600" };
            string[] capTSUV4 = { "1600 x 2100", "1600 x 2100", "1600 x 2100", "1600 x 2100", "1600/1800 x 2600" };
            string[] capTSUV5 = { "1100/1300 x 1800", "1100/1300 x 1800", "1100/1300 x 1800", "1600 x 2100", "1600/1800 x 2600" };

            diameter3300.Add(3000, capTSUV1);
            diameter3300.Add(2900, capTSUV2);
            diameter3300.Add(2400, capTSUV3);
            diameter3300.Add(2100, capTSUV4);
            diameter3300.Add(1800, capTSUV5);

            selected_capacity.Add("TC", diameter113);
            selected_capacity.Add("NT", diameter113);
            selected_capacity.Add("TSU", diameter3000);
            selected_capacity.Add("TSUV", diameter3000);
            return selected_capacity;
        }

        /// <summary>
        /// The column is the position of the exact opening match, or 0 when nothing matches. The
        /// row is the entry whose 1-based position equals capacity_index. For TC with opening 1372
        /// and capacity_index 3, column 2 of the third row gives "63 x 79".
        /// </summary>
        private string Selection(double mantle_diameter, double radial_feed_opening)
        {
            string crusher_model = selected_crusher_model;   
            Dictionary<string, double[]> radiusfeedopen = new Dictionary<string, double[]>();
            radiusfeedopen = OpeningSizeInfo();
            Dictionary<string, Dictionary<double, string[]>> selected_capacity = new Dictionary<string, Dictionary<double, string[]>>();
            selected_capacity = SelectionInfo();
            double[] z = radiusfeedopen[crusher_model];
            int index = 0;
            int select = 0;

            for (index = 0; index < z.Length; index++)
            {
                if (radial_feed_opening == z[index])
                {
                    select = index;
                    break;
                }
            }

            Dictionary<double, string[]> crusher_selection = selected_capacity[crusher_model];
            int result_index = 0;
            string[] selection = null;
            foreach (var value in crusher_selection)
            {
                result_index++;
                if (result_index == capacity_index)
                {
                    selection = value.Value;
                    break;
                }
            }

            // capacity_index 0, or one beyond the number of rows, leaves selection null, and the
            // result is then an empty string.
            if (selection != null)
            {
                if (selection.Length > select)
                {
                    return selection[select];
                }
            }

            return "";
        }

        /// <summary>
        /// Returns the idle power of the selected mantle, or 0 for sentinel or empty keys.
        /// </summary>
        private double IdlePower(string volume_selection)
        {
            double idle_power = 0.0;

            IDictionary<string, double> crusher_idle = new Dictionary<string, double>();
            // IdlePowersInfo adds into this shared field without clearing it, so without this
            // Clear the second call would throw on duplicate keys.
            idlePowers.Clear();
            idlePowers = IdlePowersInfo();

            crusher_idle = idlePowers[crusher_select];
            if (volume_selection != "INCREASE OSS" && volume_selection != "ZERO CAPACITY" && volume_selection != "NaN" && volume_selection != "")
            {
                idle_power = crusher_idle[volume_selection];
            }
            return idle_power;
        }

        /// <summary>
        /// One idle power per mantle name for each crusher key, added into the shared idlePowers
        /// field; NT and TC share one inner dictionary.
        /// </summary>
        private IDictionary<string, IDictionary<string, double>> IdlePowersInfo()
        {
            IDictionary<string, double> IdlePower1_1600 = new Dictionary<string, double>();
            IDictionary<string, double> IdlePower2_1000 = new Dictionary<string, double>();
            IDictionary<string, double> IdlePower3_60 = new Dictionary<string, double>();

            double idlePower35_1600_3300 = 67.0;
            double idlePower3_1600_2600 = 60.0;
            double idlePower2_5_1600_2600 = 57.0;
            double idlePower2_1600_2100 = 50.0;
            double idlePower2_1100_1800 = 45.0;

            IdlePower1_1600.Add("1600/1800 x 3300", idlePower35_1600_3300);
            IdlePower1_1600.Add("1600/1800 x 2900", idlePower3_1600_2600);
            IdlePower1_1600.Add("1600/1800 x 2600", idlePower2_5_1600_2600);
            IdlePower1_1600.Add("1600 x 2100", idlePower2_1600_2100);
            IdlePower1_1600.Add("1100/1300 x 1800", idlePower2_1100_1800);

            double idlePower4_1600_2900 = 65.0;
            double idlePower3_1600_2600_2 = 60.0;
            double idlePower2_5_2400 = 55.0;
            double idlePower2_1400_2100 = 50.0;
            double idlePower2_1300_1800 = 45.0;
            double idlePower2_1000_1400 = 40.0;

            IdlePower2_1000.Add("1600 x 3300", idlePower4_1600_2900);
            IdlePower2_1000.Add("1600 x 2900", idlePower3_1600_2600_2);
            IdlePower2_1000.Add("1600 x 2400", idlePower2_5_2400);
            IdlePower2_1000.Add("1400 x 2100", idlePower2_1400_2100);
            IdlePower2_1000.Add("1100/1300 x 1800", idlePower2_1300_1800);
            IdlePower2_1000.Add("900 x 1400", idlePower2_1000_1400);

            double idlePower1_5_60_113 = 60.0;
            double idlePower1_5_60_89 = 55.0;
            double idlePower1_5_51_69 = 50.0;
            double idlePower1_5_54_77 = 50.0;
            double idlePower1_25_42_69 = 45.0;

            IdlePower3_60.Add("60 x 113", idlePower1_5_60_113);
            IdlePower3_60.Add("60 x 89", idlePower1_5_60_89);
            IdlePower3_60.Add("63 x 79", idlePower1_5_51_69);
            IdlePower3_60.Add("54 x 77", idlePower1_5_54_77);
            IdlePower3_60.Add("42/51 x 65", idlePower1_25_42_69);

            idlePowers.Add("TSUV", IdlePower1_1600);
            idlePowers.Add("TSU", IdlePower2_1000);
            idlePowers.Add("NT", IdlePower3_60);
            idlePowers.Add("TC", IdlePower3_60);
            return idlePowers;
        }

        /// <summary>
        /// Bond relation: power = 10 × Wi × capacity × (P80^−0.5 − F80^−0.5), with sizes converted
        /// from mm to micrometres. For Wi 10, 500 t/h, P80 25 mm and F80 100 mm: 100 × 500 ×
        /// (0.006325 − 0.003162) ≈ 158 kW.
        /// </summary>
        private double ProcessPower()
        {
            double seive_refeed = design_capacity_mtph;//in terms of dry feed 
            // Negating the moisture pro-rate turns (1 − humidity) into 1 + moisture pro-rate.
            double humidity_prorate = -MoistureProRate();
            double water_content_prorate = DensityProRate();
            // Capping at 1 keeps the (1 − factor) term from going negative.
            double oss_size_adjustment = Math.Min(FallThroughFactor(), 1.0); ;

            double process_capacity = seive_refeed * (1.0 - oss_size_adjustment) * (1.0 - humidity_prorate);

            // Product P80 is found by the reverse lookup on the product curve from
            // UpdateGradationCurve, so that curve must already be set.
            double P80_product = helper.LinearInterpolation(80, product_gradation_data, grad_sizes, "linear");

            double power = (10.0) * feed_crusher_avgbond * process_capacity * (Math.Pow((P80_product * 1000), -0.5) - Math.Pow((feed_size_F80_mm * 1000), -0.5));

            return power;
        }

        /// <summary>
        /// Minimum motor power = process power + 15 percent of process power times fall-through +
        /// idle power. For 158 kW, fall-through 0.15 and idle 60 kW, this is 158 + 3.6 + 60 ≈ 221.6
        /// kW.
        /// </summary>
        private double EccPowerLimit(string volume_selection)
        {
            minimum_motor_power = 0.0;
            double process_power = ProcessPower();
            double idle_power = IdlePower(volume_selection);
            double fall_through_factor = FallThroughFactor();

            double slip_power = process_power * fall_through_factor * 0.15;

            minimum_motor_power = process_power + slip_power + idle_power;

            return minimum_motor_power;
        }

        /// <summary>
        /// Ranges exclude the lower bound and include the upper, so 9 is Soft and 9.01 is Medium. A
        /// work index at or below 0 or above 35 keeps the previous category.
        /// </summary>
        public void UpdateMaterialHardness()
        {
            if((feed_crusher_avgbond > 0) && (feed_crusher_avgbond <= 9))
            {
                hardness_category = "Soft";
            }
            else if((feed_crusher_avgbond > 9) && (feed_crusher_avgbond <= 13))
            {
                hardness_category = "Medium";
            }
            else if ((feed_crusher_avgbond > 13) && (feed_crusher_avgbond <= 18))
            {
                hardness_category = "Medium-Hard";
            }
            else if ((feed_crusher_avgbond > 18) && (feed_crusher_avgbond <= 22))
            {
                hardness_category = "Hard";
            }
            else if ((feed_crusher_avgbond > 22) && (feed_crusher_avgbond <= 35))
            {
                hardness_category = "Very Hard";
            }
        }


        /// <summary>
        /// Blends the soft and hard curves in the given column with weight (Wi − 35) / (5.25 − 35):
        /// Wi 35 gives the hard curve and Wi 20.125 the midpoint. Wi at or below 5.25 copies the
        /// soft curve, and Wi above 35 gives a negative weight that extrapolates past the hard
        /// curve.
        /// </summary>
        public void UpdateGradationCurve(int index)
        {
            double lowlimt_wi = 5.25;
            double highlimt_wi = 35.0;
            double crusher_wi = feed_crusher_avgbond;
            

            int n = 0;
            
            if (crusher_wi <= lowlimt_wi)
            {
                for (int i = 0; i < grad_sizes.Length; i++)
                {
                    product_gradation_data[i] = soft_grad_dataset[i, index];
                }
            }
            else
            {
                for (int i = 0; i < grad_sizes.Length; i++)
                {
                    product_gradation_data[i] = (crusher_wi - highlimt_wi) / (lowlimt_wi - highlimt_wi) * (soft_grad_dataset[i, index] - hard_grad_dataset[i, index]) + hard_grad_dataset[i, index];
                }
            }

            // The reverse lookup gives the product size at 80 percent passing, used later for the
            // reduction ratio and process power.
            final_product_p80_mm = helper.LinearInterpolation(80.0, product_gradation_data, grad_sizes, "linear");

            // Clearing first keeps repeated updates from appending duplicate classes to the design
            // parameters.
            designParameters.GradationData.PsdXSizes.Clear();
            designParameters.GradationData.PsdXValues.Clear();
            designParameters.GradationData.PsdXClasses = 0;
            designParameters.FeedPSDData.PsdXSizes.Clear();
            designParameters.FeedPSDData.PsdXValues.Clear();
            designParameters.FeedPSDData.PsdXClasses = 0;

            n = 0;
            for (int i = 0; i < grad_sizes.Length; i++)
            {
                n = grad_sizes.Length - i - 1;
                designParameters.GradationData.PsdXSizes.Add(grad_sizes[n]);
                designParameters.GradationData.PsdXValues.Add(product_gradation_data[n]);
                // The sheet is written in forward order while the parameter lists are filled in
                // reverse.
                fpSpread1_Sheet2.Cells[i, 3].Value = product_gradation_data[i];
            }
            designParameters.GradationData.PsdXClasses = grad_sizes.Length;

            for (int i = 0; i < feed_sizes.Length; i++)
            {
                n = feed_sizes.Length - i - 1;
                designParameters.FeedPSDData.PsdXSizes.Add(feed_sizes[n]);
                designParameters.FeedPSDData.PsdXValues.Add(feed_cdf[n]);
            }
            designParameters.FeedPSDData.PsdXClasses = feed_sizes.Length;
        }

        /// <summary>
        /// Collects every process stream on the unit's page that has a plug point in the
        /// connections of a point named "Inlet" or "inlet", where that plug point sits at the
        /// stream's end point. Each stream found is tagged with the point name.
        /// </summary>
        private SimpleElementCollection GetInputStreamsToUnit()
        {
            // The unit's container must be a Page; any other container makes this cast throw
            // InvalidCastException.
            Page the_page = (Page)gyra.Container;
            ConnectionPointCollection pts = new ConnectionPointCollection(gyra);
            int PtCount = gyra.ConnectionPoints.Count;
            int n = -1;
            SimpleElementCollection mystreams = new SimpleElementCollection();
            for (int i = 0; i < gyra.ConnectionPoints.Count; i++)
            {
                ConnectionCollection pr = gyra.ConnectionPoints[i].Connections;
                string ptName = gyra.ConnectionPoints[i].Name;
                if ((ptName == "Inlet") || (ptName == "inlet"))
                {
                    foreach (Element elt in the_page.Elements)
                    {
                        if (elt is DorvoTec.ProcessStream)
                        {
                            for (int j = 0; j < elt.PlugPoints.Count; j++)
                            {
                                // Requiring the plug point to be at the stream's end point counts
                                // only streams that end at this unit.
                                if (pr.Contains(elt.PlugPoints[j]) && (elt.PlugPoints[j].Location == elt.EndPoint)) // inlet collection
                                {
                                    n++;
                                    mystreams.Add(elt);
                                    ((DorvoTec.ProcessStream)mystreams[n]).ConnectionTag = ptName;
                                }
                            }
                        }
                    }
                }
            }
            return mystreams;
        }
    }
}
