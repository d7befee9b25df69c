/*
 * Edits a gyratory crusher's parameters in a dialog and shows the capacity, power and product
 * results that JALTELINCalculateGyratory derives from them. The constructor clones the caller's
 * parameters and gives them to calc, together with the first sheet of each spread. Load fills the
 * controls from calc and calculates once. Calculate copies every control into calc, recalculates
 * only when a feed stream was loaded, then writes the outputs and a size chart. Only OK writes
 * back to the caller.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FarPoint.Win.Chart;
using FarPoint.Win.Spread;
using static ZenleTor.JALTELINFormLayout;

namespace ZenleTor
{
    /// <summary>
    /// Gyratory crusher parameters over JALTELINCalculateGyratory: family, open side setting, speed,
    /// mantle and eccentric throw; the capacity, power and product gradation it calculates. The product
    /// gradation comes from the soft and hard rock gradation tables (sizes in column 1, one column a
    /// gradation set from column 2), which the user fills in on the Gradation Data page.
    /// </summary>
    public class JALTELINGyratoryCrusherParametersForm : Form
    {
        private JALTELINCrusherGyratoryImage1 cast_calling_class;
        /// <summary>
        /// Working copy made by Clone(). calc is built on its DesignParameters and FeedParameters,
        /// and the caller's Parameters changes only in but_OK_Click.
        /// </summary>
        private JALTELINCrusherParameters p;
        private JALTELINCalculateGyratory calc;
        private NumericUpDown numUpDown_number_crushers, numUpDown_availability, numUpDown_runtime;
        private ComboBox cmbBox_crusher_model, cmbBox_OSS, cmbBox_speed, cmbBox_mantle, cmbBox_eccentric;
        private TextBox txtbox_moisture, txtbox_sg, txtbox_bulk_density, txtbox_work_index, txtbox_feed_f80,
            txtbox_feed_rate, txtbox_design_capacity, txtbox_selection, txtbox_power, txtbox_p80, txtbox_reduction_ratio, txtbox_fines;
        private FpSpread fpSpread1, fpSpread2, fpSpread3;
        private FpChart fpChart1;
        private Button but_calculate, but_OK, but_cancel;
        /// <summary>
        /// Status returned by calc.GetInputStreamData() at load; Calculate recalculates only when
        /// it is 1.
        /// </summary>
        private int loaded_feed_stream_status;

        public JALTELINGyratoryCrusherParametersForm(object calling_class)
        {
            // This must come first, because the spreads it creates are read just below to hand
            // their first sheets to calc.
            InitializeComponent();
            cast_calling_class = (JALTELINCrusherGyratoryImage1)calling_class;
            p = (JALTELINCrusherParameters)cast_calling_class.Parameters.Clone();
            calc = new JALTELINCalculateGyratory(cast_calling_class, p.DesignParameters, p.FeedParameters, this);
            calc.fpSpread1_Sheet2 = fpSpread1.GetSheet(0);
            calc.fpSpread2_Sheet1 = fpSpread2.GetSheet(0);
            calc.fpSpread3_Soft = fpSpread3.GetSheet(0);
        }

        /// <summary>
        /// Sheet contents of rows by columns, every cell 0 until the user enters the table.
        /// </summary>
        private static string Table(int rows, int columns)
        {
            // Builds comma-separated rows of zeros, one text line per row: Table(2, 3) gives
            // "0,0,0\n0,0,0\n".
            StringBuilder text = new StringBuilder();
            for (int r = 0; r < rows; r++)
            {
                text.Append('0');
                for (int c = 1; c < columns; c++)
                    text.Append(",0");
                text.Append('\n');
            }
            return text.ToString();
        }

        private void JALTELINGyratoryCrusherParametersForm_Load(object sender, EventArgs e)
        {
            calc.LoadData();
            numUpDown_number_crushers.Value = calc.number_of_crushers;
            numUpDown_availability.Value = (decimal)calc.availability;
            numUpDown_runtime.Value = (decimal)calc.run_time_hrs;
            cmbBox_crusher_model.SelectedItem = calc.selected_crusher_model;
            // SelectedItem leaves the selection unchanged when the stored value matches no item. A
            // negative index here therefore falls back to a fixed default: the first family, the
            // 3.5 inch, 89 mm setting, and Standard speed.
            if (cmbBox_crusher_model.SelectedIndex < 0) cmbBox_crusher_model.SelectedIndex = 0;
            cmbBox_OSS.SelectedItem = calc.selected_open_side_setting_mm;
            if (cmbBox_OSS.SelectedIndex < 0) cmbBox_OSS.SelectedIndex = 1;
            cmbBox_speed.SelectedItem = calc.crusherEccentricSpeedType;
            if (cmbBox_speed.SelectedIndex < 0) cmbBox_speed.SelectedIndex = 1;
            // Mantle and eccentric throw are not loaded from calc, so every opening starts at
            // mantle 2 and throw 4.
            cmbBox_mantle.SelectedIndex = 1;
            cmbBox_eccentric.SelectedIndex = 3;
            loaded_feed_stream_status = calc.GetInputStreamData();
            txtbox_moisture.Text = calc.feed_moisture.ToString();
            txtbox_sg.Text = calc.feed_specific_gravity.ToString();
            txtbox_bulk_density.Text = calc.feed_bulk_density_tpm3.ToString();
            txtbox_work_index.Text = calc.feed_crusher_avgbond.ToString();
            // Runs once at load so the result boxes and the chart are filled before anything is
            // pressed.
            Calculate();
        }

        /// <summary>
        /// Parses with the current culture. Text that does not parse, such as "abc", keeps the
        /// previous value instead of throwing.
        /// </summary>
        private static double Read(TextBox box, double previous)
        {
            double value;
            return double.TryParse(box.Text, out value) ? value : previous;
        }

        /// <summary>
        /// Takes the entered values into the calculation, runs it (with a feed stream) and shows the results.
        /// </summary>
        private void Calculate()
        {
            // All inputs reach calc before UpdateCalculations runs. The setting also goes to
            // calc.index by its list position, so 3 inch is 0.
            calc.number_of_crushers = (int)numUpDown_number_crushers.Value;
            calc.availability = (double)numUpDown_availability.Value;
            calc.run_time_hrs = (double)numUpDown_runtime.Value;
            calc.selected_crusher_model = cmbBox_crusher_model.Text;
            calc.crusher_select = cmbBox_crusher_model.Text;
            calc.selected_open_side_setting_mm = cmbBox_OSS.Text;
            calc.index = cmbBox_OSS.SelectedIndex;
            calc.item = cmbBox_speed.Text;
            calc.mantle_select = cmbBox_mantle.SelectedIndex;
            calc.eccentric_select = cmbBox_eccentric.SelectedIndex;
            calc.feed_moisture = Read(txtbox_moisture, calc.feed_moisture);
            calc.feed_specific_gravity = Read(txtbox_sg, calc.feed_specific_gravity);
            calc.feed_bulk_density_tpm3 = Read(txtbox_bulk_density, calc.feed_bulk_density_tpm3);
            calc.feed_crusher_avgbond = Read(txtbox_work_index, calc.feed_crusher_avgbond);
            // Without a loaded feed stream nothing is recalculated, and the boxes below show the
            // values calc already holds.
            if (loaded_feed_stream_status == 1)
            {
                calc.UpdateCalculations();
            }
            txtbox_feed_f80.Text = calc.feed_size_F80_mm.ToString("0.##");
            txtbox_feed_rate.Text = calc.nominal_dry_feed_rate.ToString("0.#");
            txtbox_design_capacity.Text = calc.design_capacity_mtph.ToString("0.#");
            txtbox_selection.Text = calc.selection;
            txtbox_power.Text = calc.crusherPower.ToString("0.#");
            txtbox_p80.Text = calc.final_product_p80_mm.ToString("0.##");
            // F80 divided by P80; the box is left blank when P80 is not positive. For example, F80
            // 600 and P80 150 give "4".
            txtbox_reduction_ratio.Text = calc.final_product_p80_mm > 0 ? (calc.feed_size_F80_mm / calc.final_product_p80_mm).ToString("0.##") : "";
            txtbox_fines.Text = calc.feed_fines_percent.ToString("0.##");
            // Each size array pairs with the array at the same position in the last argument:
            // feed_sizes with feed_cdf, and grad_sizes with product_gradation_data.
            Plot(fpChart1, new string[] { "Feed", "Product" }, new double[][] { calc.feed_sizes, calc.grad_sizes },
                new double[][] { calc.feed_cdf, calc.product_gradation_data });
        }

        private void but_calculate_Click(object sender, EventArgs e)
        {
            Calculate();
        }

        private void but_OK_Click(object sender, EventArgs e)
        {
            // Recalculates first so the saved parameters match the current entries. No handler
            // writes Parameters on Cancel.
            Calculate();
            cast_calling_class.Parameters = calc.SaveDataToParameters();
        }

        private void InitializeComponent()
        {
            TabControl tabs = new TabControl();
            tabs.Bounds = new Rectangle(8, 8, 620, 420);
            TabPage design = new TabPage("Design");
            TabPage product = new TabPage("Product");
            TabPage data = new TabPage("Gradation Data");
            tabs.TabPages.AddRange(new TabPage[] { design, product, data });

            this.numUpDown_number_crushers = UpDown(design, "Number of crushers", 0, 0, 1, 100, 0);
            this.numUpDown_availability = UpDown(design, "Availability, %", 0, 1, 0, 100, 1);
            this.numUpDown_runtime = UpDown(design, "Run time, h/d", 0, 2, 0, 24, 1);
            this.cmbBox_crusher_model = Combo(design, "Crusher family", 0, 3, "TC", "NT", "TSU", "TSUV");
            this.cmbBox_OSS = Combo(design, "Open side setting", 0, 4, "3 inch, 76 mm", "3.5 inch, 89 mm", "4 inch, 102 mm",
                "5 inch, 127 mm", "6 inch, 152 mm", "7 inch, 178 mm", "8 inch, 203 mm", "9 inch, 229 mm", "10 inch, 254 mm",
                "11 inch, 279 mm", "12 inch, 305 mm");
            this.cmbBox_speed = Combo(design, "Eccentric speed", 0, 5, "Low", "Standard", "High");
            this.cmbBox_mantle = Combo(design, "Mantle", 0, 6, "1", "2", "3", "4");
            this.cmbBox_eccentric = Combo(design, "Eccentric throw", 0, 7, "1", "2", "3", "4", "5");
            this.txtbox_moisture = Box(design, "Feed moisture, %", 0, 8, false);
            this.txtbox_sg = Box(design, "Specific gravity", 0, 9, false);
            this.txtbox_bulk_density = Box(design, "Bulk density, t/m3", 0, 10, false);
            this.txtbox_work_index = Box(design, "Crusher work index, kWh/t", 0, 11, false);
            this.txtbox_feed_f80 = Box(design, "Feed F80, mm", 1, 0, true);
            this.txtbox_feed_rate = Box(design, "Nominal feed rate, t/h", 1, 1, true);
            this.txtbox_design_capacity = Box(design, "Design capacity, t/h", 1, 2, true);
            this.txtbox_selection = Box(design, "Selected crusher", 1, 3, true);
            this.txtbox_power = Box(design, "Power, kW", 1, 4, true);
            this.txtbox_p80 = Box(design, "Product P80, mm", 1, 5, true);
            this.txtbox_reduction_ratio = Box(design, "Reduction ratio", 1, 6, true);
            this.txtbox_fines = Box(design, "Feed fines, %", 1, 7, true);

            this.fpChart1 = Chart(product, new Rectangle(6, 6, 380, 380), "Size, mm", "Cumulative Percent Passing, %", true);
            this.fpSpread1 = new FpSpread(LegacyBehaviors.None, Table(33, 4));
            this.fpSpread1.Bounds = new Rectangle(392, 6, 216, 380);
            product.Controls.Add(this.fpSpread1);
            Label soft = new Label();
            soft.Text = "Soft rock gradations (size, then one column a setting)";
            soft.Bounds = new Rectangle(6, 4, 600, 16);
            this.fpSpread2 = new FpSpread(LegacyBehaviors.None, Table(33, 16));
            this.fpSpread2.Bounds = new Rectangle(6, 20, 600, 170);
            Label hard = new Label();
            hard.Text = "Hard rock gradations";
            hard.Bounds = new Rectangle(6, 196, 600, 16);
            this.fpSpread3 = new FpSpread(LegacyBehaviors.None, Table(33, 16));
            this.fpSpread3.Bounds = new Rectangle(6, 212, 600, 170);
            data.Controls.AddRange(new Control[] { soft, this.fpSpread2, hard, this.fpSpread3 });

            this.but_calculate = Button(this, "Calculate", 388, 436, DialogResult.None);
            this.but_OK = Button(this, "OK", 470, 436, DialogResult.OK);
            this.but_cancel = Button(this, "Cancel", 552, 436, DialogResult.Cancel);
            this.but_calculate.Click += new EventHandler(this.but_calculate_Click);
            this.but_OK.Click += new EventHandler(this.but_OK_Click);
            this.Load += new EventHandler(this.JALTELINGyratoryCrusherParametersForm_Load);

            this.AcceptButton = this.but_OK;
            this.CancelButton = this.but_cancel;
            this.ClientSize = new Size(636, 468);
            this.Controls.Add(tabs);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "JALTELINGyratoryCrusherParametersForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DalbeNix Gyratory Crusher";
        }
    }
}
