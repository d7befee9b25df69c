using System;
using System.Windows.Forms;
using DorvoTec;
using System.ComponentModel;
using System.Drawing.Printing;
using FarPoint.Win.Chart;
using FarPoint.Win.Spread;

namespace ZenleTor
{
    public partial class JALTELINBananaScreenModelParameters : Form
    {
        public void ApplyChanges()
        {
            double width_m = 0;

            if (number_of_decks == 1)
            {
                cast_calling_class1.NumberOfDecks = 1;
                if (cmbBox_model.Text == "Percent Passing (Ideal)")
                {
                    cast_calling_class1.Model = eScreenModel.edscPercentPassing;
                }
                else if (cmbBox_model.Text == "Whole-stream Partition Curve")
                {
                    cast_calling_class1.Model = eScreenModel.edscPartition;
                }
                else if (cmbBox_model.Text == "Component-based Partition Curves")
                {
                    cast_calling_class1.Model = eScreenModel.edscComponentBasedPartition;
                }
                else
                {
                    cast_calling_class1.Model = eScreenModel.edscPercentPassing;
                }

                cast_calling_class1.UseSimulationForDesign = use_simulation_for_design;
                cast_calling_class1.ScreenDeck.DeckDesignFactor = design_factor;
                cast_calling_class1.DesignFeedrate.MassFlow = design_feedrate_mtph.ToString();
                cast_calling_class1.DesignFeedrate.Unit = "t/h";
                cast_calling_class1.DesignBulkDensity.Density = bulk_density_tpm3.ToString();
                cast_calling_class1.DesignBulkDensity.Unit = "t/m3";
                cast_calling_class1.DesignFeedMoisture.Percentage = feed_moisture.ToString();
                width_m = preferred_width_ft / 3.28084;
                cast_calling_class1.DesignWidth.Length = width_m.ToString();
                cast_calling_class1.DesignWidth.Unit = "m";
                cast_calling_class1.DesignDischargeAngle.Degree = discharge_angle.ToString();
                width_m = travel_speed_ftpmin / 196.85;
                cast_calling_class1.DesignTravelSpeed.Speed = width_m.ToString();
                cast_calling_class1.DesignTravelSpeed.Unit = "m/s";
                cast_calling_class1.DesignMaterialShape = cmb_material_shape.Text;
                cast_calling_class1.DesignWetScreening = wet_screening;

                cast_calling_class1.ScreenDeck.DeckPanel = deck_panel1;
                cast_calling_class1.ScreenDeck.DeckMaterialType = deck_material1;
                cast_calling_class1.ScreenDeck.DeckAperture.Length = deck_aperture_mm1.ToString();
                cast_calling_class1.ScreenDeck.DeckAperture.Unit = "mm";
                cast_calling_class1.ScreenDeck.DeckPercentPassing.Percentage = percent_passing_aperture1.ToString();
                cast_calling_class1.ScreenDeck.DeckPercentPassingHalf.Percentage = percent_passing_half_aperture1.ToString();
                cast_calling_class1.ScreenDeck.DeckPercentOpenArea.Percentage = percent_open_area1.ToString();
                cast_calling_class1.ScreenDeck.DeckSlotRatio = slot_ratio1;
                cast_calling_class1.ScreenDeck.DeckTransmissionEfficiency = efficiency951;
                cast_calling_class1.ScreenDeck.DeckFeedEndBedDepth.Length = feedside_bed_depth_mm1.ToString();
                cast_calling_class1.ScreenDeck.DeckFeedEndBedDepth.Unit = "mm";
                cast_calling_class1.ScreenDeck.DeckDischargeEndBedDepth.Length = bed_depth_mm1.ToString();
                cast_calling_class1.ScreenDeck.DeckDischargeEndBedDepth.Unit = "mm";
                cast_calling_class1.ScreenDeck.DeckBasicCapacity = basic_capacity1;
                cast_calling_class1.ScreenDeck.DeckAdjustedCapacity = adjusted_capacity1;
                cast_calling_class1.ScreenDeck.DeckSelectedArea.Area = area_m21.ToString();
                cast_calling_class1.ScreenDeck.DeckSelectedArea.Unit = "m2";

                cast_calling_class1.ScreenDeck.DeckPartitionCurve.PartitionCurveName = partition_curve_1.PartitionCurveName;
                cast_calling_class1.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter1 = partition_curve_1.PartitionCurveParameter1;
                cast_calling_class1.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter2 = partition_curve_1.PartitionCurveParameter2;
                cast_calling_class1.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter3 = partition_curve_1.PartitionCurveParameter3;

                cast_calling_class1.ScreenDeck.DeckMoistureInOversize.Percentage = overflow_moisture1.ToString();
                cast_calling_class1.ScreenDeck.DeckOversizePercentage.Percentage = (100 - percent_passing_aperture1).ToString();
                cast_calling_class1.ScreenDeck.DeckWashWaterRatio = wash_water_ratio1;
            }
            else if (number_of_decks == 2)
            {
                cast_calling_class2.NumberOfDecks = 2;
                if (cmbBox_model.Text == "Percent Passing (Ideal)")
                {
                    cast_calling_class2.Model = eScreenModel.edscPercentPassing;
                }
                else if (cmbBox_model.Text == "Whole-stream Partition Curve")
                {
                    cast_calling_class2.Model = eScreenModel.edscPartition;
                }
                else if (cmbBox_model.Text == "Component-based Partition Curves")
                {
                    cast_calling_class2.Model = eScreenModel.edscComponentBasedPartition;
                }
                else
                {
                    cast_calling_class2.Model = eScreenModel.edscPercentPassing;
                }

                cast_calling_class2.UseSimulationForDesign = use_simulation_for_design;
                cast_calling_class2.ScreenDeck.DeckDesignFactor = design_factor;
                cast_calling_class2.DesignFeedrate.MassFlow = design_feedrate_mtph.ToString();
                cast_calling_class2.DesignFeedrate.Unit = "t/h";
                cast_calling_class2.DesignBulkDensity.Density = bulk_density_tpm3.ToString();
                cast_calling_class2.DesignBulkDensity.Unit = "t/m3";
                cast_calling_class2.DesignFeedMoisture.Percentage = feed_moisture.ToString();
                width_m = preferred_width_ft / 3.28084;
                cast_calling_class2.DesignWidth.Length = width_m.ToString();
                cast_calling_class2.DesignWidth.Unit = "m";
                cast_calling_class2.DesignDischargeAngle.Degree = discharge_angle.ToString();
                width_m = travel_speed_ftpmin / 196.85;
                cast_calling_class2.DesignTravelSpeed.Speed = width_m.ToString();
                cast_calling_class2.DesignTravelSpeed.Unit = "m/s";
                cast_calling_class2.DesignMaterialShape = cmb_material_shape.Text;
                cast_calling_class2.DesignWetScreening = wet_screening;

                cast_calling_class2.ScreenDeck.DeckPanel = deck_panel1;
                cast_calling_class2.ScreenDeck.DeckMaterialType = deck_material1;
                cast_calling_class2.ScreenDeck.DeckAperture.Length = deck_aperture_mm1.ToString();
                cast_calling_class2.ScreenDeck.DeckAperture.Unit = "mm";
                cast_calling_class2.ScreenDeck.DeckPercentPassing.Percentage = percent_passing_aperture1.ToString();
                cast_calling_class2.ScreenDeck.DeckPercentPassingHalf.Percentage = percent_passing_half_aperture1.ToString();
                cast_calling_class2.ScreenDeck.DeckPercentOpenArea.Percentage = percent_open_area1.ToString();
                cast_calling_class2.ScreenDeck.DeckSlotRatio = slot_ratio1;
                cast_calling_class2.ScreenDeck.DeckTransmissionEfficiency = efficiency951;
                cast_calling_class2.ScreenDeck.DeckFeedEndBedDepth.Length = feedside_bed_depth_mm1.ToString();
                cast_calling_class2.ScreenDeck.DeckFeedEndBedDepth.Unit = "mm";
                cast_calling_class2.ScreenDeck.DeckDischargeEndBedDepth.Length = bed_depth_mm1.ToString();
                cast_calling_class2.ScreenDeck.DeckDischargeEndBedDepth.Unit = "mm";
                cast_calling_class2.ScreenDeck.DeckBasicCapacity = basic_capacity1;
                cast_calling_class2.ScreenDeck.DeckAdjustedCapacity = adjusted_capacity1;
                cast_calling_class2.ScreenDeck.DeckSelectedArea.Area = area_m21.ToString();
                cast_calling_class2.ScreenDeck.DeckSelectedArea.Unit = "m2";

                cast_calling_class2.ScreenDeck.DeckPartitionCurve.PartitionCurveName = partition_curve_1.PartitionCurveName;
                cast_calling_class2.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter1 = partition_curve_1.PartitionCurveParameter1;
                cast_calling_class2.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter2 = partition_curve_1.PartitionCurveParameter2;
                cast_calling_class2.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter3 = partition_curve_1.PartitionCurveParameter3;

                cast_calling_class2.ScreenDeck.DeckMoistureInOversize.Percentage = overflow_moisture1.ToString();
                cast_calling_class2.ScreenDeck.DeckOversizePercentage.Percentage = (100 - percent_passing_aperture1).ToString();
                cast_calling_class2.ScreenDeck.DeckWashWaterRatio = wash_water_ratio1;

                cast_calling_class2.ScreenDeck2.DeckPanel = deck_panel2;
                cast_calling_class2.ScreenDeck2.DeckMaterialType = deck_material2;
                cast_calling_class2.ScreenDeck2.DeckAperture.Length = deck_aperture_mm2.ToString();
                cast_calling_class2.ScreenDeck2.DeckAperture.Unit = "mm";
                cast_calling_class2.ScreenDeck2.DeckPercentPassing.Percentage = percent_passing_aperture2.ToString();
                cast_calling_class2.ScreenDeck2.DeckPercentPassingHalf.Percentage = percent_passing_half_aperture2.ToString();
                cast_calling_class2.ScreenDeck2.DeckPercentOpenArea.Percentage = percent_open_area2.ToString();
                cast_calling_class2.ScreenDeck2.DeckSlotRatio = slot_ratio2;
                cast_calling_class2.ScreenDeck2.DeckTransmissionEfficiency = efficiency952;
                cast_calling_class2.ScreenDeck2.DeckFeedEndBedDepth.Length = feedside_bed_depth_mm2.ToString();
                cast_calling_class2.ScreenDeck2.DeckFeedEndBedDepth.Unit = "mm";
                cast_calling_class2.ScreenDeck2.DeckDischargeEndBedDepth.Length = bed_depth_mm2.ToString();
                cast_calling_class2.ScreenDeck2.DeckDischargeEndBedDepth.Unit = "mm";
                cast_calling_class2.ScreenDeck2.DeckBasicCapacity = basic_capacity2;
                cast_calling_class2.ScreenDeck2.DeckAdjustedCapacity = adjusted_capacity2;
                cast_calling_class2.ScreenDeck2.DeckSelectedArea.Area = area_m22.ToString();
                cast_calling_class2.ScreenDeck2.DeckSelectedArea.Unit = "m2";

                cast_calling_class2.ScreenDeck2.DeckPartitionCurve.PartitionCurveName = partition_curve_2.PartitionCurveName;
                cast_calling_class2.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter1 = partition_curve_2.PartitionCurveParameter1;
                cast_calling_class2.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter2 = partition_curve_2.PartitionCurveParameter2;
                cast_calling_class2.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter3 = partition_curve_2.PartitionCurveParameter3;

                cast_calling_class2.ScreenDeck2.DeckMoistureInOversize.Percentage = overflow_moisture2.ToString();

                cast_calling_class2.ScreenDeck2.DeckOversizePercentage.Percentage = (100 - percent_passing_aperture2).ToString();
                cast_calling_class2.ScreenDeck2.DeckWashWaterRatio = wash_water_ratio2;
            }
        }

        private void chkbox_use_design_for_simulation_CheckedChanged(object sender, EventArgs e)
        {
            use_simulation_for_design = chkbox_use_simulation_for_design.Checked;
            if (use_simulation_for_design == true)
            {
                textbox_design_capacity.Enabled = false;
                design_feedrate_mtph = simulation_dry_feed_rate * design_factor;
                textbox_design_capacity.Text = design_feedrate_mtph.ToString("0.##");
            }
            else
            {
                textbox_design_capacity.Enabled = true;
            }
            UpdateParitionCurveGraphs();
        }

        private void but_apply1_Click(object sender, EventArgs e)
        {
              ApplyChanges();
        }

        private void but_apply2_Click(object sender, EventArgs e)
        {
           ApplyChanges();
        }

        private void butApply3_Click(object sender, EventArgs e)
        {
           ApplyChanges();
        }

        private double CalculateBedDepth(double deck_oversize_flowrate_mtph, double bulk_density_tpm3, double travel_speed_ftpmin, double preferred_width_ft)
        {
            return deck_oversize_flowrate_mtph * 1.102 * (2000 / (62.42 * bulk_density_tpm3)) / (5 * travel_speed_ftpmin * (preferred_width_ft - 0.5)) * 25.4;
        }

        private double CalculateDeckArea(double screen_feed_rate_mtph, double adjusted_capacity, bool eff_95)
        {
            double E = 1; // DECK TRANSMISSION EFFICIENCY
            if (eff_95 == true)
            {
                E = 1.2;
            }
            else 
            {
                E = 1;
            }

            return screen_feed_rate_mtph * 1.102 / adjusted_capacity * E / 10.7639111056; // INCLUDES EFFICIENCY TERM
        }

        // Method to calculate adjusted capacity
        private double CalculateAdjustedCapacity(double basic_capacity, double m_factor, double k_factor, double q_combined)
        {
            return basic_capacity * m_factor * k_factor * q_combined;
        }

        // Method to calculate K-Factor using linear interpolation
        private double CalculateKFactor(double percent_passing_half_aperture)
        {
            // Data points for linear interpolation
            double[] x_data = {10, 17, 20, 22.5, 101}; // Percent Passing % Half Aperture
            double[] y_data = {0.5, 0.57, 0.6, 0.65, 2.2}; // K Factor

            return linear_interpolate(percent_passing_half_aperture, x_data, y_data, "linear");
        }

        private double CalculateMFactor(double percent_oversize)
        {
            double[] x_data = {0, 5, 10, 20, 46, 60, 70, 80, 87.5, 91.2, 101}; // Percent Oversize
            double[] y_data = {0.92, 0.93, 0.94, 0.968, 1.14, 1.3, 1.54, 2, 3, 4, 6.5}; // M Factor

            return linear_interpolate(percent_oversize, x_data, y_data, "linear");
        }

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        private double CalculateQBulkDensity(double bulk_density)
        {
            return (62.42*bulk_density)/100;
        }

        private double CalculateQSlot(double slot_ratio)
        {
            double Q_Slot = 1;
            if (Math.Truncate(slot_ratio) == slot_ratio)
            {
                switch (slot_ratio)
                {
                    case 1:
                        Q_Slot = 1;
                        break;
                    case 2:
                        Q_Slot = 1.15;
                        break;
                    case 3:
                        Q_Slot = 1.2;
                        break;
                    case 4:
                        Q_Slot = 1.25;
                        break;
                    default:
                        Q_Slot = 0.015625 * slot_ratio + 1.187;
                        break;
                }
            }
            else
            {
                Q_Slot = 0.015625 * slot_ratio + 1.187;
            }

            return Q_Slot;
        }

        private double CalculateQShape(string material_shape)
        {
            double Q_Shape = 1;
            if(material_shape == "SLABBY")
            {
                Q_Shape = 0.9;
            }
            else
            {
                Q_Shape = 1;
            }
            return Q_Shape;
        }

        private double CalculateQOpenArea(double percent_open_area)
        {
            double Q_Open_Area = 1;
            if (percent_open_area > 0.8)
            {
                Q_Open_Area = percent_open_area / 50;
            }
            else
            {
                Q_Open_Area = percent_open_area / 60;
            }
            return Q_Open_Area;
        }

        private double CalculateQWet(double deck_aperture_mm, bool wet_screening)
        {
            double Q_Wet = 1;
            if (wet_screening == true)
            {
                if (deck_aperture_mm < 25)
                {
                    Q_Wet = -0.016 * deck_aperture_mm + 1.4;
                }
                else
                {
                    Q_Wet = 1;
                }
            }
            return Q_Wet;
        }

        private double CalculateQMoisture(double feed_moisture, bool wet_screening)
        {
            double Q_Moisture = 1;
            if (wet_screening == false)
            {
                if (feed_moisture <= 3)
                {
                    Q_Moisture = 1;
                }
                else if (feed_moisture > 6)
                {
                    Q_Moisture = 0.75;
                }
                else
                {
                    Q_Moisture = 0.85;
                }
            }
            return Q_Moisture;
        }

        private double CalculateQBanana(double percent_passing_aperture)
        {
            double[] x_data = { 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95, 100 };
            double[] y_data = { 1.0, 1.1, 1.2, 1.29, 1.34, 1.38, 1.43, 1.47, 1.5, 1.55, 1.59, 1.63, 1.67, 1.72 };

            return linear_interpolate(percent_passing_aperture, x_data, y_data, "linear");
        }

        private double CalculateBasicCapacity(double Atd)
        {
            double x = 0;
            x = -2.782687e-16 * Math.Pow(Atd, 8) + 5.873055e-14 * Math.Pow(Atd, 7) + 1.17677e-11 * Math.Pow(Atd, 6) + (-1.724001e-09 * Math.Pow(Atd, 5) - 6.611568e-07 * Math.Pow(Atd, 4)) + (0.0001498108 * Math.Pow(Atd, 3) - 0.01101087 * Math.Pow(Atd, 2) + 0.3976649 * Atd + 0.280478);
            return x;
        }

        private double linear_interpolate(double x_input, double[] x_data, double[] y_data, string method)
        {
            double answer = 0;

            // Find the nearest point.
            int n = x_data.Length;
            bool reverse = true;

            if (x_data[1] < x_data[0])
            {
                reverse = false;
            }

            int index = -1;
            double xj = 0;
            for (int j = 0; j < n; j++)
            {
                index = index + 1;
                xj = x_data[j];
                if (reverse)
                {
                    if (xj >= x_input)
                    {
                        j = n;
                    }
                }
                else
                {
                    if (xj <= x_input)
                    {
                        j = n;
                    }
                }
            }

            int index2 = index - 1;
            if (index2 < 0)
            {
                index2 = 0;
            }

            if (index2 == n - 1)
            {
                if (reverse)
                {
                    answer = y_data[n - 1];
                }
                else
                {
                    answer = y_data[0];
                }

                return answer;
            }

            double x0 = x_data[index2];
            double x1 = x_data[index2 + 1];
            double y0 = y_data[index2];
            double y1 = y_data[index2 + 1];

            if (method == "log")
            {
                answer = Math.Exp(Math.Log(y0) + (x_input - x0) / (x1 - x0) * (Math.Log(y1) - Math.Log(y0)));
            }
            else
            {
                answer = y0 + (x_input - x0) / (x1 - x0) * (y1 - y0);
            }

            return answer;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
