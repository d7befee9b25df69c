/*
 * Edits the parameters of a vibrating screen with up to three decks, and keeps the form's
 * controls, one shared calculation object (calculate) and per-deck arrays (_dc controls, _sdp
 * parameters, _calcs results, _sd saved decks) in step. Saved decks are copied into parameter
 * objects with defaults, and those are written into controls. On each edit, the controls are read
 * back into the model, the model is recalculated, and results and reformatted inputs are written
 * back to the controls. Apply commits the control values and enables OK. OK builds a new parameter
 * set from calculate and stores it on the calling screen object, together with a model string made
 * from the deck apertures.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DorvoTec;
using FarPoint.Win.Chart;

namespace ZenleTor
{
    /// <summary>
    /// Form for editing SA JALTELIN banana screen Parameters
    /// </summary>
    public partial class JALTELINBananaScreenModelParametersForm : Form
    {
        /// <summary>
        /// Handles an edit on a single deck. It resets partition-curve parameters 3 and 4, reads
        /// that deck's controls into sdp, recalculates only that deck, shows the results, redraws
        /// the graphs, rewrites the deck inputs and marks the change as pending. PutDeckControls
        /// must run before UpdateCalculations, or the calculation would use the old inputs.
        /// SetDeckControls runs after the calculation, so the input boxes show their reformatted
        /// values.
        /// </summary>
        private void UserChangesSomeThing(JALTELINScreenDeckCalcs calcs, JALTELINScreenDeckParameters sdp, JALTELINDeckControls dc, JALTELINScreenDeck sd)
        {
            // Parameters 3 and 4 are overwritten with "0.0" and "50.0" on every edit, so any
            // values loaded from the saved deck for them do not survive the first change.
            sdp.partition_curve.PartitionCurveParameter3 = "0.0";
            sdp.partition_curve.PartitionCurveParameter4 = "50.0";
            PutDeckControls(dc, sdp);
            calculate.UpdateCalculations(calcs, sdp);
            CalcsToControls(calcs, sdp, dc);
            UpdatePartitionCurveGraphs();
            SetDeckControls(dc, sdp, sd);
            ChangeButtons();
        }

        /// <summary>
        /// Marks an edit as pending: Apply is enabled and OK is disabled until butApp10_Click
        /// commits the controls and reverses both states.
        /// </summary>
        private void ChangeButtons()
        {
            butApp10.Enabled = true;
            butOK10.Enabled = false;
        }

        /// <summary>
        /// Copies one deck's computed results into its read-out boxes. Nothing is written while
        /// still_loading is true, so during loading the boxes keep their current text. Format
        /// "0.##" keeps at most two decimals, so 123.456 shows as "123.46" and 5.0 shows as "5".
        /// Format "0.###" keeps three decimals.
        /// </summary>
        private void CalcsToControls(JALTELINScreenDeckCalcs calcs, JALTELINScreenDeckParameters sdp, JALTELINDeckControls dc)
        {
            if (!still_loading)
            {
                dc.txtbox_bed_depth.Text = calcs.bed_depth_mm.ToString("0.##");
                dc.txtbox_feedside_bed_depth.Text = calcs.feedside_bed_depth_mm.ToString("0.##");
                dc.txtbox_basic_capacity.Text = calcs.basic_capacity.ToString("0.###");
                dc.txtbox_q_bulk_density.Text = calcs.q_bulk_density.ToString("0.###");
                dc.txtbox_q_slot.Text = calcs.q_slot.ToString("0.###");
                dc.txtbox_q_shape.Text = calcs.q_shape.ToString("0.###");
                dc.txtbox_q_open_area.Text = calcs.q_open_area.ToString("0.###");
                dc.txtbox_q_wet_screening.Text = calcs.q_wet.ToString("0.###");
                dc.txtbox_q_moisture.Text = calcs.q_moist.ToString("0.###");
                // The banana factor is taken from sdp, the input copied from sd.QBanana, and not
                // from calcs. The box shows the stored input next to the computed factors.
                dc.txtbox_q_banana.Text = sdp.q_banana.ToString("0.###");
                dc.txtbox_q_combined.Text = calcs.q_combined.ToString("0.###");
                dc.txtbox_m_factor.Text = calcs.m_factor.ToString("0.###");
                dc.txtbox_k_factor.Text = calcs.k_factor.ToString("0.###");
                dc.txtbox_adjusted_capacity.Text = calcs.adjusted_capacity.ToString("0.###");
                dc.txtbox_area.Text = calcs.area_m2.ToString("0.###");
                // Assign1, Assign2 and Assign3 all map the same txtbox_length control, so with
                // several decks the deck written last decides what it shows.
                dc.txtbox_length.Text = calcs.length_ft.ToString("0.###");
            }
        }

        /// <summary>
        /// Recalculates the whole screen. It reads every deck's controls and the overall inputs
        /// into the model, calls CalculateScreen once, and then writes the overall boxes and each
        /// deck's results and inputs back. Both loops run to calculate.number_of_decks, so _dc,
        /// _sdp, _calcs and _sd must each hold at least that many entries.
        /// </summary>
        private void UpdateCalculations()
        {
            for (int i = 0; i < calculate.number_of_decks; i++)
            {
                PutDeckControls(_dc[i], _sdp[i]);
            }
            PutScreenOverallTextBoxes();
            // The calculation sits between the read half and the write half. If it moved before
            // the reads, it would use stale control values. If it moved after the writes, the
            // boxes would show results from the previous run.
            calculate.CalculateScreen();
            SetScreenOverallTextBoxes();
            for (int i = 0; i < calculate.number_of_decks; i++)
            {
                CalcsToControls(_calcs[i], _sdp[i], _dc[i]);
                SetDeckControls(_dc[i], _sdp[i], _sd[i]);
            }
            UpdatePartitionCurveGraphs();
        }

        /// <summary>
        /// Wires the form's Load handler and the input handlers. Most text boxes trigger on Leave
        /// rather than TextChanged, despite the handler names, so a handler runs once when focus
        /// leaves the box and not on every keystroke. Each call adds the handlers again, so calling
        /// this twice makes each handler run twice per event.
        /// </summary>
        private void InitialiseEvents()
        {
            //Load event added to the form
            this.Load += new System.EventHandler(this.JALTELINScreenParameters_Load);

            // Overflow moisture, wash water ratio, aperture, open area, slot ratio, D50, alpha and
            // efficiency each have a separate box and handler for deck 1, 2 and 3.
            this.txtbox_overflow_moisture_deck1.Leave += new System.EventHandler(this.txtbox_overflow_moisture_deck1_TextChanged);
            this.txtbox_overflow_moisture_deck2.Leave += new System.EventHandler(this.txtbox_overflow_moisture_deck2_TextChanged);
            this.txtbox_overflow_moisture_deck3.Leave += new System.EventHandler(this.txtbox_overflow_moisture_deck3_TextChanged);
            // Only the material combos of decks 2 and 3 are wired here, and they react to
            // SelectedIndexChanged. Setting SelectedIndex in SetDeckControls therefore also raises
            // their handlers.
            this.cmb_material2.SelectedIndexChanged += new System.EventHandler(this.cmb_material2_SelectedIndexChanged);
            this.cmb_material3.SelectedIndexChanged += new System.EventHandler(this.cmb_material3_SelectedIndexChanged);
            this.txtbox_wash_water_ratio_deck1.Leave += new System.EventHandler(this.txtbox_wash_water_ratio_deck1_TextChanged);
            this.txtbox_wash_water_ratio_deck2.Leave += new System.EventHandler(this.txtbox_wash_water_ratio_deck2_TextChanged);
            this.txtbox_wash_water_ratio_deck3.Leave += new System.EventHandler(this.txtbox_wash_water_ratio_deck3_TextChanged);
            this.txtbox_bulk_density.Leave += new System.EventHandler(this.txtbox_bulk_density_TextChanged);
            this.txtbox_feed_moisture.Leave += new System.EventHandler(this.txtbox_feed_moisture_TextChanged);
            this.txtbox_speed.Leave += new System.EventHandler(this.txtbox_speed_TextChanged);
            this.txtbox_width.Leave += new System.EventHandler(this.txtbox_width_TextChanged);
            this.txtbox_aperture3.Leave += new System.EventHandler(this.txtbox_aperture3_TextChanged);
            this.txtbox_open_area3.Leave += new System.EventHandler(this.txtbox_open_area3_TextChanged);
            this.txtbox_slot_ratio3.Leave += new System.EventHandler(this.txtbox_slot_ratio3_TextChanged);
            this.txtbox_aperture1.Leave += new System.EventHandler(this.txtbox_aperture1_TextChanged);
            this.txtbox_aperture2.Leave += new System.EventHandler(this.txtbox_aperture2_TextChanged);
            this.txtbox_open_area1.Leave += new System.EventHandler(this.txtbox_open_area1_TextChanged);
            this.txtbox_open_area2.Leave += new System.EventHandler(this.txtbox_open_area2_TextChanged);
            this.txtbox_slot_ratio1.Leave += new System.EventHandler(this.txtbox_slot_ratio1_TextChanged);
            this.txtbox_slot_ratio2.Leave += new System.EventHandler(this.txtbox_slot_ratio2_TextChanged);
            this.txtbox_D50_deck3.Leave += new System.EventHandler(this.txtbox_D50_deck3_TextChanged);
            this.txtbox_alpha_deck2.Leave += new System.EventHandler(this.txtbox_alpha_deck2_TextChanged);
            this.txtbox_efficiency_deck2.Leave += new System.EventHandler(this.txtbox_efficiency_deck2_TextChanged);
            this.txtbox_D50_deck2.Leave += new System.EventHandler(this.txtbox_D50_deck2_TextChanged);
            this.txtbox_alpha_deck1.Leave += new System.EventHandler(this.txtbox_alpha_deck1_TextChanged);
            this.txtbox_efficiency_deck1.Leave += new System.EventHandler(this.txtbox_efficiency_deck1_TextChanged);
            this.txtbox_D50_deck1.Leave += new System.EventHandler(this.txtbox_D50_deck1_TextChanged);
            this.txtbox_discharge_angle.Leave += new System.EventHandler(this.txtbox_discharge_angle_TextChanged);
            this.txtbox_alpha_deck3.Leave += new System.EventHandler(this.txtbox_alpha_deck3_TextChanged);
            this.txtbox_efficiency_deck3.Leave += new System.EventHandler(this.txtbox_efficiency_deck3_TextChanged);
            // The banana factor boxes get handlers of their own, one per deck, that also run on
            // Leave.
            this.txtbox_q_banana1.Leave += new System.EventHandler(this.txtbox_q_banana1_Leave);
            this.txtbox_q_banana2.Leave += new System.EventHandler(this.txtbox_q_banana2_Leave);
            this.txtbox_q_banana3.Leave += new System.EventHandler(this.txtbox_q_banana3_Leave);            
        }

        /// <summary>
        /// Fills a JALTELINDeckControls bundle with deck 1's controls, so that SetDeckControls,
        /// PutDeckControls and CalcsToControls can work on any deck through the same fields. The
        /// design capacity box, the partition curve combo and the length box are shared by all
        /// three bundles.
        /// </summary>
        private void Assign1(JALTELINDeckControls ct)
        {
            ct.textbox_design_capacity = textbox_design_capacity;
            ct.txtbox_aperture = txtbox_aperture1;
            ct.txtbox_open_area = txtbox_open_area1;
            ct.txtbox_slot_ratio = txtbox_slot_ratio1;
            ct.cmb_panel = cmb_panel1;
            ct.cmb_material = cmb_material1;
            ct.chkbox_eff95 = chkbox_eff951;
            ct.cmb_partition_curve_dist = cmb_partition_curve_dist;
            ct.txtbox_D50_deck = txtbox_D50_deck1;
            ct.txtbox_alpha_deck = txtbox_alpha_deck1;
            ct.txtbox_efficiency_deck = txtbox_efficiency_deck1;
            ct.txtbox_overflow_moisture_deck = txtbox_overflow_moisture_deck1;
            ct.txtbox_wash_water_ratio_deck = txtbox_wash_water_ratio_deck1;
            ct.textbox_screen_efficiency = textbox_screen_efficiency1;
            ct.txtbox_passing = txtbox_passing1;
            ct.txtbox_half_passing = txtbox_half_passing1;
            ct.txtbox_bed_depth = txtbox_bed_depth1;
            ct.txtbox_feedside_bed_depth = txtbox_feedside_bed_depth1;
            ct.txtbox_basic_capacity = txtbox_basic_capacity1;
            ct.txtbox_q_bulk_density = txtbox_q_bulk_density1;
            ct.txtbox_q_slot = txtbox_q_slot1;
            ct.txtbox_q_shape = txtbox_q_shape1;
            ct.txtbox_q_open_area = txtbox_q_open_area1;
            ct.txtbox_q_wet_screening = txtbox_q_wet_screening1;
            ct.txtbox_q_moisture = txtbox_q_moisture1;
            ct.txtbox_q_banana = txtbox_q_banana1;
            ct.txtbox_q_combined = txtbox_q_combined1;
            ct.txtbox_m_factor = txtbox_m_factor1;
            ct.txtbox_k_factor = txtbox_k_factor1;
            ct.txtbox_adjusted_capacity = txtbox_adjusted_capacity1;
            ct.txtbox_area = txtbox_area1;
            ct.txtbox_length = txtbox_length;
        }

        /// <summary>
        /// Fills a JALTELINDeckControls bundle with the suffix-2 controls of deck 2. The design
        /// capacity, partition curve and length controls are the same objects as in the other
        /// bundles.
        /// </summary>
        private void Assign2(JALTELINDeckControls ct)
        {
            ct.textbox_design_capacity = textbox_design_capacity;
            ct.txtbox_aperture = txtbox_aperture2;
            ct.txtbox_open_area = txtbox_open_area2;
            ct.txtbox_slot_ratio = txtbox_slot_ratio2;
            ct.cmb_panel = cmb_panel2;
            ct.cmb_material = cmb_material2;
            ct.chkbox_eff95 = chkbox_eff952;
            ct.cmb_partition_curve_dist = cmb_partition_curve_dist;
            ct.txtbox_D50_deck = txtbox_D50_deck2;
            ct.txtbox_alpha_deck = txtbox_alpha_deck2;
            ct.txtbox_efficiency_deck = txtbox_efficiency_deck2;
            ct.txtbox_overflow_moisture_deck = txtbox_overflow_moisture_deck2;
            ct.txtbox_wash_water_ratio_deck = txtbox_wash_water_ratio_deck2;
            ct.textbox_screen_efficiency = textbox_screen_efficiency2;
            ct.txtbox_passing = txtbox_passing2;
            ct.txtbox_half_passing = txtbox_half_passing2;
            ct.txtbox_bed_depth = txtbox_bed_depth2;
            ct.txtbox_feedside_bed_depth = txtbox_feedside_bed_depth2;
            ct.txtbox_basic_capacity = txtbox_basic_capacity2;
            ct.txtbox_q_bulk_density = txtbox_q_bulk_density2;
            ct.txtbox_q_slot = txtbox_q_slot2;
            ct.txtbox_q_shape = txtbox_q_shape2;
            ct.txtbox_q_open_area = txtbox_q_open_area2;
            ct.txtbox_q_wet_screening = txtbox_q_wet_screening2;
            ct.txtbox_q_moisture = txtbox_q_moisture2;
            ct.txtbox_q_banana = txtbox_q_banana2;
            ct.txtbox_q_combined = txtbox_q_combined2;
            ct.txtbox_m_factor = txtbox_m_factor2;
            ct.txtbox_k_factor = txtbox_k_factor2;
            ct.txtbox_adjusted_capacity = txtbox_adjusted_capacity2;
            ct.txtbox_area = txtbox_area2;
            ct.txtbox_length = txtbox_length;
        }

        /// <summary>
        /// Fills a JALTELINDeckControls bundle with the suffix-3 controls of deck 3. The design
        /// capacity, partition curve and length controls are again shared.
        /// </summary>
        private void Assign3(JALTELINDeckControls ct)
        {
            ct.textbox_design_capacity = textbox_design_capacity;
            ct.txtbox_aperture = txtbox_aperture3;
            ct.txtbox_open_area = txtbox_open_area3;
            ct.txtbox_slot_ratio = txtbox_slot_ratio3;
            ct.cmb_panel = cmb_panel3;
            ct.cmb_material = cmb_material3;
            ct.chkbox_eff95 = chkbox_eff953;
            ct.cmb_partition_curve_dist = cmb_partition_curve_dist;
            ct.txtbox_D50_deck = txtbox_D50_deck3;
            ct.txtbox_alpha_deck = txtbox_alpha_deck3;
            ct.txtbox_efficiency_deck = txtbox_efficiency_deck3;
            ct.txtbox_overflow_moisture_deck = txtbox_overflow_moisture_deck3;
            ct.txtbox_wash_water_ratio_deck = txtbox_wash_water_ratio_deck3;
            ct.textbox_screen_efficiency = textbox_screen_efficiency3;
            ct.txtbox_passing = txtbox_passing3;
            ct.txtbox_half_passing = txtbox_half_passing3;
            ct.txtbox_bed_depth = txtbox_bed_depth3;
            ct.txtbox_feedside_bed_depth = txtbox_feedside_bed_depth3;
            ct.txtbox_basic_capacity = txtbox_basic_capacity3;
            ct.txtbox_q_bulk_density = txtbox_q_bulk_density3;
            ct.txtbox_q_slot = txtbox_q_slot3;
            ct.txtbox_q_shape = txtbox_q_shape3;
            ct.txtbox_q_open_area = txtbox_q_open_area3;
            ct.txtbox_q_wet_screening = txtbox_q_wet_screening3;
            ct.txtbox_q_moisture = txtbox_q_moisture3;
            ct.txtbox_q_banana = txtbox_q_banana3;
            ct.txtbox_q_combined = txtbox_q_combined3;
            ct.txtbox_m_factor = txtbox_m_factor3;
            ct.txtbox_k_factor = txtbox_k_factor3;
            ct.txtbox_adjusted_capacity = txtbox_adjusted_capacity3;
            ct.txtbox_area = txtbox_area3;
            ct.txtbox_length = txtbox_length;
        }

        /// <summary>
        /// Converts the nominal dry rate into a per-screen design rate. It divides by availability
        /// as a fraction, by the running hours as a fraction of 24, and by the number of screens.
        /// Example: nominal 1000, availability 80, run_time 20 and 2 screens give 1000 / 0.8 =
        /// 1250, then 1250 / (20/24) = 1500, then 1500 / 2 = 750.
        /// </summary>
        private void CalculateDesignFeedRate()
        {
            //
            //     Calculate the design rate from the nominal dry feed rate and the availability
            //
            calculate.design_feedrate_mtph=calculate.nominal_dry_feed_rate / (calculate.availability/100.0) 
                                            /(calculate.run_time / 24.0) / calculate.number_of_screens;
        }

        /// <summary>
        /// Selects the combo item for calculate.material_shape. A null shape is first replaced with
        /// "Slabby" in calculate itself. The shape is upper-cased before the exact comparison, so
        /// it only matches item text written in capitals. The loop does not break, so if several
        /// items match, the last one wins. If nothing matches, index 0 is selected.
        /// </summary>
        private void SelectMaterialShape()
        {
            if (calculate.material_shape == null)
            {
                calculate.material_shape = "Slabby";
            }
            bool found = false;
            for (int i = 0; i < cmb_material_shape.Items.Count; i++)
            {
                if (cmb_material_shape.Items[i].ToString() == calculate.material_shape.ToUpper())
                {
                    cmb_material_shape.SelectedIndex = i;
                    found = true;
                }
            }
            if (!found)
            {
                cmb_material_shape.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Writes the overall screen values from calculate into their controls. Rates keep two
        /// decimals; density, moisture, angle, speed and width keep three. Setting
        /// NumericUpDown.Value throws ArgumentOutOfRangeException when the value lies outside the
        /// control's Minimum and Maximum, so availability, screen count and run time must fit those
        /// ranges.
        /// </summary>
        private void SetScreenOverallTextBoxes()
        {            
            chkbox_wet_screening.Checked = calculate.wet_screening;
            textbox_design_capacity.Text = calculate.design_feedrate_mtph.ToString("0.##");
            textbox_nominal_feedrate.Text = calculate.nominal_dry_feed_rate.ToString("0.##");
            txtbox_bulk_density.Text = calculate.bulk_density_tpm3.ToString("0.###");
            txtbox_feed_moisture.Text = calculate.feed_moisture.ToString("0.###");
            txtbox_discharge_angle.Text = calculate.discharge_angle.ToString("0.###");
            txtbox_speed.Text = calculate.travel_speed_ftpmin.ToString("0.###");
            txtbox_width.Text = calculate.preferred_width_ft.ToString("0.###");
            numUpDown_availability.Value = (decimal)calculate.availability;
            numUpDown_number_screens.Value = (decimal)calculate.number_of_screens;
            numUpDown_runtime.Value = (decimal)calculate.run_time;
            gbox_Partition.Enabled = true;
        }

        /// <summary>
        /// Reads the overall controls back into calculate, the reverse of
        /// SetScreenOverallTextBoxes. Each text box uses TryParse with the current culture, and
        /// text that does not parse leaves the model value unchanged. Deck fields are handled
        /// differently in PutDeckControls, where such text becomes 0. The screen count is cast from
        /// decimal to int, so any fraction is dropped.
        /// </summary>
        private void PutScreenOverallTextBoxes()
        {
            double value = 0.0;
            calculate.wet_screening = chkbox_wet_screening.Checked;
            if (double.TryParse(textbox_design_capacity.Text, out value))
            {
                calculate.design_feedrate_mtph = value;
            }
            if (double.TryParse(textbox_nominal_feedrate.Text, out value))
            {
                calculate.nominal_dry_feed_rate = value;
            }
            if (double.TryParse(txtbox_bulk_density.Text, out value))
            {
                calculate.bulk_density_tpm3 = value;
            }
            if (double.TryParse(txtbox_feed_moisture.Text, out value))
            {
                calculate.feed_moisture = value;
            }
            if (double.TryParse(txtbox_discharge_angle.Text, out value))
            {
                calculate.discharge_angle = value;
            }
            if (double.TryParse(txtbox_speed.Text, out value))
            {
                calculate.travel_speed_ftpmin = value;
            }
            if (double.TryParse(txtbox_width.Text, out value))
            {
                calculate.preferred_width_ft = value;
            }
            calculate.availability = (double)numUpDown_availability.Value;
            calculate.number_of_screens = (int)numUpDown_number_screens.Value;
            calculate.run_time = (double)numUpDown_runtime.Value;
        }

        /// <summary>
        /// Copies a saved deck into its editable parameter object and applies defaults. A zero
        /// aperture becomes 100 mm, a zero open area becomes 40 percent, and a zero slot ratio
        /// becomes 3. Because TryParse sets its output to 0 on failure, an empty or unparsable
        /// aperture or open area also ends up with the default.
        /// </summary>
        private void GetDeckParameters(bool read_overflow_moisture, JALTELINScreenDeck sd, JALTELINScreenDeckParameters sdp)
        {            
            double.TryParse(sd.DeckAperture.Length, out sdp.deck_aperture_mm);
            if (sdp.deck_aperture_mm == 0.0)
            {
                sdp.deck_aperture_mm = 100.0;
            }
            double.TryParse(sd.DeckPercentOpenArea.Percentage, out sdp.percent_open_area);
            if (sdp.percent_open_area == 0.0)
            {
                sdp.percent_open_area = 40.0;
            }
            sdp.slot_ratio = sd.DeckSlotRatio;  
            if (sdp.slot_ratio == 0.0)
            {
                sdp.slot_ratio = 3.0;
            }
            sdp.deck_panel = sd.DeckPanel;
            sdp.deck_material = sd.DeckMaterialType;
            sdp.efficiency95 = sd.DeckTransmissionEfficiency;            
            // The partition curve is a Clone of the saved deck's curve, so later edits assign
            // properties on that returned object rather than directly on sd.DeckPartitionCurve.
            sdp.partition_curve = sd.DeckPartitionCurve.Clone() as PartitionCurve;
            // A parameter 4 below 0.1 is replaced with "50.0", which is the same value
            // UserChangesSomeThing writes on every edit.
            if (Parse(sdp.partition_curve.PartitionCurveParameter4) < 0.1)
            {
                sdp.partition_curve.PartitionCurveParameter4 = "50.0";
            }
            sdp.percent_passing_aperture = Parse(sd.DeckPercentPassing.Percentage);            
            sdp.percent_passing_half_aperture = Parse(sd.DeckPercentPassingHalf.Percentage);
            // Overflow moisture is read only when read_overflow_moisture is true; otherwise sdp keeps
            // the value it already held.
            if (read_overflow_moisture)
            {
                // The saved overflow moisture is stored as read, and a saved value of 0 stays 0 in
                // sdp. Substituting the feed moisture happens only in the displayed text, in
                // SetDeckControlMoisture.
                double moist = 0.0;
                double.TryParse(sd.DeckMoistureInOversize.Percentage, out moist);
                sdp.overflow_moisture = moist;
                if ((moist != 0.0) || !(calculate.feed_moisture > 0))
                {
                    sdp.overflow_moisture = moist;
                }
            }
            sdp.wash_water_ratio = sd.DeckWashWaterRatio;
            // An unparsable deck efficiency becomes 0 through TryParse. Unlike aperture, open area
            // and slot ratio, it gets no default.
            double.TryParse(sd.DeckEfficiency.Percentage, out sdp.deck_efficiency);
            sdp.q_banana = sd.QBanana;
        }

        /// <summary>
        /// Sets a deck's overflow moisture box from the saved deck sd. If the saved value is 0 and
        /// the feed moisture is positive, the feed moisture is shown instead: saved 0 with feed 6.5
        /// shows "6.5", while saved 4 shows "4". Because it reads sd and not sdp, it replaces the
        /// text that SetDeckControls has just written from sdp.overflow_moisture.
        /// </summary>
        private void SetDeckControlMoisture(JALTELINDeckControls dc, JALTELINScreenDeckParameters sdp, JALTELINScreenDeck sd)
        {
            double moist = 0.0;
            double.TryParse(sd.DeckMoistureInOversize.Percentage, out moist);
            if ((moist == 0.0) && (calculate.feed_moisture > 0))
            {
                dc.txtbox_overflow_moisture_deck.Text = calculate.feed_moisture.ToString("0.##");
            }
            else
            {
                dc.txtbox_overflow_moisture_deck.Text = moist.ToString("0.##");
            }
        }

        /// <summary>
        /// Writes one deck's parameters into its input controls and sets which of them can be
        /// edited. The panel and material combos are matched by exact item text; the last match
        /// wins and index 0 is the fallback. The fallback changes the selection and raises
        /// SelectedIndexChanged. PutDeckControls then reads SelectedItem, which is not null only
        /// when the combo has items.
        /// </summary>
        private void SetDeckControls(JALTELINDeckControls dc, JALTELINScreenDeckParameters sdp, JALTELINScreenDeck sd)
        {
            dc.txtbox_aperture.Text = sdp.deck_aperture_mm.ToString("0.##");
            dc.txtbox_open_area.Text = sdp.percent_open_area.ToString("0.##");
            dc.txtbox_slot_ratio.Text = sdp.slot_ratio.ToString("0.##");
            bool found = false;
            for (int i = 0; i < dc.cmb_panel.Items.Count; i++)
            {
                if (dc.cmb_panel.Items[i].ToString() == sdp.deck_panel)
                {
                    dc.cmb_panel.SelectedIndex = i;
                    found = true;
                }
            }
            if (!found)
            {
                dc.cmb_panel.SelectedIndex = 0;
            }
            found = false;
            for (int i = 0; i < dc.cmb_material.Items.Count; i++)
            {
                if (dc.cmb_material.Items[i].ToString() == sdp.deck_material)
                {
                    dc.cmb_material.SelectedIndex = i;
                    found = true;
                }
            }
            if (!found)
            {
                dc.cmb_material.SelectedIndex = 0;
            }          
            dc.chkbox_eff95.Checked = sdp.efficiency95;
            dc.cmb_partition_curve_dist.Text = sdp.partition_curve.PartitionCurveName;
            // The format string becomes "{0:f4}", which gives four fixed decimals, so 1.5 shows as
            // "1.5000". double.Parse throws FormatException if a partition parameter string is not
            // numeric in the current culture.
            int decs = 4;
            string formatter = "{0:f" + decs.ToString() + "}";
            dc.txtbox_D50_deck.Text = String.Format(formatter, double.Parse(sdp.partition_curve.PartitionCurveParameter1));
            dc.txtbox_alpha_deck.Text = String.Format(formatter, double.Parse(sdp.partition_curve.PartitionCurveParameter2));
            dc.txtbox_efficiency_deck.Text = String.Format(formatter, (double.Parse(sdp.partition_curve.PartitionCurveParameter2) * 100.0));
            dc.textbox_design_capacity.Enabled = true;                    
            dc.txtbox_overflow_moisture_deck.Text = sdp.overflow_moisture.ToString("0.##");
            dc.txtbox_wash_water_ratio_deck.Text = sdp.wash_water_ratio.ToString("0.##");
            // The ", %" suffix is appended here. PutDeckControls splits the text on commas and
            // parses only the first piece, so "92.5, %" reads back as 92.5.
            dc.textbox_screen_efficiency.Text = sdp.deck_efficiency.ToString("0.#") + ", %";
            dc.txtbox_passing.Text = sdp.percent_passing_aperture.ToString("0.###");
            dc.txtbox_half_passing.Text = sdp.percent_passing_half_aperture.ToString("0.###");
            // This runs after the overflow moisture text was set from sdp, so the saved-deck value
            // from SetDeckControlMoisture is the one left in the box.
            SetDeckControlMoisture(dc, sdp, sd);
            // The comparison reads cmb_panel.Text, which the SelectedIndex set above already
            // determines. Only "CUSTOM" unlocks the material combo and the aperture, open area and
            // slot ratio boxes. Any other panel makes them read-only.
            if (dc.cmb_panel.Text == "CUSTOM")
            {
                dc.cmb_material.Enabled = true;
                dc.txtbox_aperture.ReadOnly = false;
                dc.txtbox_open_area.ReadOnly = false;
                dc.txtbox_slot_ratio.ReadOnly = false;
               }
            else
            {
                dc.cmb_material.Enabled = false;
                dc.txtbox_aperture.ReadOnly = true;
                dc.txtbox_open_area.ReadOnly = true;
                dc.txtbox_slot_ratio.ReadOnly = true;
            }

            dc.textbox_screen_efficiency.Enabled = true; 
        }

        /// <summary>
        /// Reads one deck's controls into sdp, the reverse of SetDeckControls. Aperture, open area
        /// and slot ratio use double.Parse and throw FormatException on non-numeric text. The
        /// moisture, wash water, efficiency and passing fields fall back to 0 when their text does
        /// not parse. Partition parameters 1 and 2 are copied as raw text without checks, and
        /// SetDeckControls parses them later. Parameters 3 and 4 and q_banana are not read here.
        /// </summary>
        private void PutDeckControls(JALTELINDeckControls dc, JALTELINScreenDeckParameters sdp)
        {                     
            sdp.deck_aperture_mm = double.Parse(dc.txtbox_aperture.Text);
            sdp.percent_open_area = double.Parse(dc.txtbox_open_area.Text);
            sdp.slot_ratio = double.Parse(dc.txtbox_slot_ratio.Text);
            // SelectedItem is null when a combo has no selection, and ToString on it would then
            // throw. After SetDeckControls, a selection exists whenever the combo has items.
            sdp.deck_panel = dc.cmb_panel.SelectedItem.ToString();
            sdp.deck_material = dc.cmb_material.SelectedItem.ToString();
            sdp.efficiency95 = dc.chkbox_eff95.Checked;
            sdp.partition_curve.PartitionCurveName = dc.cmb_partition_curve_dist.Text;
            double value = 0.0;
            sdp.partition_curve.PartitionCurveParameter1 = dc.txtbox_D50_deck.Text;          
            sdp.partition_curve.PartitionCurveParameter2 = dc.txtbox_alpha_deck.Text ;
            if (double.TryParse(dc.txtbox_overflow_moisture_deck.Text, out value))
            {
                sdp.overflow_moisture = value ;
            }
            else
            {
                sdp.overflow_moisture = 0;
            }
            dc.textbox_design_capacity.Enabled = true;            
            
            if (double.TryParse(dc.txtbox_wash_water_ratio_deck.Text, out value))
            {
                sdp.wash_water_ratio = value;
            }
            else
            {
                sdp.wash_water_ratio = 0;
            }
            // Split always returns at least one element, so words[0] exists even for empty text.
            // Empty or non-numeric text gives an efficiency of 0.
            string[] words = dc.textbox_screen_efficiency.Text.Split(',');
            if (words.Length > 0)
            {
                double efficiency;
                if (double.TryParse(words[0], out efficiency))
                {
                    sdp.deck_efficiency = efficiency;
                }
                else
                {
                    sdp.deck_efficiency = 0.0;
                }
            }
            if (double.TryParse(dc.txtbox_passing.Text, out value))
            {
                sdp.percent_passing_aperture = value ;
            }
            else
            {
                sdp.percent_passing_aperture = 0;
            }
            if (double.TryParse(dc.txtbox_half_passing.Text, out value))
            {
                sdp.percent_passing_half_aperture = value;
            }
            else
            {
                sdp.percent_passing_half_aperture = 0;
            }
        }

        /// <summary>
        /// Commits all control values to the model, then disables Apply and enables OK, which
        /// reverses ChangeButtons. In the code shown, OK is enabled again only here, after the
        /// controls have been committed.
        /// </summary>
        private void butApp10_Click(object sender, EventArgs e)
        {            
            ApplyChanges();
            butApp10.Enabled = false;
            butOK10.Enabled = true;
        }

        private void tabPage1_Click_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a new parameter set from calculate and stores it on the calling screen object. It
        /// then builds the model string from the deck apertures, which are joined with ", " and end
        /// in " mm". For example, two decks with apertures 25 and 10 give "25, 10 mm". The deck
        /// count comes from the new Parameters, so _sdp must hold that many entries. This method
        /// does not commit the controls itself; it relies on Apply having run first.
        /// </summary>
        private void Finalise()
        {            
            JALTELINScreenParameters p = new JALTELINScreenParameters();            
            calculate.ApplyChanges(p);
            //update the form's screen base reference
           ((JALTELINScreenBase)(this.cast_calling_class1)).Parameters = p;
           ((JALTELINScreenBase)(this.cast_calling_class1)).EquipmentDescriptionAndType.Model.Model = _sdp[0].deck_aperture_mm.ToString();
            // The checks for more than one and more than two decks append the second and third
            // apertures. Apertures use plain ToString, so 12.5 appears as "12.5".
            if (((JALTELINScreenBase)(this.cast_calling_class1)).Parameters.NumberOfDecks > 1)
            {
                ((JALTELINScreenBase)(this.cast_calling_class1)).EquipmentDescriptionAndType.Model.Model += ", " + _sdp[1].deck_aperture_mm.ToString();
            }
            if (((JALTELINScreenBase)(this.cast_calling_class1)).Parameters.NumberOfDecks > 2)
            {
                ((JALTELINScreenBase)(this.cast_calling_class1)).EquipmentDescriptionAndType.Model.Model += ", " + _sdp[2].deck_aperture_mm.ToString();
            }            
            ((JALTELINScreenBase)(this.cast_calling_class1)).EquipmentDescriptionAndType.Model.Model += " mm";

            ((JALTELINScreenBase)(this.cast_calling_class1)).EquipmentDescriptionAndType.AddDescriptionToTag = true;
        }

        /// <summary>
        /// Apply user data entry changes to calc model
        /// </summary>
        public void ApplyChanges()
        {            
            // The overall values are committed before the decks, and no calculation runs here.
            // Recalculation happens only through UpdateCalculations or UserChangesSomeThing.
            PutScreenOverallTextBoxes();
            PutDeckControls();
        }

        /// <summary>
        /// Commits every deck's controls, but only when calculate exists and the first parameter
        /// entry is set. _sdp itself must be non-null and non-empty, or indexing _sdp[0] throws.
        /// </summary>
        private void PutDeckControls()
        {
            if ((this.calculate != null) && (this._sdp[0] != null))
            {                
                for (int i = 0; i < calculate.number_of_decks; i++)
                {
                    PutDeckControls(_dc[i], _sdp[i]);
                }
            }
        }

        /// <summary>
        /// Commits the controls like butApp10_Click, but leaves the Apply and OK button states as
        /// they are.
        /// </summary>
        private void but_apply1_Click(object sender, EventArgs e)
        {
            ApplyChanges();            
        }

        private void gbox_Water_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Finalises from the current model values without reading the controls first, so
        /// uncommitted edits in the boxes are not included.
        /// </summary>
        private void butOK10_Click(object sender, EventArgs e)
        {
            Finalise();
        }

        private void tabControl1_TabIndexChanged(object sender, EventArgs e)
        {            
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void txtbox_bulk_density_TextChanged_1(object sender, EventArgs e)
        {

        }

        private void label15_Click(object sender, EventArgs e)
        {

        }

        private void txtbox_feed_moisture_TextChanged_1(object sender, EventArgs e)
        {

        }

        private void label13_Click(object sender, EventArgs e)
        {

        }

        private void cmb_material3_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer component container and then the base form. Any exception thrown
        /// by either call is caught and ignored, so Dispose always returns normally.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception)
            {
            }
        }
    }
}
