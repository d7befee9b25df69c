namespace ZenleTor {
    partial class JALTELINJawCrusherParameterForms {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            FarPoint.Win.Chart.LegendArea legendArea1 = new FarPoint.Win.Chart.LegendArea();
            FarPoint.Win.Chart.XYPlotArea xyPlotArea1 = new FarPoint.Win.Chart.XYPlotArea();
            FarPoint.Win.Chart.Wall wall1 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.Wall wall2 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.DirectionalLight directionalLight1 = new FarPoint.Win.Chart.DirectionalLight();
            FarPoint.Win.Chart.Wall wall3 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.ValueAxis valueAxis1 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.ValueAxis valueAxis2 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.IndexAxis indexAxis1 = new FarPoint.Win.Chart.IndexAxis();
            FarPoint.Win.Chart.LegendArea legendArea4 = new FarPoint.Win.Chart.LegendArea();
            FarPoint.Win.Chart.XYPlotArea xyPlotArea3 = new FarPoint.Win.Chart.XYPlotArea();
            FarPoint.Win.Chart.Wall wall7 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.Wall wall8 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.DirectionalLight directionalLight2 = new FarPoint.Win.Chart.DirectionalLight();
            FarPoint.Win.Chart.Wall wall9 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.ValueAxis valueAxis3 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.ValueAxis valueAxis4 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.IndexAxis indexAxis2 = new FarPoint.Win.Chart.IndexAxis();
            FarPoint.Win.Chart.LabelArea labelArea1 = new FarPoint.Win.Chart.LabelArea();
            FarPoint.Win.Chart.LegendArea legendArea2 = new FarPoint.Win.Chart.LegendArea();
            FarPoint.Win.Chart.XYPlotArea xyPlotArea2 = new FarPoint.Win.Chart.XYPlotArea();
            FarPoint.Win.Chart.Wall wall4 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.Wall wall5 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.DirectionalLight directionalLight3 = new FarPoint.Win.Chart.DirectionalLight();
            FarPoint.Win.Chart.Wall wall6 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.ValueAxis valueAxis5 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.ValueAxis valueAxis6 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.IndexAxis indexAxis3 = new FarPoint.Win.Chart.IndexAxis();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JALTELINJawCrusherParameterForms));
            this.tabCrusher = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.txtbox_design_capacity_stpd = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.txtbox_design_capacity_stpa = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.txtbox_design_capacity_stph = new System.Windows.Forms.TextBox();
            this.numUpDown_design_factor = new System.Windows.Forms.NumericUpDown();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBox_recommended_capacity = new System.Windows.Forms.TextBox();
            this.textBox_recommend_top_size = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label_top_size_capacity = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.fpChart2 = new FarPoint.Win.Chart.FpChart();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbBox_CSS = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.cmbBox_crusher_model = new System.Windows.Forms.ComboBox();
            this.gbox_Capacity = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numUpDown_number_crushers = new System.Windows.Forms.NumericUpDown();
            this.textBox_design_capacity_mtph = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numUpDown_runtime = new System.Windows.Forms.NumericUpDown();
            this.txtbox_simulation_dry_feedrate_mtph = new System.Windows.Forms.TextBox();
            this.numUpDown_availability = new System.Windows.Forms.NumericUpDown();
            this.txtbox_design_capacity_mtpa = new System.Windows.Forms.TextBox();
            this.label57 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtbox_design_capacity_mtpd = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.fpChart1 = new FarPoint.Win.Chart.FpChart();
            this.gbox_Material = new System.Windows.Forms.GroupBox();
            this.textBox_max_crusher_workindex = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbBox_material_type = new System.Windows.Forms.ComboBox();
            this.txtbox_design_ucs = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtbox_design_abrasion = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtbox_design_crusher_bond = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtbox_bulk_density = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtbox_specific_gravity = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtbox_feed_clay = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtbox_feed_f80_mm = new System.Windows.Forms.TextBox();
            this.txtbox_feed_moisture = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtbox_feed_f100_mm = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_hardness_category = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.txtbox_fines_factor = new System.Windows.Forms.TextBox();
            this.fpChart3 = new FarPoint.Win.Chart.FpChart();
            this.fpSpread1 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage3.Controls"));
            this.fpSpread1_Sheet2 = this.fpSpread1.GetSheet(0);
            this.gbox_grad_factors = new System.Windows.Forms.GroupBox();
            this.numericUpDown4 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label51 = new System.Windows.Forms.Label();
            this.txtbox_combined_grad_factor = new System.Windows.Forms.TextBox();
            this.txtbox_chocked_grad_factor_weighted = new System.Windows.Forms.TextBox();
            this.txtbox_workindex_grad_factor_weighted = new System.Windows.Forms.TextBox();
            this.txtbox_liner_grad_factor_weighted = new System.Windows.Forms.TextBox();
            this.txtbox_speed_grad_factor_weighted = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtbox_chocked_grad_factor = new System.Windows.Forms.TextBox();
            this.txtbox_workindex_grad_factor = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txtbox_liner_grad_factor = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.txtbox_speed_grad_factor = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.gbox_gradation = new System.Windows.Forms.GroupBox();
            this.lbl_percent_fines_check = new System.Windows.Forms.Label();
            this.txtbox_feed_f80_mm2 = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.lbl_reduction_ratio_check = new System.Windows.Forms.Label();
            this.txtBox_reduction_ratio = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.txtBox_product_p80_mm = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.gbox_power_results = new System.Windows.Forms.GroupBox();
            this.label46 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.txtBox_average_power_hp = new System.Windows.Forms.TextBox();
            this.txtBox_peak_power_hp = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.txtBox_peak_power_percent = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.txtBox_average_power_percent = new System.Windows.Forms.TextBox();
            this.txtBox_average_power_kw = new System.Windows.Forms.TextBox();
            this.txtBox_peak_power_kw = new System.Windows.Forms.TextBox();
            this.gbox_crusher_results = new System.Windows.Forms.GroupBox();
            this.txtbox_combined_cap_factor = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.txtbox_application_cap_factor = new System.Windows.Forms.TextBox();
            this.txtbox_workindex_cap_factor = new System.Windows.Forms.TextBox();
            this.txtbox_clay_cap_factor = new System.Windows.Forms.TextBox();
            this.txtbox_fines_cap_factor = new System.Windows.Forms.TextBox();
            this.txtbox_speed_cap_factor = new System.Windows.Forms.TextBox();
            this.txtbox_density_cap_factor = new System.Windows.Forms.TextBox();
            this.lbl_capacity_message = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.txtbox_max_crusher_capacity = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.fpSpread6 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage6.Controls"));
            this.fpSpread6_Hard = this.fpSpread6.GetSheet(0);
            this.fpSpread5 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage6.Controls1"));
            this.fpSpread5_Hard = this.fpSpread5.GetSheet(0);
            this.fpSpread4 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage6.Controls2"));
            this.fpSpread4_Medium = this.fpSpread4.GetSheet(0);
            this.fpSpread3 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage6.Controls3"));
            this.fpSpread3_Soft = this.fpSpread3.GetSheet(0);
            this.fpSpread2 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage6.Controls4"));
            this.fpSpread2_Sheet1 = this.fpSpread2.GetSheet(0);
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.HelpPage = new System.Windows.Forms.TabPage();
            this.but_apply1 = new System.Windows.Forms.Button();
            this.but_OK1 = new System.Windows.Forms.Button();
            this.but_cancel3 = new System.Windows.Forms.Button();
            this.tabCrusher.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_design_factor)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbox_Capacity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_number_crushers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_runtime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_availability)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.gbox_Material.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).BeginInit();
            this.gbox_grad_factors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.tabPage5.SuspendLayout();
            this.gbox_gradation.SuspendLayout();
            this.gbox_power_results.SuspendLayout();
            this.gbox_crusher_results.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).BeginInit();
            this.SuspendLayout();
            // 
            // tabCrusher
            // 
            this.tabCrusher.Controls.Add(this.tabPage1);
            this.tabCrusher.Controls.Add(this.tabPage2);
            this.tabCrusher.Controls.Add(this.tabPage3);
            this.tabCrusher.Controls.Add(this.tabPage5);
            this.tabCrusher.Controls.Add(this.tabPage6);
            this.tabCrusher.Controls.Add(this.tabPage4);
            this.tabCrusher.Controls.Add(this.HelpPage);
            this.tabCrusher.Location = new System.Drawing.Point(3, 4);
            this.tabCrusher.Name = "tabCrusher";
            this.tabCrusher.SelectedIndex = 0;
            this.tabCrusher.Size = new System.Drawing.Size(785, 523);
            this.tabCrusher.TabIndex = 1;
            this.tabCrusher.SelectedIndexChanged += new System.EventHandler(this.tabCrusher_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.groupBox6);
            this.tabPage1.Controls.Add(this.numUpDown_design_factor);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.gbox_Capacity);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(777, 497);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Crusher Configuration";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.txtbox_design_capacity_stpd);
            this.groupBox6.Controls.Add(this.label39);
            this.groupBox6.Controls.Add(this.label38);
            this.groupBox6.Controls.Add(this.txtbox_design_capacity_stpa);
            this.groupBox6.Controls.Add(this.label37);
            this.groupBox6.Controls.Add(this.txtbox_design_capacity_stph);
            this.groupBox6.Location = new System.Drawing.Point(317, 379);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(454, 81);
            this.groupBox6.TabIndex = 3;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Additional Parameters And Checks";
            // 
            // txtbox_design_capacity_stpd
            // 
            this.txtbox_design_capacity_stpd.Location = new System.Drawing.Point(136, 47);
            this.txtbox_design_capacity_stpd.Name = "txtbox_design_capacity_stpd";
            this.txtbox_design_capacity_stpd.ReadOnly = true;
            this.txtbox_design_capacity_stpd.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_capacity_stpd.TabIndex = 1;
            this.txtbox_design_capacity_stpd.Text = "600";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(232, 50);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(97, 13);
            this.label39.TabIndex = 132;
            this.label39.Text = "Design Rate, stpa";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(9, 50);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(98, 13);
            this.label38.TabIndex = 131;
            this.label38.Text = "Design Rate, stpd";
            // 
            // txtbox_design_capacity_stpa
            // 
            this.txtbox_design_capacity_stpa.Location = new System.Drawing.Point(358, 47);
            this.txtbox_design_capacity_stpa.Name = "txtbox_design_capacity_stpa";
            this.txtbox_design_capacity_stpa.ReadOnly = true;
            this.txtbox_design_capacity_stpa.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_capacity_stpa.TabIndex = 2;
            this.txtbox_design_capacity_stpa.Text = "600";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(9, 22);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(98, 13);
            this.label37.TabIndex = 130;
            this.label37.Text = "Design Rate, stph";
            // 
            // txtbox_design_capacity_stph
            // 
            this.txtbox_design_capacity_stph.Location = new System.Drawing.Point(136, 19);
            this.txtbox_design_capacity_stph.Name = "txtbox_design_capacity_stph";
            this.txtbox_design_capacity_stph.ReadOnly = true;
            this.txtbox_design_capacity_stph.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_capacity_stph.TabIndex = 0;
            this.txtbox_design_capacity_stph.Text = "600";
            // 
            // numUpDown_design_factor
            // 
            this.numUpDown_design_factor.DecimalPlaces = 2;
            this.numUpDown_design_factor.Enabled = false;
            this.numUpDown_design_factor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numUpDown_design_factor.Location = new System.Drawing.Point(372, 473);
            this.numUpDown_design_factor.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numUpDown_design_factor.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.numUpDown_design_factor.Name = "numUpDown_design_factor";
            this.numUpDown_design_factor.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_design_factor.TabIndex = 0;
            this.numUpDown_design_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDown_design_factor.ThousandsSeparator = true;
            this.numUpDown_design_factor.Value = new decimal(new int[] {
            115,
            0,
            0,
            131072});
            this.numUpDown_design_factor.Visible = false;
            this.numUpDown_design_factor.ValueChanged += new System.EventHandler(this.numUpDown_design_factor_ValueChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBox_recommended_capacity);
            this.groupBox5.Controls.Add(this.textBox_recommend_top_size);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.label_top_size_capacity);
            this.groupBox5.Location = new System.Drawing.Point(12, 379);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(285, 81);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Recommended Selection";
            // 
            // textBox_recommended_capacity
            // 
            this.textBox_recommended_capacity.Location = new System.Drawing.Point(167, 48);
            this.textBox_recommended_capacity.Name = "textBox_recommended_capacity";
            this.textBox_recommended_capacity.Size = new System.Drawing.Size(107, 22);
            this.textBox_recommended_capacity.TabIndex = 1;
            // 
            // textBox_recommend_top_size
            // 
            this.textBox_recommend_top_size.BackColor = System.Drawing.SystemColors.Window;
            this.textBox_recommend_top_size.Location = new System.Drawing.Point(167, 19);
            this.textBox_recommend_top_size.Name = "textBox_recommend_top_size";
            this.textBox_recommend_top_size.Size = new System.Drawing.Size(107, 22);
            this.textBox_recommend_top_size.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 51);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Based on Capacity";
            // 
            // label_top_size_capacity
            // 
            this.label_top_size_capacity.AutoSize = true;
            this.label_top_size_capacity.Location = new System.Drawing.Point(7, 22);
            this.label_top_size_capacity.Name = "label_top_size_capacity";
            this.label_top_size_capacity.Size = new System.Drawing.Size(129, 13);
            this.label_top_size_capacity.TabIndex = 0;
            this.label_top_size_capacity.Text = "Based On Feed Top Size";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.fpChart2);
            this.groupBox4.Location = new System.Drawing.Point(317, 27);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(454, 345);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Product Size Distibution";
            // 
            // fpChart2
            // 
            this.fpChart2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpChart2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart2.Location = new System.Drawing.Point(6, 15);
            // 
            // fpChart2
            // 
            legendArea1.AlignmentX = 0.95F;
            legendArea1.AlignmentY = 1F;
            legendArea1.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
            legendArea1.Location = new System.Drawing.PointF(0.5F, 0.999F);
            legendArea1.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F);
            legendArea1.Vertical = false;
            this.fpChart2.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] {
            legendArea1});
            wall1.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F);
            wall1.Visible = true;
            xyPlotArea1.BackWall = wall1;
            wall2.Visible = true;
            xyPlotArea1.BottomWall = wall2;
            xyPlotArea1.Elevation = 15F;
            xyPlotArea1.GlobalAmbientLight = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            directionalLight1.AmbientColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight1.DiffuseColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight1.DirectionX = 10F;
            directionalLight1.DirectionY = 20F;
            directionalLight1.DirectionZ = 30F;
            directionalLight1.SpecularColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            xyPlotArea1.Lights.Clear();
            xyPlotArea1.Lights.AddRange(new FarPoint.Win.Chart.Light[] {
            directionalLight1});
            xyPlotArea1.Location = new System.Drawing.PointF(0.1371011F, 0.08536892F);
            xyPlotArea1.Projection = new FarPoint.Win.Chart.OrthogonalProjection();
            xyPlotArea1.Rotation = -21F;
            wall3.Visible = true;
            xyPlotArea1.SideWall = wall3;
            xyPlotArea1.Size = new System.Drawing.SizeF(0.8243465F, 0.7287153F);
            valueAxis1.AutoMaximum = false;
            valueAxis1.AutoMinimum = false;
            valueAxis1.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis1.Logarithmic = true;
            valueAxis1.MajorUnit = 10D;
            valueAxis1.Maximum = 300D;
            valueAxis1.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F);
            valueAxis1.Title = "Size, mm";
            xyPlotArea1.XAxes.Clear();
            xyPlotArea1.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis1});
            valueAxis2.AutoMaximum = false;
            valueAxis2.AutoMinimum = false;
            valueAxis2.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis2.Maximum = 100D;
            valueAxis2.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F);
            valueAxis2.Title = "Cumulative Percent Passing, %";
            valueAxis2.TitleOffset = 17.5F;
            valueAxis2.TitleTextDirection = FarPoint.Win.Chart.TextDirection.SouthEast;
            xyPlotArea1.YAxes.Clear();
            xyPlotArea1.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis2});
            xyPlotArea1.ZAxis = indexAxis1;
            this.fpChart2.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] {
            xyPlotArea1});
            this.fpChart2.Name = "fpChart2";
            this.fpChart2.Size = new System.Drawing.Size(442, 324);
            this.fpChart2.TabIndex = 119;
            this.fpChart2.Text = "fpChart_product_cdf";
            this.fpChart2.Click += new System.EventHandler(this.fpChart2_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.cmbBox_CSS);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label53);
            this.groupBox2.Controls.Add(this.cmbBox_crusher_model);
            this.groupBox2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(12, 20);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(285, 82);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Crusher Specification";
            // 
            // cmbBox_CSS
            // 
            this.cmbBox_CSS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBox_CSS.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_CSS.FormattingEnabled = true;
            this.cmbBox_CSS.Items.AddRange(new object[] {
            "3 inch, 76 mm",
            "3.5 inch, 89 mm",
            "4 inch, 102 mm",
            "5 inch, 127 mm",
            "6 inch, 152 mm",
            "7 inch, 178 mm",
            "8 inch, 203 mm",
            "9 inch, 229 mm",
            "10 inch, 254 mm",
            "11 inch, 279 mm",
            "12 inch, 305 mm"});
            this.cmbBox_CSS.Location = new System.Drawing.Point(167, 51);
            this.cmbBox_CSS.Name = "cmbBox_CSS";
            this.cmbBox_CSS.Size = new System.Drawing.Size(106, 21);
            this.cmbBox_CSS.TabIndex = 1;
            this.cmbBox_CSS.SelectedIndexChanged += new System.EventHandler(this.cmbBox_CSS_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 54);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(129, 13);
            this.label8.TabIndex = 140;
            this.label8.Text = "Closed side setting, mm\r\n";
            // 
            // label53
            // 
            this.label53.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label53.AutoSize = true;
            this.label53.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label53.Location = new System.Drawing.Point(6, 27);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(97, 13);
            this.label53.TabIndex = 39;
            this.label53.Text = "Crusher Selection";
            // 
            // cmbBox_crusher_model
            // 
            this.cmbBox_crusher_model.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBox_crusher_model.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_crusher_model.FormattingEnabled = true;
            this.cmbBox_crusher_model.Items.AddRange(new object[] {
            "FJ1100",
            "FJ1200",
            "FJ1400",
            "FJ1550",
            "FJ1900"});
            this.cmbBox_crusher_model.Location = new System.Drawing.Point(167, 24);
            this.cmbBox_crusher_model.Name = "cmbBox_crusher_model";
            this.cmbBox_crusher_model.Size = new System.Drawing.Size(106, 21);
            this.cmbBox_crusher_model.TabIndex = 0;
            this.cmbBox_crusher_model.SelectedIndexChanged += new System.EventHandler(this.cmbBox_crusher_model_SelectedIndexChanged);
            // 
            // gbox_Capacity
            // 
            this.gbox_Capacity.Controls.Add(this.label5);
            this.gbox_Capacity.Controls.Add(this.numUpDown_number_crushers);
            this.gbox_Capacity.Controls.Add(this.textBox_design_capacity_mtph);
            this.gbox_Capacity.Controls.Add(this.label3);
            this.gbox_Capacity.Controls.Add(this.numUpDown_runtime);
            this.gbox_Capacity.Controls.Add(this.txtbox_simulation_dry_feedrate_mtph);
            this.gbox_Capacity.Controls.Add(this.numUpDown_availability);
            this.gbox_Capacity.Controls.Add(this.txtbox_design_capacity_mtpa);
            this.gbox_Capacity.Controls.Add(this.label57);
            this.gbox_Capacity.Controls.Add(this.label14);
            this.gbox_Capacity.Controls.Add(this.txtbox_design_capacity_mtpd);
            this.gbox_Capacity.Controls.Add(this.label12);
            this.gbox_Capacity.Controls.Add(this.label9);
            this.gbox_Capacity.Controls.Add(this.label10);
            this.gbox_Capacity.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbox_Capacity.Location = new System.Drawing.Point(12, 115);
            this.gbox_Capacity.Name = "gbox_Capacity";
            this.gbox_Capacity.Size = new System.Drawing.Size(285, 257);
            this.gbox_Capacity.TabIndex = 1;
            this.gbox_Capacity.TabStop = false;
            this.gbox_Capacity.Text = "Design Capacity";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 231);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 13);
            this.label5.TabIndex = 129;
            this.label5.Text = "Number Of Crushers";
            // 
            // numUpDown_number_crushers
            // 
            this.numUpDown_number_crushers.Location = new System.Drawing.Point(167, 228);
            this.numUpDown_number_crushers.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numUpDown_number_crushers.Name = "numUpDown_number_crushers";
            this.numUpDown_number_crushers.Size = new System.Drawing.Size(106, 22);
            this.numUpDown_number_crushers.TabIndex = 128;
            this.numUpDown_number_crushers.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDown_number_crushers.ValueChanged += new System.EventHandler(this.numUpDown_num_crushers_ValueChanged);
            // 
            // textBox_design_capacity_mtph
            // 
            this.textBox_design_capacity_mtph.Enabled = false;
            this.textBox_design_capacity_mtph.Location = new System.Drawing.Point(167, 63);
            this.textBox_design_capacity_mtph.Name = "textBox_design_capacity_mtph";
            this.textBox_design_capacity_mtph.Size = new System.Drawing.Size(107, 22);
            this.textBox_design_capacity_mtph.TabIndex = 1;
            this.textBox_design_capacity_mtph.TextChanged += new System.EventHandler(this.textBox_design_capacity_mtph_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 13);
            this.label3.TabIndex = 127;
            this.label3.Text = "Nominal Feed Rate, tph";
            // 
            // numUpDown_runtime
            // 
            this.numUpDown_runtime.DecimalPlaces = 2;
            this.numUpDown_runtime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numUpDown_runtime.Location = new System.Drawing.Point(167, 195);
            this.numUpDown_runtime.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numUpDown_runtime.Name = "numUpDown_runtime";
            this.numUpDown_runtime.Size = new System.Drawing.Size(107, 22);
            this.numUpDown_runtime.TabIndex = 5;
            this.numUpDown_runtime.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numUpDown_runtime.ValueChanged += new System.EventHandler(this.numUpDown_runtime_ValueChanged);
            // 
            // txtbox_simulation_dry_feedrate_mtph
            // 
            this.txtbox_simulation_dry_feedrate_mtph.Enabled = false;
            this.txtbox_simulation_dry_feedrate_mtph.Location = new System.Drawing.Point(167, 30);
            this.txtbox_simulation_dry_feedrate_mtph.Name = "txtbox_simulation_dry_feedrate_mtph";
            this.txtbox_simulation_dry_feedrate_mtph.ReadOnly = true;
            this.txtbox_simulation_dry_feedrate_mtph.Size = new System.Drawing.Size(107, 22);
            this.txtbox_simulation_dry_feedrate_mtph.TabIndex = 0;
            this.txtbox_simulation_dry_feedrate_mtph.Text = "600";
            this.txtbox_simulation_dry_feedrate_mtph.TextChanged += new System.EventHandler(this.txtbox_simulation_dry_feedrate_mtph_TextChanged);
            // 
            // numUpDown_availability
            // 
            this.numUpDown_availability.DecimalPlaces = 2;
            this.numUpDown_availability.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numUpDown_availability.Location = new System.Drawing.Point(167, 162);
            this.numUpDown_availability.Name = "numUpDown_availability";
            this.numUpDown_availability.Size = new System.Drawing.Size(107, 22);
            this.numUpDown_availability.TabIndex = 4;
            this.numUpDown_availability.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numUpDown_availability.ValueChanged += new System.EventHandler(this.numUpDown_availability_ValueChanged);
            // 
            // txtbox_design_capacity_mtpa
            // 
            this.txtbox_design_capacity_mtpa.Location = new System.Drawing.Point(167, 129);
            this.txtbox_design_capacity_mtpa.Name = "txtbox_design_capacity_mtpa";
            this.txtbox_design_capacity_mtpa.ReadOnly = true;
            this.txtbox_design_capacity_mtpa.Size = new System.Drawing.Size(107, 22);
            this.txtbox_design_capacity_mtpa.TabIndex = 3;
            this.txtbox_design_capacity_mtpa.Text = "600";
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(8, 66);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(93, 13);
            this.label57.TabIndex = 39;
            this.label57.Text = "Design Rate, tph";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 132);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(96, 13);
            this.label14.TabIndex = 115;
            this.label14.Text = "Annual  Rate, tpa";
            // 
            // txtbox_design_capacity_mtpd
            // 
            this.txtbox_design_capacity_mtpd.Location = new System.Drawing.Point(167, 96);
            this.txtbox_design_capacity_mtpd.Name = "txtbox_design_capacity_mtpd";
            this.txtbox_design_capacity_mtpd.ReadOnly = true;
            this.txtbox_design_capacity_mtpd.Size = new System.Drawing.Size(107, 22);
            this.txtbox_design_capacity_mtpd.TabIndex = 2;
            this.txtbox_design_capacity_mtpd.Text = "600";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 99);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(121, 13);
            this.label12.TabIndex = 111;
            this.label12.Text = "Daily Design Rate, tpd";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 164);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 13);
            this.label9.TabIndex = 105;
            this.label9.Text = "Availability, %";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 197);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(105, 13);
            this.label10.TabIndex = 107;
            this.label10.Text = "Daily Run Time, hrs";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.gbox_Material);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(777, 497);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Feed Parameters";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.fpChart1);
            this.groupBox3.Location = new System.Drawing.Point(309, 23);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(462, 334);
            this.groupBox3.TabIndex = 120;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Feed Size Distribution";
            // 
            // fpChart1
            // 
            this.fpChart1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart1.Location = new System.Drawing.Point(6, 21);
            // 
            // fpChart1
            // 
            legendArea2.AlignmentX = 0.95F;
            legendArea2.AlignmentY = 1F;
            legendArea2.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
            legendArea2.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F);
            this.fpChart1.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] {
            legendArea2});
            wall4.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F);
            wall4.Visible = true;
            xyPlotArea2.BackWall = wall4;
            wall5.Visible = true;
            xyPlotArea2.BottomWall = wall5;
            xyPlotArea2.Elevation = 15F;
            xyPlotArea2.GlobalAmbientLight = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            directionalLight3.AmbientColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight3.DiffuseColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight3.DirectionX = 10F;
            directionalLight3.DirectionY = 20F;
            directionalLight3.DirectionZ = 30F;
            directionalLight3.SpecularColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            xyPlotArea2.Lights.Clear();
            xyPlotArea2.Lights.AddRange(new FarPoint.Win.Chart.Light[] {
            directionalLight3});
            xyPlotArea2.Projection = new FarPoint.Win.Chart.OrthogonalProjection();
            xyPlotArea2.Rotation = -21F;
            wall6.Visible = true;
            xyPlotArea2.SideWall = wall6;
            valueAxis3.AutoMaximum = false;
            valueAxis3.AutoMinimum = false;
            valueAxis3.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis3.Logarithmic = true;
            valueAxis3.MajorUnit = 10D;
            valueAxis3.Maximum = 600D;
            valueAxis3.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F);
            valueAxis3.Title = "Size, mm";
            xyPlotArea2.XAxes.Clear();
            xyPlotArea2.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis3});
            valueAxis4.AutoMaximum = false;
            valueAxis4.AutoMinimum = false;
            valueAxis4.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis4.Maximum = 100D;
            valueAxis4.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F);
            valueAxis4.Title = "Cumulative Percent Passing, %";
            valueAxis4.TitleTextDirection = FarPoint.Win.Chart.TextDirection.SouthEast;
            xyPlotArea2.YAxes.Clear();
            xyPlotArea2.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis4});
            xyPlotArea2.ZAxis = indexAxis2;
            this.fpChart1.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] {
            xyPlotArea2});
            this.fpChart1.Name = "fpChart1";
            this.fpChart1.Size = new System.Drawing.Size(450, 307);
            this.fpChart1.TabIndex = 118;
            this.fpChart1.Text = "fpChart_feed_cdf";
            // 
            // gbox_Material
            // 
            this.gbox_Material.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_Material.Controls.Add(this.textBox_max_crusher_workindex);
            this.gbox_Material.Controls.Add(this.label2);
            this.gbox_Material.Controls.Add(this.cmbBox_material_type);
            this.gbox_Material.Controls.Add(this.txtbox_design_ucs);
            this.gbox_Material.Controls.Add(this.label22);
            this.gbox_Material.Controls.Add(this.txtbox_design_abrasion);
            this.gbox_Material.Controls.Add(this.label21);
            this.gbox_Material.Controls.Add(this.txtbox_design_crusher_bond);
            this.gbox_Material.Controls.Add(this.label20);
            this.gbox_Material.Controls.Add(this.txtbox_bulk_density);
            this.gbox_Material.Controls.Add(this.label19);
            this.gbox_Material.Controls.Add(this.txtbox_specific_gravity);
            this.gbox_Material.Controls.Add(this.label18);
            this.gbox_Material.Controls.Add(this.label17);
            this.gbox_Material.Controls.Add(this.txtbox_feed_clay);
            this.gbox_Material.Controls.Add(this.label7);
            this.gbox_Material.Controls.Add(this.label13);
            this.gbox_Material.Controls.Add(this.txtbox_feed_f80_mm);
            this.gbox_Material.Controls.Add(this.txtbox_feed_moisture);
            this.gbox_Material.Controls.Add(this.label15);
            this.gbox_Material.Controls.Add(this.label16);
            this.gbox_Material.Controls.Add(this.txtbox_feed_f100_mm);
            this.gbox_Material.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbox_Material.Location = new System.Drawing.Point(7, 16);
            this.gbox_Material.Name = "gbox_Material";
            this.gbox_Material.Size = new System.Drawing.Size(286, 334);
            this.gbox_Material.TabIndex = 49;
            this.gbox_Material.TabStop = false;
            this.gbox_Material.Text = "Material Specification";
            // 
            // textBox_max_crusher_workindex
            // 
            this.textBox_max_crusher_workindex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_max_crusher_workindex.Enabled = false;
            this.textBox_max_crusher_workindex.Location = new System.Drawing.Point(177, 238);
            this.textBox_max_crusher_workindex.Name = "textBox_max_crusher_workindex";
            this.textBox_max_crusher_workindex.ReadOnly = true;
            this.textBox_max_crusher_workindex.Size = new System.Drawing.Size(90, 22);
            this.textBox_max_crusher_workindex.TabIndex = 128;
            this.textBox_max_crusher_workindex.Text = "10.0";
            this.textBox_max_crusher_workindex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 241);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 13);
            this.label2.TabIndex = 129;
            this.label2.Text = "Maximum CWi, kWh/t";
            // 
            // cmbBox_material_type
            // 
            this.cmbBox_material_type.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBox_material_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBox_material_type.Enabled = false;
            this.cmbBox_material_type.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_material_type.FormattingEnabled = true;
            this.cmbBox_material_type.Items.AddRange(new object[] {
            "ANDESITE",
            "BASALT",
            "COAL",
            "COPPER ORE",
            "DIORITE",
            "DOLOMITE",
            "GABBRO",
            "GNEISS",
            "GOLD ORE",
            "GRANITE",
            "GYPSUM",
            "HEMATITE",
            "IRON ORE",
            "LEAD-ZINC ORE",
            "LIMESTONE",
            "MAGNETITE",
            "MOLYBDENUM ORE",
            "NICKEL ORE",
            "PHOSPHATE",
            "PLATINUM ORE",
            "RYOLITE",
            "SCHIST",
            "SHALE",
            "TACONITE",
            "TRAP ROCK",
            "OTHER"});
            this.cmbBox_material_type.Location = new System.Drawing.Point(177, 21);
            this.cmbBox_material_type.MaxDropDownItems = 20;
            this.cmbBox_material_type.Name = "cmbBox_material_type";
            this.cmbBox_material_type.Size = new System.Drawing.Size(90, 21);
            this.cmbBox_material_type.TabIndex = 0;
            // 
            // txtbox_design_ucs
            // 
            this.txtbox_design_ucs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_design_ucs.Enabled = false;
            this.txtbox_design_ucs.Location = new System.Drawing.Point(177, 292);
            this.txtbox_design_ucs.Name = "txtbox_design_ucs";
            this.txtbox_design_ucs.ReadOnly = true;
            this.txtbox_design_ucs.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_ucs.TabIndex = 9;
            this.txtbox_design_ucs.Text = "0.0";
            this.txtbox_design_ucs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label22
            // 
            this.label22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(16, 295);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(95, 13);
            this.label22.TabIndex = 127;
            this.label22.Text = "Design UCS, MPa";
            // 
            // txtbox_design_abrasion
            // 
            this.txtbox_design_abrasion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_design_abrasion.Enabled = false;
            this.txtbox_design_abrasion.Location = new System.Drawing.Point(177, 265);
            this.txtbox_design_abrasion.Name = "txtbox_design_abrasion";
            this.txtbox_design_abrasion.ReadOnly = true;
            this.txtbox_design_abrasion.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_abrasion.TabIndex = 8;
            this.txtbox_design_abrasion.Text = "0.15";
            this.txtbox_design_abrasion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label21
            // 
            this.label21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(16, 268);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(99, 13);
            this.label21.TabIndex = 125;
            this.label21.Text = "Design Bond Ai, g";
            // 
            // txtbox_design_crusher_bond
            // 
            this.txtbox_design_crusher_bond.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_design_crusher_bond.Enabled = false;
            this.txtbox_design_crusher_bond.Location = new System.Drawing.Point(177, 210);
            this.txtbox_design_crusher_bond.Name = "txtbox_design_crusher_bond";
            this.txtbox_design_crusher_bond.ReadOnly = true;
            this.txtbox_design_crusher_bond.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_crusher_bond.TabIndex = 7;
            this.txtbox_design_crusher_bond.Text = "10.0";
            this.txtbox_design_crusher_bond.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 213);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(105, 13);
            this.label20.TabIndex = 123;
            this.label20.Text = "Design CWi, kWh/t";
            // 
            // txtbox_bulk_density
            // 
            this.txtbox_bulk_density.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_bulk_density.Enabled = false;
            this.txtbox_bulk_density.Location = new System.Drawing.Point(177, 183);
            this.txtbox_bulk_density.Name = "txtbox_bulk_density";
            this.txtbox_bulk_density.ReadOnly = true;
            this.txtbox_bulk_density.Size = new System.Drawing.Size(90, 22);
            this.txtbox_bulk_density.TabIndex = 6;
            this.txtbox_bulk_density.Text = "2.8";
            this.txtbox_bulk_density.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label19
            // 
            this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 186);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(98, 13);
            this.label19.TabIndex = 121;
            this.label19.Text = "Bulk density, t/m3";
            // 
            // txtbox_specific_gravity
            // 
            this.txtbox_specific_gravity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_specific_gravity.Enabled = false;
            this.txtbox_specific_gravity.Location = new System.Drawing.Point(177, 156);
            this.txtbox_specific_gravity.Name = "txtbox_specific_gravity";
            this.txtbox_specific_gravity.ReadOnly = true;
            this.txtbox_specific_gravity.Size = new System.Drawing.Size(90, 22);
            this.txtbox_specific_gravity.TabIndex = 5;
            this.txtbox_specific_gravity.Text = "1.6";
            this.txtbox_specific_gravity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 159);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(93, 13);
            this.label18.TabIndex = 119;
            this.label18.Text = "Specific gravity, -";
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(16, 24);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(74, 13);
            this.label17.TabIndex = 117;
            this.label17.Text = "Material type";
            // 
            // txtbox_feed_clay
            // 
            this.txtbox_feed_clay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_feed_clay.Enabled = false;
            this.txtbox_feed_clay.Location = new System.Drawing.Point(177, 129);
            this.txtbox_feed_clay.Name = "txtbox_feed_clay";
            this.txtbox_feed_clay.ReadOnly = true;
            this.txtbox_feed_clay.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_clay.TabIndex = 4;
            this.txtbox_feed_clay.Text = "0.0";
            this.txtbox_feed_clay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 78);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(105, 13);
            this.label7.TabIndex = 39;
            this.label7.Text = "Feed size (F80), mm";
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 132);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 13);
            this.label13.TabIndex = 115;
            this.label13.Text = "Clay, wt%";
            // 
            // txtbox_feed_f80_mm
            // 
            this.txtbox_feed_f80_mm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_feed_f80_mm.Enabled = false;
            this.txtbox_feed_f80_mm.Location = new System.Drawing.Point(177, 75);
            this.txtbox_feed_f80_mm.Name = "txtbox_feed_f80_mm";
            this.txtbox_feed_f80_mm.ReadOnly = true;
            this.txtbox_feed_f80_mm.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_f80_mm.TabIndex = 2;
            this.txtbox_feed_f80_mm.Text = "100";
            this.txtbox_feed_f80_mm.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_feed_moisture
            // 
            this.txtbox_feed_moisture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_feed_moisture.Enabled = false;
            this.txtbox_feed_moisture.Location = new System.Drawing.Point(177, 102);
            this.txtbox_feed_moisture.Name = "txtbox_feed_moisture";
            this.txtbox_feed_moisture.ReadOnly = true;
            this.txtbox_feed_moisture.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_moisture.TabIndex = 3;
            this.txtbox_feed_moisture.Text = "8.0";
            this.txtbox_feed_moisture.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 51);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(111, 13);
            this.label15.TabIndex = 41;
            this.label15.Text = "Feed size (F100), mm";
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(16, 105);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(81, 13);
            this.label16.TabIndex = 111;
            this.label16.Text = "Moisture, wt%";
            // 
            // txtbox_feed_f100_mm
            // 
            this.txtbox_feed_f100_mm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_feed_f100_mm.Enabled = false;
            this.txtbox_feed_f100_mm.Location = new System.Drawing.Point(177, 48);
            this.txtbox_feed_f100_mm.Name = "txtbox_feed_f100_mm";
            this.txtbox_feed_f100_mm.ReadOnly = true;
            this.txtbox_feed_f100_mm.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_f100_mm.TabIndex = 1;
            this.txtbox_feed_f100_mm.Text = "200";
            this.txtbox_feed_f100_mm.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Controls.Add(this.fpChart3);
            this.tabPage3.Controls.Add(this.fpSpread1);
            this.tabPage3.Controls.Add(this.gbox_grad_factors);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(777, 497);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Gradation Data";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBox_hardness_category);
            this.groupBox1.Controls.Add(this.label55);
            this.groupBox1.Controls.Add(this.txtbox_fines_factor);
            this.groupBox1.Location = new System.Drawing.Point(16, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 131);
            this.groupBox1.TabIndex = 145;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Gradation Parameters";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 142;
            this.label1.Text = "Hardness Category";
            // 
            // textBox_hardness_category
            // 
            this.textBox_hardness_category.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_hardness_category.Location = new System.Drawing.Point(128, 24);
            this.textBox_hardness_category.Name = "textBox_hardness_category";
            this.textBox_hardness_category.ReadOnly = true;
            this.textBox_hardness_category.Size = new System.Drawing.Size(90, 22);
            this.textBox_hardness_category.TabIndex = 141;
            this.textBox_hardness_category.Text = "0.24";
            this.textBox_hardness_category.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label55
            // 
            this.label55.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(6, 57);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(120, 13);
            this.label55.TabIndex = 138;
            this.label55.Text = "Fines Factor (% < CSS)";
            // 
            // txtbox_fines_factor
            // 
            this.txtbox_fines_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_fines_factor.Location = new System.Drawing.Point(128, 52);
            this.txtbox_fines_factor.Name = "txtbox_fines_factor";
            this.txtbox_fines_factor.ReadOnly = true;
            this.txtbox_fines_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_fines_factor.TabIndex = 137;
            this.txtbox_fines_factor.Text = "0.0";
            this.txtbox_fines_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // fpChart3
            // 
            this.fpChart3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpChart3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart3.Location = new System.Drawing.Point(254, 148);
            // 
            // fpChart3
            // 
            labelArea1.AlignmentX = 0.5F;
            labelArea1.Location = new System.Drawing.PointF(0.502681F, 0.03111111F);
            labelArea1.ManualLayout = true;
            labelArea1.Padding = new FarPoint.Win.Chart.PaddingF(1.5F, 1.5F, 1.5F, 1.5F);
            labelArea1.Text = "Typical Product Size Distribution";
            labelArea1.TextFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart3.Model.LabelAreas.AddRange(new FarPoint.Win.Chart.LabelArea[] {
            labelArea1});
            legendArea4.AlignmentX = 0.95F;
            legendArea4.AlignmentY = 1F;
            legendArea4.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
            legendArea4.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F);
            this.fpChart3.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] {
            legendArea4});
            wall7.Visible = true;
            xyPlotArea3.BackWall = wall7;
            wall8.Visible = true;
            xyPlotArea3.BottomWall = wall8;
            xyPlotArea3.Elevation = 15F;
            xyPlotArea3.GlobalAmbientLight = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            directionalLight2.AmbientColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight2.DiffuseColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight2.DirectionX = 10F;
            directionalLight2.DirectionY = 20F;
            directionalLight2.DirectionZ = 30F;
            directionalLight2.SpecularColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            xyPlotArea3.Lights.Clear();
            xyPlotArea3.Lights.AddRange(new FarPoint.Win.Chart.Light[] {
            directionalLight2});
            xyPlotArea3.Projection = new FarPoint.Win.Chart.OrthogonalProjection();
            xyPlotArea3.Rotation = -21F;
            wall9.Visible = true;
            xyPlotArea3.SideWall = wall9;
            valueAxis5.AutoMaximum = false;
            valueAxis5.AutoMinimum = false;
            valueAxis5.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis5.Logarithmic = true;
            valueAxis5.MajorUnit = 10D;
            valueAxis5.Maximum = 300D;
            valueAxis5.MinorGridVisible = true;
            valueAxis5.Title = "Size, mm";
            xyPlotArea3.XAxes.Clear();
            xyPlotArea3.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis5});
            valueAxis6.AutoMaximum = false;
            valueAxis6.AutoMinimum = false;
            valueAxis6.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis6.Maximum = 100D;
            valueAxis6.Title = "Cumulative Percent Passing, %";
            valueAxis6.TitleTextDirection = FarPoint.Win.Chart.TextDirection.SouthEast;
            xyPlotArea3.YAxes.Clear();
            xyPlotArea3.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis6});
            xyPlotArea3.ZAxis = indexAxis3;
            this.fpChart3.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] {
            xyPlotArea3});
            this.fpChart3.Name = "fpChart3";
            this.fpChart3.Size = new System.Drawing.Size(516, 312);
            this.fpChart3.TabIndex = 144;
            this.fpChart3.Text = "fpChart_product_cdf";
            // 
            // fpSpread1
            // 
            this.fpSpread1.AccessibleDescription = "fpSpread1, Sheet1, Row 0, Column 0";
            this.fpSpread1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread1.Location = new System.Drawing.Point(16, 148);
            this.fpSpread1.Name = "fpSpread1";
            this.fpSpread1.Size = new System.Drawing.Size(224, 319);
            this.fpSpread1.TabIndex = 143;
            this.fpSpread1.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.fpSpread1_CellClick);
            // 
            // gbox_grad_factors
            // 
            this.gbox_grad_factors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_grad_factors.Controls.Add(this.numericUpDown4);
            this.gbox_grad_factors.Controls.Add(this.numericUpDown3);
            this.gbox_grad_factors.Controls.Add(this.numericUpDown2);
            this.gbox_grad_factors.Controls.Add(this.numericUpDown1);
            this.gbox_grad_factors.Controls.Add(this.label51);
            this.gbox_grad_factors.Controls.Add(this.txtbox_combined_grad_factor);
            this.gbox_grad_factors.Controls.Add(this.txtbox_chocked_grad_factor_weighted);
            this.gbox_grad_factors.Controls.Add(this.txtbox_workindex_grad_factor_weighted);
            this.gbox_grad_factors.Controls.Add(this.txtbox_liner_grad_factor_weighted);
            this.gbox_grad_factors.Controls.Add(this.txtbox_speed_grad_factor_weighted);
            this.gbox_grad_factors.Controls.Add(this.label28);
            this.gbox_grad_factors.Controls.Add(this.txtbox_chocked_grad_factor);
            this.gbox_grad_factors.Controls.Add(this.txtbox_workindex_grad_factor);
            this.gbox_grad_factors.Controls.Add(this.label27);
            this.gbox_grad_factors.Controls.Add(this.txtbox_liner_grad_factor);
            this.gbox_grad_factors.Controls.Add(this.label29);
            this.gbox_grad_factors.Controls.Add(this.txtbox_speed_grad_factor);
            this.gbox_grad_factors.Controls.Add(this.label49);
            this.gbox_grad_factors.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbox_grad_factors.Location = new System.Drawing.Point(254, 4);
            this.gbox_grad_factors.Name = "gbox_grad_factors";
            this.gbox_grad_factors.Size = new System.Drawing.Size(516, 131);
            this.gbox_grad_factors.TabIndex = 134;
            this.gbox_grad_factors.TabStop = false;
            this.gbox_grad_factors.Text = "Gradation Pro-Rates";
            // 
            // numericUpDown4
            // 
            this.numericUpDown4.Enabled = false;
            this.numericUpDown4.Location = new System.Drawing.Point(219, 99);
            this.numericUpDown4.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDown4.Name = "numericUpDown4";
            this.numericUpDown4.Size = new System.Drawing.Size(80, 22);
            this.numericUpDown4.TabIndex = 146;
            this.numericUpDown4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown4.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // numericUpDown3
            // 
            this.numericUpDown3.Enabled = false;
            this.numericUpDown3.Location = new System.Drawing.Point(219, 73);
            this.numericUpDown3.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDown3.Name = "numericUpDown3";
            this.numericUpDown3.Size = new System.Drawing.Size(80, 22);
            this.numericUpDown3.TabIndex = 145;
            this.numericUpDown3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown3.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // numericUpDown2
            // 
            this.numericUpDown2.Enabled = false;
            this.numericUpDown2.Location = new System.Drawing.Point(219, 48);
            this.numericUpDown2.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Size = new System.Drawing.Size(80, 22);
            this.numericUpDown2.TabIndex = 144;
            this.numericUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown2.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Enabled = false;
            this.numericUpDown1.Location = new System.Drawing.Point(218, 22);
            this.numericUpDown1.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(80, 22);
            this.numericUpDown1.TabIndex = 143;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown1.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label51
            // 
            this.label51.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(415, 44);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(93, 13);
            this.label51.TabIndex = 142;
            this.label51.Text = "Combined factor";
            // 
            // txtbox_combined_grad_factor
            // 
            this.txtbox_combined_grad_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_combined_grad_factor.Location = new System.Drawing.Point(420, 60);
            this.txtbox_combined_grad_factor.Name = "txtbox_combined_grad_factor";
            this.txtbox_combined_grad_factor.ReadOnly = true;
            this.txtbox_combined_grad_factor.Size = new System.Drawing.Size(80, 22);
            this.txtbox_combined_grad_factor.TabIndex = 141;
            this.txtbox_combined_grad_factor.Text = "5.2";
            this.txtbox_combined_grad_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_chocked_grad_factor_weighted
            // 
            this.txtbox_chocked_grad_factor_weighted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_chocked_grad_factor_weighted.Location = new System.Drawing.Point(324, 99);
            this.txtbox_chocked_grad_factor_weighted.Name = "txtbox_chocked_grad_factor_weighted";
            this.txtbox_chocked_grad_factor_weighted.ReadOnly = true;
            this.txtbox_chocked_grad_factor_weighted.Size = new System.Drawing.Size(80, 22);
            this.txtbox_chocked_grad_factor_weighted.TabIndex = 140;
            this.txtbox_chocked_grad_factor_weighted.Text = "5.2";
            this.txtbox_chocked_grad_factor_weighted.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_workindex_grad_factor_weighted
            // 
            this.txtbox_workindex_grad_factor_weighted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_workindex_grad_factor_weighted.Location = new System.Drawing.Point(324, 22);
            this.txtbox_workindex_grad_factor_weighted.Name = "txtbox_workindex_grad_factor_weighted";
            this.txtbox_workindex_grad_factor_weighted.ReadOnly = true;
            this.txtbox_workindex_grad_factor_weighted.Size = new System.Drawing.Size(80, 22);
            this.txtbox_workindex_grad_factor_weighted.TabIndex = 139;
            this.txtbox_workindex_grad_factor_weighted.Text = "100";
            this.txtbox_workindex_grad_factor_weighted.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_liner_grad_factor_weighted
            // 
            this.txtbox_liner_grad_factor_weighted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_liner_grad_factor_weighted.Location = new System.Drawing.Point(324, 73);
            this.txtbox_liner_grad_factor_weighted.Name = "txtbox_liner_grad_factor_weighted";
            this.txtbox_liner_grad_factor_weighted.ReadOnly = true;
            this.txtbox_liner_grad_factor_weighted.Size = new System.Drawing.Size(80, 22);
            this.txtbox_liner_grad_factor_weighted.TabIndex = 138;
            this.txtbox_liner_grad_factor_weighted.Text = "5.2";
            this.txtbox_liner_grad_factor_weighted.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_speed_grad_factor_weighted
            // 
            this.txtbox_speed_grad_factor_weighted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_speed_grad_factor_weighted.Location = new System.Drawing.Point(324, 48);
            this.txtbox_speed_grad_factor_weighted.Name = "txtbox_speed_grad_factor_weighted";
            this.txtbox_speed_grad_factor_weighted.ReadOnly = true;
            this.txtbox_speed_grad_factor_weighted.Size = new System.Drawing.Size(80, 22);
            this.txtbox_speed_grad_factor_weighted.TabIndex = 137;
            this.txtbox_speed_grad_factor_weighted.Text = "19";
            this.txtbox_speed_grad_factor_weighted.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label28
            // 
            this.label28.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(13, 103);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(85, 13);
            this.label28.TabIndex = 131;
            this.label28.Text = "Chocked factor";
            // 
            // txtbox_chocked_grad_factor
            // 
            this.txtbox_chocked_grad_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_chocked_grad_factor.Location = new System.Drawing.Point(116, 99);
            this.txtbox_chocked_grad_factor.Name = "txtbox_chocked_grad_factor";
            this.txtbox_chocked_grad_factor.ReadOnly = true;
            this.txtbox_chocked_grad_factor.Size = new System.Drawing.Size(80, 22);
            this.txtbox_chocked_grad_factor.TabIndex = 132;
            this.txtbox_chocked_grad_factor.Text = "5.2";
            this.txtbox_chocked_grad_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_workindex_grad_factor
            // 
            this.txtbox_workindex_grad_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_workindex_grad_factor.Location = new System.Drawing.Point(116, 22);
            this.txtbox_workindex_grad_factor.Name = "txtbox_workindex_grad_factor";
            this.txtbox_workindex_grad_factor.ReadOnly = true;
            this.txtbox_workindex_grad_factor.Size = new System.Drawing.Size(80, 22);
            this.txtbox_workindex_grad_factor.TabIndex = 130;
            this.txtbox_workindex_grad_factor.Text = "100";
            this.txtbox_workindex_grad_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label27
            // 
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(13, 77);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(83, 13);
            this.label27.TabIndex = 127;
            this.label27.Text = "Liner/RR factor";
            // 
            // txtbox_liner_grad_factor
            // 
            this.txtbox_liner_grad_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_liner_grad_factor.Location = new System.Drawing.Point(116, 73);
            this.txtbox_liner_grad_factor.Name = "txtbox_liner_grad_factor";
            this.txtbox_liner_grad_factor.ReadOnly = true;
            this.txtbox_liner_grad_factor.Size = new System.Drawing.Size(80, 22);
            this.txtbox_liner_grad_factor.TabIndex = 128;
            this.txtbox_liner_grad_factor.Text = "5.2";
            this.txtbox_liner_grad_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label29
            // 
            this.label29.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(13, 27);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(99, 13);
            this.label29.TabIndex = 129;
            this.label29.Text = "Work index factor";
            // 
            // txtbox_speed_grad_factor
            // 
            this.txtbox_speed_grad_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_speed_grad_factor.Location = new System.Drawing.Point(116, 48);
            this.txtbox_speed_grad_factor.Name = "txtbox_speed_grad_factor";
            this.txtbox_speed_grad_factor.ReadOnly = true;
            this.txtbox_speed_grad_factor.Size = new System.Drawing.Size(80, 22);
            this.txtbox_speed_grad_factor.TabIndex = 126;
            this.txtbox_speed_grad_factor.Text = "19";
            this.txtbox_speed_grad_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label49
            // 
            this.label49.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(13, 52);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(72, 13);
            this.label49.TabIndex = 125;
            this.label49.Text = "Speed factor";
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.gbox_gradation);
            this.tabPage5.Controls.Add(this.gbox_power_results);
            this.tabPage5.Controls.Add(this.gbox_crusher_results);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(777, 497);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Results & Checks";
            // 
            // gbox_gradation
            // 
            this.gbox_gradation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_gradation.Controls.Add(this.lbl_percent_fines_check);
            this.gbox_gradation.Controls.Add(this.txtbox_feed_f80_mm2);
            this.gbox_gradation.Controls.Add(this.label35);
            this.gbox_gradation.Controls.Add(this.lbl_reduction_ratio_check);
            this.gbox_gradation.Controls.Add(this.txtBox_reduction_ratio);
            this.gbox_gradation.Controls.Add(this.label36);
            this.gbox_gradation.Controls.Add(this.txtBox_product_p80_mm);
            this.gbox_gradation.Controls.Add(this.label34);
            this.gbox_gradation.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbox_gradation.Location = new System.Drawing.Point(278, 0);
            this.gbox_gradation.Name = "gbox_gradation";
            this.gbox_gradation.Size = new System.Drawing.Size(492, 117);
            this.gbox_gradation.TabIndex = 133;
            this.gbox_gradation.TabStop = false;
            this.gbox_gradation.Text = "Gradation Results";
            // 
            // lbl_percent_fines_check
            // 
            this.lbl_percent_fines_check.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_percent_fines_check.AutoSize = true;
            this.lbl_percent_fines_check.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_percent_fines_check.Location = new System.Drawing.Point(54, 76);
            this.lbl_percent_fines_check.Name = "lbl_percent_fines_check";
            this.lbl_percent_fines_check.Size = new System.Drawing.Size(121, 17);
            this.lbl_percent_fines_check.TabIndex = 132;
            this.lbl_percent_fines_check.Text = "PERCENT FINES OK";
            // 
            // txtbox_feed_f80_mm2
            // 
            this.txtbox_feed_f80_mm2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_feed_f80_mm2.Location = new System.Drawing.Point(386, 23);
            this.txtbox_feed_f80_mm2.Name = "txtbox_feed_f80_mm2";
            this.txtbox_feed_f80_mm2.ReadOnly = true;
            this.txtbox_feed_f80_mm2.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_f80_mm2.TabIndex = 130;
            this.txtbox_feed_f80_mm2.Text = "100";
            this.txtbox_feed_f80_mm2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label35
            // 
            this.label35.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(283, 83);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(97, 13);
            this.label35.TabIndex = 127;
            this.label35.Text = "Reduction ratio, -";
            // 
            // lbl_reduction_ratio_check
            // 
            this.lbl_reduction_ratio_check.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_reduction_ratio_check.AutoSize = true;
            this.lbl_reduction_ratio_check.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_reduction_ratio_check.Location = new System.Drawing.Point(54, 40);
            this.lbl_reduction_ratio_check.Name = "lbl_reduction_ratio_check";
            this.lbl_reduction_ratio_check.Size = new System.Drawing.Size(140, 17);
            this.lbl_reduction_ratio_check.TabIndex = 131;
            this.lbl_reduction_ratio_check.Text = "REDUCTION RATIO OK";
            // 
            // txtBox_reduction_ratio
            // 
            this.txtBox_reduction_ratio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_reduction_ratio.Location = new System.Drawing.Point(386, 79);
            this.txtBox_reduction_ratio.Name = "txtBox_reduction_ratio";
            this.txtBox_reduction_ratio.ReadOnly = true;
            this.txtBox_reduction_ratio.Size = new System.Drawing.Size(90, 22);
            this.txtBox_reduction_ratio.TabIndex = 128;
            this.txtBox_reduction_ratio.Text = "5.2";
            this.txtBox_reduction_ratio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label36
            // 
            this.label36.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(283, 27);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(77, 13);
            this.label36.TabIndex = 129;
            this.label36.Text = "Feed F80, mm";
            // 
            // txtBox_product_p80_mm
            // 
            this.txtBox_product_p80_mm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_product_p80_mm.Location = new System.Drawing.Point(386, 51);
            this.txtBox_product_p80_mm.Name = "txtBox_product_p80_mm";
            this.txtBox_product_p80_mm.ReadOnly = true;
            this.txtBox_product_p80_mm.Size = new System.Drawing.Size(90, 22);
            this.txtBox_product_p80_mm.TabIndex = 126;
            this.txtBox_product_p80_mm.Text = "19";
            this.txtBox_product_p80_mm.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label34
            // 
            this.label34.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(283, 55);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(92, 13);
            this.label34.TabIndex = 125;
            this.label34.Text = "Product P80, mm";
            // 
            // gbox_power_results
            // 
            this.gbox_power_results.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_power_results.Controls.Add(this.label46);
            this.gbox_power_results.Controls.Add(this.label48);
            this.gbox_power_results.Controls.Add(this.txtBox_average_power_hp);
            this.gbox_power_results.Controls.Add(this.txtBox_peak_power_hp);
            this.gbox_power_results.Controls.Add(this.label45);
            this.gbox_power_results.Controls.Add(this.txtBox_peak_power_percent);
            this.gbox_power_results.Controls.Add(this.label47);
            this.gbox_power_results.Controls.Add(this.txtBox_average_power_percent);
            this.gbox_power_results.Controls.Add(this.txtBox_average_power_kw);
            this.gbox_power_results.Controls.Add(this.txtBox_peak_power_kw);
            this.gbox_power_results.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbox_power_results.Location = new System.Drawing.Point(278, 123);
            this.gbox_power_results.Name = "gbox_power_results";
            this.gbox_power_results.Size = new System.Drawing.Size(329, 179);
            this.gbox_power_results.TabIndex = 124;
            this.gbox_power_results.TabStop = false;
            this.gbox_power_results.Text = "Power Results";
            // 
            // label46
            // 
            this.label46.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label46.AutoSize = true;
            this.label46.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label46.Location = new System.Drawing.Point(17, 87);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(103, 13);
            this.label46.TabIndex = 47;
            this.label46.Text = "Average Power, hp";
            // 
            // label48
            // 
            this.label48.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label48.AutoSize = true;
            this.label48.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label48.Location = new System.Drawing.Point(17, 114);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(86, 13);
            this.label48.TabIndex = 48;
            this.label48.Text = "Peak Power, hp";
            // 
            // txtBox_average_power_hp
            // 
            this.txtBox_average_power_hp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_average_power_hp.Location = new System.Drawing.Point(129, 84);
            this.txtBox_average_power_hp.Name = "txtBox_average_power_hp";
            this.txtBox_average_power_hp.ReadOnly = true;
            this.txtBox_average_power_hp.Size = new System.Drawing.Size(90, 22);
            this.txtBox_average_power_hp.TabIndex = 50;
            this.txtBox_average_power_hp.Text = "270";
            this.txtBox_average_power_hp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBox_peak_power_hp
            // 
            this.txtBox_peak_power_hp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_peak_power_hp.Location = new System.Drawing.Point(129, 112);
            this.txtBox_peak_power_hp.Name = "txtBox_peak_power_hp";
            this.txtBox_peak_power_hp.ReadOnly = true;
            this.txtBox_peak_power_hp.Size = new System.Drawing.Size(90, 22);
            this.txtBox_peak_power_hp.TabIndex = 49;
            this.txtBox_peak_power_hp.Text = "297";
            this.txtBox_peak_power_hp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label45
            // 
            this.label45.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label45.AutoSize = true;
            this.label45.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label45.Location = new System.Drawing.Point(17, 30);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(106, 13);
            this.label45.TabIndex = 39;
            this.label45.Text = "Average Power, kW";
            // 
            // txtBox_peak_power_percent
            // 
            this.txtBox_peak_power_percent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_peak_power_percent.Location = new System.Drawing.Point(225, 111);
            this.txtBox_peak_power_percent.Name = "txtBox_peak_power_percent";
            this.txtBox_peak_power_percent.ReadOnly = true;
            this.txtBox_peak_power_percent.Size = new System.Drawing.Size(80, 22);
            this.txtBox_peak_power_percent.TabIndex = 49;
            this.txtBox_peak_power_percent.Text = "1.15";
            this.txtBox_peak_power_percent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label47
            // 
            this.label47.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label47.AutoSize = true;
            this.label47.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label47.Location = new System.Drawing.Point(17, 57);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(89, 13);
            this.label47.TabIndex = 41;
            this.label47.Text = "Peak Power, kW";
            // 
            // txtBox_average_power_percent
            // 
            this.txtBox_average_power_percent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_average_power_percent.Location = new System.Drawing.Point(225, 83);
            this.txtBox_average_power_percent.Name = "txtBox_average_power_percent";
            this.txtBox_average_power_percent.ReadOnly = true;
            this.txtBox_average_power_percent.Size = new System.Drawing.Size(80, 22);
            this.txtBox_average_power_percent.TabIndex = 47;
            this.txtBox_average_power_percent.Text = "1.15";
            this.txtBox_average_power_percent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBox_average_power_kw
            // 
            this.txtBox_average_power_kw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_average_power_kw.Location = new System.Drawing.Point(129, 27);
            this.txtBox_average_power_kw.Name = "txtBox_average_power_kw";
            this.txtBox_average_power_kw.ReadOnly = true;
            this.txtBox_average_power_kw.Size = new System.Drawing.Size(90, 22);
            this.txtBox_average_power_kw.TabIndex = 46;
            this.txtBox_average_power_kw.Text = "270";
            this.txtBox_average_power_kw.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBox_peak_power_kw
            // 
            this.txtBox_peak_power_kw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox_peak_power_kw.Location = new System.Drawing.Point(129, 55);
            this.txtBox_peak_power_kw.Name = "txtBox_peak_power_kw";
            this.txtBox_peak_power_kw.ReadOnly = true;
            this.txtBox_peak_power_kw.Size = new System.Drawing.Size(90, 22);
            this.txtBox_peak_power_kw.TabIndex = 44;
            this.txtBox_peak_power_kw.Text = "297";
            this.txtBox_peak_power_kw.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbox_crusher_results
            // 
            this.gbox_crusher_results.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_crusher_results.Controls.Add(this.txtbox_combined_cap_factor);
            this.gbox_crusher_results.Controls.Add(this.label50);
            this.gbox_crusher_results.Controls.Add(this.txtbox_application_cap_factor);
            this.gbox_crusher_results.Controls.Add(this.txtbox_workindex_cap_factor);
            this.gbox_crusher_results.Controls.Add(this.txtbox_clay_cap_factor);
            this.gbox_crusher_results.Controls.Add(this.txtbox_fines_cap_factor);
            this.gbox_crusher_results.Controls.Add(this.txtbox_speed_cap_factor);
            this.gbox_crusher_results.Controls.Add(this.txtbox_density_cap_factor);
            this.gbox_crusher_results.Controls.Add(this.lbl_capacity_message);
            this.gbox_crusher_results.Controls.Add(this.label26);
            this.gbox_crusher_results.Controls.Add(this.label25);
            this.gbox_crusher_results.Controls.Add(this.txtbox_max_crusher_capacity);
            this.gbox_crusher_results.Controls.Add(this.label40);
            this.gbox_crusher_results.Controls.Add(this.label41);
            this.gbox_crusher_results.Controls.Add(this.label42);
            this.gbox_crusher_results.Controls.Add(this.label43);
            this.gbox_crusher_results.Controls.Add(this.label44);
            this.gbox_crusher_results.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbox_crusher_results.Location = new System.Drawing.Point(8, 0);
            this.gbox_crusher_results.Name = "gbox_crusher_results";
            this.gbox_crusher_results.Size = new System.Drawing.Size(264, 290);
            this.gbox_crusher_results.TabIndex = 123;
            this.gbox_crusher_results.TabStop = false;
            this.gbox_crusher_results.Text = "Crusher Capacity Results";
            // 
            // txtbox_combined_cap_factor
            // 
            this.txtbox_combined_cap_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_combined_cap_factor.Location = new System.Drawing.Point(157, 118);
            this.txtbox_combined_cap_factor.Name = "txtbox_combined_cap_factor";
            this.txtbox_combined_cap_factor.ReadOnly = true;
            this.txtbox_combined_cap_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_combined_cap_factor.TabIndex = 62;
            this.txtbox_combined_cap_factor.Text = "1.07";
            this.txtbox_combined_cap_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label50
            // 
            this.label50.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(17, 121);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(93, 13);
            this.label50.TabIndex = 61;
            this.label50.Text = "Combined factor";
            // 
            // txtbox_application_cap_factor
            // 
            this.txtbox_application_cap_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_application_cap_factor.Location = new System.Drawing.Point(157, 254);
            this.txtbox_application_cap_factor.Name = "txtbox_application_cap_factor";
            this.txtbox_application_cap_factor.ReadOnly = true;
            this.txtbox_application_cap_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_application_cap_factor.TabIndex = 60;
            this.txtbox_application_cap_factor.Text = "0.86";
            this.txtbox_application_cap_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_workindex_cap_factor
            // 
            this.txtbox_workindex_cap_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_workindex_cap_factor.Location = new System.Drawing.Point(157, 227);
            this.txtbox_workindex_cap_factor.Name = "txtbox_workindex_cap_factor";
            this.txtbox_workindex_cap_factor.ReadOnly = true;
            this.txtbox_workindex_cap_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_workindex_cap_factor.TabIndex = 59;
            this.txtbox_workindex_cap_factor.Text = "0.0";
            this.txtbox_workindex_cap_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_clay_cap_factor
            // 
            this.txtbox_clay_cap_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_clay_cap_factor.Location = new System.Drawing.Point(157, 200);
            this.txtbox_clay_cap_factor.Name = "txtbox_clay_cap_factor";
            this.txtbox_clay_cap_factor.ReadOnly = true;
            this.txtbox_clay_cap_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_clay_cap_factor.TabIndex = 58;
            this.txtbox_clay_cap_factor.Text = "0.0";
            this.txtbox_clay_cap_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_fines_cap_factor
            // 
            this.txtbox_fines_cap_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_fines_cap_factor.Location = new System.Drawing.Point(157, 173);
            this.txtbox_fines_cap_factor.Name = "txtbox_fines_cap_factor";
            this.txtbox_fines_cap_factor.ReadOnly = true;
            this.txtbox_fines_cap_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_fines_cap_factor.TabIndex = 57;
            this.txtbox_fines_cap_factor.Text = "0.0";
            this.txtbox_fines_cap_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_speed_cap_factor
            // 
            this.txtbox_speed_cap_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_speed_cap_factor.Location = new System.Drawing.Point(157, 146);
            this.txtbox_speed_cap_factor.Name = "txtbox_speed_cap_factor";
            this.txtbox_speed_cap_factor.ReadOnly = true;
            this.txtbox_speed_cap_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_speed_cap_factor.TabIndex = 56;
            this.txtbox_speed_cap_factor.Text = "1.0";
            this.txtbox_speed_cap_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtbox_density_cap_factor
            // 
            this.txtbox_density_cap_factor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_density_cap_factor.Location = new System.Drawing.Point(157, 91);
            this.txtbox_density_cap_factor.Name = "txtbox_density_cap_factor";
            this.txtbox_density_cap_factor.ReadOnly = true;
            this.txtbox_density_cap_factor.Size = new System.Drawing.Size(90, 22);
            this.txtbox_density_cap_factor.TabIndex = 55;
            this.txtbox_density_cap_factor.Text = "1.07";
            this.txtbox_density_cap_factor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_capacity_message
            // 
            this.lbl_capacity_message.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_capacity_message.AutoSize = true;
            this.lbl_capacity_message.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_capacity_message.Location = new System.Drawing.Point(71, 24);
            this.lbl_capacity_message.Name = "lbl_capacity_message";
            this.lbl_capacity_message.Size = new System.Drawing.Size(114, 17);
            this.lbl_capacity_message.TabIndex = 54;
            this.lbl_capacity_message.Text = "CRUSHER SIZE OK";
            // 
            // label26
            // 
            this.label26.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(17, 257);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(99, 13);
            this.label26.TabIndex = 53;
            this.label26.Text = "Application factor";
            // 
            // label25
            // 
            this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(17, 230);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(99, 13);
            this.label25.TabIndex = 52;
            this.label25.Text = "Work index factor";
            // 
            // txtbox_max_crusher_capacity
            // 
            this.txtbox_max_crusher_capacity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_max_crusher_capacity.Location = new System.Drawing.Point(157, 56);
            this.txtbox_max_crusher_capacity.Name = "txtbox_max_crusher_capacity";
            this.txtbox_max_crusher_capacity.ReadOnly = true;
            this.txtbox_max_crusher_capacity.Size = new System.Drawing.Size(90, 22);
            this.txtbox_max_crusher_capacity.TabIndex = 51;
            this.txtbox_max_crusher_capacity.Text = "600";
            this.txtbox_max_crusher_capacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label40
            // 
            this.label40.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label40.AutoSize = true;
            this.label40.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label40.Location = new System.Drawing.Point(17, 60);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(135, 13);
            this.label40.TabIndex = 39;
            this.label40.Text = "Maximum Capacity, mtph";
            // 
            // label41
            // 
            this.label41.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(17, 203);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(61, 13);
            this.label41.TabIndex = 50;
            this.label41.Text = "Clay factor";
            // 
            // label42
            // 
            this.label42.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label42.AutoSize = true;
            this.label42.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label42.Location = new System.Drawing.Point(17, 95);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(101, 13);
            this.label42.TabIndex = 41;
            this.label42.Text = "Input bulk density";
            // 
            // label43
            // 
            this.label43.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(17, 176);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(67, 13);
            this.label43.TabIndex = 48;
            this.label43.Text = "Fines factor";
            // 
            // label44
            // 
            this.label44.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label44.AutoSize = true;
            this.label44.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label44.Location = new System.Drawing.Point(17, 149);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(72, 13);
            this.label44.TabIndex = 43;
            this.label44.Text = "Speed factor";
            // 
            // tabPage6
            // 
            this.tabPage6.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage6.Controls.Add(this.fpSpread6);
            this.tabPage6.Controls.Add(this.fpSpread5);
            this.tabPage6.Controls.Add(this.fpSpread4);
            this.tabPage6.Controls.Add(this.fpSpread3);
            this.tabPage6.Controls.Add(this.fpSpread2);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(777, 497);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Gradation Configuration";
            // 
            // fpSpread6
            // 
            this.fpSpread6.AccessibleDescription = "fpSpread6, Very Hard, Row 0, Column 0";
            this.fpSpread6.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread6.Location = new System.Drawing.Point(570, 16);
            this.fpSpread6.Name = "fpSpread6";
            this.fpSpread6.Size = new System.Drawing.Size(158, 403);
            this.fpSpread6.TabIndex = 127;
            // 
            // fpSpread5
            // 
            this.fpSpread5.AccessibleDescription = "fpSpread5, Hard, Row 0, Column 0";
            this.fpSpread5.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread5.Location = new System.Drawing.Point(391, 16);
            this.fpSpread5.Name = "fpSpread5";
            this.fpSpread5.Size = new System.Drawing.Size(158, 403);
            this.fpSpread5.TabIndex = 126;
            // 
            // fpSpread4
            // 
            this.fpSpread4.AccessibleDescription = "fpSpread4, Medium-Hard, Row 0, Column 0";
            this.fpSpread4.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread4.Location = new System.Drawing.Point(230, 16);
            this.fpSpread4.Name = "fpSpread4";
            this.fpSpread4.Size = new System.Drawing.Size(155, 492);
            this.fpSpread4.TabIndex = 125;
            // 
            // fpSpread3
            // 
            this.fpSpread3.AccessibleDescription = "fpSpread3, Medium, Row 0, Column 0";
            this.fpSpread3.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread3.Location = new System.Drawing.Point(118, 16);
            this.fpSpread3.Name = "fpSpread3";
            this.fpSpread3.Size = new System.Drawing.Size(106, 492);
            this.fpSpread3.TabIndex = 124;
            // 
            // fpSpread2
            // 
            this.fpSpread2.AccessibleDescription = "fpSpread2, Soft, Row 0, Column 0";
            this.fpSpread2.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread2.Location = new System.Drawing.Point(5, 16);
            this.fpSpread2.Name = "fpSpread2";
            this.fpSpread2.Size = new System.Drawing.Size(107, 492);
            this.fpSpread2.TabIndex = 123;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(777, 497);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Liner Configuration";
            // 
            // HelpPage
            // 
            this.HelpPage.Location = new System.Drawing.Point(4, 22);
            this.HelpPage.Name = "HelpPage";
            this.HelpPage.Size = new System.Drawing.Size(777, 497);
            this.HelpPage.TabIndex = 6;
            this.HelpPage.Text = "Help";
            this.HelpPage.UseVisualStyleBackColor = true;
            // 
            // but_apply1
            // 
            this.but_apply1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.but_apply1.Location = new System.Drawing.Point(703, 533);
            this.but_apply1.Name = "but_apply1";
            this.but_apply1.Size = new System.Drawing.Size(75, 23);
            this.but_apply1.TabIndex = 5;
            this.but_apply1.Text = "Apply";
            this.but_apply1.UseVisualStyleBackColor = true;
            this.but_apply1.Click += new System.EventHandler(this.but_apply1_Click);
            // 
            // but_OK1
            // 
            this.but_OK1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.but_OK1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.but_OK1.Location = new System.Drawing.Point(541, 533);
            this.but_OK1.Name = "but_OK1";
            this.but_OK1.Size = new System.Drawing.Size(75, 23);
            this.but_OK1.TabIndex = 7;
            this.but_OK1.Text = "OK";
            this.but_OK1.UseVisualStyleBackColor = true;
            this.but_OK1.Click += new System.EventHandler(this.but_OK1_Click);
            // 
            // but_cancel3
            // 
            this.but_cancel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.but_cancel3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.but_cancel3.Location = new System.Drawing.Point(622, 533);
            this.but_cancel3.Name = "but_cancel3";
            this.but_cancel3.Size = new System.Drawing.Size(75, 23);
            this.but_cancel3.TabIndex = 6;
            this.but_cancel3.Text = "Cancel";
            this.but_cancel3.UseVisualStyleBackColor = true;
            this.but_cancel3.Click += new System.EventHandler(this.but_cancel3_Click);
            // 
            // JALTELINJawCrusherParameterForms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 564);
            this.Controls.Add(this.tabCrusher);
            this.Controls.Add(this.but_apply1);
            this.Controls.Add(this.but_cancel3);
            this.Controls.Add(this.but_OK1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "JALTELINJawCrusherParameters";
            this.Text = "DalbeNix Jaw Crusher";
            this.Load += new System.EventHandler(this.JALTELINJawCrusherParameters_Load);
            this.tabCrusher.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_design_factor)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbox_Capacity.ResumeLayout(false);
            this.gbox_Capacity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_number_crushers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_runtime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_availability)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.gbox_Material.ResumeLayout(false);
            this.gbox_Material.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).EndInit();
            this.gbox_grad_factors.ResumeLayout(false);
            this.gbox_grad_factors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.tabPage5.ResumeLayout(false);
            this.gbox_gradation.ResumeLayout(false);
            this.gbox_gradation.PerformLayout();
            this.gbox_power_results.ResumeLayout(false);
            this.gbox_power_results.PerformLayout();
            this.gbox_crusher_results.ResumeLayout(false);
            this.gbox_crusher_results.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabCrusher;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox gbox_Capacity;
        private System.Windows.Forms.NumericUpDown numUpDown_design_factor;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label12;
        public System.Windows.Forms.TextBox txtbox_design_capacity_mtpd;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.TextBox txtbox_simulation_dry_feedrate_mtph;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button but_apply1;
        private System.Windows.Forms.Button but_OK1;
        private System.Windows.Forms.Button but_cancel3;
        public System.Windows.Forms.TextBox txtbox_design_capacity_mtpa;
        private System.Windows.Forms.NumericUpDown numUpDown_availability;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label37;
        public System.Windows.Forms.TextBox txtbox_design_capacity_stph;
        public System.Windows.Forms.TextBox txtbox_design_capacity_stpa;
        public System.Windows.Forms.TextBox txtbox_design_capacity_stpd;
        private System.Windows.Forms.NumericUpDown numUpDown_runtime;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label55;
        public System.Windows.Forms.TextBox txtbox_fines_factor;
        private System.Windows.Forms.GroupBox gbox_grad_factors;
        private System.Windows.Forms.NumericUpDown numericUpDown4;
        private System.Windows.Forms.NumericUpDown numericUpDown3;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.Label label51;
        public System.Windows.Forms.TextBox txtbox_combined_grad_factor;
        public System.Windows.Forms.TextBox txtbox_chocked_grad_factor_weighted;
        public System.Windows.Forms.TextBox txtbox_workindex_grad_factor_weighted;
        public System.Windows.Forms.TextBox txtbox_liner_grad_factor_weighted;
        public System.Windows.Forms.TextBox txtbox_speed_grad_factor_weighted;
        private System.Windows.Forms.Label label28;
        public System.Windows.Forms.TextBox txtbox_chocked_grad_factor;
        public System.Windows.Forms.TextBox txtbox_workindex_grad_factor;
        private System.Windows.Forms.Label label27;
        public System.Windows.Forms.TextBox txtbox_liner_grad_factor;
        private System.Windows.Forms.Label label29;
        public System.Windows.Forms.TextBox txtbox_speed_grad_factor;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox gbox_gradation;
        private System.Windows.Forms.Label lbl_percent_fines_check;
        public System.Windows.Forms.TextBox txtbox_feed_f80_mm2;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label lbl_reduction_ratio_check;
        public System.Windows.Forms.TextBox txtBox_reduction_ratio;
        private System.Windows.Forms.Label label36;
        public System.Windows.Forms.TextBox txtBox_product_p80_mm;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.GroupBox gbox_power_results;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label48;
        public System.Windows.Forms.TextBox txtBox_average_power_hp;
        public System.Windows.Forms.TextBox txtBox_peak_power_hp;
        private System.Windows.Forms.Label label45;
        public System.Windows.Forms.TextBox txtBox_peak_power_percent;
        private System.Windows.Forms.Label label47;
        public System.Windows.Forms.TextBox txtBox_average_power_percent;
        public System.Windows.Forms.TextBox txtBox_average_power_kw;
        public System.Windows.Forms.TextBox txtBox_peak_power_kw;
        private System.Windows.Forms.GroupBox gbox_crusher_results;
        public System.Windows.Forms.TextBox txtbox_combined_cap_factor;
        private System.Windows.Forms.Label label50;
        public System.Windows.Forms.TextBox txtbox_application_cap_factor;
        public System.Windows.Forms.TextBox txtbox_workindex_cap_factor;
        public System.Windows.Forms.TextBox txtbox_clay_cap_factor;
        public System.Windows.Forms.TextBox txtbox_fines_cap_factor;
        public System.Windows.Forms.TextBox txtbox_speed_cap_factor;
        public System.Windows.Forms.TextBox txtbox_density_cap_factor;
        private System.Windows.Forms.Label lbl_capacity_message;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;
        public System.Windows.Forms.TextBox txtbox_max_crusher_capacity;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TabPage tabPage4;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1;
        private FarPoint.Win.Spread.FpSpread fpSpread5;
        private FarPoint.Win.Spread.FpSpread fpSpread4;
        private FarPoint.Win.Spread.FpSpread fpSpread3;
        private FarPoint.Win.Spread.FpSpread fpSpread2;
        private FarPoint.Win.Spread.SheetView fpSpread3_Sheet1;
        private FarPoint.Win.Spread.SheetView fpSpread2_Sheet1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label53;
        public System.Windows.Forms.ComboBox cmbBox_crusher_model;
        private System.Windows.Forms.GroupBox groupBox4;
        private FarPoint.Win.Chart.FpChart fpChart2;
        private System.Windows.Forms.GroupBox groupBox3;
        private FarPoint.Win.Chart.FpChart fpChart1;
        private System.Windows.Forms.GroupBox gbox_Material;
        public System.Windows.Forms.ComboBox cmbBox_material_type;
        public System.Windows.Forms.TextBox txtbox_design_ucs;
        private System.Windows.Forms.Label label22;
        public System.Windows.Forms.TextBox txtbox_design_abrasion;
        private System.Windows.Forms.Label label21;
        public System.Windows.Forms.TextBox txtbox_design_crusher_bond;
        private System.Windows.Forms.Label label20;
        public System.Windows.Forms.TextBox txtbox_bulk_density;
        private System.Windows.Forms.Label label19;
        public System.Windows.Forms.TextBox txtbox_specific_gravity;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        public System.Windows.Forms.TextBox txtbox_feed_clay;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label13;
        public System.Windows.Forms.TextBox txtbox_feed_f80_mm;
        public System.Windows.Forms.TextBox txtbox_feed_moisture;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        public System.Windows.Forms.TextBox txtbox_feed_f100_mm;
        public System.Windows.Forms.ComboBox cmbBox_CSS;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox textBox_hardness_category;
        public System.Windows.Forms.TextBox textBox_max_crusher_workindex;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private FarPoint.Win.Chart.FpChart fpChart3;
        private FarPoint.Win.Spread.FpSpread fpSpread1;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet2;
        private FarPoint.Win.Spread.FpSpread fpSpread6;
        private FarPoint.Win.Spread.SheetView fpSpread4_Sheet1;
        private FarPoint.Win.Spread.SheetView fpSpread5_Sheet1;
        private FarPoint.Win.Spread.SheetView fpSpread6_Sheet1;
        private FarPoint.Win.Spread.SheetView fpSpread6_Hard;
        private FarPoint.Win.Spread.SheetView fpSpread5_Hard;
        private FarPoint.Win.Spread.SheetView fpSpread4_Medium;
        private FarPoint.Win.Spread.SheetView fpSpread3_Soft;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBox_recommended_capacity;
        private System.Windows.Forms.TextBox textBox_recommend_top_size;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label_top_size_capacity;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_design_capacity_mtph;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numUpDown_number_crushers;
        private System.Windows.Forms.TabPage HelpPage;
    }
}
