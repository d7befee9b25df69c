/*
 * Edits a mill unit's design, equipment and size-distribution settings in a tabbed dialog. The
 * constructor takes clones of the unit's parameters, results, breakage function and gradation and
 * fills the boxes from them. UpdateAllParameters later copies the boxes back into those clones.
 * After loading, many edits run ProcessPower, which recomputes design capacity, syncs the clones,
 * fills process power, load power and the mill length and diameter, and replots the feed and
 * product curves on both charts. Finalise, reached only through OK, hands fresh clones to the
 * unit. OK is enabled only by Apply, and each recalculation disables it again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.ToolboxCore;
using DorvoTec;

namespace ZenleTor
{
    /// <summary>
    /// Summary description for MillParametersForm.
    /// </summary>
    public class FLSSAGMillParametersForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Clone of the unit's BreakageOverall. UpdateAllParameters writes the breakage-function
        /// boxes and the pebble value into it as raw text, and Finalise hands a further clone back
        /// to the unit.
        /// </summary>
        private DorvoTec.BreakageAndSelectionFunction newFunc;
        /// <summary>
        /// Clone of the unit's gradation. Only GradationOverallCurve is touched: parameter 1
        /// mirrors the target P80 box, parameter 2 the PSD alpha box, plus the pebble percentage.
        /// </summary>
        private DorvoTec.GradationCurves gradationCurves;
        /// <summary>
        /// Backing field for the BreakageFunctions property.
        /// </summary>
        private ArrayList breakageFunctions;
        /// <summary>
        /// Clone of the unit's MillParameters. It is the object passed to MillPower,
        /// GetProcessPower and GetLoadPower, so it must be refreshed by UpdateAllParameters before
        /// those calls.
        /// </summary>
        private DorvoTec.MillParameters newEqParameters;
        /// <summary>
        /// Clone of the unit's MillResults. DisplayMillResults reads ProductD80 and PowerProcess
        /// from it, and UpdateAllParameters writes the matching boxes back.
        /// </summary>
        private DorvoTec.MillResults millResults;
        /// <summary>
        /// Clone of the unit's component list, taken in the constructor.
        /// </summary>
        private ArrayList componentsList;
        /// <summary>
        /// Set after the first visit to the Help tab.
        /// </summary>
        private bool pdfLoaded = false;
        /// <summary>
        /// The unit being edited. Most methods dereference it without a null check, so the form
        /// needs a JALTELINMillBase as its constructor argument.
        /// </summary>
        private JALTELINMillBase millbase;
        /// <summary>
        /// Set in the constructor from the sender's type name. Ball mill is the default.
        /// </summary>
        private eMillType millType = eMillType.ballMill;
        /// <summary>
        /// UpdateAllParameters copies this value into newFunc.Component, and selState into
        /// newFunc.State.
        /// </summary>
        private string selComponent = "";
        private string selState = "";
        private string selName = "";
        /// <summary>
        /// The initialiser makes this true before the constructor body runs. It is cleared only at
        /// the end of the constructor and never set back to true.
        /// </summary>
        private bool loading = true;

        /// <summary>
        /// Receives the full path of HelpScreen.pdf when the Help tab finds it.
        /// </summary>
        private string helpFileName = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabMillDesign;
        private System.Windows.Forms.TabPage tabMillEquipment;
        private System.Windows.Forms.TabPage tabBAndSFunction;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// The breakage-function text boxes are public, unlike the other controls, so code outside
        /// the form can reach them directly.
        /// </summary>
        public System.Windows.Forms.TextBox txtBoxParameterDcrit;
        private System.Windows.Forms.Label label21;
        public System.Windows.Forms.TextBox txtBoxParameterS2;
        private System.Windows.Forms.Label label20;
        public System.Windows.Forms.TextBox txtBoxParameterGamma;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        public System.Windows.Forms.TextBox txtBoxPrameterS1;
        public System.Windows.Forms.TextBox txtBoxParameterN3;
        public System.Windows.Forms.TextBox txtBoxParameterAlpha;
        private System.Windows.Forms.Label labelS1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        public System.Windows.Forms.TextBox txtBoxParameterN2;
        private System.Windows.Forms.Label label15;
        public System.Windows.Forms.TextBox txtBoxParameterN1;
        public System.Windows.Forms.TextBox txtBoxParameterK;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.GroupBox groupBoxSpecificBreakage;
        private System.Windows.Forms.TextBox textBoxPowerLosses;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox textBoxBallDensity;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox textBoxBallSize;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBoxLiftAngle;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox textBoxCriticalSpeed;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox textBoxTrunion;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox textBoxBallsFilling;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox textBoxChargeFilling;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox textBoxDiameter;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textBoxLength;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Disabled model-value P80 box. DefinedProductDistribution takes its P80 from here, and
        /// UpdateAllParameters copies it into millResults.ProductD80.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxProductP80;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxProcessPower;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxLoadPower;
        private System.Windows.Forms.TabPage tabDefinedProduct;
        private System.Windows.Forms.TextBox textBoxPSDAlpha;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label26;
        public System.Windows.Forms.TextBox txtBoxParameterGamma2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboBoxGrindingType;
        private System.Windows.Forms.ComboBox comboBoxDrive;
        private System.Windows.Forms.ComboBox comboBoxLinerCondition;
        private System.Windows.Forms.ComboBox comboBoxLinerProfile;
        private System.Windows.Forms.ComboBox comboBoxLinerType;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label27;
        /// <summary>
        /// Read-only metre boxes. ProcessPower refreshes the length and diameter boxes from the
        /// foot values.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxTrunnion_m;
        private System.Windows.Forms.TextBox textBoxDiameter_m;
        private System.Windows.Forms.TextBox textBoxLength_m;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TabPage HelpPage;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        /// <summary>
        /// Chart on the Mill Design tab. fpChart1 on the Particle Size Distribution tab receives
        /// the same two series.
        /// </summary>
        private FarPoint.Win.Chart.FpChart fpChart2;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxMillDesignCapacity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxNominalFeedRate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxFeedF80;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxBondIndex;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.GroupBox groupBoxModelSelection;
        private System.Windows.Forms.ComboBox cBoxSelectBreakageRateModel;
        /// <summary>
        /// Disabled copy of the target P80 shown on the Particle Size Distribution tab.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxProductP80_1;
        private System.Windows.Forms.Label label48;
        /// <summary>
        /// Holds the per-control help strings set in InitializeComponent. The form's HelpButton
        /// lets the user show them.
        /// </summary>
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.GroupBox groupBox10;
        private FarPoint.Win.Chart.FpChart fpChart1;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox textBoxAvailability;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox textBoxUtilization;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.GroupBox groupBox3;
        /// <summary>
        /// Editable pebble percentage on the Mill Design tab. It feeds newFunc.PebblePercentage and
        /// DefinedProductDistribution.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxPebbleProductionBS;
        private System.Windows.Forms.Label label25;
        /// <summary>
        /// Disabled pebble box on the Particle Size Distribution tab. It feeds the gradation's
        /// pebble percentage and is mirrored from the editable box on Leave.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxPebbleProduction;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.TextBox textBoxTargetP80;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.RadioButton radioTargetp80;
        /// <summary>
        /// Power calibration factor. UpdateAllParameters parses it into
        /// newEqParameters.PowerAdjustment.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxPowerAdjustment;
        private System.Windows.Forms.Label label28;

        /// <summary>
        ///    Constructor
        /// </summary>
        /// <param name="sender">parentUnit</param>
        public FLSSAGMillParametersForm(Object sender)
        {
            // While loading is true the change and leave handlers return at once, so filling the
            // boxes below does not trigger recalculation against half-filled state.
            loading = true;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This handler is attached after InitializeComponent, so the designer's initial text
            // for the combo never reaches it.
            cBoxSelectBreakageRateModel.SelectedIndexChanged += new System.EventHandler(this.cBoxSelectBreakageRateModel_SelectedIndexChanged);

            // Any other sender leaves millbase and every clone null. The boxes then keep their
            // designer text, and only the button states below are set.
            if (sender is JALTELINMillBase)
            {
                millbase = (JALTELINMillBase)sender;
                // For mill units the breakage and selection tab is removed. Its text boxes still
                // exist and still feed newFunc in UpdateAllParameters.
                tabControl1.TabPages.Remove(tabBAndSFunction);

                //equipment type
                if (sender.GetType().ToString().Contains("ball") || sender.GetType().ToString().Contains("Ball"))
                {
                    // The test runs on the full type name, namespace included, so "ball" or "Ball"
                    // anywhere in it selects a ball mill.
                    millType = eMillType.ballMill;
                }
                else
                {
                    // Every type name without "ball" or "Ball" is treated as a SAG mill.
                    millType = eMillType.sagMill;
                }

                // The component list, parameters, results, breakage function and gradation are
                // edited on clones. Only Finalise copies them back to the unit. Availability, run
                // time, design capacity and milling model are written straight to millbase
                // elsewhere and are not held back.
                componentsList = millbase.ComponentsList.Clone() as ArrayList;

                newEqParameters = millbase.MillParameters.Clone() as DorvoTec.MillParameters;
                millResults = millbase.MillResults.Clone() as DorvoTec.MillResults;
                // If BreakageOverall is not a BreakageAndSelectionFunction, the first as yields
                // null and the Clone call throws NullReferenceException. The gradation line below
                // behaves the same way.
                newFunc = (millbase.BreakageOverall as DorvoTec.BreakageAndSelectionFunction).Clone() as DorvoTec.BreakageAndSelectionFunction;

                gradationCurves = (millbase.gradation as DorvoTec.GradationCurves).Clone() as DorvoTec.GradationCurves;

                // DisplayParameters sets textBoxTargetP80 from the gradation curve, and
                // DisplayEquipmentParameters then overwrites it with TargetP80. Keeping this order
                // makes the mill parameter value win.
                DisplayParameters(newFunc);
                // This ends in ProcessPower, so opening the dialog already runs a full
                // recalculation. It also writes Availability, RunTime and DesignCapacity onto the
                // unit before the user changes anything.
                DisplayEquipmentParameters(newEqParameters);
                // ProcessPower inside DisplayEquipmentParameters has already plotted once, so this
                // draws the same curves a second time.
                PlotGradationCurves();
                // This is set on the clone only, so it reaches the unit when Finalise copies
                // newFunc back.
                newFunc.MatchP80 = true;
            }

            // OK starts disabled and only Apply enables it. ProcessPower disables it again, so
            // every recalculation needs another Apply before OK.
            okButton.Enabled = false;
            applyButton.Enabled = true;

            // From here on every handler guarded by loading runs in full.
            loading = false;
        }

        /// <summary>
        /// This only restores the arrow cursor and does not close the form.
        /// </summary>
        public void Exit()
        {
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Fresh clones are written back, so the form's working copies stay separate from the unit.
        /// The model text is built as "&lt;diameter&gt; &lt;unit&gt;, &lt;load power&gt;
        /// &lt;unit&gt;".
        /// </summary>
        private void Finalise()
        {
            millbase.MillParameters = newEqParameters.Clone() as DorvoTec.MillParameters;
            millbase.MillResults = millResults.Clone() as DorvoTec.MillResults;
            millbase.BreakageOverall = newFunc.Clone() as DorvoTec.BreakageAndSelectionFunction;
            millbase.gradation = gradationCurves.Clone() as DorvoTec.GradationCurves;
            millbase.EquipmentDescriptionAndType.Model.Model = millbase.MillParameters.MillDiameter.Length + " " + millbase.MillParameters.MillDiameter.Unit;
            millbase.EquipmentDescriptionAndType.Model.Model += ", " + millbase.MillParameters.LoadPower.Power + " " + millbase.MillParameters.LoadPower.Unit;
            millbase.EquipmentDescriptionAndType.AddDescriptionToTag = true;
            // NumberOf is reset to 1 on every OK, whatever it held before.
            millbase.NumberOf = 1;
        }

        /// <summary>
        /// This does not call Close. The button's DialogResult of OK closes the form when it is
        /// shown modally.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            Finalise();
            Exit();
        }

        /// <summary>
        /// Fills the breakage-function boxes from d and the product-curve boxes from
        /// gradationCurves. Both the constructor and the model handler call it just before
        /// DisplayEquipmentParameters.
        /// </summary>
        private void DisplayParameters(DorvoTec.BreakageAndSelectionFunction d)
        {
            // With no function, the boxes keep their designer defaults and the gradation values
            // are not shown either.
            if (d == null)
                return; // function does not exist.

            // display S1 value
            txtBoxPrameterS1.Text = d.ParameterS.ToString();

            // display alpha value
            txtBoxParameterAlpha.Text = d.ParameterAlpha.ToString();

            // display gamma value
            txtBoxParameterGamma.Text = d.ParameterGamma.ToString();

            // display gamma 2 value
            txtBoxParameterGamma2.Text = d.ParameterGamma2.ToString();

            //display S2 value
            txtBoxParameterS2.Text = d.ParameterS2.ToString();

            //display Dcrit value
            txtBoxParameterDcrit.Text = d.ParameterDcrit.ToString();

            // display K value
            txtBoxParameterK.Text = d.ParameterK.ToString();

            // display N1 value
            txtBoxParameterN1.Text = d.ParameterN1.ToString();

            // display N2 value
            txtBoxParameterN2.Text = d.ParameterN2.ToString();

            // display N3 value
            txtBoxParameterN3.Text = d.ParameterN3.ToString();

            // gradationCurves is read without a check, so it must exist whenever d does. The
            // constructor clones both together.
            textBoxTargetP80.Text = gradationCurves.GradationOverallCurve.GradationCurveParameter1.ToString();
            textBoxPSDAlpha.Text = gradationCurves.GradationOverallCurve.GradationCurveParameter2.ToString();
            textBoxPebbleProduction.Text = gradationCurves.GradationOverallCurve.PebblePercentage.ToString();
            // The function's pebble value is assigned as it is, while the gradation's goes through
            // ToString.
            textBoxPebbleProductionBS.Text = d.PebblePercentage;

            // The Particle Size Distribution tab shows the same P80 as the target.
            textBoxProductP80_1.Text = textBoxTargetP80.Text;
        }

        /// <summary>
        /// The value round-trips through current-culture text. For example, 3.14159 with 2 decimals
        /// gives "3.14". Text that does not parse gives "0.0".
        /// </summary>
        private string DoubleToFString(double value, int decimals)
        {
            string format = "{0:f" + decimals.ToString() + "}";

            double fValue;
            // The fallback is always the fixed text "0.0", whatever number of decimals was asked
            // for.
            if (double.TryParse(value.ToString(), out fValue))
            {
                return String.Format(format, fValue);
            }
            else
                return "0.0";
        }

        /// <summary>
        /// Text that does not parse is returned unchanged. For example, "6.096" with 2 decimals
        /// gives "6.10".
        /// </summary>
        private string FormatString(string value, int decimals)
        {
            // The composite format is built for each call, so decimals 2 gives "{0:f2}" and
            // decimals 0 gives "{0:f0}".
            string format = "{0:f" + decimals.ToString() + "}";
            double fValue;
            if (double.TryParse(value, out fValue))
            {
                return String.Format(format, fValue);
            }
            else
                return value;
        }


        /// <summary>
        /// Fills the design and equipment boxes from m and from millbase's calculations, sets the
        /// milling model on millbase, and finishes with a full recalculation through ProcessPower.
        /// </summary>
        private void DisplayEquipmentParameters(DorvoTec.MillParameters m)
        {
            // Results are shown first because UpdateAllParameters, reached through ProcessPower
            // below, copies textBoxProductP80 back into millResults.
            DisplayMillResults(millResults);

            // The loop selects the item whose text equals the stored model. When called from the
            // model handler, the model was just copied from the current selection, so the index
            // does not change and no second change event is raised.
            for (int iPos = 0; iPos < cBoxSelectBreakageRateModel.Items.Count; iPos++)
            {
                Object s = cBoxSelectBreakageRateModel.Items[iPos];
                if (m.SpecificBreakageModel == s.ToString())
                {
                    cBoxSelectBreakageRateModel.SelectedIndex = iPos;
                    break;
                }
            }


            // The comparison is exact against the combo item text in InitializeComponent. Any
            // value other than "Specific breakage rate" is treated as a defined product curve.
            if (m.SpecificBreakageModel == "Specific breakage rate")
            {
                millbase.MillingModel = eMillingModel.specificBreakageRate;
                cBoxSelectBreakageRateModel.SelectedItem = "Specific breakage rate";
            }
            else
            {
                // A model string matching neither item also lands here and selects "Defined
                // product curve".
                millbase.MillingModel = eMillingModel.definedProduct;
                cBoxSelectBreakageRateModel.SelectedItem = "Defined product curve";
                // This reads textBoxProductP80, filled by DisplayMillResults above, and
                // textBoxPSDAlpha, filled by DisplayParameters. That is why DisplayParameters runs
                // first in both callers.
                DefinedProductDistribution();
            }

            // The mill parameter members are strings and go into the boxes unchanged, with no
            // formatting.
            textBoxLength.Text = m.MillLength.Length;
            textBoxDiameter.Text = m.MillDiameter.Length;
            textBoxChargeFilling.Text = m.TotalCharge.Percentage;
            textBoxBallsFilling.Text = m.BallCharge.Percentage;
            textBoxTrunion.Text = m.MillTrunnion.Length;
            textBoxCriticalSpeed.Text = m.CriticalSpeed.Percentage;
            textBoxLiftAngle.Text = m.LiftAngle.Degree;
            textBoxBallSize.Text = m.BallDiameter.Length;
            textBoxBallDensity.Text = m.BallDensity.Density;
            textBoxPowerLosses.Text = m.Powerlosses.Percentage;
            textBoxTargetP80.Text = m.TargetP80.Length;
            textBoxProductP80_1.Text = m.TargetP80.Length;
            // Liner type is matched by enum name against the item text ("Metal" or "Rubber"),
            // while profile, condition and drive below use the enum value minus one as the index.
            comboBoxLinerType.SelectedItem = m.LinerType.ToString();
            // Value 1 selects the first item ("Standard") and value 0 gives -1, which clears the
            // selection. A value above the item count makes the SelectedIndex setter throw
            // ArgumentOutOfRangeException.
            comboBoxLinerProfile.SelectedIndex = (int)m.LinerProfile - 1;
            comboBoxLinerCondition.SelectedIndex = (int)m.LinerCondition - 1;
            comboBoxDrive.SelectedIndex = (int)m.Gearing - 1;
            // Grinding type has no offset, so the enum's integer value is used directly as the
            // index into "Forged" and "Cast".
            comboBoxGrindingType.SelectedIndex = (int)m.Forged;
            textBoxLoadPower.Text = m.LoadPower.Power;

            // These values come from millbase's own calculations, not from the clones edited in
            // this form.
            textBoxBondIndex.Text = millbase.MillCalculations().BondIndex().WorkIndex;
            // The "#.##" format drops trailing zeros and shows zero as an empty string. For
            // example, 1200 gives "1200" and 12.5 gives "12.5".
            textBoxFeedF80.Text = millbase.MillCalculations().F80().ToString("#.##");
            textBoxNominalFeedRate.Text = millbase.MillCalculations().GetNominalCapacity().ToString("#.##");
            // Two decimals here, for example 123.456 gives "123.46". ProcessPower later rewrites
            // this box with the "#.##" format.
            textBoxMillDesignCapacity.Text = FormatString(millbase.MillCalculations().GetDesignCapacity(millbase.Availability, millbase.RunTime).ToString(), 2);
            // Availability is shown as the raw percentage held on millbase, for example 95.
            textBoxAvailability.Text = millbase.Availability.ToString();
            // RunTime is held in hours per day and shown as a percentage. For example, 22.8 h
            // gives 95.
            textBoxUtilization.Text = ((millbase.RunTime * 100) / 24).ToString();
            // For example, 1.0 shows as "1".
            textBoxPowerAdjustment.Text = m.PowerAdjustment.ToString();
            m.RecirculatingLoad.Percentage = millbase.MillCalculations().CalculateRecirculatingLoad().ToString("#.##");
            // ProcessPower is called directly, not through a handler, so it runs even while
            // loading. Through UpdateAllParameters it writes the boxes just filled back into
            // newEqParameters, millResults and gradationCurves.
            ProcessPower();

            textBoxTargetP80.Enabled = true;
        }

        /// <summary>
        /// Both values pass through FormatString with two decimals, so text that does not parse,
        /// such as an empty string, is shown unchanged.
        /// </summary>
        private void DisplayMillResults(DorvoTec.MillResults m)
        {
            textBoxProductP80.Text = FormatString(m.ProductD80.Length, 2);
            textBoxProcessPower.Text = FormatString(m.PowerProcess.Power, 2);
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Cancel skips Finalise, so the clones are dropped. Values already written straight to
            // millbase stay as they are.
            Exit();
            Close();
        }

        private void applyButton_Click(object sender, System.EventArgs e)
        {
            // Apply only copies the boxes into the clones and onto millbase, and recomputes no
            // power.
            UpdateAllParameters();
            okButton.Enabled = true;
            applyButton.Enabled = false;
        }

        /// <summary>
        /// Any change to a parameter is done through recalling the 
        /// parameters 
        /// </summary>
        private void UserChangesSomething()
        {
            UpdateAllParameters();
            UpdateCalculations();
        }

        private void UpdateCalculations()
        {
        }

        /// <summary>
        /// Copies every box into newFunc, newEqParameters, millResults and gradationCurves, and
        /// writes availability, run time and design capacity onto millbase. It reads the boxes but
        /// changes none, and it does no power calculation.
        /// </summary>
        private void UpdateAllParameters()
        {
            // Nothing is updated when there is no function to write into.
            if (newFunc == null)
            {
                // This is reached when the constructor got a sender that is not a mill unit,
                // because newFunc is then never created.
                MessageBox.Show("Please select a component first", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // update the function


            newFunc.Component = selComponent;
            newFunc.State = selState;

            // The breakage values are stored as raw text. No parsing or range check happens here.
            newFunc.ParameterS = txtBoxPrameterS1.Text;
            newFunc.ParameterAlpha = txtBoxParameterAlpha.Text;
            newFunc.ParameterGamma = txtBoxParameterGamma.Text;
            newFunc.ParameterGamma = txtBoxParameterGamma.Text;
            newFunc.ParameterS2 = txtBoxParameterS2.Text;
            newFunc.ParameterDcrit = txtBoxParameterDcrit.Text;
            newFunc.ParameterK = txtBoxParameterK.Text;
            newFunc.ParameterN1 = txtBoxParameterN1.Text;
            newFunc.ParameterN2 = txtBoxParameterN2.Text;
            newFunc.ParameterN3 = txtBoxParameterN3.Text;

            // With no selection, SelectedItem is null and ToString throws NullReferenceException.
            // The model handler forces index 0 before calling this method.
            newEqParameters.SpecificBreakageModel = cBoxSelectBreakageRateModel.SelectedItem.ToString();
            newEqParameters.MillLength.Length = textBoxLength.Text;
            newEqParameters.MillDiameter.Length = textBoxDiameter.Text;
            newEqParameters.TotalCharge.Percentage = textBoxChargeFilling.Text;
            newEqParameters.BallCharge.Percentage = textBoxBallsFilling.Text;
            newEqParameters.MillTrunnion.Length = textBoxTrunion.Text;
            newEqParameters.CriticalSpeed.Percentage = textBoxCriticalSpeed.Text;
            newEqParameters.LiftAngle.Degree = textBoxLiftAngle.Text;
            newEqParameters.BallDiameter.Length = textBoxBallSize.Text;
            newEqParameters.BallDensity.Density = textBoxBallDensity.Text;
            newEqParameters.Powerlosses.Percentage = textBoxPowerLosses.Text;
            newEqParameters.LoadPower.Power = textBoxLoadPower.Text;
            newEqParameters.TargetP80.Length = textBoxTargetP80.Text;
            // The Bond P80 always mirrors the target P80 entered on the Mill Design tab.
            newEqParameters.BondP80.Length = newEqParameters.TargetP80.Length;
            // Combo index 0 maps to enum value 1, so "Metal" becomes 1 and "Rubber" becomes 2. The
            // same +1 offset applies to profile, condition and drive, so combo order must follow
            // enum order. With no selection the index is -1, which casts to 0.
            newEqParameters.LinerType = (eMillLinerType)(comboBoxLinerType.SelectedIndex + (short)1);
            newEqParameters.LinerProfile = (eMillLinerProfile)(comboBoxLinerProfile.SelectedIndex  + (short)1);
            newEqParameters.LinerCondition = (eMillLinerCondition)(comboBoxLinerCondition.SelectedIndex + (short)1);
            newEqParameters.Gearing = (eMillGearing)(comboBoxDrive.SelectedIndex + (short)1);
            // Index 0 ("Forged") gives eIsForged. Any other index, including no selection, gives
            // eIsCast.
            newEqParameters.Forged = comboBoxGrindingType.SelectedIndex == 0 ? eForged.eIsForged : eForged.eIsCast;

            //operating conditions
            newEqParameters.TargetRecirculatingLoad.Percentage = "0.0";
            // Every update switches recirculating-load matching off and zeroes both the target and
            // the current recirculating load.
            newEqParameters.MatchRecirculatingLoad = false;
            newEqParameters.RecirculatingLoad.Percentage = "0.0";
            double powerAdQuest = 0.0;

            // If the text does not parse, for example when the box is empty, the power adjustment
            // falls back to 1.0.
            if (double.TryParse(textBoxPowerAdjustment.Text, out powerAdQuest))
            {
                newEqParameters.PowerAdjustment = powerAdQuest;
            }
            else
            {
                newEqParameters.PowerAdjustment = 1.0;
            }

            //results
            millResults.ProductD80.Length = textBoxProductP80.Text;
            // The unit is always set to micron, whatever the results held before.
            millResults.ProductD80.Unit = "micron";
            // The selected capacity receives the displayed design capacity text, which
            // ProcessPower formats with "#.##".
            millResults.SelectedCapacity.MassFlow = textBoxMillDesignCapacity.Text;
            // The process power text is the whole-kW value written by ProcessPower.
            millResults.PowerProcess.Power = textBoxProcessPower.Text;

            // gradations
            gradationCurves.GradationOverallCurve.GradationCurveParameter1 = textBoxTargetP80.Text;
            // Parameter 1 is taken from the target P80 box, not from the model-value box, which is
            // the same source DisplayParameters shows it in.
            gradationCurves.GradationOverallCurve.GradationCurveParameter2 = textBoxPSDAlpha.Text;

            // Both model branches copy the same pebble values. Any other model string leaves the
            // pebble percentages untouched.
            if (newEqParameters.SpecificBreakageModel == "Defined product curve")
            {
                gradationCurves.GradationOverallCurve.PebblePercentage = textBoxPebbleProduction.Text;
                newFunc.PebblePercentage = textBoxPebbleProductionBS.Text;
            }
            else if (newEqParameters.SpecificBreakageModel == "Specific breakage rate")
            {
                gradationCurves.GradationOverallCurve.PebblePercentage = textBoxPebbleProduction.Text;
                newFunc.PebblePercentage = textBoxPebbleProductionBS.Text; 
            }

            double availabilityQuest = 0.0;

            // Text that is not numeric leaves millbase.Availability at its previous value.
            if (double.TryParse(textBoxAvailability.Text, out availabilityQuest))
            {
                // Availability is kept in percent exactly as typed, so "95" stores 95.
                millbase.Availability = availabilityQuest;
            }

            double runTimeQuest = 0.0;

            if (double.TryParse(textBoxUtilization.Text, out runTimeQuest))
            {
                // This converts utilization percent back to hours per day, so 95 becomes 22.8 h.
                // Text that is not numeric leaves RunTime unchanged.
                millbase.RunTime = (runTimeQuest / 100.0) * 24.0;
            }

            // This must come after Availability and RunTime are stored, because the capacity is
            // calculated from the values held on millbase.
            millbase.DesignCapacity = millbase.MillCalculations().GetDesignCapacity(millbase.Availability, millbase.RunTime);
        }

        /*
         * BEGIN SAG MILL
         * */


        private void parameterBeta2_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            // Text that is not numeric is reset to "0.0" after a warning. The same applies to each
            // box checked below.
            if (!double.TryParse(txtBoxParameterN3.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterN3.Text = "0.0";
                result = 0.0;
            }
        }

        private void parameterBeta1_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterN2.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterN2.Text = "0.0";
                result = 0.0;
            }
        }

        private void parameterBeta01_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterN1.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterN1.Text = "0.0";
                result = 0.0;
            }
        }

        private void parameterBeta00_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterK.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterK.Text = "0.0";
                result = 0.0;
            }
        }

        private void parameterDcrit_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterDcrit.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterDcrit.Text = "0.0";
                result = 0.0;
            }
        }

        private void parameterAlpha2_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterS2.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterS2.Text = "0.0";
                result = 0.0;
            }
        }

        private void parameterAlpha11_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void parameterAlpha02_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterAlpha.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterAlpha.Text = "0.0";
                result = 0.0;
            }
        }

        private void parameterAlpha01_TextChanged(object sender, System.EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxPrameterS1.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxPrameterS1.Text = "0.0";
                result = 0.0;
            }
        }

        /// <summary>
        /// Gives callers the ArrayList held in breakageFunctions itself, not a copy made here.
        /// </summary>
        public ArrayList BreakageFunctions
        {
            get { return breakageFunctions; }
            set { breakageFunctions = value; }
        }

        private void parameterSBox_TextChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// This runs only on user changes after loading. It writes the selection into the
        /// parameters, sets the milling model on millbase, and redisplays both the function and the
        /// equipment values.
        /// </summary>
        private void cBoxSelectBreakageRateModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading == false)
            {
                // Moving from no selection to index 0 raises this handler again, nested, so the
                // full update runs once for index 0 before the outer call carries on.
                if (cBoxSelectBreakageRateModel.SelectedIndex < 0) cBoxSelectBreakageRateModel.SelectedIndex = 0;
                newEqParameters.SpecificBreakageModel = cBoxSelectBreakageRateModel.SelectedItem.ToString();
                // This runs before the milling model is chosen, so newEqParameters already holds
                // the new model text when it is compared below.
                UpdateAllParameters();


                // Only the exact text "Defined product curve" selects the defined-product model.
                // Every other string gives specificBreakageRate.
                if (newEqParameters.SpecificBreakageModel == "Defined product curve")
                {
                    millbase.millingModel = eMillingModel.definedProduct;
                }
                else
                {
                    millbase.millingModel = eMillingModel.specificBreakageRate;
                }

                // DisplayParameters shows the values UpdateAllParameters just wrote, and
                // DisplayEquipmentParameters then recalculates through ProcessPower.
                DisplayParameters(newFunc);
                DisplayEquipmentParameters(newEqParameters);
            }

        }

        private void textBoxFeedF80_TextChanged(object sender, System.EventArgs e)
        {
 
        }

        /// <summary>
        /// Recomputes the defined product from the model P80, then reruns the full power
        /// calculation.
        /// </summary>
        private void textBoxProductP80_Leave(object sender, System.EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            DefinedProductDistribution();
            ProcessPower();
        }

        /// <summary>
        /// This is wired to Leave. It recalculates the defined product before replotting, so the
        /// charts show the new slope.
        /// </summary>
        private void textBoxPSDAlpha_TextChanged(object sender, System.EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            DefinedProductDistribution();
            PlotGradationCurves();
        }

        /// <summary>
        /// Defaults are used for any box that does not parse: alpha 1.0, P80 200 and pebbles 15 %.
        /// The P80 is read from the model value box, not the target box.
        /// </summary>
        private void DefinedProductDistribution()
        {
            double value = 0.0;
            double alpha = 1.0;
            double p80Target = 200;
            double pebblePercent = 15.0;

            if (double.TryParse(textBoxPSDAlpha.Text, out value))
            {
                alpha = value; 
            }
            if (double.TryParse(textBoxProductP80.Text, out value))
            {
                p80Target = value; 
            }

            // Both known models read the same box. With any other model string, the 15 % default
            // is used even when the box holds a number.
            if (newEqParameters.SpecificBreakageModel == "Defined product curve")
            {
                if (double.TryParse(textBoxPebbleProductionBS.Text, out value))
                {
                    pebblePercent = value;
                }
                
            }
            else if (newEqParameters.SpecificBreakageModel == "Specific breakage rate")
            {
                if (double.TryParse(textBoxPebbleProductionBS.Text, out value))
                {
                    pebblePercent = value;
                }
            }

            // Any return value is ignored. The call works only through millbase's calculation
            // object.
            millbase.MillCalculations().CalculateDefinedProduct(p80Target, alpha, pebblePercent);
        }

        /// <summary>
        /// The central recalculation. It shows design capacity, syncs the clones through
        /// UpdateAllParameters, fills process power, load power, length in feet and metres and
        /// diameter in metres, then replots both charts.
        /// </summary>
        private void ProcessPower()
        {
            double value = 0.0;

            double result = 0.0;

            // These defaults apply only to this capacity display. UpdateAllParameters keeps the
            // previous millbase values when the same boxes do not parse.
            double availability = 100.0;
            double runTime = 24.0;

            string target = textBoxTargetP80.Text;
            double p80Target = 0.0;

            double.TryParse(target, out p80Target);

            double feedf80 = 0.0;

            double.TryParse(textBoxFeedF80.Text, out feedf80);

            if (double.TryParse(textBoxAvailability.Text, out value))
            {
                availability = value;
            }
            
            if (double.TryParse(textBoxUtilization.Text, out value))
            {
                // Utilization percent to hours per day, as UpdateAllParameters converts it.
                runTime = (value / 100.0) * 24.0;
            }
            

            // Defaults of 100 % are used for availability and utilization (24 h) when their boxes
            // do not parse.
            result = millbase.MillCalculations().GetDesignCapacity(availability, runTime);
            // For example, 1234.567 shows as "1234.57", and a capacity of zero leaves the box
            // empty.
            textBoxMillDesignCapacity.Text = result.ToString("#.##");
            result = millbase.MillCalculations().GetDesignCapacity(availability, runTime);

            // This has to run before MillPower, GetProcessPower and GetLoadPower so that
            // newEqParameters holds the values now in the text boxes. It also copies the results
            // and gradation boxes back into the clones.
            UpdateAllParameters();


            double millPower = millbase.MillCalculations().MillPower(newEqParameters);
            // GetProcessPower and GetLoadPower must return numeric text, because double.Parse
            // throws on anything else. The {0:f0} format rounds to whole kW, so 1234.6 shows as
            // "1235".
            textBoxProcessPower.Text = String.Format("{0:f0}",double.Parse(millbase.MillCalculations().GetProcessPower(newEqParameters)));


            
            // Load power gets the same parse and whole-kW rounding. The box is disabled, so the
            // user never types into it.
            textBoxLoadPower.Text = String.Format("{0:f0}",double.Parse(millbase.MillCalculations().GetLoadPower(newEqParameters)));

            // The value returned by MillPower is shown as the mill length in feet and then
            // converted to metres at 0.3048 m per ft. For example, 20 ft becomes 6.096 m, shown as
            // "6.10". textBoxLength reacts only on Leave, so setting its text here does not
            // re-enter ProcessPower.
            textBoxLength.Text = String.Format("{0:f1}", millPower);

            // conversion to meters

            millPower = millPower * 0.3048;
            textBoxLength_m.Text = FormatString(millPower.ToString(), 2);

            // 20 ft converts to 6.096 m. Text that does not parse keeps the metres shown, as
            // MillPower keeps the diameter of its last call.
            double millDiameter;
            if (double.TryParse(newEqParameters.MillDiameter.Length, out millDiameter))
                textBoxDiameter_m.Text = FormatString((millDiameter * 0.3048).ToString(), 2);

            // Both charts are replotted after each recalculation, and each one fetches the feed
            // and product streams again.
            PlotGradationCurves();
            
            // Any recalculation re-enables Apply and disables OK, so OK is only reachable after
            // Apply has pushed the latest values into the clones.
            applyButton.Enabled = true;
            okButton.Enabled = false;
        }

        private void tabPage1_Click(object sender, System.EventArgs e)
        {

        }

        private void textBoxProductP80_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }

            DefinedProductDistribution();
        }

        private void textBoxMillCapacity_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        /// <summary>
        /// This is wired to Leave. Text that is not numeric is replaced with "0.0" after a warning.
        /// </summary>
        private void txtBoxParameterDcrit_TextChanged(object sender, EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterDcrit.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterDcrit.Text = "0.0";
                result = 0.0;
            }
        }

        /// <summary>
        /// Wired to the Leave event of the gamma box. It only checks the format, and the value
        /// reaches newFunc later through UpdateAllParameters.
        /// </summary>
        private void txtBoxParameterGamma_TextChanged(object sender, EventArgs e)
        {
            double result = 0.0;

            if (!double.TryParse(txtBoxParameterGamma.Text, out result))
            {
                MessageBox.Show("Enter only numeric values");
                txtBoxParameterGamma.Text = "0.0";
                result = 0.0;
            }
        }

        /// <summary>
        /// This is wired to Leave, so recalculation happens once when focus leaves the box. The
        /// diameter, charge filling and critical speed handlers work the same way.
        /// </summary>
        private void textBoxLength_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void textBoxDiameter_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void textBoxChargeFilling_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void textBoxCriticalSpeed_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void textBoxLength_Enter(object sender, EventArgs e)
        {
            TextBox l_box = (TextBox)sender;
            // The tooltip shows for one second, 18 pixels above the box.
            int showTime = 1000; //ms 

            // A new ToolTip object is created on every Enter.
            ToolTip tooltip = new ToolTip();

            tooltip.Show("Enter length in feet", l_box, 10, -18, showTime);
        }

        /// <summary>
        /// Wired to the liner type combo. Like the profile, condition, drive and grinding-type
        /// combos, any selection change after loading reruns ProcessPower.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void comboBoxLinerProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void comboBoxLinerCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void comboBoxDrive_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void comboBoxGrindingType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();

        }

        private void textBoxPebbleProduction_TextChanged(object sender, EventArgs e)
        {
        }

        private void textBoxPebbleProductionBS_TextChanged(object sender, EventArgs e)
        {

            if (loading == true)
            {
                return;
            }
            DefinedProductDistribution();

        }

        private void textBoxPowerAdjustment_Leave(object sender, EventArgs e)
        {
            //set up power calibration factor
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        /// <summary>
        /// A new target P80 reaches TargetP80, BondP80 and gradation parameter 1 through the
        /// UpdateAllParameters call inside ProcessPower.
        /// </summary>
        private void textBoxTargetP80_Leave(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }

            ProcessPower();
        }

        private void textBoxTargetRecirculatingLoad_Leave(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }

            UpdateAllParameters();
        }

        /// <summary>
        /// This is wired to TextChanged, so the full recalculation runs on every keystroke in this
        /// box. The same applies to utilization.
        /// </summary>
        private void textBoxAvailability_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void textBoxUtilization_TextChanged(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
            ProcessPower();
        }

        private void label6_Click(object sender, EventArgs e)
        {

        }

        private void textBoxMillCapacity_TextChanged_1(object sender, EventArgs e)
        {
            if (loading == true)
            {
                return;
            }
        }

        private void tabMillEquipment_Click(object sender, EventArgs e)
        {

        }

        private void label27_Click(object sender, EventArgs e)
        {

        }


        private void textBoxDiameter_m_TextChanged(object sender, EventArgs e)
        {

        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The help file is looked for only on the first visit to the Help tab. pdfLoaded is
            // set even when the file is missing, so later visits do not check again and
            // helpFileName stays unset.
            if (tabControl1.SelectedTab == HelpPage)
            {
                if (pdfLoaded == false)
                {
                    // A progress screen is shown while the file check runs and is ended as soon as
                    // the check finishes.
                    ProgressThread waitScreen = new ProgressThread(this, 280, IxdaLio.ToolboxCore.DefaultAnimationImages.DiagramAnimation, 1000);
                    waitScreen.Start();
                    waitScreen.Title = "Loading...";

                    // CommonApplicationData is the machine-wide application data folder, not a
                    // per-user one.
                    string commonDataFolderPath = System.Environment.GetFolderPath(
                       System.Environment.SpecialFolder.CommonApplicationData);

                    // The file is looked for at CommonApplicationData\CycadProcess\HelpScreen.pdf.
                    commonDataFolderPath += "\\CycadProcess\\";

                    if (System.IO.File.Exists(commonDataFolderPath + "HelpScreen.pdf"))
                    {
                        helpFileName = commonDataFolderPath + "HelpScreen.pdf";
                    }

                    if (waitScreen != null)
                    {
                        waitScreen.End();
                    }
                    waitScreen = null;

                    pdfLoaded = true;
                }
            }
        }

        private void textBoxBallSize_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBoxBallDensity_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBoxPowerLosses_TextChanged(object sender, EventArgs e)
        {

        }

        private void label38_Click(object sender, EventArgs e)
        {

        }

        private void label39_Click(object sender, EventArgs e)
        {

        }

        private void label40_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds the feed size distribution for one chart. PlotGradationCurve calls it once per
        /// chart on each replot.
        /// </summary>
        private DorvoTec.Distribution MillFeedDistribution()
        {
            DorvoTec.Distribution d = new DorvoTec.Distribution();

            JALTELINHelperClass helperClass = new JALTELINHelperClass();

            ProcessStream s = helperClass.CombineFeedProcessStreams(millbase);
            // This warns when no feed stream is connected to the mill.
            if (s == null)
                MessageBox.Show("Input stream not connected.");

            d = helperClass.FeedDistribution(s).Clone() as DorvoTec.Distribution;
            return d;
        }

        private DorvoTec.Distribution MillProductDistribution()
        {
            DorvoTec.Distribution d = new DorvoTec.Distribution();

            JALTELINHelperClass helperClass = new JALTELINHelperClass();

            // Only the output stream returned for the mill on its own page is used.
            ProcessStream s = helperClass.GetOutputStreamsToUnit(millbase, millbase.Page);

            // With no output stream the result is an empty Distribution.
            if (s != null)
             d = helperClass.ProductDistribution(s).Clone() as DorvoTec.Distribution;
            else
                 MessageBox.Show("Output stream not connected.");

            return d;
        }

        private void PlotGradationCurves()
        {
            // Both charts get the same curves. Each call fetches the streams again, so a missing
            // stream warns once per chart.
            PlotGradationCurve(fpChart1);
            PlotGradationCurve(fpChart2);
        }

        /// <summary>
        /// Clears the first plot area of fpChart and adds two line series, feed then product, each
        /// built from 86-point arrays.
        /// </summary>
        private void PlotGradationCurve(FarPoint.Win.Chart.FpChart fpChart)
        {
            DorvoTec.Distribution d;
            DorvoTec.Distribution d2;

            d = MillFeedDistribution();
            d2 = MillProductDistribution();

            // The arrays are fixed at 86 points, so the feed must have at most 86 size classes.
            // The product is read with the same index, up to its own count, so a mill with no
            // output stream plots no product. Unused slots stay 0.
            double[] xdatas = new double[86];
            double[] ydatas = new double[86];

            double[] xdatas2 = new double[86];
            double[] ydatas2 = new double[86];

            for (int i = 0; i < d.PsdXSizes.Count; i++)
            {
                xdatas[i] = (double)d.PsdXSizes[i];
                // Cumulative fractions are scaled to percent to fit the 0 to 100 y axis.
                ydatas[i] = (double)d.PsdXValues[i] * 100;

                if (i < d2.PsdXSizes.Count)
                {
                    xdatas2[i] = (double)d2.PsdXSizes[i];
                    ydatas2[i] = (double)d2.PsdXValues[i] * 100;
                }
            }

            // Remove all current data
            while (fpChart.Model.PlotAreas[0].Series.Count > 0)
            {
                // Series are taken from the front one at a time until the plot area holds none.
                FarPoint.Win.Chart.Series s = fpChart.Model.PlotAreas[0].Series[0];
                fpChart.Model.PlotAreas[0].Series.Remove(s);
            }


            FarPoint.Win.Chart.XYLineSeries data1 =
                new FarPoint.Win.Chart.XYLineSeries();

            // Points are joined by straight segments rather than a smoothed curve.
            data1.SmoothedLine = false;

            // Green line at full opacity, 2 wide.
            data1.LineBorder = new FarPoint.Win.Chart.SolidLine(
                Color.FromArgb(255, Color.FromArgb(128, 191, 20)), 2);

            // Each point gets a small diamond marker of size 0.1.
            data1.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(
                FarPoint.Win.Chart.MarkerShape.Diamond, 0.1f);
            // This name labels the series in the chart legend.
            data1.SeriesName = "Feed Distribution";

            // The x axis is then set from the second array slot up to the 86th slot, not from the
            // data count.
            data1.XValues.AddRange(xdatas);
            data1.YValues.AddRange(ydatas);
            ((FarPoint.Win.Chart.XYPlotArea)fpChart.Model.PlotAreas[0]).XAxes[0].Maximum = xdatas[xdatas.Length-1];
            ((FarPoint.Win.Chart.XYPlotArea)fpChart.Model.PlotAreas[0]).XAxes[0].Minimum = xdatas[1];
            fpChart.Model.PlotAreas[0].Series.Add(data1);

            FarPoint.Win.Chart.XYLineSeries data2 =
                new FarPoint.Win.Chart.XYLineSeries();

            data2.SmoothedLine = false;

            // The same green as the feed series but with alpha 150, so the product line draws
            // paler than the feed line at alpha 255.
            data2.LineBorder = new FarPoint.Win.Chart.SolidLine(
                Color.FromArgb(150, Color.FromArgb(128, 191, 20)), 2);

            data2.PointMarker = new FarPoint.Win.Chart.BuiltinMarker(
                FarPoint.Win.Chart.MarkerShape.Diamond, 0.1f);
            data2.SeriesName = "Product Distribution";

            // The product arrays are also 86 long, so the unused zero slots are added to this
            // series too.
            data2.XValues.AddRange(xdatas2);
            data2.YValues.AddRange(ydatas2);

            fpChart.Model.PlotAreas[0].Series.Add(data2);
        }

        private void label50_Click(object sender, EventArgs e)
        {

        }

        private void label25_Click(object sender, EventArgs e)
        {

        }

        private void textBoxChargeFilling_TextChanged_1(object sender, EventArgs e)
        {

        }

        private void textBoxBallsFilling_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBoxCriticalSpeed_TextChanged_1(object sender, EventArgs e)
        {

        }

        private void textBoxLiftAngle_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBoxPebbleProductionBS_Leave(object sender, EventArgs e)
        {
            // The pebble value entered on the Mill Design tab is mirrored to the read-only box on
            // the Particle Size Distribution tab.
            textBoxPebbleProduction.Text = textBoxPebbleProductionBS.Text;
        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        { 
            if( disposing )
            { 
                // Only the designer container is disposed here. base.Dispose then disposes the
                // form's child controls.
                if (components != null)  components.Dispose(); 
            } 
            base.Dispose( disposing ); 
        }
        
        /// <summary>
        /// Builds the five tabs in the order Mill Design, Breakage and Selection Functions, Mill
        /// Equipment, Particle Size Distribution and Help, and sets the designer default text of
        /// each box. Diameter, length, charge filling, critical speed, target P80, power adjustment
        /// and PSD alpha wire their recalculation handlers to Leave, while availability and
        /// utilization use TextChanged. Both charts get a logarithmic size axis with maximum 600
        /// and a fixed 0 to 100 percent axis. The model combo's change handler is wired in the
        /// constructor, not here.
        /// </summary>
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
            FarPoint.Win.Chart.LegendArea legendArea2 = new FarPoint.Win.Chart.LegendArea(); 
            FarPoint.Win.Chart.XYPlotArea xyPlotArea2 = new FarPoint.Win.Chart.XYPlotArea(); 
            FarPoint.Win.Chart.Wall wall4 = new FarPoint.Win.Chart.Wall(); 
            FarPoint.Win.Chart.Wall wall5 = new FarPoint.Win.Chart.Wall(); 
            FarPoint.Win.Chart.DirectionalLight directionalLight2 = new FarPoint.Win.Chart.DirectionalLight(); 
            FarPoint.Win.Chart.Wall wall6 = new FarPoint.Win.Chart.Wall(); 
            FarPoint.Win.Chart.ValueAxis valueAxis3 = new FarPoint.Win.Chart.ValueAxis(); 
            FarPoint.Win.Chart.ValueAxis valueAxis4 = new FarPoint.Win.Chart.ValueAxis(); 
            FarPoint.Win.Chart.IndexAxis indexAxis2 = new FarPoint.Win.Chart.IndexAxis(); 
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FLSSAGMillParametersForm)); 
            this.cancelButton = new System.Windows.Forms.Button(); 
            this.okButton = new System.Windows.Forms.Button(); 
            this.applyButton = new System.Windows.Forms.Button(); 
            this.tabControl1 = new System.Windows.Forms.TabControl(); 
            this.tabMillDesign = new System.Windows.Forms.TabPage(); 
            this.groupBox13 = new System.Windows.Forms.GroupBox(); 
            this.label55 = new System.Windows.Forms.Label(); 
            this.radioTargetp80 = new System.Windows.Forms.RadioButton(); 
            this.label53 = new System.Windows.Forms.Label(); 
            this.label50 = new System.Windows.Forms.Label(); 
            this.textBoxTargetP80 = new System.Windows.Forms.TextBox(); 
            this.label47 = new System.Windows.Forms.Label(); 
            this.textBoxProductP80 = new System.Windows.Forms.TextBox(); 
            this.label3 = new System.Windows.Forms.Label(); 
            this.groupBox12 = new System.Windows.Forms.GroupBox(); 
            this.textBoxBallDensity = new System.Windows.Forms.TextBox(); 
            this.textBoxBallSize = new System.Windows.Forms.TextBox(); 
            this.label39 = new System.Windows.Forms.Label(); 
            this.label40 = new System.Windows.Forms.Label(); 
            this.textBoxPowerLosses = new System.Windows.Forms.TextBox(); 
            this.label38 = new System.Windows.Forms.Label(); 
            this.groupBox3 = new System.Windows.Forms.GroupBox(); 
            this.textBoxPebbleProductionBS = new System.Windows.Forms.TextBox(); 
            this.label25 = new System.Windows.Forms.Label(); 
            this.groupBox9 = new System.Windows.Forms.GroupBox(); 
            this.textBoxPowerAdjustment = new System.Windows.Forms.TextBox(); 
            this.label28 = new System.Windows.Forms.Label(); 
            this.label46 = new System.Windows.Forms.Label(); 
            this.label45 = new System.Windows.Forms.Label(); 
            this.label44 = new System.Windows.Forms.Label(); 
            this.label4 = new System.Windows.Forms.Label(); 
            this.label7 = new System.Windows.Forms.Label(); 
            this.textBoxProcessPower = new System.Windows.Forms.TextBox(); 
            this.textBoxLoadPower = new System.Windows.Forms.TextBox(); 
            this.groupBox8 = new System.Windows.Forms.GroupBox(); 
            this.label33 = new System.Windows.Forms.Label(); 
            this.textBoxChargeFilling = new System.Windows.Forms.TextBox(); 
            this.label34 = new System.Windows.Forms.Label(); 
            this.textBoxBallsFilling = new System.Windows.Forms.TextBox(); 
            this.label36 = new System.Windows.Forms.Label(); 
            this.textBoxCriticalSpeed = new System.Windows.Forms.TextBox(); 
            this.label37 = new System.Windows.Forms.Label(); 
            this.textBoxLiftAngle = new System.Windows.Forms.TextBox(); 
            this.groupBox7 = new System.Windows.Forms.GroupBox(); 
            this.fpChart2 = new FarPoint.Win.Chart.FpChart(); 
            this.groupBoxSpecificBreakage = new System.Windows.Forms.GroupBox(); 
            this.label41 = new System.Windows.Forms.Label(); 
            this.label42 = new System.Windows.Forms.Label(); 
            this.label43 = new System.Windows.Forms.Label(); 
            this.label30 = new System.Windows.Forms.Label(); 
            this.label29 = new System.Windows.Forms.Label(); 
            this.label27 = new System.Windows.Forms.Label(); 
            this.textBoxTrunnion_m = new System.Windows.Forms.TextBox(); 
            this.textBoxDiameter_m = new System.Windows.Forms.TextBox(); 
            this.textBoxLength_m = new System.Windows.Forms.TextBox(); 
            this.textBoxTrunion = new System.Windows.Forms.TextBox(); 
            this.label35 = new System.Windows.Forms.Label(); 
            this.textBoxDiameter = new System.Windows.Forms.TextBox(); 
            this.label32 = new System.Windows.Forms.Label(); 
            this.textBoxLength = new System.Windows.Forms.TextBox(); 
            this.label31 = new System.Windows.Forms.Label(); 
            this.tabBAndSFunction = new System.Windows.Forms.TabPage(); 
            this.groupBox5 = new System.Windows.Forms.GroupBox(); 
            this.groupBox4 = new System.Windows.Forms.GroupBox(); 
            this.label26 = new System.Windows.Forms.Label(); 
            this.txtBoxParameterDcrit = new System.Windows.Forms.TextBox(); 
            this.label21 = new System.Windows.Forms.Label(); 
            this.txtBoxParameterGamma2 = new System.Windows.Forms.TextBox(); 
            this.txtBoxParameterS2 = new System.Windows.Forms.TextBox(); 
            this.label20 = new System.Windows.Forms.Label(); 
            this.txtBoxParameterGamma = new System.Windows.Forms.TextBox(); 
            this.label18 = new System.Windows.Forms.Label(); 
            this.label10 = new System.Windows.Forms.Label(); 
            this.label11 = new System.Windows.Forms.Label(); 
            this.txtBoxPrameterS1 = new System.Windows.Forms.TextBox(); 
            this.txtBoxParameterN3 = new System.Windows.Forms.TextBox(); 
            this.txtBoxParameterAlpha = new System.Windows.Forms.TextBox(); 
            this.labelS1 = new System.Windows.Forms.Label(); 
            this.label13 = new System.Windows.Forms.Label(); 
            this.label14 = new System.Windows.Forms.Label(); 
            this.txtBoxParameterN2 = new System.Windows.Forms.TextBox(); 
            this.label15 = new System.Windows.Forms.Label(); 
            this.txtBoxParameterN1 = new System.Windows.Forms.TextBox(); 
            this.txtBoxParameterK = new System.Windows.Forms.TextBox(); 
            this.label16 = new System.Windows.Forms.Label(); 
            this.label17 = new System.Windows.Forms.Label(); 
            this.tabMillEquipment = new System.Windows.Forms.TabPage(); 
            this.groupBox11 = new System.Windows.Forms.GroupBox(); 
            this.textBoxBondIndex = new System.Windows.Forms.TextBox(); 
            this.label1 = new System.Windows.Forms.Label(); 
            this.textBoxFeedF80 = new System.Windows.Forms.TextBox(); 
            this.label2 = new System.Windows.Forms.Label(); 
            this.groupBox1 = new System.Windows.Forms.GroupBox(); 
            this.label52 = new System.Windows.Forms.Label(); 
            this.textBoxAvailability = new System.Windows.Forms.TextBox(); 
            this.label51 = new System.Windows.Forms.Label(); 
            this.textBoxUtilization = new System.Windows.Forms.TextBox(); 
            this.label6 = new System.Windows.Forms.Label(); 
            this.textBoxMillDesignCapacity = new System.Windows.Forms.TextBox(); 
            this.label5 = new System.Windows.Forms.Label(); 
            this.textBoxNominalFeedRate = new System.Windows.Forms.TextBox(); 
            this.groupBox2 = new System.Windows.Forms.GroupBox(); 
            this.comboBoxGrindingType = new System.Windows.Forms.ComboBox(); 
            this.comboBoxDrive = new System.Windows.Forms.ComboBox(); 
            this.comboBoxLinerCondition = new System.Windows.Forms.ComboBox(); 
            this.comboBoxLinerProfile = new System.Windows.Forms.ComboBox(); 
            this.comboBoxLinerType = new System.Windows.Forms.ComboBox(); 
            this.label23 = new System.Windows.Forms.Label(); 
            this.label22 = new System.Windows.Forms.Label(); 
            this.label19 = new System.Windows.Forms.Label(); 
            this.label12 = new System.Windows.Forms.Label(); 
            this.label9 = new System.Windows.Forms.Label(); 
            this.tabDefinedProduct = new System.Windows.Forms.TabPage(); 
            this.groupBox10 = new System.Windows.Forms.GroupBox(); 
            this.fpChart1 = new FarPoint.Win.Chart.FpChart(); 
            this.groupBoxModelSelection = new System.Windows.Forms.GroupBox(); 
            this.cBoxSelectBreakageRateModel = new System.Windows.Forms.ComboBox(); 
            this.groupBox6 = new System.Windows.Forms.GroupBox(); 
            this.textBoxProductP80_1 = new System.Windows.Forms.TextBox(); 
            this.label48 = new System.Windows.Forms.Label(); 
            this.textBoxPebbleProduction = new System.Windows.Forms.TextBox(); 
            this.label8 = new System.Windows.Forms.Label(); 
            this.label24 = new System.Windows.Forms.Label(); 
            this.textBoxPSDAlpha = new System.Windows.Forms.TextBox(); 
            this.HelpPage = new System.Windows.Forms.TabPage(); 
            this.helpProvider1 = new System.Windows.Forms.HelpProvider(); 
            this.tabControl1.SuspendLayout(); 
            this.tabMillDesign.SuspendLayout(); 
            this.groupBox13.SuspendLayout(); 
            this.groupBox12.SuspendLayout(); 
            this.groupBox3.SuspendLayout(); 
            this.groupBox9.SuspendLayout(); 
            this.groupBox8.SuspendLayout(); 
            this.groupBox7.SuspendLayout(); 
            this.groupBoxSpecificBreakage.SuspendLayout(); 
            this.tabBAndSFunction.SuspendLayout(); 
            this.groupBox4.SuspendLayout(); 
            this.tabMillEquipment.SuspendLayout(); 
            this.groupBox11.SuspendLayout(); 
            this.groupBox1.SuspendLayout(); 
            this.groupBox2.SuspendLayout(); 
            this.tabDefinedProduct.SuspendLayout(); 
            this.groupBox10.SuspendLayout(); 
            this.groupBoxModelSelection.SuspendLayout(); 
            this.groupBox6.SuspendLayout(); 
            this.SuspendLayout(); 
            // 
            // cancelButton 
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel; 
            this.cancelButton.Location = new System.Drawing.Point(710, 542); 
            this.cancelButton.Name = "cancelButton"; 
            this.cancelButton.Size = new System.Drawing.Size(75, 23); 
            this.cancelButton.TabIndex = 2; 
            this.cancelButton.Text = "Cancel"; 
            this.cancelButton.UseVisualStyleBackColor = true; 
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click); 
            // 
            // okButton 
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK; 
            this.okButton.Location = new System.Drawing.Point(629, 542); 
            this.okButton.Name = "okButton"; 
            this.okButton.Size = new System.Drawing.Size(75, 23); 
            this.okButton.TabIndex = 3; 
            this.okButton.Text = "OK"; 
            this.okButton.UseVisualStyleBackColor = true; 
            this.okButton.Click += new System.EventHandler(this.okButton_Click); 
            // 
            // applyButton 
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.applyButton.Location = new System.Drawing.Point(791, 542); 
            this.applyButton.Name = "applyButton"; 
            this.applyButton.Size = new System.Drawing.Size(75, 23); 
            this.applyButton.TabIndex = 1; 
            this.applyButton.Text = "Apply"; 
            this.applyButton.UseVisualStyleBackColor = true; 
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click); 
            // 
            // tabControl1 
            // 
            this.tabControl1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right); 
            this.tabControl1.Controls.Add(this.tabMillDesign); 
            this.tabControl1.Controls.Add(this.tabBAndSFunction); 
            this.tabControl1.Controls.Add(this.tabMillEquipment); 
            this.tabControl1.Controls.Add(this.tabDefinedProduct); 
            this.tabControl1.Controls.Add(this.HelpPage); 
            this.tabControl1.Location = new System.Drawing.Point(0, 0); 
            this.tabControl1.Name = "tabControl1"; 
            this.tabControl1.SelectedIndex = 0; 
            this.tabControl1.Size = new System.Drawing.Size(885, 536); 
            this.tabControl1.TabIndex = 0; 
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged); 
            // 
            // tabMillDesign 
            // 
            this.tabMillDesign.Controls.Add(this.groupBox13); 
            this.tabMillDesign.Controls.Add(this.groupBox12); 
            this.tabMillDesign.Controls.Add(this.groupBox3); 
            this.tabMillDesign.Controls.Add(this.groupBox9); 
            this.tabMillDesign.Controls.Add(this.groupBox8); 
            this.tabMillDesign.Controls.Add(this.groupBox7); 
            this.tabMillDesign.Controls.Add(this.groupBoxSpecificBreakage); 
            this.tabMillDesign.Location = new System.Drawing.Point(4, 22); 
            this.tabMillDesign.Name = "tabMillDesign"; 
            this.tabMillDesign.Padding = new System.Windows.Forms.Padding(3); 
            this.tabMillDesign.Size = new System.Drawing.Size(877, 510); 
            this.tabMillDesign.TabIndex = 1; 
            this.tabMillDesign.Text = "Mill Design"; 
            this.tabMillDesign.UseVisualStyleBackColor = true; 
            this.tabMillDesign.Click += new System.EventHandler(this.tabMillEquipment_Click); 
            // 
            // groupBox13 
            // 
            this.groupBox13.Controls.Add(this.label55); 
            this.groupBox13.Controls.Add(this.radioTargetp80); 
            this.groupBox13.Controls.Add(this.label53); 
            this.groupBox13.Controls.Add(this.label50); 
            this.groupBox13.Controls.Add(this.textBoxTargetP80); 
            this.groupBox13.Controls.Add(this.label47); 
            this.groupBox13.Controls.Add(this.textBoxProductP80); 
            this.groupBox13.Controls.Add(this.label3); 
            this.groupBox13.Location = new System.Drawing.Point(8, 225); 
            this.groupBox13.Name = "groupBox13"; 
            this.groupBox13.Size = new System.Drawing.Size(387, 110); 
            this.groupBox13.TabIndex = 41; 
            this.groupBox13.TabStop = false; 
            this.groupBox13.Text = "Target Conditions"; 
            // 
            // label55 
            // 
            this.label55.AutoSize = true; 
            this.label55.Location = new System.Drawing.Point(135, 55); 
            this.label55.Name = "label55"; 
            this.label55.Size = new System.Drawing.Size(70, 13); 
            this.label55.TabIndex = 48; 
            this.label55.Text = "Target Value"; 
            // 
            // radioTargetp80 
            // 
            this.radioTargetp80.AutoSize = true; 
            this.radioTargetp80.Checked = true; 
            this.radioTargetp80.Location = new System.Drawing.Point(14, 32); 
            this.radioTargetp80.Name = "radioTargetp80"; 
            this.radioTargetp80.Size = new System.Drawing.Size(78, 17); 
            this.radioTargetp80.TabIndex = 44; 
            this.radioTargetp80.TabStop = true; 
            this.radioTargetp80.Text = "Target P80"; 
            this.radioTargetp80.UseVisualStyleBackColor = true; 
            // 
            // label53 
            // 
            this.label53.AutoSize = true; 
            this.label53.Location = new System.Drawing.Point(224, 74); 
            this.label53.Name = "label53"; 
            this.label53.Size = new System.Drawing.Size(23, 13); 
            this.label53.TabIndex = 43; 
            this.label53.Text = "µm"; 
            // 
            // label50 
            // 
            this.label50.AutoSize = true; 
            this.label50.Location = new System.Drawing.Point(347, 74); 
            this.label50.Name = "label50"; 
            this.label50.Size = new System.Drawing.Size(23, 13); 
            this.label50.TabIndex = 41; 
            this.label50.Text = "µm"; 
            this.label50.Click += new System.EventHandler(this.label50_Click); 
            // 
            // textBoxTargetP80 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxTargetP80, ""); 
            this.helpProvider1.SetHelpString(this.textBoxTargetP80, "Enter the required P80 used in determining the Bond mill index"); 
            this.textBoxTargetP80.Location = new System.Drawing.Point(134, 71); 
            this.textBoxTargetP80.Name = "textBoxTargetP80"; 
            this.helpProvider1.SetShowHelp(this.textBoxTargetP80, true); 
            this.textBoxTargetP80.Size = new System.Drawing.Size(85, 22); 
            this.textBoxTargetP80.TabIndex = 42; 
            this.textBoxTargetP80.Text = "200.0"; 
            this.textBoxTargetP80.Leave += new System.EventHandler(this.textBoxTargetP80_Leave); 
            // 
            // label47 
            // 
            this.label47.AutoSize = true; 
            this.label47.Location = new System.Drawing.Point(11, 74); 
            this.label47.Name = "label47"; 
            this.label47.Size = new System.Drawing.Size(96, 13); 
            this.label47.TabIndex = 39; 
            this.label47.Text = "P80 (T80 Transfer)"; 
            // 
            // textBoxProductP80 
            // 
            this.textBoxProductP80.Enabled = false; 
            this.helpProvider1.SetHelpKeyword(this.textBoxProductP80, "The calcualted value of the P80 using either fixed product PSD or breakage and se" + 
                    "lection functions."); 
            this.textBoxProductP80.Location = new System.Drawing.Point(257, 71); 
            this.textBoxProductP80.Name = "textBoxProductP80"; 
            this.helpProvider1.SetShowHelp(this.textBoxProductP80, true); 
            this.textBoxProductP80.Size = new System.Drawing.Size(85, 22); 
            this.textBoxProductP80.TabIndex = 5; 
            this.textBoxProductP80.Text = "200.0"; 
            this.textBoxProductP80.Leave += new System.EventHandler(this.textBoxProductP80_Leave); 
            // 
            // label3 
            // 
            this.label3.AutoSize = true; 
            this.label3.Location = new System.Drawing.Point(258, 55); 
            this.label3.Name = "label3"; 
            this.label3.Size = new System.Drawing.Size(71, 13); 
            this.label3.TabIndex = 28; 
            this.label3.Text = "Model Value"; 
            this.label3.Click += new System.EventHandler(this.label3_Click); 
            // 
            // groupBox12 
            // 
            this.groupBox12.Controls.Add(this.textBoxBallDensity); 
            this.groupBox12.Controls.Add(this.textBoxBallSize); 
            this.groupBox12.Controls.Add(this.label39); 
            this.groupBox12.Controls.Add(this.label40); 
            this.groupBox12.Controls.Add(this.textBoxPowerLosses); 
            this.groupBox12.Controls.Add(this.label38); 
            this.groupBox12.Location = new System.Drawing.Point(426, 341); 
            this.groupBox12.Name = "groupBox12"; 
            this.groupBox12.Size = new System.Drawing.Size(423, 145); 
            this.groupBox12.TabIndex = 40; 
            this.groupBox12.TabStop = false; 
            this.groupBox12.Text = "Mill Parameters"; 
            // 
            // textBoxBallDensity 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxBallDensity, ""); 
            this.helpProvider1.SetHelpString(this.textBoxBallDensity, "Enter ball relative density, typically about 8.0."); 
            this.textBoxBallDensity.Location = new System.Drawing.Point(287, 48); 
            this.textBoxBallDensity.Name = "textBoxBallDensity"; 
            this.helpProvider1.SetShowHelp(this.textBoxBallDensity, true); 
            this.textBoxBallDensity.Size = new System.Drawing.Size(82, 22); 
            this.textBoxBallDensity.TabIndex = 8; 
            this.textBoxBallDensity.Text = "7.95"; 
            this.textBoxBallDensity.TextChanged += new System.EventHandler(this.textBoxBallDensity_TextChanged); 
            // 
            // textBoxBallSize 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxBallSize, ""); 
            this.helpProvider1.SetHelpString(this.textBoxBallSize, "Enter ball size in mm, typically 60 to 100 mm."); 
            this.textBoxBallSize.Location = new System.Drawing.Point(287, 20); 
            this.textBoxBallSize.Name = "textBoxBallSize"; 
            this.helpProvider1.SetShowHelp(this.textBoxBallSize, true); 
            this.textBoxBallSize.Size = new System.Drawing.Size(82, 22); 
            this.textBoxBallSize.TabIndex = 7; 
            this.textBoxBallSize.Text = "60"; 
            this.textBoxBallSize.TextChanged += new System.EventHandler(this.textBoxBallSize_TextChanged); 
            // 
            // label39 
            // 
            this.label39.AutoSize = true; 
            this.label39.Location = new System.Drawing.Point(16, 51); 
            this.label39.Name = "label39"; 
            this.label39.Size = new System.Drawing.Size(65, 13); 
            this.label39.TabIndex = 22; 
            this.label39.Text = "Ball density"; 
            this.label39.Click += new System.EventHandler(this.label39_Click); 
            // 
            // label40 
            // 
            this.label40.AutoSize = true; 
            this.label40.Location = new System.Drawing.Point(16, 76); 
            this.label40.Name = "label40"; 
            this.label40.Size = new System.Drawing.Size(90, 13); 
            this.label40.TabIndex = 24; 
            this.label40.Text = "Power Losses, %"; 
            this.label40.Click += new System.EventHandler(this.label40_Click); 
            // 
            // textBoxPowerLosses 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxPowerLosses, ""); 
            this.helpProvider1.SetHelpString(this.textBoxPowerLosses, "Enter percentage of power losses in the mill."); 
            this.textBoxPowerLosses.Location = new System.Drawing.Point(287, 73); 
            this.textBoxPowerLosses.Name = "textBoxPowerLosses"; 
            this.helpProvider1.SetShowHelp(this.textBoxPowerLosses, true); 
            this.textBoxPowerLosses.Size = new System.Drawing.Size(82, 22); 
            this.textBoxPowerLosses.TabIndex = 9; 
            this.textBoxPowerLosses.Text = "0.0"; 
            this.textBoxPowerLosses.TextChanged += new System.EventHandler(this.textBoxPowerLosses_TextChanged); 
            // 
            // label38 
            // 
            this.label38.AutoSize = true; 
            this.label38.Location = new System.Drawing.Point(16, 23); 
            this.label38.Name = "label38"; 
            this.label38.Size = new System.Drawing.Size(71, 13); 
            this.label38.TabIndex = 20; 
            this.label38.Text = "Ball size, mm"; 
            this.label38.Click += new System.EventHandler(this.label38_Click); 
            // 
            // groupBox3 
            // 
            this.groupBox3.Controls.Add(this.textBoxPebbleProductionBS); 
            this.groupBox3.Controls.Add(this.label25); 
            this.groupBox3.Location = new System.Drawing.Point(426, 279); 
            this.groupBox3.Name = "groupBox3"; 
            this.groupBox3.Size = new System.Drawing.Size(423, 56); 
            this.groupBox3.TabIndex = 39; 
            this.groupBox3.TabStop = false; 
            this.groupBox3.Text = "Pebbles"; 
            // 
            // textBoxPebbleProductionBS 
            // 
            this.textBoxPebbleProductionBS.Location = new System.Drawing.Point(287, 18); 
            this.textBoxPebbleProductionBS.Name = "textBoxPebbleProductionBS"; 
            this.textBoxPebbleProductionBS.Size = new System.Drawing.Size(82, 22); 
            this.textBoxPebbleProductionBS.TabIndex = 37; 
            this.textBoxPebbleProductionBS.Text = "0.0"; 
            this.textBoxPebbleProductionBS.Leave += new System.EventHandler(this.textBoxPebbleProductionBS_Leave); 
            // 
            // label25 
            // 
            this.label25.AutoSize = true; 
            this.label25.Location = new System.Drawing.Point(16, 23); 
            this.label25.Name = "label25"; 
            this.label25.Size = new System.Drawing.Size(166, 13); 
            this.label25.TabIndex = 36; 
            this.label25.Text = "Pebbles production, % of feed:"; 
            this.label25.Click += new System.EventHandler(this.label25_Click); 
            // 
            // groupBox9 
            // 
            this.groupBox9.Controls.Add(this.textBoxPowerAdjustment); 
            this.groupBox9.Controls.Add(this.label28); 
            this.groupBox9.Controls.Add(this.label46); 
            this.groupBox9.Controls.Add(this.label45); 
            this.groupBox9.Controls.Add(this.label44); 
            this.groupBox9.Controls.Add(this.label4); 
            this.groupBox9.Controls.Add(this.label7); 
            this.groupBox9.Controls.Add(this.textBoxProcessPower); 
            this.groupBox9.Controls.Add(this.textBoxLoadPower); 
            this.groupBox9.Location = new System.Drawing.Point(8, 124); 
            this.groupBox9.Name = "groupBox9"; 
            this.groupBox9.Size = new System.Drawing.Size(387, 97); 
            this.groupBox9.TabIndex = 5; 
            this.groupBox9.TabStop = false; 
            this.groupBox9.Text = "Power Calculation"; 
            // 
            // textBoxPowerAdjustment 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxPowerAdjustment, ""); 
            this.helpProvider1.SetHelpString(this.textBoxPowerAdjustment, "Process power, calculated from Bond method"); 
            this.textBoxPowerAdjustment.Location = new System.Drawing.Point(138, 21); 
            this.textBoxPowerAdjustment.Name = "textBoxPowerAdjustment"; 
            this.helpProvider1.SetShowHelp(this.textBoxPowerAdjustment, true); 
            this.textBoxPowerAdjustment.Size = new System.Drawing.Size(85, 22); 
            this.textBoxPowerAdjustment.TabIndex = 40; 
            this.textBoxPowerAdjustment.Leave += new System.EventHandler(this.textBoxPowerAdjustment_Leave); 
            // 
            // label28 
            // 
            this.label28.AutoSize = true; 
            this.label28.Location = new System.Drawing.Point(11, 24); 
            this.label28.Name = "label28"; 
            this.label28.Size = new System.Drawing.Size(101, 13); 
            this.label28.TabIndex = 39; 
            this.label28.Text = "Power Adjustment"; 
            // 
            // label46 
            // 
            this.label46.AutoSize = true; 
            this.label46.Location = new System.Drawing.Point(344, 68); 
            this.label46.Name = "label46"; 
            this.label46.Size = new System.Drawing.Size(24, 13); 
            this.label46.TabIndex = 38; 
            this.label46.Text = "kW"; 
            // 
            // label45 
            // 
            this.label45.AutoSize = true; 
            this.label45.Location = new System.Drawing.Point(225, 69); 
            this.label45.Name = "label45"; 
            this.label45.Size = new System.Drawing.Size(24, 13); 
            this.label45.TabIndex = 37; 
            this.label45.Text = "kW"; 
            // 
            // label44 
            // 
            this.label44.AutoSize = true; 
            this.label44.Location = new System.Drawing.Point(135, 49); 
            this.label44.Name = "label44"; 
            this.label44.Size = new System.Drawing.Size(80, 13); 
            this.label44.TabIndex = 31; 
            this.label44.Text = "Process Power"; 
            // 
            // label4 
            // 
            this.label4.AutoSize = true; 
            this.label4.Location = new System.Drawing.Point(11, 68); 
            this.label4.Name = "label4"; 
            this.label4.Size = new System.Drawing.Size(62, 13); 
            this.label4.TabIndex = 30; 
            this.label4.Text = "Power, kW"; 
            // 
            // label7 
            // 
            this.label7.AutoSize = true; 
            this.label7.Location = new System.Drawing.Point(258, 49); 
            this.label7.Name = "label7"; 
            this.label7.Size = new System.Drawing.Size(67, 13); 
            this.label7.TabIndex = 36; 
            this.label7.Text = "Load Power"; 
            // 
            // textBoxProcessPower 
            // 
            this.textBoxProcessPower.Enabled = false; 
            this.helpProvider1.SetHelpKeyword(this.textBoxProcessPower, ""); 
            this.helpProvider1.SetHelpString(this.textBoxProcessPower, "Process power, calculated from Bond method"); 
            this.textBoxProcessPower.Location = new System.Drawing.Point(138, 66); 
            this.textBoxProcessPower.Name = "textBoxProcessPower"; 
            this.helpProvider1.SetShowHelp(this.textBoxProcessPower, true); 
            this.textBoxProcessPower.Size = new System.Drawing.Size(85, 22); 
            this.textBoxProcessPower.TabIndex = 6; 
            // 
            // textBoxLoadPower 
            // 
            this.textBoxLoadPower.Enabled = false; 
            this.helpProvider1.SetHelpKeyword(this.textBoxLoadPower, "Load power, calcualted from mill dimensions and loading"); 
            this.textBoxLoadPower.Location = new System.Drawing.Point(257, 65); 
            this.textBoxLoadPower.Name = "textBoxLoadPower"; 
            this.helpProvider1.SetShowHelp(this.textBoxLoadPower, true); 
            this.textBoxLoadPower.Size = new System.Drawing.Size(85, 22); 
            this.textBoxLoadPower.TabIndex = 7; 
            // 
            // groupBox8 
            // 
            this.groupBox8.Controls.Add(this.label33); 
            this.groupBox8.Controls.Add(this.textBoxChargeFilling); 
            this.groupBox8.Controls.Add(this.label34); 
            this.groupBox8.Controls.Add(this.textBoxBallsFilling); 
            this.groupBox8.Controls.Add(this.label36); 
            this.groupBox8.Controls.Add(this.textBoxCriticalSpeed); 
            this.groupBox8.Controls.Add(this.label37); 
            this.groupBox8.Controls.Add(this.textBoxLiftAngle); 
            this.groupBox8.Location = new System.Drawing.Point(11, 341); 
            this.groupBox8.Name = "groupBox8"; 
            this.groupBox8.Size = new System.Drawing.Size(384, 145); 
            this.groupBox8.TabIndex = 4; 
            this.groupBox8.TabStop = false; 
            this.groupBox8.Text = "Mill Parameters"; 
            // 
            // label33 
            // 
            this.label33.AutoSize = true; 
            this.label33.Location = new System.Drawing.Point(11, 27); 
            this.label33.Name = "label33"; 
            this.label33.Size = new System.Drawing.Size(84, 13); 
            this.label33.TabIndex = 10; 
            this.label33.Text = "Mill loading, %"; 
            // 
            // textBoxChargeFilling 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxChargeFilling, ""); 
            this.helpProvider1.SetHelpString(this.textBoxChargeFilling, "The percentage fill of the mill."); 
            this.textBoxChargeFilling.Location = new System.Drawing.Point(254, 24); 
            this.textBoxChargeFilling.Name = "textBoxChargeFilling"; 
            this.helpProvider1.SetShowHelp(this.textBoxChargeFilling, true); 
            this.textBoxChargeFilling.Size = new System.Drawing.Size(85, 22); 
            this.textBoxChargeFilling.TabIndex = 3; 
            this.textBoxChargeFilling.Text = "38"; 
            this.textBoxChargeFilling.TextChanged += new System.EventHandler(this.textBoxChargeFilling_TextChanged_1); 
            this.textBoxChargeFilling.Leave += new System.EventHandler(this.textBoxChargeFilling_TextChanged); 
            // 
            // label34 
            // 
            this.label34.AutoSize = true; 
            this.label34.Location = new System.Drawing.Point(11, 55); 
            this.label34.Name = "label34"; 
            this.label34.Size = new System.Drawing.Size(78, 13); 
            this.label34.TabIndex = 12; 
            this.label34.Text = "Ball charge, %"; 
            // 
            // textBoxBallsFilling 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxBallsFilling, ""); 
            this.helpProvider1.SetHelpString(this.textBoxBallsFilling, "The percentage of ball volume in the mill."); 
            this.textBoxBallsFilling.Location = new System.Drawing.Point(254, 52); 
            this.textBoxBallsFilling.Name = "textBoxBallsFilling"; 
            this.helpProvider1.SetShowHelp(this.textBoxBallsFilling, true); 
            this.textBoxBallsFilling.Size = new System.Drawing.Size(85, 22); 
            this.textBoxBallsFilling.TabIndex = 4; 
            this.textBoxBallsFilling.Text = "38"; 
            this.textBoxBallsFilling.TextChanged += new System.EventHandler(this.textBoxBallsFilling_TextChanged); 
            // 
            // label36 
            // 
            this.label36.AutoSize = true; 
            this.label36.Location = new System.Drawing.Point(11, 83); 
            this.label36.Name = "label36"; 
            this.label36.Size = new System.Drawing.Size(88, 13); 
            this.label36.TabIndex = 16; 
            this.label36.Text = "Critical speed,%"; 
            // 
            // textBoxCriticalSpeed 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxCriticalSpeed, ""); 
            this.helpProvider1.SetHelpString(this.textBoxCriticalSpeed, "Enter the critical speed, typically about 80%."); 
            this.textBoxCriticalSpeed.Location = new System.Drawing.Point(254, 80); 
            this.textBoxCriticalSpeed.Name = "textBoxCriticalSpeed"; 
            this.helpProvider1.SetShowHelp(this.textBoxCriticalSpeed, true); 
            this.textBoxCriticalSpeed.Size = new System.Drawing.Size(85, 22); 
            this.textBoxCriticalSpeed.TabIndex = 5; 
            this.textBoxCriticalSpeed.Text = "85"; 
            this.textBoxCriticalSpeed.TextChanged += new System.EventHandler(this.textBoxCriticalSpeed_TextChanged_1); 
            this.textBoxCriticalSpeed.Leave += new System.EventHandler(this.textBoxCriticalSpeed_TextChanged); 
            // 
            // label37 
            // 
            this.label37.AutoSize = true; 
            this.label37.Location = new System.Drawing.Point(11, 111); 
            this.label37.Name = "label37"; 
            this.label37.Size = new System.Drawing.Size(81, 13); 
            this.label37.TabIndex = 18; 
            this.label37.Text = "Lift angle, deg"; 
            // 
            // textBoxLiftAngle 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxLiftAngle, ""); 
            this.helpProvider1.SetHelpString(this.textBoxLiftAngle, "Enter lift angle, typically 25."); 
            this.textBoxLiftAngle.Location = new System.Drawing.Point(254, 108); 
            this.textBoxLiftAngle.Name = "textBoxLiftAngle"; 
            this.helpProvider1.SetShowHelp(this.textBoxLiftAngle, true); 
            this.textBoxLiftAngle.Size = new System.Drawing.Size(85, 22); 
            this.textBoxLiftAngle.TabIndex = 6; 
            this.textBoxLiftAngle.Text = "25"; 
            this.textBoxLiftAngle.TextChanged += new System.EventHandler(this.textBoxLiftAngle_TextChanged); 
            // 
            // groupBox7 
            // 
            this.groupBox7.Controls.Add(this.fpChart2); 
            this.groupBox7.Location = new System.Drawing.Point(426, 6); 
            this.groupBox7.Name = "groupBox7"; 
            this.groupBox7.Size = new System.Drawing.Size(423, 268); 
            this.groupBox7.TabIndex = 3; 
            this.groupBox7.TabStop = false; 
            this.groupBox7.Text = "Current PSD"; 
            // 
            // fpChart2 
            // 
            this.fpChart2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.fpChart2.Location = new System.Drawing.Point(9, 14); 
            legendArea1.AlignmentX = 0.95F; 
            legendArea1.AlignmentY = 1F; 
            legendArea1.LegendPos = (FarPoint.Win.Chart.LegendPos)3; 
            legendArea1.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F); 
            legendArea1.Vertical = false; 
            this.fpChart2.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] { legendArea1}); 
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
            xyPlotArea1.Lights.AddRange(new FarPoint.Win.Chart.Light[] { directionalLight1}); 
            xyPlotArea1.Location = new System.Drawing.PointF(0.1468375F, 0.06111109F); 
            xyPlotArea1.Projection = new FarPoint.Win.Chart.OrthogonalProjection(); 
            xyPlotArea1.Rotation = -21F; 
            wall3.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F); 
            wall3.Visible = true; 
            xyPlotArea1.SideWall = wall3; 
            xyPlotArea1.Size = new System.Drawing.SizeF(0.7958435F, 0.7287499F); 
            valueAxis1.AutoMaximum = false; 
            valueAxis1.AutoMinimum = false; 
            valueAxis1.Logarithmic = true; 
            valueAxis1.MajorGridVisible = false; 
            valueAxis1.MajorUnit = 10D; 
            valueAxis1.Maximum = 600D; 
            valueAxis1.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F); 
            valueAxis1.Title = "Size, mm"; 
            xyPlotArea1.XAxes.Clear(); 
            xyPlotArea1.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis1}); 
            valueAxis2.AutoMaximum = false; 
            valueAxis2.AutoMinimum = false; 
            valueAxis2.Maximum = 100D; 
            valueAxis2.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F); 
            valueAxis2.Title = "Cumulative Percent To Oversize, %"; 
            valueAxis2.TitleOffset = 23.5F; 
            valueAxis2.TitleTextDirection = FarPoint.Win.Chart.TextDirection.UTD; 
            xyPlotArea1.YAxes.Clear(); 
            xyPlotArea1.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis2}); 
            xyPlotArea1.ZAxis = indexAxis1; 
            this.fpChart2.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] { xyPlotArea1}); 
            this.fpChart2.Name = "fpChart2"; 
            this.fpChart2.Size = new System.Drawing.Size(408, 248); 
            this.fpChart2.TabIndex = 33; 
            this.fpChart2.Text = "fpChart_partition_curves"; 
            // 
            // groupBoxSpecificBreakage 
            // 
            this.groupBoxSpecificBreakage.Controls.Add(this.label41); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label42); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label43); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label30); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label29); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label27); 
            this.groupBoxSpecificBreakage.Controls.Add(this.textBoxTrunnion_m); 
            this.groupBoxSpecificBreakage.Controls.Add(this.textBoxDiameter_m); 
            this.groupBoxSpecificBreakage.Controls.Add(this.textBoxLength_m); 
            this.groupBoxSpecificBreakage.Controls.Add(this.textBoxTrunion); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label35); 
            this.groupBoxSpecificBreakage.Controls.Add(this.textBoxDiameter); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label32); 
            this.groupBoxSpecificBreakage.Controls.Add(this.textBoxLength); 
            this.groupBoxSpecificBreakage.Controls.Add(this.label31); 
            this.groupBoxSpecificBreakage.Location = new System.Drawing.Point(8, 6); 
            this.groupBoxSpecificBreakage.Name = "groupBoxSpecificBreakage"; 
            this.groupBoxSpecificBreakage.Size = new System.Drawing.Size(387, 112); 
            this.groupBoxSpecificBreakage.TabIndex = 0; 
            this.groupBoxSpecificBreakage.TabStop = false; 
            this.groupBoxSpecificBreakage.Text = "Mill Dimensions"; 
            // 
            // label41 
            // 
            this.label41.AutoSize = true; 
            this.label41.Location = new System.Drawing.Point(224, 23); 
            this.label41.Name = "label41"; 
            this.label41.Size = new System.Drawing.Size(15, 13); 
            this.label41.TabIndex = 33; 
            this.label41.Text = "ft"; 
            // 
            // label42 
            // 
            this.label42.AutoSize = true; 
            this.label42.Location = new System.Drawing.Point(224, 51); 
            this.label42.Name = "label42"; 
            this.label42.Size = new System.Drawing.Size(15, 13); 
            this.label42.TabIndex = 32; 
            this.label42.Text = "ft"; 
            // 
            // label43 
            // 
            this.label43.AutoSize = true; 
            this.label43.Location = new System.Drawing.Point(224, 83); 
            this.label43.Name = "label43"; 
            this.label43.Size = new System.Drawing.Size(15, 13); 
            this.label43.TabIndex = 31; 
            this.label43.Text = "ft"; 
            // 
            // label30 
            // 
            this.label30.AutoSize = true; 
            this.label30.Location = new System.Drawing.Point(347, 23); 
            this.label30.Name = "label30"; 
            this.label30.Size = new System.Drawing.Size(16, 13); 
            this.label30.TabIndex = 30; 
            this.label30.Text = "m"; 
            // 
            // label29 
            // 
            this.label29.AutoSize = true; 
            this.label29.Location = new System.Drawing.Point(347, 51); 
            this.label29.Name = "label29"; 
            this.label29.Size = new System.Drawing.Size(16, 13); 
            this.label29.TabIndex = 29; 
            this.label29.Text = "m"; 
            // 
            // label27 
            // 
            this.label27.AutoSize = true; 
            this.label27.Location = new System.Drawing.Point(347, 83); 
            this.label27.Name = "label27"; 
            this.label27.Size = new System.Drawing.Size(16, 13); 
            this.label27.TabIndex = 28; 
            this.label27.Text = "m"; 
            this.label27.Click += new System.EventHandler(this.label27_Click); 
            // 
            // textBoxTrunnion_m 
            // 
            this.textBoxTrunnion_m.Enabled = false; 
            this.textBoxTrunnion_m.Location = new System.Drawing.Point(257, 80); 
            this.textBoxTrunnion_m.Name = "textBoxTrunnion_m"; 
            this.textBoxTrunnion_m.Size = new System.Drawing.Size(85, 22); 
            this.textBoxTrunnion_m.TabIndex = 12; 
            this.textBoxTrunnion_m.Text = "1.0"; 
            // 
            // textBoxDiameter_m 
            // 
            this.textBoxDiameter_m.Enabled = false; 
            this.textBoxDiameter_m.Location = new System.Drawing.Point(257, 20); 
            this.textBoxDiameter_m.Name = "textBoxDiameter_m"; 
            this.textBoxDiameter_m.Size = new System.Drawing.Size(85, 22); 
            this.textBoxDiameter_m.TabIndex = 10; 
            this.textBoxDiameter_m.Text = "6.0"; 
            this.textBoxDiameter_m.TextChanged += new System.EventHandler(this.textBoxDiameter_m_TextChanged); 
            // 
            // textBoxLength_m 
            // 
            this.textBoxLength_m.Enabled = false; 
            this.textBoxLength_m.Location = new System.Drawing.Point(257, 48); 
            this.textBoxLength_m.Name = "textBoxLength_m"; 
            this.textBoxLength_m.Size = new System.Drawing.Size(85, 22); 
            this.textBoxLength_m.TabIndex = 11; 
            this.textBoxLength_m.Text = "2.0"; 
            // 
            // textBoxTrunion 
            // 
            this.helpProvider1.SetHelpKeyword(this.textBoxTrunion, ""); 
            this.helpProvider1.SetHelpString(this.textBoxTrunion, "Enter trunnion diameter in feet"); 
            this.textBoxTrunion.Location = new System.Drawing.Point(138, 80); 
            this.textBoxTrunion.Name = "textBoxTrunion"; 
            this.helpProvider1.SetShowHelp(this.textBoxTrunion, true); 
            this.textBoxTrunion.Size = new System.Drawing.Size(85, 22); 
            this.textBoxTrunion.TabIndex = 2; 
            this.textBoxTrunion.Text = "1.0"; 
            // 
            // label35 
            // 
            this.label35.AutoSize = true; 
            this.label35.Location = new System.Drawing.Point(11, 83); 
            this.label35.Name = "label35"; 
            this.label35.Size = new System.Drawing.Size(54, 13); 
            this.label35.TabIndex = 14; 
            this.label35.Text = "Trunnion"; 
            // 
            // textBoxDiameter 
            // 
            this.helpProvider1.SetHelpString(this.textBoxDiameter, "Mill diameter, calculated by matching Load and Process Power"); 
            this.textBoxDiameter.Location = new System.Drawing.Point(138, 20); 
            this.textBoxDiameter.Name = "textBoxDiameter"; 
            this.helpProvider1.SetShowHelp(this.textBoxDiameter, true); 
            this.textBoxDiameter.Size = new System.Drawing.Size(85, 22); 
            this.textBoxDiameter.TabIndex = 0; 
            this.textBoxDiameter.Text = "20.0"; 
            this.textBoxDiameter.Leave += new System.EventHandler(this.textBoxDiameter_TextChanged); 
            // 
            // label32 
            // 
            this.label32.AutoSize = true; 
            this.label32.Location = new System.Drawing.Point(11, 23); 
            this.label32.Name = "label32"; 
            this.label32.Size = new System.Drawing.Size(53, 13); 
            this.label32.TabIndex = 8; 
            this.label32.Text = "Diameter"; 
            // 
            // textBoxLength 
            // 
            this.textBoxLength.Enabled = false; 
            this.helpProvider1.SetHelpString(this.textBoxLength, "Enter mill length in feet"); 
            this.textBoxLength.Location = new System.Drawing.Point(138, 48); 
            this.textBoxLength.Name = "textBoxLength"; 
            this.helpProvider1.SetShowHelp(this.textBoxLength, true); 
            this.textBoxLength.Size = new System.Drawing.Size(85, 22); 
            this.textBoxLength.TabIndex = 1; 
            this.textBoxLength.Text = "6.0"; 
            this.textBoxLength.Enter += new System.EventHandler(this.textBoxLength_Enter); 
            this.textBoxLength.Leave += new System.EventHandler(this.textBoxLength_TextChanged); 
            // 
            // label31 
            // 
            this.label31.AutoSize = true; 
            this.label31.Location = new System.Drawing.Point(11, 51); 
            this.label31.Name = "label31"; 
            this.label31.Size = new System.Drawing.Size(43, 13); 
            this.label31.TabIndex = 6; 
            this.label31.Text = "Length"; 
            // 
            // tabBAndSFunction 
            // 
            this.tabBAndSFunction.Controls.Add(this.groupBox5); 
            this.tabBAndSFunction.Controls.Add(this.groupBox4); 
            this.tabBAndSFunction.Location = new System.Drawing.Point(4, 22); 
            this.tabBAndSFunction.Name = "tabBAndSFunction"; 
            this.tabBAndSFunction.Size = new System.Drawing.Size(877, 510); 
            this.tabBAndSFunction.TabIndex = 3; 
            this.tabBAndSFunction.Text = "Breakage and Selection Functions"; 
            this.tabBAndSFunction.UseVisualStyleBackColor = true; 
            // 
            // groupBox5 
            // 
            this.groupBox5.Location = new System.Drawing.Point(311, 7); 
            this.groupBox5.Name = "groupBox5"; 
            this.groupBox5.Size = new System.Drawing.Size(430, 332); 
            this.groupBox5.TabIndex = 39; 
            this.groupBox5.TabStop = false; 
            this.groupBox5.Text = "Selection Function"; 
            // 
            // groupBox4 
            // 
            this.groupBox4.Controls.Add(this.label26); 
            this.groupBox4.Controls.Add(this.txtBoxParameterDcrit); 
            this.groupBox4.Controls.Add(this.label21); 
            this.groupBox4.Controls.Add(this.txtBoxParameterGamma2); 
            this.groupBox4.Controls.Add(this.txtBoxParameterS2); 
            this.groupBox4.Controls.Add(this.label20); 
            this.groupBox4.Controls.Add(this.txtBoxParameterGamma); 
            this.groupBox4.Controls.Add(this.label18); 
            this.groupBox4.Controls.Add(this.label10); 
            this.groupBox4.Controls.Add(this.label11); 
            this.groupBox4.Controls.Add(this.txtBoxPrameterS1); 
            this.groupBox4.Controls.Add(this.txtBoxParameterN3); 
            this.groupBox4.Controls.Add(this.txtBoxParameterAlpha); 
            this.groupBox4.Controls.Add(this.labelS1); 
            this.groupBox4.Controls.Add(this.label13); 
            this.groupBox4.Controls.Add(this.label14); 
            this.groupBox4.Controls.Add(this.txtBoxParameterN2); 
            this.groupBox4.Controls.Add(this.label15); 
            this.groupBox4.Controls.Add(this.txtBoxParameterN1); 
            this.groupBox4.Controls.Add(this.txtBoxParameterK); 
            this.groupBox4.Controls.Add(this.label16); 
            this.groupBox4.Controls.Add(this.label17); 
            this.groupBox4.Location = new System.Drawing.Point(8, 3); 
            this.groupBox4.Name = "groupBox4"; 
            this.groupBox4.Size = new System.Drawing.Size(273, 336); 
            this.groupBox4.TabIndex = 35; 
            this.groupBox4.TabStop = false; 
            this.groupBox4.Text = "Function Parameters"; 
            // 
            // label26 
            // 
            this.label26.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label26.AutoSize = true; 
            this.label26.Location = new System.Drawing.Point(16, 145); 
            this.label26.Name = "label26"; 
            this.label26.Size = new System.Drawing.Size(54, 13); 
            this.label26.TabIndex = 47; 
            this.label26.Text = "Gamma 2"; 
            // 
            // txtBoxParameterDcrit 
            // 
            this.txtBoxParameterDcrit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterDcrit.Location = new System.Drawing.Point(170, 170); 
            this.txtBoxParameterDcrit.Name = "txtBoxParameterDcrit"; 
            this.txtBoxParameterDcrit.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterDcrit.TabIndex = 41; 
            this.txtBoxParameterDcrit.Text = "6000"; 
            this.txtBoxParameterDcrit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            this.txtBoxParameterDcrit.Leave += new System.EventHandler(this.txtBoxParameterDcrit_TextChanged); 
            // 
            // label21 
            // 
            this.label21.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label21.AutoSize = true; 
            this.label21.Location = new System.Drawing.Point(16, 173); 
            this.label21.Name = "label21"; 
            this.label21.Size = new System.Drawing.Size(105, 13); 
            this.label21.TabIndex = 40; 
            this.label21.Text = "Critical size, micron"; 
            // 
            // txtBoxParameterGamma2 
            // 
            this.txtBoxParameterGamma2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterGamma2.Location = new System.Drawing.Point(170, 142); 
            this.txtBoxParameterGamma2.Name = "txtBoxParameterGamma2"; 
            this.txtBoxParameterGamma2.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterGamma2.TabIndex = 46; 
            this.txtBoxParameterGamma2.Text = "1.0"; 
            this.txtBoxParameterGamma2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // txtBoxParameterS2 
            // 
            this.txtBoxParameterS2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterS2.Location = new System.Drawing.Point(170, 114); 
            this.txtBoxParameterS2.Name = "txtBoxParameterS2"; 
            this.txtBoxParameterS2.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterS2.TabIndex = 39; 
            this.txtBoxParameterS2.Text = "0.0"; 
            this.txtBoxParameterS2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // label20 
            // 
            this.label20.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label20.AutoSize = true; 
            this.label20.Location = new System.Drawing.Point(16, 117); 
            this.label20.Name = "label20"; 
            this.label20.Size = new System.Drawing.Size(19, 13); 
            this.label20.TabIndex = 38; 
            this.label20.Text = "S2"; 
            // 
            // txtBoxParameterGamma 
            // 
            this.txtBoxParameterGamma.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterGamma.Location = new System.Drawing.Point(170, 86); 
            this.txtBoxParameterGamma.Name = "txtBoxParameterGamma"; 
            this.txtBoxParameterGamma.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterGamma.TabIndex = 35; 
            this.txtBoxParameterGamma.Text = "2.5"; 
            this.txtBoxParameterGamma.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            this.txtBoxParameterGamma.Leave += new System.EventHandler(this.txtBoxParameterGamma_TextChanged); 
            // 
            // label18 
            // 
            this.label18.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label18.AutoSize = true; 
            this.label18.Location = new System.Drawing.Point(16, 89); 
            this.label18.Name = "label18"; 
            this.label18.Size = new System.Drawing.Size(45, 13); 
            this.label18.TabIndex = 34; 
            this.label18.Text = "Gamma"; 
            // 
            // label10 
            // 
            this.label10.AutoSize = true; 
            this.label10.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.label10.Location = new System.Drawing.Point(8, 208); 
            this.label10.Name = "label10"; 
            this.label10.Size = new System.Drawing.Size(155, 13); 
            this.label10.TabIndex = 33; 
            this.label10.Text = "Breakage Function Variables:"; 
            // 
            // label11 
            // 
            this.label11.AutoSize = true; 
            this.label11.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.label11.Location = new System.Drawing.Point(8, 20); 
            this.label11.Name = "label11"; 
            this.label11.Size = new System.Drawing.Size(155, 13); 
            this.label11.TabIndex = 32; 
            this.label11.Text = "Selection Function Variables:"; 
            // 
            // txtBoxPrameterS1 
            // 
            this.txtBoxPrameterS1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxPrameterS1.Location = new System.Drawing.Point(170, 36); 
            this.txtBoxPrameterS1.Name = "txtBoxPrameterS1"; 
            this.txtBoxPrameterS1.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxPrameterS1.TabIndex = 31; 
            this.txtBoxPrameterS1.Text = "0.0005"; 
            this.txtBoxPrameterS1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // txtBoxParameterN3 
            // 
            this.txtBoxParameterN3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterN3.Location = new System.Drawing.Point(170, 302); 
            this.txtBoxParameterN3.Name = "txtBoxParameterN3"; 
            this.txtBoxParameterN3.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterN3.TabIndex = 26; 
            this.txtBoxParameterN3.Text = "0.0"; 
            this.txtBoxParameterN3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // txtBoxParameterAlpha 
            // 
            this.txtBoxParameterAlpha.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterAlpha.Location = new System.Drawing.Point(170, 61); 
            this.txtBoxParameterAlpha.Name = "txtBoxParameterAlpha"; 
            this.txtBoxParameterAlpha.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterAlpha.TabIndex = 20; 
            this.txtBoxParameterAlpha.Text = "0.65"; 
            this.txtBoxParameterAlpha.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // labelS1 
            // 
            this.labelS1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.labelS1.AutoSize = true; 
            this.labelS1.Location = new System.Drawing.Point(16, 39); 
            this.labelS1.Name = "labelS1"; 
            this.labelS1.Size = new System.Drawing.Size(19, 13); 
            this.labelS1.TabIndex = 30; 
            this.labelS1.Text = "S1"; 
            // 
            // label13 
            // 
            this.label13.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label13.AutoSize = true; 
            this.label13.Location = new System.Drawing.Point(16, 64); 
            this.label13.Name = "label13"; 
            this.label13.Size = new System.Drawing.Size(37, 13); 
            this.label13.TabIndex = 17; 
            this.label13.Text = "Alpha"; 
            // 
            // label14 
            // 
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label14.AutoSize = true; 
            this.label14.Location = new System.Drawing.Point(16, 305); 
            this.label14.Name = "label14"; 
            this.label14.Size = new System.Drawing.Size(20, 13); 
            this.label14.TabIndex = 25; 
            this.label14.Text = "n3"; 
            // 
            // txtBoxParameterN2 
            // 
            this.txtBoxParameterN2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterN2.Location = new System.Drawing.Point(170, 277); 
            this.txtBoxParameterN2.Name = "txtBoxParameterN2"; 
            this.txtBoxParameterN2.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterN2.TabIndex = 24; 
            this.txtBoxParameterN2.Text = "2.5"; 
            this.txtBoxParameterN2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // label15 
            // 
            this.label15.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label15.AutoSize = true; 
            this.label15.Location = new System.Drawing.Point(16, 280); 
            this.label15.Name = "label15"; 
            this.label15.Size = new System.Drawing.Size(20, 13); 
            this.label15.TabIndex = 23; 
            this.label15.Text = "n2"; 
            // 
            // txtBoxParameterN1 
            // 
            this.txtBoxParameterN1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterN1.Location = new System.Drawing.Point(170, 252); 
            this.txtBoxParameterN1.Name = "txtBoxParameterN1"; 
            this.txtBoxParameterN1.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterN1.TabIndex = 21; 
            this.txtBoxParameterN1.Text = "0.25"; 
            this.txtBoxParameterN1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // txtBoxParameterK 
            // 
            this.txtBoxParameterK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.txtBoxParameterK.Location = new System.Drawing.Point(170, 227); 
            this.txtBoxParameterK.Name = "txtBoxParameterK"; 
            this.txtBoxParameterK.Size = new System.Drawing.Size(87, 22); 
            this.txtBoxParameterK.TabIndex = 19; 
            this.txtBoxParameterK.Text = "0.2"; 
            this.txtBoxParameterK.TextAlign = System.Windows.Forms.HorizontalAlignment.Right; 
            // 
            // label16 
            // 
            this.label16.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label16.AutoSize = true; 
            this.label16.Location = new System.Drawing.Point(16, 255); 
            this.label16.Name = "label16"; 
            this.label16.Size = new System.Drawing.Size(20, 13); 
            this.label16.TabIndex = 18; 
            this.label16.Text = "n1"; 
            // 
            // label17 
            // 
            this.label17.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right; 
            this.label17.AutoSize = true; 
            this.label17.Location = new System.Drawing.Point(16, 230); 
            this.label17.Name = "label17"; 
            this.label17.Size = new System.Drawing.Size(13, 13); 
            this.label17.TabIndex = 16; 
            this.label17.Text = "K"; 
            // 
            // tabMillEquipment 
            // 
            this.tabMillEquipment.Controls.Add(this.groupBox11); 
            this.tabMillEquipment.Controls.Add(this.groupBox1); 
            this.tabMillEquipment.Controls.Add(this.groupBox2); 
            this.tabMillEquipment.Location = new System.Drawing.Point(4, 22); 
            this.tabMillEquipment.Name = "tabMillEquipment"; 
            this.tabMillEquipment.Size = new System.Drawing.Size(877, 510); 
            this.tabMillEquipment.TabIndex = 2; 
            this.tabMillEquipment.Text = "Mill Equipment"; 
            this.tabMillEquipment.UseVisualStyleBackColor = true; 
            // 
            // groupBox11 
            // 
            this.groupBox11.Controls.Add(this.textBoxBondIndex); 
            this.groupBox11.Controls.Add(this.label1); 
            this.groupBox11.Controls.Add(this.textBoxFeedF80); 
            this.groupBox11.Controls.Add(this.label2); 
            this.groupBox11.Location = new System.Drawing.Point(514, 21); 
            this.groupBox11.Name = "groupBox11"; 
            this.groupBox11.Size = new System.Drawing.Size(246, 216); 
            this.groupBox11.TabIndex = 2; 
            this.groupBox11.TabStop = false; 
            this.groupBox11.Text = "Feed"; 
            // 
            // textBoxBondIndex 
            // 
            this.textBoxBondIndex.Enabled = false; 
            this.textBoxBondIndex.Location = new System.Drawing.Point(164, 24); 
            this.textBoxBondIndex.Name = "textBoxBondIndex"; 
            this.textBoxBondIndex.Size = new System.Drawing.Size(63, 22); 
            this.textBoxBondIndex.TabIndex = 2; 
            this.textBoxBondIndex.Text = "15.0"; 
            // 
            // label1 
            // 
            this.label1.AutoSize = true; 
            this.label1.Location = new System.Drawing.Point(14, 27); 
            this.label1.Name = "label1"; 
            this.label1.Size = new System.Drawing.Size(132, 13); 
            this.label1.TabIndex = 25; 
            this.label1.Text = "Bond work index, kWh/t"; 
            // 
            // textBoxFeedF80 
            // 
            this.textBoxFeedF80.Enabled = false; 
            this.textBoxFeedF80.Location = new System.Drawing.Point(164, 63); 
            this.textBoxFeedF80.Name = "textBoxFeedF80"; 
            this.textBoxFeedF80.Size = new System.Drawing.Size(63, 22); 
            this.textBoxFeedF80.TabIndex = 3; 
            this.textBoxFeedF80.Text = "1200"; 
            // 
            // label2 
            // 
            this.label2.AutoSize = true; 
            this.label2.Location = new System.Drawing.Point(14, 66); 
            this.label2.Name = "label2"; 
            this.label2.Size = new System.Drawing.Size(97, 13); 
            this.label2.TabIndex = 26; 
            this.label2.Text = "Feed F80, micron:"; 
            // 
            // groupBox1 
            // 
            this.groupBox1.Controls.Add(this.label52); 
            this.groupBox1.Controls.Add(this.textBoxAvailability); 
            this.groupBox1.Controls.Add(this.label51); 
            this.groupBox1.Controls.Add(this.textBoxUtilization); 
            this.groupBox1.Controls.Add(this.label6); 
            this.groupBox1.Controls.Add(this.textBoxMillDesignCapacity); 
            this.groupBox1.Controls.Add(this.label5); 
            this.groupBox1.Controls.Add(this.textBoxNominalFeedRate); 
            this.groupBox1.Location = new System.Drawing.Point(253, 21); 
            this.groupBox1.Name = "groupBox1"; 
            this.groupBox1.Size = new System.Drawing.Size(236, 216); 
            this.groupBox1.TabIndex = 1; 
            this.groupBox1.TabStop = false; 
            this.groupBox1.Text = "Process Power"; 
            // 
            // label52 
            // 
            this.label52.AutoSize = true; 
            this.label52.Location = new System.Drawing.Point(15, 101); 
            this.label52.Name = "label52"; 
            this.label52.Size = new System.Drawing.Size(77, 13); 
            this.label52.TabIndex = 38; 
            this.label52.Text = "Availability, %"; 
            // 
            // textBoxAvailability 
            // 
            this.helpProvider1.SetHelpString(this.textBoxAvailability, "Enter availability, typically between 90 and 95%."); 
            this.textBoxAvailability.Location = new System.Drawing.Point(148, 98); 
            this.textBoxAvailability.Name = "textBoxAvailability"; 
            this.helpProvider1.SetShowHelp(this.textBoxAvailability, true); 
            this.textBoxAvailability.Size = new System.Drawing.Size(63, 22); 
            this.textBoxAvailability.TabIndex = 37; 
            this.textBoxAvailability.Text = "100.0"; 
            this.textBoxAvailability.TextChanged += new System.EventHandler(this.textBoxAvailability_TextChanged); 
            // 
            // label51 
            // 
            this.label51.AutoSize = true; 
            this.label51.Location = new System.Drawing.Point(15, 140); 
            this.label51.Name = "label51"; 
            this.label51.Size = new System.Drawing.Size(75, 13); 
            this.label51.TabIndex = 36; 
            this.label51.Text = "Utilization, %"; 
            // 
            // textBoxUtilization 
            // 
            this.helpProvider1.SetHelpString(this.textBoxUtilization, "Enter utilization, typically between 90 and 95%."); 
            this.textBoxUtilization.Location = new System.Drawing.Point(148, 137); 
            this.textBoxUtilization.Name = "textBoxUtilization"; 
            this.helpProvider1.SetShowHelp(this.textBoxUtilization, true); 
            this.textBoxUtilization.Size = new System.Drawing.Size(63, 22); 
            this.textBoxUtilization.TabIndex = 35; 
            this.textBoxUtilization.Text = "100.0"; 
            this.textBoxUtilization.TextChanged += new System.EventHandler(this.textBoxUtilization_TextChanged); 
            // 
            // label6 
            // 
            this.label6.AutoSize = true; 
            this.label6.Location = new System.Drawing.Point(15, 24); 
            this.label6.Name = "label6"; 
            this.label6.Size = new System.Drawing.Size(110, 13); 
            this.label6.TabIndex = 34; 
            this.label6.Text = "Design Capacity, t/h"; 
            // 
            // textBoxMillDesignCapacity 
            // 
            this.textBoxMillDesignCapacity.Enabled = false; 
            this.helpProvider1.SetHelpString(this.textBoxMillDesignCapacity, "Enter the capacity of the mill without the recirculating load."); 
            this.textBoxMillDesignCapacity.Location = new System.Drawing.Point(148, 21); 
            this.textBoxMillDesignCapacity.Name = "textBoxMillDesignCapacity"; 
            this.helpProvider1.SetShowHelp(this.textBoxMillDesignCapacity, true); 
            this.textBoxMillDesignCapacity.Size = new System.Drawing.Size(63, 22); 
            this.textBoxMillDesignCapacity.TabIndex = 0; 
            this.textBoxMillDesignCapacity.Text = "2.0"; 
            // 
            // label5 
            // 
            this.label5.AutoSize = true; 
            this.label5.Location = new System.Drawing.Point(15, 63); 
            this.label5.Name = "label5"; 
            this.label5.Size = new System.Drawing.Size(110, 13); 
            this.label5.TabIndex = 32; 
            this.label5.Text = "Nominal Design, t/h"; 
            // 
            // textBoxNominalFeedRate 
            // 
            this.textBoxNominalFeedRate.Enabled = false; 
            this.helpProvider1.SetHelpString(this.textBoxNominalFeedRate, "The feed rate from the feed flow."); 
            this.textBoxNominalFeedRate.Location = new System.Drawing.Point(148, 60); 
            this.textBoxNominalFeedRate.Name = "textBoxNominalFeedRate"; 
            this.helpProvider1.SetShowHelp(this.textBoxNominalFeedRate, true); 
            this.textBoxNominalFeedRate.Size = new System.Drawing.Size(63, 22); 
            this.textBoxNominalFeedRate.TabIndex = 1; 
            this.textBoxNominalFeedRate.Text = "2.0"; 
            // 
            // groupBox2 
            // 
            this.groupBox2.Controls.Add(this.comboBoxGrindingType); 
            this.groupBox2.Controls.Add(this.comboBoxDrive); 
            this.groupBox2.Controls.Add(this.comboBoxLinerCondition); 
            this.groupBox2.Controls.Add(this.comboBoxLinerProfile); 
            this.groupBox2.Controls.Add(this.comboBoxLinerType); 
            this.groupBox2.Controls.Add(this.label23); 
            this.groupBox2.Controls.Add(this.label22); 
            this.groupBox2.Controls.Add(this.label19); 
            this.groupBox2.Controls.Add(this.label12); 
            this.groupBox2.Controls.Add(this.label9); 
            this.groupBox2.Location = new System.Drawing.Point(8, 21); 
            this.groupBox2.Name = "groupBox2"; 
            this.groupBox2.Size = new System.Drawing.Size(239, 216); 
            this.groupBox2.TabIndex = 0; 
            this.groupBox2.TabStop = false; 
            this.groupBox2.Text = "Mill conditions"; 
            // 
            // comboBoxGrindingType 
            // 
            this.comboBoxGrindingType.FormattingEnabled = true; 
            this.helpProvider1.SetHelpString(this.comboBoxGrindingType, "Select media type."); 
            this.comboBoxGrindingType.Items.AddRange(new object[] { 
            "Forged", 
            "Cast"}); 
            this.comboBoxGrindingType.Location = new System.Drawing.Point(130, 177); 
            this.comboBoxGrindingType.Name = "comboBoxGrindingType"; 
            this.helpProvider1.SetShowHelp(this.comboBoxGrindingType, true); 
            this.comboBoxGrindingType.Size = new System.Drawing.Size(94, 21); 
            this.comboBoxGrindingType.TabIndex = 9; 
            this.comboBoxGrindingType.Text = "Forged"; 
            this.comboBoxGrindingType.SelectedIndexChanged += new System.EventHandler(this.comboBoxGrindingType_SelectedIndexChanged); 
            // 
            // comboBoxDrive 
            // 
            this.comboBoxDrive.FormattingEnabled = true; 
            this.helpProvider1.SetHelpString(this.comboBoxDrive, "Select drive type."); 
            this.comboBoxDrive.Items.AddRange(new object[] { 
            "Geared", 
            "Gearless"}); 
            this.comboBoxDrive.Location = new System.Drawing.Point(130, 138); 
            this.comboBoxDrive.Name = "comboBoxDrive"; 
            this.helpProvider1.SetShowHelp(this.comboBoxDrive, true); 
            this.comboBoxDrive.Size = new System.Drawing.Size(94, 21); 
            this.comboBoxDrive.TabIndex = 8; 
            this.comboBoxDrive.Text = "Geared"; 
            this.comboBoxDrive.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrive_SelectedIndexChanged); 
            // 
            // comboBoxLinerCondition 
            // 
            this.comboBoxLinerCondition.FormattingEnabled = true; 
            this.helpProvider1.SetHelpString(this.comboBoxLinerCondition, "Slect liner condition."); 
            this.comboBoxLinerCondition.Items.AddRange(new object[] { 
            "New", 
            "Half-worn", 
            "Worn"}); 
            this.comboBoxLinerCondition.Location = new System.Drawing.Point(130, 99); 
            this.comboBoxLinerCondition.Name = "comboBoxLinerCondition"; 
            this.helpProvider1.SetShowHelp(this.comboBoxLinerCondition, true); 
            this.comboBoxLinerCondition.Size = new System.Drawing.Size(94, 21); 
            this.comboBoxLinerCondition.TabIndex = 7; 
            this.comboBoxLinerCondition.Text = "New"; 
            this.comboBoxLinerCondition.SelectedIndexChanged += new System.EventHandler(this.comboBoxLinerCondition_SelectedIndexChanged); 
            // 
            // comboBoxLinerProfile 
            // 
            this.comboBoxLinerProfile.FormattingEnabled = true; 
            this.helpProvider1.SetHelpString(this.comboBoxLinerProfile, "Select liner profile."); 
            this.comboBoxLinerProfile.Items.AddRange(new object[] { 
            "Standard", 
            "Heavy"}); 
            this.comboBoxLinerProfile.Location = new System.Drawing.Point(130, 60); 
            this.comboBoxLinerProfile.Name = "comboBoxLinerProfile"; 
            this.helpProvider1.SetShowHelp(this.comboBoxLinerProfile, true); 
            this.comboBoxLinerProfile.Size = new System.Drawing.Size(94, 21); 
            this.comboBoxLinerProfile.TabIndex = 6; 
            this.comboBoxLinerProfile.Text = "Standard"; 
            this.comboBoxLinerProfile.SelectedIndexChanged += new System.EventHandler(this.comboBoxLinerProfile_SelectedIndexChanged); 
            // 
            // comboBoxLinerType 
            // 
            this.comboBoxLinerType.FormattingEnabled = true; 
            this.helpProvider1.SetHelpString(this.comboBoxLinerType, "Select liner type."); 
            this.comboBoxLinerType.Items.AddRange(new object[] { 
            "Metal", 
            "Rubber"}); 
            this.comboBoxLinerType.Location = new System.Drawing.Point(130, 21); 
            this.comboBoxLinerType.Name = "comboBoxLinerType"; 
            this.helpProvider1.SetShowHelp(this.comboBoxLinerType, true); 
            this.comboBoxLinerType.Size = new System.Drawing.Size(94, 21); 
            this.comboBoxLinerType.TabIndex = 5; 
            this.comboBoxLinerType.Text = "Metal"; 
            this.comboBoxLinerType.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged); 
            // 
            // label23 
            // 
            this.label23.AutoSize = true; 
            this.label23.Location = new System.Drawing.Point(11, 180); 
            this.label23.Name = "label23"; 
            this.label23.Size = new System.Drawing.Size(83, 13); 
            this.label23.TabIndex = 4; 
            this.label23.Text = "Grinding balls:"; 
            // 
            // label22 
            // 
            this.label22.AutoSize = true; 
            this.label22.Location = new System.Drawing.Point(11, 141); 
            this.label22.Name = "label22"; 
            this.label22.Size = new System.Drawing.Size(61, 13); 
            this.label22.TabIndex = 3; 
            this.label22.Text = "Drive type:"; 
            // 
            // label19 
            // 
            this.label19.AutoSize = true; 
            this.label19.Location = new System.Drawing.Point(11, 102); 
            this.label19.Name = "label19"; 
            this.label19.Size = new System.Drawing.Size(90, 13); 
            this.label19.TabIndex = 2; 
            this.label19.Text = "Liner Condition:"; 
            // 
            // label12 
            // 
            this.label12.AutoSize = true; 
            this.label12.Location = new System.Drawing.Point(11, 63); 
            this.label12.Name = "label12"; 
            this.label12.Size = new System.Drawing.Size(72, 13); 
            this.label12.TabIndex = 1; 
            this.label12.Text = "Liner profile:"; 
            // 
            // label9 
            // 
            this.label9.AutoSize = true; 
            this.label9.Location = new System.Drawing.Point(11, 24); 
            this.label9.Name = "label9"; 
            this.label9.Size = new System.Drawing.Size(60, 13); 
            this.label9.TabIndex = 0; 
            this.label9.Text = "Liner type:"; 
            // 
            // tabDefinedProduct 
            // 
            this.tabDefinedProduct.Controls.Add(this.groupBox10); 
            this.tabDefinedProduct.Controls.Add(this.groupBoxModelSelection); 
            this.tabDefinedProduct.Controls.Add(this.groupBox6); 
            this.tabDefinedProduct.Location = new System.Drawing.Point(4, 22); 
            this.tabDefinedProduct.Name = "tabDefinedProduct"; 
            this.tabDefinedProduct.Size = new System.Drawing.Size(877, 510); 
            this.tabDefinedProduct.TabIndex = 4; 
            this.tabDefinedProduct.Text = "Particle Size Distribution"; 
            this.tabDefinedProduct.UseVisualStyleBackColor = true; 
            this.tabDefinedProduct.Click += new System.EventHandler(this.tabPage1_Click); 
            // 
            // groupBox10 
            // 
            this.groupBox10.Controls.Add(this.fpChart1); 
            this.groupBox10.Location = new System.Drawing.Point(327, 18); 
            this.groupBox10.Name = "groupBox10"; 
            this.groupBox10.Size = new System.Drawing.Size(423, 367); 
            this.groupBox10.TabIndex = 6; 
            this.groupBox10.TabStop = false; 
            this.groupBox10.Text = "Current PSD"; 
            // 
            // fpChart1 
            // 
            this.fpChart1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.fpChart1.Location = new System.Drawing.Point(21, 20); 
            legendArea2.AlignmentX = 0.95F; 
            legendArea2.LegendPos = (FarPoint.Win.Chart.LegendPos)0; 
            legendArea2.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F); 
            legendArea2.Vertical = false; 
            this.fpChart1.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] { legendArea2}); 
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
            xyPlotArea2.Lights.AddRange(new FarPoint.Win.Chart.Light[] { directionalLight2}); 
            xyPlotArea2.Location = new System.Drawing.PointF(0.1468375F, 0.1122222F); 
            xyPlotArea2.Projection = new FarPoint.Win.Chart.OrthogonalProjection(); 
            xyPlotArea2.Rotation = -21F; 
            wall6.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F); 
            wall6.Visible = true; 
            xyPlotArea2.SideWall = wall6; 
            xyPlotArea2.Size = new System.Drawing.SizeF(0.7958435F, 0.7287499F); 
            valueAxis3.AutoMaximum = false; 
            valueAxis3.AutoMinimum = false; 
            valueAxis3.Logarithmic = true; 
            valueAxis3.MajorGridVisible = false; 
            valueAxis3.MajorUnit = 10D; 
            valueAxis3.Maximum = 600D; 
            valueAxis3.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F); 
            valueAxis3.Title = "Size, mm"; 
            xyPlotArea2.XAxes.Clear(); 
            xyPlotArea2.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis3}); 
            valueAxis4.AutoMaximum = false; 
            valueAxis4.AutoMinimum = false; 
            valueAxis4.Maximum = 100D; 
            valueAxis4.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))), 0.75F); 
            valueAxis4.Title = "Cumulative Percent To Oversize, %"; 
            valueAxis4.TitleOffset = 23.5F; 
            valueAxis4.TitleTextDirection = FarPoint.Win.Chart.TextDirection.UTD; 
            xyPlotArea2.YAxes.Clear(); 
            xyPlotArea2.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis4}); 
            xyPlotArea2.ZAxis = indexAxis2; 
            this.fpChart1.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] { xyPlotArea2}); 
            this.fpChart1.Name = "fpChart1"; 
            this.fpChart1.Size = new System.Drawing.Size(395, 328); 
            this.fpChart1.TabIndex = 33; 
            this.fpChart1.Text = "fpChart_partition_curves"; 
            // 
            // groupBoxModelSelection 
            // 
            this.groupBoxModelSelection.Controls.Add(this.cBoxSelectBreakageRateModel); 
            this.groupBoxModelSelection.Location = new System.Drawing.Point(8, 18); 
            this.groupBoxModelSelection.Name = "groupBoxModelSelection"; 
            this.groupBoxModelSelection.Size = new System.Drawing.Size(304, 49); 
            this.groupBoxModelSelection.TabIndex = 5; 
            this.groupBoxModelSelection.TabStop = false; 
            this.groupBoxModelSelection.Text = "Select Particle Size Distribution Model"; 
            // 
            // cBoxSelectBreakageRateModel 
            // 
            this.cBoxSelectBreakageRateModel.FormattingEnabled = true; 
            this.cBoxSelectBreakageRateModel.Items.AddRange(new object[] { 
            "Defined product curve", 
            "Specific breakage rate"}); 
            this.cBoxSelectBreakageRateModel.Location = new System.Drawing.Point(12, 21); 
            this.cBoxSelectBreakageRateModel.Name = "cBoxSelectBreakageRateModel"; 
            this.cBoxSelectBreakageRateModel.Size = new System.Drawing.Size(274, 21); 
            this.cBoxSelectBreakageRateModel.TabIndex = 0; 
            this.cBoxSelectBreakageRateModel.Text = "Defined product curve"; 
            // 
            // groupBox6 
            // 
            this.groupBox6.Controls.Add(this.textBoxProductP80_1); 
            this.groupBox6.Controls.Add(this.label48); 
            this.groupBox6.Controls.Add(this.textBoxPebbleProduction); 
            this.groupBox6.Controls.Add(this.label8); 
            this.groupBox6.Controls.Add(this.label24); 
            this.groupBox6.Controls.Add(this.textBoxPSDAlpha); 
            this.groupBox6.Location = new System.Drawing.Point(8, 73); 
            this.groupBox6.Name = "groupBox6"; 
            this.groupBox6.Size = new System.Drawing.Size(304, 117); 
            this.groupBox6.TabIndex = 4; 
            this.groupBox6.TabStop = false; 
            this.groupBox6.Text = "Defined product curve"; 
            // 
            // textBoxProductP80_1 
            // 
            this.textBoxProductP80_1.Enabled = false; 
            this.textBoxProductP80_1.Location = new System.Drawing.Point(219, 21); 
            this.textBoxProductP80_1.Name = "textBoxProductP80_1"; 
            this.textBoxProductP80_1.Size = new System.Drawing.Size(67, 22); 
            this.textBoxProductP80_1.TabIndex = 39; 
            this.textBoxProductP80_1.Text = "2.0"; 
            // 
            // label48 
            // 
            this.label48.AutoSize = true; 
            this.label48.Location = new System.Drawing.Point(15, 27); 
            this.label48.Name = "label48"; 
            this.label48.Size = new System.Drawing.Size(112, 13); 
            this.label48.TabIndex = 40; 
            this.label48.Text = "Product P80, micron:"; 
            // 
            // textBoxPebbleProduction 
            // 
            this.textBoxPebbleProduction.Enabled = false; 
            this.textBoxPebbleProduction.Location = new System.Drawing.Point(219, 80); 
            this.textBoxPebbleProduction.Name = "textBoxPebbleProduction"; 
            this.textBoxPebbleProduction.Size = new System.Drawing.Size(67, 22); 
            this.textBoxPebbleProduction.TabIndex = 3; 
            this.textBoxPebbleProduction.Text = "0.0"; 
            this.textBoxPebbleProduction.Leave += new System.EventHandler(this.textBoxPebbleProduction_TextChanged); 
            // 
            // label8 
            // 
            this.label8.AutoSize = true; 
            this.label8.Location = new System.Drawing.Point(15, 55); 
            this.label8.Name = "label8"; 
            this.label8.Size = new System.Drawing.Size(156, 13); 
            this.label8.TabIndex = 0; 
            this.label8.Text = "Alpha value to change slope:"; 
            // 
            // label24 
            // 
            this.label24.AutoSize = true; 
            this.label24.Location = new System.Drawing.Point(15, 83); 
            this.label24.Name = "label24"; 
            this.label24.Size = new System.Drawing.Size(166, 13); 
            this.label24.TabIndex = 2; 
            this.label24.Text = "Pebbles production, % of feed:"; 
            // 
            // textBoxPSDAlpha 
            // 
            this.textBoxPSDAlpha.Location = new System.Drawing.Point(219, 52); 
            this.textBoxPSDAlpha.Name = "textBoxPSDAlpha"; 
            this.textBoxPSDAlpha.Size = new System.Drawing.Size(67, 22); 
            this.textBoxPSDAlpha.TabIndex = 1; 
            this.textBoxPSDAlpha.Text = "1.6"; 
            this.textBoxPSDAlpha.Leave += new System.EventHandler(this.textBoxPSDAlpha_TextChanged); 
            // 
            // HelpPage 
            // 
            this.HelpPage.Location = new System.Drawing.Point(4, 22); 
            this.HelpPage.Name = "HelpPage"; 
            this.HelpPage.Size = new System.Drawing.Size(877, 510); 
            this.HelpPage.TabIndex = 5; 
            this.HelpPage.Text = "Help"; 
            this.HelpPage.UseVisualStyleBackColor = true; 
            // 
            // FLSSAGMillParametersForm 
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F); 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
            this.ClientSize = new System.Drawing.Size(897, 577); 
            this.Controls.Add(this.tabControl1); 
            this.Controls.Add(this.applyButton); 
            this.Controls.Add(this.okButton); 
            this.Controls.Add(this.cancelButton); 
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.HelpButton = true; 
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon"))); 
            this.MaximizeBox = false; 
            this.MinimizeBox = false; 
            this.Name = "FLSSAGMillParametersForm"; 
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen; 
            this.Text = "JALTELIN Mill Parameters"; 
            this.tabControl1.ResumeLayout(false); 
            this.tabMillDesign.ResumeLayout(false); 
            this.groupBox13.ResumeLayout(false); 
            this.groupBox13.PerformLayout(); 
            this.groupBox12.ResumeLayout(false); 
            this.groupBox12.PerformLayout(); 
            this.groupBox3.ResumeLayout(false); 
            this.groupBox3.PerformLayout(); 
            this.groupBox9.ResumeLayout(false); 
            this.groupBox9.PerformLayout(); 
            this.groupBox8.ResumeLayout(false); 
            this.groupBox8.PerformLayout(); 
            this.groupBox7.ResumeLayout(false); 
            this.groupBoxSpecificBreakage.ResumeLayout(false); 
            this.groupBoxSpecificBreakage.PerformLayout(); 
            this.tabBAndSFunction.ResumeLayout(false); 
            this.groupBox4.ResumeLayout(false); 
            this.groupBox4.PerformLayout(); 
            this.tabMillEquipment.ResumeLayout(false); 
            this.groupBox11.ResumeLayout(false); 
            this.groupBox11.PerformLayout(); 
            this.groupBox1.ResumeLayout(false); 
            this.groupBox1.PerformLayout(); 
            this.groupBox2.ResumeLayout(false); 
            this.groupBox2.PerformLayout(); 
            this.tabDefinedProduct.ResumeLayout(false); 
            this.groupBox10.ResumeLayout(false); 
            this.groupBoxModelSelection.ResumeLayout(false); 
            this.groupBox6.ResumeLayout(false); 
            this.groupBox6.PerformLayout(); 
            this.ResumeLayout(false); 

        }
    
    }
}
