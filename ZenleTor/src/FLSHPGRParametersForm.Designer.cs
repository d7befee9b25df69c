namespace ZenleTor
{
    partial class FLSHPGRParametersForm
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
            FarPoint.Win.Chart.LegendArea legendArea1 = new FarPoint.Win.Chart.LegendArea();
            FarPoint.Win.Chart.XYPlotArea xyPlotArea1 = new FarPoint.Win.Chart.XYPlotArea();
            FarPoint.Win.Chart.Wall wall1 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.Wall wall2 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.DirectionalLight directionalLight1 = new FarPoint.Win.Chart.DirectionalLight();
            FarPoint.Win.Chart.Wall wall3 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.ValueAxis valueAxis1 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.ValueAxis valueAxis2 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.IndexAxis indexAxis1 = new FarPoint.Win.Chart.IndexAxis();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FLSHPGRParametersForm));
            FarPoint.Win.Chart.LegendArea legendArea2 = new FarPoint.Win.Chart.LegendArea();
            FarPoint.Win.Chart.XYPlotArea xyPlotArea2 = new FarPoint.Win.Chart.XYPlotArea();
            FarPoint.Win.Chart.Wall wall4 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.Wall wall5 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.DirectionalLight directionalLight2 = new FarPoint.Win.Chart.DirectionalLight();
            FarPoint.Win.Chart.Wall wall6 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.ValueAxis valueAxis3 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.ValueAxis valueAxis4 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.IndexAxis indexAxis2 = new FarPoint.Win.Chart.IndexAxis();
            this.fpChart2 = new FarPoint.Win.Chart.FpChart();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxMdot = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.cmbBox_crusher_model = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtbox_design_capacity_mtph = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBox_reduction_ratio = new System.Windows.Forms.TextBox();
            this.numUpDown_num_crushers = new System.Windows.Forms.NumericUpDown();
            this.numUpDown_runtime = new System.Windows.Forms.NumericUpDown();
            this.txtbox_simulation_dry_feedrate_mtph = new System.Windows.Forms.TextBox();
            this.numUpDown_availability = new System.Windows.Forms.NumericUpDown();
            this.txtbox_design_capacity_mtpa = new System.Windows.Forms.TextBox();
            this.label57 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtbox_design_capacity_mtpd = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.fpSpread2 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("groupBox6.Controls"));
            this.fpSpread2_Sheet1 = this.fpSpread2.GetSheet(0);
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.fpChart3 = new FarPoint.Win.Chart.FpChart();
            this.gbox_RR_parameters = new System.Windows.Forms.GroupBox();
            this.numUpDown_rr_alpha = new System.Windows.Forms.NumericUpDown();
            this.numUpDown_rr_d80 = new System.Windows.Forms.NumericUpDown();
            this.labelParameter1 = new System.Windows.Forms.Label();
            this.labelParameter2 = new System.Windows.Forms.Label();
            this.fpSpread1 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage2.Controls"));
            this.fpSpread1_Sheet2 = this.fpSpread1.GetSheet(0);
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.gbox_Material = new System.Windows.Forms.GroupBox();
            this.textBox_max_crusher_workindex = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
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
            this.but_apply1 = new System.Windows.Forms.Button();
            this.but_cancel1 = new System.Windows.Forms.Button();
            this.but_OK1 = new System.Windows.Forms.Button();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_crushers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_runtime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_availability)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.gbox_RR_parameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_alpha)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_d80)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.gbox_Material.SuspendLayout();
            this.SuspendLayout();
            // 
            // fpChart2
            // 
            this.fpChart2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpChart2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart2.Location = new System.Drawing.Point(6, 15);
            legendArea1.AlignmentX = 0.95F;
            legendArea1.AlignmentY = 1F;
            legendArea1.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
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
            xyPlotArea1.Size = new System.Drawing.SizeF(0.8270274F, 0.6887153F);
            valueAxis1.AutoMaximum = false;
            valueAxis1.AutoMinimum = false;
            valueAxis1.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis1.Logarithmic = true;
            valueAxis1.MajorUnit = 10D;
            valueAxis1.Maximum = 200D;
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
            valueAxis2.TitleTextDirection = FarPoint.Win.Chart.TextDirection.Rotate270Degree;
            xyPlotArea1.YAxes.Clear();
            xyPlotArea1.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis2});
            xyPlotArea1.ZAxis = indexAxis1;
            this.fpChart2.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] {
            xyPlotArea1});
            this.fpChart2.Name = "fpChart2";
            this.fpChart2.Size = new System.Drawing.Size(442, 311);
            this.fpChart2.TabIndex = 119;
            this.fpChart2.Text = "fpChart_product_cdf";
            this.fpChart2.Click += new System.EventHandler(this.fpChart2_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.fpChart2);
            this.groupBox4.Location = new System.Drawing.Point(309, 16);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(454, 332);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Size Distibution";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxMdot);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label53);
            this.groupBox1.Controls.Add(this.cmbBox_crusher_model);
            this.groupBox1.Location = new System.Drawing.Point(6, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 80);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Crusher Selection";
            // 
            // textBoxMdot
            // 
            this.textBoxMdot.Location = new System.Drawing.Point(186, 44);
            this.textBoxMdot.Name = "textBoxMdot";
            this.textBoxMdot.Size = new System.Drawing.Size(90, 22);
            this.textBoxMdot.TabIndex = 1;
            this.textBoxMdot.Text = "250";
            this.textBoxMdot.TextChanged += new System.EventHandler(this.textBoxMdot_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(10, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(150, 13);
            this.label5.TabIndex = 46;
            this.label5.Text = "SpecificThroughput, ts/hm3";
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label53.Location = new System.Drawing.Point(9, 20);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(97, 13);
            this.label53.TabIndex = 41;
            this.label53.Text = "Crusher Selection";
            // 
            // cmbBox_crusher_model
            // 
            this.cmbBox_crusher_model.BackColor = System.Drawing.SystemColors.Window;
            this.cmbBox_crusher_model.DisplayMember = "1";
            this.cmbBox_crusher_model.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_crusher_model.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbBox_crusher_model.FormattingEnabled = true;
            this.cmbBox_crusher_model.Items.AddRange(new object[] {
            "S360",
            "S900",
            "F1300",
            "F1600",
            "F2500",
            "F3200",
            "F3900",
            "F5000",
            "F6000"});
            this.cmbBox_crusher_model.Location = new System.Drawing.Point(186, 17);
            this.cmbBox_crusher_model.Name = "cmbBox_crusher_model";
            this.cmbBox_crusher_model.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbBox_crusher_model.Size = new System.Drawing.Size(90, 21);
            this.cmbBox_crusher_model.TabIndex = 0;
            this.cmbBox_crusher_model.Text = "S360";
            this.cmbBox_crusher_model.SelectedIndexChanged += new System.EventHandler(this.cmbBox_crusher_model_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtbox_design_capacity_mtph);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtBox_reduction_ratio);
            this.groupBox2.Controls.Add(this.numUpDown_num_crushers);
            this.groupBox2.Controls.Add(this.numUpDown_runtime);
            this.groupBox2.Controls.Add(this.txtbox_simulation_dry_feedrate_mtph);
            this.groupBox2.Controls.Add(this.numUpDown_availability);
            this.groupBox2.Controls.Add(this.txtbox_design_capacity_mtpa);
            this.groupBox2.Controls.Add(this.label57);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.txtbox_design_capacity_mtpd);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Location = new System.Drawing.Point(6, 102);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(285, 246);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Design Capacity";
            // 
            // txtbox_design_capacity_mtph
            // 
            this.txtbox_design_capacity_mtph.Location = new System.Drawing.Point(186, 49);
            this.txtbox_design_capacity_mtph.Name = "txtbox_design_capacity_mtph";
            this.txtbox_design_capacity_mtph.ReadOnly = true;
            this.txtbox_design_capacity_mtph.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtbox_design_capacity_mtph.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_capacity_mtph.TabIndex = 151;
            this.txtbox_design_capacity_mtph.Text = "600";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(121, 13);
            this.label1.TabIndex = 152;
            this.label1.Text = "Design Feed Rate, tph";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 214);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 13);
            this.label4.TabIndex = 150;
            this.label4.Text = "Reduction Ratio";
            // 
            // txtBox_reduction_ratio
            // 
            this.txtBox_reduction_ratio.Location = new System.Drawing.Point(186, 211);
            this.txtBox_reduction_ratio.Name = "txtBox_reduction_ratio";
            this.txtBox_reduction_ratio.ReadOnly = true;
            this.txtBox_reduction_ratio.Size = new System.Drawing.Size(90, 22);
            this.txtBox_reduction_ratio.TabIndex = 6;
            this.txtBox_reduction_ratio.Text = "0";
            // 
            // numUpDown_num_crushers
            // 
            this.numUpDown_num_crushers.Location = new System.Drawing.Point(186, 184);
            this.numUpDown_num_crushers.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numUpDown_num_crushers.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDown_num_crushers.Name = "numUpDown_num_crushers";
            this.numUpDown_num_crushers.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_num_crushers.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_num_crushers.TabIndex = 5;
            this.numUpDown_num_crushers.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDown_num_crushers.ValueChanged += new System.EventHandler(this.numUpDown_num_crushers_ValueChanged);
            // 
            // numUpDown_runtime
            // 
            this.numUpDown_runtime.DecimalPlaces = 2;
            this.numUpDown_runtime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numUpDown_runtime.Location = new System.Drawing.Point(186, 157);
            this.numUpDown_runtime.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numUpDown_runtime.Name = "numUpDown_runtime";
            this.numUpDown_runtime.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numUpDown_runtime.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_runtime.TabIndex = 4;
            this.numUpDown_runtime.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numUpDown_runtime.ValueChanged += new System.EventHandler(this.numUpDown_runtime_ValueChanged);
            // 
            // txtbox_simulation_dry_feedrate_mtph
            // 
            this.txtbox_simulation_dry_feedrate_mtph.Location = new System.Drawing.Point(186, 22);
            this.txtbox_simulation_dry_feedrate_mtph.Name = "txtbox_simulation_dry_feedrate_mtph";
            this.txtbox_simulation_dry_feedrate_mtph.ReadOnly = true;
            this.txtbox_simulation_dry_feedrate_mtph.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtbox_simulation_dry_feedrate_mtph.Size = new System.Drawing.Size(90, 22);
            this.txtbox_simulation_dry_feedrate_mtph.TabIndex = 0;
            this.txtbox_simulation_dry_feedrate_mtph.Text = "600";
            // 
            // numUpDown_availability
            // 
            this.numUpDown_availability.DecimalPlaces = 2;
            this.numUpDown_availability.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numUpDown_availability.Location = new System.Drawing.Point(186, 130);
            this.numUpDown_availability.Name = "numUpDown_availability";
            this.numUpDown_availability.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_availability.TabIndex = 3;
            this.numUpDown_availability.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numUpDown_availability.ValueChanged += new System.EventHandler(this.numUpDown_availability_ValueChanged);
            // 
            // txtbox_design_capacity_mtpa
            // 
            this.txtbox_design_capacity_mtpa.Location = new System.Drawing.Point(186, 103);
            this.txtbox_design_capacity_mtpa.Name = "txtbox_design_capacity_mtpa";
            this.txtbox_design_capacity_mtpa.ReadOnly = true;
            this.txtbox_design_capacity_mtpa.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtbox_design_capacity_mtpa.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_capacity_mtpa.TabIndex = 2;
            this.txtbox_design_capacity_mtpa.Text = "600";
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(10, 25);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(128, 13);
            this.label57.TabIndex = 138;
            this.label57.Text = "Nominal Feed Rate, tph";
            this.label57.Click += new System.EventHandler(this.label57_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(9, 106);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(132, 13);
            this.label14.TabIndex = 146;
            this.label14.Text = "Annual Design Rate, tpa";
            // 
            // txtbox_design_capacity_mtpd
            // 
            this.txtbox_design_capacity_mtpd.Location = new System.Drawing.Point(186, 76);
            this.txtbox_design_capacity_mtpd.Name = "txtbox_design_capacity_mtpd";
            this.txtbox_design_capacity_mtpd.ReadOnly = true;
            this.txtbox_design_capacity_mtpd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtbox_design_capacity_mtpd.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_capacity_mtpd.TabIndex = 1;
            this.txtbox_design_capacity_mtpd.Text = "600";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(9, 79);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(121, 13);
            this.label12.TabIndex = 144;
            this.label12.Text = "Daily Design Rate, tpd";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 186);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(112, 13);
            this.label11.TabIndex = 143;
            this.label11.Text = "Number Of Crushers";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 132);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 13);
            this.label9.TabIndex = 141;
            this.label9.Text = "Availability, %";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 159);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(105, 13);
            this.label10.TabIndex = 142;
            this.label10.Text = "Daily Run Time, hrs";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(12, 16);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(774, 482);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.groupBox6);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(766, 456);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Crusher Selection";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.fpSpread2);
            this.groupBox6.Location = new System.Drawing.Point(308, 354);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(449, 96);
            this.groupBox6.TabIndex = 3;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Motor Speed Table";
            // 
            // fpSpread2
            // 
            this.fpSpread2.AccessibleDescription = "fpSpread2, Sheet1, Row 0, Column 0";
            this.fpSpread2.Font = new System.Drawing.Font("Calibri", 11F);
            this.fpSpread2.Location = new System.Drawing.Point(6, 18);
            this.fpSpread2.Name = "fpSpread2";
            this.fpSpread2.Size = new System.Drawing.Size(442, 54);
            this.fpSpread2.TabIndex = 0;
            this.fpSpread2.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.fpSpread2_CellClick);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new System.Drawing.Point(6, 354);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(285, 96);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Selection ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 43;
            this.label2.Text = "Crusher";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.gbox_RR_parameters);
            this.tabPage2.Controls.Add(this.fpSpread1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(766, 456);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Gradation Data";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.fpChart3);
            this.groupBox5.Location = new System.Drawing.Point(254, 23);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(499, 412);
            this.groupBox5.TabIndex = 148;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Product Size Distribution";
            // 
            // fpChart3
            // 
            this.fpChart3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpChart3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart3.Location = new System.Drawing.Point(10, 21);
            legendArea2.AlignmentX = 0.95F;
            legendArea2.AlignmentY = 1F;
            legendArea2.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
            legendArea2.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F);
            legendArea2.Vertical = false;
            this.fpChart3.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] {
            legendArea2});
            wall4.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F);
            wall4.Visible = true;
            xyPlotArea2.BackWall = wall4;
            wall5.Visible = true;
            xyPlotArea2.BottomWall = wall5;
            xyPlotArea2.Elevation = 15F;
            xyPlotArea2.GlobalAmbientLight = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            directionalLight2.AmbientColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight2.DiffuseColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            directionalLight2.DirectionX = 10F;
            directionalLight2.DirectionY = 20F;
            directionalLight2.DirectionZ = 30F;
            directionalLight2.SpecularColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            xyPlotArea2.Lights.Clear();
            xyPlotArea2.Lights.AddRange(new FarPoint.Win.Chart.Light[] {
            directionalLight2});
            xyPlotArea2.Projection = new FarPoint.Win.Chart.OrthogonalProjection();
            xyPlotArea2.Rotation = -21F;
            wall6.Visible = true;
            xyPlotArea2.SideWall = wall6;
            valueAxis3.AutoMaximum = false;
            valueAxis3.AutoMinimum = false;
            valueAxis3.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis3.Logarithmic = true;
            valueAxis3.MajorUnit = 10D;
            valueAxis3.Maximum = 200D;
            valueAxis3.Title = "Size, mm";
            xyPlotArea2.XAxes.Clear();
            xyPlotArea2.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis3});
            valueAxis4.AutoMaximum = false;
            valueAxis4.AutoMinimum = false;
            valueAxis4.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis4.Maximum = 100D;
            valueAxis4.Title = "Cumulative Percent Passing, %";
            valueAxis4.TitleTextDirection = FarPoint.Win.Chart.TextDirection.Rotate270Degree;
            xyPlotArea2.YAxes.Clear();
            xyPlotArea2.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] {
            valueAxis4});
            xyPlotArea2.ZAxis = indexAxis2;
            this.fpChart3.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] {
            xyPlotArea2});
            this.fpChart3.Name = "fpChart3";
            this.fpChart3.Size = new System.Drawing.Size(480, 385);
            this.fpChart3.TabIndex = 146;
            this.fpChart3.Text = "fpChart_product_cdf";
            // 
            // gbox_RR_parameters
            // 
            this.gbox_RR_parameters.Controls.Add(this.numUpDown_rr_alpha);
            this.gbox_RR_parameters.Controls.Add(this.numUpDown_rr_d80);
            this.gbox_RR_parameters.Controls.Add(this.labelParameter1);
            this.gbox_RR_parameters.Controls.Add(this.labelParameter2);
            this.gbox_RR_parameters.Location = new System.Drawing.Point(6, 23);
            this.gbox_RR_parameters.Name = "gbox_RR_parameters";
            this.gbox_RR_parameters.Size = new System.Drawing.Size(233, 79);
            this.gbox_RR_parameters.TabIndex = 147;
            this.gbox_RR_parameters.TabStop = false;
            this.gbox_RR_parameters.Text = "Rosin Rammler Parameters";
            this.gbox_RR_parameters.Enter += new System.EventHandler(this.gbox_RR_parameters_Enter);
            // 
            // numUpDown_rr_alpha
            // 
            this.numUpDown_rr_alpha.DecimalPlaces = 2;
            this.numUpDown_rr_alpha.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numUpDown_rr_alpha.Location = new System.Drawing.Point(137, 49);
            this.numUpDown_rr_alpha.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numUpDown_rr_alpha.Name = "numUpDown_rr_alpha";
            this.numUpDown_rr_alpha.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_rr_alpha.TabIndex = 135;
            this.numUpDown_rr_alpha.ThousandsSeparator = true;
            this.numUpDown_rr_alpha.Value = new decimal(new int[] {
            25,
            0,
            0,
            65536});
            this.numUpDown_rr_alpha.ValueChanged += new System.EventHandler(this.numUpDown_rr_alpha_ValueChanged);
            // 
            // numUpDown_rr_d80
            // 
            this.numUpDown_rr_d80.DecimalPlaces = 2;
            this.numUpDown_rr_d80.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numUpDown_rr_d80.Location = new System.Drawing.Point(137, 21);
            this.numUpDown_rr_d80.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.numUpDown_rr_d80.Name = "numUpDown_rr_d80";
            this.numUpDown_rr_d80.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_rr_d80.TabIndex = 134;
            this.numUpDown_rr_d80.ThousandsSeparator = true;
            this.numUpDown_rr_d80.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numUpDown_rr_d80.ValueChanged += new System.EventHandler(this.numUpDown_rr_d80_ValueChanged);
            // 
            // labelParameter1
            // 
            this.labelParameter1.AutoSize = true;
            this.labelParameter1.Location = new System.Drawing.Point(14, 23);
            this.labelParameter1.Name = "labelParameter1";
            this.labelParameter1.Size = new System.Drawing.Size(51, 13);
            this.labelParameter1.TabIndex = 45;
            this.labelParameter1.Text = "D80, mm";
            // 
            // labelParameter2
            // 
            this.labelParameter2.AutoSize = true;
            this.labelParameter2.Location = new System.Drawing.Point(14, 51);
            this.labelParameter2.Name = "labelParameter2";
            this.labelParameter2.Size = new System.Drawing.Size(37, 13);
            this.labelParameter2.TabIndex = 46;
            this.labelParameter2.Text = "Alpha";
            // 
            // fpSpread1
            // 
            this.fpSpread1.AccessibleDescription = "fpSpread1, Sheet1, Row 0, Column 0";
            this.fpSpread1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread1.Location = new System.Drawing.Point(6, 108);
            this.fpSpread1.Name = "fpSpread1";
            this.fpSpread1.Size = new System.Drawing.Size(233, 327);
            this.fpSpread1.TabIndex = 145;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.gbox_Material);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(766, 456);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Feed Parameters";
            // 
            // gbox_Material
            // 
            this.gbox_Material.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_Material.Controls.Add(this.textBox_max_crusher_workindex);
            this.gbox_Material.Controls.Add(this.label3);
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
            this.gbox_Material.Location = new System.Drawing.Point(15, 20);
            this.gbox_Material.Name = "gbox_Material";
            this.gbox_Material.Size = new System.Drawing.Size(286, 334);
            this.gbox_Material.TabIndex = 50;
            this.gbox_Material.TabStop = false;
            this.gbox_Material.Text = "Material Specification";
            // 
            // textBox_max_crusher_workindex
            // 
            this.textBox_max_crusher_workindex.Location = new System.Drawing.Point(177, 238);
            this.textBox_max_crusher_workindex.Name = "textBox_max_crusher_workindex";
            this.textBox_max_crusher_workindex.ReadOnly = true;
            this.textBox_max_crusher_workindex.Size = new System.Drawing.Size(90, 22);
            this.textBox_max_crusher_workindex.TabIndex = 128;
            this.textBox_max_crusher_workindex.Text = "10.0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 241);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 13);
            this.label3.TabIndex = 129;
            this.label3.Text = "Maximum CWi, kWh/t";
            // 
            // cmbBox_material_type
            // 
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
            this.cmbBox_material_type.Text = "GRANITE";
            // 
            // txtbox_design_ucs
            // 
            this.txtbox_design_ucs.Location = new System.Drawing.Point(177, 292);
            this.txtbox_design_ucs.Name = "txtbox_design_ucs";
            this.txtbox_design_ucs.ReadOnly = true;
            this.txtbox_design_ucs.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_ucs.TabIndex = 9;
            this.txtbox_design_ucs.Text = "0.0";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(16, 295);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(95, 13);
            this.label22.TabIndex = 127;
            this.label22.Text = "Design UCS, MPa";
            // 
            // txtbox_design_abrasion
            // 
            this.txtbox_design_abrasion.Location = new System.Drawing.Point(177, 265);
            this.txtbox_design_abrasion.Name = "txtbox_design_abrasion";
            this.txtbox_design_abrasion.ReadOnly = true;
            this.txtbox_design_abrasion.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_abrasion.TabIndex = 8;
            this.txtbox_design_abrasion.Text = "0.15";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(16, 268);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(99, 13);
            this.label21.TabIndex = 125;
            this.label21.Text = "Design Bond Ai, g";
            // 
            // txtbox_design_crusher_bond
            // 
            this.txtbox_design_crusher_bond.Location = new System.Drawing.Point(177, 210);
            this.txtbox_design_crusher_bond.Name = "txtbox_design_crusher_bond";
            this.txtbox_design_crusher_bond.ReadOnly = true;
            this.txtbox_design_crusher_bond.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_crusher_bond.TabIndex = 7;
            this.txtbox_design_crusher_bond.Text = "10.0";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 213);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(105, 13);
            this.label20.TabIndex = 123;
            this.label20.Text = "Design CWi, kWh/t";
            // 
            // txtbox_bulk_density
            // 
            this.txtbox_bulk_density.Location = new System.Drawing.Point(177, 183);
            this.txtbox_bulk_density.Name = "txtbox_bulk_density";
            this.txtbox_bulk_density.ReadOnly = true;
            this.txtbox_bulk_density.Size = new System.Drawing.Size(90, 22);
            this.txtbox_bulk_density.TabIndex = 6;
            this.txtbox_bulk_density.Text = "2.8";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 186);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(98, 13);
            this.label19.TabIndex = 121;
            this.label19.Text = "Bulk density, t/m3";
            // 
            // txtbox_specific_gravity
            // 
            this.txtbox_specific_gravity.Location = new System.Drawing.Point(177, 156);
            this.txtbox_specific_gravity.Name = "txtbox_specific_gravity";
            this.txtbox_specific_gravity.ReadOnly = true;
            this.txtbox_specific_gravity.Size = new System.Drawing.Size(90, 22);
            this.txtbox_specific_gravity.TabIndex = 5;
            this.txtbox_specific_gravity.Text = "1.6";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 159);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(93, 13);
            this.label18.TabIndex = 119;
            this.label18.Text = "Specific gravity, -";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(16, 24);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(74, 13);
            this.label17.TabIndex = 117;
            this.label17.Text = "Material type";
            // 
            // txtbox_feed_clay
            // 
            this.txtbox_feed_clay.Location = new System.Drawing.Point(177, 129);
            this.txtbox_feed_clay.Name = "txtbox_feed_clay";
            this.txtbox_feed_clay.ReadOnly = true;
            this.txtbox_feed_clay.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_clay.TabIndex = 4;
            this.txtbox_feed_clay.Text = "0.0";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 78);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(105, 13);
            this.label7.TabIndex = 39;
            this.label7.Text = "Feed size (F80), mm";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 132);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 13);
            this.label13.TabIndex = 115;
            this.label13.Text = "Clay, wt%";
            // 
            // txtbox_feed_f80_mm
            // 
            this.txtbox_feed_f80_mm.Location = new System.Drawing.Point(177, 75);
            this.txtbox_feed_f80_mm.Name = "txtbox_feed_f80_mm";
            this.txtbox_feed_f80_mm.ReadOnly = true;
            this.txtbox_feed_f80_mm.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_f80_mm.TabIndex = 2;
            this.txtbox_feed_f80_mm.Text = "100";
            // 
            // txtbox_feed_moisture
            // 
            this.txtbox_feed_moisture.Location = new System.Drawing.Point(177, 102);
            this.txtbox_feed_moisture.Name = "txtbox_feed_moisture";
            this.txtbox_feed_moisture.ReadOnly = true;
            this.txtbox_feed_moisture.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_moisture.TabIndex = 3;
            this.txtbox_feed_moisture.Text = "8.0";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 51);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(111, 13);
            this.label15.TabIndex = 41;
            this.label15.Text = "Feed size (F100), mm";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(16, 105);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(81, 13);
            this.label16.TabIndex = 111;
            this.label16.Text = "Moisture, wt%";
            // 
            // txtbox_feed_f100_mm
            // 
            this.txtbox_feed_f100_mm.Location = new System.Drawing.Point(177, 48);
            this.txtbox_feed_f100_mm.Name = "txtbox_feed_f100_mm";
            this.txtbox_feed_f100_mm.ReadOnly = true;
            this.txtbox_feed_f100_mm.Size = new System.Drawing.Size(90, 22);
            this.txtbox_feed_f100_mm.TabIndex = 1;
            this.txtbox_feed_f100_mm.Text = "200";
            // 
            // but_apply1
            // 
            this.but_apply1.Location = new System.Drawing.Point(711, 504);
            this.but_apply1.Name = "but_apply1";
            this.but_apply1.Size = new System.Drawing.Size(75, 23);
            this.but_apply1.TabIndex = 1;
            this.but_apply1.Text = "Apply";
            this.but_apply1.UseVisualStyleBackColor = true;
            this.but_apply1.Click += new System.EventHandler(this.but_apply1_Click_1);
            // 
            // but_cancel1
            // 
            this.but_cancel1.Location = new System.Drawing.Point(630, 504);
            this.but_cancel1.Name = "but_cancel1";
            this.but_cancel1.Size = new System.Drawing.Size(75, 23);
            this.but_cancel1.TabIndex = 2;
            this.but_cancel1.Text = "Cancel";
            this.but_cancel1.UseVisualStyleBackColor = true;
            this.but_cancel1.Click += new System.EventHandler(this.but_cancel1_Click);
            // 
            // but_OK1
            // 
            this.but_OK1.Location = new System.Drawing.Point(549, 504);
            this.but_OK1.Name = "but_OK1";
            this.but_OK1.Size = new System.Drawing.Size(75, 23);
            this.but_OK1.TabIndex = 3;
            this.but_OK1.Text = "OK";
            this.but_OK1.UseVisualStyleBackColor = true;
            this.but_OK1.Click += new System.EventHandler(this.but_OK1_Click_1);
            // 
            // FLSHPGRParametersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 539);
            this.Controls.Add(this.but_OK1);
            this.Controls.Add(this.but_cancel1);
            this.Controls.Add(this.but_apply1);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FLSHPGRParameters";
            this.Text = "DalbeNix HPGR";
            this.Load += new System.EventHandler(this.FLSHPGRParameters_Load);
            this.groupBox4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_num_crushers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_runtime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_availability)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.gbox_RR_parameters.ResumeLayout(false);
            this.gbox_RR_parameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_alpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_d80)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.gbox_Material.ResumeLayout(false);
            this.gbox_Material.PerformLayout();
            this.ResumeLayout(false);

        }

        private FarPoint.Win.Chart.FpChart fpChart2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown numUpDown_num_crushers;
        private System.Windows.Forms.NumericUpDown numUpDown_runtime;
        public System.Windows.Forms.TextBox txtbox_simulation_dry_feedrate_mtph;
        private System.Windows.Forms.NumericUpDown numUpDown_availability;
        public System.Windows.Forms.TextBox txtbox_design_capacity_mtpa;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label14;
        public System.Windows.Forms.TextBox txtbox_design_capacity_mtpd;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label53;
        public System.Windows.Forms.ComboBox cmbBox_crusher_model;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private FarPoint.Win.Chart.FpChart fpChart3;
        private FarPoint.Win.Spread.FpSpread fpSpread1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox gbox_RR_parameters;
        private System.Windows.Forms.NumericUpDown numUpDown_rr_alpha;
        private System.Windows.Forms.NumericUpDown numUpDown_rr_d80;
        private System.Windows.Forms.Label labelParameter1;
        private System.Windows.Forms.Label labelParameter2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox gbox_Material;
        public System.Windows.Forms.TextBox textBox_max_crusher_workindex;
        private System.Windows.Forms.Label label3;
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
        private System.Windows.Forms.TextBox textBoxMdot;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button but_apply1;
        private System.Windows.Forms.Button but_cancel1;
        private System.Windows.Forms.Button but_OK1;
        private System.Windows.Forms.GroupBox groupBox6;
        private FarPoint.Win.Spread.FpSpread fpSpread2;
        private FarPoint.Win.Spread.SheetView fpSpread2_Sheet1;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet2;
        private System.Windows.Forms.TextBox txtBox_reduction_ratio;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox txtbox_design_capacity_mtph;
        private System.Windows.Forms.Label label1;
    }
}
