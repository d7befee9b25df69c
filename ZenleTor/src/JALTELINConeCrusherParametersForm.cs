/*
 * Edits a cloned cone crusher parameter set in a tabbed dialog. Load has the calculation object
 * load its data, copies the design choices into the controls and runs Calculate once, so results
 * show on opening. Calculate is the only path from the controls to calc and back: it pushes every
 * editable value into calc, reruns the full calculation only when a feed stream is loaded, then
 * rewrites the feed and result boxes and replots both gradations. OK runs Calculate again before
 * the unit receives the saved parameters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Chart;
using static ZenleTor.JALTELINFormLayout;

namespace ZenleTor
{
    /// <summary>
    /// Cone crusher parameters over JALTELINCalculateCone: the entered design and feed values, and
    /// the capacity, power and product gradation it calculates. Calculate recalculates; OK stores the
    /// result in the crusher's parameters.
    /// </summary>
    public class JALTELINConeCrusherParametersForm : Form
    {
        /// <summary>
        /// The unit being edited; it is also passed to the calculation object and receives the
        /// saved set on OK.
        /// </summary>
        private JALTELINCrusherConeImage1 cast_calling_class;
        private JALTELINCrusherParameters p;
        private JALTELINCalculateCone calc;
        private NumericUpDown numUpDown_number_crushers, numUpDown_availability, numUpDown_runtime;
        private ComboBox cmbBox_model, cmbBox_application, cmbBox_feeding_method;
        private CheckBox chkbox_fines_factor;
        private TextBox txtbox_css, txtbox_speed, txtbox_feed_f100, txtbox_feed_f80, txtbox_moisture, txtbox_sg, txtbox_bulk_density,
            txtbox_work_index, txtbox_abrasion, txtbox_clay, txtbox_ucs,
            txtbox_feed_rate, txtbox_design_capacity, txtbox_design_capacity_mtpd, txtbox_max_capacity, txtbox_p80, txtbox_reduction_ratio,
            txtbox_average_power, txtbox_peak_power, txtbox_fines;
        private FpChart fpChart1;
        private Button but_calculate, but_OK, but_cancel;

        public JALTELINConeCrusherParametersForm(object calling_class)
        {
            InitializeComponent();
            cast_calling_class = (JALTELINCrusherConeImage1)calling_class;
            // The dialog works on a copy; OK hands the unit a new parameter set.
            p = (JALTELINCrusherParameters)cast_calling_class.Parameters.Clone();
            calc = new JALTELINCalculateCone(cast_calling_class, p.DesignParameters, p.FeedParameters);
        }

        private void JALTELINConeCrusherParametersForm_Load(object sender, EventArgs e)
        {
            // Runs first so the controls below are filled from calc's fields as they stand after
            // loading.
            calc.LoadData();
            // Each value must lie within the up-down's range from InitializeComponent (crushers 1
            // to 100, availability 0 to 100, run time 0 to 24), or the Value setter throws.
            numUpDown_number_crushers.Value = calc.number_of_crushers;
            numUpDown_availability.Value = (decimal)calc.availability;
            numUpDown_runtime.Value = (decimal)calc.run_time_hrs;
            cmbBox_model.SelectedItem = calc.selected_crusher_model;
            cmbBox_application.SelectedItem = calc.crusher_application;
            cmbBox_feeding_method.Text = calc.crusher_feeding_method;
            chkbox_fines_factor.Checked = calc.apply_fines_factor;
            txtbox_css.Text = calc.selected_closed_side_setting_mm.ToString();
            txtbox_speed.Text = calc.crusher_eccentric_speed.ToString();
            // Reads the controls just filled back into calc, so the first pass starts from the
            // loaded values.
            Calculate();
        }

        /// <summary>
        /// Empty or unparsable text keeps the current value: "abc" in the moisture box leaves
        /// calc's moisture as it was, and Calculate then writes that value back into the box.
        /// </summary>
        private static double Read(TextBox box, double previous)
        {
            double value;
            return double.TryParse(box.Text, out value) ? value : previous;
        }

        /// <summary>
        /// Takes the entered values into the calculation, runs it and shows the results.
        /// </summary>
        private void Calculate()
        {
            calc.number_of_crushers = (int)numUpDown_number_crushers.Value;
            calc.availability = (double)numUpDown_availability.Value;
            calc.run_time_hrs = (double)numUpDown_runtime.Value;
            // These lists are drop-down only, so Text equals the selected item; with nothing
            // selected calc keeps its model and application.
            if (cmbBox_model.SelectedItem != null) calc.selected_crusher_model = cmbBox_model.Text;
            if (cmbBox_application.SelectedItem != null) calc.crusher_application = cmbBox_application.Text;
            calc.crusher_feeding_method = cmbBox_feeding_method.Text;
            calc.apply_fines_factor = chkbox_fines_factor.Checked;
            calc.selected_closed_side_setting_mm = Read(txtbox_css, calc.selected_closed_side_setting_mm);
            calc.crusher_eccentric_speed = Read(txtbox_speed, calc.crusher_eccentric_speed);
            calc.feed_moisture = Read(txtbox_moisture, calc.feed_moisture);
            calc.feed_specific_gravity = Read(txtbox_sg, calc.feed_specific_gravity);
            calc.feed_bulk_density_tpm3 = Read(txtbox_bulk_density, calc.feed_bulk_density_tpm3);
            calc.feed_crusher_bond = Read(txtbox_work_index, calc.feed_crusher_bond);
            calc.feed_abrasion_index = Read(txtbox_abrasion, calc.feed_abrasion_index);
            calc.feed_clay_percent = Read(txtbox_clay, calc.feed_clay_percent);
            calc.feed_ucs = Read(txtbox_ucs, calc.feed_ucs);
            // With any other status nothing is recalculated, and the boxes below show the entered
            // values beside the previous results.
            if (calc.loaded_feed_stream_status == 1)
            {
                calc.UpdateAllCalculations();
            }
            // UpdateAllCalculations reads the feed stream again: the boxes show the feed it used.
            txtbox_feed_f100.Text = calc.feed_size_F100_mm.ToString("0.##");
            txtbox_feed_f80.Text = calc.feed_size_F80_mm.ToString("0.##");
            txtbox_moisture.Text = calc.feed_moisture.ToString();
            txtbox_sg.Text = calc.feed_specific_gravity.ToString();
            txtbox_bulk_density.Text = calc.feed_bulk_density_tpm3.ToString();
            txtbox_work_index.Text = calc.feed_crusher_bond.ToString();
            txtbox_abrasion.Text = calc.feed_abrasion_index.ToString();
            txtbox_clay.Text = calc.feed_clay_percent.ToString();
            txtbox_ucs.Text = calc.feed_ucs.ToString();
            txtbox_feed_rate.Text = calc.nominal_dry_feed_rate.ToString("0.#");
            txtbox_design_capacity.Text = calc.design_capacity_mtph.ToString("0.#");
            txtbox_design_capacity_mtpd.Text = calc.design_capacity_mtpd.ToString("#,##0");
            txtbox_max_capacity.Text = calc.final_max_crusher_production.ToString("0.#");
            txtbox_p80.Text = calc.final_product_p80_mm.ToString("0.##");
            txtbox_reduction_ratio.Text = calc.final_reduction_ratio.ToString("0.##");
            txtbox_average_power.Text = calc.average_power_kW.ToString("0.#");
            txtbox_peak_power.Text = calc.peak_power_kW.ToString("0.#");
            txtbox_fines.Text = calc.feed_fines_percent.ToString("0.##");
            // Feed sizes are plotted against the feed's cumulative passing, and product sizes
            // against the product gradation.
            Plot(fpChart1, new string[] { "Feed", "Product" }, new double[][] { calc.feed_sizes, calc.grad_sizes },
                new double[][] { calc.feed_cdf, calc.product_gradation_data });
        }

        private void but_calculate_Click(object sender, EventArgs e)
        {
            Calculate();
        }

        private void but_OK_Click(object sender, EventArgs e)
        {
            // Takes in values typed since the last Calculate press; the button's OK result closes
            // the form after this handler.
            Calculate();
            cast_calling_class.Parameters = calc.SaveDataToParameters();
        }

        /// <summary>
        /// On the design tab the inputs sit in column 0 and the read-only results in column 1;
        /// F100, F80 and fines are read-only because Calculate overwrites them from calc.
        /// </summary>
        private void InitializeComponent()
        {
            TabControl tabs = new TabControl();
            tabs.Bounds = new Rectangle(8, 8, 620, 420);
            TabPage design = new TabPage("Design");
            TabPage feed = new TabPage("Feed");
            TabPage product = new TabPage("Product");
            tabs.TabPages.AddRange(new TabPage[] { design, feed, product });

            this.numUpDown_number_crushers = UpDown(design, "Number of crushers", 0, 0, 1, 100, 0);
            this.numUpDown_availability = UpDown(design, "Availability, %", 0, 1, 0, 100, 1);
            this.numUpDown_runtime = UpDown(design, "Run time, h/d", 0, 2, 0, 24, 1);
            this.cmbBox_model = Combo(design, "Crusher model", 0, 3, "RAPTOR 250", "RAPTOR 350", "RAPTOR 450", "RAPTOR 500",
                "RAPTOR 650", "RAPTOR 900", "RAPTOR 1100", "RAPTOR 1300", "RAPTOR 2000");
            this.cmbBox_application = Combo(design, "Application", 0, 4, "SECONDARY", "TERTIARY", "PEBBLE");
            this.cmbBox_feeding_method = Combo(design, "Feeding method", 0, 5, "CHOKED", "REGULATED");
            this.txtbox_css = Box(design, "Closed side setting, mm", 0, 6, false);
            this.txtbox_speed = Box(design, "Eccentric speed, % of design", 0, 7, false);
            this.chkbox_fines_factor = Check(design, "Apply fines factor", 0, 8);
            this.txtbox_feed_rate = Box(design, "Nominal feed rate, t/h", 1, 0, true);
            this.txtbox_design_capacity = Box(design, "Design capacity, t/h", 1, 1, true);
            this.txtbox_design_capacity_mtpd = Box(design, "Design capacity, t/d", 1, 2, true);
            this.txtbox_max_capacity = Box(design, "Crusher capacity, t/h", 1, 3, true);
            this.txtbox_average_power = Box(design, "Average power, kW", 1, 4, true);
            this.txtbox_peak_power = Box(design, "Peak power, kW", 1, 5, true);
            this.txtbox_reduction_ratio = Box(design, "Reduction ratio", 1, 6, true);
            this.txtbox_p80 = Box(design, "Product P80, mm", 1, 7, true);

            this.txtbox_feed_f100 = Box(feed, "Feed F100, mm", 0, 0, true);
            this.txtbox_feed_f80 = Box(feed, "Feed F80, mm", 0, 1, true);
            this.txtbox_fines = Box(feed, "Feed fines, %", 0, 2, true);
            this.txtbox_moisture = Box(feed, "Moisture, %", 0, 3, false);
            this.txtbox_sg = Box(feed, "Specific gravity", 0, 4, false);
            this.txtbox_bulk_density = Box(feed, "Bulk density, t/m3", 0, 5, false);
            this.txtbox_work_index = Box(feed, "Crusher work index, kWh/t", 0, 6, false);
            this.txtbox_abrasion = Box(feed, "Abrasion index", 0, 7, false);
            this.txtbox_clay = Box(feed, "Clay, %", 0, 8, false);
            this.txtbox_ucs = Box(feed, "UCS, MPa", 0, 9, false);

            this.fpChart1 = Chart(product, new Rectangle(6, 6, 600, 380), "Size, mm", "Cumulative Percent Passing, %", true);

            this.but_calculate = Button(this, "Calculate", 388, 436, DialogResult.None);
            this.but_OK = Button(this, "OK", 470, 436, DialogResult.OK);
            this.but_cancel = Button(this, "Cancel", 552, 436, DialogResult.Cancel);
            this.but_calculate.Click += new EventHandler(this.but_calculate_Click);
            this.but_OK.Click += new EventHandler(this.but_OK_Click);
            this.Load += new EventHandler(this.JALTELINConeCrusherParametersForm_Load);

            this.AcceptButton = this.but_OK;
            this.CancelButton = this.but_cancel;
            this.ClientSize = new Size(636, 468);
            this.Controls.Add(tabs);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "JALTELINConeCrusherParametersForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DalbeNix Cone Crusher";
        }
    }
}
