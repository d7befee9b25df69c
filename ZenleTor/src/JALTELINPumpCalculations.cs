/*
 * Computes slurry pump duty, performance and a curve chart for a mill pump unit, using curve
 * tables embedded in the assembly and the streams that feed the unit. Stored settings are copied
 * in from the unit, and the comma-separated tables are parsed into string-typed DataTables. The
 * inlet streams are merged into one stream whose density, flow, solids and size distribution fill
 * the feed fields. The calculation methods then read and write shared public fields: flow per pump
 * feeds velocities, speed, efficiency, NPSHr and power, and power also needs efficiency and slurry
 * density. SavePumpData writes results back with fixed unit labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

using DorvoTec;
using FarPoint.Win.Chart;
using IxdaLio.DrariRix;

namespace ZenleTor
{
    /// <summary>
    /// Sizes slurry pumps from the stored curve tables and the feed streams into a JALTELINMillPump
    /// unit. Most methods return 0, and the Calculate methods read fields set by earlier calls, so
    /// call order matters: LoadSavedPumpData, LoadPumpListData, GetDataFromInletStreams, then the
    /// Calculate methods.
    /// </summary>
    public class JALTELINPumpCalculations
    {
        /// <summary>
        /// The stream that GetDataFromInletStreams reads feed values from. With one inlet it is
        /// that inlet's own stream object; with several it is the merged stream built by
        /// CombineFeedProcessStreams.
        /// </summary>
        private ProcessStream ps_input_stream;
        private Distribution combined_feed_dist;

        /// <summary>
        /// Feed values set only by GetDataFromInletStreams: volumetric flow, the three densities,
        /// mass percent solids, volume percent solids, the size at 50 and the value at size 0.075.
        /// CalculatePower reads feed_slurry_sg and CalculateFlowPerPump divides feed_volflow, so
        /// both stay zero until that method has run.
        /// </summary>
        public double feed_volflow;
        public double feed_solids_sg;
        public double feed_liquid_sg;
        public double feed_slurry_sg;
        public double feed_percent_solids;
        public double feed_vol_conc;
        public double feed_d50;
        public double feed_percent_solids_sub75;

        /// <summary>
        /// Kept at 1 or more by LoadSavedPumpData, because flow per pump divides the feed flow by
        /// this count. A zero would give an infinite or NaN flow.
        /// </summary>
        public int number_of_pumps;
        public double design_factor;

        /// <summary>
        /// Selected pump and impeller data. Diameters and maximum solids size are in mm:
        /// UpdateSelectedPumpParameterFromDB converts the inch columns with 25.4, and SavePumpData
        /// labels them mm. selected_pump_model_id is the impeller key that every curve table lookup
        /// matches against. selected_head with selected_head_ratio gives the duty head and the
        /// derated head, which is the head divided by the ratio.
        /// </summary>
        public string selected_pump_category;
        public string selected_pump_model;
        public string selected_pump_category_id;
        public string selected_pump_model_id;
        public double selected_pump_suction_diameter;
        public double selected_pump_discharge_diameter;
        public double selected_pump_impeller_diameter;
        public double selected_pump_max_solids_size;
        public string selected_pump_impeller_vanes;
        public string selected_pump_impeller_curve;
        public string selected_pump_impeller_revision;
        public double selected_head;
        public double selected_head_ratio;
        public double selected_froth_factor;
        /// <summary>
        /// Results of the Calculate methods, per pump: flow in m3/h, velocities in m/s, speed in
        /// RPM, efficiency in percent, NPSHr in m and power in kW. These are the units SavePumpData
        /// writes with them.
        /// </summary>
        public double pump_perf_flow_per_pump;
        public double pump_perf_suction_velocity;
        public double pump_perf_discharge_velocity;
        public double pump_perf_speed;
        public double pump_perf_efficiency;
        public double pump_perf_npshr;
        public double pump_perf_power;

        /// <summary>
        /// Pipe system inputs and head results, loaded from and saved to the unit.
        /// CalculateDynamicHead fills dynamic_frictionlosses and calculated_dynamic_head from the
        /// static head and the outlet pressure in kPa.
        /// </summary>
        public string selected_pipe_material;
        public double selected_inner_diameter;
        public double selected_static_head;
        public double selected_outlet_pressure;
        public double selected_volflow;
        public double selected_straight_length;
        public int selected_num_short_bends;
        public int selected_num_long_bends;
        public int selected_num_elbows;
        public int selected_num_tees;
        public int selected_num_rubber_bends;
        public double dynamic_frictionlosses;
        public double calculated_dynamic_head;
        public double pipe_C_factor;
        public double short_bends_factor;
        public double long_bends_factor;
        public double elbows_factor;
        public double tees_factor;
        public double rubber_bends_factor;

        /// <summary>
        /// Inputs and results of CalculateHeadRatio. LoadSavedPumpData clamps the impeller diameter
        /// to 200..2520 mm and d50 to 0.05..100, which keeps them inside that method's range check.
        /// The four factors and both ratios are outputs kept for saving.
        /// </summary>
        public double hr_impeller_diameter;
        public double hr_psd_d50;
        public double hr_solids_sg;
        public double hr_solids_percent;
        public double hr_solids_percent_sub75;
        public double hr_uncorrected_head_ratio;
        public double hr_corrected_head_ratio;
        public double hr_solids_sg_correction;
        public double hr_solids_conc_correction;
        public double hr_fines_correction;

        /// <summary>
        /// Curve tables filled by LoadPumpListData. Every column holds strings, so each numeric
        /// read casts to string and parses. Curve rows link to an impeller through a *_FK_IMP_ID
        /// column. The *_pnts tables hold point lists keyed by the parent row's ID, with flow in
        /// column 2 and the y value in column 3.
        /// </summary>
        public DataTable tbl_pump_category;
        public DataTable tbl_pump_impeller_master;
        public DataTable tbl_pump_speed_heads;
        public DataTable tbl_pump_iso;
        public DataTable tbl_pump_iso_pnts;
        public DataTable tbl_pump_npsh;
        public DataTable tbl_pump_npsh_pnts;
        public DataTable tbl_pump_bep;
        public DataTable tbl_pump_bep_pnts;
        public DataTable tbl_tdh_cfactor;
        public DataTable tbl_tdh_pipe_fitting;

        /// <summary>
        /// Copies the unit's stored settings into the fields and replaces unusable values with
        /// defaults. Fewer than 1 pump becomes 1, and a design factor under 0.01 becomes 1.0.
        /// Numeric properties are held as strings and read with double.Parse, which throws
        /// FormatException on empty or non-numeric text, so each must already hold a number. This
        /// must run before GetDataFromInletStreams, which divides by number_of_pumps.
        /// </summary>
        public int LoadSavedPumpData(JALTELINMillPump calling_class_)
        {
            this.number_of_pumps = calling_class_.NumberOfPumps;
            if (this.number_of_pumps < 1)
            {
                this.number_of_pumps = 1;
            }
            this.design_factor = double.Parse(calling_class_.DesignFactor12.Fraction);
            if (this.design_factor < 0.01)
            {
                this.design_factor = 1.0;
            }

            this.selected_pump_category = calling_class_.PumpCategory;
            this.selected_pump_category_id = calling_class_.PumpCategoryID;
            this.selected_pump_model = calling_class_.PumpModel;
            this.selected_pump_model_id = calling_class_.PumpModelID;
            this.selected_pump_suction_diameter = double.Parse(calling_class_.PumpSuctionDiameter.Length);
            this.selected_pump_discharge_diameter = double.Parse(calling_class_.PumpDischargeDiameter.Length);
            this.selected_pump_impeller_vanes = calling_class_.PumpImpellerVanes;
            this.selected_pump_impeller_diameter = double.Parse(calling_class_.PumpImpellerDiameter.Length);
            this.selected_pump_max_solids_size = double.Parse(calling_class_.PumpImpellerMaxSolidsSize.Length);
            this.selected_pump_impeller_curve = calling_class_.PumpImpellerCurve;
            this.selected_pump_impeller_revision = calling_class_.PumpImpellerRevision;
            this.selected_head = double.Parse(calling_class_.PumpHead.Length);
            // The speed and efficiency lookups search the curves for this head, so a near-zero
            // head is replaced with 50 before anything interpolates on it.
            if (this.selected_head < 0.01)
            {
                this.selected_head = 50.0;
            }

            // The head ratio is a divisor in the speed, efficiency and chart code. Values under
            // 0.01 therefore become 1.0, meaning no derating.
            this.selected_head_ratio = double.Parse(calling_class_.HeadRatio.Fraction);
            if (this.selected_head_ratio < 0.01)
            {
                this.selected_head_ratio = 1.0;
            }

            // The froth factor multiplies the power directly, so it is held at 1 or more. For
            // example, 0.5 becomes 1.
            this.selected_froth_factor = calling_class_.FrothFactor;
            if (this.selected_froth_factor < 1)
            {
                this.selected_froth_factor = 1;
            }

            this.selected_pipe_material = calling_class_.PipeMaterial;
            this.selected_inner_diameter = double.Parse(calling_class_.InnerPipeDiameter.Length);
            this.selected_static_head = double.Parse(calling_class_.StaticHead.Length);
            this.selected_outlet_pressure = double.Parse(calling_class_.OutletPressure.Pressure);
            this.selected_volflow = double.Parse(calling_class_.DynamicCalcFlow.VolumeFlow);
            this.selected_straight_length = double.Parse(calling_class_.StraightPipeLength.Length);
            this.selected_num_short_bends = calling_class_.NumShortBends;
            this.selected_num_long_bends = calling_class_.NumLongBends;
            this.selected_num_elbows = calling_class_.NumElbows;
            this.selected_num_tees = calling_class_.NumTees;
            this.selected_num_rubber_bends = calling_class_.NumRubberBends;
            this.dynamic_frictionlosses = calling_class_.CalculatedFrictionLosses;
            this.calculated_dynamic_head = calling_class_.CalculatedDynamicHead;

            // Clamped into the range CalculateHeadRatio accepts (above 199.9 and below 2520.1).
            // That method then computes new factors instead of leaving a ratio of 1.0. Example:
            // 150 becomes 200, and 3000 becomes 2520.
            this.hr_impeller_diameter = double.Parse(calling_class_.HeadRatioImpellerDiameter.Length);
            if(this.hr_impeller_diameter < 200)
            {
                this.hr_impeller_diameter = 200;
            }
            if(this.hr_impeller_diameter > 2520)
            {
                this.hr_impeller_diameter = 2520;
            }
            // Kept within 0.05..100 for the same range check in CalculateHeadRatio. For example,
            // 0.01 becomes 0.05.
            this.hr_psd_d50 = double.Parse(calling_class_.HeadRatioPsdD50.Percentage);
            if (this.hr_psd_d50 < 0.05)
            {
                this.hr_psd_d50 = 0.05;
            }
            if (this.hr_psd_d50 > 100)
            {
                this.hr_psd_d50 = 100;
            }
            this.hr_solids_sg = double.Parse(calling_class_.HeadRatioSolidsSG.Density);
            this.hr_solids_percent = double.Parse(calling_class_.HeadRatioSolidsPercent.Percentage);
            this.hr_solids_percent_sub75 = double.Parse(calling_class_.HeadRatioSolidsPercentSub75.Percentage);
            // The head ratio factors and ratios are read back as last stored, not recomputed here.
            // CalculateHeadRatio overwrites them when its inputs are in range.
            this.hr_uncorrected_head_ratio = calling_class_.HeadRatioUncorrectedHeadRatio;
            this.hr_solids_sg_correction = calling_class_.HeadRatioSolidsSGCorrectionFactor;
            this.hr_solids_conc_correction = calling_class_.HeadRatioSolidsConcCorrectionFactor;
            this.hr_fines_correction = calling_class_.HeadRatioFinesCorrectionFactor;
            this.hr_corrected_head_ratio = calling_class_.HeadRatioCorrectedHeadRatio;

            return 0;
        }

        /// <summary>
        /// Writes the fields back to the unit, the reverse of LoadSavedPumpData, plus the
        /// performance results. Numbers become strings through ToString, which uses the current
        /// culture as double.Parse does on load, so values round-trip under the same culture. Unit
        /// labels are fixed strings that match the units the Calculate methods produce. PumpHead
        /// and HeadRatio get no unit assignment here.
        /// </summary>
        public int SavePumpData(JALTELINMillPump calling_class_)
        {
            calling_class_.NumberOfPumps = this.number_of_pumps;
            calling_class_.DesignFactor12.Fraction = this.design_factor.ToString();

            calling_class_.PumpCategory = this.selected_pump_category;
            calling_class_.PumpCategoryID = this.selected_pump_category_id;
            calling_class_.PumpModel = this.selected_pump_model;
            calling_class_.PumpModelID = this.selected_pump_model_id;
            calling_class_.PumpSuctionDiameter.Length = this.selected_pump_suction_diameter.ToString();
            calling_class_.PumpSuctionDiameter.Unit = "mm";
            calling_class_.PumpDischargeDiameter.Length = this.selected_pump_discharge_diameter.ToString();
            calling_class_.PumpDischargeDiameter.Unit = "mm";
            calling_class_.PumpImpellerVanes = this.selected_pump_impeller_vanes;
            calling_class_.PumpImpellerDiameter.Length = this.selected_pump_impeller_diameter.ToString();
            calling_class_.PumpImpellerDiameter.Unit = "mm";
            calling_class_.PumpImpellerMaxSolidsSize.Length = this.selected_pump_max_solids_size.ToString();
            calling_class_.PumpImpellerMaxSolidsSize.Unit = "mm";
            calling_class_.PumpImpellerCurve = this.selected_pump_impeller_curve;
            calling_class_.PumpImpellerRevision = this.selected_pump_impeller_revision;
            calling_class_.PumpHead.Length = this.selected_head.ToString();
            calling_class_.HeadRatio.Fraction = this.selected_head_ratio.ToString();
            calling_class_.FrothFactor = this.selected_froth_factor;

            // These are outputs of CalculateSelectedPumpPerformane. Saving before it has run
            // stores zeros.
            calling_class_.SelectedPumpFlowPerPump.VolumeFlow = this.pump_perf_flow_per_pump.ToString();
            calling_class_.SelectedPumpFlowPerPump.Unit = "m3/h";
            calling_class_.SelectedPumpSuctionVelocity.Speed = this.pump_perf_suction_velocity.ToString();
            calling_class_.SelectedPumpSuctionVelocity.Unit = "m/s";
            calling_class_.SelectedPumpDischargeVelocity.Speed = this.pump_perf_discharge_velocity.ToString();
            calling_class_.SelectedPumpDischargeVelocity.Unit = "m/s";
            calling_class_.SelectedPumpEfficiency.Percentage = this.pump_perf_efficiency.ToString();
            calling_class_.SelectedPumpSpeed.RotationSpeed = this.pump_perf_speed.ToString();
            calling_class_.SelectedPumpSpeed.Unit = "RPM";
            calling_class_.SelectedPumpNPSHr.Length = this.pump_perf_npshr.ToString();
            calling_class_.SelectedPumpNPSHr.Unit = "m";
            calling_class_.SelectedPumpPower.Power = this.pump_perf_power.ToString();
            calling_class_.SelectedPumpPower.Unit = "kW";

            calling_class_.PipeMaterial = this.selected_pipe_material;
            calling_class_.InnerPipeDiameter.Length = this.selected_inner_diameter.ToString();
            calling_class_.InnerPipeDiameter.Unit = "mm";
            calling_class_.StaticHead.Length = this.selected_static_head.ToString();
            calling_class_.StaticHead.Unit = "m";
            calling_class_.OutletPressure.Pressure = this.selected_outlet_pressure.ToString();
            calling_class_.OutletPressure.Unit = "kPa";
            calling_class_.DynamicCalcFlow.VolumeFlow = this.selected_volflow.ToString();
            calling_class_.DynamicCalcFlow.Unit = "m3/h";
            calling_class_.StraightPipeLength.Length = this.selected_straight_length.ToString();
            calling_class_.StraightPipeLength.Unit = "m";
            calling_class_.NumShortBends = this.selected_num_short_bends;
            calling_class_.NumLongBends = this.selected_num_long_bends;
            calling_class_.NumElbows = this.selected_num_elbows;
            calling_class_.NumTees = this.selected_num_tees;
            calling_class_.NumRubberBends = this.selected_num_rubber_bends;
            calling_class_.CalculatedFrictionLosses = this.dynamic_frictionlosses;
            calling_class_.CalculatedDynamicHead = this.calculated_dynamic_head;

            calling_class_.HeadRatioImpellerDiameter.Length = this.hr_impeller_diameter.ToString();
            calling_class_.HeadRatioImpellerDiameter.Unit = "mm";
            calling_class_.HeadRatioPsdD50.Percentage = this.hr_psd_d50.ToString();
            calling_class_.HeadRatioSolidsSG.Density = this.hr_solids_sg.ToString();
            calling_class_.HeadRatioSolidsPercent.Percentage = this.hr_solids_percent.ToString();
            calling_class_.HeadRatioSolidsPercentSub75.Percentage = this.hr_solids_percent_sub75.ToString();
            calling_class_.HeadRatioUncorrectedHeadRatio = this.hr_uncorrected_head_ratio;
            calling_class_.HeadRatioSolidsSGCorrectionFactor = this.hr_solids_sg_correction;
            calling_class_.HeadRatioSolidsConcCorrectionFactor = this.hr_solids_conc_correction;
            calling_class_.HeadRatioFinesCorrectionFactor = this.hr_fines_correction;
            calling_class_.HeadRatioCorrectedHeadRatio = this.hr_corrected_head_ratio;

            return 0;
        }

        /// <summary>
        /// Loads all eleven curve and fitting tables from resources embedded in the ZenleTor
        /// assembly, each through ReadDataFile. Returns 1 only when the assembly reference is null,
        /// otherwise 0. Resource names are full manifest names, so renaming a file or its folder
        /// changes them. GetManifestResourceStream then returns null, which the StreamReader in
        /// ReadDataFile rejects with an exception. Every table lookup in this class depends on
        /// these tables, so this runs before pump selection, the Calculate methods and
        /// UpdatePumpCurve.
        /// </summary>
        public int LoadPumpListData()
        {
            int status = 0;

            Assembly MyAssembly = Assembly.Load("ZenleTor");
            if (MyAssembly != null)
            {
                Stream table_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_Category.pmp");
                tbl_pump_category = ReadDataFile(table_stream);
                Stream table2_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_ImpellerMaster.pmp");
                tbl_pump_impeller_master = ReadDataFile(table2_stream);
                Stream table3_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_SpeedsHeads.pmp");
                tbl_pump_speed_heads = ReadDataFile(table3_stream);
                Stream table4_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_ISOs.pmp");
                tbl_pump_iso = ReadDataFile(table4_stream);
                Stream table5_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_ISO_DataPoints.pmp");
                tbl_pump_iso_pnts = ReadDataFile(table5_stream);
                Stream table6_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_NPSHs.pmp");
                tbl_pump_npsh = ReadDataFile(table6_stream);
                Stream table7_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_NPSH_DataPoints.pmp");
                tbl_pump_npsh_pnts = ReadDataFile(table7_stream);
                Stream table8_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_BEPs.pmp");
                tbl_pump_bep = ReadDataFile(table8_stream);
                Stream table9_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_Pump_BEP_DataPoints.pmp");
                tbl_pump_bep_pnts = ReadDataFile(table9_stream);
                Stream table10_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_TDH_CFactor.pmp");
                tbl_tdh_cfactor = ReadDataFile(table10_stream);
                Stream table11_stream = MyAssembly.GetManifestResourceStream("ZenleTor.Resources.PumpDataFiles.Tbl_TDH_Pipe_Fitting.pmp");
                tbl_tdh_pipe_fitting = ReadDataFile(table11_stream);
            }
            else
            {
                status = 1;
                return status;
            }

            return status;
        }

        /// <summary>
        /// Fills the selected pump's sizes and impeller details from the impeller master row whose
        /// IMP_ID equals selected_pump_model_id exactly. Inch columns are multiplied by 25.4, so a
        /// 6 in suction becomes 152.4 mm. All rows are scanned: if several share the ID the last
        /// one wins, and if none matches the fields keep their previous values. It always returns
        /// 0.
        /// </summary>
        public int UpdateSelectedPumpParameterFromDB()
        {
            int status = 0;

            DataTable dt_pump_model = tbl_pump_impeller_master;

            foreach (DataRow dr in dt_pump_model.Rows)
            {
                string impeller_id = (string)dr["IMP_ID"];
                if(impeller_id == this.selected_pump_model_id)
                {
                    this.selected_pump_suction_diameter = double.Parse((string)dr["PM_SUCTION_US"]) * 25.4;
                    this.selected_pump_discharge_diameter = double.Parse((string)dr["PM_DISCHARGE_US"]) * 25.4;
                    this.selected_pump_impeller_vanes = (string)dr["IMP_VANES"];
                    this.selected_pump_impeller_diameter = double.Parse((string)dr["IMP_DIAMETER"]) * 25.4;
                    this.selected_pump_max_solids_size = double.Parse((string)dr["IMP_USSOLIDS"]) * 25.4;
                    this.selected_pump_impeller_curve = (string)dr["IMP_CURVE"];
                    this.selected_pump_impeller_revision = (string)dr["IMP_REVISION"];
                }
            }

            return status;
        }

        // calculate functions
        public int CalculateSelectedPumpPerformane()
        {
            // Runs the per-pump steps in dependency order. Flow per pump comes first because every
            // later step reads it, and efficiency comes before power, which divides by it. Speed,
            // efficiency and NPSHr read the curve tables and the selected head, and power also
            // needs feed_slurry_sg from GetDataFromInletStreams. The step status codes are not
            // checked, and 0 is returned.
            int status = 0;

            CalculateFlowPerPump();
            CalculateSuctionVelocity();
            CalculateDischargeVelocity();
            CalculatePumpSpeed();
            CalculateEfficiency();
            CalculateNPSHr();
            CalculatePower();

            return status;
        }

        public int CalculateFlowPerPump()
        {
            int status = 0;

            // Example: 300 m3/h over 2 pumps gives 150 m3/h each. GetDataFromInletStreams sets the
            // same value, so this repeats the division using the current number_of_pumps and
            // feed_volflow.
            this.pump_perf_flow_per_pump = this.feed_volflow / this.number_of_pumps;

            return status;
        }

        public int CalculateSuctionVelocity()
        {
            int status = 0;

            // Flow is divided by 0.22713 to get US gpm, and the diameter by 25.4 to get inches,
            // the units of the velocity formula. 0.408 × gpm / in² gives ft/s, and × 0.3048 gives
            // m/s. Example: 100 m3/h is 440.3 gpm, so a 152.4 mm (6 in) suction gives 0.408 ×
            // 440.3 / 36 = 4.99 ft/s, or 1.52 m/s. A zero diameter gives an infinite velocity.
            double flow_gpm = this.pump_perf_flow_per_pump / 0.22713; 
            double suction_size_in = this.selected_pump_suction_diameter / 25.4;

            double velocity_calc = 0.408 * flow_gpm / Math.Pow(suction_size_in, 2.0);
            this.pump_perf_suction_velocity = velocity_calc * 0.3048;

            return status;
        }

        public int CalculateDischargeVelocity()
        {
            int status = 0;

            // Same conversion as the suction velocity but using the discharge diameter. A
            // discharge half the suction size gives four times the velocity.
            double flow_gpm = this.pump_perf_flow_per_pump / 0.22713;
            double discharge_size_in = this.selected_pump_discharge_diameter / 25.4;

            double velocity_calc = 0.408 * flow_gpm / Math.Pow(discharge_size_in, 2.0);
            this.pump_perf_discharge_velocity = velocity_calc * 0.3048;

            return status;
        }

        public int CalculatePumpSpeed()
        {
            int status = 0;

            // The Select count sizes both arrays, and the loop below then picks rows by exact
            // string equality, so both must pick the same rows. More matches in the loop would
            // overrun the arrays. Fewer would leave zero entries at the end that still take part
            // in the interpolation.
            DataRow[] speed_heads_pnts = tbl_pump_speed_heads.Select("SPD_FK_IMP_ID = '" + this.selected_pump_model_id + "'");
            int count = speed_heads_pnts.Length;
            double[] speed_array = new double[count];
            double[] head_array = new double[count];
            int i = 0;

            // Each matching row is one speed curve and yields two entries: its speed, and the head
            // it gives at the current flow per pump. This table spells equation types as "1.0" and
            // so on, while the contour tables use "1". The comparison is exact text.
            foreach (DataRow dr in tbl_pump_speed_heads.Rows)
            {
                string imp_id = (string)dr["SPD_FK_IMP_ID"];
                if (imp_id == this.selected_pump_model_id)
                {
                    speed_array[i] = double.Parse((string)dr["SPD_SPEED"]);
                    double head_ft = 0.0;
                    string equation_type = (string)dr["iHEAD_EQUATION_TYPE"];
                    // Types 1.0 and 2.0 are a ninth-order polynomial in flow, C0 + C1·Q + … +
                    // C9·Q⁹; types 3.0 and 4.0 are a power law a·Q^b. Type 0.0 leaves the head at
                    // 0. Any other type shows a warning box and also leaves 0, which still enters
                    // head_array.
                    if(equation_type == "1.0" || equation_type == "2.0")
                    {
                        head_ft =  double.Parse((string)dr["iHEAD_C0"]) * Math.Pow(this.pump_perf_flow_per_pump, 0.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C1"]) * Math.Pow(this.pump_perf_flow_per_pump, 1.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C2"]) * Math.Pow(this.pump_perf_flow_per_pump, 2.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C3"]) * Math.Pow(this.pump_perf_flow_per_pump, 3.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C4"]) * Math.Pow(this.pump_perf_flow_per_pump, 4.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C5"]) * Math.Pow(this.pump_perf_flow_per_pump, 5.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C6"]) * Math.Pow(this.pump_perf_flow_per_pump, 6.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C7"]) * Math.Pow(this.pump_perf_flow_per_pump, 7.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C8"]) * Math.Pow(this.pump_perf_flow_per_pump, 8.0);
                        head_ft = head_ft + double.Parse((string)dr["iHEAD_C9"]) * Math.Pow(this.pump_perf_flow_per_pump, 9.0);
                    }
                    else if (equation_type == "3.0" || equation_type == "4.0")
                    {
                        double a = double.Parse((string)dr["iHEAD_C0"]);
                        double b = double.Parse((string)dr["iHEAD_C1"]);
                        head_ft = a * Math.Pow(this.pump_perf_flow_per_pump, b);
                    }
                    else if(equation_type == "0.0")
                    {
                    }
                    else
                    {
                        MessageBox.Show("Warning, no data found!");
                    }
                    // The table fit gives heads in feet, which are stored in metres (× 0.3048),
                    // the unit of selected_head.
                    head_array[i] = head_ft * 0.3048; // convert to m
                    i++;
                }
            }

            // The pump is matched against the derated head: the duty head divided by the head
            // ratio, so 50 m with a ratio of 0.8 needs 62.5 m. The speed is interpolated between
            // the speed curves whose heads bracket that value, or extrapolated past the end
            // curves. head_array must run one way in row order, since linear_interpolate judges
            // direction from its first and last entries.
            double required_head = this.selected_head / this.selected_head_ratio;

            this.pump_perf_speed =linear_interpolate(required_head, head_array, speed_array, "linear");

            return status;
        }

        /// <summary>
        /// For each efficiency contour of the impeller, finds the flow at which the contour reaches
        /// the derated head, then interpolates efficiency between contours at the flow per pump.
        /// Types 1–2 (polynomial) and 3–4 (power law) are sampled at 21 flows; type 0 uses stored
        /// points. A contour with any other type keeps a contour_flow of 0, which still enters the
        /// final lookup. Efficiency stays in the table's percent, which CalculatePower divides by
        /// 100.
        /// </summary>
        public int CalculateEfficiency()
        {
            int status = 0;

            double required_head = this.selected_head / this.selected_head_ratio;

            DataRow[] speed_efficiency_pnts = tbl_pump_iso.Select("iISO_FK_IMP_ID = '" + this.selected_pump_model_id + "'");
            int count = speed_efficiency_pnts.Length;
            double[] contour_efficiency = new double[count];
            double[] contour_flow = new double[count];
            int i = 0;

            foreach (DataRow dr in tbl_pump_iso.Rows)
            {
                string imp_id = (string)dr["iISO_FK_IMP_ID"];
                if (imp_id == this.selected_pump_model_id)
                {
                    // Efficiency values are kept as stored. Only flows and heads are converted to
                    // m3/h and metres.
                    contour_efficiency[i] = double.Parse((string)dr["iISO_EFFICIENCY"]);
                    double min_flow = double.Parse((string)dr["iISO_MIN_FLOW"]);
                    // Twenty equal steps give 21 samples including both ends; for example, min 100
                    // and max 500 gives steps of 20. Each polynomial is evaluated on the table
                    // flow, and only afterwards is that flow converted to m3/h.
                    double delta_flow = (double.Parse((string)dr["iISO_MAX_FLOW"]) - min_flow) / 20.0;
                    string equation_type = (string)dr["iISO_Equation_Type"];

                    if (equation_type == "1" || equation_type == "2")
                    {
                        double[] flow_t = new double[21];
                        double[] head_t = new double[21];
                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow_t[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = double.Parse((string)dr["iISO_C0"]) * Math.Pow(flow_t[qq], 0.0);
                            comp = comp + double.Parse((string)dr["iISO_C1"]) * Math.Pow(flow_t[qq], 1.0);
                            comp = comp + double.Parse((string)dr["iISO_C2"]) * Math.Pow(flow_t[qq], 2.0);
                            comp = comp + double.Parse((string)dr["iISO_C3"]) * Math.Pow(flow_t[qq], 3.0);
                            comp = comp + double.Parse((string)dr["iISO_C4"]) * Math.Pow(flow_t[qq], 4.0);
                            comp = comp + double.Parse((string)dr["iISO_C5"]) * Math.Pow(flow_t[qq], 5.0);
                            comp = comp + double.Parse((string)dr["iISO_C6"]) * Math.Pow(flow_t[qq], 6.0);
                            comp = comp + double.Parse((string)dr["iISO_C7"]) * Math.Pow(flow_t[qq], 7.0);
                            comp = comp + double.Parse((string)dr["iISO_C8"]) * Math.Pow(flow_t[qq], 8.0);
                            comp = comp + double.Parse((string)dr["iISO_C9"]) * Math.Pow(flow_t[qq], 9.0);
                            flow_t[qq] = flow_t[qq] * 0.22713; // convert to m3/h
                            head_t[qq] = comp * 0.3048; // convert to m 
                        }

                        // Inverts the sampled contour, using head as the lookup axis and flow as
                        // the result. The segment is picked by the first sample that reaches the
                        // head in the curve's overall direction, so a contour whose head turns
                        // back is resolved at that first crossing.
                        contour_flow[i] = linear_interpolate(required_head, head_t, flow_t, "linear");

                    }
                    else if (equation_type == "3" || equation_type == "4")
                    {
                        double[] flow_t = new double[21];
                        double[] head_t = new double[21];
                        double a = double.Parse((string)dr["iISO_C0"]);
                        double b = double.Parse((string)dr["iISO_C1"]);
                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow_t[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = a * Math.Pow(flow_t[qq], b);
                            flow_t[qq] = flow_t[qq] * 0.22713;
                            head_t[qq] = comp * 0.3048;
                        }

                        contour_flow[i] = linear_interpolate(required_head, head_t, flow_t, "linear");

                    }
                    else if (equation_type == "0")
                    {

                        double[] flow_t = null;
                        double[] eff_t = null;
                        string iso_id = (string)dr["iISO_ID"];
                        // Type 0 contours take their points from the point table by the contour's
                        // iISO_ID, in the order Select returns them. Columns are read by position:
                        // 2 is flow, converted to m3/h, and 3 is head, converted to m.
                        DataRow[] iso_pnts = tbl_pump_iso_pnts.Select("iISO_PT_FK_iISO_ID = '" + iso_id + "'");
                        int count_iso_pnts = iso_pnts.Length;
                        flow_t = new double[count_iso_pnts];
                        eff_t = new double[count_iso_pnts];
                        int j = 0;

                        foreach (DataRow iso_dr in iso_pnts)
                        {
                            flow_t[j] = double.Parse((string)iso_dr[2]) * 0.22713;  // convert to m3/h
                            eff_t[j] = double.Parse((string)iso_dr[3]) * 0.3048;    // convert to m
                            j++;
                        }

                        contour_flow[i] = linear_interpolate(required_head, eff_t, flow_t, "linear");  // y, x , interp x(y), "linear"
                    }

                    i++;
                }
            }

            // The flows in contour_flow must run one way in table row order for this lookup
            // to pick the right pair.
            this.pump_perf_efficiency = linear_interpolate(this.pump_perf_flow_per_pump, contour_flow, contour_efficiency, "linear");

            return status;
        }

        /// <summary>
        /// Follows the same steps as CalculateEfficiency on the NPSH contours: each contour's flow
        /// at the head is found, then NPSHr is interpolated between contours at the flow per pump.
        /// Unlike efficiency, the lookup head is the duty head itself, not divided by the head
        /// ratio. Type 0 point lists come from the NPSH point table by iNPSH_ID.
        /// </summary>
        public int CalculateNPSHr()
        {
            int status = 0;

            // Example: with a 50 m duty head and a 0.8 ratio, efficiency looks up 62.5 m, but this
            // lookup uses 50 m.
            double required_head = this.selected_head;

            DataRow[] speed_npshr_pnts = tbl_pump_npsh.Select("iNPSH_FK_IMP_ID = '" + this.selected_pump_model_id + "'");
            int count = speed_npshr_pnts.Length;
            double[] contour_npsh = new double[count];
            double[] contour_flow = new double[count];
            int i = 0;

            foreach (DataRow dr in tbl_pump_npsh.Rows)
            {
                string imp_id = (string)dr["iNPSH_FK_IMP_ID"];
                if (imp_id == this.selected_pump_model_id)
                {
                    // Each contour's NPSH value, converted to m.
                    contour_npsh[i] = double.Parse((string)dr["iNPSH_NPSH"]) * 0.3048;
                    double min_flow = double.Parse((string)dr["iNPSH_MIN_FLOW"]);
                    double delta_flow = (double.Parse((string)dr["iNPSH_MAX_FLOW"]) - min_flow) / 20.0;
                    string equation_type = (string)dr["iNPSH_EQUATION_TYPE"];

                    if (equation_type == "1" || equation_type == "2")
                    {
                        double[] flow_t = new double[21];
                        double[] head_t = new double[21];
                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow_t[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = double.Parse((string)dr["iNPSH_C0"]) * Math.Pow(flow_t[qq], 0.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C1"]) * Math.Pow(flow_t[qq], 1.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C2"]) * Math.Pow(flow_t[qq], 2.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C3"]) * Math.Pow(flow_t[qq], 3.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C4"]) * Math.Pow(flow_t[qq], 4.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C5"]) * Math.Pow(flow_t[qq], 5.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C6"]) * Math.Pow(flow_t[qq], 6.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C7"]) * Math.Pow(flow_t[qq], 7.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C8"]) * Math.Pow(flow_t[qq], 8.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C9"]) * Math.Pow(flow_t[qq], 9.0);
                            flow_t[qq] = flow_t[qq] * 0.22713; // convert to m3/h
                            head_t[qq] = comp * 0.3048; // convert to m 
                        }

                        contour_flow[i] = linear_interpolate(required_head, head_t, flow_t, "linear");

                    }
                    else if (equation_type == "3" || equation_type == "4")
                    {
                        double[] flow_t = new double[21];
                        double[] head_t = new double[21];
                        double a = double.Parse((string)dr["iNPSH_C0"]);
                        double b = double.Parse((string)dr["iNPSH_C1"]);
                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow_t[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = a * Math.Pow(flow_t[qq], b);
                            flow_t[qq] = flow_t[qq] * 0.22713;
                            head_t[qq] = comp * 0.3048;
                        }

                        contour_flow[i] = linear_interpolate(required_head, head_t, flow_t, "linear");

                    }
                    else if (equation_type == "0")
                    {

                        double[] flow_t = null;
                        double[] npshr_t = null;
                        string npshr_id = (string)dr["iNPSH_ID"];
                        DataRow[] npshr_pnts = tbl_pump_npsh_pnts.Select("iNPSH_PT_FK_iNPSH_ID = '" + npshr_id + "'");
                        int count_pnts = npshr_pnts.Length;
                        flow_t = new double[count_pnts];
                        npshr_t = new double[count_pnts];
                        int j = 0;

                        foreach (DataRow npshr_dr in npshr_pnts)
                        {
                            // Same positional reads as the efficiency points: column 2 is flow,
                            // converted to m3/h, and column 3 is head, converted to metres.
                            flow_t[j] = double.Parse((string)npshr_dr[2]) * 0.22713;  // convert to m3/h
                            npshr_t[j] = double.Parse((string)npshr_dr[3]) * 0.3048;    // convert to m
                            j++;
                        }

                        contour_flow[i] = linear_interpolate(required_head, npshr_t, flow_t, "linear");  // y, x , interp x(y), "linear"
                    }

                    i++;
                }
            }

            // contour_flow is the lookup axis here too, so it must run one way in table row order.
            // contour_npsh values are already in metres.
            this.pump_perf_npshr = linear_interpolate(this.pump_perf_flow_per_pump, contour_flow, contour_npsh, "linear");


            return status;
        }

        /// <summary>
        /// Power in kW: flow (m3/h) × head (m) × slurry density × froth factor, divided by 367.1 ×
        /// efficiency as a fraction. Example: 100 m3/h, 50 m, 1.5, froth factor 1 and 70%
        /// efficiency give 7500 / 256.97 = 29.2 kW. It uses the undivided duty head and
        /// feed_slurry_sg from the combined stream. An efficiency of 0 gives an infinite power.
        /// </summary>
        public int CalculatePower()
        {
            int status = 0;

            double energy = pump_perf_flow_per_pump * selected_head * feed_slurry_sg * this.selected_froth_factor; // in m3/h, m, kg/m3
            double train_efficiency = this.pump_perf_efficiency / 100; // 0-1
            double eff_energy = 367.1 * train_efficiency;
            this.pump_perf_power = energy / eff_energy; // kw

            return status;
        }

        /// <summary>
        /// Redraws the pump chart from scratch. It removes every series in the first plot area,
        /// then adds one line for each speed curve (black), efficiency contour (blue), NPSH contour
        /// (red) and BEP curve (green) of the selected impeller. Last come the duty and derated
        /// points. Lines plot m3/h against metres. The first plot area must be an XYPlotArea for
        /// the axis setup at the end, and the tables and flow per pump must already be set.
        /// </summary>
        public void UpdatePumpCurve(FpChart fpChart)
        {
            // clear previous pump curve results (if any)
            while (fpChart.Model.PlotAreas[0].Series.Count > 0)
            {
                // Removing index 0 until the count reaches zero avoids changing the collection
                // while iterating over it.
                Series sr = fpChart.Model.PlotAreas[0].Series[0];
                fpChart.Model.PlotAreas[0].Series.Remove(sr);
            }

            // Color.FromArgb(255, c) makes each colour fully opaque.
            Color speedline_color = Color.FromArgb(255, Color.FromArgb(0, 0, 0));
            Color effline_color = Color.FromArgb(255, Color.FromArgb(0, 0, 255));
            Color npshrline_color = Color.FromArgb(255, Color.FromArgb(255, 0, 0));
            Color bepline_color = Color.FromArgb(255, Color.FromArgb(0, 255, 0));

            foreach (DataRow dr in tbl_pump_speed_heads.Rows)
            {
                string imp_id = (string)dr["SPD_FK_IMP_ID"];
                if (imp_id == this.selected_pump_model_id)
                {

                    XYLineSeries sdl = new XYLineSeries();
                    LabelArea lbla = new LabelArea();

                    string spd_speed = (string)dr["SPD_SPEED"];
                    double min_flow = 0.0;
                    // Speed curves are drawn from zero flow up to the row's max flow, whereas
                    // contours start at their own min flow. Types other than 1.0–4.0 leave both
                    // arrays at zero, and the series is still added as 21 points at the origin.
                    double delta_flow = (double.Parse((string)dr["SPD_MAX_FLOW"]) - min_flow) / 20.0;

                    double[] flow = new double[21];
                    double[] head = new double[21];
                    string equation_type = (string)dr["iHEAD_EQUATION_TYPE"];

                    if (equation_type == "1.0" || equation_type == "2.0")
                    {
                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = double.Parse((string)dr["iHEAD_C0"]) * Math.Pow(flow[qq], 0.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C1"]) * Math.Pow(flow[qq], 1.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C2"]) * Math.Pow(flow[qq], 2.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C3"]) * Math.Pow(flow[qq], 3.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C4"]) * Math.Pow(flow[qq], 4.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C5"]) * Math.Pow(flow[qq], 5.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C6"]) * Math.Pow(flow[qq], 6.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C7"]) * Math.Pow(flow[qq], 7.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C8"]) * Math.Pow(flow[qq], 8.0);
                            comp = comp + double.Parse((string)dr["iHEAD_C9"]) * Math.Pow(flow[qq], 9.0);
                            flow[qq] = flow[qq] * 0.22713; // convert to m3/h
                            head[qq] = comp * 0.3048; // convert to m 
                        }
                    }
                    else if (equation_type == "3.0" || equation_type == "4.0")
                    {
                        double a = double.Parse((string)dr["iHEAD_C0"]);
                        double b = double.Parse((string)dr["iHEAD_C1"]);
                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = a * Math.Pow(flow[qq], b);
                            flow[qq] = flow[qq] * 0.22713;
                            head[qq] = comp * 0.3048;
                        }
                    }

                    sdl.SmoothedLine = true; 
                    sdl.LineBorder = new SolidLine(speedline_color, 1);
                    sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                    sdl.SeriesName = "Speeds";
                    sdl.XValues.AddRange(flow);
                    sdl.YValues.AddRange(head);
                    fpChart.Model.PlotAreas[0].Series.Add(sdl);
                }
            }  // speed heads

            foreach (DataRow dr in tbl_pump_iso.Rows)
            {
                string imp_id = (string)dr["iISO_FK_IMP_ID"];
                if (imp_id == this.selected_pump_model_id)
                {

                    XYLineSeries sdl = new XYLineSeries();

                    double min_flow = double.Parse((string)dr["iISO_MIN_FLOW"]);
                    double delta_flow = (double.Parse((string)dr["iISO_MAX_FLOW"]) - min_flow) / 20.0;

                    double[] flow = new double[21];
                    double[] head = new double[21];
                    // Only types 1–4 and 0 add an efficiency series; any other type adds nothing.
                    // Type 0 draws the stored points instead of the 21 samples.
                    double[] efficiency = null;
                    double[] flow_pnt = null;
                    string equation_type = (string)dr["iISO_Equation_Type"];

                    if (equation_type == "1" || equation_type == "2")
                    {

                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = double.Parse((string)dr["iISO_C0"]) * Math.Pow(flow[qq], 0.0);
                            comp = comp + double.Parse((string)dr["iISO_C1"]) * Math.Pow(flow[qq], 1.0);
                            comp = comp + double.Parse((string)dr["iISO_C2"]) * Math.Pow(flow[qq], 2.0);
                            comp = comp + double.Parse((string)dr["iISO_C3"]) * Math.Pow(flow[qq], 3.0);
                            comp = comp + double.Parse((string)dr["iISO_C4"]) * Math.Pow(flow[qq], 4.0);
                            comp = comp + double.Parse((string)dr["iISO_C5"]) * Math.Pow(flow[qq], 5.0);
                            comp = comp + double.Parse((string)dr["iISO_C6"]) * Math.Pow(flow[qq], 6.0);
                            comp = comp + double.Parse((string)dr["iISO_C7"]) * Math.Pow(flow[qq], 7.0);
                            comp = comp + double.Parse((string)dr["iISO_C8"]) * Math.Pow(flow[qq], 8.0);
                            comp = comp + double.Parse((string)dr["iISO_C9"]) * Math.Pow(flow[qq], 9.0);
                            flow[qq] = flow[qq] * 0.22713; // convert to m3/h
                            head[qq] = comp * 0.3048; // convert to m 
                        }
                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(effline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "Efficiency";
                        sdl.XValues.AddRange(flow);
                        sdl.YValues.AddRange(head);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                    else if (equation_type == "3" || equation_type == "4")
                    {
                        double a = double.Parse((string)dr["iISO_C0"]);
                        double b = double.Parse((string)dr["iISO_C1"]);

                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = a * Math.Pow(flow[qq], b);
                            flow[qq] = flow[qq] * 0.22713;
                            head[qq] = comp * 0.3048;
                        }
                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(effline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "Efficiency";
                        sdl.XValues.AddRange(flow);
                        sdl.YValues.AddRange(head);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                    else if (equation_type == "0")
                    {

                        string npshr_id = (string)dr["iISO_ID"];
                        DataRow[] iso_pnts = tbl_pump_iso_pnts.Select("iISO_PT_FK_iISO_ID = '" + npshr_id + "'");
                        int count_pnts = iso_pnts.Length;
                        flow_pnt = new double[count_pnts];
                        efficiency = new double[count_pnts];
                        int jj = 0;

                        foreach (DataRow npshr_dr in iso_pnts)
                        {
                            flow_pnt[jj] = double.Parse((string)npshr_dr[2]) * 0.22713;  // convert to m3/h
                            efficiency[jj] = double.Parse((string)npshr_dr[3]) * 0.3048;    // convert to m
                            jj++;
                        }

                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(effline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "Efficiency";
                        sdl.XValues.AddRange(flow_pnt);
                        sdl.YValues.AddRange(efficiency);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                }
            }  // ISO

            foreach (DataRow dr in tbl_pump_npsh.Rows)
            {
                string imp_id = (string)dr["iNPSH_FK_IMP_ID"];
                if (imp_id == this.selected_pump_model_id)
                {

                    XYLineSeries sdl = new XYLineSeries();

                    double min_flow = double.Parse((string)dr["iNPSH_MIN_FLOW"]);
                    double delta_flow = (double.Parse((string)dr["iNPSH_MAX_FLOW"]) - min_flow) / 20.0;

                    double[] flow = new double[21];
                    double[] head = new double[21];
                    double[] npsh = null;
                    double[] flow_pnt = null;
                    string equation_type = (string)dr["iNPSH_EQUATION_TYPE"];

                    if (equation_type == "1" || equation_type == "2")
                    {

                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = double.Parse((string)dr["iNPSH_C0"]) * Math.Pow(flow[qq], 0.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C1"]) * Math.Pow(flow[qq], 1.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C2"]) * Math.Pow(flow[qq], 2.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C3"]) * Math.Pow(flow[qq], 3.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C4"]) * Math.Pow(flow[qq], 4.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C5"]) * Math.Pow(flow[qq], 5.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C6"]) * Math.Pow(flow[qq], 6.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C7"]) * Math.Pow(flow[qq], 7.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C8"]) * Math.Pow(flow[qq], 8.0);
                            comp = comp + double.Parse((string)dr["iNPSH_C9"]) * Math.Pow(flow[qq], 9.0);
                            flow[qq] = flow[qq] * 0.22713; // convert to m3/h
                            head[qq] = comp * 0.3048; // convert to m 
                        }
                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(npshrline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "NPSHs";
                        sdl.XValues.AddRange(flow);
                        sdl.YValues.AddRange(head);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                    else if (equation_type == "3" || equation_type == "4")
                    {
                        double a = double.Parse((string)dr["iNPSH_C0"]);
                        double b = double.Parse((string)dr["iNPSH_C1"]);

                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = a * Math.Pow(flow[qq], b);
                            flow[qq] = flow[qq] * 0.22713;
                            head[qq] = comp * 0.3048;
                        }
                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(npshrline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "NPSHs";
                        sdl.XValues.AddRange(flow);
                        sdl.YValues.AddRange(head);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                    else if (equation_type == "0")
                    {
                        string npshr_id = (string)dr["iNPSH_ID"];
                        DataRow[] npshr_pnts = tbl_pump_npsh_pnts.Select("iNPSH_PT_FK_iNPSH_ID = '" + npshr_id + "'");
                        int count_pnts = npshr_pnts.Length;
                        flow_pnt = new double[count_pnts];
                        npsh = new double[count_pnts];
                        int jj = 0;

                        foreach (DataRow npshr_dr in npshr_pnts)
                        {
                            flow_pnt[jj] = double.Parse((string)npshr_dr[2]) * 0.22713;  // convert to m3/h
                            npsh[jj] = double.Parse((string)npshr_dr[3]) * 0.3048;    // convert to m
                            jj++;
                        }

                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(npshrline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "NPSHs";
                        sdl.XValues.AddRange(flow_pnt);
                        sdl.YValues.AddRange(npsh);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                }
            }  // NPSHr

            foreach (DataRow dr in tbl_pump_bep.Rows)
            {
                string imp_id = (string)dr["iBEP_FK_IMP_ID"];
                if (imp_id == this.selected_pump_model_id)
                {

                    XYLineSeries sdl = new XYLineSeries();

                    // BEP rows use the same min-to-max sampling. Their y values are converted with
                    // 0.3048 like the heads, and type 0 points come from the BEP point table by
                    // iBEP_ID.
                    double min_flow = double.Parse((string)dr["iBEP_MIN_FLOW"]);
                    double delta_flow = (double.Parse((string)dr["iBEP_MAX_FLOW"]) - min_flow) / 20.0;

                    double[] flow = new double[21];
                    double[] power = new double[21];
                    double[] bep = null;
                    double[] flow_pnt = null;
                    string equation_type = (string)dr["iBEP_EQUATION_TYPE"];

                    if (equation_type == "1" || equation_type == "2")
                    {

                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = double.Parse((string)dr["iBEP_C0"]) * Math.Pow(flow[qq], 0.0);
                            comp = comp + double.Parse((string)dr["iBEP_C1"]) * Math.Pow(flow[qq], 1.0);
                            comp = comp + double.Parse((string)dr["iBEP_C2"]) * Math.Pow(flow[qq], 2.0);
                            comp = comp + double.Parse((string)dr["iBEP_C3"]) * Math.Pow(flow[qq], 3.0);
                            comp = comp + double.Parse((string)dr["iBEP_C4"]) * Math.Pow(flow[qq], 4.0);
                            comp = comp + double.Parse((string)dr["iBEP_C5"]) * Math.Pow(flow[qq], 5.0);
                            comp = comp + double.Parse((string)dr["iBEP_C6"]) * Math.Pow(flow[qq], 6.0);
                            comp = comp + double.Parse((string)dr["iBEP_C7"]) * Math.Pow(flow[qq], 7.0);
                            comp = comp + double.Parse((string)dr["iBEP_C8"]) * Math.Pow(flow[qq], 8.0);
                            comp = comp + double.Parse((string)dr["iBEP_C9"]) * Math.Pow(flow[qq], 9.0);
                            flow[qq] = flow[qq] * 0.22713; // convert to m3/h
                            power[qq] = comp * 0.3048; // convert to m 
                        }
                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(bepline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "BEP";
                        sdl.XValues.AddRange(flow);
                        sdl.YValues.AddRange(power);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                    else if (equation_type == "3" || equation_type == "4")
                    {
                        double a = double.Parse((string)dr["iBEP_C0"]);
                        double b = double.Parse((string)dr["iBEP_C1"]);

                        double comp = 0.0;
                        for (int qq = 0; qq <= 20; qq++)
                        {
                            flow[qq] = min_flow + (((double)qq) * delta_flow);
                            comp = a * Math.Pow(flow[qq], b);
                            flow[qq] = flow[qq] * 0.22713;
                            power[qq] = comp * 0.3048;
                        }
                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(bepline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "BEP";
                        sdl.XValues.AddRange(flow);
                        sdl.YValues.AddRange(power);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                    else if (equation_type == "0")
                    {
                        string npshr_id = (string)dr["iBEP_ID"];
                        DataRow[] npshr_pnts = tbl_pump_bep_pnts.Select("iBEP_PT_FK_iBEP_ID = '" + npshr_id + "'");
                        int count_pnts = npshr_pnts.Length;
                        flow_pnt = new double[count_pnts];
                        bep = new double[count_pnts];
                        int jj = 0;

                        foreach (DataRow npshr_dr in npshr_pnts)
                        {
                            flow_pnt[jj] = double.Parse((string)npshr_dr[2]) * 0.22713;  // convert to m3/h
                            bep[jj] = double.Parse((string)npshr_dr[3]) * 0.3048;    // convert to m
                            jj++;
                        }

                        sdl.SmoothedLine = true;
                        sdl.LineBorder = new SolidLine(bepline_color, 1);
                        sdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 0.1F);
                        sdl.SeriesName = "BEP";
                        sdl.XValues.AddRange(flow_pnt);
                        sdl.YValues.AddRange(bep);
                        fpChart.Model.PlotAreas[0].Series.Add(sdl);
                    }
                }
            }  // BEP

            // The duty point is plotted at the undivided duty head, and the derated point at the
            // head divided by the ratio, both at the flow per pump. The gap between the two
            // markers shows the effect of the head ratio.
            XYPointSeries psdl = new XYPointSeries();
            psdl.PointMarker = new BuiltinMarker(MarkerShape.TriangleOne, 5f /*dot size*/);
            psdl.SeriesName = "Duty point";
            psdl.XValues.Add(this.pump_perf_flow_per_pump);
            psdl.YValues.Add(this.selected_head);
            fpChart.Model.PlotAreas[0].Series.Add(psdl);

            XYPointSeries psdl2 = new XYPointSeries();
            psdl2.PointMarker = new BuiltinMarker(MarkerShape.Square, 5f /*dot size*/);
            psdl2.SeriesName = "Derated point";
            psdl2.XValues.Add(this.pump_perf_flow_per_pump);
            psdl2.YValues.Add(this.selected_head / this.selected_head_ratio);
            fpChart.Model.PlotAreas[0].Series.Add(psdl2);


            ((XYPlotArea)fpChart.Model.PlotAreas[0]).XAxes[0].AutoMaximum = true;
            ((XYPlotArea)fpChart.Model.PlotAreas[0]).XAxes[0].AutoMinimum = true;
            ((XYPlotArea)fpChart.Model.PlotAreas[0]).YAxes[0].AutoMaximum = true;
            ((XYPlotArea)fpChart.Model.PlotAreas[0]).YAxes[0].AutoMinimum = true;

        }

        /// <summary>
        /// Adds the static head, the friction term held in friction_losses_m and the head
        /// equivalent of the outlet pressure. Friction and total are stored after dividing by
        /// 0.3048. The pressure goes from kPa to psi (× 0.1450377), to feet of water (× 2.31), to
        /// metres: 100 kPa gives 14.50 psi, 33.5 ft, 10.21 m. The static head is multiplied by
        /// 0.3048 and later divided by it, so a static head of 10 with 100 kPa stores 10 + 0 + 33.5
        /// = 43.5.
        /// </summary>
        public int CalculateDynamicHead()
        {
            int status = 0;

            double static_head_m = this.selected_static_head * 0.3048;
            double outlet_pressure_psi = this.selected_outlet_pressure * 0.1450377377; // psi/kPa
            double outlet_pressure_head_m = outlet_pressure_psi * 2.31 * 0.3048; // in m of water
            double friction_losses_m = 0.0;
            double total_dynamic_head = static_head_m + friction_losses_m + outlet_pressure_head_m;

            this.dynamic_frictionlosses = friction_losses_m / 0.3048;
            this.calculated_dynamic_head = total_dynamic_head / 0.3048;

            return status;
        }

        private double HazenWilliams()
        {
            double friction_head = 0.0;

            double q = this.selected_volflow * 0.22713;
            double d = this.selected_inner_diameter / 25.4;

            double a = 452.0 * Math.Pow(q, 1.85);
            double b = Math.Pow(this.pipe_C_factor, 1.85) * Math.Pow(d, 4.86);
            double head_hf = a / b;

            return friction_head;
        }

        /// <summary>
        /// Estimates the head ratio for this slurry. An uncorrected ratio comes from a fit in
        /// impeller diameter and d50, and is then moved toward 1 by solids SG, concentration and
        /// fines factors. Inputs outside the diameter and d50 range skip the calculation, leaving
        /// the corrected ratio at 1.0 and the other outputs unchanged. This method does not change
        /// selected_head_ratio, which the speed, efficiency and chart code divide by.
        /// </summary>
        public int CalculateHeadRatio()
        {
            int status = 0;

            this.hr_corrected_head_ratio = 1.0;
            double impeller_diameter = this.hr_impeller_diameter;
            double psd_d50 = this.hr_psd_d50;
            double solids_sg = this.hr_solids_sg;
            double solids_percent = this.hr_solids_percent;
            double solids_percent_sub75 = this.hr_solids_percent_sub75;


            // These bounds sit just outside the clamp limits in LoadSavedPumpData (200..2520 and
            // 0.05..100), so values clamped there pass.
            if(impeller_diameter > 199.9 && impeller_diameter < 2520.1 && psd_d50 > 0.0499 && psd_d50 < 100.1)
            {

                // The d50 exponent is max(-0.672, -0.083192 × ln D - 0.10579). The -0.672 cap
                // takes over above about 903 mm. Example: at D = 500 the exponent is -0.083192 ×
                // 6.215 - 0.10579 = -0.623. The uncorrected ratio is rounded to 3 decimals.
                double a_coefficient = (-3.5024 * Math.Pow(10, -10)) * Math.Pow(impeller_diameter, 2.0) + (5.2997 * Math.Pow(10, -06)) * impeller_diameter + 0.98694;
                double b_coefficient = (0.15424) - (4.2376 * Math.Pow(10, -5) * impeller_diameter) + (9175.0 / Math.Pow(impeller_diameter, 2.0));
                double abc = -0.75258 + 0.089046 * Math.Exp(-5.29 * Math.Pow(10, 8) * Math.Pow(impeller_diameter, -3.2465));
                double uncorrected_head_ratio = Math.Round(a_coefficient - b_coefficient * Math.Exp(abc * Math.Pow(psd_d50, Math.Max(-0.672, -0.083192 * Math.Log(impeller_diameter) - 0.10579))), 3);
                // The SG factor is ((SG - 1) / 1.65)^0.65, so SG 2.65 gives 1.0. An SG below 1
                // makes the base negative and the result NaN, which then carries into the
                // corrected ratio.
                double solids_sg_correction = Math.Round(Math.Pow((solids_sg - 1.0) / 1.65, 0.65), 4);

                // Volume fraction of solids from SG and mass percent, then divided by 0.15.
                // Example: SG 2.65 at 30% gives 1 / (1 - 2.65 + 8.833) = 0.1392 and a factor of
                // 0.928. At 0% solids the last term is infinite, so the fraction and the factor
                // become 0 and the corrected ratio becomes 1.
                double conc = 1.0 / (1.0 - solids_sg + (solids_sg / (solids_percent / 100.0)));
                double solids_conc_correction = Math.Round(conc / 0.15, 4);

                // (1 - value / 100) squared, as solids_percent_sub75 is a percentage like
                // solids_percent. Example: 20 gives 0.64.
                double fines_correction = Math.Round(Math.Pow(1.0 - solids_percent_sub75 / 100.0, 2.0), 4);

                hr_uncorrected_head_ratio = uncorrected_head_ratio;
                hr_solids_sg_correction = solids_sg_correction;
                hr_solids_conc_correction = solids_conc_correction;
                hr_fines_correction = fines_correction;

                // The loss (1 - uncorrected) is scaled by the three factors. Example: a loss of
                // 0.1 with factors 1.0, 0.928 and 0.64 gives 1 - 0.0594 = 0.941.
                hr_corrected_head_ratio = 1.0 - solids_sg_correction * solids_conc_correction * fines_correction * (1.0 - uncorrected_head_ratio);

            }

            return status;
        }

        // helper functions
        private DataTable ReadDataFile(Stream datafile_)
        {
            // Parses a comma-separated resource into a DataTable whose first line gives the column
            // names. All columns get the default string type. The whole stream is read at once, so
            // the while body runs a single time. The row loop stops one short of the last split
            // piece, so text after the final newline is not loaded. Values are not unquoted, so a
            // comma inside one splits it. A row with more fields than the header throws, and one
            // with fewer leaves DBNull cells that fail later string casts.
            DataTable dt = new DataTable();

            using (StreamReader reader = new StreamReader(datafile_))
            {
                while (!reader.EndOfStream)
                {
                    string datafile = reader.ReadToEnd().ToString();
                    string[] split_datafile = datafile.Split(new Char[] { '\n' });

                    for (int idi = 0; idi < split_datafile.Count() - 1; idi++)
                    {
                        string line = split_datafile[idi];
                        string[] columns = line.Split(',');

                        if (idi == 0)
                        {
                            for (int idc = 0; idc < columns.Count(); idc++)
                            {
                                dt.Columns.Add(columns[idc]);
                            }
                        }
                        else
                        {
                            DataRow dr = dt.NewRow();
                            for (int idc = 0; idc < columns.Count(); idc++)
                            {
                                dr[idc] = columns[idc].ToString();
                            }

                            dt.Rows.Add(dr);
                        }
                    }
                }
            }

            // The rowguid column is removed when present. Positional reads of the point tables
            // (columns 2 and 3) therefore count without it.
            if(dt.Columns.Contains("rowguid"))
            {
                dt.Columns.Remove("rowguid");
            }

            return dt;
        }

        /// <summary>
        /// Returns y at x_input by straight-line interpolation between neighbouring points of
        /// x_data, whose direction is judged only from its first and last entries. Inputs beyond
        /// either end are extrapolated from the end segment rather than clamped. Example: x {0, 10,
        /// 20}, y {0, 100, 400}: 15 gives 250, 25 gives 550 and -5 gives -50. Empty arrays give
        /// 0.0, and y_data must be at least as long as x_data. Two equal neighbouring x values give
        /// an infinite or NaN result.
        /// </summary>
        private double linear_interpolate(double x_input, double[] x_data, double[] y_data, string method)
        {
            double y_value = 0.0;
            int x_len = x_data.Length;
            if (x_data.Length == 0)
            {
                return 0.0;
            }

            if (y_data.Length == 0)
            {
                return 0.0;
            }
            //check for positive and negative slope condition
            bool slope = true;
            if (x_data[x_len - 1] < x_data[0])
            {
                slope = false;
            }
            int idxL = -1;
            double x_temp = 0.0;
            for (int i = 0; i < x_len; i++)
            {
                // Setting i to x_len ends the loop after idxL has advanced. idxL is then the index
                // of the first point at or past x_input, or the last index when no point is.
                idxL += 1;
                x_temp = x_data[i];
                if (slope == true)
                {
                    if (x_temp >= x_input)
                    {
                        i = x_len;
                    }
                }
                else
                {
                    if (x_temp <= x_input)
                    {
                        i = x_len;
                    }
                }
            }

            // idx_r starts the segment one before that point and is never below 0. With two or
            // more points it is at most x_len - 2, so the end-value branch is reached only with a
            // single point, which returns that point's y.
            int idx_r = idxL - 1;
            if (idx_r < 0)
            {
                idx_r = 0;
            }

            if (idx_r == x_len - 1)
            {
                if (slope == true)
                {
                    y_value = y_data[x_len - 1];
                }
                else
                {
                    y_value = y_data[0];
                }

                return y_value;
            }
            else
            {
                double xA = x_data[idx_r];
                double xB = x_data[idx_r + 1];
                double yA = y_data[idx_r];
                double yB = y_data[idx_r + 1];
                // "log" interpolates linearly in ln y, so yA and yB must be positive. Every call
                // in this class passes "linear".
                if (method == "log")
                {
                    y_value = Math.Exp(Math.Log(yA) + (x_input - xA) / (xB - xA) * (Math.Log(yB) - Math.Log(yA)));
                }
                else
                {
                    y_value = yA + (x_input - xA) / (xB - xA) * (yB - yA); // linear
                }
                return y_value;
            }
        }

        /// <summary>
        /// Fills the feed fields from the merged inlet stream. It also sets the flow per pump, so
        /// number_of_pumps must already come from LoadSavedPumpData. d50 and the value at size
        /// 0.075 come from the stream's overall size distribution, whose values are multiplied by
        /// 100.
        /// </summary>
        public int GetDataFromInletStreams(JALTELINMillPump calling_class_)
        {
            int status = 0;

            // calculate feed data from inlet streams
            this.ps_input_stream = CombineFeedProcessStreams(calling_class_);

            this.feed_solids_sg = this.ps_input_stream.MBStream.DensitySolid;
            this.feed_liquid_sg = this.ps_input_stream.MBStream.DensityLiquid;
            this.feed_slurry_sg = this.ps_input_stream.MBStream.Density;
            this.feed_volflow = this.ps_input_stream.MBStream.VolmetricFlow;
            this.pump_perf_flow_per_pump = this.feed_volflow / this.number_of_pumps;

            // check if feed stream contains at least some solids (i.e. is not a pure 100% liquid steam)
            if(this.ps_input_stream.MBStream.StreamTotalMass > 0)
            {
                // Mass percent solids. A stream with zero total mass gets 0 instead of a division
                // by zero.
                double percent_solids = (this.ps_input_stream.MBStream.StreamTotalMassSolid / this.ps_input_stream.MBStream.StreamTotalMass) * 100;
                this.feed_percent_solids = percent_solids;
            }
            else
            {
                this.feed_percent_solids = 0;
            }

            // Volume percent solids from solids SG and mass percent. Example: SG 2.65 at 30% gives
            // 100 / 7.183 = 13.9%. At 0% solids the last term is infinite and the result is 0; it
            // is NaN if the solids SG is also 0.
            this.feed_vol_conc = 100.0 / (1.0 - this.feed_solids_sg + (this.feed_solids_sg / (this.feed_percent_solids / 100.0)));

            // The distribution is cloned before reading. For d50 the axes are swapped: the scaled
            // value is the lookup axis and size is the result, giving the size at 50. The second
            // lookup runs the other way at size 0.075, which is 75 micrometres when sizes are in
            // mm, the unit the merged distribution is given.
            Distribution dist_ = (Distribution)this.ps_input_stream.MBStream.PSDOverall.Clone();
            double[] x = new double[dist_.PsdXClasses];
            double[] y = new double[dist_.PsdXClasses];
            for (int i = 0; i < dist_.PsdXClasses; i++)
            {
                x[i] = (double)dist_.PsdXSizes[i];
                y[i] = (double)dist_.PsdXValues[i] * 100.0;
            }
            this.feed_d50 = linear_interpolate(50.0, y, x, "linear");
            this.feed_percent_solids_sub75 = linear_interpolate(0.075, x, y, "linear"); 

            return status;
        }

        /// <summary>
        /// Merges the unit's inlet streams into one. With a single inlet, that stream is returned
        /// itself rather than a copy, so changes to the result reach it. With several, component
        /// flows are summed by list index, size distributions are blended by ore flow, and solid
        /// and liquid totals and moisture are recomputed.
        /// </summary>
        public ProcessStream CombineFeedProcessStreams(JALTELINMillPump jaltelinUnit)
        {
            ProcessStream combined_stream = new ProcessStream();
            SimpleElementCollection input_streams = GetInputStreamsToUnit(jaltelinUnit);

            if (input_streams.Count == 1)
            {
                return (ProcessStream)input_streams[0];
            }

            // Flows are matched by index into the list built from the first stream. Every inlet
            // must list the same components in the same order, and a stream with more flows than
            // the first runs past the end of that list.
            if (input_streams.Count > 1 && ((ProcessStream)input_streams[0]).MBStream.PSDOverall.PsdXSizes.Count > 0)
            {
                ProcessStream first_stream = (ProcessStream)input_streams[0];
                combined_stream.MBStream.MaterialProperties = (MaterialProperties)first_stream.MBStream.MaterialProperties.Clone();

                // When the new stream's flow list is empty, zero-rate copies of the first stream's
                // components are made. Otherwise existing rates are reset to 0, so the sums below
                // start from zero.
                if (combined_stream.MBStream.FlowList.Count == 0)
                {
                    for (int idx = 0; idx < first_stream.MBStream.FlowList.Count; idx++)
                    {
                        Flow first_flow = (Flow)first_stream.MBStream.FlowList[idx];
                        Flow new_flow = new Flow(0.0, first_flow.Component, first_flow.State, first_flow.Units, first_flow.ChemicalFormula, first_flow.ChemicalFormulaName, first_flow.DataBase);
                        combined_stream.MBStream.FlowList.Add(new_flow);
                    }
                }
                else
                {
                    for (int idx = 0; idx < combined_stream.MBStream.FlowList.Count; idx++)
                    {
                        ((Flow)combined_stream.MBStream.FlowList[idx]).Flowrate = 0.0;
                    }
                }

                // The merged distribution is emptied and rebuilt from the inlets. Sizes and the
                // class count come from the first stream only.
                combined_stream.MBStream.PSDOverallCheck = true;
                Distribution combined_dist = combined_stream.MBStream.PSDOverall;
                combined_dist.PsdXSizes.Clear();
                combined_dist.PsdXValues.Clear();
                combined_dist.PsdXClasses = 0;

                int stream_counter = 1;
                double stream_ore_flow = 0.0;
                double ore_fraction = 0.0;

                foreach (ProcessStream stream in input_streams)
                {
                    for (int idx = 0; idx < stream.MBStream.FlowList.Count; idx++)
                    {
                        Flow stream_flow = (Flow)stream.MBStream.FlowList[idx];
                        Flow combined_flow = (Flow)combined_stream.MBStream.FlowList[idx];
                        if (stream_flow.State == "(s)")
                        {
                            // For a solid component marked Ore or SiO2, ore_fraction is the share
                            // already merged against this stream's ore, taken before this stream's
                            // flow is added. Example: 60 merged and 40 here give 0.6; a third
                            // stream with 50 then gives 100 / 150 = 0.667. A stream without such a
                            // component keeps the previous ore_fraction, and zero ore on both
                            // sides gives NaN.
                            if (stream_flow.ChemicalFormula == "Ore" || stream_flow.ChemicalFormulaName == "SiO2")
                            {
                                double combined_ore_flow = combined_flow.Flowrate;
                                stream_ore_flow = stream_flow.Flowrate;
                                ore_fraction = combined_ore_flow / (combined_ore_flow + stream_ore_flow);
                            }
                        }
                        combined_flow.Flowrate = combined_flow.Flowrate + stream_flow.Flowrate;
                    }

                    Distribution stream_dist = (Distribution)stream.MBStream.PSDOverall.Clone();
                    // The first stream's distribution is copied as is. Each later one is blended
                    // class by class as ore_fraction × merged + (1 - ore_fraction) × stream, an
                    // average weighted by ore flow. Classes are matched by position, not size, and
                    // a later stream with more classes than the first runs past the merged list.
                    if (stream_counter == 1)
                    {
                        combined_dist.PsdXClasses = stream_dist.PsdXClasses;
                        combined_dist.PsdUnitXClass = "mm";
                        combined_dist.PsdXSizes.Clear();
                        combined_dist.PsdXValues.Clear();
                        for (int idc = 0; idc < stream_dist.PsdXClasses; idc++)
                        {
                            combined_dist.PsdXSizes.Add(stream_dist.PsdXSizes[idc]);
                            combined_dist.PsdXValues.Add(stream_dist.PsdXValues[idc]);
                        }
                        combined_dist.PsdXClasses = combined_dist.PsdXSizes.Count;
                    }
                    else
                    {
                        for (int idc = 0; idc < stream_dist.PsdXClasses; idc++)
                        {
                            double weighted_combined = ore_fraction * (double)combined_dist.PsdXValues[idc];
                            double weighted_stream = (1.0 - ore_fraction) * (double)stream_dist.PsdXValues[idc];
                            combined_dist.PsdXValues[idc] = weighted_combined + weighted_stream;
                        }
                    }
                    stream_counter++;
                }

                // Solid and liquid totals are rebuilt from the summed flows by state; components
                // in other states count in neither. Moisture is the liquid share of the total, so
                // 40 liquid and 60 solid give 0.4. It is left unset when both totals are zero.
                combined_stream.MBStream.StreamTotalMassSolid = 0.0;
                combined_stream.MBStream.StreamTotalMassLiquid = 0.0;
                for (int idx = 0; idx < combined_stream.MBStream.FlowList.Count; idx++)
                {
                    Flow combined_flow = (Flow)combined_stream.MBStream.FlowList[idx];
                    if (combined_flow.State == "(s)")
                    {
                        combined_stream.MBStream.StreamTotalMassSolid += combined_flow.Flowrate;
                    }
                    if (combined_flow.State == "(l)")
                    {
                        combined_stream.MBStream.StreamTotalMassLiquid += combined_flow.Flowrate;
                    }
                }

                if (combined_stream.MBStream.StreamTotalMassSolid + combined_stream.MBStream.StreamTotalMassLiquid > 0)
                {
                    combined_stream.MBStream.Moisture = combined_stream.MBStream.StreamTotalMassLiquid / (combined_stream.MBStream.StreamTotalMassSolid + combined_stream.MBStream.StreamTotalMassLiquid);
                }
            }
            else
            {
                // Zero inlets also reach this warning, because the merge branch requires more than
                // one stream. The returned stream is then new and unfilled.
                MessageBox.Show("You must connect the streams and configure streams before configuring process unit!", "Critical Warning", MessageBoxButtons.OK);
            }

            return combined_stream;
        }

        /// <summary>
        /// Collects the process streams that end at the unit. For each connection point named Inlet
        /// or inlet, every ProcessStream on the unit's page is checked. A stream is added when one
        /// of its plug points is in that point's connections and sits at the stream's end point,
        /// and it is tagged with the connection name. The unit's container must be a Page. Results
        /// follow connection point order, then page element order.
        /// </summary>
        private SimpleElementCollection GetInputStreamsToUnit(JALTELINMillPump jaltelinUnit)
        {
            Page fsPage = jaltelinUnit.Container as Page;
            ConnectionPointCollection inlet_connections = new ConnectionPointCollection(jaltelinUnit);
            int noinlets = jaltelinUnit.ConnectionPoints.Count;
            int index_counter = -1;
            SimpleElementCollection temp_element_list = new SimpleElementCollection();

            for (int idx = 0; idx < jaltelinUnit.ConnectionPoints.Count; idx++)
            {
                ConnectionCollection temp_connectionCollection = jaltelinUnit.ConnectionPoints[idx].Connections;
                string connectionName = jaltelinUnit.ConnectionPoints[idx].Name;

                if (connectionName == "Inlet" || connectionName == "inlet")
                {
                    foreach (Element elem in fsPage.Elements)
                    {
                        if (elem is ProcessStream)
                        {
                            for (int idy = 0; idy < ((ProcessStream)elem).PlugPoints.Count; idy++)
                            {
                                // Requiring the plug point to be at EndPoint skips streams
                                // attached to the inlet by their start point.
                                if ((temp_connectionCollection.Contains(((ProcessStream)elem).PlugPoints[idy])) && (((ProcessStream)elem).PlugPoints[idy].Location == ((ProcessStream)elem).EndPoint))
                                {
                                    // index_counter tracks the position of the element just added,
                                    // so its tag can be set through the list.
                                    index_counter = index_counter + 1;
                                    temp_element_list.Add(((ProcessStream)elem));
                                    ((ProcessStream)(temp_element_list[index_counter])).ConnectionTag = connectionName;
                                }
                            }
                        }
                    }
                }
            }

            return temp_element_list;
        }

    }
}
