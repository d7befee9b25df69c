namespace ZenleTor
{
    partial class JALTELINMillMaxPumpParameters
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            FarPoint.Win.Chart.XYPlotArea xyPlotArea1 = new FarPoint.Win.Chart.XYPlotArea();
            FarPoint.Win.Chart.Wall wall1 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.Wall wall2 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.DirectionalLight directionalLight1 = new FarPoint.Win.Chart.DirectionalLight();
            FarPoint.Win.Chart.Wall wall3 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.ValueAxis valueAxis1 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.ValueAxis valueAxis2 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.IndexAxis indexAxis1 = new FarPoint.Win.Chart.IndexAxis();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JALTELINMillMaxPumpParameters));
            this.tabMillMaxPump = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.but_select_pump = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textbox_discharge_velocity = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.textbox_flow_per_pump = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textbox_suction_velocity = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textbox_pump_power = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textbox_pump_npshr = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textbox_pump_efficiency = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.textbox_pump_speed = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textbox_performance_curve = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.textbox_max_solids_size = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.textbox_impeller_diameter = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.numUpDown_num_active_pumps = new System.Windows.Forms.NumericUpDown();
            this.label40 = new System.Windows.Forms.Label();
            this.cmbBox_pumpModels = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbBox_pumpTypes = new System.Windows.Forms.ComboBox();
            this.label53 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textbox_feed_psd_d50 = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.textbox_feed_solids_sub75 = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.textbox_feed_volConc = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textbox_feed_slurrySG = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textbox_feed_percent_solids = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textbox_feed_liquidSG = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textbox_feed_solidsSG = new System.Windows.Forms.TextBox();
            this.label63 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numUpDown_frothFactor = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.numUpDown_headRatio = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.textbox_volflow_m3ph = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numUpDown_head = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.fpChart2 = new FarPoint.Win.Chart.FpChart();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.textbox_head_ratio_fines = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.textbox_head_ratio_conc = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.textbox_head_ratio_sg = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.textbox_uncorrected_head_ratio = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.textbox_head_ratio = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.numUpDown_percent_solids_sub75 = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.numUpDown_percent_solids = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.numUpDown_solids_sg = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.numUpDown_psd_d50_mm = new System.Windows.Forms.NumericUpDown();
            this.label32 = new System.Windows.Forms.Label();
            this.numUpDown_impeller_diamter_mm = new System.Windows.Forms.NumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textbox_dynamic_frictionloss_m = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.numUpDown_dynamic_calc_flow = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.textbox_dynamic_head_m = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.numUpDown_num_rubber_beds = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.numUpDown_num_tees = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.numUpDown_num_elbows = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.numUpDown_num_long_bends = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.numUpDown_num_short_bends = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.numUpDown_straight_pipe_length = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.numUpDown_outlet_pressure = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.numUpDown_static_head = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.numUpDown_pipe_diameter = new System.Windows.Forms.NumericUpDown();
            this.cmbBox_pipeMaterial = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.fpSpread1 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage5.Controls"));
            this.fpSpread1_Sheet1 = this.fpSpread1.GetSheet(0);
            this.but_apply2 = new System.Windows.Forms.Button();
            this.but_OK2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.tabMillMaxPump.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_active_pumps)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_frothFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_headRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_head)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_percent_solids_sub75)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_percent_solids)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_solids_sg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_psd_d50_mm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_impeller_diamter_mm)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_dynamic_calc_flow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_rubber_beds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_tees)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_elbows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_long_bends)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_short_bends)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_straight_pipe_length)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_outlet_pressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_static_head)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_pipe_diameter)).BeginInit();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMillMaxPump
            // 
            this.tabMillMaxPump.Controls.Add(this.tabPage1);
            this.tabMillMaxPump.Controls.Add(this.tabPage3);
            this.tabMillMaxPump.Controls.Add(this.tabPage4);
            this.tabMillMaxPump.Controls.Add(this.tabPage5);
            this.tabMillMaxPump.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.tabMillMaxPump.Location = new System.Drawing.Point(2, 7);
            this.tabMillMaxPump.Name = "tabMillMaxPump";
            this.tabMillMaxPump.SelectedIndex = 0;
            this.tabMillMaxPump.Size = new System.Drawing.Size(700, 507);
            this.tabMillMaxPump.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.but_select_pump);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(692, 481);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Duty point";
            // 
            // but_select_pump
            // 
            this.but_select_pump.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.but_select_pump.DialogResult = System.Windows.Forms.DialogResult.None;
            this.but_select_pump.Location = new System.Drawing.Point(372, 178);
            this.but_select_pump.Name = "but_select_pump";
            this.but_select_pump.Size = new System.Drawing.Size(150, 31);
            this.but_select_pump.TabIndex = 146;
            this.but_select_pump.Text = "Select a Suitable Pump";
            this.but_select_pump.UseVisualStyleBackColor = true;
            this.but_select_pump.Click += new System.EventHandler(this.but_select_pump_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textbox_discharge_velocity);
            this.groupBox5.Controls.Add(this.label42);
            this.groupBox5.Controls.Add(this.textbox_flow_per_pump);
            this.groupBox5.Controls.Add(this.label25);
            this.groupBox5.Controls.Add(this.textbox_suction_velocity);
            this.groupBox5.Controls.Add(this.label13);
            this.groupBox5.Controls.Add(this.textbox_pump_power);
            this.groupBox5.Controls.Add(this.label24);
            this.groupBox5.Controls.Add(this.textbox_pump_npshr);
            this.groupBox5.Controls.Add(this.label22);
            this.groupBox5.Controls.Add(this.textbox_pump_efficiency);
            this.groupBox5.Controls.Add(this.label20);
            this.groupBox5.Controls.Add(this.textbox_pump_speed);
            this.groupBox5.Controls.Add(this.label21);
            this.groupBox5.Location = new System.Drawing.Point(23, 240);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(300, 224);
            this.groupBox5.TabIndex = 152;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Expected (Derated) Pump Performance";
            // 
            // textbox_discharge_velocity
            // 
            this.textbox_discharge_velocity.Location = new System.Drawing.Point(176, 78);
            this.textbox_discharge_velocity.Name = "textbox_discharge_velocity";
            this.textbox_discharge_velocity.ReadOnly = true;
            this.textbox_discharge_velocity.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_discharge_velocity.Size = new System.Drawing.Size(90, 22);
            this.textbox_discharge_velocity.TabIndex = 134;
            this.textbox_discharge_velocity.Text = "2.7";
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(12, 81);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(126, 13);
            this.label42.TabIndex = 135;
            this.label42.Text = "Discharge velocity (m/s)";
            // 
            // textbox_flow_per_pump
            // 
            this.textbox_flow_per_pump.Location = new System.Drawing.Point(176, 22);
            this.textbox_flow_per_pump.Name = "textbox_flow_per_pump";
            this.textbox_flow_per_pump.ReadOnly = true;
            this.textbox_flow_per_pump.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_flow_per_pump.Size = new System.Drawing.Size(90, 22);
            this.textbox_flow_per_pump.TabIndex = 132;
            this.textbox_flow_per_pump.Text = "2.7";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(12, 25);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(120, 13);
            this.label25.TabIndex = 133;
            this.label25.Text = "Flow per pump (m3/h)";
            // 
            // textbox_suction_velocity
            // 
            this.textbox_suction_velocity.Location = new System.Drawing.Point(176, 50);
            this.textbox_suction_velocity.Name = "textbox_suction_velocity";
            this.textbox_suction_velocity.ReadOnly = true;
            this.textbox_suction_velocity.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_suction_velocity.Size = new System.Drawing.Size(90, 22);
            this.textbox_suction_velocity.TabIndex = 130;
            this.textbox_suction_velocity.Text = "2.7";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 53);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(114, 13);
            this.label13.TabIndex = 131;
            this.label13.Text = "Suction velocity (m/s)";
            // 
            // textbox_pump_power
            // 
            this.textbox_pump_power.Location = new System.Drawing.Point(176, 190);
            this.textbox_pump_power.Name = "textbox_pump_power";
            this.textbox_pump_power.ReadOnly = true;
            this.textbox_pump_power.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_pump_power.Size = new System.Drawing.Size(90, 22);
            this.textbox_pump_power.TabIndex = 128;
            this.textbox_pump_power.Text = "1.0";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(12, 193);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(65, 13);
            this.label24.TabIndex = 129;
            this.label24.Text = "Power (kW)";
            // 
            // textbox_pump_npshr
            // 
            this.textbox_pump_npshr.Location = new System.Drawing.Point(176, 162);
            this.textbox_pump_npshr.Name = "textbox_pump_npshr";
            this.textbox_pump_npshr.ReadOnly = true;
            this.textbox_pump_npshr.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_pump_npshr.Size = new System.Drawing.Size(90, 22);
            this.textbox_pump_npshr.TabIndex = 126;
            this.textbox_pump_npshr.Text = "1.0";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(12, 165);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(57, 13);
            this.label22.TabIndex = 127;
            this.label22.Text = "NPSHr (m)";
            // 
            // textbox_pump_efficiency
            // 
            this.textbox_pump_efficiency.Location = new System.Drawing.Point(176, 134);
            this.textbox_pump_efficiency.Name = "textbox_pump_efficiency";
            this.textbox_pump_efficiency.ReadOnly = true;
            this.textbox_pump_efficiency.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_pump_efficiency.Size = new System.Drawing.Size(90, 22);
            this.textbox_pump_efficiency.TabIndex = 124;
            this.textbox_pump_efficiency.Text = "1.0";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(12, 137);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(73, 13);
            this.label20.TabIndex = 125;
            this.label20.Text = "Efficiency (%)";
            // 
            // textbox_pump_speed
            // 
            this.textbox_pump_speed.Location = new System.Drawing.Point(176, 106);
            this.textbox_pump_speed.Name = "textbox_pump_speed";
            this.textbox_pump_speed.ReadOnly = true;
            this.textbox_pump_speed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_pump_speed.Size = new System.Drawing.Size(90, 22);
            this.textbox_pump_speed.TabIndex = 122;
            this.textbox_pump_speed.Text = "2.7";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(12, 109);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(71, 13);
            this.label21.TabIndex = 123;
            this.label21.Text = "Speed (RPM)";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textbox_performance_curve);
            this.groupBox3.Controls.Add(this.label45);
            this.groupBox3.Controls.Add(this.textbox_max_solids_size);
            this.groupBox3.Controls.Add(this.label44);
            this.groupBox3.Controls.Add(this.textbox_impeller_diameter);
            this.groupBox3.Controls.Add(this.label43);
            this.groupBox3.Controls.Add(this.numUpDown_num_active_pumps);
            this.groupBox3.Controls.Add(this.label40);
            this.groupBox3.Controls.Add(this.cmbBox_pumpModels);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.cmbBox_pumpTypes);
            this.groupBox3.Controls.Add(this.label53);
            this.groupBox3.Location = new System.Drawing.Point(23, 13);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(331, 196);
            this.groupBox3.TabIndex = 150;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Pump Selection";
            // 
            // textbox_performance_curve
            // 
            this.textbox_performance_curve.Location = new System.Drawing.Point(124, 161);
            this.textbox_performance_curve.Name = "textbox_performance_curve";
            this.textbox_performance_curve.ReadOnly = true;
            this.textbox_performance_curve.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_performance_curve.Size = new System.Drawing.Size(200, 22);
            this.textbox_performance_curve.TabIndex = 170;
            this.textbox_performance_curve.Text = "2.7";
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(17, 165);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(101, 13);
            this.label45.TabIndex = 171;
            this.label45.Text = "Performance curve";
            // 
            // textbox_max_solids_size
            // 
            this.textbox_max_solids_size.Location = new System.Drawing.Point(234, 133);
            this.textbox_max_solids_size.Name = "textbox_max_solids_size";
            this.textbox_max_solids_size.ReadOnly = true;
            this.textbox_max_solids_size.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_max_solids_size.Size = new System.Drawing.Size(90, 22);
            this.textbox_max_solids_size.TabIndex = 168;
            this.textbox_max_solids_size.Text = "2.7";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(17, 137);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(110, 13);
            this.label44.TabIndex = 169;
            this.label44.Text = "Max solids size (mm)";
            // 
            // textbox_impeller_diameter
            // 
            this.textbox_impeller_diameter.Location = new System.Drawing.Point(234, 105);
            this.textbox_impeller_diameter.Name = "textbox_impeller_diameter";
            this.textbox_impeller_diameter.ReadOnly = true;
            this.textbox_impeller_diameter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_impeller_diameter.Size = new System.Drawing.Size(90, 22);
            this.textbox_impeller_diameter.TabIndex = 166;
            this.textbox_impeller_diameter.Text = "2.7";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(17, 109);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(123, 13);
            this.label43.TabIndex = 167;
            this.label43.Text = "Impeller diameter (mm)";
            // 
            // numUpDown_num_active_pumps
            // 
            this.numUpDown_num_active_pumps.AllowDrop = true;
            this.numUpDown_num_active_pumps.Location = new System.Drawing.Point(234, 77);
            this.numUpDown_num_active_pumps.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numUpDown_num_active_pumps.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numUpDown_num_active_pumps.Name = "numUpDown_num_active_pumps";
            this.numUpDown_num_active_pumps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_num_active_pumps.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_num_active_pumps.TabIndex = 164;
            this.numUpDown_num_active_pumps.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numUpDown_num_active_pumps.ValueChanged += new System.EventHandler(this.numUpDown_num_active_pumps_ValueChanged);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(17, 81);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(109, 13);
            this.label40.TabIndex = 165;
            this.label40.Text = "No. of Active Pumps";
            // 
            // cmbBox_pumpModels
            // 
            this.cmbBox_pumpModels.AllowDrop = true;
            this.cmbBox_pumpModels.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_pumpModels.FormattingEnabled = true;
            this.cmbBox_pumpModels.Items.AddRange(new object[] {
            "To do"});
            this.cmbBox_pumpModels.Location = new System.Drawing.Point(124, 50);
            this.cmbBox_pumpModels.Name = "cmbBox_pumpModels";
            this.cmbBox_pumpModels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbBox_pumpModels.Size = new System.Drawing.Size(200, 21);
            this.cmbBox_pumpModels.TabIndex = 150;
            this.cmbBox_pumpModels.SelectedIndexChanged += new System.EventHandler(this.cmbBox_pumpModels_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(17, 53);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 13);
            this.label8.TabIndex = 151;
            this.label8.Text = "Pump Model";
            // 
            // cmbBox_pumpTypes
            // 
            this.cmbBox_pumpTypes.AllowDrop = true;
            this.cmbBox_pumpTypes.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_pumpTypes.FormattingEnabled = true;
            this.cmbBox_pumpTypes.Items.AddRange(new object[] {
            "All",
            "millMAX",
            "gravelMAX",
            "slurryMAX-XD",
            "High Head millMAX",
            "vMAX",
            "UMD",
            "millMAX-e",
            "High Pressure UMD",
            "vMAX-R",
            "slurryMAX-M",
            "hMAX",
            "slurryMAX-R",
            "High Pressure UMD (Oil Sands Only)",
            "Extra High Head millMAX",
            "High Head millMAX (WATER ONLY)",
            "UMD (Wide Flow Casing)"});
            this.cmbBox_pumpTypes.Location = new System.Drawing.Point(124, 23);
            this.cmbBox_pumpTypes.Name = "cmbBox_pumpTypes";
            this.cmbBox_pumpTypes.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbBox_pumpTypes.Size = new System.Drawing.Size(200, 21);
            this.cmbBox_pumpTypes.TabIndex = 148;
            this.cmbBox_pumpTypes.Text = "All";
            this.cmbBox_pumpTypes.SelectedIndexChanged += new System.EventHandler(this.cmbBox_pumpTypes_SelectedIndexChanged);
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label53.Location = new System.Drawing.Point(17, 26);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(62, 13);
            this.label53.TabIndex = 149;
            this.label53.Text = "Pump Type";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textbox_feed_psd_d50);
            this.groupBox2.Controls.Add(this.label41);
            this.groupBox2.Controls.Add(this.textbox_feed_solids_sub75);
            this.groupBox2.Controls.Add(this.label39);
            this.groupBox2.Controls.Add(this.textbox_feed_volConc);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.textbox_feed_slurrySG);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.textbox_feed_percent_solids);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.textbox_feed_liquidSG);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.textbox_feed_solidsSG);
            this.groupBox2.Controls.Add(this.label63);
            this.groupBox2.Location = new System.Drawing.Point(372, 240);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 226);
            this.groupBox2.TabIndex = 147;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Feed Slurry Properties";
            // 
            // textbox_feed_psd_d50
            // 
            this.textbox_feed_psd_d50.Location = new System.Drawing.Point(176, 163);
            this.textbox_feed_psd_d50.Name = "textbox_feed_psd_d50";
            this.textbox_feed_psd_d50.ReadOnly = true;
            this.textbox_feed_psd_d50.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_feed_psd_d50.Size = new System.Drawing.Size(90, 22);
            this.textbox_feed_psd_d50.TabIndex = 130;
            this.textbox_feed_psd_d50.Text = "27.0";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(12, 166);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(77, 13);
            this.label41.TabIndex = 131;
            this.label41.Text = "PSD D50 (mm)";
            // 
            // textbox_feed_solids_sub75
            // 
            this.textbox_feed_solids_sub75.Location = new System.Drawing.Point(176, 191);
            this.textbox_feed_solids_sub75.Name = "textbox_feed_solids_sub75";
            this.textbox_feed_solids_sub75.ReadOnly = true;
            this.textbox_feed_solids_sub75.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_feed_solids_sub75.Size = new System.Drawing.Size(90, 22);
            this.textbox_feed_solids_sub75.TabIndex = 128;
            this.textbox_feed_solids_sub75.Text = "27.0";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(12, 194);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(143, 13);
            this.label39.TabIndex = 129;
            this.label39.Text = "Percent Solids < 75 micron";
            // 
            // textbox_feed_volConc
            // 
            this.textbox_feed_volConc.Location = new System.Drawing.Point(176, 135);
            this.textbox_feed_volConc.Name = "textbox_feed_volConc";
            this.textbox_feed_volConc.ReadOnly = true;
            this.textbox_feed_volConc.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_feed_volConc.Size = new System.Drawing.Size(90, 22);
            this.textbox_feed_volConc.TabIndex = 126;
            this.textbox_feed_volConc.Text = "27.0";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 138);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(138, 13);
            this.label6.TabIndex = 127;
            this.label6.Text = "Volumetric Concentration";
            // 
            // textbox_feed_slurrySG
            // 
            this.textbox_feed_slurrySG.Location = new System.Drawing.Point(176, 107);
            this.textbox_feed_slurrySG.Name = "textbox_feed_slurrySG";
            this.textbox_feed_slurrySG.ReadOnly = true;
            this.textbox_feed_slurrySG.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_feed_slurrySG.Size = new System.Drawing.Size(90, 22);
            this.textbox_feed_slurrySG.TabIndex = 124;
            this.textbox_feed_slurrySG.Text = "1.459";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 110);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 13);
            this.label5.TabIndex = 125;
            this.label5.Text = "Slurry SG";
            // 
            // textbox_feed_percent_solids
            // 
            this.textbox_feed_percent_solids.Location = new System.Drawing.Point(176, 79);
            this.textbox_feed_percent_solids.Name = "textbox_feed_percent_solids";
            this.textbox_feed_percent_solids.ReadOnly = true;
            this.textbox_feed_percent_solids.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_feed_percent_solids.Size = new System.Drawing.Size(90, 22);
            this.textbox_feed_percent_solids.TabIndex = 122;
            this.textbox_feed_percent_solids.Text = "50.0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 82);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(110, 13);
            this.label4.TabIndex = 123;
            this.label4.Text = "Percent Solids (w/w)";
            // 
            // textbox_feed_liquidSG
            // 
            this.textbox_feed_liquidSG.Location = new System.Drawing.Point(176, 51);
            this.textbox_feed_liquidSG.Name = "textbox_feed_liquidSG";
            this.textbox_feed_liquidSG.ReadOnly = true;
            this.textbox_feed_liquidSG.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_feed_liquidSG.Size = new System.Drawing.Size(90, 22);
            this.textbox_feed_liquidSG.TabIndex = 120;
            this.textbox_feed_liquidSG.Text = "1.0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 121;
            this.label3.Text = "Liquid SG";
            // 
            // textbox_feed_solidsSG
            // 
            this.textbox_feed_solidsSG.Location = new System.Drawing.Point(176, 23);
            this.textbox_feed_solidsSG.Name = "textbox_feed_solidsSG";
            this.textbox_feed_solidsSG.ReadOnly = true;
            this.textbox_feed_solidsSG.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_feed_solidsSG.Size = new System.Drawing.Size(90, 22);
            this.textbox_feed_solidsSG.TabIndex = 118;
            this.textbox_feed_solidsSG.Text = "2.7";
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(12, 26);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(55, 13);
            this.label63.TabIndex = 119;
            this.label63.Text = "Solids SG";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numUpDown_frothFactor);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.numUpDown_headRatio);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textbox_volflow_m3ph);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numUpDown_head);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Location = new System.Drawing.Point(372, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 144);
            this.groupBox1.TabIndex = 146;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Flow and Head";
            // 
            // numUpDown_frothFactor
            // 
            this.numUpDown_frothFactor.AllowDrop = true;
            this.numUpDown_frothFactor.DecimalPlaces = 2;
            this.numUpDown_frothFactor.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_frothFactor.Location = new System.Drawing.Point(176, 107);
            this.numUpDown_frothFactor.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numUpDown_frothFactor.Minimum = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_frothFactor.Name = "numUpDown_frothFactor";
            this.numUpDown_frothFactor.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_frothFactor.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_frothFactor.TabIndex = 128;
            this.numUpDown_frothFactor.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_frothFactor.ValueChanged += new System.EventHandler(this.numUpDown_frothFactor_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 109);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 129;
            this.label7.Text = "Froth Factor (-)";
            // 
            // numUpDown_headRatio
            // 
            this.numUpDown_headRatio.AllowDrop = true;
            this.numUpDown_headRatio.DecimalPlaces = 2;
            this.numUpDown_headRatio.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_headRatio.Location = new System.Drawing.Point(176, 79);
            this.numUpDown_headRatio.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numUpDown_headRatio.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_headRatio.Name = "numUpDown_headRatio";
            this.numUpDown_headRatio.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_headRatio.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_headRatio.TabIndex = 122;
            this.numUpDown_headRatio.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_headRatio.ValueChanged += new System.EventHandler(this.numUpDown_headRatio_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 123;
            this.label2.Text = "Head Ratio (-)";
            // 
            // textbox_volflow_m3ph
            // 
            this.textbox_volflow_m3ph.Location = new System.Drawing.Point(176, 23);
            this.textbox_volflow_m3ph.Name = "textbox_volflow_m3ph";
            this.textbox_volflow_m3ph.ReadOnly = true;
            this.textbox_volflow_m3ph.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_volflow_m3ph.Size = new System.Drawing.Size(90, 22);
            this.textbox_volflow_m3ph.TabIndex = 120;
            this.textbox_volflow_m3ph.Text = "600";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 121;
            this.label1.Text = "Flow Rate (m3/h)";
            // 
            // numUpDown_head
            // 
            this.numUpDown_head.AllowDrop = true;
            this.numUpDown_head.DecimalPlaces = 2;
            this.numUpDown_head.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_head.Location = new System.Drawing.Point(176, 51);
            this.numUpDown_head.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_head.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_head.Name = "numUpDown_head";
            this.numUpDown_head.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_head.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_head.TabIndex = 49;
            this.numUpDown_head.Value = new decimal(new int[] { 350, 0, 0, 65536 });
            this.numUpDown_head.ValueChanged += new System.EventHandler(this.numUpDown_head_ValueChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(12, 53);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(52, 13);
            this.label23.TabIndex = 50;
            this.label23.Text = "Head (m)";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.fpChart2);
            this.tabPage3.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(692, 481);
            this.tabPage3.TabIndex = 1;
            this.tabPage3.Text = "Pump Curve";
            // 
            // fpChart2
            // 
            this.fpChart2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpChart2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart2.Location = new System.Drawing.Point(16, 17);
            wall1.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            wall1.Visible = true;
            xyPlotArea1.BackWall = wall1;
            wall2.Visible = true;
            xyPlotArea1.BottomWall = wall2;
            xyPlotArea1.Elevation = 15F;
            xyPlotArea1.GlobalAmbientLight = System.Drawing.Color.FromArgb(50, 50, 50);
            directionalLight1.AmbientColor = System.Drawing.Color.FromArgb(128, 128, 128);
            directionalLight1.DiffuseColor = System.Drawing.Color.FromArgb(128, 128, 128);
            directionalLight1.DirectionX = 10F;
            directionalLight1.DirectionY = 20F;
            directionalLight1.DirectionZ = 30F;
            directionalLight1.SpecularColor = System.Drawing.Color.FromArgb(0, 0, 0);
            xyPlotArea1.Lights.Clear();
            xyPlotArea1.Lights.AddRange(new FarPoint.Win.Chart.Light[] {
            directionalLight1});
            xyPlotArea1.Location = new System.Drawing.PointF(0.09956755F, 0.08536892F);
            xyPlotArea1.Projection = new FarPoint.Win.Chart.OrthogonalProjection();
            xyPlotArea1.Rotation = -21F;
            wall3.Visible = true;
            xyPlotArea1.SideWall = wall3;
            xyPlotArea1.Size = new System.Drawing.SizeF(0.864561F, 0.8153819F);
            valueAxis1.AutoMaximum = false;
            valueAxis1.AutoMinimum = false;
            valueAxis1.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis1.MajorUnit = 10D;
            valueAxis1.Maximum = 200D;
            valueAxis1.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis1.Title = "FLOW (M3/H)";
            xyPlotArea1.XAxes.Clear();
            xyPlotArea1.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis1});
            valueAxis2.AutoMaximum = false;
            valueAxis2.AutoMinimum = false;
            valueAxis2.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis2.Maximum = 100D;
            valueAxis2.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis2.Title = "HEAD (METERS)";
            valueAxis2.TitleOffset = 17.5F;
            valueAxis2.TitleTextDirection = FarPoint.Win.Chart.TextDirection.Rotate270Degree;
            xyPlotArea1.YAxes.Clear();
            xyPlotArea1.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis2});
            xyPlotArea1.ZAxis = indexAxis1;
            this.fpChart2.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] {
            xyPlotArea1});
            this.fpChart2.Name = "fpChart2";
            this.fpChart2.Size = new System.Drawing.Size(656, 447);
            this.fpChart2.TabIndex = 120;
            this.fpChart2.Text = "fpChart_pump_curve";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.groupBox6);
            this.tabPage4.Controls.Add(this.groupBox4);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(692, 481);
            this.tabPage4.TabIndex = 2;
            this.tabPage4.Text = "Calculators";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.textbox_head_ratio_fines);
            this.groupBox6.Controls.Add(this.label37);
            this.groupBox6.Controls.Add(this.textbox_head_ratio_conc);
            this.groupBox6.Controls.Add(this.label36);
            this.groupBox6.Controls.Add(this.textbox_head_ratio_sg);
            this.groupBox6.Controls.Add(this.label28);
            this.groupBox6.Controls.Add(this.textbox_uncorrected_head_ratio);
            this.groupBox6.Controls.Add(this.label27);
            this.groupBox6.Controls.Add(this.textbox_head_ratio);
            this.groupBox6.Controls.Add(this.label35);
            this.groupBox6.Controls.Add(this.numUpDown_percent_solids_sub75);
            this.groupBox6.Controls.Add(this.label29);
            this.groupBox6.Controls.Add(this.numUpDown_percent_solids);
            this.groupBox6.Controls.Add(this.label30);
            this.groupBox6.Controls.Add(this.numUpDown_solids_sg);
            this.groupBox6.Controls.Add(this.label31);
            this.groupBox6.Controls.Add(this.numUpDown_psd_d50_mm);
            this.groupBox6.Controls.Add(this.label32);
            this.groupBox6.Controls.Add(this.numUpDown_impeller_diamter_mm);
            this.groupBox6.Controls.Add(this.label33);
            this.groupBox6.Location = new System.Drawing.Point(371, 19);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(300, 355);
            this.groupBox6.TabIndex = 155;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Head Ratio Calculator";
            // 
            // textbox_head_ratio_fines
            // 
            this.textbox_head_ratio_fines.Location = new System.Drawing.Point(190, 273);
            this.textbox_head_ratio_fines.Name = "textbox_head_ratio_fines";
            this.textbox_head_ratio_fines.ReadOnly = true;
            this.textbox_head_ratio_fines.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_head_ratio_fines.Size = new System.Drawing.Size(90, 22);
            this.textbox_head_ratio_fines.TabIndex = 182;
            this.textbox_head_ratio_fines.Text = "2.7";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(17, 276);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(122, 13);
            this.label37.TabIndex = 183;
            this.label37.Text = "Fines correction factor";
            // 
            // textbox_head_ratio_conc
            // 
            this.textbox_head_ratio_conc.Location = new System.Drawing.Point(190, 245);
            this.textbox_head_ratio_conc.Name = "textbox_head_ratio_conc";
            this.textbox_head_ratio_conc.ReadOnly = true;
            this.textbox_head_ratio_conc.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_head_ratio_conc.Size = new System.Drawing.Size(90, 22);
            this.textbox_head_ratio_conc.TabIndex = 180;
            this.textbox_head_ratio_conc.Text = "2.7";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(17, 248);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(138, 13);
            this.label36.TabIndex = 181;
            this.label36.Text = "Solids % correction factor";
            // 
            // textbox_head_ratio_sg
            // 
            this.textbox_head_ratio_sg.Location = new System.Drawing.Point(190, 217);
            this.textbox_head_ratio_sg.Name = "textbox_head_ratio_sg";
            this.textbox_head_ratio_sg.ReadOnly = true;
            this.textbox_head_ratio_sg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_head_ratio_sg.Size = new System.Drawing.Size(90, 22);
            this.textbox_head_ratio_sg.TabIndex = 178;
            this.textbox_head_ratio_sg.Text = "2.7";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(17, 220);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(143, 13);
            this.label28.TabIndex = 179;
            this.label28.Text = "Solids SG correction factor";
            // 
            // textbox_uncorrected_head_ratio
            // 
            this.textbox_uncorrected_head_ratio.Location = new System.Drawing.Point(190, 189);
            this.textbox_uncorrected_head_ratio.Name = "textbox_uncorrected_head_ratio";
            this.textbox_uncorrected_head_ratio.ReadOnly = true;
            this.textbox_uncorrected_head_ratio.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_uncorrected_head_ratio.Size = new System.Drawing.Size(90, 22);
            this.textbox_uncorrected_head_ratio.TabIndex = 176;
            this.textbox_uncorrected_head_ratio.Text = "2.7";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(17, 192);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(158, 13);
            this.label27.TabIndex = 177;
            this.label27.Text = "Head ratio before corrections";
            // 
            // textbox_head_ratio
            // 
            this.textbox_head_ratio.Location = new System.Drawing.Point(190, 301);
            this.textbox_head_ratio.Name = "textbox_head_ratio";
            this.textbox_head_ratio.ReadOnly = true;
            this.textbox_head_ratio.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_head_ratio.Size = new System.Drawing.Size(90, 22);
            this.textbox_head_ratio.TabIndex = 174;
            this.textbox_head_ratio.Text = "2.7";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(17, 304);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(130, 13);
            this.label35.TabIndex = 175;
            this.label35.Text = "Estimated Head Ratio (-)";
            // 
            // numUpDown_percent_solids_sub75
            // 
            this.numUpDown_percent_solids_sub75.AllowDrop = true;
            this.numUpDown_percent_solids_sub75.DecimalPlaces = 3;
            this.numUpDown_percent_solids_sub75.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numUpDown_percent_solids_sub75.Location = new System.Drawing.Point(190, 143);
            this.numUpDown_percent_solids_sub75.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_percent_solids_sub75.Name = "numUpDown_percent_solids_sub75";
            this.numUpDown_percent_solids_sub75.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_percent_solids_sub75.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_percent_solids_sub75.TabIndex = 162;
            this.numUpDown_percent_solids_sub75.ValueChanged += new System.EventHandler(this.numUpDown_percent_solids_sub75_ValueChanged);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(17, 145);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(139, 13);
            this.label29.TabIndex = 163;
            this.label29.Text = "% Solids <75micron (w/w)";
            // 
            // numUpDown_percent_solids
            // 
            this.numUpDown_percent_solids.AllowDrop = true;
            this.numUpDown_percent_solids.DecimalPlaces = 3;
            this.numUpDown_percent_solids.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numUpDown_percent_solids.Location = new System.Drawing.Point(190, 115);
            this.numUpDown_percent_solids.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_percent_solids.Name = "numUpDown_percent_solids";
            this.numUpDown_percent_solids.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_percent_solids.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_percent_solids.TabIndex = 160;
            this.numUpDown_percent_solids.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_percent_solids.ValueChanged += new System.EventHandler(this.numUpDown_percent_solids_ValueChanged);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(17, 117);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(81, 13);
            this.label30.TabIndex = 161;
            this.label30.Text = "% Solids (w/w)";
            // 
            // numUpDown_solids_sg
            // 
            this.numUpDown_solids_sg.AllowDrop = true;
            this.numUpDown_solids_sg.DecimalPlaces = 3;
            this.numUpDown_solids_sg.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numUpDown_solids_sg.Location = new System.Drawing.Point(190, 87);
            this.numUpDown_solids_sg.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_solids_sg.Name = "numUpDown_solids_sg";
            this.numUpDown_solids_sg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_solids_sg.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_solids_sg.TabIndex = 156;
            this.numUpDown_solids_sg.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_solids_sg.ValueChanged += new System.EventHandler(this.numUpDown_solids_sg_ValueChanged);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(17, 89);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(55, 13);
            this.label31.TabIndex = 157;
            this.label31.Text = "Solids SG";
            // 
            // numUpDown_psd_d50_mm
            // 
            this.numUpDown_psd_d50_mm.AllowDrop = true;
            this.numUpDown_psd_d50_mm.DecimalPlaces = 3;
            this.numUpDown_psd_d50_mm.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numUpDown_psd_d50_mm.Location = new System.Drawing.Point(190, 57);
            this.numUpDown_psd_d50_mm.Minimum = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numUpDown_psd_d50_mm.Name = "numUpDown_psd_d50_mm";
            this.numUpDown_psd_d50_mm.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_psd_d50_mm.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_psd_d50_mm.TabIndex = 154;
            this.numUpDown_psd_d50_mm.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_psd_d50_mm.ValueChanged += new System.EventHandler(this.numUpDown_psd_d50_mm_ValueChanged);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(17, 59);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(77, 13);
            this.label32.TabIndex = 155;
            this.label32.Text = "PSD D50 (mm)";
            // 
            // numUpDown_impeller_diamter_mm
            // 
            this.numUpDown_impeller_diamter_mm.AllowDrop = true;
            this.numUpDown_impeller_diamter_mm.DecimalPlaces = 3;
            this.numUpDown_impeller_diamter_mm.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numUpDown_impeller_diamter_mm.Location = new System.Drawing.Point(190, 29);
            this.numUpDown_impeller_diamter_mm.Maximum = new decimal(new int[] { 2520, 0, 0, 0 });
            this.numUpDown_impeller_diamter_mm.Minimum = new decimal(new int[] { 200, 0, 0, 0 });
            this.numUpDown_impeller_diamter_mm.Name = "numUpDown_impeller_diamter_mm";
            this.numUpDown_impeller_diamter_mm.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_impeller_diamter_mm.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_impeller_diamter_mm.TabIndex = 130;
            this.numUpDown_impeller_diamter_mm.Value = new decimal(new int[] { 200, 0, 0, 0 });
            this.numUpDown_impeller_diamter_mm.ValueChanged += new System.EventHandler(this.numUpDown_impeller_diamter_mm_ValueChanged);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(17, 31);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(123, 13);
            this.label33.TabIndex = 131;
            this.label33.Text = "Impeller diameter (mm)";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textbox_dynamic_frictionloss_m);
            this.groupBox4.Controls.Add(this.label38);
            this.groupBox4.Controls.Add(this.numUpDown_dynamic_calc_flow);
            this.groupBox4.Controls.Add(this.label26);
            this.groupBox4.Controls.Add(this.textbox_dynamic_head_m);
            this.groupBox4.Controls.Add(this.label34);
            this.groupBox4.Controls.Add(this.numUpDown_num_rubber_beds);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.numUpDown_num_tees);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.numUpDown_num_elbows);
            this.groupBox4.Controls.Add(this.label17);
            this.groupBox4.Controls.Add(this.numUpDown_num_long_bends);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.numUpDown_num_short_bends);
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.numUpDown_straight_pipe_length);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.numUpDown_outlet_pressure);
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Controls.Add(this.numUpDown_static_head);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.numUpDown_pipe_diameter);
            this.groupBox4.Controls.Add(this.cmbBox_pipeMaterial);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Enabled = false;
            this.groupBox4.Location = new System.Drawing.Point(23, 19);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(300, 426);
            this.groupBox4.TabIndex = 153;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Total Dynamic Head Calculator";
            // 
            // textbox_dynamic_frictionloss_m
            // 
            this.textbox_dynamic_frictionloss_m.Location = new System.Drawing.Point(190, 356);
            this.textbox_dynamic_frictionloss_m.Name = "textbox_dynamic_frictionloss_m";
            this.textbox_dynamic_frictionloss_m.ReadOnly = true;
            this.textbox_dynamic_frictionloss_m.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_dynamic_frictionloss_m.Size = new System.Drawing.Size(90, 22);
            this.textbox_dynamic_frictionloss_m.TabIndex = 176;
            this.textbox_dynamic_frictionloss_m.Text = "2.7";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(17, 359);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(131, 13);
            this.label38.TabIndex = 177;
            this.label38.Text = "Dynamic friction loss (m)";
            // 
            // numUpDown_dynamic_calc_flow
            // 
            this.numUpDown_dynamic_calc_flow.AllowDrop = true;
            this.numUpDown_dynamic_calc_flow.DecimalPlaces = 3;
            this.numUpDown_dynamic_calc_flow.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_dynamic_calc_flow.Location = new System.Drawing.Point(190, 145);
            this.numUpDown_dynamic_calc_flow.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_dynamic_calc_flow.Name = "numUpDown_dynamic_calc_flow";
            this.numUpDown_dynamic_calc_flow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_dynamic_calc_flow.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_dynamic_calc_flow.TabIndex = 174;
            this.numUpDown_dynamic_calc_flow.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_dynamic_calc_flow.ValueChanged += new System.EventHandler(this.numUpDown_dynamic_calc_flow_ValueChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(17, 147);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(93, 13);
            this.label26.TabIndex = 175;
            this.label26.Text = "Flow Rate (m3/h)";
            // 
            // textbox_dynamic_head_m
            // 
            this.textbox_dynamic_head_m.Location = new System.Drawing.Point(190, 387);
            this.textbox_dynamic_head_m.Name = "textbox_dynamic_head_m";
            this.textbox_dynamic_head_m.ReadOnly = true;
            this.textbox_dynamic_head_m.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textbox_dynamic_head_m.Size = new System.Drawing.Size(90, 22);
            this.textbox_dynamic_head_m.TabIndex = 172;
            this.textbox_dynamic_head_m.Text = "2.7";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(17, 390);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(97, 13);
            this.label34.TabIndex = 173;
            this.label34.Text = "Dynamic head (m)";
            // 
            // numUpDown_num_rubber_beds
            // 
            this.numUpDown_num_rubber_beds.AllowDrop = true;
            this.numUpDown_num_rubber_beds.Location = new System.Drawing.Point(190, 313);
            this.numUpDown_num_rubber_beds.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_num_rubber_beds.Name = "numUpDown_num_rubber_beds";
            this.numUpDown_num_rubber_beds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_num_rubber_beds.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_num_rubber_beds.TabIndex = 170;
            this.numUpDown_num_rubber_beds.ValueChanged += new System.EventHandler(this.numUpDown_num_rubber_beds_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(17, 315);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(143, 13);
            this.label19.TabIndex = 171;
            this.label19.Text = "No. of Rubber Hose Bends";
            // 
            // numUpDown_num_tees
            // 
            this.numUpDown_num_tees.AllowDrop = true;
            this.numUpDown_num_tees.Location = new System.Drawing.Point(190, 285);
            this.numUpDown_num_tees.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_num_tees.Name = "numUpDown_num_tees";
            this.numUpDown_num_tees.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_num_tees.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_num_tees.TabIndex = 168;
            this.numUpDown_num_tees.ValueChanged += new System.EventHandler(this.numUpDown_num_tees_ValueChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(17, 287);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(59, 13);
            this.label18.TabIndex = 169;
            this.label18.Text = "No. of Tee";
            // 
            // numUpDown_num_elbows
            // 
            this.numUpDown_num_elbows.AllowDrop = true;
            this.numUpDown_num_elbows.Location = new System.Drawing.Point(190, 257);
            this.numUpDown_num_elbows.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_num_elbows.Name = "numUpDown_num_elbows";
            this.numUpDown_num_elbows.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_num_elbows.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_num_elbows.TabIndex = 166;
            this.numUpDown_num_elbows.ValueChanged += new System.EventHandler(this.numUpDown_num_elbows_ValueChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(17, 259);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(79, 13);
            this.label17.TabIndex = 167;
            this.label17.Text = "No. of Elbows";
            // 
            // numUpDown_num_long_bends
            // 
            this.numUpDown_num_long_bends.AllowDrop = true;
            this.numUpDown_num_long_bends.Location = new System.Drawing.Point(190, 229);
            this.numUpDown_num_long_bends.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_num_long_bends.Name = "numUpDown_num_long_bends";
            this.numUpDown_num_long_bends.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_num_long_bends.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_num_long_bends.TabIndex = 164;
            this.numUpDown_num_long_bends.ValueChanged += new System.EventHandler(this.numUpDown_num_long_bends_ValueChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(17, 231);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(140, 13);
            this.label16.TabIndex = 165;
            this.label16.Text = "No. of Long Radius Bends";
            // 
            // numUpDown_num_short_bends
            // 
            this.numUpDown_num_short_bends.AllowDrop = true;
            this.numUpDown_num_short_bends.Location = new System.Drawing.Point(190, 201);
            this.numUpDown_num_short_bends.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_num_short_bends.Name = "numUpDown_num_short_bends";
            this.numUpDown_num_short_bends.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_num_short_bends.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_num_short_bends.TabIndex = 162;
            this.numUpDown_num_short_bends.ValueChanged += new System.EventHandler(this.numUpDown_num_short_bends_ValueChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(17, 203);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(142, 13);
            this.label15.TabIndex = 163;
            this.label15.Text = "No. of Short Radius Bends";
            // 
            // numUpDown_straight_pipe_length
            // 
            this.numUpDown_straight_pipe_length.AllowDrop = true;
            this.numUpDown_straight_pipe_length.DecimalPlaces = 3;
            this.numUpDown_straight_pipe_length.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_straight_pipe_length.Location = new System.Drawing.Point(190, 173);
            this.numUpDown_straight_pipe_length.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_straight_pipe_length.Name = "numUpDown_straight_pipe_length";
            this.numUpDown_straight_pipe_length.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_straight_pipe_length.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_straight_pipe_length.TabIndex = 160;
            this.numUpDown_straight_pipe_length.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_straight_pipe_length.ValueChanged += new System.EventHandler(this.numUpDown_straight_pipe_length_ValueChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(17, 175);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(130, 13);
            this.label14.TabIndex = 161;
            this.label14.Text = "Straight Pipe Length (m)";
            // 
            // numUpDown_outlet_pressure
            // 
            this.numUpDown_outlet_pressure.AllowDrop = true;
            this.numUpDown_outlet_pressure.DecimalPlaces = 3;
            this.numUpDown_outlet_pressure.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_outlet_pressure.Location = new System.Drawing.Point(190, 117);
            this.numUpDown_outlet_pressure.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_outlet_pressure.Name = "numUpDown_outlet_pressure";
            this.numUpDown_outlet_pressure.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_outlet_pressure.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_outlet_pressure.TabIndex = 156;
            this.numUpDown_outlet_pressure.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_outlet_pressure.ValueChanged += new System.EventHandler(this.numUpDown_outlet_pressure_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(17, 119);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(140, 13);
            this.label12.TabIndex = 157;
            this.label12.Text = "Abs Output Pressure (kPa)";
            // 
            // numUpDown_static_head
            // 
            this.numUpDown_static_head.AllowDrop = true;
            this.numUpDown_static_head.DecimalPlaces = 3;
            this.numUpDown_static_head.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_static_head.Location = new System.Drawing.Point(190, 87);
            this.numUpDown_static_head.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_static_head.Name = "numUpDown_static_head";
            this.numUpDown_static_head.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_static_head.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_static_head.TabIndex = 154;
            this.numUpDown_static_head.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_static_head.ValueChanged += new System.EventHandler(this.numUpDown_static_head_ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(17, 89);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(88, 13);
            this.label11.TabIndex = 155;
            this.label11.Text = "Static Head* (m)";
            // 
            // numUpDown_pipe_diameter
            // 
            this.numUpDown_pipe_diameter.AllowDrop = true;
            this.numUpDown_pipe_diameter.DecimalPlaces = 3;
            this.numUpDown_pipe_diameter.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_pipe_diameter.Location = new System.Drawing.Point(190, 59);
            this.numUpDown_pipe_diameter.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_pipe_diameter.Name = "numUpDown_pipe_diameter";
            this.numUpDown_pipe_diameter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_pipe_diameter.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_pipe_diameter.TabIndex = 130;
            this.numUpDown_pipe_diameter.Value = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numUpDown_pipe_diameter.ValueChanged += new System.EventHandler(this.numUpDown_pipe_diameter_ValueChanged);
            // 
            // cmbBox_pipeMaterial
            // 
            this.cmbBox_pipeMaterial.AllowDrop = true;
            this.cmbBox_pipeMaterial.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_pipeMaterial.FormattingEnabled = true;
            this.cmbBox_pipeMaterial.Items.AddRange(new object[] {
            "Ceramic",
            "HDPE",
            "PVC",
            "Rubber Lined",
            "Steel"});
            this.cmbBox_pipeMaterial.Location = new System.Drawing.Point(125, 27);
            this.cmbBox_pipeMaterial.Name = "cmbBox_pipeMaterial";
            this.cmbBox_pipeMaterial.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbBox_pipeMaterial.Size = new System.Drawing.Size(155, 21);
            this.cmbBox_pipeMaterial.TabIndex = 152;
            this.cmbBox_pipeMaterial.SelectedIndexChanged += new System.EventHandler(this.cmbBox_pipeMaterial_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(17, 61);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(140, 13);
            this.label10.TabIndex = 131;
            this.label10.Text = "Inner Pipe Diameter* (mm)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(17, 30);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 13);
            this.label9.TabIndex = 153;
            this.label9.Text = "Pipe Material*";
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.fpSpread1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(692, 481);
            this.tabPage5.TabIndex = 3;
            this.tabPage5.Text = "Pump Info";
            // 
            // fpSpread1
            // 
            this.fpSpread1.AccessibleDescription = "fpSpread1, Sheet1, Row 0, Column 0";
            this.fpSpread1.Font = new System.Drawing.Font("Calibri", 11F);
            this.fpSpread1.Location = new System.Drawing.Point(6, 3);
            this.fpSpread1.Name = "fpSpread1";
            this.fpSpread1.Size = new System.Drawing.Size(680, 475);
            this.fpSpread1.TabIndex = 0;
            // 
            // but_apply2
            // 
            this.but_apply2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.but_apply2.Location = new System.Drawing.Point(617, 520);
            this.but_apply2.Name = "but_apply2";
            this.but_apply2.Size = new System.Drawing.Size(75, 23);
            this.but_apply2.TabIndex = 145;
            this.but_apply2.Text = "Apply";
            this.but_apply2.UseVisualStyleBackColor = true;
            this.but_apply2.Click += new System.EventHandler(this.but_apply2_Click);
            // 
            // but_OK2
            // 
            this.but_OK2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.but_OK2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.but_OK2.Location = new System.Drawing.Point(459, 520);
            this.but_OK2.Name = "but_OK2";
            this.but_OK2.Size = new System.Drawing.Size(72, 23);
            this.but_OK2.TabIndex = 144;
            this.but_OK2.Text = "OK";
            this.but_OK2.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button3.Location = new System.Drawing.Point(537, 520);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(74, 23);
            this.button3.TabIndex = 143;
            this.button3.Text = "Cancel";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // JALTELINMillMaxPumpParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 552);
            this.Controls.Add(this.tabMillMaxPump);
            this.Controls.Add(this.but_OK2);
            this.Controls.Add(this.but_apply2);
            this.Controls.Add(this.button3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "JALTELINMillMaxPumpParameters";
            this.Text = "JALTELIN MillMax™ Pump";
            this.Load += new System.EventHandler(this.JALTELINMillMaxPumpParameters_Load);
            this.tabMillMaxPump.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_active_pumps)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_frothFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_headRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_head)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_percent_solids_sub75)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_percent_solids)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_solids_sg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_psd_d50_mm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_impeller_diamter_mm)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_dynamic_calc_flow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_rubber_beds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_tees)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_elbows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_long_bends)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_short_bends)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_straight_pipe_length)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_outlet_pressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_static_head)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_pipe_diameter)).EndInit();
            this.tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabMillMaxPump;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button but_apply2;
        private System.Windows.Forms.Button but_OK2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.TextBox textbox_feed_solidsSG;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.NumericUpDown numUpDown_frothFactor;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.TextBox textbox_feed_volConc;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox textbox_feed_slurrySG;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox textbox_feed_percent_solids;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox textbox_feed_liquidSG;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numUpDown_headRatio;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox textbox_volflow_m3ph;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.ComboBox cmbBox_pumpModels;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.ComboBox cmbBox_pumpTypes;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.GroupBox groupBox5;
        public System.Windows.Forms.TextBox textbox_pump_power;
        private System.Windows.Forms.Label label24;
        public System.Windows.Forms.TextBox textbox_pump_npshr;
        private System.Windows.Forms.Label label22;
        public System.Windows.Forms.TextBox textbox_pump_efficiency;
        private System.Windows.Forms.Label label20;
        public System.Windows.Forms.TextBox textbox_pump_speed;
        private System.Windows.Forms.Label label21;
        private FarPoint.Win.Chart.FpChart fpChart2;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.NumericUpDown numUpDown_num_rubber_beds;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown numUpDown_num_tees;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown numUpDown_num_long_bends;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown numUpDown_num_short_bends;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown numUpDown_straight_pipe_length;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown numUpDown_outlet_pressure;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown numUpDown_static_head;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numUpDown_pipe_diameter;
        public System.Windows.Forms.ComboBox cmbBox_pipeMaterial;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.TextBox textbox_suction_velocity;
        private System.Windows.Forms.Label label13;
        public System.Windows.Forms.TextBox textbox_dynamic_head_m;
        private System.Windows.Forms.Label label34;
        public System.Windows.Forms.TextBox textbox_flow_per_pump;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown numUpDown_dynamic_calc_flow;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.NumericUpDown numUpDown_num_elbows;
        public System.Windows.Forms.TextBox textbox_dynamic_frictionloss_m;
        private System.Windows.Forms.Label label38;
        public System.Windows.Forms.TextBox textbox_feed_solids_sub75;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.NumericUpDown numUpDown_num_active_pumps;
        private System.Windows.Forms.Label label40;
        public System.Windows.Forms.TextBox textbox_feed_psd_d50;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.NumericUpDown numUpDown_head;
        public System.Windows.Forms.TextBox textbox_discharge_velocity;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TabPage tabPage5;
        private FarPoint.Win.Spread.FpSpread fpSpread1;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1;
        public System.Windows.Forms.TextBox textbox_impeller_diameter;
        private System.Windows.Forms.Label label43;
        public System.Windows.Forms.TextBox textbox_performance_curve;
        private System.Windows.Forms.Label label45;
        public System.Windows.Forms.TextBox textbox_max_solids_size;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.GroupBox groupBox6;
        public System.Windows.Forms.TextBox textbox_head_ratio_fines;
        private System.Windows.Forms.Label label37;
        public System.Windows.Forms.TextBox textbox_head_ratio_conc;
        private System.Windows.Forms.Label label36;
        public System.Windows.Forms.TextBox textbox_head_ratio_sg;
        private System.Windows.Forms.Label label28;
        public System.Windows.Forms.TextBox textbox_uncorrected_head_ratio;
        private System.Windows.Forms.Label label27;
        public System.Windows.Forms.TextBox textbox_head_ratio;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.NumericUpDown numUpDown_percent_solids_sub75;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown numUpDown_percent_solids;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.NumericUpDown numUpDown_solids_sg;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.NumericUpDown numUpDown_psd_d50_mm;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.NumericUpDown numUpDown_impeller_diamter_mm;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Button but_select_pump;
    }
}
