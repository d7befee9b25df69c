/*
 * Sizes a cone crusher from the form's feed and machine inputs. It derives the design eccentric
 * speed, predicts the product gradation curve and its P80, and estimates maximum throughput and
 * motor power. Each result is written into text boxes, a spreadsheet column and red or green
 * status labels. The steps pass values through shared form fields rather than parameters.
 * UpdateSpeedCalculations sets speed_percent_of_design, which UpdateGradationData reads before
 * setting final_product_p80_mm and final_reduction_ratio. UpdateCapacity reads those and sets
 * final_max_crusher_production, and UpatePowerCalculations reads all of them, so the results are
 * consistent only when the steps run in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZenleTor
{
    public partial class JALTELINConeCrusherParameters : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds the product curve from the average, coarse and fine gradation tables at the two
        /// available settings that bracket the CSS. Each bracketing curve is shifted toward its
        /// coarse or fine table by a combined factor built from work index, speed, liner reduction
        /// and feeding method. The two curves are then blended by where the CSS lies between the
        /// settings. A fines term scaled by feed_fines_percent is added below a cut-off size, and
        /// the P80, reduction ratio and warnings are shown.
        /// </summary>
        private void UpdateGradationData()
        {
            //determine gradation curves: choked, linear interpolate between: typical/coarse/max speed, typical/fine/min speed, combine linear and choked, base selected gradation on closed side setting
            //arrange gradation data arrays so they are numbered 1-15 for the calculations

            //Switch 1 for secondary, 2 for HP3 or bigger
            int switch_HP_sec = 1;
            // The switch selects the liner wear thresholds and the 1.15 speed multiplier used
            // below; any application other than SECONDARY or PEBBLE takes path 2.
            if (crusher_application == "SECONDARY" || crusher_application == "PEBBLE")
            {
                switch_HP_sec = 1;
            }
            else
            {
                switch_HP_sec = 2;
            }

            //Determine base gradation curves by comparing fed closed side setting (css) to the list of availabile gradations "grad_sets_availabile".  Where the available css is less and greater than the target css are the new closed side setting css's that should be used as the new base for modification
            double temp_css_below = Math.Min(selected_closed_side_setting_mm, grad_sets_availabile[0]);
            double temp_css_above = 76;
            int temp_css_below_location = 0;
            int temp_css_above_location = grad_sets_availabile.Count() - 1;
            // Keeps the last available setting below the CSS and the smallest one above it.
            // Settings of 76 or more are never chosen as the upper bound; if none qualifies, 76 at
            // the last index remains. A CSS equal to an available setting is bracketed by its
            // neighbours.
            for (int i = 0; i < grad_sets_availabile.Count(); i++)
            {
                if (grad_sets_availabile[i] < selected_closed_side_setting_mm)
                {
                    temp_css_below = grad_sets_availabile[i];
                    temp_css_below_location = i;
                }
                if (grad_sets_availabile[i] > selected_closed_side_setting_mm && grad_sets_availabile[i] < temp_css_above)
                {
                    temp_css_above = grad_sets_availabile[i];
                    temp_css_above_location = i;
                }
            }

            //Determine gradation percent between base gradations.  Not time intensive so just do once instead of multiple times for fine, average, and coarse sizing.
            double css_gradation_percent = (selected_closed_side_setting_mm - temp_css_below) / (temp_css_above - temp_css_below);

            //Determine base gradations of the css's found above, called fine (lower css) and coarse (higher css)
            double p80_ave_below = linear_interpolate(80, GetRow(average_grad_data, temp_css_below_location), grad_sizes, "linear");
            double p80_ave_above = linear_interpolate(80, GetRow(average_grad_data, temp_css_above_location), grad_sizes, "linear");
            double base_p80_ave = (p80_ave_below + p80_ave_above) / 2;
            double feed_reduction = feed_size_F80_mm / base_p80_ave;

            //Determine linear vs choke fed modification factor
            double[] wi_grad_values = { 30, 15, 5, 0 };
            double temp_alpha = 0;  //assure Min Ai value > -1
            double temp_beta = 0;
            double temp_delta = 0;
            int temp_alpha_location = 0;
            // The thresholds run from high to low. The loop stops at the first threshold at or
            // below feed_crusher_bond and steps back one, so beta is the next higher threshold and
            // alpha the lower one.
            if (feed_crusher_bond >= wi_grad_values[0])
            {
                temp_alpha_location = 0;
            }
            else
            {
                for (int i = 0; i < wi_grad_values.Count(); i++)
                {
                    if (feed_crusher_bond >= wi_grad_values[i])
                    {
                        temp_alpha_location = i - 1;
                        i = wi_grad_values.Count();  //stop loop
                    }
                }
            }
            temp_beta = wi_grad_values[temp_alpha_location];
            temp_alpha = wi_grad_values[temp_alpha_location + 1];
            // The factor runs linearly from -1 at a bond of 5 or less, through 0 at 15, to 1 at 30
            // or more. A bond of 10 stops at 5 (index 2), giving beta 15, alpha 5 and |5 - 10|/10
            // - 1 = -0.5. A bond of 20 gives beta 30, alpha 15 and (20 - 15)/15 = 0.33.
            if (feed_crusher_bond >= wi_grad_values[0]) { temp_delta = 1; }
            else if (feed_crusher_bond <= wi_grad_values[2]) { temp_delta = -1; }
            else if (feed_crusher_bond == wi_grad_values[1]) { temp_delta = 0; }
            else if (feed_crusher_bond < wi_grad_values[1]) { temp_delta = Math.Abs(temp_alpha - feed_crusher_bond) / (temp_beta - temp_alpha) - 1; }
            else { temp_delta = (feed_crusher_bond - temp_alpha) / (temp_beta - temp_alpha); }
            double working_index_gradation_factor = temp_delta;         //working index gradation factor
            txtbox_workindex_grad_factor.Text = working_index_gradation_factor.ToString("#0.00");

            //determine speed adjustment to gradation
            double speed_gradation_factor = 0;
            // A positive speed_percent_of_design makes this factor negative; e.g. 5% gives -0.5 on
            // path 1 and -0.575 on path 2.
            if (switch_HP_sec == 1)
            { speed_gradation_factor = -(speed_percent_of_design / 10); }
            else
            { speed_gradation_factor = -(speed_percent_of_design / 10) * 1.15; }
            txtbox_speed_grad_factor.Text = speed_gradation_factor.ToString("#0.00");

            //determine liner adjustment to gradation
            double[] liner_wear_data = new double[] { 6, 4.25, 2.5, 0 };
            double[] raptor_liner_wear_data = new double[] { 6, 3.5, 1, 0 };  //these values are the distance-available liner wear speeds
            double[] liner_wear_data2 = new double[4];         //setup a combined array of knowns for speed
            double liner_move_factor = 0;
            double temp_max_css = 0;
            double temp_min_css = 0;
            int temp_min_css_location2 = 0;
            if (switch_HP_sec == 1) { for (int i = 0; i < liner_wear_data.Count(); i++) { liner_wear_data2[i] = liner_wear_data[i]; } }
            else { for (int i = 0; i < raptor_liner_wear_data.Count(); i++) { liner_wear_data2[i] = raptor_liner_wear_data[i]; } }
            // Same bracketing as for the work index, applied to descending feed-reduction
            // thresholds: temp_max_css and temp_min_css end up around feed_reduction. Index 0 is
            // kept when the reduction is at or above the first threshold.
            for (int i = 0; i < liner_wear_data2.Count(); i++)
            {
                if (feed_reduction >= liner_wear_data2[i])
                {
                    if (i > 0) { temp_min_css_location2 = i - 1; }
                    else { temp_min_css_location2 = i; }
                    i = liner_wear_data2.Count();  //stop loop
                }
            }
            temp_max_css = liner_wear_data2[temp_min_css_location2];
            temp_min_css = liner_wear_data2[temp_min_css_location2 + 1];

            // Before the sign flip the move factor is -1 at or below the third threshold and 0 at
            // the second. It rises linearly toward the first, where path 2 caps it at 1 and path 1
            // at 0.5. On path 1 a reduction of 3 brackets 4.25 and 2.5, giving -(4.25 - 3)/1.75 =
            // -0.71; a reduction of 5 brackets 6 and 4.25, giving (5 - 4.25)/1.75 = 0.43.
            if (switch_HP_sec == 2)
            {
                if (feed_reduction >= liner_wear_data2[0]) { liner_move_factor = 1; }
                else if (feed_reduction <= liner_wear_data2[2]) { liner_move_factor = -1; }
                else if (feed_reduction == liner_wear_data2[1]) { liner_move_factor = 0; }
                else if (feed_reduction < liner_wear_data2[1]) { liner_move_factor = -1 * Math.Abs(temp_max_css - feed_reduction) / (temp_max_css - temp_min_css); }
                else { liner_move_factor = (feed_reduction - temp_min_css) / (temp_max_css - temp_min_css); }
            }
            else
            {
                if (feed_reduction >= liner_wear_data2[0]) { liner_move_factor = 0.5; }
                else if (feed_reduction <= liner_wear_data2[2]) { liner_move_factor = -1; }
                else if (feed_reduction == liner_wear_data2[1]) { liner_move_factor = 0; }
                else if (feed_reduction < liner_wear_data2[1]) { liner_move_factor = -1 * Math.Abs(temp_max_css - feed_reduction) / (temp_max_css - temp_min_css); }
                else { liner_move_factor = (feed_reduction - temp_min_css) / (temp_max_css - temp_min_css); }
            }
            liner_move_factor = -1 * liner_move_factor;

            double liner_gradation_factor = 0;
            // After the sign flip, path 1 turns positive values into 0 and keeps negative ones.
            // Path 2 scales the magnitude by 2.5 and makes it negative either way, so this factor
            // is never positive. Continuing the example, a reduction of 3 becomes 0.71 after the
            // flip and so gives 0, while a reduction of 5 gives -0.43.
            if (switch_HP_sec == 1 && liner_move_factor > 0) { liner_gradation_factor = 0; }
            else if (switch_HP_sec == 1 && liner_move_factor < 0) { liner_gradation_factor = liner_move_factor; }
            else if (switch_HP_sec != 1 && liner_move_factor < 0) { liner_gradation_factor = liner_move_factor * (2.5); }
            else { liner_gradation_factor = -liner_move_factor * (2.5); }
            txtbox_liner_grad_factor.Text = liner_gradation_factor.ToString("#0.00");

            //determine choked vs not choked gradation
            double chocked_gradation_factor = 0;
            // Feeding methods other than CHOKED get 0.25, which the -0.5 weight below turns into
            // -0.125, a shift toward the fine side.
            if (crusher_feeding_method == "CHOKED")
            {
                chocked_gradation_factor = 0;
            }
            else
            {
                chocked_gradation_factor = 0.25;
            }
            txtbox_chocked_grad_factor.Text = chocked_gradation_factor.ToString("#0.00");

            //combined gradation factor
            double[] grad_weighting_factors = { 1, 0.25, 0.25, -0.5 }; //working index, speed, liner, choked
            // Example: work index -0.5, speed -0.5, liner 0 and a non-choked feed give -0.5 -
            // 0.125 + 0 - 0.125 = -0.75. The sign picks the coarse or fine tables below, and the
            // magnitude sets how far to shift.
            double combined_gradation_factor = working_index_gradation_factor * grad_weighting_factors[0];
            combined_gradation_factor += speed_gradation_factor * grad_weighting_factors[1];
            combined_gradation_factor += liner_gradation_factor * grad_weighting_factors[2];
            combined_gradation_factor += chocked_gradation_factor * grad_weighting_factors[3];
            txtbox_workindex_grad_factor_weighted.Text = (working_index_gradation_factor * grad_weighting_factors[0]).ToString("#0.00");
            txtbox_speed_grad_factor_weighted.Text = (speed_gradation_factor * grad_weighting_factors[1]).ToString("#0.00");
            txtbox_liner_grad_factor_weighted.Text = (liner_gradation_factor * grad_weighting_factors[2]).ToString("#0.00");
            txtbox_chocked_grad_factor_weighted.Text = (chocked_gradation_factor * grad_weighting_factors[3]).ToString("#0.00");

            txtbox_combined_grad_factor.Text = combined_gradation_factor.ToString("#0.00");

            //added in 2024 to improve predictions of high fines feeds. Partial solution for now until better feed distribution concepts can be applied or fines prediction for low eccentric speed and CSS improves
            List<double> prod_data_coarse = new List<double>();
            List<double> prod_data_fine = new List<double>();
            List<double> prod_data_internal = new List<double>();
            double coarse_certt = 0; double old_certt = 0; double fine_certt = 0; double crusher_F;
            double average_certt = 0; double old_fine_certt = 0;
            double max_size_for_fines = 140;  //use same for all sizes (e.g. liner type) but could be different by sizes
            int old_certt_location = 0;
            // Stops at the first size smaller than the CSS, then takes the size just before it as
            // the fines cut-off and that index as old_certt_location. If no size is smaller, 140
            // and index 0 remain.
            for (int i = 0; i < grad_sizes.Count(); i++)
            { if (selected_closed_side_setting_mm > grad_sizes[i]) { max_size_for_fines = grad_sizes[i - 1]; old_certt_location = i - 1; i = grad_sizes.Count(); } }
            prod_data_fine.Clear(); prod_data_coarse.Clear();
            for (int i = 0; i < grad_sizes.Count(); i++)
            {
                // Despite their names, coarse_certt and old_certt are the average rows at the
                // upper and lower settings. average_certt and crusher_F are the coarse rows, and
                // fine_certt and old_fine_certt are the fine rows. Every value is capped at 100%
                // passing.
                coarse_certt = Math.Min(average_grad_data[temp_css_above_location, i], 100); old_certt = Math.Min(average_grad_data[temp_css_below_location, i], 100);
                average_certt = Math.Min(coarse_grad_data[temp_css_above_location, i], 100); crusher_F = Math.Min(coarse_grad_data[temp_css_below_location, i], 100);
                fine_certt = Math.Min(fine_grad_data[temp_css_above_location, i], 100); old_fine_certt = Math.Min(fine_grad_data[temp_css_below_location, i], 100);

                // A positive factor moves each curve toward its coarse row by that fraction, and a
                // negative one moves it toward its fine row by the magnitude. Zero keeps the
                // average row, and magnitudes above 1 go beyond the table. Example: average 60,
                // fine 70 and a factor of -0.75 give 60 - 10 × -0.75 = 67.5. The lists were
                // cleared, so list index i matches size index i.
                if (combined_gradation_factor > 0)
                {
                    prod_data_fine.Add(old_certt + (crusher_F - old_certt) * combined_gradation_factor);
                    prod_data_coarse.Add(coarse_certt + (average_certt - coarse_certt) * combined_gradation_factor);
                    product_gradation_data[i] = prod_data_fine[i] + (prod_data_coarse[i] - prod_data_fine[i]) * css_gradation_percent; //adjust based on css percent)
                }
                else if (combined_gradation_factor < 0)
                {
                    prod_data_fine.Add(old_certt - (old_fine_certt - old_certt) * combined_gradation_factor);
                    prod_data_coarse.Add(coarse_certt - (fine_certt - coarse_certt) * combined_gradation_factor);
                    product_gradation_data[i] = prod_data_fine[i] + (prod_data_coarse[i] - prod_data_fine[i]) * css_gradation_percent; //adjust based on css percent)
                }
                else
                {
                    prod_data_fine.Add(old_certt);
                    prod_data_coarse.Add(coarse_certt);
                    product_gradation_data[i] = prod_data_fine[i] + (prod_data_coarse[i] - prod_data_fine[i]) * css_gradation_percent; //adjust based on css percent)
                }
            }

            prod_data_internal.Clear();
            // Each size at or below the cut-off adds the drop in the lower-setting curve from the
            // previous size. That drop is divided by the curve's value at the cut-off index and
            // multiplied by 1.5 times feed_fines_percent. For example, a drop of 5 with a cut-off
            // value of 50 and 20% fines adds 5/50 × 20 × 1.5 = 3 points. The first size adds 0.
            for (int i = 0; i < grad_sizes.Count(); i++)
            {
                if (i == 0) { prod_data_internal.Add(0); }
                else if (i > 0)
                {
                    if (grad_sizes[i] <= max_size_for_fines)
                    {
                        //equation has same form as REF: R\macros\new_models\equations\eq10019Y.m but converted to percent passing
                        prod_data_internal.Add((prod_data_fine[i - 1] - prod_data_fine[i]) / prod_data_fine[old_certt_location] * feed_fines_percent * 1.5);
                    }
                    else { prod_data_internal.Add(0); }
                }
                else { prod_data_internal.Add(0); }
            }
            // At the cut-off index the size takes half of the next size's addition instead of its
            // own; every other size takes its own. The finished value is shown in column 3 of that
            // size's sheet row.
            for (int i = 0; i < grad_sizes.Count(); i++)
            {
                //Run through plotting loop again
                if (i == old_certt_location) { product_gradation_data[i] = product_gradation_data[i] + prod_data_internal[i + 1] / 2; }
                else { product_gradation_data[i] = product_gradation_data[i] + prod_data_internal[i]; }

                //plotting
                fpSpread1_Sheet1.Cells[i, 3].Text = product_gradation_data[i].ToString("0.##");
            }

            // The P80 is read from the finished curve at 80% passing. The reduction ratio is F80
            // over that P80, and a ratio above 6 turns the label red.
            final_product_p80_mm = linear_interpolate(80, product_gradation_data, grad_sizes, "linear");
            txtBox_product_p80_mm.Text = final_product_p80_mm.ToString("0.##");
            txtbox_feed_f80_mm2.Text = feed_size_F80_mm.ToString("0.##");

            final_reduction_ratio = feed_size_F80_mm / final_product_p80_mm;
            txtBox_reduction_ratio.Text = final_reduction_ratio.ToString("0.##");

            if (final_reduction_ratio > 6)
            {
                lbl_reduction_ratio_check.Text = "CHECK REDUCTION RATIO";
                lbl_reduction_ratio_check.ForeColor = Color.DarkRed;
            }
            else
            {
                lbl_reduction_ratio_check.Text = "REDUCTION RATIO OK";
                lbl_reduction_ratio_check.ForeColor = Color.DarkGreen;
            }

            // UpdateCapacity uses the same 30% limit to switch to a fixed fines factor.
            if (feed_fines_percent > 30)
            {
                lbl_percent_fines_check.Text = "WARNING, PERCENT FINES > 30%";
                lbl_percent_fines_check.ForeColor = Color.DarkRed;
            }
            else
            {
                lbl_percent_fines_check.Text = "PERCENT FINES OK";
                lbl_percent_fines_check.ForeColor = Color.DarkGreen;
            }
                
        }

        /// <summary>
        /// Finds the model's index in raptor_list, keeping the last match, or 0 if nothing matches;
        /// that index selects the standard speed and the allowed speed range.
        /// crusher_eccentric_speed is read as a percent of standard speed, so 110 means 10% faster.
        /// </summary>
        private void UpdateSpeedCalculations()
        {
            int raptor_number = 0;
            for (int i = 0; i < raptor_list.Count(); i++)
            {
                if (raptor_list[i] == selected_crusher_model)
                {
                    raptor_number = i;
                }
            }

            // SECONDARY and PEBBLE use typical_speeds_std; every other application uses
            // typical_speeds_sh.
            if (crusher_application == "SECONDARY" || crusher_application == "PEBBLE")
            {
                standard_speed_rpm = typical_speeds_std[raptor_number];
            }
            else
            {
                standard_speed_rpm = typical_speeds_sh[raptor_number];
            }
            double raptor_max_speed = 0;
            double raptor_min_speed = 0;
            raptor_max_speed = crusher_max_range_speeds[raptor_number];
            raptor_min_speed = crusher_min_range_speeds[raptor_number];
            double percent_deviation = (crusher_eccentric_speed - 100) / 100;
            // The adjusted speed is clamped to the model's minimum and maximum.
            if (standard_speed_rpm + percent_deviation * standard_speed_rpm > raptor_max_speed)
            {
                design_speed_rpm = raptor_max_speed;
            }
            else if (standard_speed_rpm + percent_deviation * standard_speed_rpm < raptor_min_speed)
            {
                design_speed_rpm = raptor_min_speed;
            }
            else
            {
                design_speed_rpm = standard_speed_rpm + percent_deviation * standard_speed_rpm;
            }
            txtbox_design_speed_rpm.Text = design_speed_rpm.ToString("##0");

            // The deviation is taken relative to the design speed, not the standard one. A
            // standard 1000 rpm at 110% gives 1100 rpm and 100 × 100/1100 = 9.09. Both the
            // gradation speed factor and the capacity speed factor read this value.
            speed_percent_of_design = 100 * (design_speed_rpm - standard_speed_rpm) / design_speed_rpm;
        }

        private void UpdateLinerCalculations()
        {
        }

        /// <summary>
        /// Builds a capacity multiplier from a type-based factor plus negative adjustments for
        /// speed, fines, clay and work index, then scales it by a density factor. The result is
        /// applied to the model's capacity table across settings and interpolated at the CSS. It
        /// reads speed_percent_of_design and final_reduction_ratio, so the speed and gradation
        /// steps must already have run.
        /// </summary>
        private void UpdateCapacity()
        {
            //density calculations
            double density_based_capacity = 0;
            double speed_based_capacity = 0;
            double fines_based_capacity = 0;
            double clay_based_capacity = 0;
            double work_index_based_capacity = 0;
            double type_based_capcity = 0;
            double combined_capcity = 0;
            double temp_alpha = 0; double temp_beta = 0; double temp_value;
            // Both density terms are 0 at a bulk density of 1.6 and a specific gravity of 2.6; a
            // non-positive input gives 10, so the other term wins the minimum. The displayed 1.6 ×
            // (min + 1) is divided by 1.6 again later, so capacity is scaled by min + 1. For
            // example, bulk density 2.0 and SG 2.8 give min(0.2, 0.071) + 1 = 1.071.
            if (feed_bulk_density_tpm3 > 0) { temp_alpha = 1 - 1.6 / feed_bulk_density_tpm3; } else { temp_alpha = 10; }
            if (feed_specific_gravity > 0) { temp_beta = 1 - 2.6 / feed_specific_gravity; } else { temp_beta = 10; }
            density_based_capacity = Math.Min(temp_alpha, temp_beta);
            temp_value = (density_based_capacity + 1) * 1.6;
            txtbox_density_cap_factor.Text = temp_value.ToString("0.###");

            //speed calculations
            speed_based_capacity = -1 * (speed_percent_of_design / 100) * (0.25 / 0.375);
            txtbox_speed_cap_factor.Text = speed_based_capacity.ToString("0.###");

            //fines calculations
            if (feed_fines_percent < 30) { fines_based_capacity = -1 * linear_interpolate(feed_fines_percent, base_fines_percent, cap_fines_reduction, "linear"); }
            else { fines_based_capacity = -0.4; } //not recommended
            txtbox_fines_cap_factor.Text = fines_based_capacity.ToString("0.###");

            //clay calculations
            double temp_guess_minus_6 = linear_interpolate(feed_clay_percent, base_percent_clay, base_clay_cap_6, "linear");
            double temp_guess_minus_25 = linear_interpolate(feed_clay_percent, base_percent_clay, base_clay_cap_25, "linear");
            double temp_guess_minus_38 = linear_interpolate(feed_clay_percent, base_percent_clay, base_clay_cap_38, "linear");
            double[] temp_cap_values = { temp_guess_minus_6, temp_guess_minus_25, temp_guess_minus_38 };
            clay_based_capacity = -1 * linear_interpolate(selected_closed_side_setting_mm, base_clay_CSS, temp_cap_values, "linear") / 100;
            txtbox_clay_cap_factor.Text = clay_based_capacity.ToString("0.###");

            //work index calculations
            if (feed_crusher_bond < base_wi[0])
            {
                work_index_based_capacity = 0;
            }
            else
            {
                work_index_based_capacity = -1 * linear_interpolate(feed_crusher_bond, base_wi, wi_cap_reduction, "linear") / 100;
            }
            txtbox_workindex_cap_factor.Text = work_index_based_capacity.ToString("0.###");

            //crusher type calculation
            double temp_reduction_ratio = 137.5; //not sure how to calc, so use a number greater than most
            // A reduction ratio of 4 and a bond of 15 give 20, so the factor is 1 - 20/137.5 =
            // 0.855 before the application scaling of 1, 0.5 or 0.75.
            double temp_alpha2 = final_reduction_ratio * feed_crusher_bond / 3; //work index at given reduction ratio
            if (crusher_application == "SECONDARY")
            { type_based_capcity = (1 - temp_alpha2 / temp_reduction_ratio) * 1; }
            else if (crusher_application == "TERTIARY")
            { type_based_capcity = (1 - temp_alpha2 / temp_reduction_ratio) * 0.5; }
            else
            { type_based_capcity = (1 - temp_alpha2 / temp_reduction_ratio) * 0.75; }
            txtbox_application_cap_factor.Text = type_based_capcity.ToString("0.###");

            //combined based calc.
            combined_capcity = type_based_capcity + speed_based_capacity + fines_based_capacity + clay_based_capacity + work_index_based_capacity;
            txtbox_combined_cap_factor.Text = combined_capcity.ToString("0.###");


            //max crusher capacity
            int raptor_number = 0;
            for (int i = 0; i < raptor_list.Count(); i++)
            {
                if (raptor_list[i] == selected_crusher_model)
                {
                    raptor_number = i;
                }
            }
            double temp_css_range = 0;
            double[] final_max_crusher_production_data = new double[input_raptor_css.Count()];
            //choose capacity range based on raptor number and application type
            if (crusher_application == "SECONDARY")
            {
                // SECONDARY uses the top of the model's capacity range for each setting, TERTIARY
                // the midpoint of top and bottom, and any other application the bottom. Each value
                // is then scaled by the combined factor and the density factor.
                for (int i = 0; i < input_raptor_css.Count(); i++)
                {
                    temp_css_range = raptor_cap_max[raptor_number, i];
                    final_max_crusher_production_data[i] = temp_css_range * combined_capcity * (temp_value / 1.6) ;
                }
            }
            else if (crusher_application == "TERTIARY")
            {
                for (int i = 0; i < input_raptor_css.Count(); i++)
                {
                    temp_css_range = (raptor_cap_max[raptor_number, i] + raptor_cap_min[raptor_number, i]) / 2;
                    final_max_crusher_production_data[i] = temp_css_range * combined_capcity * (temp_value / 1.6);
                }
            }
            else // Pebble Crusher and HP crushers
            {
                for (int i = 0; i < input_raptor_css.Count(); i++)
                {
                    temp_css_range = raptor_cap_min[raptor_number, i];
                    final_max_crusher_production_data[i] = temp_css_range * combined_capcity * (temp_value / 1.6);
                }
            }
            // The interpolated capacity is compared with design_capacity_mtph to set the sizing
            // label.
            final_max_crusher_production = linear_interpolate(selected_closed_side_setting_mm, input_raptor_css, final_max_crusher_production_data, "linear");
            txtbox_max_crusher_capacity.Text = final_max_crusher_production.ToString("0.#");
            if (final_max_crusher_production < design_capacity_mtph)
            {
                lbl_capacity_message.Text = "INCREASE CRUSHER SIZE";
                lbl_capacity_message.ForeColor = Color.DarkRed;
            }
            else
            {
                lbl_capacity_message.Text = "CRUSHER SIZE OK";
                lbl_capacity_message.ForeColor = Color.DarkGreen;
            }
        }

        /// <summary>
        /// Average power has the form of Bond's equation, with sizes converted to micrometres (mm ×
        /// 1000) and a 10% margin added. Example: F80 100 mm and P80 20 mm give 1/141.4 - 1/316.2 =
        /// 0.00391, then × 10 × bond 15 × 300 t/h × 1.1 ≈ 193 kW. When P80 is not smaller than F80
        /// the power is 0.
        /// </summary>
        private void UpatePowerCalculations()
        {
            //average/peak power(large amounts > ~500 TPH)
            double sqrt_temp_P80 = Math.Sqrt(final_product_p80_mm * 1000);
            double sqrt_temp_F80 = Math.Sqrt(feed_size_F80_mm * 1000);
            if (feed_size_F80_mm > final_product_p80_mm)
            {
                average_power_kW = (1 / sqrt_temp_P80- 1 / sqrt_temp_F80) * 10 * feed_crusher_bond * design_capacity_mtph * 1.1;
            }
            else { average_power_kW = 0; }

            //peak power
            double temp_multiplier = design_capacity_mtph/final_max_crusher_production;       //approximation of going over crusher limited capacity, unknown how this was derived if at all.
            // The ratio of design to maximum capacity sets the peak. At 0.1 or more the peak is
            // 10% above average; below 0.1 the average is divided by the ratio.
            if (temp_multiplier >= 0.1)
            { peak_power_kW = average_power_kW * 1.1; }
            else
            { peak_power_kW = average_power_kW / temp_multiplier; }

            //power bars for design and max unit
            int raptor_number = 0;
            for (int i = 0; i < raptor_list.Count(); i++)
            {
                if (raptor_list[i] == selected_crusher_model)
                {
                    raptor_number = i;
                }
            }
            txtBox_average_power_kw.Text = average_power_kW.ToString("0.0");
            txtBox_peak_power_kw.Text = peak_power_kW.ToString("0.0");
            // The rated power comes from the same model index as in the other steps.
            crusher_rated_power = crusher_model_power[raptor_number];           //motor power data is available of HP and GP crushers

            // Both percentages divide the 4/3 figure shown in the hp boxes by crusher_rated_power;
            // the % in the format string multiplies the value by 100.
            txtBox_average_power_percent.Text = (average_power_kW * 4 / 3 / crusher_rated_power).ToString("0.0 %");
            txtBox_peak_power_percent.Text = (peak_power_kW * 4 / 3 / crusher_rated_power).ToString("0.0 %");

            //hp calcs
            txtBox_average_power_hp.Text = (average_power_kW * 4 / 3).ToString("0.0");
            txtBox_peak_power_hp.Text = (peak_power_kW * 4 / 3).ToString("0.0");
        }


        //====================================================================================
        private double[] GetColumn(double[,] whole_matrix, int column_number)
        {
            // Copies one column of a two-dimensional array into a new array whose length is the
            // array's first dimension.
            return Enumerable.Range(0, whole_matrix.GetLength(0))
                    .Select(x => whole_matrix[x, column_number])
                    .ToArray();
        }
        /// <summary>
        /// Copies one row into a new array whose length is the second dimension;
        /// UpdateGradationData uses it to read an average gradation row as a curve.
        /// </summary>
        private double[] GetRow(double[,] whole_matrix, int row_number)
        {
            return Enumerable.Range(0, whole_matrix.GetLength(1))
                    .Select(x => whole_matrix[row_number, x])
                    .ToArray();
        }
        /// <summary>
        /// Decides the direction by comparing the first and last x, then stops at the first x at or
        /// beyond the input and uses the segment ending there. An exact match returns its y, and
        /// inputs outside the x range extrapolate along the first or last segment. Example: x {0,
        /// 10, 20} and y {0, 5, 8} at 15 stop at index 2 and use segment 10–20, giving 5 + 0.5 × 3
        /// = 6.5.
        /// </summary>
        private double linear_interpolate(double x_input, double[] x_data, double[] y_data, string method)
        {
            double return_value = 0;
            int arraylength = x_data.Length;
            bool positive_slope = true;
            if (x_data[arraylength - 1] < x_data[0]) { positive_slope = false; }
            int store_array_location = -1;
            double temp_x_value = 0;
            for (int i = 0; i < arraylength; i++)
            {
                store_array_location++;
                temp_x_value = x_data[i];
                if (positive_slope)
                {
                    if (temp_x_value >= x_input) { i = arraylength; }
                }
                else
                {
                    if (temp_x_value <= x_input) { i = arraylength; }
                }
            }
            int temp_x_location = store_array_location - 1;
            if (temp_x_location < 0) { temp_x_location = 0; }
            // Reached only for a one-element array, since the scan otherwise leaves
            // temp_x_location at most arraylength - 2.
            if (temp_x_location == arraylength - 1)
            {
                if (positive_slope) { return_value = y_data[arraylength - 1]; }
                else { return_value = y_data[0]; }
                return return_value;
            }
            else
            {
                double x_lower_neigbor = x_data[temp_x_location];
                double x_upper_neigbor = x_data[temp_x_location + 1];
                double y_lower_neigbor = y_data[temp_x_location];
                double y_upper_neigbor = y_data[temp_x_location + 1];

                // The log method interpolates ln y, so it needs positive y values; any other
                // method string gives linear interpolation.
                if (method == "log")
                { return_value = Math.Exp(Math.Log(y_lower_neigbor) + ((x_input - x_lower_neigbor) / (x_upper_neigbor - x_lower_neigbor) * (Math.Log(y_upper_neigbor) - Math.Log(y_lower_neigbor)))); }
                else
                { return_value = y_lower_neigbor + ((x_input - x_lower_neigbor) / (x_upper_neigbor - x_lower_neigbor) * (y_upper_neigbor - y_lower_neigbor)); } //linear is default
                return return_value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is released only when disposing is true; then
            // the base form releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
