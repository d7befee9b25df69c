/*
 * Fills the cone crusher parameters form from its calling object and its input process stream,
 * then keeps the design figures up to date as the user edits controls. ConeCrusherLoad copies the
 * stored settings into fields. It can then override the feed properties from the first input
 * stream, fills the controls, and runs one full recalculation. The loading_class flag stays true
 * while controls are being filled so that most change handlers skip their work. After loading,
 * each handler writes its control's value into the matching field and then recomputes the daily,
 * annual and divided-by-0.9 capacity totals, calls UpdateAllCalculations, or both. The Apply
 * buttons save the fields through SaveDataToClass and swap which buttons are enabled.
 */
using System;
using System.Windows.Forms;
using FarPoint.Win.Chart;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;

using CycadImageGallery;
using CycadImageProvider;

namespace ZenleTor
{
	public partial class JALTELINConeCrusherParameters : System.Windows.Forms.Form
	{
    /// <summary>
    /// Reads the feed from the first stream returned by GetInputStreamsToUnit into the feed_ fields
    /// and the form's controls. Returns 1 when a stream exists and 0 when there is none; in the 0
    /// case no field or control is touched. ConeCrusherLoad uses this result to decide whether
    /// simulation data may drive the design.
    /// </summary>
    private int GetInputStreamData()
    {
      int num_inputs = 0;

      IxdaLio.DrariRix.SimpleElementCollection scol_inputs;
      scol_inputs = this.GetInputStreamsToUnit();

      if (scol_inputs.Count > 0)
      {
        bool selection;
        double fractile = 0;  
        
        // Only the first stream is used, so the result is 1 however many streams are connected.
        // The property strings below go through double.TryParse, which leaves the field at 0 when
        // the text is not a number. Design capacity is recomputed from the stream only when
        // use_simulation_for_design is already true.
        num_inputs = 1;
        // Feed to the crusher.
        ps_crusher_input = (DorvoTec.ProcessStream)(scol_inputs[0]);

        // Dry mass flow.
        simulation_dry_feed_rate = ps_crusher_input.MBStream.StreamTotalMassSolid;

        // Calculate design capacity.
        if (use_simulation_for_design == true)
          design_capacity_mtph = simulation_dry_feed_rate * design_factor;

        // Get feed material type.
        feed_material_type = ps_crusher_input.MBStream.MaterialProperties.MaterialType.ToString(); 

        // Moisture
        feed_moisture = ps_crusher_input.MBStream.Moisture;

        // Clay
        double.TryParse(ps_crusher_input.MBStream.MaterialProperties.ClayPercent.Percentage,out feed_clay_percent);

        // Bulk density
        double.TryParse(ps_crusher_input.MBStream.MaterialProperties.BulkDensity.Density,out feed_bulk_density_tpm3);

        // Crusher Work Index
        double.TryParse(ps_crusher_input.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex,out feed_crusher_bond);

        // Abrasion Index
        double.TryParse(ps_crusher_input.MBStream.MaterialProperties.AbrasionIndex.AbrasionIndex,out feed_abraision_index);

        // UCS
        double.TryParse(ps_crusher_input.MBStream.MaterialProperties.UniaxialCompressiveStrength.Pressure,out feed_ucs);

        // SG
        feed_specific_gravity = ps_crusher_input.MBStream.DensitySolid;

        // Feed size distribution.
        DorvoTec.Distribution scol_psd;
        scol_psd = ps_crusher_input.MBStream.PSDOverall;
        
        // feed_sizes and feed_cdf are written for indices 0 to PsdXClasses - 1, so both arrays
        // must hold at least that many entries. Entries past that count keep whatever they held
        // before.
        int psd_size_z1 = scol_psd.PsdXClasses;
        for (int size_cntr = 0; size_cntr < psd_size_z1; size_cntr++)
        {
          feed_sizes[size_cntr] = Convert.ToDouble(scol_psd.PsdXSizes[size_cntr]);
          // Stream values are scaled by 100 into percent, e.g. 0.8 is stored as 80, which matches
          // the 100 and 80 lookups below and the 0 to 100 clamp in numUpDown_CSS_ValueChanged.
          feed_cdf[size_cntr] = Convert.ToDouble(scol_psd.PsdXValues[size_cntr]) * 100.0;
        }

        // Calculate PSD data.
        feed_size_F100_mm = linear_interpolate(100.0, feed_cdf, feed_sizes, "linear");
        // F100 and F80 pass feed_cdf as the lookup array and feed_sizes as the result array,
        // turning a percentage into a size. The fines lookup on the next line swaps the arrays to
        // turn the closed side setting, a size, into a percentage.
        feed_size_F80_mm = linear_interpolate(80.0, feed_cdf, feed_sizes, "linear");
        feed_fines_percent = linear_interpolate(selected_closed_side_setting_mm, feed_sizes, feed_cdf, "linear");

        // Display data.
        txtbox_simulation_dry_feedrate_mtph.Text = simulation_dry_feed_rate.ToString("##0.00");
        // NumericUpDown throws if the value lies outside its Minimum and Maximum. loading_class is
        // still true here, so numUpDown_design_capacity_mtph_ValueChanged makes no changes.
        numUpDown_design_capacity_mtph.Value = (decimal)design_capacity_mtph;

        selection = false;
        // Each item's text is compared with the upper-cased material type. The loop does not stop
        // at a match, so the last matching item is selected, and index 0 is used when nothing
        // matches.
        for (int cntr = 0; cntr < cmbBox_material_type.Items.Count; cntr++)
          if (cmbBox_material_type.Items[cntr].ToString() == (feed_material_type.ToUpper()))
          {
            cmbBox_material_type.SelectedIndex = cntr;
            selection = true;
          }

        if (selection == false)
          cmbBox_material_type.SelectedIndex = 0;

        // The "##0.00" format always shows two decimals, e.g. 7.5 is shown as 7.50.
        txtbox_feed_f100_mm.Text = feed_size_F100_mm.ToString("##0.00");
        txtbox_feed_f80_mm.Text = feed_size_F80_mm.ToString("##0.00");
        txtbox_feed_moisture.Text = feed_moisture.ToString("##0.00");
        txtbox_feed_clay.Text = feed_clay_percent.ToString("##0.00");
        txtbox_specific_gravity.Text = feed_specific_gravity.ToString("##0.00");
        txtbox_bulk_density.Text = feed_bulk_density_tpm3.ToString("##0.00");
        txtbox_design_crusher_bond.Text = feed_crusher_bond.ToString("##0.00");
        txtbox_design_abrasion.Text = feed_abraision_index.ToString("##0.00");
        txtbox_design_ucs.Text = feed_ucs.ToString("##0.00");

        txtbox_fines_factor.Text = feed_fines_percent.ToString("#0.00");

        // Plot curves
        this.PlotFeedCurve();

        double calculated_mesh;
        
        // Each grid row holds a mesh size as text in column 1. The feed's cumulative percentage at
        // that size is interpolated and written to column 2. double.Parse throws if a column 1
        // cell does not hold a number.
        for (int cntr = 0; cntr < fpSpread1_Sheet1.RowCount; cntr++)
        {
          calculated_mesh = double.Parse(fpSpread1_Sheet1.Cells[cntr,1].Text);

          fractile = linear_interpolate(calculated_mesh, feed_sizes, feed_cdf, "linear");

          fpSpread1_Sheet1.Cells[cntr, 2].Text = fractile.ToString("#0.00");
        }
      }

      return num_inputs;
    }

	
    /// <summary>
    /// Initialises the form from cast_calling_class and the input stream. loading_class stays true
    /// until every control is filled, so the guarded change handlers do nothing while values are
    /// set. The single UpdateAllCalculations at the end then works from the finished state. OK
    /// stays disabled until an Apply button has saved the data.
    /// </summary>
    public void ConeCrusherLoad
      ()
    {
      // Ok button disabled.
      loading_class = true;
      this.but_OK1.Enabled = false; 
      this.but_OK2.Enabled = false; 
      this.but_OK3.Enabled = false;
      this.but_OK4.Enabled = false; 

      // Apply button enabled.
      this.but_apply1.Enabled = true;
      this.but_apply2.Enabled = true; 
      this.but_apply3.Enabled = true; 
      this.but_apply4.Enabled = true; 


      // Get input data.
      use_simulation_for_design = (bool)this.cast_calling_class.UseSimulationForDesign;
      design_factor = (double)this.cast_calling_class.DesignFactor;
      availability = (double)this.cast_calling_class.CrusherAvailability;
      run_time_hrs = (double)this.cast_calling_class.CrusherRunTime;
      simulation_dry_feed_rate = (double)this.cast_calling_class.SimulationFeedRate;

      // In manual mode the design capacity comes from the calling object and can be edited. In
      // simulation mode it is later derived as simulation_dry_feed_rate times design_factor, by
      // GetInputStreamData and UpdateSimulationToDesign.
      if (use_simulation_for_design == false)
      {
        design_capacity_mtph = (double)this.cast_calling_class.DesignCapacity;
        this.numUpDown_design_capacity_mtph.ReadOnly = false;
        this.chkbox_use_simulation_for_design.Enabled = true;
        this.chkbox_use_simulation_for_design.Checked = false;
      }
      else
      {
        this.numUpDown_design_capacity_mtph.ReadOnly = true;
        this.chkbox_use_simulation_for_design.Enabled = false;
        this.chkbox_use_simulation_for_design.Checked = true;
      }

      feed_material_type = (string)this.cast_calling_class.FeedMaterialType;
      feed_size_F100_mm = (double)this.cast_calling_class.FeedF100;
      feed_size_F80_mm = (double)this.cast_calling_class.FeedF80;
      feed_fines_percent = (double)this.cast_calling_class.FeedFinesPercent;
      feed_moisture = (double)this.cast_calling_class.FeedMoisture;
      feed_clay_percent = (double)this.cast_calling_class.FeedClayPercent;
      feed_specific_gravity = (double)this.cast_calling_class.FeedSpecificGravity;
      feed_bulk_density_tpm3 = (double)this.cast_calling_class.FeedBulkDensity;
      feed_crusher_bond = (double)this.cast_calling_class.FeedCrusherWorkIndex;
      feed_abraision_index = (double)this.cast_calling_class.FeedAbraisionIndex;
      feed_ucs = (double)this.cast_calling_class.FeedUCStrength;

      crusher_eccentric_speed = (double)this.cast_calling_class.CrusherEccentricSpeed;
      crusher_eccentric_speed_percent = (double)this.cast_calling_class.CrusherEccentricSpeedPercent;
      crusher_feed_factor = (double)this.cast_calling_class.CrusherFeedFactor;
      crusher_application = (string)this.cast_calling_class.CrusherApplication;
      selected_crusher_model = (string)this.cast_calling_class.CrusherRaptorModel;
      crusher_feeding_method = (string)this.cast_calling_class.CrusherFeedingMethod;
      selected_closed_side_setting_mm = (double)this.cast_calling_class.CrusherClosedSideSetting;
      liner_selection = (string)this.cast_calling_class.LinerSelection;
      liner_material = (string)this.cast_calling_class.LinerMaterial;
      crusher_chamber = (string)this.cast_calling_class.CrusherChamber;
          
      // Get input stream data.
      if (GetInputStreamData() == 0)
      {
        // With no input stream, simulation data cannot drive the design, so the mode is forced
        // off. Changing Checked fires chkbox_use_simulation_for_design_CheckedChanged, which has
        // no loading_class check, so it recalculates at this point.
        use_simulation_for_design = false;
        this.chkbox_use_simulation_for_design.Checked = false;
        this.chkbox_use_simulation_for_design.Enabled = false;
      }
      else
      {
        // Both branches leave the checkbox disabled.
        this.chkbox_use_simulation_for_design.Enabled = false;
      }

      // Update design to simulation if required.
      UpdateSimulationToDesign(use_simulation_for_design);

      // Set design factor.
      this.numUpDown_design_factor.Value = (decimal)design_factor;

      // Calculate design capacity.
      design_capacity_mtpd = design_capacity_mtph * (availability / 100.0) * run_time_hrs * (double)number_of_crushers;
      // Daily capacity is hourly capacity times availability as a fraction, times run hours, times
      // the number of crushers; annual capacity is daily times 365. For 500 per hour, 90 percent,
      // 20 hours and 2 crushers: 500 × 0.9 × 20 × 2 = 18,000 per day and 6,570,000 per year.
      design_capacity_mtpa = design_capacity_mtpd * (365.0);
      this.txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
      this.txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");

      // The stph, stpd and stpa boxes show the same figures divided by 0.9, e.g. 500 / 0.9 =
      // 555.6, which "#,##0" shows as 556. Several handlers below repeat this block.
      this.txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
      this.txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
      this.txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");

      // Each combo is matched on exact item text against the stored field; as with the material
      // type, the last match wins and index 0 is the fallback. Their change handlers ignore these
      // selections because loading_class is true, except
      // cmbBox_chamber_selection_SelectedIndexChanged, which has no such check.
      bool selection = false;
      for (int cntr = 0; cntr < this.cmbBox_crusher_model.Items.Count; cntr++)
        if (cmbBox_crusher_model.Items[cntr].ToString() == selected_crusher_model)
        {
          cmbBox_crusher_model.SelectedIndex = cntr;
          selection = true;
        }

      if (selection == false)
        cmbBox_crusher_model.SelectedIndex = 0;

      selection = false;
      for (int cntr = 0; cntr < cmbBox_application.Items.Count; cntr++)
        if (cmbBox_application.Items[cntr].ToString() == crusher_application)
        {
          cmbBox_application.SelectedIndex = cntr;
          selection = true;
        }

      if (selection == false)
        cmbBox_application.SelectedIndex = 0;

      selection = false;
      for (int cntr = 0; cntr < cmbBox_feed_method.Items.Count; cntr++)
        if (cmbBox_feed_method.Items[cntr].ToString() == crusher_feeding_method)
        {
          cmbBox_feed_method.SelectedIndex = cntr;
          selection = true;
        }

      if (selection == false)
        cmbBox_feed_method.SelectedIndex = 0;

      // Update controls with input data.
      this.numUpDown_speed.Value = (decimal)crusher_eccentric_speed;
      // These assignments throw if a stored value lies outside the control's range. numUpDown_CSS
      // keeps its existing Minimum, because the model handler that sets it is skipped while
      // loading.
      this.numUpDown_CSS.Value = (decimal)selected_closed_side_setting_mm;
      this.numUpDown_feed_util.Value = (decimal)crusher_feed_factor;

      selection = false;
      for (int cntr = 0; cntr < cmbBox_liner_selection.Items.Count; cntr++)
        if (cmbBox_liner_selection.Items[cntr].ToString() == liner_selection)
        {
          cmbBox_liner_selection.SelectedIndex = cntr;
          selection = true;
        }

      if (selection == false)
        cmbBox_liner_selection.SelectedIndex = 0;


      selection = false;
      for (int cntr = 0; cntr < cmbBox_liner_material.Items.Count; cntr++)
        if (cmbBox_liner_material.Items[cntr].ToString() == liner_material)
        {
          cmbBox_liner_material.SelectedIndex = cntr;
          selection = true;
        }

      if (selection == false)
        cmbBox_liner_material.SelectedIndex = 0;

      selection = false;
      for (int cntr = 0; cntr < cmbBox_chamber_selection.Items.Count; cntr++)
        if (cmbBox_chamber_selection.Items[cntr].ToString() == crusher_chamber)
        {
          cmbBox_chamber_selection.SelectedIndex = cntr;
          selection = true;
        }

      if (selection == false)
        cmbBox_chamber_selection.SelectedIndex = 0;

      // Cleared before the final recalculation so that later user edits reach their handlers.
      loading_class = false;

      // Update all calculations including power draw.
      this.UpdateAllCalculations();
    }

		/// <summary>
		/// ConeCrusherLoad is public, so it can also be called outside this event.
		/// </summary>
		private void JALTELINConeCrusherParameters_Load(object sender, System.EventArgs e)
		{
      ConeCrusherLoad();
		}

    /// <summary>
    /// Availability, run time and crusher count change only the capacity totals here; these three
    /// handlers do not call UpdateAllCalculations.
    /// </summary>
    private void numUpDown_availability_ValueChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {

        availability = (double)this.numUpDown_availability.Value;
        design_capacity_mtpd = design_capacity_mtph * (availability / 100.0) * run_time_hrs * (double)number_of_crushers;
        design_capacity_mtpa = design_capacity_mtpd * (365.0);
        this.txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
        this.txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");

        this.txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");
      }
    }

    private void numUpDown_runtime_ValueChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {

        run_time_hrs = (double)this.numUpDown_runtime.Value;
        design_capacity_mtpd = design_capacity_mtph * (availability / 100.0) * run_time_hrs * (double)number_of_crushers;
        design_capacity_mtpa = design_capacity_mtpd * (365.0);
        this.txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
        this.txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");

        this.txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");
      }
    }

    private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        // The cast from decimal to int drops any fractional part of the control's value.
        number_of_crushers = (int)this.numUpDown_num_crushers.Value;
        design_capacity_mtpd = design_capacity_mtph * (availability / 100.0) * run_time_hrs * (double)number_of_crushers;
        design_capacity_mtpa = design_capacity_mtpd * (365.0);
        this.txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
        this.txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");

        this.txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");
      }
    }

    /// <summary>
    /// Stores the chosen text and recomputes everything; the feed method, liner and model combos
    /// follow the same pattern.
    /// </summary>
    private void cmbBox_application_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        crusher_application = this.cmbBox_application.Text;
        UpdateAllCalculations();
      }
    }

    private void cmbBox_feed_method_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        crusher_feeding_method = this.cmbBox_feed_method.Text;
        UpdateAllCalculations();
      }
    }

    private void numUpDown_feed_util_ValueChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        crusher_feed_factor = (double)this.numUpDown_feed_util.Value;
        this.UpdateAllCalculations();
      }
    }

    /// <summary>
    /// Runs only in simulation mode. Assigning numUpDown_design_capacity_mtph.Value fires that
    /// control's handler when the value changes; that handler recomputes the totals and calls
    /// UpdateAllCalculations before this method repeats both. Example: a simulation feed of 400 and
    /// a factor of 1.25 give 500.
    /// </summary>
    private void numUpDown_design_factor_ValueChanged(object sender, System.EventArgs e)
    {
      if ((loading_class == false) && (this.chkbox_use_simulation_for_design.Checked == true))
      {
        design_factor = (double)this.numUpDown_design_factor.Value;
        design_capacity_mtph = simulation_dry_feed_rate * design_factor;

        numUpDown_design_capacity_mtph.Value = (decimal)design_capacity_mtph;

        design_capacity_mtpd = design_capacity_mtph * (availability / 100.0) * run_time_hrs * (double)number_of_crushers;
        design_capacity_mtpa = design_capacity_mtpd * (365.0);
        this.txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
        this.txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");

        this.txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");

        this.UpdateAllCalculations();
      }
    }

    /// <summary>
    /// With no loading_class check, this also runs during ConeCrusherLoad whenever that method
    /// changes the chamber selection.
    /// </summary>
    private void cmbBox_chamber_selection_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      crusher_chamber = this.cmbBox_chamber_selection.Text;
      this.UpdateAllCalculations();
    }

    private void numUpDown_speed_ValueChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        crusher_eccentric_speed = (double)this.numUpDown_speed.Value;
        // The percentage is the speed minus 100, e.g. 105 gives 5 and 95 gives -5; "##0" shows no
        // decimals.
        crusher_eccentric_speed_percent = crusher_eccentric_speed - 100.0;
        this.txtbox_eccentric_speed_percent.Text = crusher_eccentric_speed_percent.ToString("##0");
        this.UpdateAllCalculations();
      }
    }
    /// <summary>
    /// Saves through SaveDataToClass, then enables all four OK buttons and disables all four Apply
    /// buttons. The other three Apply handlers do exactly the same.
    /// </summary>
    private void but_apply1_Click(object sender, System.EventArgs e)
    {
      SaveDataToClass();
      this.but_OK1.Enabled = true;
      this.but_OK2.Enabled = true;
      this.but_OK3.Enabled = true;
      this.but_OK4.Enabled = true;
      this.but_apply1.Enabled = false;
      this.but_apply2.Enabled = false;
      this.but_apply3.Enabled = false;
      this.but_apply4.Enabled = false;
    }
    
    private void but_apply2_Click(object sender, System.EventArgs e)
    {
      SaveDataToClass();
      this.but_OK1.Enabled = true;
      this.but_OK2.Enabled = true;
      this.but_OK3.Enabled = true;
      this.but_OK4.Enabled = true;
      this.but_apply1.Enabled = false;
      this.but_apply2.Enabled = false;
      this.but_apply3.Enabled = false;
      this.but_apply4.Enabled = false;

    }

    private void but_apply3_Click(object sender, System.EventArgs e)
    {
      SaveDataToClass();
      this.but_OK1.Enabled = true;
      this.but_OK2.Enabled = true;
      this.but_OK3.Enabled = true;
      this.but_OK4.Enabled = true;
      this.but_apply1.Enabled = false;
      this.but_apply2.Enabled = false;
      this.but_apply3.Enabled = false;
      this.but_apply4.Enabled = false;
    }

    private void cmbBox_liner_selection_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        liner_selection = this.cmbBox_liner_selection.Text;
        this.UpdateAllCalculations();
      }
    }

    private void cmbBox_liner_material_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        liner_material = this.cmbBox_liner_material.Text;
        this.UpdateAllCalculations();
      }
    }

    private void but_apply4_Click(object sender, System.EventArgs e)
    {
      SaveDataToClass();
      this.but_OK1.Enabled = true;
      this.but_OK2.Enabled = true;
      this.but_OK3.Enabled = true;
      this.but_OK4.Enabled = true;
      this.but_apply1.Enabled = false;
      this.but_apply2.Enabled = false;
      this.but_apply3.Enabled = false;
      this.but_apply4.Enabled = false;
    }

    private void cmbBox_crusher_model_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        selected_crusher_model = this.cmbBox_crusher_model.Text;

        // The CSS minimum is 10 for RAPTOR 500, 6500 and 900, 13 for RAPTOR 1300 and 2000, and 6
        // for every other model. Raising Minimum above the current value makes NumericUpDown raise
        // its Value to the new minimum.
        if ((cmbBox_crusher_model.Text == "RAPTOR 500") ||
            (cmbBox_crusher_model.Text == "RAPTOR 6500")||
            (cmbBox_crusher_model.Text == "RAPTOR 900"))
        {
          numUpDown_CSS.Minimum = 10;
        }
        else if ((cmbBox_crusher_model.Text == "RAPTOR 1300") ||
          (cmbBox_crusher_model.Text == "RAPTOR 2000"))
        {
          numUpDown_CSS.Minimum = 13;
        }
        else
        {
          numUpDown_CSS.Minimum = 6;
        }

        this.UpdateAllCalculations();
      }

    }

    /// <summary>
    /// Switches between simulation-driven and manual design. True makes design capacity and the
    /// feed property controls read-only and recomputes design_capacity_mtph from
    /// simulation_dry_feed_rate × design_factor. False makes them editable and leaves
    /// design_capacity_mtph at its current value.
    /// </summary>
    private void UpdateSimulationToDesign(bool use_simulation_data)
    {
      if (use_simulation_data == true)
      {
        use_simulation_for_design = true;
        this.numUpDown_design_capacity_mtph.ReadOnly = true;
        this.cmbBox_material_type.Enabled = false;
        this.txtbox_feed_f100_mm.ReadOnly = true;
        this.txtbox_feed_f80_mm.ReadOnly = true;
        this.txtbox_feed_moisture.ReadOnly = true;
        this.txtbox_feed_clay.ReadOnly = true;
        this.txtbox_specific_gravity.ReadOnly = true;
        this.txtbox_bulk_density.ReadOnly = true;
        this.txtbox_design_crusher_bond.ReadOnly = true;
        this.txtbox_design_abrasion.ReadOnly = true;
        this.txtbox_design_ucs.ReadOnly = true;
        this.txtbox_fines_factor.ReadOnly = true;

        // Redo calc.
        design_capacity_mtph = simulation_dry_feed_rate * design_factor;
      }
      else
      {
        use_simulation_for_design = false;

        this.numUpDown_design_capacity_mtph.ReadOnly = false;
        this.cmbBox_material_type.Enabled = true;
        this.txtbox_feed_f100_mm.ReadOnly = false;
        this.txtbox_feed_f80_mm.ReadOnly = false;
        this.txtbox_feed_moisture.ReadOnly = false;
        this.txtbox_feed_clay.ReadOnly = false;
        this.txtbox_specific_gravity.ReadOnly = false;
        this.txtbox_bulk_density.ReadOnly = false;
        this.txtbox_design_crusher_bond.ReadOnly = false;
        this.txtbox_design_abrasion.ReadOnly = false;
        this.txtbox_design_ucs.ReadOnly = false;
        // txtbox_fines_factor stays read-only in both modes; its value is set from the closed side
        // setting in numUpDown_CSS_ValueChanged.
        this.txtbox_fines_factor.ReadOnly = true;
      }
    }

    /// <summary>
    /// With no loading_class check, this also runs when ConeCrusherLoad changes Checked. Outside
    /// loading, the value pushed to numUpDown_design_capacity_mtph fires that control's handler
    /// when the value changes, and that handler also calls UpdateAllCalculations.
    /// </summary>
    private void chkbox_use_simulation_for_design_CheckedChanged(object sender, System.EventArgs e)
    {
      // Update design to simulation if required.
      UpdateSimulationToDesign(this.chkbox_use_simulation_for_design.Checked);

      numUpDown_design_capacity_mtph.Value = (decimal)design_capacity_mtph;

      design_capacity_mtpd = design_capacity_mtph * (availability / 100.0) * run_time_hrs * (double)number_of_crushers;
      design_capacity_mtpa = design_capacity_mtpd * (365.0);
      this.txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
      this.txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");

      this.txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
      this.txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
      this.txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");

      this.UpdateAllCalculations();
    }

    private void numUpDown_design_capacity_mtph_ValueChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        // This handler is also reached when other handlers assign this control's Value, not only
        // when the user edits it.
        design_capacity_mtph = (double)this.numUpDown_design_capacity_mtph.Value;

        design_capacity_mtpd = design_capacity_mtph * (availability / 100.0) * run_time_hrs * (double)number_of_crushers;
        design_capacity_mtpa = design_capacity_mtpd * (365.0);
        this.txtbox_design_capacity_mtpd.Text = design_capacity_mtpd.ToString("#,##0");
        this.txtbox_design_capacity_mtpa.Text = design_capacity_mtpa.ToString("#,###,##0");

        this.txtbox_design_capacity_stph.Text = (design_capacity_mtph / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpd.Text = (design_capacity_mtpd / 0.9).ToString("#,##0");
        this.txtbox_design_capacity_stpa.Text = (design_capacity_mtpa / 0.9).ToString("#,###,##0");

        this.UpdateAllCalculations();
      }
    }

    private void numUpDown_CSS_ValueChanged(object sender, System.EventArgs e)
    {
      if (loading_class == false)
      {
        // Calculate the fines percentage.
        selected_closed_side_setting_mm = (double)this.numUpDown_CSS.Value;

        // The fines percent is the feed's cumulative percentage at the closed side setting,
        // clamped below to 0 to 100.
        feed_fines_percent = linear_interpolate(selected_closed_side_setting_mm, feed_sizes, feed_cdf, "linear");

        if (feed_fines_percent<0.0)
          feed_fines_percent = 0.0;

        if (feed_fines_percent > 100.0)
          feed_fines_percent = 100.0;

        // Shows the setting in inches as millimetres / 25.4, e.g. 12.7 mm is shown as 0.50.
        this.txtbox_css_inch.Text = (selected_closed_side_setting_mm / 25.4).ToString("#0.00");

        this.txtbox_fines_factor.Text = feed_fines_percent.ToString("#0.00");

        this.UpdateAllCalculations();
      }
    }

    /// <summary>
    /// Runs the update steps in a fixed order (speed, gradation, liners, capacity, power) and plots
    /// the gradation curve last, after all of them.
    /// </summary>
    private void UpdateAllCalculations()
    {
      this.UpdateSpeedCalculations();
      this.UpdateGradationData();
      this.UpdateLinerCalculations();
      this.UpdateCapacity();
      this.UpatePowerCalculations();
      this.PlotGradationCurve();
    }

    /// <summary>
    /// Removes every series from fpChart1's first plot area by deleting index 0 until the count
    /// reaches zero, then adds one smoothed line of feed_cdf against feed_sizes.
    /// </summary>
    private void PlotFeedCurve()
    {
      while (this.fpChart1.Model.PlotAreas[0].Series.Count > 0)
      {
        FarPoint.Win.Chart.Series theSeries = this.fpChart1.Model.PlotAreas[0].Series[0];
        this.fpChart1.Model.PlotAreas[0].Series.Remove(theSeries);
      }

      XYLineSeries series1 = new XYLineSeries();
      series1.SmoothedLine = true;
      series1.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Square, 2);
      series1.SeriesName = "Feed Distribution";
      series1.XValues.AddRange(feed_sizes);
      series1.YValues.AddRange(feed_cdf);

      this.fpChart1.Model.PlotAreas[0].Series.Add(series1);
    }

    /// <summary>
    /// Rebuilds fpChart2 the same way with two series: the feed curve, and product_gradation_data
    /// against grad_sizes. Both are built from the arrays as they stand when this method runs.
    /// </summary>
    private void PlotGradationCurve()
    {
      while (this.fpChart2.Model.PlotAreas[0].Series.Count > 0)
      {
        FarPoint.Win.Chart.Series theSeries = this.fpChart2.Model.PlotAreas[0].Series[0];
        this.fpChart2.Model.PlotAreas[0].Series.Remove(theSeries);
      }

      XYLineSeries series1 = new XYLineSeries();
      series1.SmoothedLine = true;
      series1.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Square, 2);
      series1.SeriesName = "Feed Distribution";
      series1.XValues.AddRange(feed_sizes);
      series1.YValues.AddRange(feed_cdf);
      this.fpChart2.Model.PlotAreas[0].Series.Add(series1);

      XYLineSeries series2 = new XYLineSeries();
      series2.SmoothedLine = true;
      series2.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(FarPoint.Win.Chart.MarkerShape.Square, 2);
      series2.SeriesName = "Product Distribution";
      series2.XValues.AddRange(grad_sizes);
      series2.YValues.AddRange(product_gradation_data);
      this.fpChart2.Model.PlotAreas[0].Series.Add(series2);
    }

	}
}
