/*
 * Edits a clone of the cyclone's parameters. The constructor copies them into the boxes, and
 * Calculate writes every box back into the clone before asking the calculation object for the
 * corrected cut and then for the sizing. Results come from both the parameters (D50C) and the
 * calculation object's properties. OK reruns Calculate, swaps in the calculated unit count and
 * hands the clone to the cyclone; Cancel leaves the cyclone's own parameters untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorvoTec;
using static ZenleTor.JALTELINFormLayout;

namespace ZenleTor
{
    /// <summary>
    /// Cyclone parameters over JALTELINCycloneCalculations: the geometry and the target cut entered
    /// here, and the corrected D50, number of units and pressure drop it calculates from the
    /// cyclone's feed and underflow streams. OK stores the parameters in the cyclone. Sizes are in
    /// inches, pressures in psi and flows in US gpm, the units of the calculation's correlations
    /// (D50c base 5.27 D^0.66, pressure factor 1.91 dP^-0.281, Q = capacity factor x sqrt(dP)).
    /// </summary>
    public class JALTELINCycloneParametersForm : Form
    {
        private JALTELINCyclone cast_calling_class;
        private CycloneParameters cycloneParameters;
        private JALTELINCycloneCalculations calc;
        private TextBox txtbox_diameter, txtbox_vortex, txtbox_inlet, txtbox_spigot, txtbox_cone_angle, txtbox_pressure,
            txtbox_d50_target, txtbox_passing, txtbox_capacity, txtbox_d50c, txtbox_d50, txtbox_units, txtbox_pressure_drop, txtbox_apex;
        private NumericUpDown numUpDown_units;
        private CheckBox chkbox_specify_pressure;
        private Button but_calculate, but_OK, but_cancel;

        public JALTELINCycloneParametersForm(object calling_class)
        {
            InitializeComponent();
            cast_calling_class = (JALTELINCyclone)calling_class;
            cycloneParameters = (CycloneParameters)cast_calling_class.CycloneParameters.Clone();
            calc = new JALTELINCycloneCalculations(cast_calling_class);
            txtbox_diameter.Text = cycloneParameters.Diameter.Length;
            txtbox_vortex.Text = cycloneParameters.Vortex.Length;
            txtbox_inlet.Text = cycloneParameters.Inlet.Length;
            txtbox_spigot.Text = cycloneParameters.Spigot.Length;
            txtbox_cone_angle.Text = cycloneParameters.ConeAngle.Degree;
            chkbox_specify_pressure.Checked = cycloneParameters.SpecifyPressure;
            txtbox_pressure.Text = cycloneParameters.PressureDrop.Pressure;
            // The up-down's minimum is 1, so a stored count of 0 is shown as 1 rather than
            // assigned, which would throw.
            numUpDown_units.Value = Math.Max(1, cycloneParameters.NumberUnits);
            txtbox_d50_target.Text = cycloneParameters.D50Target.Length;
            txtbox_passing.Text = cycloneParameters.Passing.Percentage;
            txtbox_capacity.Text = cycloneParameters.CapacityFactor.ToString();
        }

        /// <summary>
        /// Takes the entered values into the parameters and sizes the cyclones.
        /// </summary>
        private void Calculate()
        {
            // Lengths, angle, pressure and percentage are stored as the entered text; only the
            // capacity factor is parsed here.
            cycloneParameters.Diameter.Length = txtbox_diameter.Text;
            cycloneParameters.Vortex.Length = txtbox_vortex.Text;
            cycloneParameters.Inlet.Length = txtbox_inlet.Text;
            cycloneParameters.Spigot.Length = txtbox_spigot.Text;
            cycloneParameters.ConeAngle.Degree = txtbox_cone_angle.Text;
            cycloneParameters.SpecifyPressure = chkbox_specify_pressure.Checked;
            cycloneParameters.PressureDrop.Pressure = txtbox_pressure.Text;
            cycloneParameters.NumberUnits = (int)numUpDown_units.Value;
            cycloneParameters.D50Target.Length = txtbox_d50_target.Text;
            cycloneParameters.Passing.Percentage = txtbox_passing.Text;
            cycloneParameters.CapacityFactor = double.Parse(txtbox_capacity.Text);
            // CalculateD50C runs before CalculateCyclone, and both run before any result is read.
            calc.CalculateD50C(cycloneParameters);
            calc.CalculateCyclone(cycloneParameters);
            txtbox_d50c.Text = cycloneParameters.D50C.Length;
            txtbox_d50.Text = calc.D50.ToString("0.##");
            txtbox_units.Text = calc.NumberOfCyclones.ToString();
            txtbox_pressure_drop.Text = calc.PressureDrop.ToString("0.##");
            txtbox_apex.Text = calc.Apex.ToString("0.##");
        }

        private void but_calculate_Click(object sender, EventArgs e)
        {
            Calculate();
        }

        private void but_OK_Click(object sender, EventArgs e)
        {
            Calculate();
            // The stored count is the calculated one: with 3 units entered and 5 calculated, 5 is
            // stored and the entered value is dropped.
            cycloneParameters.NumberUnits = calc.NumberOfCyclones;
            cast_calling_class.CycloneParameters = cycloneParameters;
        }

        /// <summary>
        /// Inputs sit in column 0 with the read-only results beside them in column 1; the units
        /// up-down spans 1 to 1000.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtbox_diameter = Box(this, "Cyclone diameter, in", 0, 0, false);
            this.txtbox_vortex = Box(this, "Vortex finder, in", 0, 1, false);
            this.txtbox_inlet = Box(this, "Inlet area, in2", 0, 2, false);
            this.txtbox_spigot = Box(this, "Spigot, in", 0, 3, false);
            this.txtbox_cone_angle = Box(this, "Cone angle, deg", 0, 4, false);
            this.chkbox_specify_pressure = Check(this, "Specify pressure drop", 0, 5);
            this.txtbox_pressure = Box(this, "Pressure drop, psi", 0, 6, false);
            this.numUpDown_units = UpDown(this, "Number of units", 0, 7, 1, 1000, 0);
            this.txtbox_d50_target = Box(this, "Target size, um", 0, 8, false);
            this.txtbox_passing = Box(this, "Passing target size, %", 0, 9, false);
            this.txtbox_capacity = Box(this, "Capacity factor, gpm/psi^0.5", 0, 10, false);
            this.txtbox_d50c = Box(this, "D50c from target, um", 1, 0, true);
            this.txtbox_d50 = Box(this, "D50c, um", 1, 1, true);
            this.txtbox_units = Box(this, "Number of cyclones", 1, 2, true);
            this.txtbox_pressure_drop = Box(this, "Pressure drop, psi", 1, 3, true);
            this.txtbox_apex = Box(this, "Recommended apex, in", 1, 4, true);

            this.but_calculate = Button(this, "Calculate", 352, 290, DialogResult.None);
            this.but_OK = Button(this, "OK", 434, 290, DialogResult.OK);
            this.but_cancel = Button(this, "Cancel", 516, 290, DialogResult.Cancel);
            this.but_calculate.Click += new EventHandler(this.but_calculate_Click);
            this.but_OK.Click += new EventHandler(this.but_OK_Click);

            this.AcceptButton = this.but_OK;
            this.CancelButton = this.but_cancel;
            this.ClientSize = new Size(600, 322);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "JALTELINCycloneParametersForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DalbeNix Hydrocyclone";
        }
    }
}
