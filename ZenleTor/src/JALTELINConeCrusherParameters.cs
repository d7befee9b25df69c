/*
 * Holds the state of a dialog that edits a cone crusher unit's parameters and writes them back to
 * the unit object passed in. The constructor builds the controls, casts the caller to
 * JALTELINCrusherConeImage1 and takes two tab pages out of view. Private fields hold the current
 * inputs, results and fixed lookup tables. SaveDataToClass copies those fields onto the unit's
 * properties, including the product gradation and feed size series. GetInputStreamsToUnit searches
 * the unit's page for process streams whose end is plugged into an inlet connection point. The
 * class is partial, so InitializeComponent creates the controls declared here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using FarPoint.Win.Chart;
using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using DorvoTec;
using ValleDex;

namespace ZenleTor
{
    public partial class JALTELINConeCrusherParameters : System.Windows.Forms.Form
    {
        #region Controls
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the tab pages. The constructor removes tabPage4 and tabPage6 from it, so only the
        /// remaining pages are shown when the dialog opens.
        /// </summary>
        private System.Windows.Forms.TabControl tabConeCrusher;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        /// <summary>
        /// Built by the designer but taken out of tabConeCrusher in the constructor. This field
        /// still references the page, so it is hidden but still exists.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button but_apply1;
        private System.Windows.Forms.Button but_OK1;
        private System.Windows.Forms.Button but_cancel3;
        /// <summary>
        /// Public, like the other combo boxes and text boxes here, so code outside the form can
        /// read or change the control directly without going through the fields in the Variables
        /// region.
        /// </summary>
        public System.Windows.Forms.ComboBox cmbBox_crusher_model;
        private System.Windows.Forms.Label label53;
        public System.Windows.Forms.ComboBox cmbBox_feed_method;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ComboBox cmbBox_application;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.CheckBox chkbox_use_simulation_for_design;
        private System.Windows.Forms.Label label56;
        public System.Windows.Forms.TextBox txtbox_design_capacity_mtpa;
        private System.Windows.Forms.Label label14;
        public System.Windows.Forms.TextBox txtbox_design_capacity_mtpd;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox gbox_Capacity;
        private System.Windows.Forms.GroupBox gbox_Material;
        private System.Windows.Forms.Label label17;
        public System.Windows.Forms.TextBox txtbox_feed_clay;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label13;
        public System.Windows.Forms.TextBox txtbox_feed_f80_mm;
        public System.Windows.Forms.TextBox txtbox_feed_moisture;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        public System.Windows.Forms.TextBox txtbox_feed_f100_mm;
        private FarPoint.Win.Chart.FpChart fpChart1;
        public System.Windows.Forms.TextBox txtbox_design_ucs;
        private System.Windows.Forms.Label label22;
        public System.Windows.Forms.TextBox txtbox_design_abrasion;
        private System.Windows.Forms.Label label21;
        public System.Windows.Forms.TextBox txtbox_design_crusher_bond;
        private System.Windows.Forms.Label label20;
        public System.Windows.Forms.TextBox txtbox_bulk_density;
        private System.Windows.Forms.Label label19;
        public System.Windows.Forms.TextBox txtbox_specific_gravity;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Button but_apply2;
        private System.Windows.Forms.Button but_OK2;
        private System.Windows.Forms.Button button3;
        private FarPoint.Win.Spread.FpSpread fpSpread1;
        private FarPoint.Win.Chart.FpChart fpChart2;
        private System.Windows.Forms.Button but_apply3;
        private System.Windows.Forms.Button but_OK3;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.TabPage tabPage5;
        public System.Windows.Forms.TextBox txtBox_average_power_percent;
        public System.Windows.Forms.TextBox txtBox_peak_power_kw;
        public System.Windows.Forms.TextBox txtBox_average_power_kw;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label33;
        public System.Windows.Forms.TextBox txtbox_est_liner_life_hrs;
        private System.Windows.Forms.Label label32;
        public System.Windows.Forms.TextBox txtbox_liner_eff;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label30;
        public System.Windows.Forms.ComboBox cmbBox_chamber_selection;
        public System.Windows.Forms.TextBox txtbox_est_liner_life_mt;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox cmbBox_liner_material;
        public System.Windows.Forms.ComboBox cmbBox_liner_selection;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private FarPoint.Win.Chart.FpChart fpChart3;
        public System.Windows.Forms.TextBox txtBox_peak_power_percent;
        /// <summary>
        /// NumericUpDown.Value is a decimal, whereas the numeric settings in the Variables region
        /// are doubles.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numUpDown_CSS;
        private System.Windows.Forms.NumericUpDown numUpDown_feed_util;
        private System.Windows.Forms.NumericUpDown numUpDown_speed;
        private System.Windows.Forms.NumericUpDown numUpDown_availability;
        private System.Windows.Forms.NumericUpDown numUpDown_num_crushers;
        private System.Windows.Forms.NumericUpDown numUpDown_runtime;
        /// <summary>
        /// Like tabPage4, it is removed from tabConeCrusher by the constructor, while the page
        /// object stays in this field.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.NumericUpDown numUpDown_design_capacity_mtph;
        public System.Windows.Forms.TextBox txtbox_design_capacity_stpd;
        public System.Windows.Forms.TextBox txtbox_design_capacity_stpa;
        public System.Windows.Forms.TextBox txtbox_design_capacity_stph;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.NumericUpDown numUpDown_design_factor;
        public System.Windows.Forms.TextBox txtbox_liner_sets_year;
        private System.Windows.Forms.GroupBox gbox_power_results;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.GroupBox gbox_crusher_results;
        public System.Windows.Forms.TextBox txtbox_max_crusher_capacity;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lbl_capacity_message;
        public System.Windows.Forms.TextBox txtbox_application_cap_factor;
        public System.Windows.Forms.TextBox txtbox_workindex_cap_factor;
        public System.Windows.Forms.TextBox txtbox_clay_cap_factor;
        public System.Windows.Forms.TextBox txtbox_fines_cap_factor;
        public System.Windows.Forms.TextBox txtbox_speed_cap_factor;
        public System.Windows.Forms.TextBox txtbox_density_cap_factor;
        public System.Windows.Forms.TextBox txtbox_combined_cap_factor;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label48;
        public System.Windows.Forms.TextBox txtBox_average_power_hp;
        public System.Windows.Forms.TextBox txtBox_peak_power_hp;
        private System.Windows.Forms.GroupBox gbox_gradation;
        public System.Windows.Forms.TextBox txtbox_feed_f80_mm2;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label lbl_reduction_ratio_check;
        public System.Windows.Forms.TextBox txtBox_reduction_ratio;
        private System.Windows.Forms.Label label36;
        public System.Windows.Forms.TextBox txtBox_product_p80_mm;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.GroupBox gbox_grad_factors;
        private System.Windows.Forms.Label label51;
        public System.Windows.Forms.TextBox txtbox_combined_grad_factor;
        public System.Windows.Forms.TextBox txtbox_chocked_grad_factor_weighted;
        public System.Windows.Forms.TextBox txtbox_workindex_grad_factor_weighted;
        public System.Windows.Forms.TextBox txtbox_liner_grad_factor_weighted;
        public System.Windows.Forms.TextBox txtbox_speed_grad_factor_weighted;
        private System.Windows.Forms.Label label28;
        public System.Windows.Forms.TextBox txtbox_chocked_grad_factor;
        public System.Windows.Forms.TextBox txtbox_workindex_grad_factor;
        private System.Windows.Forms.Label label27;
        public System.Windows.Forms.TextBox txtbox_liner_grad_factor;
        private System.Windows.Forms.Label label29;
        public System.Windows.Forms.TextBox txtbox_speed_grad_factor;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.NumericUpDown numericUpDown4;
        private System.Windows.Forms.NumericUpDown numericUpDown3;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        public System.Windows.Forms.ComboBox cmbBox_material_type;
        private System.Windows.Forms.Button but_apply4;
        private System.Windows.Forms.Button but_OK4;
        private System.Windows.Forms.Button button12;
        private System.Windows.Forms.Label label52;
        public System.Windows.Forms.TextBox txtbox_design_speed_rpm;
        private System.Windows.Forms.Label label54;
        public System.Windows.Forms.TextBox txtbox_css_inch;
        private System.Windows.Forms.Label label55;
        public System.Windows.Forms.TextBox txtbox_eccentric_speed_percent;
        private System.Windows.Forms.Label label58;
        public System.Windows.Forms.TextBox txtbox_fines_factor;
        private System.Windows.Forms.Label label59;
        public System.Windows.Forms.TextBox txtbox_simulation_dry_feedrate_mtph;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label lbl_percent_fines_check;
        #endregion Controls

        #region Variables
        /// <summary>
        /// The unit being edited, set once in the constructor. SaveDataToClass writes to it, and
        /// GetInputStreamsToUnit reads its container and connection points. A null constructor
        /// argument passes the cast and leaves this null, so both methods would then throw
        /// NullReferenceException.
        /// </summary>
        private JALTELINCrusherConeImage1 cast_calling_class;
        private ProcessStream ps_crusher_input;
        private bool loading_class = true;
        /// <summary>
        /// SaveDataToClass does not write this value back to the unit.
        /// </summary>
        private int number_of_crushers = 1;
        private bool use_simulation_for_design = false;
        //design factor variable
        private double design_factor = 1;
        private double availability = 90;
        private double run_time_hrs = 18;

        /// <summary>
        /// Written to the unit as SimulationFeedRate. It stays 0 unless something assigns it first.
        /// </summary>
        private double simulation_dry_feed_rate = 0;
        /// <summary>
        /// Of the three capacity fields, only this one is written back, as DesignCapacity. The mtpd
        /// and mtpa values on the next two lines stay inside the form.
        /// </summary>
        private double design_capacity_mtph = 0;
        private double design_capacity_mtpd = 0;
        private double design_capacity_mtpa = 0;
        private string feed_material_type = "";
        /// <summary>
        /// A 40-slot size series that SaveDataToClass reads in step with feed_cdf by index. Both
        /// arrays start filled with zeros, and all 40 pairs are copied whatever they hold, so
        /// FeedPSDData always ends up with 40 classes.
        /// </summary>
        private double[] feed_sizes = new double[40];
        /// <summary>
        /// Has the same length as feed_sizes (40), which keeps feed_cdf[i] in range inside the copy
        /// loop.
        /// </summary>
        private double[] feed_cdf = new double[40];
        /// <summary>
        /// The default F100 of 200 and F80 of 100 put the starting F80 at half the top size.
        /// </summary>
        private double feed_size_F100_mm = 200;
        private double feed_size_F80_mm = 100;
        private double feed_fines_percent = 0;
        private double feed_moisture = 8;
        private double feed_clay_percent = 0;
        /// <summary>
        /// Feed property defaults. Each goes to the unit under a Feed property in SaveDataToClass,
        /// and feed_crusher_bond is sent as FeedCrusherWorkIndex.
        /// </summary>
        private double feed_specific_gravity = 2.1;
        private double feed_bulk_density_tpm3 = 1.8;
        private double feed_crusher_bond = 10;
        private double feed_abraision_index = 0.15;
        private double feed_ucs = 0;
        private double crusher_eccentric_speed = 99;
        private double crusher_eccentric_speed_percent = -1;
        private double crusher_feed_factor = 100;

        private string crusher_application = "SECONDARY";
        /// <summary>
        /// The starting model equals raptor_list[0], and the starting
        /// selected_closed_side_setting_mm of 6 equals input_raptor_css[0]. Both defaults therefore
        /// sit at index 0 of their tables.
        /// </summary>
        private string selected_crusher_model = "RAPTOR 250";
        private string crusher_feeding_method = "CHOKED";
        private double selected_closed_side_setting_mm = 6;
        /// <summary>
        /// Both speeds start at 285 rpm. Only design_speed_rpm is written to the unit, as
        /// CrusherDesignSpeedRPM.
        /// </summary>
        private double design_speed_rpm = 285;
        private double standard_speed_rpm = 285;
        /// <summary>
        /// These strings are written as LinerMaterial, LinerSelection and CrusherChamber.
        /// SaveDataToClass passes them through without checking them against any list.
        /// </summary>
        private string liner_material = "SDM (STANDARD DUTY)";
        private string liner_selection = "FINE CHAMBER";
        private string crusher_chamber = "STANDARD HEAD";

        /// <summary>
        /// Result fields that all start at 0. SaveDataToClass publishes them as ProductP80,
        /// ReductionRatio, MaxCapacity and the power properties, so if nothing sets them first the
        /// unit receives zeros.
        /// </summary>
        private double final_product_p80_mm = 0;
        private double final_reduction_ratio = 0;
        private double final_max_crusher_production = 0;
        private double average_power_kW = 0;
        private double peak_power_kW = 0;
        private double crusher_rated_power = 0;
        private double speed_percent_of_design = 0;

        /// <summary>
        /// Ten model names. Every per-model array below (typical_speeds_std, typical_speeds_sh,
        /// crusher_min_range_speeds, crusher_max_range_speeds, crusher_model_power) also has ten
        /// entries. The row count of raptor_cap_min and raptor_cap_max is ten as well, so one model
        /// index fits all of them.
        /// </summary>
        private string[] raptor_list = new string[] {"RAPTOR 250",
                                                    "RAPTOR 350",
                                                    "RAPTOR 450",
                                                    "RAPTOR 500",
                                                    "RAPTOR 650",
                                                    "RAPTOR 900",
                                                    "RAPTOR 1000",
                                                    "RAPTOR 1100",
                                                    "RAPTOR 1300",
                                                    "RAPTOR 2000"};
        /// <summary>
        /// Holds the same 13 settings, in the same order, as input_raptor_css. Thirteen is also the
        /// row count of the three gradation tables and the column count of the two capacity tables.
        /// </summary>
        private double[] grad_sets_availabile = new double[] {  6,  //FC
                                                              10,
                                                              13,  // FC and MC
                                                              16,  //MC
                                                              19,  // MC and CC
                                                              22,
                                                              25,
                                                              32,  //CC
                                                              38,  // CC and MH
                                                              45,
                                                              51,   // MH and SH
                                                              64,
                                                              76};

        /// <summary>
        /// Twenty sizes in falling order, from 140 down to 2. The count matches
        /// product_gradation_data and the 20 columns of each gradation table. SaveDataToClass pairs
        /// grad_sizes[i] with product_gradation_data[i], so index 0 puts 140 with the first product
        /// value.
        /// </summary>
        private double[] grad_sizes = new double[] {140,
                                                   125,
                                                   114,
                                                   100,
                                                   90,
                                                   75,
                                                   63,
                                                   50,
                                                   45,
                                                   38,
                                                   32,
                                                   25,
                                                   22,
                                                   19,
                                                   16,
                                                   13,
                                                   10,
                                                   6,
                                                   3,
                                                   2};
        /// <summary>
        /// Starts as 20 zeros. SaveDataToClass copies all 20 entries as the GradationData values,
        /// so unfilled slots reach the unit as 0.
        /// </summary>
        private double[] product_gradation_data = new double[20];
        /// <summary>
        /// Each entry lies within the crusher_min_range_speeds and crusher_max_range_speeds entries
        /// at the same index. Index 0 gives 280, inside 280 to 400, and index 1 gives 325, inside
        /// 286 to 420.
        /// </summary>
        private double[] typical_speeds_std = new double[] {   280,
                                                              325,
                                                              295,
                                                              275,
                                                              280,
                                                              280,
                                                              270,
                                                              285,
                                                              285,
                                                              265};
        /// <summary>
        /// Same ten-entry layout as typical_speeds_std, and every entry is higher than the std
        /// entry at the same index. Index 0 reads 400 here against 280 there.
        /// </summary>
        private double[] typical_speeds_sh = new double[] {    400,
                                                              382,
                                                              317,
                                                              307,
                                                              305,
                                                              305,
                                                              330,
                                                              303,
                                                              303,
                                                              290};                                                     
        /// <summary>
        /// Lower speed bounds, one per model by count. At each index the value is below the
        /// crusher_max_range_speeds entry; index 9, for example, spans 202 to 314.
        /// </summary>
        private double[] crusher_min_range_speeds = new double[] {   280,
                                                                    286,
                                                                    265,
                                                                    245,
                                                                    243,
                                                                    231,
                                                                    245,
                                                                    256,
                                                                    256,
                                                                    202};

        private double[] crusher_max_range_speeds = new double[] {   400,
                                                                    420,
                                                                    340,
                                                                    319,
                                                                    341,
                                                                    330,
                                                                    320,
                                                                    329,
                                                                    329,
                                                                    314};

        /// <summary>
        /// Has the same five-entry length as cap_fines_reduction, so index 2 reads 15 here and 0.15
        /// there.
        /// </summary>
        private double[] base_fines_percent = new double[] { 0, 10, 15, 20, 30.001 };
        private double[] cap_fines_reduction = new double[] { 0, 0.05, 0.15, 0.20, 0.40 };

        /// <summary>
        /// Three entries, as in base_percent_clay and each base_clay_cap_ array. The suffixes 6, 25
        /// and 38 on those arrays are the values held here.
        /// </summary>
        private double[] base_clay_CSS = new double[] { 6, 25, 38 };
        private double[] base_percent_clay = new double[] { 10, 5, 0 };
        /// <summary>
        /// In each of the three base_clay_cap_ arrays the middle entry is half the first and the
        /// last is 0, the same pattern as base_percent_clay (10, 5, 0). For this array the values
        /// run 35, then 17.5, then 0.
        /// </summary>
        private double[] base_clay_cap_6 = new double[] { 35, 17.5, 0 };
        private double[] base_clay_cap_25 = new double[] { 22.5, 11.25, 0 };
        private double[] base_clay_cap_38 = new double[] { 10, 5, 0 };

        /// <summary>
        /// Three entries, matching wi_cap_reduction, so index 1 reads 20 here and 2.5 there.
        /// </summary>
        private double[] base_wi = new double[] { 15, 20, 30 };
        private double[] wi_cap_reduction = new double[] { 0, 2.5, 10 };

        /// <summary>
        /// Contains the same 13 values as grad_sets_availabile, and 13 is the column count of
        /// raptor_cap_min and raptor_cap_max.
        /// </summary>
        private double[] input_raptor_css = new double[] { 6, 10, 13, 16, 19, 22, 25, 32, 38, 45, 51, 64, 76 };

        /// <summary>
        /// Thirteen rows by twenty columns. The row count matches the 13 settings, and the column
        /// count matches grad_sizes. In this table no row ever rises from left to right; row 0 ends
        /// 70, 41, 29 under the last three sizes 6, 3 and 2.
        /// </summary>
        private double[,] coarse_grad_data = new double[13, 20] {
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    91,    70,    41,    29 },   //FC
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   99.5, 96.5,    89,    73,    46,    27,    19 },   
            {   103,   103,   103,   103,   103,   103,   103,   103,   103,   103,   103,  97.5,    94,    88,    80,    68,    53,    34,    19,    13 },
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    91,  85.5,    78,    68,    56,  42.5,  27.5,    15,  10.5 },
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    94,    83,    76,    68,    58,    46,    35,    22,    12,   8.5 },
            {   100,   100,   100,   100,   100,   100,   100,   100,    99,    94,  86.5,    74,    67,    59,    49,    38,    29,    18,    10,     7 },
            {   103,   103,   103,   103,   103,   103,   103,  98.5,    95,    88,    79,    66,    59,    50,  40.5,  31.5,    23,    14,     8,     6 },
            {   100,   100,   100,   100,   100,   100,  97.5,  87.5,    82,    73,  63.5,    49,    42,  34.5,    27,  20.5,  15.5, 10.25,   6.5,     5 },
            {101.25, 101.25, 101.25, 101.25, 101.25,    98,  92.5,    80,    74,    64,  54.5,    41,    35,  28.5,  22.5,    17,  12.5,     9,     6,   4.5 },   
            {   100,   100,   100,   100, 98.875,  94.25, 87.25,  73.5,    67,    57, 47.75,    35,  29.5, 23.75, 18.75, 14.25, 10.75,     8,   5.5,     4 },
            {   100,   100,   100,    98,    96,    90,    81,    66,    60,    50,    41,    29,    24,    19,    15,  11.5,     9,     7,     5,   3.5 },   
            {   100,  97.5,    95,    91,    87,    78,  67.5,    53,    47,    38,    29,    18,    14,    11,     9,   7.5,   6.5,     5,     4,   2.5 },   
            {  93.5,  90.5,    87,  81.5,    76,  65.5,  55.5,  42.5,    37,    28,    20,    11,   8.5,     7,     6,     5,  4.25,   3.5,     3,   1.5 }
        };
        /// <summary>
        /// Same 13 by 20 shape as coarse_grad_data, so one row and column index reads either table.
        /// Rows here repeat coarse rows one position down; row 3 equals coarse_grad_data row 2, for
        /// example.
        /// </summary>
        private double[,] average_grad_data = new double[13, 20] {
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,    97,    79,    47,    34 },   //FC
            { 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5,  99.5,  94.5,    81,    52,    31,    22 },
            { 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5,    99,    96,    90,  79.5,    63,    40,    23,  15.5 },   
            {   103,   103,   103,   103,   103,   103,   103,   103,   103,   103,   103,  97.5,    94,    88,    80,    68,    53,    34,    19,    13 },
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    91,  85.5,    78,    68,    56,  42.5,  27.5,    15,  10.5 },   
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    94,    83,    76,    68,    58,    46,    35,    22,    12,   8.5 },        
            {   100,   100,   100,   100,   100,   100,   100,   100,    99,    94,  86.5,    74,    67,    59,    49,    38,    29,    18,    10,     7 },
            {   100,   100,   100,   100,   100,   100, 100.25,    94,    90,    82,    73,    58,    50,    42,    34,    25,  18.5,  11.5,     7,   5.5 },
            {   100,   100,   100,   100,   100,   100,  97.5,  87.5,    82,    73,  63.5,    49,    42,  34.5,    27,  20.5,  15.5, 10.25,   6.5,     5 },
            {101.25, 101.25, 101.25, 101.25, 101.25,    98,  92.5,    80,    74,    64,  54.5,    41,    35,  28.5,  22.5,    17,  12.5,     9,     6,   4.5 },   
            {   100,   100,   100,   100, 98.875, 94.25, 87.25,  73.5,    67,    57, 47.75,    35,  29.5, 23.75, 18.75, 14.25, 10.75,     8,   5.5,     4 },
            {   100,   100,    98,    95,  91.5,    84,    74,  59.5,    53,    44,    35,    23,  18.5,  14.5,  11.5,   9.5,  7.75,     6,   4.5,     3 },   
            {    97,  94.25,  91.5,    87,    82,  71.5,    61,  47.5,    42,    33,  24.5,  14.5,    11,     9,   7.5,  6.25,  5.35,  4.25,   3.5,     2 }
        };  
        /// <summary>
        /// Same shape again, with the same one-row shift. Row 2 here equals coarse_grad_data row 1,
        /// and row 3 equals average_grad_data row 2.
        /// </summary>
        private double[,] fine_grad_data = new double[13, 20] {
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   102,    88,    55,    40 },   //FC
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    89,    60,    36,    26 },   
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,  99.5, 96.5,    89,    73,    46,    27,    19 },
            { 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5, 100.5,    99,    96,    90,  79.5,    63,    40,    23,  15.5 },
            {   103,   103,   103,   103,   103,   103,   103,   103,   103,   103,   103,  97.5,    94,    88,    80,    68,    53,    34,    19,    13 },   
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    91,  85.5,    78,    68,    56,  42.5,  27.5,    15,  10.5 },
            {   100,   100,   100,   100,   100,   100,   100,   100,   100,    99,    94,    83,    76,    68,    58,    46,    35,    22,    12,   8.5 },
            {   103,   103,   103,   103,   103,   103,   103,  98.5,    95,    88,    79,    66,    59,    50,  40.5,  31.5,    23,    14,     8,     6 },
            {   100,   100,   100,   100,   100,   100, 100.25,    94,    90,    82,    73,    58,    50,    42,    34,    25,  18.5,  11.5,     7,   5.5 },
            {   100,   100,   100,   100,   100,   100,    96,    86,    80,    71,    61,    47,    40,    33,    26,  19.5,  15.5, 10.25,   6.5,     5 },   
            {101.25, 101.25, 101.25, 101.25, 101.25,    98,  92.5,    80,    74,    64,  54.5,    41,    35,  28.5,  22.5,    17,  12.5,     9,     6,   4.5 },
            {   100,   100,   100,    98,    96,    90,    81,    66,    60,    50,    41,    29,    24,    19,    15,  11.5,     9,     7,     5,   3.5 },   
            {   100,  97.5,    95,    91,    87,    78,  67.5,    53,    47,    38,    29,    18,    14,    11,     9,   7.5,   6.5,     5,     4,   2.5 }      
        };

        /// <summary>
        /// Ten values, one per model by count, running from 250 at index 0 to 2500 at index 9.
        /// SaveDataToClass sends crusher_rated_power, not this array, to the unit.
        /// </summary>
        private double[] crusher_model_power = new double[] { 250, 350, 400, 500, 650, 900, 1000, 1100, 1300, 2500 };

        /// <summary>
        /// Ten rows by thirteen columns, the counts of raptor_list and input_raptor_css.
        /// raptor_cap_max has the same shape, so cell [0,0] reads 119.4444444 here and 145.1666667
        /// there.
        /// </summary>
        private double[,] raptor_cap_min = new double[10, 13] {
            {119.4444444, 125, 153, 176, 190, 198, 215, 228, 242, 265, 300.3333333, 376.8888889, 447.5555556},
            {110.4166667, 145, 175, 210, 235, 265, 285, 315, 360, 410, 464.6666667, 583.1111111, 692.4444444},
            {123.8562092, 188.2352941, 235.2941176, 282.3529412, 329.4117647, 370.5882353, 411.7647059, 470.5882353, 541.1764706, 623.5294118, 706.6666667, 886.7973856, 1053.071895},
            {0, 196.1538462, 242.3076923, 292.3076923, 334.6153846, 346.1538462, 376.9230769, 423.0769231, 492.3076923, 561.5384615, 636.4102564, 798.6324786, 948.3760684},
            {0, 230.7692308, 276.9230769, 319.2307692, 369.2307692, 388.4615385, 415.3846154, 457.6923077, 530.7692308, 611.5384615, 693.0769231, 869.7435897, 1032.820513},
            {0, 269.2307692, 346.1538462, 423.0769231, 461.5384615, 519.2307692, 592.3076923, 692.3076923, 807.6923077, 961.5384615, 1089.74359, 1367.521368, 1623.931624},
            {290, 390, 480.7692308, 530.7692308, 592.3076923, 723.0769231, 846.1538462, 965.3846154, 1038.461538, 1184.615385, 1342.564103, 1684.786325, 2000.683761},
            {400, 535, 615.3846154, 669.2307692, 730.7692308, 923.0769231, 996.1538462, 1096.153846, 1307.692308, 1519.230769, 1721.794872, 2160.683761, 2565.811966},
            {0, 0, 769.2307692, 834.6153846, 915.3846154, 1153.846154, 1246.153846, 1346.153846, 1392.307692, 1538.461538, 1743.589744, 2188.034188, 2598.290598},
            {0, 0, 923.0769231, 961.5384615, 1038.461538, 1307.692308, 1461.538462, 1538.461538, 1615.384615, 1923.076923, 2179.487179, 2735.042735, 3247.863248}
        };

        /// <summary>
        /// Its zero cells sit in the same positions as those of raptor_cap_min, such as the first
        /// two columns of the last two rows.
        /// </summary>
        private double[,] raptor_cap_max = new double[10, 13] {
            {145.1666667, 160, 188, 210, 225, 240, 265, 286, 298, 327, 370.6, 465.0666667, 552.2666667},
            {148.8888889, 190, 230, 270, 310, 340, 370, 410, 450, 525, 595, 746.6666667, 886.6666667},
            {179.0849673, 247.0588235, 305.8823529, 364.7058824, 423.5294118, 470.5882353, 517.6470588, 588.2352941, 658.8235294, 752.9411765, 853.3333333, 1070.849673, 1271.633987},
            {0, 255, 315, 380, 435, 450, 490, 550, 640, 730, 827.3333333, 1038.222222, 1232.888889},
            {0, 300, 360, 415, 480, 505, 540, 595, 690, 795, 901, 1130.666667, 1342.666667},
            {0, 350, 450, 550, 600, 675, 770, 900, 1050, 1250, 1416.666667, 1777.777778, 2111.111111},
            {400, 540, 625, 690, 770, 940, 1100, 1255, 1350, 1540, 1745.333333, 2190.222222, 2600.888889},
            {550, 700, 800, 870, 950, 1200, 1295, 1425, 1700, 1975, 2238.333333, 2808.888889, 3335.555556},
            {0, 0, 1000, 1085, 1190, 1500, 1620, 1750, 1810, 2000, 2266.666667, 2844.444444, 3377.777778},
            {0, 0, 1200, 1250, 1350, 1700, 1900, 2000, 2100, 2500, 2833.333333, 3555.555556, 4222.222222}
        };

        #endregion variables

        /// <summary>
        /// The argument must be a JALTELINCrusherConeImage1; any other type throws an
        /// InvalidCastException here, before the dialog is shown.
        /// </summary>
        public JALTELINConeCrusherParameters(object calling_class)
        {
            // Must run first, because it creates tabConeCrusher and the tab pages that the lines
            // below remove.
            InitializeComponent();
            this.cast_calling_class = (JALTELINCrusherConeImage1)calling_class;
            // Removing a page from TabPages only takes it off the control. tabPage4 and tabPage6
            // keep their objects in their fields and could be added back.
            tabConeCrusher.TabPages.Remove(tabPage4);
            tabConeCrusher.TabPages.Remove(tabPage6);

        }

        /// <summary>
        /// Pushes the form's field values onto the unit, not the controls' current contents, so
        /// whatever last updated those fields decides what is written. Scalar settings and results
        /// are assigned first, then both size series are rebuilt from scratch. The method can be
        /// called more than once because each series is emptied before it is refilled.
        /// </summary>
        public void SaveDataToClass()
        {
            cast_calling_class.UseSimulationForDesign = use_simulation_for_design;
            cast_calling_class.DesignFactor = design_factor;
            cast_calling_class.CrusherAvailability = availability;
            cast_calling_class.CrusherRunTime = run_time_hrs;
            cast_calling_class.SimulationFeedRate = simulation_dry_feed_rate;
            // Only the mtph figure goes out here. The daily and annual capacity fields are not
            // written.
            cast_calling_class.DesignCapacity = design_capacity_mtph;
            cast_calling_class.CrusherEccentricSpeed = crusher_eccentric_speed;
            cast_calling_class.CrusherEccentricSpeedPercent = crusher_eccentric_speed_percent;
            cast_calling_class.CrusherDesignSpeedRPM = design_speed_rpm;
            cast_calling_class.CrusherFeedFactor = crusher_feed_factor;

            cast_calling_class.CrusherApplication = crusher_application;
            cast_calling_class.CrusherRaptorModel = selected_crusher_model;
            cast_calling_class.CrusherFeedingMethod = crusher_feeding_method;
            cast_calling_class.CrusherClosedSideSetting = selected_closed_side_setting_mm;
            cast_calling_class.LinerMaterial = liner_material;
            cast_calling_class.LinerSelection = liner_selection;
            cast_calling_class.CrusherChamber = crusher_chamber;

            cast_calling_class.CrusherAveragePowerkW = average_power_kW;
            cast_calling_class.CrusherPeakPowerkW = peak_power_kW;
            cast_calling_class.CrusherRatedPowerkW = crusher_rated_power;

            cast_calling_class.ReductionRatio = final_reduction_ratio;
            cast_calling_class.MaxCapacity = final_max_crusher_production;
            cast_calling_class.ProductP80 = final_product_p80_mm;

            cast_calling_class.FeedMaterialType = feed_material_type;
            cast_calling_class.FeedF100 = feed_size_F100_mm;
            cast_calling_class.FeedF80 = feed_size_F80_mm;
            cast_calling_class.FeedFinesPercent = feed_fines_percent;
            cast_calling_class.FeedMoisture = feed_moisture;
            cast_calling_class.FeedClayPercent = feed_clay_percent;

            cast_calling_class.FeedSpecificGravity = feed_specific_gravity;
            cast_calling_class.FeedBulkDensity = feed_bulk_density_tpm3;
            cast_calling_class.FeedCrusherWorkIndex = feed_crusher_bond;
            cast_calling_class.FeedAbraisionIndex = feed_abraision_index;
            cast_calling_class.FeedUCStrength = feed_ucs;

            // Both series are emptied and their class counts reset to 0 before refilling. Without
            // this, a second call would add to the earlier lists instead of replacing them.
            cast_calling_class.GradationData.PsdXSizes.Clear();
            cast_calling_class.GradationData.PsdXValues.Clear();
            cast_calling_class.GradationData.PsdXClasses = 0;

            cast_calling_class.FeedPSDData.PsdXSizes.Clear();
            cast_calling_class.FeedPSDData.PsdXValues.Clear();
            cast_calling_class.FeedPSDData.PsdXClasses = 0;
            // The loop bound is grad_sizes.Length (20). product_gradation_data also has 20
            // entries, so the paired read stays in range. Sizes go in from 140 down to 2, keeping
            // the table's falling order.
            for (int dummy = 0; dummy < this.grad_sizes.Length; dummy++)
            {
                cast_calling_class.GradationData.PsdXSizes.Add(this.grad_sizes[dummy]);
                cast_calling_class.GradationData.PsdXValues.Add(this.product_gradation_data[dummy]);
            }
            // Set after the loop to the number of pairs added: 20 here, and 40 for the feed series
            // below.
            cast_calling_class.GradationData.PsdXClasses = this.grad_sizes.Length;
            // Runs over all 40 slots of feed_sizes, reading feed_cdf at the same index, including
            // any slots that still hold their initial zeros.
            for (int dummy = 0; dummy < this.feed_sizes.Length; dummy++)
            {
                cast_calling_class.FeedPSDData.PsdXSizes.Add(this.feed_sizes[dummy]);
                cast_calling_class.FeedPSDData.PsdXValues.Add(this.feed_cdf[dummy]);
            }
            cast_calling_class.FeedPSDData.PsdXClasses = this.feed_sizes.Length;

        }

        /// <summary>
        /// Collects the process streams on the unit's page whose end point is plugged into a
        /// connection point named Inlet or inlet. Results come in connection-point order, then page
        /// element order. A stream is added once for each matching plug point, and an empty
        /// collection is returned when nothing matches. Each returned stream has its ConnectionTag
        /// set to that inlet's name.
        /// </summary>
        private SimpleElementCollection GetInputStreamsToUnit()
        {
            // The unit's container must be a Page, or this explicit cast throws
            // InvalidCastException. All candidate streams are taken from that page's Elements.
            Page pge = (Page)cast_calling_class.Container;

            ConnectionPointCollection connection_points = new ConnectionPointCollection(cast_calling_class);
            int number_of_points = cast_calling_class.ConnectionPoints.Count;
            SimpleElementCollection input_streams_to_unit = new SimpleElementCollection();
            // Starts at -1 so that incrementing it before each Add makes it the index of the item
            // just added. The first match brings it to 0, and that index is used to tag the new
            // entry.
            int number_input_streams = -1;

            for (int dummy = 0; dummy < cast_calling_class.ConnectionPoints.Count; dummy++)
            {
                ConnectionCollection connections = cast_calling_class.ConnectionPoints[dummy].Connections;
                string name = cast_calling_class.ConnectionPoints[dummy].Name;

                // Only these two exact spellings count, so a point named INLET or Inlet1 is
                // skipped.
                if ((name == "Inlet") || (name == "inlet"))
                {
                    // Every element on the page is scanned for each inlet, so the work grows with
                    // page size times the number of inlets.
                    foreach (Element ele in pge.Elements)
                    {
                        if (ele is ProcessStream)
                        {
                            for (int dummy1 = 0; dummy1 < ele.PlugPoints.Count; dummy1++)
                            {
                                // Both tests are needed. The plug point must be one of the inlet's
                                // connections, and it must sit at the stream's EndPoint. A stream
                                // attached to this inlet at any other location is left out.
                                if (connections.Contains(ele.PlugPoints[dummy1]) && ele.PlugPoints[dummy1].Location == ele.EndPoint)
                                {
                                    number_input_streams++;
                                    input_streams_to_unit.Add(ele);
                                    ((ProcessStream)input_streams_to_unit[number_input_streams]).ConnectionTag = name;
                                }
                            }
                        }
                    }
                }
            }


            // Returned even when empty, so callers always receive a collection and never null.
            return input_streams_to_unit;
        }
    }
}
