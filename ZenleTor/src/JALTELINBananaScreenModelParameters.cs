/*
 * Lets the user edit the parameters of a one- or two-deck banana screen and shows the sizing
 * worked out from them. Each TextChanged, CheckedChanged or SelectedIndexChanged handler stores
 * the parsed value in a form field, then either reruns UpdateCalculations or redraws the partition
 * curve graphs, and marks the form as having unapplied changes. KeyPress handlers limit the
 * numeric boxes to digits, control keys and a single decimal point. GetDataFromStream gathers the
 * process streams connected to the unit's inlet through GetInputStreamsToUnit and merges them into
 * one feed. It then sets the feed rate, moisture, shape, density and percent-passing fields that
 * UpdateCalculations reads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Xml.Serialization;
using IxdaLio;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using DorvoTec;
using CycadProcessPFD;
using CycadImages;
using FarPoint.Win.Chart;


namespace ZenleTor
{
	public partial class JALTELINBananaScreenModelParameters : System.Windows.Forms.Form
	{


		/// <summary>
		/// Mirrors the checkbox into wet_screening, which selects the wet branch of CalculateQWet
		/// and CalculateQMoisture for both decks. It also runs when the wash water ratio handlers
		/// set Checked to a new value.
		/// </summary>
		private void chkbox_wet_screening_CheckedChanged(object sender, System.EventArgs e)
		{
			// The field must be set before UpdateCalculations runs, because the recalculation
			// reads wet_screening rather than the checkbox.
			if (chkbox_wet_screening.Checked)
			{
				wet_screening = true;
			}
			else
			{
				wet_screening = false;
			}
			UpdateCalculations();
			// Every edit handler follows this pattern: both apply buttons are enabled and both OK
			// buttons are disabled, so a changed value has to be applied before OK can be pressed
			// again.
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void cmb_material_shape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo text is stored as typed or selected and passed straight to CalculateQShape
			// for both decks.
			material_shape = cmb_material_shape.Text;
			UpdateCalculations();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;

		}

		private void txtbox_discharge_angle_TextChanged(object sender, System.EventArgs e)
		{
			// TryParse writes straight into the field, so text that does not parse sets
			// discharge_angle to 0 before the recalculation.
			double.TryParse(txtbox_discharge_angle.Text, out discharge_angle);
			UpdateCalculations();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_short_circuit_deck1_TextChanged(object sender, System.EventArgs e)
		{
			// Deck 1 partition curve edits go into partition_curve_1 and only redraw the graphs.
			// UpdateCalculations is not run, so the capacity results stay as they were.
			double result = 0;
			double.TryParse(txtbox_short_circuit_deck1.Text, out result);
			// The short-circuit box feeds PartitionCurveParameter3, the D50 box feeds Parameter1
			// and the alpha box feeds Parameter2. The deck 2 handlers use the same mapping on
			// partition_curve_2.
			partition_curve_1.PartitionCurveParameter3 = result;
			UpdateParitionCurveGraphs();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_D50_deck1_TextChanged(object sender, System.EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_D50_deck1.Text, out result);
			partition_curve_1.PartitionCurveParameter1 = result;
			UpdateParitionCurveGraphs();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_alpha_deck1_TextChanged(object sender, System.EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_alpha_deck1.Text, out result);
			partition_curve_1.PartitionCurveParameter2 = result;
			UpdateParitionCurveGraphs();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_short_circuit_deck2_TextChanged(object sender, System.EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_short_circuit_deck2.Text, out result);
			// Same parameter mapping as for deck 1, applied to the second deck's curve object.
			partition_curve_2.PartitionCurveParameter3 = result;
			UpdateParitionCurveGraphs();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_D50_deck2_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_D50_deck2.Text, out result);
			partition_curve_2.PartitionCurveParameter1 = result;
			UpdateParitionCurveGraphs();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_alpha_deck2_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_alpha_deck2.Text, out result);
			partition_curve_2.PartitionCurveParameter2 = result;
			UpdateParitionCurveGraphs();
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void cmb_partition_curve_dist_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void cmb_material1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only the stored material text changes here. Neither the calculations nor the graphs
			// are refreshed.
			deck_material1 = cmb_material1.Text;
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void cmb_material2_SelectedIndexChanged(object sender, EventArgs e)
		{
			deck_material2 = cmb_material2.Text;
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_sim_passing_deck1_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			// Text that does not parse leaves result at 0, so percent_passing_aperture1 becomes 0.
			double.TryParse(txtbox_sim_passing_deck1.Text, out result);
			percent_passing_aperture1 = result;
			// Copies the raw text, not the parsed number, into the passing box of the simple
			// calculation group.
			txtbox_passing1.Text = txtbox_sim_passing_deck1.Text;
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_sim_passing_deck2_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_sim_passing_deck2.Text, out result);
			percent_passing_aperture2 = result;
			txtbox_passing1.Text = txtbox_sim_passing_deck1.Text;
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_overflow_moisture_deck1_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_overflow_moisture_deck1.Text, out result);
			overflow_moisture1 = result;
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_overflow_moisture_deck2_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_overflow_moisture_deck2.Text, out result);
			overflow_moisture2 = result;
			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_wash_water_ratio_deck1_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_wash_water_ratio_deck1.Text, out result);
			// Stored before the test below, which reads both decks' ratios. That is why a ratio of
			// 0 on this deck still leaves wet screening on when the other deck is positive.
			wash_water_ratio1 = result;
			// A positive wash water ratio sets the wet screening checkbox. That raises
			// CheckedChanged, which sets wet_screening and recalculates. An edit of either deck
			// keeps it set while either deck has a positive ratio.
			if (wash_water_ratio1 > 0 || wash_water_ratio2 > 0) //Should be wet screening
            {
				// WinForms raises CheckedChanged only when Checked actually changes. If the box is
				// already in the target state, no recalculation happens here.
				chkbox_wet_screening.Checked = true;
            }
			else
            {
				chkbox_wet_screening.Checked = false;
			}

			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}

		private void txtbox_wash_water_ratio_deck2_TextChanged(object sender, EventArgs e)
		{
			double result = 0;
			double.TryParse(txtbox_wash_water_ratio_deck2.Text, out result);
			// Mirrors the deck 1 handler. Either deck's positive ratio turns wet screening on, and
			// both must be 0 or unparseable to turn it off.
			wash_water_ratio2 = result;
			if (wash_water_ratio1 > 0 || wash_water_ratio2 > 0) //Should be wet
			{
				chkbox_wet_screening.Checked = true;
			}
			else
			{
				chkbox_wet_screening.Checked = false;
			}

			but_apply1.Enabled = true;
			but_apply3.Enabled = true;
			okButton.Enabled = false;
			but_OK3.Enabled = false;
		}	



		/// <summary>
		/// Identical filters are attached to each numeric box. A non-control, non-digit character
		/// other than '.' is suppressed. A '.' is suppressed when the box's current text already
		/// holds one, so "12.5" can be typed but a second point cannot. Backspace and other control
		/// keys pass through.
		/// </summary>
		private void textbox_design_capacity_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{

			// Setting Handled stops the character from reaching the text box. Text that arrives
			// another way still goes through the TryParse fallback in the TextChanged handlers.
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}

		}

		private void txtbox_bulk_density_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_feed_moisture_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_speed_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_width_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}


		private void txtbox_discharge_angle_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_short_circuit_deck1_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}



		private void txtbox_D50_deck1_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_alpha_deck1_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_short_circuit_deck2_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_D50_deck2_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}
		private void txtbox_alpha_deck2_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_sim_passing_deck1_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_sim_passing_deck2_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_overflow_moisture_deck1_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_overflow_moisture_deck2_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_wash_water_ratio_deck1_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}

		private void txtbox_wash_water_ratio_deck2_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!(char.IsControl(e.KeyChar)) && !(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}

			// only allow one decimal point
			if ((e.KeyChar == '.') && ((sender as System.Windows.Forms.TextBox).Text.IndexOf('.') > -1))
			{
				e.Handled = true;
			}
		}


		/// <summary>
		/// Recomputes every deck 1 result, and the deck 2 results when number_of_decks is 2, from
		/// the form fields. It writes each intermediate factor to its own text box. The results for
		/// each deck are written back to fields such as bed_depth_mm1, adjusted_capacity1 and
		/// area_m21. It does nothing while still_loading is true, so handlers fired during form
		/// setup cannot compute from half-filled fields.
		/// </summary>
		void UpdateCalculations()
		{

			if (!still_loading)
			{
				double midsize1;
				double Q_bulk_density1;
				double Q_slot1;
				double Q_shape1;
				double Q_open_area1;
				double Q_wet1;
				double Q_moisture1;
				double Q_banana1;
				double M_factor1;
				double K_factor1;
				double Q_combined1;

				double midsize2;
				double Q_bulk_density2;
				double Q_slot2;
				double Q_shape2;
				double Q_open_area2;
				double Q_wet2;
				double Q_moisture2;
				double Q_banana2;
				double M_factor2;
				double K_factor2;
				double Q_combined2;

				double partition_factor;

				double rejectstream1;

				// The deck 1 reject is everything that does not pass the aperture. For example,
				// 60% passing with design_feedrate_mtph 200 gives midsize1 = 40 and rejectstream1
				// = 80.
				midsize1 = 100 - percent_passing_aperture1;
				rejectstream1 = midsize1 / 100 * design_feedrate_mtph;

				// The discharge-end bed depth uses only the rejected tonnage, while the feed-side
				// depth below uses the full design feed rate.
				bed_depth_mm1 = CalculateBedDepth(rejectstream1, bulk_density_tpm3, travel_speed_ftpmin, preferred_width_ft);
				txtbox_bed_depth1.Text = bed_depth_mm1.ToString("0.##");
				feedside_bed_depth_mm1 = CalculateBedDepth(design_feedrate_mtph, bulk_density_tpm3, travel_speed_ftpmin, preferred_width_ft);
				txtbox_feedside_bed_depth1.Text = feedside_bed_depth_mm1.ToString("0.##");
				basic_capacity1 = CalculateBasicCapacity(deck_aperture_mm1);
				txtbox_basic_capacity1.Text = basic_capacity1.ToString("0.###");
				Q_bulk_density1 = CalculateQBulkDensity(bulk_density_tpm3);
				txtbox_q_bulk_density1.Text = Q_bulk_density1.ToString("0.###");
				Q_slot1 = CalculateQSlot(slot_ratio1);
				txtbox_q_slot1.Text = Q_slot1.ToString("0.###");
				Q_shape1 = CalculateQShape(material_shape);
				txtbox_q_shape1.Text = Q_shape1.ToString("0.###");
				Q_open_area1 = CalculateQOpenArea(percent_open_area1);
				txtbox_q_open_area1.Text = Q_open_area1.ToString("0.###");
				Q_wet1 = CalculateQWet(deck_aperture_mm1, wet_screening);
				txtbox_q_wet_screening1.Text = Q_wet1.ToString("0.###");
				Q_moisture1 = CalculateQMoisture(feed_moisture, wet_screening);
				txtbox_q_moisture1.Text = Q_moisture1.ToString("0.###");
				Q_banana1 = CalculateQBanana(percent_passing_aperture1);
				txtbox_q_banana1.Text = Q_banana1.ToString("0.###");
				// Seven Q factors are multiplied into one correction, so any single factor of 0
				// makes Q_combined1 and the adjusted capacity 0.
				Q_combined1 = Q_bulk_density1 * Q_slot1 * Q_shape1 * Q_open_area1 * Q_wet1 * Q_moisture1 * Q_banana1;
				txtbox_q_combined1.Text = Q_combined1.ToString("0.###");
				// M_factor1 is fed the retained percentage (midsize1), and K_factor1 is fed the
				// percentage passing half the aperture.
				M_factor1 = CalculateMFactor(midsize1);
				txtbox_m_factor1.Text = M_factor1.ToString("0.###");
				K_factor1 = CalculateKFactor(percent_passing_half_aperture1);
				txtbox_k_factor1.Text = K_factor1.ToString("0.###");
				adjusted_capacity1 = CalculateAdjustedCapacity(basic_capacity1, M_factor1, K_factor1, Q_combined1);
				txtbox_adjusted_capacity1.Text = adjusted_capacity1.ToString("0.###");
				// Deck area comes from the full design feed, the adjusted capacity and the deck 1
				// efficiency value.
				area_m21 = CalculateDeckArea(design_feedrate_mtph, adjusted_capacity1, efficiency951);
				txtbox_area1.Text = area_m21.ToString("0.###");
				// The constant scales the area before it is divided by the width in feet. For
				// example, area 10 and width 8 give 10 × 10.7639 / 8 ≈ 13.455.
				length_ft1 = area_m21 * 10.7639 / preferred_width_ft;
				txtbox_length.Text = length_ft1.ToString("0.###");

				// The second deck is only evaluated for exactly two decks, and otherwise its text
				// boxes keep whatever they showed before.
				if (number_of_decks == 2)
				{
					double oversize_for_second_deck;
					double midsize_reject2;
					double partition_reject_first;
					double partition_reject_second;
					double rejectstream2;

					// The material passing deck 1 is the feed to deck 2. With feed 200 and 60%
					// passing, oversize_for_second_deck = 120.
					oversize_for_second_deck = design_feedrate_mtph * percent_passing_aperture1 / 100;
					partition_reject_first = percent_passing_aperture1;
					partition_reject_second = percent_passing_aperture2;
					// The second deck rejects what passes deck 1 but not deck 2. With 60% and 25%
					// passing, midsize_reject2 = 35 and rejectstream2 = 70.
					midsize_reject2 = partition_reject_first - partition_reject_second;

					rejectstream2 = midsize_reject2 / 100 * design_feedrate_mtph;
					bed_depth_mm2 = CalculateBedDepth(rejectstream2, bulk_density_tpm3, travel_speed_ftpmin, preferred_width_ft);
					txtbox_bed_depth2.Text = bed_depth_mm2.ToString("0.##");



					// The deck 2 feed-side depth uses deck 2's own feed
					// (oversize_for_second_deck), not the total design feed.
					feedside_bed_depth_mm2 = CalculateBedDepth(oversize_for_second_deck, bulk_density_tpm3, travel_speed_ftpmin, preferred_width_ft);
					txtbox_feedside_bed_depth2.Text = feedside_bed_depth_mm2.ToString("0.##");

					basic_capacity2 = CalculateBasicCapacity(deck_aperture_mm2);
					txtbox_basic_capacity2.Text = basic_capacity2.ToString("0.###");
					Q_bulk_density2 = CalculateQBulkDensity(bulk_density_tpm3);
					txtbox_q_bulk_density2.Text = Q_bulk_density2.ToString("0.###");
					Q_slot2 = CalculateQSlot(slot_ratio2);
					txtbox_q_slot2.Text = Q_slot2.ToString("0.###");
					Q_shape2 = CalculateQShape(material_shape);
					txtbox_q_shape2.Text = Q_shape2.ToString("0.###");
					Q_open_area2 = CalculateQOpenArea(percent_open_area2);
					txtbox_q_open_area2.Text = Q_open_area2.ToString("0.###");
					Q_wet2 = CalculateQWet(deck_aperture_mm2, wet_screening);
					txtbox_q_wet_screening2.Text = Q_wet2.ToString("0.###");
					Q_moisture2 = CalculateQMoisture(feed_moisture, wet_screening);
					txtbox_q_moisture2.Text = Q_moisture2.ToString("0.###");
					// Rescales deck 2's passing to a percentage of its own feed. Passing 25 of the
					// 60 that reach the deck gives 100 × 25 / 60 ≈ 41.67. With doubles, a
					// percent_passing_aperture1 of 0 gives Infinity or NaN here instead of an
					// exception.
					partition_factor = 100 * percent_passing_aperture2 / percent_passing_aperture1;   //Based on assumption of 100% passing aperture...
					Q_banana2 = CalculateQBanana(partition_factor);
					txtbox_q_banana2.Text = Q_banana2.ToString("0.###");
					Q_combined2 = Q_bulk_density2 * Q_slot2 * Q_shape2 * Q_open_area2 * Q_wet2 * Q_moisture2 * Q_banana2;
					txtbox_q_combined2.Text = Q_combined2.ToString("0.###");
					double midsize_factor;
					// Same rescaling for the midsize: 100 × 35 / 60 ≈ 58.33 percent of deck 2's
					// feed is retained.
					midsize_factor = 100 * midsize_reject2 / percent_passing_aperture1;
					M_factor2 = CalculateMFactor(midsize_factor);
					txtbox_m_factor2.Text = M_factor2.ToString("0.###");
					double half_size_factor;
					// The half-aperture passing is rescaled the same way: 15% of the total feed
					// becomes 100 × 15 / 60 = 25 percent of deck 2's feed.
					half_size_factor= 100 * percent_passing_half_aperture2 / percent_passing_aperture1;
					K_factor2 = CalculateKFactor(half_size_factor);
					txtbox_k_factor2.Text = K_factor2.ToString("0.###");
					adjusted_capacity2 = CalculateAdjustedCapacity(basic_capacity2, M_factor2, K_factor2, Q_combined2);
					txtbox_adjusted_capacity2.Text = adjusted_capacity2.ToString("0.###");
					// Area is sized on deck 2's feed tonnage with deck 2's efficiency value.
					area_m22 = CalculateDeckArea(oversize_for_second_deck, adjusted_capacity2, efficiency952);
					txtbox_area2.Text = area_m22.ToString("0.###");
					length_ft2 = area_m22 * 10.7639 / preferred_width_ft;
					// One length box serves both decks. It is set to deck 1's length first and
					// replaced only when deck 2 needs a longer deck, so it shows the larger of the
					// two.
					if (length_ft2 > length_ft1)
					{
						txtbox_length.Text = length_ft2.ToString("0.###");
					}
				}
			}
		}



		/// <summary>
		/// Enables the input groups that match the chosen model. Simple percent passing uses
		/// gbox_SimpleCalcMethod, the whole-stream curve uses gbox_Partition, and the
		/// component-based model enables neither. Any other text is reset to the simple model, and
		/// the graphs are redrawn in every case.
		/// </summary>
		private void cmbBox_model_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbBox_model.Text == "Percent Passing (Ideal)")
			{
				gbox_SimpleCalcMethod.Enabled = true;
				gbox_Partition.Enabled = false;
			}
			else if (cmbBox_model.Text == "Whole-stream Partition Curve")
			{
				gbox_SimpleCalcMethod.Enabled = false;
				gbox_Partition.Enabled = true;
			}
			else if (cmbBox_model.Text == "Component-based Partition Curves")
			{
				gbox_SimpleCalcMethod.Enabled = false;
				gbox_Partition.Enabled = false;
			}
			else
			{
				cmbBox_model.Text = "Percent Passing (Ideal)";
				gbox_SimpleCalcMethod.Enabled = true;
				gbox_Partition.Enabled = false;
			}
			UpdateParitionCurveGraphs();
		}

		/// <summary>
		/// Builds a single feed stream from every inlet stream and derives the sizing inputs from
		/// it. The derived inputs are the dry feed rate, design feed rate, shape, bulk density,
		/// moisture, the feed size distribution and percent passing at each aperture. When no
		/// stream is connected, none of these fields change.
		/// </summary>
		void GetDataFromStream()
		{

			// The collection is empty unless a process stream ends on an inlet connection point of
			// the unit.
			IxdaLio.DrariRix.SimpleElementCollection stream = GetInputStreamsToUnit();
			if (stream.Count > 0)
			{
				DorvoTec.ProcessStream first_stream = (DorvoTec.ProcessStream)stream[0];
				DorvoTec.ProcessStream aggregated_stream = new DorvoTec.ProcessStream();
				// Shape and bulk density come from the first stream only. Later streams contribute
				// flows and size distribution but not these properties.
				aggregated_stream.MBStream.MaterialProperties.MaterialShape = first_stream.MBStream.MaterialProperties.MaterialShape;
				aggregated_stream.MBStream.MaterialProperties.BulkDensity.Density = first_stream.MBStream.MaterialProperties.BulkDensity.Density;

				//Clear out the existing flowrates.
				if (aggregated_stream.MBStream.FlowList.Count == 0)
				{
					//Importantly: just copy the object description information
					for (int x = 0; x < first_stream.MBStream.FlowList.Count; x++)
					{
						DorvoTec.Flow newflow = new DorvoTec.Flow(0.0, ((DorvoTec.Flow)first_stream.MBStream.FlowList[x]).Component, ((DorvoTec.Flow)first_stream.MBStream.FlowList[x]).State, ((DorvoTec.Flow)first_stream.MBStream.FlowList[x]).Units, ((DorvoTec.Flow)first_stream.MBStream.FlowList[x]).ChemicalFormula, ((DorvoTec.Flow)first_stream.MBStream.FlowList[x]).ChemicalFormulaName, ((DorvoTec.Flow)first_stream.MBStream.FlowList[x]).DataBase);
						aggregated_stream.MBStream.FlowList.Add(newflow);
					}
				}
				else
				{
					// Zeroes the existing flows so the loop below can sum into them from zero.
					for (int x = 0; x < aggregated_stream.MBStream.FlowList.Count; x++)
					{
						((DorvoTec.Flow)aggregated_stream.MBStream.FlowList[x]).Flowrate = 0;
					}
				}

				aggregated_stream.MBStream.PSDOverallCheck = true;
				DorvoTec.Distribution agg_NetworkPSD = aggregated_stream.MBStream.PSDOverall;
				agg_NetworkPSD.PsdXSizes.Clear();
				agg_NetworkPSD.PsdXValues.Clear();
				agg_NetworkPSD.PsdXClasses = 0; //Ensure is empty before filling

				int stream_count = 1;
				double solid_flowrate2 = 0;
				double silicafrac = 0;

				// Flows are matched by list position, so every input stream has to list its
				// components in the same order and count as the first stream.
				foreach (DorvoTec.ProcessStream inputstream in stream)
				{
					DorvoTec.Distribution inputstreamPSD;

					for (int x = 0; x < inputstream.MBStream.FlowList.Count; x++)
					{
						// The blending weight comes only from the solid SiO2 flow. It is computed
						// before this stream is added, as accumulated SiO2 / (accumulated + this
						// stream's SiO2). For example, 30 accumulated and 10 incoming give 0.75. A
						// stream without that flow reuses the previous fraction, which starts at
						// 0.
						if (((DorvoTec.Flow)inputstream.MBStream.FlowList[x]).State == "(s)" && ((DorvoTec.Flow)inputstream.MBStream.FlowList[x]).ChemicalFormula == "SiO2")
						{
							double sflo1 = ((DorvoTec.Flow)aggregated_stream.MBStream.FlowList[x]).Flowrate;
							solid_flowrate2 = ((DorvoTec.Flow)inputstream.MBStream.FlowList[x]).Flowrate;
							silicafrac = sflo1 / (sflo1 + solid_flowrate2);
						}
						((DorvoTec.Flow)aggregated_stream.MBStream.FlowList[x]).Flowrate = ((DorvoTec.Flow)aggregated_stream.MBStream.FlowList[x]).Flowrate + ((DorvoTec.Flow)inputstream.MBStream.FlowList[x]).Flowrate;

					}

					inputstreamPSD = inputstream.MBStream.PSDOverall;

					// The first stream defines the size classes and seeds the distribution. Later
					// streams only update the values of existing classes and add no new ones.
					if (stream_count == 1)
					{
						agg_NetworkPSD.PsdXClasses = inputstreamPSD.PsdXClasses;
						for (int x = 0; x < inputstreamPSD.PsdXClasses; x++)
						{
							agg_NetworkPSD.PsdXSizes.Add(inputstreamPSD.PsdXSizes[x]);  //the sizes of the streams should be the same...  

							agg_NetworkPSD.PsdXValues.Add(inputstreamPSD.PsdXValues[x]);
						}
					}
					else
					{
						for (int x = 0; x < inputstreamPSD.PsdXClasses; x++)
						{
							// Each class is a weighted average. With silicafrac 0.75, a merged
							// value of 0.4 and an incoming 0.8 give 0.3 + 0.2 = 0.5.
							double t1 = silicafrac * (double)agg_NetworkPSD.PsdXValues[x];
							double t2 = (1 - silicafrac) * (double)inputstreamPSD.PsdXValues[x];

							agg_NetworkPSD.PsdXValues[x] = t1 + t2;
						}
					}
					stream_count++;
				}

				// The merged stream replaces ps_input_stream, and everything below reads from it.
				ps_input_stream = aggregated_stream;

				double sumsoliddryfeed = 0;
				for (int x = 0; x < ps_input_stream.MBStream.FlowList.Count; x++)
				{
					if (((DorvoTec.Flow)ps_input_stream.MBStream.FlowList[x]).State == "(s)")
					{
						// Only flows in the "(s)" state count toward the dry feed rate.
						sumsoliddryfeed = sumsoliddryfeed + ((DorvoTec.Flow)ps_input_stream.MBStream.FlowList[x]).Flowrate;
					}
				}

				simulation_dry_feed_rate = sumsoliddryfeed;

				// The design feed rate is the simulated dry feed scaled by design_factor.
				design_feedrate_mtph = simulation_dry_feed_rate * design_factor;  //Update in main GUI...
				material_shape = ps_input_stream.MBStream.MaterialProperties.MaterialShape.ToString();
				// Double.Parse throws a FormatException if the density text is not a number,
				// unlike the TryParse calls used by the text boxes.
				bulk_density_tpm3 = Double.Parse(ps_input_stream.MBStream.MaterialProperties.BulkDensity.Density);
				double total_moisture = 0;
				for (int x = 0; x < ps_input_stream.MBStream.FlowList.Count; x++)
				{
					if (((DorvoTec.Flow)ps_input_stream.MBStream.FlowList[x]).State == "(l)" || ((DorvoTec.Flow)ps_input_stream.MBStream.FlowList[x]).State == "(aq)")
					{
						total_moisture = total_moisture + ((DorvoTec.Flow)ps_input_stream.MBStream.FlowList[x]).Flowrate;
					}
				}

				// Moisture is liquid and aqueous flow as a percentage of total wet flow. For
				// example, 5 liquid and 95 dry give 5%. When both are 0 the division gives NaN.
				feed_moisture = 100 * (total_moisture / (total_moisture + simulation_dry_feed_rate));

				DorvoTec.Distribution feedsize;
				feedsize = ps_input_stream.MBStream.PSDOverall;


				// feed_sizes and feed_cdf must hold at least PsdXClasses entries. Values are
				// multiplied by 100 so the cumulative distribution is in percent, matching the
				// percent-passing fields.
				for (int x = 0; x < feedsize.PsdXClasses; x++)
				{
					feed_sizes[x] = (double)feedsize.PsdXSizes[x];
					feed_cdf[x] = (double)feedsize.PsdXValues[x] * 100;
				}

				// Percent passing is read at the aperture and at half the aperture. The
				// half-aperture value feeds the K factor in UpdateCalculations.
				percent_passing_aperture1 = linear_interpolate(deck_aperture_mm1, feed_sizes, feed_cdf, "linear");
				percent_passing_half_aperture1 = linear_interpolate(deck_aperture_mm1 / 2, feed_sizes, feed_cdf, "linear");

				// The second-deck percentages are only refreshed for two decks, so with one deck
				// they keep their earlier values.
				if (number_of_decks == 2)
				{
					percent_passing_aperture2 = linear_interpolate(deck_aperture_mm2, feed_sizes, feed_cdf, "linear");
					percent_passing_half_aperture2 = linear_interpolate(deck_aperture_mm2 / 2, feed_sizes, feed_cdf, "linear");
				}
			}
		}



		/// <summary>
		/// Returns every process stream whose end point is connected to an inlet connection point
		/// of the unit. It uses cast_calling_class1 when number_of_decks is 1 and
		/// cast_calling_class2 for any other value, and tags each stream it returns with the
		/// inlet's name.
		/// </summary>
		private IxdaLio.DrariRix.SimpleElementCollection GetInputStreamsToUnit()
		{
			if (number_of_decks == 1)
            {
				IxdaLio.DrariRix.Page the_parent_page = (IxdaLio.DrariRix.Page)cast_calling_class1.Container;
				new IxdaLio.DrariRix.ConnectionPointCollection((IxdaLio.DrariRix.Element)cast_calling_class1);
				IxdaLio.DrariRix.ConnectionCollection c;
				string cp_name;
				int k;
				k = -1;

				IxdaLio.DrariRix.SimpleElementCollection stream = new IxdaLio.DrariRix.SimpleElementCollection();
				for (int j = 0; j < cast_calling_class1.ConnectionPoints.Count; j++)
				{
					c = cast_calling_class1.ConnectionPoints[j].Connections;
					cp_name = cast_calling_class1.ConnectionPoints[j].Name;
					// Only connection points named "Inlet" or "inlet" are searched, so a unit
					// without one yields an empty collection.
					if (cp_name == "Inlet" || cp_name == "inlet")
					{
						foreach (IxdaLio.DrariRix.Element element in the_parent_page.Elements)
						{ 
							if (element is DorvoTec.ProcessStream)
							{
								for (int i = 0; i < element.PlugPoints.Count; i++)
								{
									// A plug point counts only if it is in this inlet's
									// connections and sits at the stream's EndPoint, so streams
									// that start at the unit, its outlets, are excluded.
									if (c.Contains(element.PlugPoints[i]) && ((IxdaLio.DrariRix.ElementPoint)element.PlugPoints[i]).Location == element.EndPoint)
									{
										// k follows the index of the element just added, so the
										// ConnectionTag is set on that element.
										k++;
										stream.Add(element);
										((DorvoTec.ProcessStream)stream[k]).ConnectionTag = cp_name;
									}
								}
							}
						}
					}
				}
				return stream;
			}
			else
            {
				IxdaLio.DrariRix.Page the_parent_page = (IxdaLio.DrariRix.Page)cast_calling_class2.Container;
				new IxdaLio.DrariRix.ConnectionPointCollection((IxdaLio.DrariRix.Element)cast_calling_class2);
				IxdaLio.DrariRix.ConnectionCollection c;
				string cp_name;
				int k;
				k = -1;

				IxdaLio.DrariRix.SimpleElementCollection stream = new IxdaLio.DrariRix.SimpleElementCollection();
				for (int j = 0; j < cast_calling_class2.ConnectionPoints.Count; j++)
				{
					c = cast_calling_class2.ConnectionPoints[j].Connections;
					cp_name = cast_calling_class2.ConnectionPoints[j].Name;
					// Same inlet search as the one-deck branch, run on the two-deck unit object.
					if (cp_name == "Inlet" || cp_name == "inlet")
					{
						foreach (IxdaLio.DrariRix.Element element in the_parent_page.Elements)
						{
							if (element is DorvoTec.ProcessStream)
							{
								for (int i = 0; i < element.PlugPoints.Count; i++)
								{
									// As above, only streams ending on the inlet are collected.
									if (c.Contains(element.PlugPoints[i]) && ((IxdaLio.DrariRix.ElementPoint)element.PlugPoints[i]).Location == element.EndPoint)
									{
										k++;
										stream.Add(element);
										((DorvoTec.ProcessStream)stream[k]).ConnectionTag = cp_name;
									}
								}
							}
						}
					}
				}
				return stream;
			}
		}
	}
}
