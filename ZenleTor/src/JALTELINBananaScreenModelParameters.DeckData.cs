/*
 * Loads a screen's stored settings into the parameter dialog and keeps the dialog's controls and
 * fields in step as the user edits them. GetSingleDeckScreenData and GetDoubleDeckScreenData cast
 * the calling object, copy its model choice, deck geometry, panel, material, partition curve,
 * moisture and design-feed values into this form's fields, and write each value into its text box
 * or combo box. Zero or unparsable geometry values are replaced by fixed per-deck defaults. The
 * change handlers then work on the same shared fields: the design factor rescales the simulated
 * feed rate, panel choices load or unlock deck geometry, and the simulation check box locks the
 * feed inputs. The Apply buttons and the panel handlers switch the Apply and OK buttons in
 * opposite directions, so the user must press Apply after changing a panel before OK is enabled
 * again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using System.Xml.Serialization;
using DorvoTec;
using ValleDex;
using ImageProvider;

namespace ZenleTor
{
    /// <summary>
    /// This class overloads the Form main function. It deals with graphical
    /// effets and links with the Screen Modeling section.
    /// </summary>
    public partial class JALTELINBananaScreenModelParameters : Form
	{
        /// <summary>
        /// Loads a one-deck screen's stored settings into the dialog. The cast throws
        /// InvalidCastException if calling_class is not a JALTELINBananaScreenSingleImage1, even
        /// when number_of_decks is not 1, because the cast runs before the deck check.
        /// </summary>
        void GetSingleDeckScreenData(object calling_class)
        {
            cast_calling_class1 = (JALTELINBananaScreenSingleImage1)calling_class;
            // The whole load is skipped unless the dialog was set up for one deck, but
            // cast_calling_class1 keeps the cast reference either way.
            if (this.number_of_decks == 1)
            {
                double design_cap;
                design_cap = 0;
                this.number_of_screens = this.cast_calling_class1.NumberOfScreens;

                // Any model other than IDEAL or PARTITION_CURVE is shown as the ideal
                // percent-passing model. Exactly one of the two group boxes is left enabled, so
                // only the inputs for the shown model can be edited.
                if (this.cast_calling_class1.Model == eScreenModel.IDEAL)
                {
                    cmbBox_model.Text = "Percent Passing (Ideal)";
                    gbox_SimpleCalcMethod.Enabled = true;
                    gbox_Partition.Enabled = false;
                }
                else if (this.cast_calling_class1.Model == eScreenModel.PARTITION_CURVE)
                {
                    cmbBox_model.Text = "Whole-stream Partition Curve";
                    gbox_Partition.Enabled = true;
                    gbox_SimpleCalcMethod.Enabled = false;
                }
                else
                {
                    cmbBox_model.Text = "Percent Passing (Ideal)";
                    gbox_Partition.Enabled = false;
                    gbox_SimpleCalcMethod.Enabled = true;
                }
                
                this.use_simulation_for_design = this.cast_calling_class1.UseSimulationForDesign;
                this.chkbox_use_simulation_for_design.Checked = this.use_simulation_for_design;

                // The design factor is shown with at most two decimals, so a stored 1.256 appears
                // as "1.26" while the field keeps the full 1.256.
                this.design_factor = this.cast_calling_class1.ScreenDeck.DeckDesignFactor;
                textbox_design_factor.Text = this.design_factor.ToString("0.##");

                // The stored aperture text goes to the box first and is then parsed back into the
                // field. If TryParse fails, it leaves 0, so unparsable text and a stored zero both
                // end up as the 100 default. For example, "abc" becomes 0 and then "100".
                txtbox_aperture1.Text = this.cast_calling_class1.ScreenDeck.DeckAperture.Length;
                double.TryParse(txtbox_aperture1.Text, out this.deck_aperture_mm1);
                if (this.deck_aperture_mm1 == 0)
                {
                    this.deck_aperture_mm1 = 100;
                    txtbox_aperture1.Text = this.deck_aperture_mm1.ToString("0.###");
                }

                // Open area follows the same parse-then-default pattern, with 40.0 used when the
                // parsed value is 0.
                txtbox_open_area1.Text = this.cast_calling_class1.ScreenDeck.DeckPercentOpenArea.Percentage;
                double.TryParse(txtbox_open_area1.Text, out this.percent_open_area1);
                if (this.percent_open_area1 == 0)
                {
                    this.percent_open_area1 = 40.0;
                    txtbox_open_area1.Text = this.percent_open_area1.ToString("0.###");
                }

                // Slot ratio is already numeric, so it is copied directly and only a value of
                // exactly 0 is replaced by 3.0.
                this.slot_ratio1 = this.cast_calling_class1.ScreenDeck.DeckSlotRatio;
                txtbox_slot_ratio1.Text = this.cast_calling_class1.ScreenDeck.DeckSlotRatio.ToString("0.###");
                if (this.slot_ratio1 == 0)
                {
                    this.slot_ratio1 = 3.0;
                    txtbox_slot_ratio1.Text = this.slot_ratio1.ToString("0.###");
                }

                // The panel name is matched against the combo items by their ToString text. The
                // loop does not stop at the first hit, so if several items match, the last one is
                // selected. If none match, the first item is selected, but deck_panel1 still holds
                // the stored name.
                this.deck_panel1 = this.cast_calling_class1.ScreenDeck.DeckPanel;
                bool panel_found = false;
                for (int i = 0; i < this.cmb_panel1.Items.Count; i++)
                {
                    if (this.cmb_panel1.Items[i].ToString() == this.deck_panel1)
                    {
                        this.cmb_panel1.SelectedIndex = i;
                        panel_found = true;
                    }
                }
                if (!panel_found)
                {
                    this.cmb_panel1.SelectedIndex = 0;
                }
            
                // Material is matched in the same way as the panel. When nothing matches, index 0
                // is selected while deck_material1 keeps the stored string.
                this.deck_material1 = this.cast_calling_class1.ScreenDeck.DeckMaterialType;
                bool material_found = false;
                for (int i = 0; i < this.cmb_material1.Items.Count; i++)
                {
                    if (this.cmb_material1.Items[i].ToString() == this.deck_material1)
                    {
                        this.cmb_material1.SelectedIndex = i;
                        material_found = true;
                    }
                }
                if (!material_found)
                {
                    this.cmb_material1.SelectedIndex = 0;
                }
            
                this.efficiency951 = this.cast_calling_class1.ScreenDeck.DeckTransmissionEfficiency;
                this.chkbox_eff951.Checked = this.efficiency951;

                 // Deck 1's partition curve object is kept in a field. Its name and its three
                 // parameters are shown with up to four decimals.
                 partition_curve_1 = this.cast_calling_class1.ScreenDeck.DeckPartitionCurve;

                this.cmb_partition_curve_dist.Text = this.partition_curve_1.PartitionCurveName;
                this.txtbox_D50_deck1.Text = this.partition_curve_1.PartitionCurveParameter1.ToString("0.####");
                this.txtbox_alpha_deck1.Text = this.partition_curve_1.PartitionCurveParameter2.ToString("0.####");
                this.txtbox_short_circuit_deck1.Text = this.partition_curve_1.PartitionCurveParameter3.ToString("0.####");

                // The oversize moisture and wash-water ratio are shown, then parsed back into
                // fields. On unparsable text the fields are 0, and no default is applied.
                this.txtbox_overflow_moisture_deck1.Text = this.cast_calling_class1.ScreenDeck.DeckMoistureInOversize.Percentage.ToString();
                double.TryParse(this.txtbox_overflow_moisture_deck1.Text, out this.overflow_moisture1);
                // This text is later replaced by the formatted percent_passing_aperture1 value, so
                // the stored percentage is what shows only until the design values are written out
                // below.
                txtbox_sim_passing_deck1.Text = this.cast_calling_class1.ScreenDeck.DeckPercentPassing.Percentage.ToString();

                this.txtbox_wash_water_ratio_deck1.Text = this.cast_calling_class1.ScreenDeck.DeckWashWaterRatio.ToString("0.####");
                double.TryParse(this.txtbox_wash_water_ratio_deck1.Text, out this.wash_water_ratio1);

                // In simulation mode the design capacity box is locked and GetDataFromStream
                // supplies the design values. Otherwise they come from the stored object, and
                // double.Parse throws FormatException if any stored string is not numeric.
                if (use_simulation_for_design)
                {
                    this.textbox_design_capacity.Enabled = false;
                    GetDataFromStream();
                }
                else 
                {
                    this.textbox_design_capacity.Enabled = true;
                    this.design_feedrate_mtph = double.Parse(this.cast_calling_class1.DesignFeedrate.MassFlow);
                    this.bulk_density_tpm3 = double.Parse(this.cast_calling_class1.DesignBulkDensity.Density);
                    this.feed_moisture = double.Parse(this.cast_calling_class1.DesignFeedMoisture.Percentage);
                    this.wet_screening = this.cast_calling_class1.DesignWetScreening;
                    this.material_shape = this.cast_calling_class1.DesignMaterialShape;
                    this.percent_passing_aperture1 = double.Parse(this.cast_calling_class1.ScreenDeck.DeckPercentPassing.Percentage);
                    this.percent_passing_half_aperture1 = double.Parse(this.cast_calling_class1.ScreenDeck.DeckPercentPassingHalf.Percentage);
                }

                // Discharge angle and travel speed are not read from the stored object. Every load
                // resets them to these fixed values.
                this.discharge_angle = 6;
                this.travel_speed_ftpmin = 68.9;

                // The stored width is parsed and multiplied by 3.28084 to convert metres to feet.
                // For example, 2.4 gives 7.874, shown as "7.874". An unparsable width or a width
                // of 0 gives 0, which is replaced by 8.0.
                design_cap = 0;
                double.TryParse(this.cast_calling_class1.DesignWidth.Length.ToString(), out design_cap);
                this.preferred_width_ft = design_cap * 3.28084;
                if (this.preferred_width_ft == 0)
                {
                    this.preferred_width_ft = 8.0;
                }
                // These boxes show whichever values the branch above left in the fields, whether
                // from GetDataFromStream or from the stored object.
                this.txtbox_passing1.Text = this.percent_passing_aperture1.ToString("0.###");
                this.txtbox_sim_passing_deck1.Text = this.percent_passing_aperture1.ToString("0.###");
                this.txtbox_half_passing1.Text = this.percent_passing_half_aperture1.ToString("0.###");
                this.textbox_design_capacity.Text = this.design_feedrate_mtph.ToString("0.##");
                this.txtbox_bulk_density.Text = this.bulk_density_tpm3.ToString("0.###");
                this.txtbox_feed_moisture.Text = this.feed_moisture.ToString("0.###");
                this.txtbox_discharge_angle.Text = this.discharge_angle.ToString("0.###");
                this.txtbox_speed.Text = this.travel_speed_ftpmin.ToString("0.###");
                this.txtbox_width.Text = this.preferred_width_ft.ToString("0.###");

                // In simulation mode the shape is not reread here, so the field keeps its previous
                // value. A null shape becomes "Slabby". Matching compares item text with the
                // upper-cased shape, so "Slabby" matches an item "SLABBY", and an item containing
                // lower-case letters can never match.
                bool material_shape_found = false;
                if (this.material_shape == null)
                {
                    this.material_shape = "Slabby";
                }
                for (int i = 0; i < this.cmb_material_shape.Items.Count; i++)
                {
                    if (this.cmb_material_shape.Items[i].ToString() == this.material_shape.ToUpper())
                    {
                        this.cmb_material_shape.SelectedIndex = i;
                        material_shape_found = true;
                    }
                }
                if (!material_shape_found)
                {
                    this.cmb_material_shape.SelectedIndex = 0;
                }
    
                this.chkbox_wet_screening.Checked = this.wet_screening;

                // Only the CUSTOM panel lets the user edit material, aperture, open area and slot
                // ratio. Any other panel locks them, because their values come from the panel
                // definition.
                if (this.cmb_panel1.Text == "CUSTOM")
                {
                    cmb_material1.Enabled = true;
                    txtbox_aperture1.ReadOnly = false;
                    txtbox_open_area1.ReadOnly = false;
                    txtbox_slot_ratio1.ReadOnly = false;
                }
                else
                {
                    cmb_material1.Enabled = false;
                    txtbox_aperture1.ReadOnly = true;
                    txtbox_open_area1.ReadOnly = true;
                    txtbox_slot_ratio1.ReadOnly = true;
                }
            }
        }
        /// <summary>
        /// Rebuilds the design factor from the box on every text change. Text that does not parse
        /// sets the factor to 0.
        /// </summary>
        private void textbox_design_factor_TextChanged_1(object sender, EventArgs e)
        {
            double current_factor = 0;
            double.TryParse(textbox_design_factor.Text, out current_factor);

            this.design_factor = current_factor;

            // The capacity is recomputed only in simulation mode, as simulated dry feed rate times
            // factor. For example, 500 × 1.2 = 600, shown as "600". Outside simulation mode the
            // factor changes, but the capacity box keeps its text.
            if (use_simulation_for_design)
            {
                design_feedrate_mtph = simulation_dry_feed_rate * design_factor;
                this.textbox_design_capacity.Text = this.design_feedrate_mtph.ToString("0.##");
            }
            
        }

        /// <summary>
        /// Records the mode and locks the capacity, bulk density, moisture and wet-screening inputs
        /// when the values come from simulation. The values already in those boxes are not
        /// recalculated here.
        /// </summary>
        private void chkbox_use_simulation_for_design_CheckedChanged(object sender, EventArgs e)
        {
            this.use_simulation_for_design = chkbox_use_simulation_for_design.Checked;

            if (use_simulation_for_design)
            {
                this.textbox_design_capacity.Enabled = false;
                this.txtbox_bulk_density.Enabled = false;
                this.txtbox_feed_moisture.Enabled = false;
                this.chkbox_wet_screening.Enabled = false;
            }
            else
            {
                this.textbox_design_capacity.Enabled = true;
                this.txtbox_bulk_density.Enabled = true;
                this.txtbox_feed_moisture.Enabled = true;
                this.chkbox_wet_screening.Enabled = true;
            }
        }

        /// <summary>
        /// Commits the edits through ApplyChanges. After that, Apply is disabled and OK is enabled
        /// on both the first and third button sets, so the two sets always show the same state.
        /// </summary>
        private void but_apply1_Click_1(object sender, EventArgs e)
        {
            ApplyChanges();
            this.but_apply1.Enabled = false;
            this.but_apply3.Enabled = false;
            this.okButton.Enabled = true;
            this.but_OK3.Enabled = true;
        }

        /// <summary>
        /// Has the same effect as the first Apply button, so pressing either one leaves both button
        /// sets in the same state.
        /// </summary>
        private void but_apply3_Click(object sender, EventArgs e)
        {
            ApplyChanges();
            this.but_apply1.Enabled = false;
            this.but_apply3.Enabled = false;
            this.okButton.Enabled = true;
            this.but_OK3.Enabled = true;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Stores the selected panel name. For a non-CUSTOM panel, it copies the geometry and
        /// material of the entry in available_panel_list that has the same name.
        /// </summary>
        private void cmb_panel1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.deck_panel1 = this.cmb_panel1.Text;

            if (this.cmb_panel1.Text == "CUSTOM")
            {
                cmb_material1.Enabled = true;
                txtbox_aperture1.ReadOnly = false;
                txtbox_open_area1.ReadOnly = false;
                txtbox_slot_ratio1.ReadOnly = false;
            }
            else
            {
                cmb_material1.Enabled = false;
                txtbox_aperture1.ReadOnly = true;
                txtbox_open_area1.ReadOnly = true;
                txtbox_slot_ratio1.ReadOnly = true;

                // If no listed panel matches, the deck fields and boxes keep their previous values
                // but are still locked. If several panels share a name, the last one's values are
                // kept.
                foreach (ScreenPanel panel in this.available_panel_list)
                {
                    if (panel.panel_name == this.cmb_panel1.Text)
                    {
                        this.deck_aperture_mm1 = panel.panel_aperture;
                        this.deck_material1 = panel.panel_material;
                        this.percent_open_area1 = panel.panel_open_area;
                        this.slot_ratio1 = panel.panel_slot_ratio;
                        txtbox_aperture1.Text = this.deck_aperture_mm1.ToString("0.###");
                        txtbox_open_area1.Text = this.percent_open_area1.ToString("0.###");
                        txtbox_slot_ratio1.Text = this.slot_ratio1.ToString("0.###");
                        bool material_found = false;
                        // The panel's material is chosen by text match, with the first item used
                        // as a fallback when no item matches.
                        for (int i = 0; i < this.cmb_material1.Items.Count; i++)
                        {
                            if (this.cmb_material1.Items[i].ToString() == this.deck_material1)
                            {
                                this.cmb_material1.SelectedIndex = i;
                                material_found = true;
                            }
                        }
                        if (!material_found)
                        {
                            this.cmb_material1.SelectedIndex = 0;
                        }
                    }
                }
            }
             
            // Any panel selection, including CUSTOM, re-enables Apply and disables OK on both
            // button sets, so OK cannot be pressed until the new panel data is applied.
            this.but_apply1.Enabled = true;
            this.but_apply3.Enabled = true;
            this.okButton.Enabled = false;
            this.but_OK3.Enabled = false;
        }

        /// <summary>
        /// Does the same for deck 2 as the deck 1 handler does for deck 1, using the deck 2
        /// controls and fields. It also resets the Apply and OK buttons in the same way.
        /// </summary>
        private void cmb_panel2_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.deck_panel2 = this.cmb_panel2.Text;

            if (this.cmb_panel2.Text == "CUSTOM")
            {
                this.cmb_material2.Enabled = true;
                this.txtbox_aperture2.ReadOnly = false;
                this.txtbox_open_area2.ReadOnly = false;
                this.txtbox_slot_ratio2.ReadOnly = false;
            }
            else
            {
                this.cmb_material2.Enabled = false;
                this.txtbox_aperture2.ReadOnly = true;
                this.txtbox_open_area2.ReadOnly = true;
                this.txtbox_slot_ratio2.ReadOnly = true;

                foreach (ScreenPanel panel in this.available_panel_list)
                {
                    if (panel.panel_name == this.cmb_panel2.Text)
                    {
                        this.deck_aperture_mm2 = panel.panel_aperture;
                        this.deck_material2 = panel.panel_material;
                        this.percent_open_area2 = panel.panel_open_area;
                        this.slot_ratio2 = panel.panel_slot_ratio;
                        this.txtbox_aperture2.Text = this.deck_aperture_mm2.ToString("0.###");
                        this.txtbox_open_area2.Text = this.percent_open_area2.ToString("0.###");
                        this.txtbox_slot_ratio2.Text = this.slot_ratio2.ToString("0.###");
                        bool material_found = false;
                        for (int i = 0; i < this.cmb_material2.Items.Count; i++)
                        {
                            if (this.cmb_material2.Items[i].ToString() == this.deck_material2)
                            {
                                this.cmb_material2.SelectedIndex = i;
                                material_found = true;
                            }
                        }
                        if (!material_found)
                        {
                            this.cmb_material2.SelectedIndex = 0;
                        }
                    }
                }
            }
            
            this.but_apply1.Enabled = true;
            this.but_apply3.Enabled = true;
            this.okButton.Enabled = false;
            this.but_OK3.Enabled = false;
        }
        private void but_OK3_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Loads a two-deck screen's settings. Deck 1 values come from ScreenDeck and deck 2 values
        /// from ScreenDeck2. The cast to JALTELINBananaScreenDoubleImage1 runs before the
        /// deck-count check, so an argument of any other type throws InvalidCastException even when
        /// number_of_decks is not 2.
        /// </summary>
        void GetDoubleDeckScreenData(object calling_class)
        {
            cast_calling_class2 = (JALTELINBananaScreenDoubleImage1)calling_class;
            if (this.number_of_decks == 2)
            {
                double design_cap;
                design_cap = 0;
                this.number_of_screens = this.cast_calling_class2.NumberOfScreens;

                // The model mapping is the same as in the single-deck load: anything other than
                // IDEAL or PARTITION_CURVE is shown as the ideal model.
                if (this.cast_calling_class2.Model == eScreenModel.IDEAL)
                {
                    cmbBox_model.Text = "Percent Passing (Ideal)";
                    gbox_SimpleCalcMethod.Enabled = true;
                    gbox_Partition.Enabled = false;
                }
                else if (this.cast_calling_class2.Model == eScreenModel.PARTITION_CURVE)
                {
                    cmbBox_model.Text = "Whole-stream Partition Curve";
                    gbox_Partition.Enabled = true;
                    gbox_SimpleCalcMethod.Enabled = false;
                }
                else
                {
                    cmbBox_model.Text = "Percent Passing (Ideal)";
                    gbox_Partition.Enabled = false;
                    gbox_SimpleCalcMethod.Enabled = true;
                }

                this.use_simulation_for_design = this.cast_calling_class2.UseSimulationForDesign;
                this.chkbox_use_simulation_for_design.Checked = this.use_simulation_for_design;

                this.design_factor = this.cast_calling_class2.ScreenDeck.DeckDesignFactor;
                textbox_design_factor.Text = this.design_factor.ToString("0.##");

                // Deck 1 uses the same defaults as the single-deck load: a 100 aperture, 40.0 open
                // area and a 3.0 slot ratio whenever the parsed value is 0.
                txtbox_aperture1.Text = this.cast_calling_class2.ScreenDeck.DeckAperture.Length;
                double.TryParse(txtbox_aperture1.Text, out this.deck_aperture_mm1);
                if (this.deck_aperture_mm1 == 0)
                {
                    this.deck_aperture_mm1 = 100;
                    txtbox_aperture1.Text = this.deck_aperture_mm1.ToString("0.###");
                }

                txtbox_open_area1.Text = this.cast_calling_class2.ScreenDeck.DeckPercentOpenArea.Percentage;
                double.TryParse(txtbox_open_area1.Text, out this.percent_open_area1);
                if (this.percent_open_area1 == 0)
                {
                    this.percent_open_area1 = 40.0;
                    txtbox_open_area1.Text = this.percent_open_area1.ToString("0.###");
                }

                this.slot_ratio1 = this.cast_calling_class2.ScreenDeck.DeckSlotRatio;
                txtbox_slot_ratio1.Text = this.slot_ratio1.ToString("0.###");
                if (this.slot_ratio1 == 0)
                {
                    this.slot_ratio1 = 3.0;
                    txtbox_slot_ratio1.Text = this.slot_ratio1.ToString("0.###");
                }

                this.deck_panel1 = this.cast_calling_class2.ScreenDeck.DeckPanel;
                bool panel_found = false;
                for (int i = 0; i < this.cmb_panel1.Items.Count; i++)
                {
                    if (this.cmb_panel1.Items[i].ToString() == this.deck_panel1)
                    {
                        this.cmb_panel1.SelectedIndex = i;
                        panel_found = true;
                    }
                }
                if (!panel_found)
                {
                    this.cmb_panel1.SelectedIndex = 0;
                }

                this.deck_material1 = this.cast_calling_class2.ScreenDeck.DeckMaterialType;
                bool material_found = false;
                for (int i = 0; i < this.cmb_material1.Items.Count; i++)
                {
                    if (this.cmb_material1.Items[i].ToString() == this.deck_material1)
                    {
                        this.cmb_material1.SelectedIndex = i;
                        material_found = true;
                    }
                }
                if (!material_found)
                {
                    this.cmb_material1.SelectedIndex = 0;
                }

                this.efficiency951 = this.cast_calling_class2.ScreenDeck.DeckTransmissionEfficiency;
                this.chkbox_eff951.Checked = this.efficiency951;

                // Only deck 1's curve name is shown in the distribution combo. For deck 2, only
                // the curve's three parameters are shown.
                partition_curve_1 = this.cast_calling_class2.ScreenDeck.DeckPartitionCurve;

                this.cmb_partition_curve_dist.Text = this.partition_curve_1.PartitionCurveName;
                this.txtbox_D50_deck1.Text = this.partition_curve_1.PartitionCurveParameter1.ToString("0.####");
                this.txtbox_alpha_deck1.Text = this.partition_curve_1.PartitionCurveParameter2.ToString("0.####");
                this.txtbox_short_circuit_deck1.Text = this.partition_curve_1.PartitionCurveParameter3.ToString("0.####");

                this.txtbox_overflow_moisture_deck1.Text = this.cast_calling_class2.ScreenDeck.DeckMoistureInOversize.Percentage.ToString();
                double.TryParse(this.txtbox_overflow_moisture_deck1.Text, out this.overflow_moisture1);
                this.txtbox_sim_passing_deck1.Text = this.cast_calling_class2.ScreenDeck.DeckPercentPassing.Percentage.ToString();

                this.txtbox_wash_water_ratio_deck1.Text = this.cast_calling_class2.ScreenDeck.DeckWashWaterRatio.ToString("0.####");
                double.TryParse(this.txtbox_wash_water_ratio_deck1.Text, out this.wash_water_ratio1);

                this.discharge_angle = 6;
                this.travel_speed_ftpmin = 68.9;

                // Uses the same width conversion as the single-deck load. For example, a stored 3
                // gives 9.843 ft, and a stored 0 or an unparsable width gives 8.0.
                design_cap = 0;
                double.TryParse(cast_calling_class2.DesignWidth.Length.ToString(), out design_cap);
                this.preferred_width_ft = design_cap * 3.28084;
                if (this.preferred_width_ft == 0)
                {
                    this.preferred_width_ft = 8.0;
                }
                this.txtbox_discharge_angle.Text = this.discharge_angle.ToString("0.###");
                this.txtbox_speed.Text = this.travel_speed_ftpmin.ToString("0.###");
                this.txtbox_width.Text = this.preferred_width_ft.ToString("0.###");

                bool material_shape_found = false;
                // Outside simulation mode, the stored shape and wet-screening flag are read here,
                // before the combo box and check box are set, so both show the stored values.
                // "Slabby" is used only when the shape is still null.
                if (!use_simulation_for_design)
                {
                    this.wet_screening = this.cast_calling_class2.DesignWetScreening;
                    this.material_shape = this.cast_calling_class2.DesignMaterialShape;
                }
                if (this.material_shape == null)
                {
                    this.material_shape = "Slabby";
                }
                for (int i = 0; i < this.cmb_material_shape.Items.Count; i++)
                {
                    if (this.cmb_material_shape.Items[i].ToString() == this.material_shape.ToUpper())
                    {
                        this.cmb_material_shape.SelectedIndex = i;
                        material_shape_found = true;
                    }
                }
                if (!material_shape_found)
                {
                    this.cmb_material_shape.SelectedIndex = 0;
                }

                this.chkbox_wet_screening.Checked = this.wet_screening;

                // Deck 2 has its own defaults when a parsed value is 0: a 50 aperture, 30.0 open
                // area and a 2.0 slot ratio.
                this.txtbox_aperture2.Text = this.cast_calling_class2.ScreenDeck2.DeckAperture.Length;
                double.TryParse(this.txtbox_aperture2.Text, out this.deck_aperture_mm2);
                if (this.deck_aperture_mm2 == 0)
                {
                    this.deck_aperture_mm2 = 50;
                    this.txtbox_aperture2.Text = this.deck_aperture_mm2.ToString("0.###");
                }

                this.txtbox_open_area2.Text = this.cast_calling_class2.ScreenDeck2.DeckPercentOpenArea.Percentage;
                double.TryParse(this.txtbox_open_area2.Text, out this.percent_open_area2);
                if (this.percent_open_area2 == 0)
                {
                    this.percent_open_area2 = 30.0;
                    this.txtbox_open_area2.Text = this.percent_open_area2.ToString("0.###");
                }

                this.slot_ratio2 = this.cast_calling_class2.ScreenDeck2.DeckSlotRatio;
                this.txtbox_slot_ratio2.Text = this.slot_ratio2.ToString("0.###");
                if (this.slot_ratio2 == 0)
                {
                    this.slot_ratio2 = 2.0;
                    this.txtbox_slot_ratio2.Text = this.slot_ratio2.ToString("0.###");
                }

                // The deck 2 panel and material are matched in the same way as deck 1's: the last
                // matching item is selected, or the first item when nothing matches.
                this.deck_panel2 = this.cast_calling_class2.ScreenDeck2.DeckPanel;
                bool panel_found2 = false;
                for (int i = 0; i < this.cmb_panel2.Items.Count; i++)
                {
                    if (this.cmb_panel2.Items[i].ToString() == this.deck_panel2)
                    {
                        this.cmb_panel2.SelectedIndex = i;
                        panel_found2 = true;
                    }
                }
                if (!panel_found2)
                {
                    this.cmb_panel2.SelectedIndex = 0;
                }

                this.deck_material2 = this.cast_calling_class2.ScreenDeck2.DeckMaterialType;
                bool material_found2 = false;
                for (int i = 0; i < this.cmb_material2.Items.Count; i++)
                {
                    if (this.cmb_material2.Items[i].ToString() == this.deck_material2)
                    {
                        this.cmb_material2.SelectedIndex = i;
                        material_found2 = true;
                    }
                }
                if (!material_found2)
                {
                    this.cmb_material2.SelectedIndex = 0;
                }

                this.efficiency952 = this.cast_calling_class2.ScreenDeck2.DeckTransmissionEfficiency;
                this.chkbox_eff952.Checked = this.efficiency952;

                // Deck 2's partition curve is kept in its own field, separate from deck 1's curve.
                partition_curve_2 = this.cast_calling_class2.ScreenDeck2.DeckPartitionCurve;

                this.txtbox_D50_deck2.Text = this.partition_curve_2.PartitionCurveParameter1.ToString("0.####");
                this.txtbox_alpha_deck2.Text = this.partition_curve_2.PartitionCurveParameter2.ToString("0.####");
                this.txtbox_short_circuit_deck2.Text = this.partition_curve_2.PartitionCurveParameter3.ToString("0.####");

                // Deck 2's oversize moisture and wash-water ratio are parsed back into fields, and
                // unparsable text leaves them at 0.
                this.txtbox_overflow_moisture_deck2.Text = this.cast_calling_class2.ScreenDeck2.DeckMoistureInOversize.Percentage.ToString();
                double.TryParse(this.txtbox_overflow_moisture_deck2.Text, out this.overflow_moisture2);
                this.txtbox_sim_passing_deck2.Text = this.cast_calling_class2.ScreenDeck2.DeckPercentPassing.Percentage.ToString();

                this.txtbox_wash_water_ratio_deck2.Text = this.cast_calling_class2.ScreenDeck2.DeckWashWaterRatio.ToString("0.####");
                double.TryParse(this.txtbox_wash_water_ratio_deck2.Text, out this.wash_water_ratio2);
                
                
                // In simulation mode this branch leaves the passing values to GetDataFromStream.
                // Otherwise both decks' passing and half-aperture passing values are parsed from
                // the stored decks, and the parse throws FormatException on non-numeric text. The
                // shape and wet-screening flag are read again here, but the combo box and check
                // box were already set above.
                if (use_simulation_for_design)
                {
                    this.textbox_design_capacity.Enabled = false;
                    GetDataFromStream();
                }
                else
                {
                    this.textbox_design_capacity.Enabled = true;
                    this.design_feedrate_mtph = double.Parse(this.cast_calling_class2.DesignFeedrate.MassFlow);
                    this.bulk_density_tpm3 = double.Parse(this.cast_calling_class2.DesignBulkDensity.Density);
                    this.feed_moisture = double.Parse(this.cast_calling_class2.DesignFeedMoisture.Percentage);
                    this.wet_screening = this.cast_calling_class2.DesignWetScreening;
                    this.material_shape = this.cast_calling_class2.DesignMaterialShape;
                    this.percent_passing_aperture1 = double.Parse(this.cast_calling_class2.ScreenDeck.DeckPercentPassing.Percentage);
                    this.percent_passing_half_aperture1 = double.Parse(this.cast_calling_class2.ScreenDeck.DeckPercentPassingHalf.Percentage);
                    this.percent_passing_aperture2 = double.Parse(this.cast_calling_class2.ScreenDeck2.DeckPercentPassing.Percentage);
                    this.percent_passing_half_aperture2 = double.Parse(this.cast_calling_class2.ScreenDeck2.DeckPercentPassingHalf.Percentage);
                }
                // Both decks' passing boxes and the shared feed boxes show the field values as
                // they stand after the branch above. The simulation-passing boxes are overwritten
                // with these same values.
                this.txtbox_passing1.Text = this.percent_passing_aperture1.ToString("0.###");
                this.txtbox_sim_passing_deck1.Text = this.percent_passing_aperture1.ToString("0.###");
                this.txtbox_half_passing1.Text = this.percent_passing_half_aperture1.ToString("0.###");
                this.txtbox_passing2.Text = this.percent_passing_aperture2.ToString("0.###");
                this.txtbox_sim_passing_deck2.Text = this.percent_passing_aperture2.ToString("0.###");
                this.txtbox_half_passing2.Text = this.percent_passing_half_aperture2.ToString("0.###");
                this.textbox_design_capacity.Text = this.design_feedrate_mtph.ToString("0.##");
                this.txtbox_bulk_density.Text = this.bulk_density_tpm3.ToString("0.###");
                this.txtbox_feed_moisture.Text = this.feed_moisture.ToString("0.###");

                // Each deck's editability is set separately: only a deck whose panel is CUSTOM has
                // its material, aperture, open area and slot ratio unlocked.
                if (this.cmb_panel1.Text == "CUSTOM")
                {
                    cmb_material1.Enabled = true;
                    this.txtbox_aperture1.ReadOnly = false;
                    this.txtbox_open_area1.ReadOnly = false;
                    this.txtbox_slot_ratio1.ReadOnly = false;
                }
                else
                {
                    cmb_material1.Enabled = false;
                    this.txtbox_aperture1.ReadOnly = true;
                    this.txtbox_open_area1.ReadOnly = true;
                    this.txtbox_slot_ratio1.ReadOnly = true;
                }

                if (this.cmb_panel2.Text == "CUSTOM")
                {
                    this.cmb_material2.Enabled = true;
                    this.txtbox_aperture2.ReadOnly = false;
                    this.txtbox_open_area2.ReadOnly = false;
                    this.txtbox_slot_ratio2.ReadOnly = false;
                }
                else
                {
                    this.cmb_material2.Enabled = false;
                    this.txtbox_aperture2.ReadOnly = true;
                    this.txtbox_open_area2.ReadOnly = true;
                    this.txtbox_slot_ratio2.ReadOnly = true;
                }           
            }
        }
    }
}
