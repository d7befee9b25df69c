/*
 * Builds and starts the screen parameters dialog. InitializeComponent creates a Screen tab and
 * three deck tabs with their controls and handlers. The constructor copies the calling screen's
 * parameters, sizes the per-deck arrays to the deck count and removes unused deck tabs. The load
 * method then fills the controls from the feed streams and parameters before the first
 * calculation. The per-deck arrays run in parallel, with index 0 for deck 1, and the calculation
 * object shares the copied parameters and deck arrays with the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorvoTec;
using FarPoint.Win.Chart;
using IxdaLio.DrariRix;
using static ZenleTor.JALTELINFormLayout;

namespace ZenleTor
{
    /// <summary>
    /// Designer part of the screen form: its controls, the start-up from the calling screen and the
    /// partition curve chart. One form serves banana, vibrating and grizzly screens with 1 to 3 decks.
    /// </summary>
    public partial class JALTELINBananaScreenModelParametersForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private object cast_calling_class1;
        /// <summary>
        /// The form works on this clone, so the form's own lines never change the screen's
        /// parameter object.
        /// </summary>
        private JALTELINScreenParameters p;
        private JALTELINCalculateScreen calculate;
        private JALTELINHelperClass helper = new JALTELINHelperClass();
        /// <summary>
        /// Stays true until the load method has filled every control, and is set false just before
        /// the first UpdateCalculations.
        /// </summary>
        private bool still_loading = true;
        private Distribution combined_feed_dist;
        private List<ScreenPanel> available_panel_list = new List<ScreenPanel>();
        /// <summary>
        /// Always holds the three decks of p, whatever the deck count; only its first
        /// number_of_decks entries are paired with _sdp, _calcs and _dc.
        /// </summary>
        private JALTELINScreenDeck[] _sd;
        private JALTELINScreenDeckParameters[] _sdp;
        private JALTELINScreenDeckCalcs[] _calcs;
        private JALTELINDeckControls[] _dc;

        private TabControl tabControl1;
        private Button butApp10, butOK10, butCancel10;
        private GroupBox gbox_Partition;
        private FpChart fpChart1;
        private CheckBox chkbox_wet_screening;
        private ComboBox cmb_material_shape, cmb_partition_curve_dist;
        private NumericUpDown numUpDown_availability, numUpDown_runtime, numUpDown_number_screens;
        private TextBox textbox_nominal_feedrate, textbox_design_capacity, txtbox_bulk_density, txtbox_feed_moisture,
            txtbox_speed, txtbox_width, txtbox_discharge_angle, txtbox_length;
        private ComboBox cmb_panel1, cmb_panel2, cmb_panel3, cmb_material1, cmb_material2, cmb_material3;
        private CheckBox chkbox_eff951, chkbox_eff952, chkbox_eff953;
        private TextBox txtbox_aperture1, txtbox_aperture2, txtbox_aperture3, txtbox_open_area1, txtbox_open_area2, txtbox_open_area3,
            txtbox_slot_ratio1, txtbox_slot_ratio2, txtbox_slot_ratio3, txtbox_passing1, txtbox_passing2, txtbox_passing3,
            txtbox_half_passing1, txtbox_half_passing2, txtbox_half_passing3, txtbox_D50_deck1, txtbox_D50_deck2, txtbox_D50_deck3,
            txtbox_alpha_deck1, txtbox_alpha_deck2, txtbox_alpha_deck3, txtbox_efficiency_deck1, txtbox_efficiency_deck2, txtbox_efficiency_deck3,
            txtbox_overflow_moisture_deck1, txtbox_overflow_moisture_deck2, txtbox_overflow_moisture_deck3,
            txtbox_wash_water_ratio_deck1, txtbox_wash_water_ratio_deck2, txtbox_wash_water_ratio_deck3,
            txtbox_q_banana1, txtbox_q_banana2, txtbox_q_banana3, textbox_screen_efficiency1, textbox_screen_efficiency2, textbox_screen_efficiency3,
            txtbox_bed_depth1, txtbox_bed_depth2, txtbox_bed_depth3, txtbox_feedside_bed_depth1, txtbox_feedside_bed_depth2, txtbox_feedside_bed_depth3,
            txtbox_basic_capacity1, txtbox_basic_capacity2, txtbox_basic_capacity3, txtbox_q_bulk_density1, txtbox_q_bulk_density2, txtbox_q_bulk_density3,
            txtbox_q_slot1, txtbox_q_slot2, txtbox_q_slot3, txtbox_q_shape1, txtbox_q_shape2, txtbox_q_shape3,
            txtbox_q_open_area1, txtbox_q_open_area2, txtbox_q_open_area3, txtbox_q_wet_screening1, txtbox_q_wet_screening2, txtbox_q_wet_screening3,
            txtbox_q_moisture1, txtbox_q_moisture2, txtbox_q_moisture3, txtbox_q_combined1, txtbox_q_combined2, txtbox_q_combined3,
            txtbox_m_factor1, txtbox_m_factor2, txtbox_m_factor3, txtbox_k_factor1, txtbox_k_factor2, txtbox_k_factor3,
            txtbox_adjusted_capacity1, txtbox_adjusted_capacity2, txtbox_adjusted_capacity3, txtbox_area1, txtbox_area2, txtbox_area3;

        /// <summary>
        /// calling_class is the screen element (a JALTELINScreenBase); number_of_decks_ is 1, 2 or 3.
        /// </summary>
        public JALTELINBananaScreenModelParametersForm(object calling_class, int number_of_decks_)
        {
            InitializeComponent();
            cast_calling_class1 = calling_class;
            JALTELINScreenBase screen = (JALTELINScreenBase)calling_class;
            // Reading the feed distribution first puts the feed stream's moisture into the
            // screen's parameters, which the dialog then copies.
            combined_feed_dist = screen.FeedDistribution;
            p = (JALTELINScreenParameters)screen.Parameters.Clone();
            p.NumberOfDecks = number_of_decks_;
            _sd = new JALTELINScreenDeck[] { p.ScreenDeck1, p.ScreenDeck2, p.ScreenDeck3 };
            _sdp = new JALTELINScreenDeckParameters[number_of_decks_];
            _calcs = new JALTELINScreenDeckCalcs[number_of_decks_];
            _dc = new JALTELINDeckControls[number_of_decks_];
            for (int i = 0; i < number_of_decks_; i++)
            {
                _sdp[i] = new JALTELINScreenDeckParameters();
                _calcs[i] = new JALTELINScreenDeckCalcs();
                _dc[i] = new JALTELINDeckControls();
            }
            // The calculation gets the same p and arrays, so values the form writes into them are
            // the ones it computes from.
            calculate = new JALTELINCalculateScreen(p, _sdp, _calcs);
            // Pages run Screen, then Deck 1 to 3, so removing from the end while the index exceeds
            // the deck count keeps Screen and the used decks. With 2 decks only index 3 is
            // removed.
            for (int i = tabControl1.TabPages.Count - 1; i > number_of_decks_; i--)
            {
                tabControl1.TabPages.RemoveAt(i);
            }
            InitialiseEvents();
        }

        private void JALTELINScreenParameters_Load(object sender, EventArgs e)
        {
            still_loading = true;
            // With feed streams the nominal rate is their solids and the design rate follows from
            // it; without a stored bulk density the screen takes that of the first feed.
            SimpleElementCollection feeds = helper.GetInputStreamsToUnit((JALTELINProcessBase)cast_calling_class1);
            // Example: feeds of 120 and 80 t/h solids reset the rate to 0 and sum it to 200; with
            // no feeds the stored rate is kept.
            if (feeds.Count > 0)
                calculate.nominal_dry_feed_rate = 0.0;
            foreach (ProcessStream feed in feeds)
            {
                calculate.nominal_dry_feed_rate += feed.MBStream.StreamTotalMassSolid;
                // A feed's density is taken only while the stored density is still 0.0, so the
                // first feed whose density parses as non-zero sets it.
                if (calculate.bulk_density_tpm3 == 0.0)
                    calculate.bulk_density_tpm3 = helper.Parse(feed.MBStream.MaterialProperties.BulkDensity.Density);
            }
            if (calculate.design_feedrate_mtph == 0.0 || feeds.Count > 0)
            {
                CalculateDesignFeedRate();
            }
            SetScreenOverallTextBoxes();
            SelectMaterialShape();
            for (int i = 0; i < calculate.number_of_decks; i++)
            {
                // Assign1 to Assign3 bind each deck's control set to its tab's controls, and any
                // index past 1 takes Assign3.
                if (i == 0) Assign1(_dc[i]);
                else if (i == 1) Assign2(_dc[i]);
                else Assign3(_dc[i]);
                GetDeckParameters(true, _sd[i], _sdp[i]);
                SetDeckControls(_dc[i], _sdp[i], _sd[i]);
            }
            still_loading = false;
            UpdateCalculations();
            // After loading, OK starts disabled and Apply enabled.
            butOK10.Enabled = false;
            butApp10.Enabled = true;
        }

        private double Parse(string text)
        {
            return helper.Parse(text);
        }

        private void UpdatePartitionCurveGraphs()
        {
            UpDatePartitionCurves(fpChart1);
        }

        /// <summary>
        /// Tab pages are added in the order that the constructor's trimming expects. One loop
        /// builds the three deck pages from identical layouts and then binds them to the numbered
        /// fields by k. On the partition chart the x axis gets no automatic range and the y axis
        /// tops out at 100, because partition is in percent. The half-passing boxes of decks 1 and
        /// 2 and the passing box of deck 2 call their handlers on Leave, so these run once focus
        /// leaves rather than on every keystroke.
        /// </summary>
        private void InitializeComponent()
        {
            string[] materials = { "POLYURETHANE", "RUBBER", "WIRE", "STEEL" };
            this.tabControl1 = new TabControl();
            this.tabControl1.Bounds = new Rectangle(8, 8, 620, 500);
            TabPage screen = new TabPage("Screen");
            this.tabControl1.TabPages.Add(screen);

            this.textbox_nominal_feedrate = Box(screen, "Nominal feed rate, t/h", 0, 0, false);
            this.textbox_design_capacity = Box(screen, "Design feed rate, t/h", 0, 1, false);
            this.txtbox_bulk_density = Box(screen, "Bulk density, t/m3", 0, 2, false);
            this.txtbox_feed_moisture = Box(screen, "Feed moisture, %", 0, 3, false);
            this.txtbox_speed = Box(screen, "Travel speed, ft/min", 0, 4, false);
            this.txtbox_width = Box(screen, "Screen width, ft", 0, 5, false);
            this.txtbox_discharge_angle = Box(screen, "Discharge angle, deg", 0, 6, false);
            this.txtbox_length = Box(screen, "Screen length, ft", 0, 7, true);
            this.numUpDown_availability = UpDown(screen, "Availability, %", 0, 8, 0, 100, 1);
            this.numUpDown_runtime = UpDown(screen, "Run time, h/d", 0, 9, 0, 24, 1);
            this.numUpDown_number_screens = UpDown(screen, "Number of screens", 0, 10, 1, 100, 0);
            this.cmb_material_shape = Combo(screen, "Material shape", 1, 0, "CUBICAL", "SLABBY");
            this.chkbox_wet_screening = Check(screen, "Wet screening", 1, 1);
            this.gbox_Partition = new GroupBox();
            this.gbox_Partition.Text = "Partition curves";
            this.gbox_Partition.Bounds = new Rectangle(300, 64, 300, 340);
            this.cmb_partition_curve_dist = Combo(this.gbox_Partition, "Distribution", 0, 0);
            this.cmb_partition_curve_dist.Left = 100;
            this.fpChart1 = Chart(this.gbox_Partition, new Rectangle(6, 44, 288, 290), "Size, mm", "Partition, %", true);
            XYPlotArea plot = (XYPlotArea)this.fpChart1.Model.PlotAreas[0];
            plot.XAxes[0].AutoMaximum = false;
            plot.XAxes[0].AutoMinimum = false;
            plot.YAxes[0].AutoMaximum = false;
            plot.YAxes[0].Maximum = 100;
            screen.Controls.Add(this.gbox_Partition);

            for (int k = 1; k <= 3; k++)
            {
                TabPage deck = new TabPage("Deck " + k);
                this.tabControl1.TabPages.Add(deck);
                ComboBox panel = Combo(deck, "Panel", 0, 0, "CUSTOM");
                ComboBox material = Combo(deck, "Material", 0, 1, materials);
                TextBox aperture = Box(deck, "Aperture, mm", 0, 2, false);
                TextBox open_area = Box(deck, "Open area, %", 0, 3, false);
                TextBox slot_ratio = Box(deck, "Slot ratio", 0, 4, false);
                TextBox passing = Box(deck, "Passing aperture, %", 0, 5, false);
                TextBox half_passing = Box(deck, "Passing half aperture, %", 0, 6, false);
                TextBox d50 = Box(deck, "D50, mm", 0, 7, false);
                TextBox alpha = Box(deck, "Alpha", 0, 8, false);
                TextBox efficiency = Box(deck, "Partition efficiency, %", 0, 9, false);
                CheckBox eff95 = Check(deck, "95 % transmission efficiency", 0, 10);
                TextBox overflow_moisture = Box(deck, "Oversize moisture, %", 0, 11, false);
                TextBox wash_water = Box(deck, "Wash water ratio", 0, 12, false);
                TextBox q_banana = Box(deck, "Q banana", 0, 13, false);
                TextBox screen_efficiency = Box(deck, "Screen efficiency", 0, 14, false);
                TextBox bed_depth = Box(deck, "Discharge bed depth, mm", 1, 0, true);
                TextBox feedside_bed_depth = Box(deck, "Feed-end bed depth, mm", 1, 1, true);
                TextBox basic_capacity = Box(deck, "Basic capacity", 1, 2, true);
                TextBox q_bulk_density = Box(deck, "Q bulk density", 1, 3, true);
                TextBox q_slot = Box(deck, "Q slot", 1, 4, true);
                TextBox q_shape = Box(deck, "Q shape", 1, 5, true);
                TextBox q_open_area = Box(deck, "Q open area", 1, 6, true);
                TextBox q_wet = Box(deck, "Q wet screening", 1, 7, true);
                TextBox q_moisture = Box(deck, "Q moisture", 1, 8, true);
                TextBox q_combined = Box(deck, "Q combined", 1, 9, true);
                TextBox m_factor = Box(deck, "M factor", 1, 10, true);
                TextBox k_factor = Box(deck, "K factor", 1, 11, true);
                TextBox adjusted_capacity = Box(deck, "Adjusted capacity", 1, 12, true);
                TextBox area = Box(deck, "Deck area, m2", 1, 13, true);
                if (k == 1)
                {
                    cmb_panel1 = panel; cmb_material1 = material; txtbox_aperture1 = aperture; txtbox_open_area1 = open_area;
                    txtbox_slot_ratio1 = slot_ratio; txtbox_passing1 = passing; txtbox_half_passing1 = half_passing; txtbox_D50_deck1 = d50;
                    txtbox_alpha_deck1 = alpha; txtbox_efficiency_deck1 = efficiency; chkbox_eff951 = eff95; txtbox_overflow_moisture_deck1 = overflow_moisture;
                    txtbox_wash_water_ratio_deck1 = wash_water; txtbox_q_banana1 = q_banana; textbox_screen_efficiency1 = screen_efficiency;
                    txtbox_bed_depth1 = bed_depth; txtbox_feedside_bed_depth1 = feedside_bed_depth; txtbox_basic_capacity1 = basic_capacity;
                    txtbox_q_bulk_density1 = q_bulk_density; txtbox_q_slot1 = q_slot; txtbox_q_shape1 = q_shape; txtbox_q_open_area1 = q_open_area;
                    txtbox_q_wet_screening1 = q_wet; txtbox_q_moisture1 = q_moisture; txtbox_q_combined1 = q_combined; txtbox_m_factor1 = m_factor;
                    txtbox_k_factor1 = k_factor; txtbox_adjusted_capacity1 = adjusted_capacity; txtbox_area1 = area;
                }
                else if (k == 2)
                {
                    cmb_panel2 = panel; cmb_material2 = material; txtbox_aperture2 = aperture; txtbox_open_area2 = open_area;
                    txtbox_slot_ratio2 = slot_ratio; txtbox_passing2 = passing; txtbox_half_passing2 = half_passing; txtbox_D50_deck2 = d50;
                    txtbox_alpha_deck2 = alpha; txtbox_efficiency_deck2 = efficiency; chkbox_eff952 = eff95; txtbox_overflow_moisture_deck2 = overflow_moisture;
                    txtbox_wash_water_ratio_deck2 = wash_water; txtbox_q_banana2 = q_banana; textbox_screen_efficiency2 = screen_efficiency;
                    txtbox_bed_depth2 = bed_depth; txtbox_feedside_bed_depth2 = feedside_bed_depth; txtbox_basic_capacity2 = basic_capacity;
                    txtbox_q_bulk_density2 = q_bulk_density; txtbox_q_slot2 = q_slot; txtbox_q_shape2 = q_shape; txtbox_q_open_area2 = q_open_area;
                    txtbox_q_wet_screening2 = q_wet; txtbox_q_moisture2 = q_moisture; txtbox_q_combined2 = q_combined; txtbox_m_factor2 = m_factor;
                    txtbox_k_factor2 = k_factor; txtbox_adjusted_capacity2 = adjusted_capacity; txtbox_area2 = area;
                }
                else
                {
                    cmb_panel3 = panel; cmb_material3 = material; txtbox_aperture3 = aperture; txtbox_open_area3 = open_area;
                    txtbox_slot_ratio3 = slot_ratio; txtbox_passing3 = passing; txtbox_half_passing3 = half_passing; txtbox_D50_deck3 = d50;
                    txtbox_alpha_deck3 = alpha; txtbox_efficiency_deck3 = efficiency; chkbox_eff953 = eff95; txtbox_overflow_moisture_deck3 = overflow_moisture;
                    txtbox_wash_water_ratio_deck3 = wash_water; txtbox_q_banana3 = q_banana; textbox_screen_efficiency3 = screen_efficiency;
                    txtbox_bed_depth3 = bed_depth; txtbox_feedside_bed_depth3 = feedside_bed_depth; txtbox_basic_capacity3 = basic_capacity;
                    txtbox_q_bulk_density3 = q_bulk_density; txtbox_q_slot3 = q_slot; txtbox_q_shape3 = q_shape; txtbox_q_open_area3 = q_open_area;
                    txtbox_q_wet_screening3 = q_wet; txtbox_q_moisture3 = q_moisture; txtbox_q_combined3 = q_combined; txtbox_m_factor3 = m_factor;
                    txtbox_k_factor3 = k_factor; txtbox_adjusted_capacity3 = adjusted_capacity; txtbox_area3 = area;
                }
            }

            this.butApp10 = Button(this, "Apply", 388, 516, DialogResult.None);
            this.butOK10 = Button(this, "OK", 470, 516, DialogResult.OK);
            this.butCancel10 = Button(this, "Cancel", 552, 516, DialogResult.Cancel);

            this.butApp10.Click += new EventHandler(this.butApp10_Click);
            this.butOK10.Click += new EventHandler(this.butOK10_Click);
            this.textbox_design_capacity.TextChanged += new EventHandler(this.textbox_design_capacity_TextChanged);
            this.chkbox_wet_screening.CheckedChanged += new EventHandler(this.chkbox_wet_screening_CheckedChanged);
            this.cmb_material_shape.SelectedIndexChanged += new EventHandler(this.cmb_material_shape_SelectedIndexChanged);
            this.numUpDown_availability.ValueChanged += new EventHandler(this.numUpDown_availability_ValueChanged);
            this.numUpDown_runtime.ValueChanged += new EventHandler(this.numUpDown_runtime_ValueChanged);
            this.numUpDown_number_screens.ValueChanged += new EventHandler(this.numUpDown_number_screens_ValueChanged);
            this.cmb_partition_curve_dist.SelectedIndexChanged += new EventHandler(this.cmb_partition_curve_dist_SelectedIndexChanged);
            this.cmb_panel1.SelectedIndexChanged += new EventHandler(this.cmb_panel1_SelectedIndexChanged);
            this.cmb_panel2.SelectedIndexChanged += new EventHandler(this.cmb_panel2_SelectedIndexChanged);
            this.cmb_panel3.SelectedIndexChanged += new EventHandler(this.cmb_panel3_SelectedIndexChanged);
            this.cmb_material1.SelectedIndexChanged += new EventHandler(this.cmb_material1_SelectedIndexChanged);
            this.chkbox_eff951.CheckedChanged += new EventHandler(this.chkbox_eff951_CheckedChanged);
            this.chkbox_eff952.CheckedChanged += new EventHandler(this.chkbox_eff952_CheckedChanged);
            this.chkbox_eff953.CheckedChanged += new EventHandler(this.chkbox_eff953_CheckedChanged);
            this.txtbox_half_passing1.Leave += new EventHandler(this.txtbox_half_passing1_TextChanged);
            this.txtbox_half_passing2.Leave += new EventHandler(this.txtbox_half_passing2_TextChanged);
            this.txtbox_passing2.Leave += new EventHandler(this.txtbox_passing2_TextChanged);

            this.AcceptButton = this.butOK10;
            this.CancelButton = this.butCancel10;
            this.ClientSize = new Size(636, 548);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "JALTELINBananaScreenModelParametersForm";
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
