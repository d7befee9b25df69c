/*
 * Sizes a cone crusher from its feed. It reads the feed rate, material properties and feed size
 * curve from the first upstream process stream, and the design settings from the cone and
 * parameter objects. From fixed tables per crusher model and closed side setting it derives design
 * capacity, product gradation, power draw and maximum throughput. All state lives in fields that
 * each step reads and overwrites, so UpdateAllCalculations runs the steps in a fixed order.
 * LoadData fills the fields from the stream and then from the parameter objects, and
 * SaveDataToParameters copies fields and both size curves into a new parameters object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxdaLio.DrariRix;
using IxdaLio.ToolboxCore;
using DorvoTec;
using System.Windows.Forms;

namespace ZenleTor
{
    /// <summary>
    /// Every input and result is kept as a field, and the steps pass values to each other only
    /// through these fields. Any method that touches cone or the parameter objects needs the
    /// three-argument constructor.
    /// </summary>
    public class JALTELINCalculateCone
    {
        #region Parameter Classes
        /// <summary>
        /// Supplies the upstream stream lookup, the row extraction from a 2D table and the
        /// interpolation that every size, fines, clay and capacity lookup here goes through.
        /// </summary>
        JALTELINHelperClass helper = new JALTELINHelperClass();
        /// <summary>
        /// Unit whose upstream streams are looked up and whose DesignFactor is read in
        /// GetDataFromClass; it stays null after the parameterless constructor.
        /// </summary>
        JALTELINCrusherConeImage1 cone;
        JALTELINCrusherFeedParameters feedParameters;
        JALTELINCrusherDesignParameters designParameters;

        /// <summary>
        /// Set only when GetInputStreamData finds a stream with a size distribution, and kept even
        /// if a later lookup fails; GetNominalCapacity treats null as no stream ever found.
        /// </summary>
        ProcessStream ps_crusher_input;
        #endregion
        #region General INPUT Parameters
        /// <summary>
        /// 1 after LoadData found a usable upstream stream, 0 when it did not.
        /// </summary>
        public int loaded_feed_stream_status = 0;
        public int number_of_crushers = 1;
        //General        
        public bool use_simulation_for_design = true;
        /// <summary>
        /// Fraction of the time the crusher runs. CalculateCapacity recomputes it from availability
        /// and run time, so a value read from the cone only lasts until then.
        /// </summary>
        public double design_factor = 1;
        /// <summary>
        /// Availability is a percent out of 100 and run time is hours out of 24; both feed
        /// design_factor.
        /// </summary>
        public double availability = 100;
        public double run_time_hrs = 24;
        #endregion

        #region Design Calculations
        //FEED TO CRUSHER
        public double nominal_dry_feed_rate = 0; //get from the feed stream
        /// <summary>
        /// Per-crusher design rate in t/h; the per-day and per-year figures are derived from it in
        /// CalculateCapacity.
        /// </summary>
        public double design_capacity_mtph = 0; //from PFD or user input
        public double design_capacity_mtpd = 0; //avg design capacity on an operation level
        public double design_capacity_mtpa = 0;
        public double feed_fines_percent = 0;
        public double feed_clay_percent = -1;
        public double feed_ucs = -1;
        //PRODUCT FROM CRUSHER
        public double final_product_p80_mm = 0;
        public double final_reduction_ratio = 0;
        public double final_max_crusher_production = 0;
        public double average_power_kW = 0;
        public double peak_power_kW = 0;
        double crusher_rated_power = 0; //min & max default power of the selected crusher model
        //FACTORS
        public double speed_percent_of_design = 0; //speed of the crusher as % off the design speed of the crusher
        /// <summary>
        /// Capacity factors filled by UpdateCapacity. application_capacity_factor sits near 1 and
        /// the others are added to it as signed corrections, while the density factor enters
        /// separately through input_bulk_density.
        /// </summary>
        double density_capacity_factor = 0;
        double speed_capacity_factor = 0;
        double fines_capacity_factor = 0;
        public double clay_capacity_factor = 0;
        public double workindex_capacity_factor = 0;
        public double application_capacity_factor = 0;
        double overall_capacity_factor = 0;
        //GRADATION FACTORS
        public double work_index_grad_factor = 0;
        public double speed_grad_factor = 0;
        public double reduction_ratio_grad_factor = 0;
        public double choked_feed_grad_factor = 0;
        public double pro_rate_grad_factor = 0;
        /// <summary>
        /// Effective bulk density rebuilt from the density factor; dividing it by 1.6 gives the
        /// multiplier applied to the tabulated capacities.
        /// </summary>
        public double input_bulk_density = 0;
        #endregion     
        #region Feed INPUT Parameters
        //Start: Feed Parameters Default
        //Feed Material        
        public double[] feed_sizes = new double[86];
        public double[] feed_cdf = new double[86];
        /// <summary>
        /// F100 and F80 in mm; overwritten by interpolation on the feed curve whenever a stream
        /// loads.
        /// </summary>
        public double feed_size_F100_mm = 200;
        public double feed_size_F80_mm = 100;
        public double feed_moisture = 8;
        public double feed_specific_gravity = 2.1;
        public double feed_bulk_density_tpm3 = 1.8;
        public double feed_crusher_bond = 10;
        public double feed_abrasion_index = 0.15;
        public string feed_material_type = "";
        //End: Feed Parameters Default
        #endregion
        #region Design Input Parameters
        //Start: Design Parameters Default        
        public double crusher_eccentric_speed = 99;
        /// <summary>
        /// -1 until UpdateSpeedCalculations sets it to crusher_eccentric_speed minus 100.
        /// </summary>
        public double crusher_eccentric_speed_percent = -1;
        public double crusher_feed_factor = 100;
        /// <summary>
        /// Compared as exact text against SECONDARY, PEBBLE and TERTIARY; any other value takes the
        /// fallback branch in each calculation.
        /// </summary>
        public string crusher_application = "SECONDARY";
        /// <summary>
        /// Must equal an entry of raptor_list exactly; otherwise every table lookup uses the first
        /// model's row.
        /// </summary>
        public string selected_crusher_model = "RAPTOR 250";
        /// <summary>
        /// Only CHOKED counts as choke fed in UpdateGradationData; any other text adds the 0.25
        /// feed-method factor.
        /// </summary>
        public string crusher_feeding_method = "CHOKED";
        /// <summary>
        /// Closed side setting in mm. It drives the gradation set choice, the fines cutoff, the
        /// clay lookup and the capacity interpolation.
        /// </summary>
        public double selected_closed_side_setting_mm = 6;
        public double design_speed_rpm = 285;
        public double standard_speed_rpm = 285;
        /// <summary>
        /// When false, UpdateFinesFactor forces feed_fines_percent to 0.
        /// </summary>
        public bool apply_fines_factor;
        /// <summary>
        /// Its Length text is parsed as mm by UpdateFinesFactor.
        /// </summary>
        public LengthAndUnit finesCutoff = new LengthAndUnit();
        //Liners
        public string liner_material = "SDM (STANDARD DUTY)";
        public string liner_selection = "FINE CHAMBER";
        public string crusher_chamber = "STANDARD HEAD";
        //End: Design Parameters Default
        #endregion  
        #region Constant Values: Calculations
        public string[] raptor_list = new string[] { "RAPTOR 250", "RAPTOR 350", "RAPTOR 450", "RAPTOR 500", "RAPTOR 650", "RAPTOR 900", "RAPTOR 1100", "RAPTOR 1300", "RAPTOR 2000" };
        /// <summary>
        /// Thirteen CSS values in ascending order, one per row of the three gradation tables;
        /// UpdateGradationData interpolates between the two rows around the selected CSS.
        /// </summary>
        public double[] grad_sets_available = new double[] { 6, 10, 13, 16, 19, 22, 25, 32, 38, 45, 51, 64, 76 };
        /// <summary>
        /// Twenty screen sizes in mm, largest first: one per column of the gradation tables and one
        /// per entry of product_gradation_data.
        /// </summary>
        public double[] grad_sizes = new double[] { 140, 125, 114, 100, 90, 75, 63, 50, 45, 38, 32, 25, 22, 19, 16, 13, 10, 6, 3, 2 };
        /// <summary>
        /// Product cumulative percent passing at each grad_sizes entry. UpdateGradationData writes
        /// it, and the power step reads it for P80.
        /// </summary>
        public double[] product_gradation_data = new double[20];
        /// <summary>
        /// Coarse-end curves in percent passing, per set and size. UpdateGradationData moves toward
        /// them when factor_sensitivity is positive; entries above 100 are capped at 100 when read.
        /// </summary>
        double[,] coarse_grad_data = new double[,]
        {
            { 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 99, 91, 70, 41, 29 },
            { 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 99.5, 96.5, 89, 73, 46, 27, 19 },
            { 103, 103, 103, 103, 103, 103, 103, 103, 103, 103, 103, 97.5, 94, 88, 80, 68, 53, 34, 19, 13 },
            { 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 99, 91, 85.5, 78, 68, 56, 42.5, 27.5, 15, 10.5 },
            { 100, 100, 100, 100, 100, 100, 100, 100, 100, 99, 94, 83, 76, 68, 58, 46, 35, 22, 12, 8.5 },
            { 100, 100, 100, 100, 100, 100, 100, 100, 99, 94, 86.5, 74, 67, 59, 49, 38, 29, 18, 10, 7 },
            { 103, 103, 103, 103, 103, 103, 103, 98.5, 95, 88, 79, 66, 59, 50, 40.5, 31.5, 23, 14, 8, 6 },
            { 100, 100, 100, 100, 100, 100, 97.5, 87.5, 82, 73, 63.5, 49, 42, 34.5, 27, 20.5, 15.5, 10.25, 6.5, 5 },
            { 101.25, 101.25, 101.25, 101.25, 101.25, 98, 92.5, 80, 74, 64, 54.5, 41, 35, 28.5, 22.5, 17, 12.5, 9, 6, 4.5 },
            { 100, 100, 100, 100, 98.875, 94.25, 87.25, 73.5, 67, 57, 47.75, 35, 29.5, 23.75, 18.75, 14.25,10.75, 8, 5.5, 4 },
            { 100, 100, 100, 98, 96, 90, 81, 66, 60, 50, 41, 29, 24, 19, 15, 11.5, 9, 7, 5, 3.5 },
            { 100, 97.5, 95, 91, 87, 78, 67.5, 53, 47, 38, 29, 18, 14, 11, 9, 7.5, 6.5, 5, 4, 2.5 },
            { 93.5, 90.5, 87, 81.5, 76, 65.5, 55.5, 42.5, 37, 28, 20, 11, 8.5, 7, 6, 5, 4.25, 3.5, 3, 1.5 }

        }; //master coarse gradation: master
        /// <summary>
        /// Baseline curves. They are used as they stand when factor_sensitivity is zero and are the
        /// start point for blending otherwise; they also supply the average P80 behind the feed
        /// reduction.
        /// </summary>
        public double[,] average_grad_data = new double[,]
        {
            {100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,97,79,47,34 },
            {100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,99.5,94.5,81,52,31,22 },
            {100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,99,96,90,79.5,63,40,23,15.5 },
            {103,103,103,103,103,103,103,103,103,103,103,97.5,94,88,80,68,53,34,19,13 },
            {100,100,100,100,100,100,100,100,100,100,99,91,85.5,78,68,56,42.5,27.5,15,10.5 },
            {100,100,100,100,100,100,100,100,100,99,94,83,76,68,58,46,35,22,12,8.5 },
            {100,100,100,100,100,100,100,100,99,94,86.5,74,67,59,49,38,29,18,10,7 },
            {100,100,100,100,100,100,100.25,94,90,82,73,58,50,42,34,25,18.5,11.5,7,5.5 },
            {100,100,100,100,100,100,97.5,87.5,82,73,63.5,49,42,34.5,27,20.5,15.5,10.25,6.5,5 },
            {101.25,101.25,101.25,101.25,101.25,98,92.5,80,74,64,54.5,41,35,28.5,22.5,17,12.5,9,6,4.5 },
            {100,100,100,100,98.875,94.25,87.25,73.5,67,57,47.75,35,29.5,23.75,18.75,14.25,10.75,8,5.5,4 },
            {100,100,98,95,91.5,84,74,59.5,53,44,35,23,18.5,14.5,11.5,9.5,7.75,6,4.5,3 },
            {97,94.25,91.5,87,82,71.5,61,47.5,42,33,24.5,14.5,11,9,7.5,6.25,5.35,4.25,3.5,2 },

        }; //master average gradation: master
        /// <summary>
        /// Fine-end curves, approached when factor_sensitivity is negative.
        /// </summary>
        double[,] fine_grad_data = new double[,]
        {
            { 100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,102,88,55,40 },
            { 100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,99,89,60,36,26 },
            { 100,100,100,100,100,100,100,100,100,100,100,100,100,99.5,96.5,89,73,46,27,19 },
            { 100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,100.5,99,96,90,79.5,63,40,23,15.5 },
            { 103,103,103,103,103,103,103,103,103,103,103,97.5,94,88,80,68,53,34,19,13 },
            { 100,100,100,100,100,100,100,100,100,100,99,91,85.5,78,68,56,42.5,27.5,15,10.5 },
            { 100,100,100,100,100,100,100,100,100,99,94,83,76,68,58,46,35,22,12,8.5 },
            { 103,103,103,103,103,103,103,98.5,95,88,79,66,59,50,40.5,31.5,23,14,8,6 },
            { 100,100,100,100,100,100,100.25,94,90,82,73,58,50,42,34,25,18.5,11.5,7,5.5 },
            { 100,100,100,100,100,100,96,86,80,71,61,47,40,33,26,19.5,15.5,10.25,6.5,5 },
            { 101.25,101.25,101.25,101.25,101.25,98,92.5,80,74,64,54.5,41,35,28.5,22.5,17,12.5,9,6,4.5 },
            { 100,100,100,98,96,90,81,66,60,50,41,29,24,19,15,11.5,9,7,5,3.5 },
            { 100,97.5,95,91,87,78,67.5,53,47,38,29,18,14,11,9,7.5,6.5,5,4,2.5 }

        }; //master fine gradation: master
        /// <summary>
        /// Standard rpm per model position: the first array serves SECONDARY and PEBBLE, the second
        /// all other applications.
        /// </summary>
        double[] typical_speeds_std = new double[]{ 280, 325, 295, 275, 280, 280, 270, 285, 285, 265 };
        double[] typical_speeds_sh = new double[]{ 400, 382, 317, 307, 305, 305, 330, 303, 303, 290 };
        /// <summary>
        /// Lower and upper rpm limits per model; the design speed is clamped into this range.
        /// </summary>
        double[] crusher_min_range_speeds = new double[]{ 280, 286, 265, 245, 243, 231, 245, 256, 256, 202 };
        double[] crusher_max_range_speeds = new double[]{ 400, 420, 340, 319, 341, 330, 320, 329, 329, 314 };
        /// <summary>
        /// Fines percent breakpoints with matching fractional capacity losses, used only below 30%
        /// fines, where UpdateCapacity switches to a flat 0.4.
        /// </summary>
        double[] base_fines_percent = new double[]{ 0, 10, 15, 20, 30.001 };
        double[] cap_fines_reduction = new double[]{ 0, 0.05, 0.15, 0.2, 0.4 };
        /// <summary>
        /// Clay lookup: for CSS 6, 25 and 38 mm there is one row each mapping clay percent 10, 5
        /// and 0 to a percent capacity loss.
        /// </summary>
        double[] base_clay_CSS = new double[]{ 6, 25, 38 };
        double[] base_percent_clay = new double[] { 10, 5, 0 };
        double[] base_clay_cap_6 = new double[]{ 35, 17.5, 0 };
        double[] base_clay_cap_25 = new double[]{ 22.5, 11.25, 0 };
        double[] base_clay_cap_38 = new double[]{ 10, 5, 0 };
        /// <summary>
        /// Work index breakpoints 15, 20 and 30 with their capacity loss in percent; below 15 the
        /// loss is zero.
        /// </summary>
        double[] base_wi = new double[]{ 15, 20, 30 };
        double[] wi_cap_reduction = new double[]{ 0, 2.5, 10 };
        public double[] grad_factor_weights = new double[] { 1, 0.25, 0.25, (-0.5) };
        /// <summary>
        /// CSS values in mm heading the thirteen columns of both capacity tables.
        /// </summary>
        double[] input_raptor_css = new double[] { 6, 10, 13, 16, 19, 22, 25, 32, 38, 45, 51, 64, 76 };
        /// <summary>
        /// Low-end capacity in t/h per model row and CSS column, with zeros at the small settings
        /// of some models. TERTIARY uses the mean of this and the max table; applications other
        /// than SECONDARY and TERTIARY use this table alone.
        /// </summary>
        double[,] raptor_cap_min = new double[,]
        {
            { 119.4444444, 125, 153, 176, 190, 198, 215, 228, 242, 265, 300.3333333, 376.8888889, 447.5555556 },
            { 110.4166667, 145, 175, 210, 235, 265, 285, 315, 360, 410, 464.6666667, 583.1111111, 692.4444444 },
            { 123.8562092, 188.2352941, 235.2941176, 282.3529412, 329.4117647, 370.5882353, 411.7647059, 470.5882353, 541.1764706, 623.5294118, 706.6666667, 886.7973856, 1053.071895 },
            { 0, 196.1538462, 242.3076923, 292.3076923, 334.6153846, 346.1538462, 376.9230769, 423.0769231, 492.3076923, 561.5384615, 636.4102564, 798.6324786, 948.3760684 },
            { 0, 230.7692308, 276.9230769, 319.2307692, 369.2307692, 388.4615385, 415.3846154, 457.6923077, 530.7692308, 611.5384615, 693.0769231, 869.7435897, 1032.820513 },
            { 0, 269.2307692, 346.1538462, 423.0769231, 461.5384615, 519.2307692, 592.3076923, 692.3076923, 807.6923077, 961.5384615, 1089.74359, 1367.521368, 1623.931624 },
            { 290, 390, 480.7692308, 530.7692308, 592.3076923, 723.0769231, 846.1538462, 965.3846154, 1038.461538, 1184.615385, 1342.564103, 1684.786325, 2000.683761 },
            { 400, 535, 615.3846154, 669.2307692, 730.7692308, 923.0769231, 996.1538462, 1096.153846, 1307.692308, 1519.230769, 1721.794872, 2160.683761, 2565.811966 },
            { 0, 0, 769.2307692, 834.6153846, 915.3846154, 1153.846154, 1246.153846, 1346.153846, 1392.307692, 1538.461538, 1743.589744, 2188.034188, 2598.290598 },            
            { 0, 0, 923.0769231, 961.5384615, 1038.461538, 1307.692308, 1461.538462, 1538.461538, 1615.384615, 1923.076923, 2179.487179, 2735.042735, 3247.863248 }
        }; //master capacity min: max
        /// <summary>
        /// High-end capacity in t/h, same layout as the min table; SECONDARY uses it directly.
        /// </summary>
        double[,] raptor_cap_max = new double[,]
        {
            { 145.1666667, 160, 188, 210, 225, 240, 265, 286, 298, 327, 370.6, 465.0666667, 552.2666667 },
            { 148.8888889, 190, 230, 270, 310, 340, 370, 410, 450, 525, 595, 746.6666667, 886.6666667 },
            { 179.0849673, 247.0588235, 305.8823529, 364.7058824, 423.5294118, 470.5882353, 517.6470588, 588.2352941, 658.8235294, 752.9411765, 853.3333333, 1070.849673, 1271.633987 },
            { 0, 255, 315, 380, 435, 450, 490, 550, 640, 730, 827.3333333, 1038.222222, 1232.888889 },
            { 0, 300, 360, 415, 480, 505, 540, 595, 690, 795, 901, 1130.666667, 1342.666667 },
            { 0, 350, 450, 550, 600, 675, 770, 900, 1050, 1250, 1416.666667, 1777.777778, 2111.111111 },
            { 400, 540, 625, 690, 770, 940, 1100, 1255, 1350, 1540, 1745.333333, 2190.222222, 2600.888889 },
            { 550, 700, 800, 870, 950, 1200, 1295, 1425, 1700, 1975, 2238.333333, 2808.888889, 3335.555556 },
            { 0, 0, 1000, 1085, 1190, 1500, 1620, 1750, 1810, 2000, 2266.666667, 2844.444444, 3377.777778 },
            { 0, 0, 1200, 1250, 1350, 1700, 1900, 2000, 2100, 2500, 2833.333333, 3555.555556, 4222.222222 }
        }; //master capacity max: max
        double[] crusher_model_power = new double[] { 250, 350, 400, 500, 650, 900, 1000, 1100, 1300, 2500 };
        #endregion

        #region Constructors 
        public JALTELINCalculateCone()
        {
        }
        /// <summary>
        /// Stores the references as given. GetDataFromClass, the stream lookup and
        /// GetDesignCapacity read or write through them later.
        /// </summary>
        public JALTELINCalculateCone(JALTELINCrusherConeImage1 _cone, JALTELINCrusherDesignParameters _designParameters, JALTELINCrusherFeedParameters _feedParameters)
        {
            cone = _cone;
            designParameters = _designParameters;
            feedParameters = _feedParameters;
        }
        #endregion

        #region Calculate
        /// <summary>
        /// Builds a fresh parameters object from the current fields without running any
        /// calculation, so run UpdateAllCalculations first if the results must be current.
        /// </summary>
        public JALTELINCrusherParameters SaveDataToParameters()
        {
            JALTELINCrusherParameters loadJALTELINCrusherSettings = new JALTELINCrusherParameters();

            loadJALTELINCrusherSettings.DesignParameters.UseSimulationForDesign = use_simulation_for_design;
            loadJALTELINCrusherSettings.DesignParameters.NumberOfCrushers = number_of_crushers;
            loadJALTELINCrusherSettings.DesignParameters.CrusherAvailability = availability;
            loadJALTELINCrusherSettings.DesignParameters.CrusherRunTime = run_time_hrs;
            loadJALTELINCrusherSettings.FeedParameters.SimulationFeedRate = nominal_dry_feed_rate;
            loadJALTELINCrusherSettings.DesignParameters.DesignCapacity = design_capacity_mtph;
            loadJALTELINCrusherSettings.DesignParameters.CrusherEccentricSpeed = crusher_eccentric_speed;
            loadJALTELINCrusherSettings.DesignParameters.CrusherEccentricSpeedPercent = crusher_eccentric_speed_percent;
            loadJALTELINCrusherSettings.DesignParameters.CrusherDesignSpeedRPM = design_speed_rpm;
            loadJALTELINCrusherSettings.DesignParameters.CrusherFeedFactor = crusher_feed_factor;
            loadJALTELINCrusherSettings.DesignParameters.CrusherApplication = crusher_application;
            loadJALTELINCrusherSettings.DesignParameters.CrusherModel = selected_crusher_model;
            loadJALTELINCrusherSettings.DesignParameters.CrusherFeedingMethod = crusher_feeding_method;
            loadJALTELINCrusherSettings.DesignParameters.CrusherClosedSideSetting = selected_closed_side_setting_mm;
            loadJALTELINCrusherSettings.DesignParameters.LinerMaterial = liner_material;
            loadJALTELINCrusherSettings.DesignParameters.LinerSelection = liner_selection;
            loadJALTELINCrusherSettings.DesignParameters.CrusherChamber = crusher_chamber;
            loadJALTELINCrusherSettings.DesignParameters.CrusherAveragePowerkW = average_power_kW;
            loadJALTELINCrusherSettings.DesignParameters.CrusherPeakPowerkW = peak_power_kW;
            loadJALTELINCrusherSettings.DesignParameters.CrusherRatedPowerkW = crusher_rated_power;
            loadJALTELINCrusherSettings.DesignParameters.ReductionRatio = final_reduction_ratio;
            loadJALTELINCrusherSettings.DesignParameters.MaxCapacity = final_max_crusher_production;
            loadJALTELINCrusherSettings.DesignParameters.ProductP80 = final_product_p80_mm;
            loadJALTELINCrusherSettings.FeedParameters.FeedMaterialType = feed_material_type;
            loadJALTELINCrusherSettings.FeedParameters.FeedF100 = feed_size_F100_mm;
            loadJALTELINCrusherSettings.FeedParameters.FeedF80 = feed_size_F80_mm;
            loadJALTELINCrusherSettings.FeedParameters.FeedFinesPercent = feed_fines_percent;
            loadJALTELINCrusherSettings.DesignParameters.ApplyFinesFactor = apply_fines_factor;

            loadJALTELINCrusherSettings.DesignParameters.FinesCutOff = (LengthAndUnit)finesCutoff.Clone();
            loadJALTELINCrusherSettings.FeedParameters.FeedMoisture = feed_moisture;
            loadJALTELINCrusherSettings.FeedParameters.FeedClayPercent = feed_clay_percent;
            loadJALTELINCrusherSettings.FeedParameters.FeedSpecificGravity = feed_specific_gravity;
            loadJALTELINCrusherSettings.FeedParameters.FeedBulkDensity = feed_bulk_density_tpm3;
            loadJALTELINCrusherSettings.FeedParameters.FeedWorkIndexCrusher = feed_crusher_bond;
            loadJALTELINCrusherSettings.FeedParameters.FeedAbrasionIndex = feed_abrasion_index;
            loadJALTELINCrusherSettings.FeedParameters.FeedUCStrength = feed_ucs;
            // Both lists are cleared before filling, so the class count written afterwards matches
            // the entries added.
            loadJALTELINCrusherSettings.DesignParameters.GradationData.PsdXSizes.Clear();
            loadJALTELINCrusherSettings.DesignParameters.GradationData.PsdXValues.Clear();
            loadJALTELINCrusherSettings.DesignParameters.GradationData.PsdXClasses = 0;
            loadJALTELINCrusherSettings.DesignParameters.FeedPSDData.PsdXSizes.Clear();
            loadJALTELINCrusherSettings.DesignParameters.FeedPSDData.PsdXValues.Clear();
            loadJALTELINCrusherSettings.DesignParameters.FeedPSDData.PsdXClasses = 0;
            int index = 0;

            // grad_sizes is largest first, so walking it backwards writes sizes in ascending order
            // with each passing value kept beside its size; the first entry written is 2 mm.
            for (int i = 0; i < grad_sizes.Length; i++)
            {
                index = grad_sizes.Length - i - 1;
                loadJALTELINCrusherSettings.DesignParameters.GradationData.PsdXSizes.Add(grad_sizes[index]);
                loadJALTELINCrusherSettings.DesignParameters.GradationData.PsdXValues.Add(product_gradation_data[index]);
            }

            loadJALTELINCrusherSettings.DesignParameters.GradationData.PsdXClasses = grad_sizes.Length;

            // Feed classes are reversed the same way, relative to the order in which they were
            // read from the stream.
            for (int i = 0; i < feed_sizes.Length; i++)
            {
                index = feed_sizes.Length - i - 1;
                loadJALTELINCrusherSettings.DesignParameters.FeedPSDData.PsdXSizes.Add(feed_sizes[index]);
                loadJALTELINCrusherSettings.DesignParameters.FeedPSDData.PsdXValues.Add(feed_cdf[index]);
            }
            loadJALTELINCrusherSettings.DesignParameters.FeedPSDData.PsdXClasses = feed_sizes.Length;

            return loadJALTELINCrusherSettings;
        }
        /// <summary>
        /// Stream values go in first, and GetDataFromClass then overwrites every overlapping field.
        /// After loading, only the feed rate, design capacity and feed size curve still come from
        /// the stream.
        /// </summary>
        public void LoadData()
        {
            loaded_feed_stream_status = GetInputStreamData();            

            GetDataFromClass();            
        }
        /// <summary>
        /// Reads every setting from designParameters, feedParameters and cone, so all three must be
        /// non-null. No result field is touched.
        /// </summary>
        public void GetDataFromClass()
        {
            #region Design Parameters
            use_simulation_for_design = designParameters.UseSimulationForDesign;
            number_of_crushers = designParameters.NumberOfCrushers;
            design_factor = cone.DesignFactor;
            availability = designParameters.CrusherAvailability;
            run_time_hrs = designParameters.CrusherRunTime;

            use_simulation_for_design = designParameters.UseSimulationForDesign;
            number_of_crushers = designParameters.NumberOfCrushers;
            design_factor = cone.DesignFactor;
            availability = designParameters.CrusherAvailability;
            run_time_hrs = designParameters.CrusherRunTime;
            feed_material_type = feedParameters.FeedMaterialType;
            feed_size_F100_mm = feedParameters.FeedF100;
            feed_size_F80_mm = feedParameters.FeedF80;
            feed_fines_percent = feedParameters.FeedFinesPercent;
            apply_fines_factor = designParameters.ApplyFinesFactor;

            finesCutoff = (LengthAndUnit)designParameters.FinesCutOff.Clone();
            feed_moisture = feedParameters.FeedMoisture;
            feed_clay_percent = feedParameters.FeedClayPercent;
            feed_specific_gravity = feedParameters.FeedSpecificGravity;
            feed_bulk_density_tpm3 = feedParameters.FeedBulkDensity;
            feed_crusher_bond = feedParameters.FeedWorkIndexCrusher;
            feed_abrasion_index = feedParameters.FeedAbrasionIndex;
            feed_ucs = feedParameters.FeedUCStrength;
            crusher_eccentric_speed = designParameters.CrusherEccentricSpeed;
            crusher_eccentric_speed_percent = designParameters.CrusherEccentricSpeedPercent;
            crusher_feed_factor = designParameters.CrusherFeedFactor;
            crusher_application = designParameters.CrusherApplication;
            selected_crusher_model = designParameters.CrusherModel;
            crusher_feeding_method = designParameters.CrusherFeedingMethod;
            selected_closed_side_setting_mm = designParameters.CrusherClosedSideSetting;
            liner_selection = designParameters.LinerSelection;
            liner_material = designParameters.LinerMaterial;
            crusher_chamber = designParameters.CrusherChamber;
            #endregion   
        }
        /// <summary>
        /// Only the first upstream stream is used, and only if its overall size distribution has
        /// classes. Otherwise a modal warning is shown, 0 is returned and every field keeps its
        /// value.
        /// </summary>
        private int GetInputStreamData()
        {
            int status = 0;
            SimpleElementCollection upStreams = helper.GetInputStreamsToUnit(cone);
            if (upStreams.Count > 0 && ((ProcessStream)upStreams[0]).MBStream.PSDOverall.PsdXSizes.Count > 0)
            {
                status = 1;
                ps_crusher_input = ((ProcessStream)upStreams[0]);
                this.nominal_dry_feed_rate = ps_crusher_input.MBStream.StreamTotalMassSolid;
                // Provisional per-crusher rate that multiplies by design_factor. In
                // UpdateAllCalculations, CalculateCapacity replaces it straight away with a value
                // that divides by it.
                this.design_capacity_mtph = this.nominal_dry_feed_rate * this.design_factor / this.number_of_crushers;

                this.feed_material_type = ps_crusher_input.MBStream.MaterialProperties.MaterialType.ToString();
                this.feed_moisture = ps_crusher_input.MBStream.Moisture;
                // A property text that fails to parse leaves the field at 0, since TryParse writes
                // 0 on failure.
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.ClayPercent.Percentage, out this.feed_clay_percent);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.BulkDensity.Density, out this.feed_bulk_density_tpm3);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex, out this.feed_crusher_bond);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.AbrasionIndex.AbrasionIndex, out this.feed_abrasion_index);
                double.TryParse(ps_crusher_input.MBStream.MaterialProperties.UniaxialCompressiveStrength.Pressure, out this.feed_ucs);
                this.feed_specific_gravity = ps_crusher_input.MBStream.DensitySolid;

                Distribution psd = ps_crusher_input.MBStream.PSDOverall;
                // Arrays are reallocated only when the class count changes; otherwise they are
                // overwritten in place.
                if (this.feed_sizes.Length != psd.PsdXClasses)
                {
                    this.feed_sizes = new double[psd.PsdXClasses];
                    this.feed_cdf = new double[psd.PsdXClasses];
                }

                // Sizes are copied in stream order, and passing fractions are scaled to percent,
                // so 0.8 becomes 80.
                for (int i = 0; i < psd.PsdXClasses; i++)
                {
                    this.feed_sizes[i] = (double)psd.PsdXSizes[i];
                    this.feed_cdf[i] = (double)psd.PsdXValues[i] * 100;
                }

                // F100 and F80 are the sizes where the cumulative curve reaches 100% and 80%
                // passing, read with passing as the x values.
                this.feed_size_F100_mm = helper.LinearInterpolation(100, this.feed_cdf, this.feed_sizes, "linear");
                this.feed_size_F80_mm = helper.LinearInterpolation(80, this.feed_cdf, this.feed_sizes, "linear");
            }
            else
            {
                MessageBox.Show("You must connect the streams and configure streams before configuring process unit!", "Critical Warning", MessageBoxButtons.OK);
            }
            return status;
        }
        /// <summary>
        /// Refreshes from the stream and returns its solids rate; when no stream was ever found,
        /// the stored nominal_dry_feed_rate comes back unchanged. The lookup can show the warning
        /// dialog.
        /// </summary>
        public double GetNominalCapacity()
        {
            this.GetInputStreamData();
            if (this.ps_crusher_input == null) { return this.nominal_dry_feed_rate; }
            return this.nominal_dry_feed_rate = this.ps_crusher_input.MBStream.StreamTotalMassSolid;
        }
        /// <summary>
        /// Also writes the result into designParameters, so that object must be set.
        /// </summary>
        public double GetDesignCapacity()
        {
            this.GetInputStreamData();
            this.CalculateCapacity();
            this.designParameters.DesignCapacity = this.design_capacity_mtph;
            return design_capacity_mtph;
        }
        /// <summary>
        /// Example: availability 90 and 20 h/day give design_factor 0.9 × 20/24 = 0.75. 300 t/h
        /// over 2 crushers then gives 300 / 0.75 / 2 = 200 t/h each, 4800 t/d and 1,752,000 t/a.
        /// Zero availability, run time or crusher count makes the division infinite.
        /// </summary>
        public void CalculateCapacity()
        {
            this.design_factor = this.availability / 100 * this.run_time_hrs / 24;
            this.design_capacity_mtph = this.nominal_dry_feed_rate / this.design_factor / this.number_of_crushers;

            this.design_capacity_mtpd = this.design_capacity_mtph * 24;
            this.design_capacity_mtpa = this.design_capacity_mtpd * 365;
        }
        /// <summary>
        /// Fines come before gradation, which uses them. Speed comes before gradation and capacity,
        /// which read speed_percent_of_design. Gradation comes before power, which reads P80, and
        /// power before capacity, which reads the reduction ratio. Peak power divides by
        /// final_max_crusher_production as the previous UpdateCapacity call left it.
        /// </summary>
        public void UpdateAllCalculations()
        {
            this.GetInputStreamData();            
            this.CalculateCapacity();
            this.UpdateFinesFactor();
            this.UpdateSpeedCalculations();
            this.UpdateGradationData();
            this.UpdateLinerCalculations();
            this.UpatePowerCalculations();
            this.UpdateCapacity();
        }
        /// <summary>
        /// The fines cutoff is the smaller of the CSS and the parsed cutoff length; the feed curve
        /// is read at that size and the result clamped to 0–100. A length that fails to parse gives
        /// 0, which becomes the cutoff whenever the CSS is positive.
        /// </summary>
        private void UpdateFinesFactor()
        {
            if (this.apply_fines_factor)
            {
                double fines_cutoff = this.selected_closed_side_setting_mm;
                double fineness_cutoff_mm=0;
                double.TryParse(this.finesCutoff.Length, out fineness_cutoff_mm);
                if (fineness_cutoff_mm < this.selected_closed_side_setting_mm)
                {
                    fines_cutoff = fineness_cutoff_mm;
                }
                this.feed_fines_percent = helper.LinearInterpolation(fines_cutoff, this.feed_sizes, this.feed_cdf, "linear");
            }
            else
            {
                this.feed_fines_percent = 0;
            }
            if (this.feed_fines_percent < 0)
            {
                this.feed_fines_percent = 0;
            }

            if (this.feed_fines_percent > 100)
            {
                this.feed_fines_percent = 100;
            }
        }
        /// <summary>
        /// Builds the product curve in stages. It brackets the CSS between two tabulated sets and
        /// scores how far work index, speed, reduction and feed method push the product coarser or
        /// finer. Each bracket row is blended from the average table toward the coarse or fine
        /// table by that score, the two rows are interpolated by CSS, and a fines increment is
        /// added below the CSS.
        /// </summary>
        private void UpdateGradationData()
        {
            int is_coarse_grad_sizes = 1;

            // SECONDARY and PEBBLE use the coarse reduction breakpoints and plain speed scaling;
            // every other application uses the standard breakpoints and a 1.15 speed multiplier.
            if (this.crusher_application == "SECONDARY" || this.crusher_application == "PEBBLE") { is_coarse_grad_sizes = 1; }
            else { is_coarse_grad_sizes = 2; }

            // These start values stand when no set lies above the CSS (upper stays 76 at the last
            // index) or none lies below it.
            double upper_closeset_set = 76;
            double lower_closest_set = Math.Min(this.selected_closed_side_setting_mm, this.grad_sets_available[0]);


            int grad_set_lower_index=0;
            int grad_set_upper_index = this.grad_sets_available.Length - 1;

            //for loop let me find the closest grad set to the CSS. at the end, grad_set_lower has the smallest css closest to the set, and grad_set_upper has biggest css closest to the css.
            for (int i = 0; i < this.grad_sets_available.Count(); i++) 
            {
                // Sets are ascending, so the last smaller set becomes lower and the first larger
                // one becomes upper. CSS 16 gives lower 13 (index 2) and upper 19 (index 4); a CSS
                // equal to a set is bracketed by its neighbours, and CSS 6 gives lower 6, upper
                // 10.
                if (this.grad_sets_available[i] < this.selected_closed_side_setting_mm) { lower_closest_set = this.grad_sets_available[i]; grad_set_lower_index = i; }
                if (this.grad_sets_available[i] > this.selected_closed_side_setting_mm && this.grad_sets_available[i]<upper_closeset_set) { upper_closeset_set = this.grad_sets_available[i]; grad_set_upper_index = i; }
            }

            // 0 selects the lower row and 1 the upper: CSS 16 gives (16 − 13) / 6 = 0.5, CSS 6
            // gives 0, and CSS 76 gives (76 − 64) / 12 = 1.
            double slope = (this.selected_closed_side_setting_mm - lower_closest_set) / (upper_closeset_set - lower_closest_set);
            double average_p80_grad_lower = helper.LinearInterpolation(80, helper.GetRow(this.average_grad_data, grad_set_lower_index), this.grad_sizes, "linear");
            double average_p80_grad_upper = helper.LinearInterpolation(80, helper.GetRow(this.average_grad_data, grad_set_upper_index), this.grad_sizes, "linear");
            double average_p80_grad_avg = (average_p80_grad_lower + average_p80_grad_upper) / 2;
            // Feed F80 over the mean P80 of the two bracket rows of the average table; F80 100 mm
            // and a mean P80 of 20 mm give 5.
            double feed_reduction = this.feed_size_F80_mm / average_p80_grad_avg;

            double[] wi_grad_values = new double[] { 30, 15, 5, 0 };

            double wi_base_index_1 = 0;
            double wi_base_index_2 = 0;
            double wi_factor = 0;
            int wi_input_range = 0;

            // Picks the breakpoint pair around the work index: 20 falls between 30 and 15 (range
            // 0), and 10 between 15 and 5 (range 1).
            if (this.feed_crusher_bond >= wi_grad_values[0]) { wi_input_range = 0; }
            else
            {
                for (int i = 0; i < wi_grad_values.Count(); i++)
                {
                    if (this.feed_crusher_bond >= wi_grad_values[i])
                    {
                        wi_input_range = i - 1;
                        i = wi_grad_values.Count();
                    }
                }
            }

            wi_base_index_2 = wi_grad_values[wi_input_range];
            wi_base_index_1 = wi_grad_values[wi_input_range + 1];

            //WORK INDEX
            if (this.feed_crusher_bond >= wi_grad_values[0]) { wi_factor = 1; } //if wi is equal or above 30
            else if (this.feed_crusher_bond <= wi_grad_values[2]) { wi_factor = -1; } //if wi is 5 or less
            else if (this.feed_crusher_bond == wi_grad_values[1]) { wi_factor = 0; } //if wi is exactly 15
            else if (this.feed_crusher_bond < wi_grad_values[1]) //if wi is less than 15 and greater than 5, subtract
            {
                // Maps 5..15 onto -1..0, so work index 10 gives |5 − 10| / (15 − 5) − 1 = -0.5.
                // The else branch maps 15..30 onto 0..1, so 20 gives 5 / 15 ≈ 0.33.
                wi_factor = (Math.Abs(wi_base_index_1 - this.feed_crusher_bond) / (wi_base_index_2 - wi_base_index_1)) - 1;

            }
            else { wi_factor = (this.feed_crusher_bond - wi_base_index_1) / (wi_base_index_2 - wi_base_index_1); }

            //SPEED
            double speed_factor = 0;
            // Running above standard speed lowers the score: 5% over gives -0.5, or -0.575 outside
            // the coarse applications.
            if (is_coarse_grad_sizes == 1) { speed_factor = -1 * (this.speed_percent_of_design / 10); }
            else { speed_factor = -1 * (this.speed_percent_of_design / 10) * 1.15; }

            //REDUCTION
            double[] reduction_grad_values = new double[] { 6, 4.25, 2.5, 0 };
            // The first set serves SECONDARY and PEBBLE; this standard set serves all other
            // applications.
            double[] reduction_grad_values_standard = new double[] { 6, 3.5, 1, 0 };
            double[] reduction_grad_values_selected = new double[4];
            double red_factor = 0;
            double red_base_index_1 = 0;
            double red_base_index_2 = 0;
            int red_input_range = 0;

            if (is_coarse_grad_sizes == 1)
            {
                for (int i = 0; i < reduction_grad_values.Count(); i++)
                { reduction_grad_values_selected[i] = reduction_grad_values[i]; }
            }
            else
            {
                for (int i = 0; i < reduction_grad_values_standard.Count(); i++)
                { reduction_grad_values_selected[i] = reduction_grad_values_standard[i]; }
            }

            // Finds the breakpoint pair around feed_reduction and uses the top pair at or above 6.
            // In the coarse set, reduction 5 first meets 4.25 at index 1, so range 0 pairs 6 with
            // 4.25.
            red_input_range = -1;
            for (int i = 0; i < reduction_grad_values_selected.Count(); i++)
            {
                if (feed_reduction >= reduction_grad_values_selected[i])
                {
                    if (i > 0) { red_input_range = i - 1; } else { red_input_range = i; }
                    i = reduction_grad_values_selected.Count();
                }
            }

            red_base_index_2 = reduction_grad_values_selected[red_input_range];
            red_base_index_1 = reduction_grad_values_selected[red_input_range + 1];
            // Same piecewise mapping as the work index: the middle breakpoint maps to 0, the third
            // and below to -1, and values between are linear. The non-coarse branch gives 0.5 at
            // or above 6 instead of 1. In the coarse set, 5 gives (5 − 4.25) / 1.75 ≈ 0.43 and 3
            // gives 0.5 / 1.75 − 1 ≈ -0.71.
            if (is_coarse_grad_sizes == 2)
            {
                if (feed_reduction >= reduction_grad_values_selected[0]) { red_factor = 0.5; }
                else if (feed_reduction <= reduction_grad_values_selected[2]) { red_factor = -1; }
                else if (feed_reduction == reduction_grad_values_selected[1]) { red_factor = 0; }
                else if (feed_reduction < reduction_grad_values_selected[1])
                {
                    red_factor = (Math.Abs(red_base_index_1 - feed_reduction) / (red_base_index_2 - red_base_index_1)) - 1;
                }
                else { red_factor = (feed_reduction - red_base_index_1) / (red_base_index_2 - red_base_index_1); }
            }
            else
            {
                if (feed_reduction >= reduction_grad_values_selected[0]) { red_factor = 1; }
                else if (feed_reduction <= reduction_grad_values_selected[2]) { red_factor = -1; }
                else if (feed_reduction == reduction_grad_values_selected[1]) { red_factor = 0; }
                else if (feed_reduction < reduction_grad_values_selected[1])
                {
                    red_factor = (Math.Abs(red_base_index_1 - feed_reduction) / (red_base_index_2 - red_base_index_1)) - 1;
                }
                else { red_factor = (feed_reduction - red_base_index_1) / (red_base_index_2 - red_base_index_1); }
            }
            // Negated, so a high reduction ratio now scores negative and a low one positive.
            red_factor = -1 * red_factor;

            //PRODUCT
            double product_factor = 0;
            // Every branch yields zero or less. Coarse applications keep only negative scores; the
            // others scale the magnitude by 2.5 and make it negative, so -0.4 and 0.4 both become
            // -1.0.
            if (is_coarse_grad_sizes == 1 && red_factor > 0) { product_factor = 0; }
            else if (is_coarse_grad_sizes == 1 && red_factor < 0) { product_factor = red_factor; }
            else if (is_coarse_grad_sizes != 1 && red_factor < 0) { product_factor = red_factor * 2.5; }
            else { product_factor = -red_factor * 2.5; }

            //FEED METHOD
            double feed_method_factor = 0;
            if (this.crusher_feeding_method == "CHOKED") { feed_method_factor = 0; } //if this.crusher_feeding_method is "CHOKED", zero is al that is added to the factors
            else { feed_method_factor = 0.25; } // else the factor is a fixed 0.25.

            // Example: work index 10 (-0.5), 5% over speed in a coarse application (-0.5 × 0.25),
            // product 0 and choked feed give -0.625, which pulls the curve toward the fine table.
            double[] weight_factors_causing_method_sensitivity = new double[] { 1, 0.25, 0.25, -0.5 }; //corresponds to h(0), h(1), h(2), h(3)
            double factor_sensitivity = 0;
            factor_sensitivity = wi_factor * weight_factors_causing_method_sensitivity[0];
            factor_sensitivity += speed_factor * weight_factors_causing_method_sensitivity[1];
            factor_sensitivity += product_factor * weight_factors_causing_method_sensitivity[2];
            factor_sensitivity += feed_method_factor * weight_factors_causing_method_sensitivity[3];

            List<double> factor_averages = new List<double>();
            List<double> factor_percentages = new List<double>();
            List<double> post_gradation_with_fines_set = new List<double>();

            double avg_value_left = 0;
            double avg_value_right = 0;
            double factor_value_left = 0;
            double factor_value_right = 0;
            double factor_total_value_left=0;
            double factor_total_value_right=0;
            // These defaults remain for a CSS of 2 mm or less, where no size is smaller than the
            // CSS.
            double fines_cutoff_reference = 140;
            int fines_index=0;

            for (int i = 0; i < this.grad_sizes.Count(); i++)
            {
                // Takes the smallest grad size not below the CSS. For CSS 16, the first smaller
                // size is 13 at index 15, so the reference is 16 at index 14.
                if (this.selected_closed_side_setting_mm > this.grad_sizes[i])
                {
                    fines_cutoff_reference = this.grad_sizes[i-1];
                    fines_index = i - 1;
                    i = grad_sizes.Count();
                }
            }

            // Both lists grow by one per column, so index i always names the entry just added.
            factor_percentages.Clear();
            factor_averages.Clear();
            for (int i = 0; i < this.grad_sizes.Count(); i++)
            {
                // Left values come from the upper bracket row and right values from the lower,
                // each capped at 100.
                avg_value_left = Math.Min(this.average_grad_data[grad_set_upper_index, i], 100);
                avg_value_right = Math.Min(this.average_grad_data[grad_set_lower_index, i], 100);
                factor_value_left = Math.Min(this.coarse_grad_data[grad_set_upper_index, i], 100);
                factor_value_right = Math.Min(this.coarse_grad_data[grad_set_lower_index, i], 100);
                factor_total_value_left = Math.Min(this.fine_grad_data[grad_set_upper_index, i], 100);
                factor_total_value_right = Math.Min(this.fine_grad_data[grad_set_lower_index, i], 100);
                // A positive score moves each average value toward the coarse table by that
                // fraction. A negative score moves it toward the fine table by its magnitude,
                // because subtracting (fine − avg) × s with s < 0 adds. The rows are then blended
                // by slope: 60 and 80 at slope 0.5 give 70.
                if (factor_sensitivity > 0) 
                {
                    factor_percentages.Add(avg_value_right+(factor_value_right-avg_value_right)*factor_sensitivity); 
                    factor_averages.Add(avg_value_left + (factor_value_left - avg_value_left) * factor_sensitivity);
                    this.product_gradation_data[i] = factor_percentages[i] + (factor_averages[i] - factor_percentages[i]) * slope;
                }
                else if (factor_sensitivity < 0) 
                {
                    factor_percentages.Add(avg_value_right - (factor_total_value_right - avg_value_right) * factor_sensitivity); 
                    factor_averages.Add(avg_value_left - (factor_total_value_left - avg_value_left) * factor_sensitivity);
                    this.product_gradation_data[i] = factor_percentages[i] + (factor_averages[i] - factor_percentages[i]) * slope;
                }
                else 
                {
                    factor_percentages.Add(avg_value_right);
                    factor_averages.Add(avg_value_left);
                    this.product_gradation_data[i] = factor_percentages[i] + (factor_averages[i] - factor_percentages[i]) * slope;
                }
            }

            post_gradation_with_fines_set.Clear();
            // For each size at or below the reference, the drop in the adjusted lower-row curve
            // from the previous size is taken as a share of its passing at the reference size,
            // then scaled by feed fines percent × 1.5. Larger sizes and the first entry get 0.
            for (int i = 0; i < this.grad_sizes.Count(); i++)
            {
                if (i == 0) { post_gradation_with_fines_set.Add(0); }
                else if (i > 0)
                {
                    if (this.grad_sizes[i] <= fines_cutoff_reference) { post_gradation_with_fines_set.Add((factor_percentages[i - 1] - factor_percentages[i]) / factor_percentages[fines_index] * this.feed_fines_percent * 1.5); }
                    else { post_gradation_with_fines_set.Add(0); };
                }
                else { post_gradation_with_fines_set.Add(0); };
            }
            // The smallest size repeats the increment of the size above it.
            post_gradation_with_fines_set[this.grad_sizes.Count() - 1] = post_gradation_with_fines_set[this.grad_sizes.Count() - 2];

            for (int i = 0; i < this.grad_sizes.Count(); i++)
            {
                // At the reference size its own increment is replaced by half of the next smaller
                // size's increment; every other size gets its own.
                if (i == fines_index)
                { this.product_gradation_data[i] = this.product_gradation_data[i] + post_gradation_with_fines_set[i + 1] / 2; }
                else
                { this.product_gradation_data[i] = this.product_gradation_data[i] + post_gradation_with_fines_set[i]; }               
            }
        }        
        /// <summary>
        /// Example: RAPTOR 250, SECONDARY, eccentric speed 110. Standard is 280 rpm and 280 × 1.10
        /// = 308, inside 280–400, so speed_percent_of_design = 100 × 28 / 308 ≈ 9.1. Eccentric
        /// speed 99 gives 277.2, which is clamped up to 280 and gives 0%.
        /// </summary>
        private void UpdateSpeedCalculations()
        {
            this.crusher_eccentric_speed_percent = this.crusher_eccentric_speed - 100;
            int selected_raptor = 0;
            // An unmatched model name leaves index 0, the first model's row.
            for (int i = 0; i < this.raptor_list.Count(); i++)
            {
                if (this.raptor_list[i] == this.selected_crusher_model)
                {
                    selected_raptor = i;
                }
            }
            if (this.crusher_application == "SECONDARY" || this.crusher_application == "PEBBLE")
            {
                this.standard_speed_rpm = this.typical_speeds_std[selected_raptor];
            }
            else
            {
                this.standard_speed_rpm = this.typical_speeds_sh[selected_raptor];
            }            
            double speed_upper_min = 0; double speed_lower_min = 0; double temp_standard_double = 0;
            speed_upper_min = this.crusher_max_range_speeds[selected_raptor];
            speed_lower_min = this.crusher_min_range_speeds[selected_raptor];
            temp_standard_double = (this.crusher_eccentric_speed - 100) / 100;
            if (this.standard_speed_rpm + temp_standard_double * this.standard_speed_rpm > speed_upper_min) { this.design_speed_rpm = speed_upper_min; }
            else if (this.standard_speed_rpm + temp_standard_double * this.standard_speed_rpm < speed_lower_min) { this.design_speed_rpm = speed_lower_min; }
            else { this.design_speed_rpm = this.standard_speed_rpm + temp_standard_double * this.standard_speed_rpm; }

            // The difference is taken relative to the design speed, not the standard speed.
            this.speed_percent_of_design = 100 * (this.design_speed_rpm - this.standard_speed_rpm) / this.design_speed_rpm;
        }
        private void UpdateLinerCalculations()
        {

        }
        /// <summary>
        /// Combines the capacity factors into one multiplier and applies it, with the bulk density
        /// ratio, to the model's capacity row. The result is interpolated at the CSS into
        /// final_max_crusher_production.
        /// </summary>
        private void UpdateCapacity()
        {
            double den_capacity_factor_bulk = 0;
            double den_capacity_factor_sg = 0;
            // Each density factor is 0 at the reference values (bulk 1.6 t/m³, SG 2.6) and
            // negative below them, and a non-positive input gets 10 so the other factor wins the
            // minimum. Bulk 1.8 and SG 2.1 give 0.111 and -0.238, so -0.238 is kept and
            // input_bulk_density = 0.762 × 1.6 ≈ 1.22.
            if (this.feed_bulk_density_tpm3 > 0)
            {
                den_capacity_factor_bulk = 1 - 1.6 / this.feed_bulk_density_tpm3;
            }
            else
            {
                den_capacity_factor_bulk = 10;
            }
            if (this.feed_specific_gravity > 0)
            {
                den_capacity_factor_sg = 1 - 2.6 / this.feed_specific_gravity;
            }
            else
            {
                den_capacity_factor_sg = 10;
            }
            this.density_capacity_factor = Math.Min(den_capacity_factor_bulk, den_capacity_factor_sg);

            this.input_bulk_density = (1 + density_capacity_factor) * 1.6;

            // Example: 9.1% over standard speed gives -0.061.
            this.speed_capacity_factor = -1 * (this.speed_percent_of_design / 100) * (2.0 / 3);

            // Below 30% fines the loss is read from the fines table and negated; from 30% up it is
            // a flat 0.4.
            if (this.feed_fines_percent < 30)
            {
                this.fines_capacity_factor = -1 * helper.LinearInterpolation(this.feed_fines_percent, this.base_fines_percent, this.cap_fines_reduction, "linear");
            }
            else
            {
                this.fines_capacity_factor = -0.4;
            }

            double fact_cap6 = 0;
            double fact_cap25 = 0;
            double fact_cap38 = 0;

            // Clay loss is read at the clay percent in each of the three CSS rows. Those three
            // values are then read at the selected CSS, converted from percent and negated.
            fact_cap6 = helper.LinearInterpolation(this.feed_clay_percent, this.base_percent_clay, this.base_clay_cap_6, "linear");
            fact_cap25 = helper.LinearInterpolation(this.feed_clay_percent, this.base_percent_clay, this.base_clay_cap_25, "linear");
            fact_cap38 = helper.LinearInterpolation(this.feed_clay_percent, this.base_percent_clay, this.base_clay_cap_38, "linear");
            double[] selected_base_clay_CSS = new double[] { fact_cap6, fact_cap25, fact_cap38 };
            this.clay_capacity_factor = -1 * (helper.LinearInterpolation(this.selected_closed_side_setting_mm, this.base_clay_CSS, selected_base_clay_CSS, "linear") / 100);

            // A work index below 15 gives no loss; otherwise the loss in percent is read from the
            // table and turned into a negative fraction.
            if (this.feed_crusher_bond < this.base_wi[0]) { this.workindex_capacity_factor = 0; }
            else { this.workindex_capacity_factor = -1 * (helper.LinearInterpolation(this.feed_crusher_bond, this.base_wi, this.wi_cap_reduction, "linear") / 100); }


            double wi_factor = 137.5;
            // Uses final_reduction_ratio from the power step. Reduction ratio 4 and work index 10
            // give 13.33, and 13.33 / 137.5 ≈ 0.097, so the factor is 0.903 for SECONDARY, 0.952
            // for TERTIARY and 0.927 otherwise.
            double reduction = (this.final_reduction_ratio * this.feed_crusher_bond/3);

            if (this.crusher_application == "SECONDARY") { this.application_capacity_factor = (1 - (reduction / wi_factor)); }
            else if (this.crusher_application == "TERTIARY") { this.application_capacity_factor = (1 - (reduction / wi_factor) * 0.5); }
            else { this.application_capacity_factor = (1 - (reduction / wi_factor) * 0.75); }

            // Density is left out because it enters through input_bulk_density below.
            this.overall_capacity_factor = this.application_capacity_factor + this.speed_capacity_factor + this.fines_capacity_factor + this.clay_capacity_factor + this.workindex_capacity_factor;

            int selected_raptor = 0;
            for (int i = 0; i < this.raptor_list.Count(); i++)
            {
                if (this.raptor_list[i] == this.selected_crusher_model)
                {
                    selected_raptor = i;
                }
            }

            // Each column of the chosen table is multiplied by the overall factor and by
            // input_bulk_density / 1.6, which equals 1 + density_capacity_factor.
            double minmax_upper_values = 0;
            double[] overall_upper_values = new double[this.input_raptor_css.Count()];
            if (this.crusher_application == "SECONDARY")
            {
                for (int i = 0; i < this.input_raptor_css.Count(); i++)
                {
                    minmax_upper_values = this.raptor_cap_max[selected_raptor, i];
                    overall_upper_values[i] = minmax_upper_values * this.overall_capacity_factor * (this.input_bulk_density / 1.6);
                }
            }
            else if (this.crusher_application == "TERTIARY")
            {
                for (int i = 0; i < this.input_raptor_css.Count(); i++)
                {
                    minmax_upper_values = (this.raptor_cap_max[selected_raptor, i] + this.raptor_cap_min[selected_raptor, i]) / 2;
                    overall_upper_values[i] = minmax_upper_values * this.overall_capacity_factor * (this.input_bulk_density / 1.6);
                }
            }
            else
            {
                for (int i = 0; i < this.input_raptor_css.Count(); i++)
                {
                    minmax_upper_values = this.raptor_cap_min[selected_raptor, i];
                    overall_upper_values[i] = minmax_upper_values * this.overall_capacity_factor * (this.input_bulk_density / 1.6);
                }
            }
            // The per-CSS capacities are interpolated at the selected setting.
            this.final_max_crusher_production = helper.LinearInterpolation(this.selected_closed_side_setting_mm, this.input_raptor_css, overall_upper_values, "linear");
        }
        private void UpatePowerCalculations()
        {
            // P80 is the size where the product curve reaches 80% passing; the reduction ratio
            // computed next feeds UpdateCapacity.
            this.final_product_p80_mm = helper.LinearInterpolation(80, this.product_gradation_data, this.grad_sizes, "linear");
            this.final_reduction_ratio = this.feed_size_F80_mm / this.final_product_p80_mm;

            // Both sizes are turned from mm to µm before the square root, as in Bond's energy
            // formula.
            double psa = Math.Sqrt(this.final_product_p80_mm * 1000);
            double pfa = Math.Sqrt(this.feed_size_F80_mm * 1000);
            if (this.feed_size_F80_mm > this.final_product_p80_mm)
            {
                // Example: F80 100 mm, P80 20 mm, work index 10 give 10 × 10 × (1/141.4 − 1/316.2)
                // ≈ 0.39 kWh/t, and × 200 t/h × 1.1 ≈ 86 kW. No reduction (F80 not above P80)
                // gives 0.
                this.average_power_kW = ((1 / psa) - (1 / pfa)) * 10 * this.feed_crusher_bond * this.design_capacity_mtph * 1.1;
            }
            else { this.average_power_kW = 0; }
            // Ratio of design rate to maximum throughput. At 0.1 or more peak is 10% above
            // average; below that, peak is average divided by the ratio, so 0.05 gives 20 ×
            // average.
            double choke_sensitivity = this.design_capacity_mtph / this.final_max_crusher_production;
            if (choke_sensitivity >= 0.1)
            {
                this.peak_power_kW = this.average_power_kW * 1.1;
            }
            else
            {
                this.peak_power_kW = this.average_power_kW / choke_sensitivity;
            }
        }
        #endregion
    }

}
