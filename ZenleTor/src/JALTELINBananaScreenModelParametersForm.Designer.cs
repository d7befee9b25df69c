namespace ZenleTor
{
    public partial class JALTELINBananaScreenModelParametersForm : System.Windows.Forms.Form
    {
		private void UpDatePartitionCurves(FarPoint.Win.Chart.FpChart fpChart)
		{
			System.Drawing.Color _seriesColor = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(128, 191, 20));

			double[] xArr = new double[] { 0.0, 2.0, 3.0, 6.35, 9.525, 12.70, 15.875, 19.05, 22.225, 25.40, 31.75, 38.10,
				44.45, 50.80, 63.50, 76.20, 88.90, 101.6, 114.3, 127.0, 139.7, 152.4, 165.1, 177.8, 190.5, 203.2, 215.9,
				228.6, 241.3, 254.0, 266.7, 279.4, 304.8, 330.2, 355.6, 381.0, 406.4, 431.8, 457.2, 508.0 };

			if (combined_feed_dist != null)
				if (combined_feed_dist.PsdXSizes.Count > 0)
				{
					xArr = new double[combined_feed_dist.PsdXSizes.Count];
					for (int i = 0; i < combined_feed_dist.PsdXSizes.Count; i++)
					{
						xArr[i] = (double)combined_feed_dist.PsdXSizes[i];
					}
				}
			int m = xArr.Length;

			double[] yArr = new double[m];

			FarPoint.Win.Chart.XYLineSeries ds = new FarPoint.Win.Chart.XYLineSeries();
			ds.SmoothedLine = false;
			ds.LineBorder = new FarPoint.Win.Chart.SolidLine(_seriesColor, 2.0f);
			ds.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Circle, 0.1f);
			ds.SeriesName = "Deck 1";

			while (fpChart.Model.PlotAreas[0].Series.Count > 0)
			{
				var c = fpChart.Model.PlotAreas[0].Series[0];
				fpChart.Model.PlotAreas[0].Series.Remove(c);
			}

			if (p.Model == DorvoTec.eScreenModel.Banana)
			{
				ds.SmoothedLine = false;
				for (int i = 0; i < m; i++)
				{
					yArr[i] = 100 * helper.CalculateActualPartitionCurveSI(xArr[i], _sdp[0].partition_curve);
				}
			}

			((FarPoint.Win.Chart.XYPlotArea)fpChart.Model.PlotAreas[0]).XAxes[0].Maximum = xArr[xArr.Length - 1];
			((FarPoint.Win.Chart.XYPlotArea)fpChart.Model.PlotAreas[0]).XAxes[0].Minimum = xArr[1];

			ds.XValues.AddRange(xArr);
			ds.YValues.AddRange(yArr);
			fpChart.Model.PlotAreas[0].Series.Add(ds);

			if (calculate.number_of_decks >= 2)
			{
				_seriesColor = System.Drawing.Color.FromArgb(200, System.Drawing.Color.FromArgb(128, 191, 20));
				FarPoint.Win.Chart.XYLineSeries ds2 = new FarPoint.Win.Chart.XYLineSeries();
				ds2.SmoothedLine = false;
				double[] xArr2 = new double[m];
				if (p.Model == DorvoTec.eScreenModel.Banana)
				{
					ds2.SmoothedLine = true;
					for (int i = 0; i < m; i++)
					{
						xArr2[i] = 100 * helper.CalculateActualPartitionCurveSI(xArr[i], _sdp[1].partition_curve);
					}
				}
				ds2.LineBorder = new FarPoint.Win.Chart.SolidLine(_seriesColor, 2.0f);
				ds2.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Circle, 0.1f);
				ds2.SeriesName = "Deck 2";
				ds2.XValues.AddRange(xArr);
				ds2.YValues.AddRange(xArr2);
				fpChart.Model.PlotAreas[0].Series.Add(ds2);
			}
			if (calculate.number_of_decks >= 3)
			{
				_seriesColor = System.Drawing.Color.FromArgb(150, System.Drawing.Color.FromArgb(128, 191, 20));
				FarPoint.Win.Chart.XYLineSeries ds3 = new FarPoint.Win.Chart.XYLineSeries();
				ds3.SmoothedLine = false;
				double[] xArr3 = new double[m];
				if (p.Model == DorvoTec.eScreenModel.Banana)
				{
					ds3.SmoothedLine = true;
					for (int i = 0; i < m; i++)
					{
						xArr3[i] = 100 * helper.CalculateActualPartitionCurveSI(xArr[i], _sdp[2].partition_curve);
					}
				}
				ds3.LineBorder = new FarPoint.Win.Chart.SolidLine(_seriesColor, 2.0f);
				ds3.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Circle, 0.1f);
				ds3.SeriesName = "Deck 3";
				ds3.XValues.AddRange(xArr);
				ds3.YValues.AddRange(xArr3);
				fpChart.Model.PlotAreas[0].Series.Add(ds3);
			}
		}

		private void textbox_design_capacity_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}

		private void txtbox_bulk_density_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				double.TryParse(txtbox_bulk_density.Text, out calculate.bulk_density_tpm3);
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}
		private void txtbox_feed_moisture_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				double.TryParse(txtbox_feed_moisture.Text, out calculate.feed_moisture);
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}

		private void txtbox_speed_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				double.TryParse(txtbox_speed.Text, out calculate.travel_speed_ftpmin);
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}

		}

		private void txtbox_width_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				double.TryParse(txtbox_width.Text, out calculate.preferred_width_ft);
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}

		private void chkbox_wet_screening_CheckedChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				if (chkbox_wet_screening.Checked == true)
				{
					calculate.wet_screening = true;
				}
				else
				{
					calculate.wet_screening = false;
				}
				UpdateCalculations();

				butApp10.Enabled = true;
				butOK10.Enabled = false;
			}
		}

		private void cmb_material_shape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				calculate.material_shape = cmb_material_shape.Text;

				butApp10.Enabled = true;
				butOK10.Enabled = false;
			}
		}



		private void cmb_discharge_angle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				UpdateCalculations();
			}

			this.butApp10.Enabled = true;
			this.butOK10.Enabled = false;
		}

		private void txtbox_discharge_angle_TextChanged(object sender, System.EventArgs e)
		{
			double.TryParse(txtbox_discharge_angle.Text, out calculate.discharge_angle);

			if (still_loading == false)
			{
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}

		private void numUpDown_availability_ValueChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				calculate.availability = (double)numUpDown_availability.Value;
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}

		private void numUpDown_runtime_ValueChanged(object sender, System.EventArgs e)
		{
			calculate.run_time = (double)numUpDown_runtime.Value;
			if (still_loading == false)
			{
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}

		private void numUpDown_number_screens_ValueChanged(object sender, System.EventArgs e)
		{
			calculate.number_of_screens = (int)numUpDown_number_screens.Value;
			if (still_loading == false)
			{
				UpdateCalculations();
				this.butApp10.Enabled = true;
				this.butOK10.Enabled = false;
			}
		}


		private void cmb_partition_curve_dist_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		#region Deck 1
		private void txtbox_aperture1_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				if (txtbox_aperture1.Text == "." || txtbox_aperture1.Text == "")
				{ return; }
				bool parseResult = double.TryParse(txtbox_aperture1.Text, out _sdp[0].deck_aperture_mm);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
				}
				if (!parseResult)
				{
					_sdp[0].deck_aperture_mm = 0.0;
				}
			}
		}
		private void txtbox_half_passing1_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_half_passing1.Text, out _sdp[0].percent_passing_half_aperture);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
				}
				if (!parseResult)
				{
					_sdp[0].percent_passing_half_aperture = 0.0;
				}
			}
		}
		private void txtbox_open_area1_TextChanged(object sender, System.EventArgs e)
		{

			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_open_area1.Text, out _sdp[0].percent_open_area);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
				}
				if (!parseResult)
				{
					_sdp[0].percent_open_area = 0.0;
				}
			}
		}

		private void txtbox_slot_ratio1_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_slot_ratio1.Text, out _sdp[0].slot_ratio);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
				}
				if (!parseResult)
				{
					_sdp[0].slot_ratio = 0.0;
				}
			}
		}

		private void chkbox_eff951_CheckedChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				if (chkbox_eff951.Checked)
				{
					_sdp[0].efficiency95 = true;
					txtbox_alpha_deck1.Text = "0.95";
					txtbox_efficiency_deck1.Text = "95";
				}
				else
				{
					_sdp[0].efficiency95 = false;
				}
				UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
			}

		}

		private void txtbox_D50_deck1_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void txtbox_alpha_deck1_TextChanged(object sender, System.EventArgs e)
		{
			double value = 0.0;
			if (still_loading == false && double.TryParse(txtbox_alpha_deck1.Text, out value))
			{
				_sdp[0].partition_curve.PartitionCurveParameter2 = value.ToString();
				UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
				value *= 100;
				txtbox_efficiency_deck1.Text = value.ToString();
			}
		}

		private void txtbox_efficiency_deck1_TextChanged(object sender, System.EventArgs e)
		{
			double value = 0.0;
			if (still_loading == false)
			{
				if (double.TryParse(txtbox_efficiency_deck1.Text, out value))
				{
					value /= 100;
					txtbox_alpha_deck1.Text = value.ToString();
					_sdp[0].partition_curve.PartitionCurveParameter2 = value.ToString();
					UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
				}
			}
		}

		private void cmb_material1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            _sdp[0].deck_material = cmb_material1.Text;

            butApp10.Enabled = true;
			butOK10.Enabled = false;
		}

		private void txtbox_sim_passing_deck1_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void txtbox_overflow_moisture_deck1_TextChanged(object sender, System.EventArgs e)
		{
			double value;
			if (double.TryParse(txtbox_overflow_moisture_deck1.Text, out value))
			{
				_sdp[0].overflow_moisture = value;
				UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
			}
			else { _sdp[0].overflow_moisture = 0.0; }

			butApp10.Enabled = true;
			butOK10.Enabled = false;
		}
		private void cmb_panel1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
                _sdp[0].deck_panel = cmb_panel1.Text;
                if (cmb_panel1.Text == "CUSTOM")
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
					foreach (ScreenPanel panel in available_panel_list)
					{
						if (panel.panel_name == cmb_panel1.Text)
						{
							_sdp[0].deck_aperture_mm = panel.panel_aperture;
							_sdp[0].deck_material = panel.panel_material;
							_sdp[0].percent_open_area = panel.panel_open_area;
							_sdp[0].slot_ratio = panel.panel_slot_ratio;

							txtbox_aperture1.Text = _sdp[0].deck_aperture_mm.ToString("0.###");
							txtbox_open_area1.Text = _sdp[0].percent_open_area.ToString("0.###");
							txtbox_slot_ratio1.Text = _sdp[0].slot_ratio.ToString("0.###");
							bool found = false;
							for (int i1 = 0; i1 < cmb_material1.Items.Count; i1++)
							{
								if (cmb_material1.Items[i1].ToString() == _sdp[0].deck_material)
								{
									cmb_material1.SelectedIndex = i1;
									found = true;
								}
							}
							if (found == false) { cmb_material1.SelectedIndex = 0; }
						}
					}
				}
				UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
			}
		}

		private void txtbox_wash_water_ratio_deck1_TextChanged(object sender, System.EventArgs e)
		{

			double value;
			if (double.TryParse(txtbox_wash_water_ratio_deck1.Text, out value))
			{
				_sdp[0].wash_water_ratio = value;

				if (_sdp.Length != 0 && _sdp[0].wash_water_ratio > 0)
				{
					chkbox_wet_screening.Checked = true;
				}
				else if (_sdp.Length > 1 && _sdp[1].wash_water_ratio > 0)
				{
					chkbox_wet_screening.Checked = true;
				}
				else if (_sdp.Length > 2 && _sdp[2].wash_water_ratio > 0)
				{
					chkbox_wet_screening.Checked = true;
				}
				else
				{
					chkbox_wet_screening.Checked = false;
				}

				UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
			}
		}

		private void txtbox_q_banana1_Leave(object sender, System.EventArgs e)
		{
			double value;
			if (double.TryParse(txtbox_q_banana1.Text, out value))
			{
				_sdp[0].q_banana = value;
				UserChangesSomeThing(_calcs[0], _sdp[0], _dc[0], _sd[0]);
			}
		}
		#endregion Deck 1


		#region Deck 2
		private void txtbox_aperture2_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				if (txtbox_aperture2.Text == "" || txtbox_aperture2.Text == ".")
				{ return; }
				bool parseResult = double.TryParse(txtbox_aperture2.Text, out _sdp[1].deck_aperture_mm);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseResult)
				{
					_sdp[1].deck_aperture_mm = 0.0;
				}
			}
		}
		private void txtbox_passing2_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_passing2.Text, out _sdp[1].percent_passing_aperture);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseResult)
				{ _sdp[1].percent_passing_aperture = 0.0; }
			}
		}

		private void txtbox_half_passing2_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_half_passing2.Text, out _sdp[1].percent_passing_half_aperture);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseResult)
				{ _sdp[1].percent_passing_half_aperture = 0.0; }
			}
		}

		private void txtbox_open_area2_TextChanged(object sender, System.EventArgs e)
		{

			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_open_area2.Text, out _sdp[1].percent_open_area);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseResult)
				{ _sdp[1].percent_open_area = 0.0; }
			}
		}

		private void txtbox_slot_ratio2_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_slot_ratio2.Text, out _sdp[1].slot_ratio);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseResult)
				{ _sdp[1].slot_ratio = 0.0; }
			}
		}

		private void chkbox_eff952_CheckedChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				if (chkbox_eff952.Checked)
				{
					_sdp[1].efficiency95 = true;
					txtbox_alpha_deck2.Text = "0.95";
					txtbox_efficiency_deck2.Text = "95.0";
				}
				else
				{
					_sdp[1].efficiency95 = false;
				}
				UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
			}
		}

		private void cmb_panel2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
                _sdp[1].deck_panel = cmb_panel2.Text;
                if (cmb_panel2.Text == "CUSTOM")
				{
					cmb_material2.Enabled = true;
					txtbox_aperture2.ReadOnly = false;
					txtbox_open_area2.ReadOnly = false;
					txtbox_slot_ratio2.ReadOnly = false;
				}
				else
				{
					cmb_material2.Enabled = false;
					txtbox_aperture2.ReadOnly = true;
					txtbox_open_area2.ReadOnly = true;
					txtbox_slot_ratio2.ReadOnly = true;
					foreach (ScreenPanel panel in available_panel_list)
					{
						if (panel.panel_name == cmb_panel2.Text)
						{
							_sdp[1].deck_aperture_mm = panel.panel_aperture;
							_sdp[1].deck_material = panel.panel_material;
							_sdp[1].percent_open_area = panel.panel_open_area;
							_sdp[1].slot_ratio = panel.panel_slot_ratio;

							txtbox_aperture2.Text = _sdp[1].deck_aperture_mm.ToString("0.###");
							txtbox_open_area2.Text = _sdp[1].percent_open_area.ToString("0.###");
							txtbox_slot_ratio2.Text = _sdp[1].slot_ratio.ToString("0.###");
							bool found = false;
							for (int i1 = 0; i1 < cmb_material2.Items.Count; i1++)
							{
								if (cmb_material2.Items[i1].ToString() == _sdp[1].deck_material)
								{
									cmb_material2.SelectedIndex = i1;
									found = true;
								}
							}
							if (found == false) { cmb_material2.SelectedIndex = 0; }
						}
					}
				}
				UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
			}
		}

		private void txtbox_D50_deck2_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void txtbox_alpha_deck2_TextChanged(object sender, System.EventArgs e)
		{
			if (txtbox_alpha_deck2.Text == "" && txtbox_alpha_deck2.Text == ".")
			{ return; }
			double value = 0.0;
			if (still_loading == false)
			{ 
				bool parseresult = double.TryParse(txtbox_alpha_deck2.Text, out value);
				if (parseresult){
					_sdp[1].partition_curve.PartitionCurveParameter2 = value.ToString();
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
					value *= 100;
					txtbox_efficiency_deck2.Text = value.ToString();
				}
				if(!parseresult)
				{ _sdp[1].partition_curve.PartitionCurveParameter2 = "0.0"; }
			}
		}

		private void txtbox_efficiency_deck2_TextChanged(object sender, System.EventArgs e)
		{
			if (txtbox_efficiency_deck2.Text == "" && txtbox_efficiency_deck2.Text == ".")
			{ return; }
			double value = 0.0;
			if (still_loading == false)
			{
				bool parseresult = double.TryParse(txtbox_efficiency_deck2.Text, out value);
				if (parseresult){
					value /= 100;
					txtbox_alpha_deck2.Text = value.ToString();
					_sdp[1].partition_curve.PartitionCurveParameter2 = value.ToString();
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseresult)
				{ _sdp[1].partition_curve.PartitionCurveParameter2 = "0.0"; }
			}
		}

		private void cmb_material2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            _sdp[1].deck_material = cmb_material2.Text;

            butApp10.Enabled = true;
			butOK10.Enabled = false;
		}

		private void txtbox_sim_passing_deck2_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void txtbox_overflow_moisture_deck2_TextChanged(object sender, System.EventArgs e)
		{

			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_overflow_moisture_deck2.Text, out _sdp[1].overflow_moisture);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseResult)
				{ _sdp[1].overflow_moisture = 0.0; }
			}
		}

		private void txtbox_wash_water_ratio_deck2_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_wash_water_ratio_deck2.Text, out _sdp[1].wash_water_ratio);
				if (parseResult)
				{
					if (_sdp[0].wash_water_ratio > 0 || _sdp[1].wash_water_ratio > 0 || _sdp[2].wash_water_ratio > 0)
					{
						chkbox_wet_screening.Checked = true;
					}
					else
					{
						chkbox_wet_screening.Checked = false;
					}
					UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
				}
				if (!parseResult)
				{ _sdp[1].wash_water_ratio = 0.0; }
			}
		}

		private void txtbox_q_banana2_Leave(object sender, System.EventArgs e)
		{
			double value;
			if (double.TryParse(txtbox_q_banana2.Text, out value))
			{
				_sdp[1].q_banana = value;
				UserChangesSomeThing(_calcs[1], _sdp[1], _dc[1], _sd[1]);
			}
		}
		#endregion Deck 2

		#region Deck 3
		private void cmb_panel3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
                _sdp[2].deck_panel = cmb_panel3.Text;
                if (cmb_panel3.Text == "CUSTOM")
				{
					cmb_material3.Enabled = true;
					txtbox_aperture3.ReadOnly = false;
					txtbox_open_area3.ReadOnly = false;
					txtbox_slot_ratio3.ReadOnly = false;
				}
				else
				{
					cmb_material3.Enabled = false;
					txtbox_aperture3.ReadOnly = true;
					txtbox_open_area3.ReadOnly = true;
					txtbox_slot_ratio3.ReadOnly = true;
					foreach (ScreenPanel panel in available_panel_list)
					{
						if (panel.panel_name == cmb_panel3.Text)
						{
							_sdp[2].deck_aperture_mm = panel.panel_aperture;
							_sdp[2].deck_material = panel.panel_material;
							_sdp[2].percent_open_area = panel.panel_open_area;
							_sdp[2].slot_ratio = panel.panel_slot_ratio;

							txtbox_aperture3.Text = _sdp[2].deck_aperture_mm.ToString("0.###");
							txtbox_open_area3.Text = _sdp[2].percent_open_area.ToString("0.###");
							txtbox_slot_ratio3.Text = _sdp[2].slot_ratio.ToString("0.###");
							bool found = false;
							for (int i1 = 0; i1 < cmb_material3.Items.Count; i1++)
							{
								if (cmb_material3.Items[i1].ToString() == _sdp[2].deck_material)
								{
									cmb_material3.SelectedIndex = i1;
									found = true;
								}
							}
							if (found == false) { cmb_material3.SelectedIndex = 0; }
						}
					}
				}
				UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
			}
		}

		private void cmb_material3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            _sdp[2].deck_material = cmb_material3.Text;

            butApp10.Enabled = true;
			butOK10.Enabled = false;
		}

		private void txtbox_aperture3_TextChanged(object sender, System.EventArgs e)
		{
			if (txtbox_aperture3.Text == "" || txtbox_aperture3.Text == ".")
			{ return; }
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_aperture3.Text, out _sdp[2].deck_aperture_mm);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
				}
				if (!parseResult)
				{
					_sdp[2].deck_aperture_mm = 0.0;
				}
			}
		}

		private void txtbox_open_area3_TextChanged(object sender, System.EventArgs e)
		{

			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_open_area3.Text, out _sdp[2].percent_open_area);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
				}
				if (!parseResult)
				{_sdp[2].percent_open_area = 0.0; }
			}
		}

		private void txtbox_slot_ratio3_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_slot_ratio3.Text, out _sdp[2].slot_ratio);
				if (parseResult)
				{
					UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
				}
				if (!parseResult)
				{ _sdp[2].slot_ratio = 0.0;}
			}
		}

		private void chkbox_eff953_CheckedChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				if (chkbox_eff953.Checked)
				{
					_sdp[2].efficiency95 = true;
					txtbox_alpha_deck3.Text = "0.95";
					txtbox_efficiency_deck3.Text = "95.0";
				}
				else
				{
					_sdp[2].efficiency95 = false;
				}
				UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
			}
		}

		private void txtbox_D50_deck3_TextChanged(object sender, System.EventArgs e)
		{


		}

		private void txtbox_alpha_deck3_TextChanged(object sender, System.EventArgs e)
		{
			if (txtbox_alpha_deck3.Text == "" && txtbox_alpha_deck3.Text == ".")
			{ return; }
			double value = 0.0;
			if (still_loading == false)
			{ 
				bool parseresult = double.TryParse(txtbox_alpha_deck3.Text, out value);
				if (parseresult){
					_sdp[2].partition_curve.PartitionCurveParameter2 = value.ToString();
					UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
					value *= 100;
					txtbox_efficiency_deck3.Text = value.ToString();
				}
				if (!parseresult)
				{ _sdp[2].partition_curve.PartitionCurveParameter2 = "0.0";
					return;
				}
			}
		}

		private void txtbox_efficiency_deck3_TextChanged(object sender, System.EventArgs e)
		{
			if (txtbox_efficiency_deck3.Text == "" && txtbox_efficiency_deck3.Text == ".")
			{ return; }
			double value = 0.0;
			if (still_loading == false)
			{
				bool parseresult = double.TryParse(txtbox_efficiency_deck3.Text, out value);
				if (parseresult){
					value /= 100;
					txtbox_alpha_deck3.Text = value.ToString();
					_sdp[2].partition_curve.PartitionCurveParameter2 = value.ToString();
					UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
				}
				if (!parseresult)
				{ _sdp[2].partition_curve.PartitionCurveParameter2 = "0.0";
					return;
				}
			}
		}

		private void txtbox_sim_passing_deck3_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void txtbox_overflow_moisture_deck3_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_overflow_moisture_deck3.Text, out _sdp[2].overflow_moisture);
				if(parseResult)
				{
					SetDeckControlMoisture(_dc[2], _sdp[2], _sd[2]);
					UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
				}
				if (!parseResult)
				{ _sdp[2].overflow_moisture = 0.0; }
			}
		}

		private void txtbox_wash_water_ratio_deck3_TextChanged(object sender, System.EventArgs e)
		{
			if (still_loading == false)
			{
				bool parseResult = double.TryParse(txtbox_wash_water_ratio_deck3.Text, out _sdp[2].wash_water_ratio);
				if (parseResult)
				{
					if (_sdp[0].wash_water_ratio > 0 || _sdp[1].wash_water_ratio > 0 || _sdp[2].wash_water_ratio > 0)
					{
						chkbox_wet_screening.Checked = true;
					}
					else
					{
						chkbox_wet_screening.Checked = false;
					}
				}
				if (!parseResult)
				{ _sdp[2].wash_water_ratio = 0.0; }
				UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
			}
			
		}

		private void txtbox_q_banana3_Leave(object sender, System.EventArgs e)
		{
			double value;
			if (double.TryParse(txtbox_q_banana3.Text, out value))
			{
				_sdp[2].q_banana = value;
				UserChangesSomeThing(_calcs[2], _sdp[2], _dc[2], _sd[2]);
			}
		}
		#endregion Deck 3

		private void label18_Click(object sender, System.EventArgs e)
		{

		}
	}
}
