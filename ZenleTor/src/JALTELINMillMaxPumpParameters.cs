/*
 * Backs a dialog that edits the pump settings of a JALTELINMillPump object. It loads saved and
 * inlet-stream data into a JALTELINPumpCalculations instance, fills the duty-point, calculator and
 * curve controls from it, and reruns the matching calculation whenever an input changes. All
 * working state lives in calc_class. Handlers copy a control's value into one of its fields, call
 * a Calculate method, then push results into read-only boxes through an Update helper. The
 * loading_class flag must stay true while controls are filled from code, because setting Value or
 * SelectedIndex raises those same handlers. Results reach the calling object only when Apply calls
 * SavePumpData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace ZenleTor
{
    public partial class JALTELINMillMaxPumpParameters : Form
    {
        /// <summary>
        /// Read by Load for both saved data and inlet streams, and passed again to SavePumpData;
        /// the form keeps this one reference for its whole life.
        /// </summary>
        private JALTELINMillPump cast_calling_class;
        /// <summary>
        /// Starts true through the field initializer, which runs before the constructor body, so
        /// every handler ignores the ValueChanged and SelectedIndexChanged events raised while
        /// InitializeComponent sets designer defaults. Load sets it again and clears it only after
        /// all controls are filled; a handler running earlier would copy half-loaded control values
        /// into calc_class.
        /// </summary>
        private bool loading_class = true;

        /// <summary>
        /// The dialog's one shared state: pump tables, current selections, inputs and computed
        /// results. Handlers change its fields and then call its Calculate methods; the Update
        /// helpers only read from it.
        /// </summary>
        JALTELINPumpCalculations calc_class = new JALTELINPumpCalculations();

        public JALTELINMillMaxPumpParameters(object calling_class)
        {
            InitializeComponent();

            // Throws InvalidCastException unless the caller passes a JALTELINMillPump. calc_class
            // saves back into this object on Apply.
            cast_calling_class = (JALTELINMillPump)calling_class;

        }

        private void JALTELINMillMaxPumpParameters_Load(object sender, EventArgs e)
        {
            
            loading_class = true;
            
            // OK stays disabled until Apply has saved. Its DialogResult is OK and it has no Click
            // handler, so pressing it only closes the dialog and saves nothing itself.
            but_OK2.Enabled = false;
            // The Pump Info tab is taken out of the tab control, so it is never shown, though its
            // spreadsheet control still exists.
            tabMillMaxPump.TabPages.Remove(tabPage5);

            // Saved values load first and inlet-stream data second; UpdateSlurryParameters runs
            // after both, so the feed boxes show calc_class's feed fields as they stand after the
            // two loads.
            calc_class.LoadSavedPumpData(cast_calling_class);
            calc_class.GetDataFromInletStreams(cast_calling_class);



            UpdateSlurryParameters();


            // A positive return means the pump tables are unusable. The dialog closes, and return
            // skips all the control filling below, which reads those tables.
            if(calc_class.LoadPumpListData() > 0)
            {
                MessageBox.Show("Pump data missing, cannot proceed.");
                this.Close();
                return;
            }

            // set combo options for pump types
            cmbBox_pumpTypes.Items.Clear();
            
            // Only categories whose PM_CAT_OBS text is "0" are offered. Every column is cast to
            // string here, so a DBNull cell throws InvalidCastException.
            foreach (DataRow row in calc_class.tbl_pump_category.Rows)
            {
                if((string)row["PM_CAT_OBS"] == "0")
                {
                    cmbBox_pumpTypes.Items.Add((string)row["PM_CAT_DESC"]);
                }
            }

            bool category_found = false;
            // Matches the saved category by its description text. The loop does not break, so if
            // descriptions repeat, the last match sets both the index and
            // selected_pump_category_id. The handler raised by SelectedIndex is blocked by
            // loading_class.
            for (int i = 0; i < cmbBox_pumpTypes.Items.Count; i++)
            {
                if (cmbBox_pumpTypes.Items[i].ToString() == calc_class.selected_pump_category)
                {
                    cmbBox_pumpTypes.SelectedIndex = i;
                    category_found = true;

                    foreach (DataRow row in calc_class.tbl_pump_category.Rows)
                    {
                        if ((string)row["PM_CAT_DESC"] == calc_class.selected_pump_category)
                        {
                            calc_class.selected_pump_category_id = (string)row["PM_CAT_ID"];
                        }
                    }
                }
            }
            // Falls back to the first listed category and stores its id and description. Index 0
            // needs at least one non-obsolete category, or SelectedIndex throws
            // ArgumentOutOfRangeException.
            if(!category_found)
            {
                cmbBox_pumpTypes.SelectedIndex = 0;
                foreach (DataRow row in calc_class.tbl_pump_category.Rows)
                {
                    if ((string)row["PM_CAT_DESC"] == cmbBox_pumpTypes.Text)
                    {
                        calc_class.selected_pump_category_id = (string)row["PM_CAT_ID"];
                        calc_class.selected_pump_category = (string)row["PM_CAT_DESC"];
                    }
                }
            }

            
            // set combo options for pump model
            cmbBox_pumpModels.Items.Clear();

            // A model is listed when it belongs to the selected category id and both IMP_OBS and
            // IMP_DISABLED are "0". The display text is also the key matched against
            // selected_pump_model, so it must be built identically here and in both combo
            // handlers. For example, category "millMAX" with suction "8", discharge "6", diameter
            // "22" and vanes "4" gives "millMAX 8x6-22; 4 VANES".
            foreach (DataRow row in calc_class.tbl_pump_impeller_master.Rows)
            {
                if ((string)row["PM_FK_PM_CAT_ID"] == calc_class.selected_pump_category_id && (string)row["IMP_OBS"] == "0" && (string)row["IMP_DISABLED"] == "0")
                {
                    string pump_string = calc_class.selected_pump_category + " " + (string)row["PM_SUCTION_US"] + "x" + (string)row["PM_DISCHARGE_US"];
                    pump_string = pump_string + "-" + (string)row["IMP_DIAMETER"] + "; " + (string)row["IMP_VANES"] + " VANES";

                    cmbBox_pumpModels.Items.Add(pump_string);
                }
            }
            bool pumpmodel_found = false;
            for (int i = 0; i < cmbBox_pumpModels.Items.Count; i++)
            {
                if (cmbBox_pumpModels.Items[i].ToString() == calc_class.selected_pump_model)
                {
                    cmbBox_pumpModels.SelectedIndex = i;
                    pumpmodel_found = true;
                }
            }
            // Without a saved match the first model is taken. With an empty list, SelectedIndex is
            // left alone and the else branch below clears the model.
            if (!pumpmodel_found && cmbBox_pumpModels.Items.Count > 0)
            {
                cmbBox_pumpModels.SelectedIndex = 0;
                calc_class.selected_pump_model = cmbBox_pumpModels.Text;
            }

            if (cmbBox_pumpModels.Items.Count > 0)
            {
                // Looks up the model id by display text alone. Each active row's string is
                // prefixed with the selected category, whatever category the row itself has.
                foreach (DataRow row in calc_class.tbl_pump_impeller_master.Rows)
                {
                    if ((string)row["IMP_OBS"] == "0" && (string)row["IMP_DISABLED"] == "0")
                    {
                        string pump_string = calc_class.selected_pump_category + " " + (string)row["PM_SUCTION_US"] + "x" + (string)row["PM_DISCHARGE_US"];
                        pump_string = pump_string + "-" + (string)row["IMP_DIAMETER"] + "; " + (string)row["IMP_VANES"] + " VANES";


                        if (calc_class.selected_pump_model == pump_string)
                        {
                            calc_class.selected_pump_model_id = (string)row["IMP_ID"];
                        }
                    }
                }
            }
            else
            {
                // No active model in this category, so an empty name and id "0" are stored.
                calc_class.selected_pump_model = "";
                calc_class.selected_pump_model_id = "0";
            }



            // Each saved value must lie inside its control's designer range, or the Value setter
            // throws ArgumentOutOfRangeException. The ranges are: pumps 1 to 10, head 0.01 to
            // 1000, head ratio 0.01 to 1, froth factor 1 to 10.
            numUpDown_num_active_pumps.Value = (decimal)calc_class.number_of_pumps;
            numUpDown_head.Value = (decimal)calc_class.selected_head;
            numUpDown_headRatio.Value = (decimal)calc_class.selected_head_ratio;
            numUpDown_frothFactor.Value = (decimal)calc_class.selected_froth_factor;

            // The selected model's diameters, as its combo handler reads them; a new pump has
            // none saved, and the velocities divide by them.
            calc_class.UpdateSelectedPumpParameterFromDB();
            calc_class.CalculateSelectedPumpPerformane();

            UpdateOutputParameters();

            // load pump curve
            calc_class.UpdatePumpCurve(fpChart2);

            // load dynamic calc worksheet
            AssignSavedDynamicParameters();
            // Each worksheet follows the same order. Controls are set from saved fields while
            // loading_class still blocks their handlers, then one explicit calculation and output
            // refresh stands in for the recalculations those Value assignments would otherwise
            // have caused.
            calc_class.CalculateDynamicHead();
            UpdateOutputDynamicParameters();

            // load head ratio worksheet
            AssignSavedHeadRatioParameters();
            calc_class.CalculateHeadRatio();
            UpdateOutputHeadRatioParameters();
            

            // From here on, every control change reaches its handler.
            loading_class = false;

        }

        /// <summary>
        /// Copies the feed values from calc_class into the read-only Feed Slurry Properties boxes
        /// with three decimals; a slurry SG of 1.4592 shows as "1.459".
        /// </summary>
        private void UpdateSlurryParameters()
        {
            textbox_volflow_m3ph.Text = calc_class.feed_volflow.ToString("F3");
            textbox_feed_solidsSG.Text = calc_class.feed_solids_sg.ToString("F3");
            textbox_feed_liquidSG.Text = calc_class.feed_liquid_sg.ToString("F3");
            textbox_feed_percent_solids.Text = calc_class.feed_percent_solids.ToString("F3");
            textbox_feed_slurrySG.Text = calc_class.feed_slurry_sg.ToString("F3");
            textbox_feed_volConc.Text = calc_class.feed_vol_conc.ToString("F3");
            textbox_feed_psd_d50.Text = calc_class.feed_d50.ToString("F3");
            textbox_feed_solids_sub75.Text = calc_class.feed_percent_solids_sub75.ToString("F3");
        }

        /// <summary>
        /// Shows the computed duty-point results with rounding per field. Flow and solids size use
        /// three decimals; velocities, efficiency, NPSHr, power and impeller diameter use one;
        /// speed uses none, so 1234.6 RPM shows as "1235". Like the other two output helpers, it
        /// disables OK and enables Apply, marking the shown results as not yet saved.
        /// </summary>
        private void UpdateOutputParameters()
        {
            textbox_flow_per_pump.Text = calc_class.pump_perf_flow_per_pump.ToString("F3");
            textbox_suction_velocity.Text = calc_class.pump_perf_suction_velocity.ToString("F1");
            textbox_discharge_velocity.Text = calc_class.pump_perf_discharge_velocity.ToString("F1");
            textbox_pump_speed.Text = calc_class.pump_perf_speed.ToString("F0");
            textbox_pump_efficiency.Text = calc_class.pump_perf_efficiency.ToString("F1");
            textbox_pump_npshr.Text = calc_class.pump_perf_npshr.ToString("F1");
            textbox_pump_power.Text = calc_class.pump_perf_power.ToString("F1");
            textbox_impeller_diameter.Text = calc_class.selected_pump_impeller_diameter.ToString("F1");
            textbox_max_solids_size.Text = calc_class.selected_pump_max_solids_size.ToString("F3");
            
            // Joins the curve name and revision as "curve (revision)".
            textbox_performance_curve.Text = calc_class.selected_pump_impeller_curve + " (" + calc_class.selected_pump_impeller_revision + ")";

            but_OK2.Enabled = false;
            but_apply2.Enabled = true;
        }

        /// <summary>
        /// Rebuilds the pipe material list from rows with a non-empty TCF_PIPE_DESC, replacing the
        /// designer's fixed items. It then selects the saved material, or else the first one, and
        /// looks up its C factor before the numeric inputs are set.
        /// </summary>
        private void AssignSavedDynamicParameters()
        {
            // load pipe material options
            cmbBox_pipeMaterial.Items.Clear();
            foreach (DataRow row in calc_class.tbl_tdh_cfactor.Rows)
            {
                if ((string)row["TCF_PIPE_DESC"] != "")
                {
                    cmbBox_pipeMaterial.Items.Add((string)row["TCF_PIPE_DESC"]);
                }
            }
            bool pipe_found = false;
            for (int i = 0; i < cmbBox_pipeMaterial.Items.Count; i++)
            {
                if (cmbBox_pipeMaterial.Items[i].ToString() == calc_class.selected_pipe_material)
                {
                    cmbBox_pipeMaterial.SelectedIndex = i;
                    pipe_found = true;
                }
            }
            if (!pipe_found)
            {
                // Index 0 needs at least one listed material, or SelectedIndex throws
                // ArgumentOutOfRangeException.
                cmbBox_pipeMaterial.SelectedIndex = 0;
                calc_class.selected_pipe_material = cmbBox_pipeMaterial.Text;
            }
            foreach (DataRow row in calc_class.tbl_tdh_cfactor.Rows)
            {
                if ((string)row["TCF_PIPE_DESC"] == calc_class.selected_pipe_material)
                {
                    // double.Parse reads TCF_PIPE_COEF with the current culture and throws
                    // FormatException on text that is not a number. If descriptions repeat, the
                    // last row's value is kept.
                    calc_class.pipe_C_factor = double.Parse((string)row["TCF_PIPE_COEF"]);
                }
            }

            // All of these controls have a 0 to 1000 range; a saved value outside it makes the
            // Value setter throw ArgumentOutOfRangeException.
            numUpDown_pipe_diameter.Value = (decimal)calc_class.selected_inner_diameter;
            numUpDown_static_head.Value = (decimal)calc_class.selected_static_head;
            numUpDown_outlet_pressure.Value = (decimal)calc_class.selected_outlet_pressure;
            numUpDown_dynamic_calc_flow.Value = (decimal)calc_class.selected_volflow;
            numUpDown_straight_pipe_length.Value = (decimal)calc_class.selected_straight_length;
            numUpDown_num_short_bends.Value = (decimal)calc_class.selected_num_short_bends;
            numUpDown_num_long_bends.Value = (decimal)calc_class.selected_num_long_bends;
            numUpDown_num_elbows.Value = (decimal)calc_class.selected_num_elbows;
            numUpDown_num_tees.Value = (decimal)calc_class.selected_num_tees;
            numUpDown_num_rubber_beds.Value = (decimal)calc_class.selected_num_rubber_bends;

        }

        /// <summary>
        /// Shows friction loss and total dynamic head with three decimals and, like the other
        /// output helpers, disables OK and re-enables Apply.
        /// </summary>
        private void UpdateOutputDynamicParameters()
        {
            textbox_dynamic_frictionloss_m.Text = calc_class.dynamic_frictionlosses.ToString("F3");
            textbox_dynamic_head_m.Text = calc_class.calculated_dynamic_head.ToString("F3");
            

            but_OK2.Enabled = false;
            but_apply2.Enabled = true;
        }

        /// <summary>
        /// Fills the head ratio worksheet from the saved hr_ fields, within these ranges: impeller
        /// diameter 200 to 2520 mm, PSD D50 from 0.05 up to the control's default maximum of 100,
        /// and solids SG and both solids percentages 0 to 1000. A saved impeller diameter of 150
        /// would throw ArgumentOutOfRangeException.
        /// </summary>
        private void AssignSavedHeadRatioParameters()
        {
            numUpDown_impeller_diamter_mm.Value= (decimal)calc_class.hr_impeller_diameter;
            numUpDown_psd_d50_mm.Value = (decimal)calc_class.hr_psd_d50;
            numUpDown_solids_sg.Value = (decimal)calc_class.hr_solids_sg;
            numUpDown_percent_solids.Value = (decimal)calc_class.hr_solids_percent;
            numUpDown_percent_solids_sub75.Value = (decimal)calc_class.hr_solids_percent_sub75;
        }

        /// <summary>
        /// Displays the uncorrected ratio, the three correction factors and the corrected ratio
        /// with three decimals each, then marks the results as unsaved.
        /// </summary>
        private void UpdateOutputHeadRatioParameters()
        {
            textbox_uncorrected_head_ratio.Text = calc_class.hr_uncorrected_head_ratio.ToString("F3");
            textbox_head_ratio_sg.Text = calc_class.hr_solids_sg_correction.ToString("F3");
            textbox_head_ratio_conc.Text = calc_class.hr_solids_conc_correction.ToString("F3");
            textbox_head_ratio_fines.Text = calc_class.hr_fines_correction.ToString("F3");
            textbox_head_ratio.Text = calc_class.hr_corrected_head_ratio.ToString("F3");

            but_OK2.Enabled = false;
            but_apply2.Enabled = true;
        }



        /// <summary>
        /// Writes the current calc_class state back into the calling object, then swaps the
        /// buttons. OK stays usable until the next output refresh disables it again. This is the
        /// only place in this form that calls SavePumpData.
        /// </summary>
        private void but_apply2_Click(object sender, EventArgs e)
        {

            calc_class.SavePumpData(cast_calling_class);
            but_OK2.Enabled = true;
            but_apply2.Enabled = false;
        }

        

        private void cmbBox_pumpTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The text comparison skips the work when the same category is picked again, so the
            // current model is not reset.
            if(!loading_class && cmbBox_pumpTypes.Text != calc_class.selected_pump_category)
            {
                calc_class.selected_pump_category = cmbBox_pumpTypes.Text;
                foreach (DataRow row in calc_class.tbl_pump_category.Rows)
                {
                    if ((string)row["PM_CAT_DESC"] == calc_class.selected_pump_category)
                    {
                        calc_class.selected_pump_category_id = (string)row["PM_CAT_ID"];
                    }
                }


                // Rebuilds the model list for the new category id, using the shared display
                // format.
                cmbBox_pumpModels.Items.Clear();
                foreach (DataRow row in calc_class.tbl_pump_impeller_master.Rows)
                {
                    if ((string)row["PM_FK_PM_CAT_ID"] == calc_class.selected_pump_category_id && (string)row["IMP_OBS"] == "0" && (string)row["IMP_DISABLED"] == "0")
                    {
                        string pump_string = calc_class.selected_pump_category + " " + (string)row["PM_SUCTION_US"] + "x" + (string)row["PM_DISCHARGE_US"];
                        pump_string = pump_string + "-" + (string)row["IMP_DIAMETER"] + "; " + (string)row["IMP_VANES"] + " VANES";

                        cmbBox_pumpModels.Items.Add(pump_string);
                    }
                }

                if (cmbBox_pumpModels.Items.Count > 0)
                {
                    // Setting SelectedIndex on the cleared list raises
                    // cmbBox_pumpModels_SelectedIndexChanged at once, since loading_class is
                    // false. That handler resolves the model id and refreshes the performance
                    // outputs and the curve before the next line runs.
                    cmbBox_pumpModels.SelectedIndex = 0;
                    calc_class.selected_pump_model = cmbBox_pumpModels.Text;

                    // Resolves the model id a second time; the inner loop also rewrites the
                    // selected category description and id from the matched category row.
                    foreach (DataRow row in calc_class.tbl_pump_impeller_master.Rows)
                    {
                        if ((string)row["PM_FK_PM_CAT_ID"] == calc_class.selected_pump_category_id && (string)row["IMP_OBS"] == "0" && (string)row["IMP_DISABLED"] == "0")
                        {
                            string temp_cat = "";
                            foreach (DataRow row2 in calc_class.tbl_pump_category.Rows)
                            {
                                if ((string)row2["PM_CAT_ID"] == (string)row["PM_FK_PM_CAT_ID"])
                                {
                                    temp_cat = (string)row2["PM_CAT_DESC"];

                                    calc_class.selected_pump_category = temp_cat;
                                    calc_class.selected_pump_category_id = (string)row2["PM_CAT_ID"];
                                }
                            }
                            // This uses the row's own category description. Only active models of
                            // the selected category are tried in the match below.
                            string pump_string = temp_cat + " " + (string)row["PM_SUCTION_US"] + "x" + (string)row["PM_DISCHARGE_US"];
                            pump_string = pump_string + "-" + (string)row["IMP_DIAMETER"] + "; " + (string)row["IMP_VANES"] + " VANES";


                            if (calc_class.selected_pump_model == pump_string)
                            {
                                calc_class.selected_pump_model_id = (string)row["IMP_ID"];
                            }
                        }
                    }
                }
                else
                {
                    calc_class.selected_pump_model = "";
                    calc_class.selected_pump_model_id = "0";
                }




            }
        }




        /// <summary>
        /// Runs for user picks and, through SelectedIndex, from the type handler. It matches the
        /// combo text against active models of the selected category id, reloads the model's
        /// parameters before recalculating performance, and redraws the curve last. If no row
        /// matches, selected_pump_model_id keeps its previous value.
        /// </summary>
        private void cmbBox_pumpModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.selected_pump_model = cmbBox_pumpModels.Text;
                foreach (DataRow row in calc_class.tbl_pump_impeller_master.Rows)
                {
                    if ((string)row["PM_FK_PM_CAT_ID"] == calc_class.selected_pump_category_id && (string)row["IMP_OBS"] == "0" && (string)row["IMP_DISABLED"] == "0")
                    {
                        string pump_string = calc_class.selected_pump_category + " " + (string)row["PM_SUCTION_US"] + "x" + (string)row["PM_DISCHARGE_US"];
                        pump_string = pump_string + "-" + (string)row["IMP_DIAMETER"] + "; " + (string)row["IMP_VANES"] + " VANES";

                        if (calc_class.selected_pump_model == pump_string)
                        {
                            calc_class.selected_pump_model_id = (string)row["IMP_ID"];
                        }
                    }
                }

                calc_class.UpdateSelectedPumpParameterFromDB();
                calc_class.CalculateSelectedPumpPerformane();
                UpdateOutputParameters();
                calc_class.UpdatePumpCurve(fpChart2);
            }
        }

        /// <summary>
        /// A head change leaves the model parameters alone; only performance, outputs and curve are
        /// refreshed, in that order.
        /// </summary>
        private void numUpDown_head_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.selected_head = (double)numUpDown_head.Value;
                calc_class.CalculateSelectedPumpPerformane();
                UpdateOutputParameters();
                calc_class.UpdatePumpCurve(fpChart2);
            }
        }

        /// <summary>
        /// Head ratio and froth factor are kept exclusive, so a ratio below 1 forces the froth
        /// factor to 1. With ratio 0.85 and froth 1.5, froth becomes 1.0. That assignment raises
        /// numUpDown_frothFactor_ValueChanged, which sees 1 (not above 1), leaves the ratio alone
        /// and recalculates; this handler then recalculates again. If froth is already 1, no event
        /// is raised.
        /// </summary>
        private void numUpDown_headRatio_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                
                calc_class.selected_head_ratio = (double)numUpDown_headRatio.Value;
                if(calc_class.selected_head_ratio < 1)
                {
                    calc_class.selected_froth_factor = 1;
                    numUpDown_frothFactor.Value = (decimal)calc_class.selected_froth_factor;
                }
                calc_class.CalculateSelectedPumpPerformane();
                UpdateOutputParameters();
                calc_class.UpdatePumpCurve(fpChart2);
            }
        }

        private void numUpDown_num_active_pumps_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                // The control allows 1 to 10 with no decimals, so the cast to int keeps the whole
                // value.
                calc_class.number_of_pumps = (int)numUpDown_num_active_pumps.Value;
                calc_class.CalculateSelectedPumpPerformane();
                UpdateOutputParameters();
                calc_class.UpdatePumpCurve(fpChart2);
            }
        }

        /// <summary>
        /// The mirror rule: a froth factor above 1 forces the ratio to 1. With froth 1.3 and ratio
        /// 0.9, the ratio becomes 1.00, and the nested head ratio handler finds 1 (not below 1) and
        /// ends the chain.
        /// </summary>
        private void numUpDown_frothFactor_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.selected_froth_factor = (double)numUpDown_frothFactor.Value;
                if (calc_class.selected_froth_factor > 1)
                {
                    calc_class.selected_head_ratio = 1;
                    numUpDown_headRatio.Value = (decimal)calc_class.selected_head_ratio;
                }
                calc_class.CalculateSelectedPumpPerformane();
                UpdateOutputParameters();
                calc_class.UpdatePumpCurve(fpChart2);
            }
        }


        /// <summary>
        /// Stores the chosen material and its C factor from tbl_tdh_cfactor, then reruns the total
        /// dynamic head calculation. If no row matches, pipe_C_factor keeps its previous value.
        /// </summary>
        private void cmbBox_pipeMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.selected_pipe_material = cmbBox_pipeMaterial.Text;

                foreach (DataRow row in calc_class.tbl_tdh_cfactor.Rows)
                {
                    if ((string)row["TCF_PIPE_DESC"] == calc_class.selected_pipe_material)
                    {
                        calc_class.pipe_C_factor = double.Parse((string)row["TCF_PIPE_COEF"]);
                    }
                }
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        /// <summary>
        /// Like the other dynamic-head input handlers below, this one reads no control value. It
        /// reruns CalculateDynamicHead on calc_class's current fields and refreshes the two result
        /// boxes. The group holding these controls is disabled in the designer, so the user cannot
        /// edit them.
        /// </summary>
        private void numUpDown_pipe_diameter_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {

                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_static_head_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_outlet_pressure_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_dynamic_calc_flow_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_straight_pipe_length_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_num_short_bends_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_num_long_bends_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_num_elbows_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_num_tees_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        private void numUpDown_num_rubber_beds_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.CalculateDynamicHead();
                UpdateOutputDynamicParameters();
            }
        }

        /// <summary>
        /// Copies the control value into the matching hr_ field and recomputes; the other four head
        /// ratio inputs below follow the same pattern.
        /// </summary>
        private void numUpDown_impeller_diamter_mm_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.hr_impeller_diameter = (double)numUpDown_impeller_diamter_mm.Value;
                calc_class.CalculateHeadRatio();
                UpdateOutputHeadRatioParameters();
            }
        }

        private void numUpDown_psd_d50_mm_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.hr_psd_d50 = (double)numUpDown_psd_d50_mm.Value;
                calc_class.CalculateHeadRatio();
                UpdateOutputHeadRatioParameters();
            }
        }

        private void numUpDown_solids_sg_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.hr_solids_sg = (double)numUpDown_solids_sg.Value;
                calc_class.CalculateHeadRatio();
                UpdateOutputHeadRatioParameters();
            }
        }

        private void numUpDown_percent_solids_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.hr_solids_percent = (double)numUpDown_percent_solids.Value;
                calc_class.CalculateHeadRatio();
                UpdateOutputHeadRatioParameters();
            }
        }

        private void numUpDown_percent_solids_sub75_ValueChanged(object sender, EventArgs e)
        {
            if (!loading_class)
            {
                calc_class.hr_solids_percent_sub75 = (double)numUpDown_percent_solids_sub75.Value;
                calc_class.CalculateHeadRatio();
                UpdateOutputHeadRatioParameters();
            }
        }

        /// <summary>
        /// Opens the suitable pump selector as a modal window and blocks until it closes. Nothing
        /// is read back from it, so a choice made there does not change this form's selection.
        /// </summary>
        private void but_select_pump_Click(object sender, EventArgs e)
        {
            FLSuitablePumpSelector newWindow = new FLSuitablePumpSelector();
            newWindow.ShowDialog();
        }
    }
}
