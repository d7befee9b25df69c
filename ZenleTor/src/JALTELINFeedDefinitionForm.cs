/*
 * Edits the feed of the first process stream in the list handed to the constructor: its dry rate,
 * moisture, ore properties and size distribution. Load points ps_feeder at that stream, reads its
 * flows and properties into fields, clones its PSD into dist_calc and sets the mode controls.
 * UpdateForm then pushes the fields into the controls and clears still_loading. After that, edit
 * handlers update the fields and rebuild dist_calc through CalculateRRDistribution,
 * GenerateF80FeedDistribution or the fit in PlotUserCurves, and redraw from the shared feed_sizes
 * and feed_cdf arrays. Most edits disable OK and enable Apply. Apply checks the rate and the first
 * two curve parameters, then writes flows, properties and the PSD straight into the stream's
 * MBStream.
 */
#define x64
using IxdaLio.Serialization;
using DorvoTec;
using FarPoint.Win.Chart;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZenleTor
{
    /// <summary>
    /// Dialog that edits the feed of the first process stream: dry rate, moisture, ore properties,
    /// and a size distribution taken from an equation, a fit to user sieve data, or the F80 table.
    /// Nothing reaches the stream until Apply.
    /// </summary>
    public class JALTELINFeedDefinitionForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read only once, by UpdateForm during Load, so it has to be set before the form is shown;
        /// false gives the read-only layout with label3 showing.
        /// </summary>
        public bool called_from_button = false;

        /// <summary>
        /// Points at psList[0] after Load. Apply writes the flows, properties and PSD into its
        /// MBStream in place, so anything applied stays even if the dialog is then cancelled.
        /// </summary>
        public ProcessStream ps_feeder; //feed stream
        public ProcessStream ps_calc;   //result stream
        /// <summary>
        /// Working distribution that every edit path rebuilds. It is null until Load clones the
        /// stream's PSD, and the calculation, plotting and Apply paths all dereference it.
        /// </summary>
        Distribution dist_calc = null;
        /// <summary>
        /// Mirrors chkbox_update_all_streams, which the designer both hides and disables;
        /// UpdateForm writes it back into the box.
        /// </summary>
        public bool update_all_streams = true;
        /// <summary>
        /// Size and passing pairs taken from fpSpread1 by GetPSDData, in sheet order. It may also
        /// be preset through UserData, in which case UpdateUserDataOnLoad restores the points into
        /// the sheet and refits.
        /// </summary>
        private List<DataXY> userData;

        /// <summary>
        /// Third curve parameter, passed on as PsdParameter3. Its box is made visible only for
        /// Swebrec, and a two-parameter fit leaves this field unchanged.
        /// </summary>
        private double rr_b;
        /// <summary>
        /// feed_sizes and feed_cdf are the plotting arrays, in mm and percent. Distribution values
        /// are stored as fractions.
        /// </summary>
        private double[] feed_sizes = new double[86];      //mm
        /// <summary>
        /// GetPointsForPlotting reallocates both arrays to the class count, but
        /// SetUpSizeClassesForRR replaces only feed_sizes, so their lengths can differ until the
        /// next plot.
        /// </summary>
        private double[] feed_cdf = new double[86];        //percent
        /// <summary>
        /// Dry solids rate in t/h; apply_button1_Click refuses to write anything while it is zero.
        /// </summary>
        double feed_rate_tph;
        private double feed_fines_percent;
        /// <summary>
        /// Clay percent. Apply takes it from numUpDown_feed_clay rather than from this field.
        /// </summary>
        private double feed_clay_percent;
        /// <summary>
        /// Holds the F80 table read from fpSpread2. Its size caps that sheet at 52 rows and 26 data
        /// columns.
        /// </summary>
        private double[,] jaltelin_feed_dist_dataset = new double[52, 26];
        /// <summary>
        /// Curve name handed to ObjData and EvaluateFittedCurve. It starts as "Rosin Rammler", the
        /// text comboBox1 shows before any selection, and comboBox1_SelectedIndexChanged replaces
        /// it with the selected text, mapped to "Rosin Rammler D80".
        /// </summary>
        string psd_method_fitting = "Rosin Rammler";
        /// <summary>
        /// Name of the curve method. LoadDistributionFromOutputStream sets it from the stream's
        /// PsdName, and UpdateForm selects the equation item with the same text, or the first item
        /// when none matches.
        /// </summary>
        string estimation_method = "JALTELIN ConeCrusher F80";
        /// <summary>
        /// rr_d80, rr_alpha and rr_b are overwritten from the cloned PSD on every load, so these
        /// starting values are replaced before the form is shown.
        /// </summary>
        double rr_d80 = 100;
        double rr_alpha = 2.0;
        /// <summary>
        /// An empty type matches no material item, so UpdateForm falls back to the first one,
        /// ANDESITE.
        /// </summary>
        string feed_material_type = "";
        string feed_material_shape = "CUBICAL";
        double feed_ucs;
        /// <summary>
        /// Checked only by the zero fallback at load.
        /// </summary>
        double feed_size_F100_mm = 200;
        /// <summary>
        /// Target F80 that GenerateF80FeedDistribution brackets in the table's size column;
        /// numUpDown_rr_d80_ValueChanged also sets it to the D80 value.
        /// </summary>
        double feed_size_F80_mm = 100;
        /// <summary>
        /// Percent of the wet mass; Apply turns it into the water flow.
        /// </summary>
        double feed_moisture = 8;
        /// <summary>
        /// Written to the stream as DensitySolid and SpecificDensity; Apply divides the dry rate by
        /// it for the volumetric flow.
        /// </summary>
        double feed_specific_gravity = 2.70;
        double feed_bulk_density_tpm3 = 1.95;
        double feed_crusher_bond = 10;
        double feed_abrasion_index = 0.15;
        double feed_bond_ball = 10;
        double feed_bond_rod = 10;
        /// <summary>
        /// Chooses which branch CalculatePSD and PutParticleSizeDistributions take. It is stored on
        /// the stream one step lower, as ePSDOrigin.
        /// </summary>
        eFeedPSDDefinition feedPSDOrigin = eFeedPSDDefinition.Equation;
        /// <summary>
        /// Set by the size-class radios. Both of its values build the same classes in
        /// SetUpSizeClassesForRR.
        /// </summary>
        eFSLCircuitType eCircuit = eFSLCircuitType.Milling;
        /// <summary>
        /// The list given to the constructor; Load reads only its first entry.
        /// </summary>
        private ArrayList psList = null;
        /// <summary>
        /// Stays true until UpdateForm finishes. Most handlers return early while it is set, so
        /// loading does not trigger recalculation.
        /// </summary>
        bool still_loading = true;

        /// <summary>
        /// Setting this before Load lets UpdateUserDataOnLoad put saved points back into the sheet;
        /// GetPSDData replaces the list on each sheet edit.
        /// </summary>
        public List<DataXY> UserData
        {
            get { return userData; }
            set { userData = value; }
        }
        /// <summary>
        /// A value set before Load is compared with the stream's origin by name; when the two
        /// differ, the stream's origin wins.
        /// </summary>
        public eFeedPSDDefinition FeedPSDOrigin
        {
            get { return feedPSDOrigin; }
            set { feedPSDOrigin = value; }
        }
        /// <summary>
        /// Nothing is read from the list yet; the stream is only touched from Load on.
        /// </summary>
        public JALTELINFeedDefinitionForm(ArrayList _psList)
        {
            // The handlers raised by designer values and by the SelectedIndex assignment below
            // return early while this is set, until UpdateForm ends.
            still_loading = true;
            InitializeComponent();
            // These handlers are attached here rather than in InitializeComponent.
            // cmbBox_feed_psd_def also keeps its designer handler, which does nothing.
            this.numUpDown_feed_f80_mm.ValueChanged += new System.EventHandler(this.numUpDown_feed_f80_mm_ValueChanged);
            // Leaving the F80 box runs the value handler again, so the clamp and the table
            // regeneration also happen on exit.
            this.numUpDown_feed_f80_mm.Leave += new System.EventHandler(this.numUpDown_feed_f80_mm_Leave);

            this.cmbBox_feed_psd_def.SelectedIndexChanged += new System.EventHandler(this.cmbBox_feed_psd_def_SelectedIndexChanged);
            // The designer also attaches numUpDown_rr_d80_ValueChanged, so each change to the D80
            // box runs the handler twice.
            this.numUpDown_rr_d80.ValueChanged += new System.EventHandler(this.numUpDown_rr_d80_ValueChanged);
            // The designer attaches this handler as well, so each alpha change also recalculates
            // and replots twice.
            this.numUpDown_rr_alpha.ValueChanged += new System.EventHandler(this.numUpDown_rr_alpha_ValueChanged);

            // Edits in the user sheet reach the fit only through this event; the designer wires
            // CellClick, whose handler does nothing.
            this.fpSpread1.EditModeOff += new System.EventHandler(this.fpSpread1_EditModeOff);


            psList = _psList;

            // Selects "Rosin Rammler D80". The handler returns at once because still_loading is
            // set, and UpdateForm reselects by name later.
            cmbBox_feed_psd_def.SelectedIndex = 0;

            // fpSpread2 sits on tabPage4, which is removed here; GenerateF80FeedDistribution still
            // reads it while it is hidden. tabPage3 holds the user data sheet and is added back
            // only in user data mode.
            tabFeedDefinition.TabPages.Remove(tabPage3);
            tabFeedDefinition.TabPages.Remove(tabPage4);
        }
        /// <summary>
        /// The steps must keep this order. The stream is connected before fields are read, and
        /// dist_calc is cloned before the distribution is loaded and plotted. UpdateForm runs last
        /// because it clears still_loading and so arms the handlers.
        /// </summary>
        private void JALTELINFeedDefinition_Load(object sender, EventArgs e)
        {
            // OK stays off until an Apply succeeds, except in read-only mode, where UpdateForm
            // enables it.
            butOK.Enabled = false;
            label3.Visible = false;
            fpSpread1.Enabled = true;
            // The F80 table is read by code only and never edited on screen.
            fpSpread2.Enabled = false;
            groupBoxPSDDataBase.Enabled = false;

            // Only the first entry of psList is used, and only if it is a ProcessStream; otherwise
            // ps_feeder is null and the form closes.
            int ps_count = ConnectToOutputStream(psList);
            if (ps_count == 0 || (ps_feeder == null) || (psList.Count == 0))
            {
                MessageBox.Show("Add at least one Process Stream before activating this setup.", "Error", MessageBoxButtons.OK);
                // The return keeps the rest of Load from dereferencing a null ps_feeder after
                // Close.
                this.Close();
                return;
            }


            LoadDataFromOutputStream();
            // All edits act on dist_calc. The stream's PSD is rewritten only when Apply reaches
            // ApplyParticleSizeDistributions.
            dist_calc = (Distribution)ps_feeder.MBStream.PSDOverall.Clone();
            LoadDistributionFromOutputStream(dist_calc);

            UpdateForm();
        }
        //
        //From clicking the double combo box, it will re-generate data from the process stream. 
        //If there is no input stream the app can break.
        //We want to use a clone of the input steam so it won't affect the the local FLSstream.
        //
        void LoadDataFromOutputStream()
        {

            // Only a stream carrying solid mass is read. Otherwise the field defaults stay and
            // only the fallbacks below apply.
            if (ps_feeder.MBStream.StreamTotalMassSolid > 0)
            {
                feed_rate_tph = 50;
                // Each solid SiO2 flow overwrites the rate, so when there are several, the last
                // one wins.
                for (int i = 0; i < ps_feeder.MBStream.FlowList.Count; i++)
                {
                    // This read matches ChemicalFormula "SiO2", while the write-back in
                    // ApplyProcessStreamPropertiesToOutputStream matches ChemicalFormulaName "Ore"
                    // or "SiO2".
                    if (((Flow)ps_feeder.MBStream.FlowList[i]).State == "(s)" & ((Flow)ps_feeder.MBStream.FlowList[i]).ChemicalFormula == "SiO2")
                    {
                        double test = ((Flow)ps_feeder.MBStream.FlowList[i]).Flowrate;
                        // The rate is clamped to the control's minimum because UpdateForm writes
                        // it into numUpDown_feed_rate_mtph, and NumericUpDown throws for a value
                        // below Minimum. When no solid SiO2 flow is found, the rate stays at 50.
                        feed_rate_tph = Math.Max(((Flow)ps_feeder.MBStream.FlowList[i]).Flowrate, (double)numUpDown_feed_rate_mtph.Minimum);
                        // The specific gravity is taken only when a solid SiO2 flow is found;
                        // without one, the 2.70 default stays.
                        if (ps_feeder.MBStream.DensitySolid == 0)  //default
                        {
                            feed_specific_gravity = 2.7;
                        }
                        else
                        {
                            feed_specific_gravity = ps_feeder.MBStream.DensitySolid;
                        }

                    }
                }


                // The shape is stored as an enum, so ToString gives a name such as Slabby, which
                // UpdateForm upper-cases to SLABBY to find the list item.
                feed_material_type = ps_feeder.MBStream.MaterialProperties.MaterialType.ToString();
                feed_material_shape = ps_feeder.MBStream.MaterialProperties.MaterialShape.ToString();
                // These properties are strings written with ToString in
                // ApplyProcessStreamPropertiesToOutputStream. double.Parse reads them back in the
                // current culture and throws on text that is not a number.
                feed_bulk_density_tpm3 = double.Parse(ps_feeder.MBStream.MaterialProperties.BulkDensity.Density);
                feed_clay_percent = Math.Max(double.Parse(ps_feeder.MBStream.MaterialProperties.ClayPercent.Percentage), (double)numUpDown_feed_clay.Minimum);
                feed_crusher_bond = double.Parse(ps_feeder.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex);
                feed_bond_ball = double.Parse(ps_feeder.MBStream.MaterialProperties.BondBallWorkIndex.WorkIndex);
                feed_bond_rod = double.Parse(ps_feeder.MBStream.MaterialProperties.BondRodWorkIndex.WorkIndex);
                feed_abrasion_index = double.Parse(ps_feeder.MBStream.MaterialProperties.AbrasionIndex.AbrasionIndex);
                feed_ucs = double.Parse(ps_feeder.MBStream.MaterialProperties.UniaxialCompressiveStrength.Pressure);


                // rr parameters
                rr_d80 = Math.Max(ps_feeder.MBStream.PSDOverall.PsdParameter1, (double)numUpDown_rr_d80.Minimum);
                rr_alpha = Math.Max(ps_feeder.MBStream.PSDOverall.PsdParameter2, (double)numUpDown_rr_alpha.Minimum);
                rr_b = Math.Max(ps_feeder.MBStream.PSDOverall.PsdParameter3, (double)numUpDown_rr_b.Minimum);

                //Get Moisture from Output Stream
                feed_moisture = Math.Max(ps_feeder.MBStream.Moisture, (double)numUpDown_feed_moisture.Minimum);
            }

            // These fallbacks run in order. The moisture and F80 checks rely on a zero bulk
            // density, so they must stay above the line that replaces that density with 1.95.
            if ((feed_bulk_density_tpm3 == 0) && (feed_moisture == 0))
            {
                feed_moisture = 3f;
            }
            if ((feed_bulk_density_tpm3 == 0) && (feed_size_F80_mm == (double)numUpDown_feed_f80_mm.Minimum))
            {
                feed_size_F80_mm = 100f;
            }
            if (feed_bulk_density_tpm3 == 0)
            {
                feed_bulk_density_tpm3 = 1.95;
            }
            // The fallbacks from here on each test one field on its own, so their order does not
            // matter.
            if (feed_crusher_bond == 0)
            {
                feed_crusher_bond = 10f;
            }
            if (feed_abrasion_index == 0)
            {
                feed_abrasion_index = 0.15;
            }
            if (rr_d80 == 0)
            {
                rr_d80 = 80.0f;
            }
            if (rr_alpha == 0)
            {
                rr_alpha = 0.9;
            }
            if (feed_size_F100_mm == 0)
            {
                feed_size_F100_mm = 200.0f;
            }
        }
        void LoadDistributionFromOutputStream(Distribution distCalc)
        {
            // rr parameters
            rr_d80 = distCalc.PsdParameter1;
            rr_alpha = distCalc.PsdParameter2;
            rr_b = distCalc.PsdParameter3;
            // A stored name of "Rosin Rammler D80", "Gaudin-Meloy" or "Swebrec" selects that
            // equation in UpdateForm; any other name falls back to the first item.
            estimation_method = distCalc.PsdName;

            int ind = 0;
            if (feedPSDOrigin.ToString() != distCalc.PSDOrigin.ToString())
            {
                // This is the same offset as in ApplyParticleSizeDistributions: a stream origin
                // maps to the form's enum by adding one. The check above compares names, so when
                // the names already match, the current value is kept.
                ind = (int)distCalc.PSDOrigin + 1;
                feedPSDOrigin = (eFeedPSDDefinition)(short)ind;
            }
            // Any class count other than 86 is taken as crusher sizes. Setting Checked raises the
            // radio handlers, which write eCircuit whether their button is being checked or
            // unchecked.
            if (distCalc.PsdXClasses != 86)
            {
                radioButtonCrusherSizes.Checked = true;
            }
            else
            {
                radioButtonCrusherSizes.Checked = false;
            }
            // still_loading is true here, so the PSD radio handlers return early, and the group
            // boxes are set directly below.
            if (feedPSDOrigin == eFeedPSDDefinition.UserData)
            {
                radioPSDUserInput.Checked = true;
                groupBoxPSDDataBase.Enabled = false;
                gbox_Equation_parameters.Enabled = false;
                // Copies the stream's classes into feed_sizes and feed_cdf and lays them into the
                // sheet. With at least three saved points it also refits and replaces dist_calc.
                UpdateUserDataOnLoad(distCalc);

            }
            else if (feedPSDOrigin == eFeedPSDDefinition.Equation)
            {
                radioPSDEquation.Checked = true;
                groupBoxPSDDataBase.Enabled = false;
                gbox_Equation_parameters.Enabled = true;
            }
            else if (feedPSDOrigin == eFeedPSDDefinition.DataBase)
            {
                radioButtonDataBase.Checked = true;
                groupBoxPSDDataBase.Enabled = true;
                gbox_Equation_parameters.Enabled = false;

            }

            // PlotCurves reads feed_sizes[1] for the axis, so a plotted distribution needs at
            // least two classes; a distribution with no classes is skipped here.
            if (distCalc.PsdXClasses > 0)
            {
                PlotFeedCurves(distCalc);
            }
        }
        /// <summary>
        /// Pushes the fields into the controls. Handlers that check still_loading do nothing here.
        /// The material type, shape, feed rate and clay handlers have no such check, so they run,
        /// copy the control values back into the fields and disable OK. still_loading is cleared
        /// only at the end of this method.
        /// </summary>
        void UpdateForm()
        {
            // A NumericUpDown throws ArgumentOutOfRangeException for a Value outside its range.
            // Every field written to one must therefore lie within its designer limits, such as 0
            // to 20000 for the feed rate.
            numUpDown_feed_rate_mtph.Value = (decimal)feed_rate_tph;

            bool found_match = false;
            // The items are unique, so at most one index matches; the loop still runs to the end.
            for (int i = 0; i < cmbBox_material_type.Items.Count; i++)
            {
                // The list items are upper case, so the stored type is upper-cased before
                // comparing. No match selects the first entry.
                if (cmbBox_material_type.Items[i].ToString() == feed_material_type.ToUpper())
                {
                    cmbBox_material_type.SelectedIndex = i;
                    found_match = true;
                }
            }
            if (found_match == false)
            {
                cmbBox_material_type.SelectedIndex = 0;
            }

            bool found_match2 = false;
            for (int i = 0; i < cmbBox_material_shape.Items.Count; i++)
            {
                if (cmbBox_material_shape.Items[i].ToString() == feed_material_shape.ToUpper())
                {
                    cmbBox_material_shape.SelectedIndex = i;
                    found_match2 = true;
                }
            }
            if (found_match2 == false)
            {
                cmbBox_material_shape.SelectedIndex = 0;
            }

            // The boxes show rounded text, and Apply re-reads that text through ParseOrKeep. After
            // Apply the stored value is therefore the rounded one: a bulk density of 1.956 is
            // stored as 1.96.
            txtbox_bulk_density.Text = feed_bulk_density_tpm3.ToString("#0.00");
            txtbox_specific_gravity.Text = feed_specific_gravity.ToString("#0.00");
            numUpDown_feed_clay.Value = (decimal)(feed_clay_percent);
            txtbox_design_crusher_bond.Text = feed_crusher_bond.ToString("#0.00");
            // The abrasion index and UCS are shown with three decimal places instead of two.
            txtbox_design_abrasion.Text = feed_abrasion_index.ToString("#0.000");

            textBox_bond_ball_wi.Text = feed_bond_ball.ToString("#0.00");
            textBox_bond_rod_wi.Text = feed_bond_rod.ToString("#0.00");
            txtbox_design_ucs.Text = feed_ucs.ToString("#0.000");

            bool found_match3 = false;
            // Matching is on exact text, so a stored "Rosin Rammler" without the D80 suffix finds
            // no item, and the first one is selected.
            for (int i = 0; i < cmbBox_feed_psd_def.Items.Count; i++)
            {
                if (cmbBox_feed_psd_def.Items[i].ToString() == estimation_method)
                {
                    cmbBox_feed_psd_def.SelectedIndex = i;
                    found_match3 = true;
                }
            }
            if (found_match3 == false)
            {
                cmbBox_feed_psd_def.SelectedIndex = 0;
            }

            // These Value writes raise the parameter handlers, which return because still_loading
            // is still set, so no curve is recalculated here.
            numUpDown_rr_d80.Value = (decimal)(rr_d80);
            numUpDown_rr_alpha.Value = (decimal)(rr_alpha);
            numUpDown_rr_b.Value = (decimal)(rr_b);
            // The maximum is raised to 3000 before Value is set, because the designer maximum of
            // 300 would reject a larger F80.
            numUpDown_feed_f80_mm.Maximum = 3000;
            numUpDown_feed_f80_mm.Value = (decimal)(feed_size_F80_mm);
            // The value must stay within the box's default range of 0 to 100.
            numUpDown_feed_moisture.Value = (decimal)(feed_moisture);

            // The checkbox handler has no still_loading check, so a change here disables OK; the
            // read-only branch below enables it again.
            chkbox_update_all_streams.Checked = update_all_streams;
            // Opened without the ribbon button, the form is read-only: inputs are disabled and
            // only OK is enabled, and label3 tells the user to update the feed from the ribbon.
            if (called_from_button == false)
            {
                label3.Visible = true;
                numUpDown_feed_rate_mtph.Enabled = false;
                cmbBox_feed_psd_def.Enabled = false;
                chkbox_update_all_streams.Enabled = false;
                cmbBox_material_type.Enabled = false;
                cmbBox_material_shape.Enabled = false;
                numUpDown_feed_f80_mm.Enabled = false;
                numUpDown_feed_moisture.Enabled = false;
                txtbox_specific_gravity.Enabled = false;
                txtbox_bulk_density.Enabled = false;
                numUpDown_feed_clay.Enabled = false;
                txtbox_design_crusher_bond.Enabled = false;
                txtbox_design_abrasion.Enabled = false;
                textBox_bond_ball_wi.Enabled = false;
                textBox_bond_rod_wi.Enabled = false;
                txtbox_design_ucs.Enabled = false;

                cmbBox_feed_psd_def.Enabled = false;
                numUpDown_rr_d80.Enabled = false;
                numUpDown_rr_alpha.Enabled = false;

                fpSpread1.Enabled = false;

                butOK.Enabled = true;
                button1.Enabled = false;
            }
            // This runs after the equation box is set, because the labels are chosen from its
            // text.
            SetParameterLabels();


            still_loading = false;
        }
        /// <summary>
        /// Copies the current parameters into feed_dist for the chosen origin without recalculating
        /// values. CalculatePSD repeats these assignments and then calls CalculateXDistribution.
        /// The user-data branch reads dist_calc, which must already be set.
        /// </summary>
        void LoadDistribution(Distribution feed_dist)
        {
            if (feedPSDOrigin == eFeedPSDDefinition.Equation)
            {
                cmbBox_feed_psd_def.Text = feed_dist.PsdName;
                if (feed_dist.PsdName == "Rosin Rammler")
                {
                    // The equation box keeps showing the old name, since its Text was written
                    // before this rename.
                    feed_dist.PsdName = "Rosin Rammler D80";
                }
                feed_dist.PsdUnitXClass = "mm";

                feed_dist.PsdParameter1 = rr_d80;
                feed_dist.PsdParameter2 = rr_alpha;

                // Swebrec also sets the third parameter and returns at once; the first two are
                // already set above.
                if (feed_dist.PsdName == "Swebrec")
                {
                    feed_dist.PsdParameter1 = rr_d80;
                    feed_dist.PsdParameter2 = rr_alpha;
                    feed_dist.PsdParameter3 = rr_b;
                    return;
                }
            }
            else if (feedPSDOrigin == eFeedPSDDefinition.UserData)
            {
                String feed_distribution_type = comboBox1.Text;
                feed_dist.PsdName = feed_distribution_type;
                if (feed_dist.PsdName == "Rosin Rammler")
                {
                    feed_dist.PsdName = "Rosin Rammler D80";
                }
                feed_dist.PsdParameter1 = dist_calc.PsdParameter1;     //D80
                feed_dist.PsdParameter2 = dist_calc.PsdParameter2;     //alpha
                feed_dist.PsdParameter3 = dist_calc.PsdParameter3;     //b (Swebrec only)
            }
        }
        private void numUpDown_feed_f80_mm_ValueChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            {
                // Outside database mode the F80 value is not stored here; it follows D80 through
                // numUpDown_rr_d80_ValueChanged instead.
                if (radioButtonDataBase.Checked)
                {
                    // In database mode F80 is held between 10 and 302 mm. Writing Value here
                    // raises this handler again with the clamped value.
                    if ((double)(numUpDown_feed_f80_mm.Value) > 302)
                    {
                        numUpDown_feed_f80_mm.Value = 302;
                    }
                    if ((double)(numUpDown_feed_f80_mm.Value) < 10)
                    {
                        numUpDown_feed_f80_mm.Value = 10;
                    }

                    feed_size_F80_mm = (double)(numUpDown_feed_f80_mm.Value);
                    // Rebuilds dist_calc's sizes and values from the table. The plot then rebuilds
                    // feed_sizes and feed_cdf from dist_calc.
                    GenerateF80FeedDistribution();
                    PlotFeedCurves(dist_calc);
                    UpdateUserPSD();

                    butOK.Enabled = false;
                    button1.Enabled = true;
                }
            }
        }
        private void numUpDown_feed_moisture_ValueChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            {
                // Only the field changes; the water flow is derived from it when Apply runs.
                feed_moisture = (double)(numUpDown_feed_moisture.Value);

                butOK.Enabled = false;
                button1.Enabled = true;
            }
        }

        /// <summary>
        /// Chooses the labels from the equation box's text, not its index. Any other text takes the
        /// last branch, which hides labelParameter3 and leaves the other labels and the equation as
        /// they were.
        /// </summary>
        void SetParameterLabels()
        {
            if (cmbBox_feed_psd_def.Text == "Rosin Rammler D80")
            {
                labelEquation.Text = "P(size) = 1- exp[-(size/D80)^alpha]";
                labelParameter1.Text = "D80, mm";
                labelParameter2.Text = "alpha";
                labelParameter3.Text = " ";
                // The third box is hidden, but labelParameter3 stays visible with blank text, and
                // rr_b keeps its value.
                numUpDown_rr_b.Visible = false;
            }
            else if (cmbBox_feed_psd_def.Text == "Gaudin-Meloy")
            {
                labelEquation.Text = "P(size) = (size/D1)^alpha";
                labelParameter1.Text = "D1, mm";
                labelParameter2.Text = "alpha";
                labelParameter3.Text = " ";
                numUpDown_rr_b.Visible = false;
            }
            else if (cmbBox_feed_psd_def.Text == "Swebrec")
            {
                // For Swebrec the three controls are relabelled: numUpDown_rr_d80 holds d50,
                // numUpDown_rr_alpha holds b and numUpDown_rr_b holds F100, so rr_d80, rr_alpha
                // and rr_b carry those values.
                labelEquation.Text = "P(size) = 1/(1+(ln(F100/size)/ln(F100/D50)^b)";
                labelParameter1.Text = "d50, mm";
                labelParameter2.Text = "b";
                labelParameter3.Text = "F100";
                // Only this branch makes labelParameter3 visible again after the last branch has
                // hidden it.
                labelParameter3.Visible = true;
                numUpDown_rr_b.Visible = true;
            }
            else
            {
                labelParameter3.Visible = false;
            }
            // The prefix is added on every call. When the last branch leaves the old text in
            // place, a second prefix goes in front of the one already there.
            string keyformula = labelEquation.Text;
            labelEquation.Text = "Key Formula: \n\n" + keyformula;
        }

        private void cmbBox_feed_psd_def_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            // The method name is recorded before the branches. The first SetParameterLabels call
            // below runs for every name except the cone crusher one.
            estimation_method = cmbBox_feed_psd_def.Text;
            if (cmbBox_feed_psd_def.Text != "JALTELIN ConeCrusher F80")
            {
                SetParameterLabels();
            }
            // The designer list holds only "Rosin Rammler D80", "Gaudin-Meloy" and "Swebrec", so
            // this branch and the "Rosin Rammler" one need an item whose text is not among those.
            if (cmbBox_feed_psd_def.Text == "JALTELIN ConeCrusher F80")
            {
                gbox_Equation_parameters.Enabled = false;
                groupBoxPSDDataBase.Enabled = true;

                // GenerateF80FeedDistribution reads the hidden fpSpread2 sheet and the current
                // feed_size_F80_mm.
                GenerateF80FeedDistribution();

                PlotFeedCurves(dist_calc);
                UpdateUserPSD();
            }
            else if (cmbBox_feed_psd_def.Text == "Rosin Rammler")
            {
                gbox_Equation_parameters.Enabled = true;
                groupBoxPSDDataBase.Enabled = false;

                SetParameterLabels();
                CalculateRRDistribution();

                PlotFeedCurves(dist_calc);
                UpdateUserPSD();
            }
            else if (cmbBox_feed_psd_def.Text == "Gaudin-Meloy")
            {
                gbox_Equation_parameters.Enabled = true;
                groupBoxPSDDataBase.Enabled = false;
                numUpDown_feed_f80_mm.Enabled = false;
                // The F80 maximum is raised so that the D80 handler can mirror values above 300
                // into the box.
                numUpDown_feed_f80_mm.Maximum = 3000;

                // Setting Value raises numUpDown_rr_d80_ValueChanged, which recalculates and
                // replots before the calculation below runs again.
                rr_d80 = 2048;
                numUpDown_rr_d80.Enabled = true;
                numUpDown_rr_d80.Value = (decimal)(rr_d80);
                numUpDown_rr_alpha.Enabled = true;

                SetParameterLabels();
                CalculateRRDistribution();

                PlotFeedCurves(dist_calc);
                UpdateUserPSD();
            }
            else if (cmbBox_feed_psd_def.Text == "Swebrec")
            {
                gbox_Equation_parameters.Enabled = true;
                groupBoxPSDDataBase.Enabled = false;
                numUpDown_feed_f80_mm.Enabled = false;
                numUpDown_feed_f80_mm.Maximum = 3000;

                numUpDown_rr_d80.Enabled = true;
                // Each of these three assignments raises its own value handler and recalculates
                // the curve.
                numUpDown_rr_d80.Value = 500;
                numUpDown_rr_alpha.Enabled = true;
                numUpDown_rr_alpha.Value = 1.9m;
                numUpDown_rr_b.Enabled = true;
                // An F100 of 2048 equals the top class size built by SetUpSizeClassesForRR.
                numUpDown_rr_b.Value = 2048;

                SetParameterLabels();
                // Recalculates with the values just set. The value handlers have already done the
                // same for each box whose value actually changed.
                CalculateRRDistribution();

                PlotFeedCurves(dist_calc);
                UpdateUserPSD();
            }
            else
            {
                numUpDown_feed_f80_mm.Enabled = false;
                numUpDown_feed_f80_mm.Maximum = 3000;
                numUpDown_rr_d80.Enabled = true;
                numUpDown_rr_alpha.Enabled = true;

                SetParameterLabels();
                CalculateRRDistribution();
                PlotFeedCurves(dist_calc);
                UpdateUserPSD();

                fpSpread1.Enabled = true;
            }

            // Whichever branch ran, OK stays off until the next successful Apply.
            butOK.Enabled = false;
            button1.Enabled = true;
        }
        private void numUpDown_rr_d80_ValueChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            rr_d80 = (double)(numUpDown_rr_d80.Value);
            // The F80 field takes the first parameter even for Gaudin-Meloy and Swebrec, where
            // that box holds D1 or d50.
            feed_size_F80_mm = rr_d80;
            // The F80 field mirrors D80. The value is raised to the F80 control's minimum because
            // NumericUpDown rejects values below it. Setting it raises the F80 handler, which acts
            // only in database mode.
            numUpDown_feed_f80_mm.Value = Math.Min(Math.Max((decimal)rr_d80, numUpDown_feed_f80_mm.Minimum), numUpDown_feed_f80_mm.Maximum);

            // The plot reads dist_calc, so the recalculation must come first.
            CalculateRRDistribution();
            PlotFeedCurves(dist_calc);
            UpdateUserPSD();

            butOK.Enabled = false;
            button1.Enabled = true;
        }
        private void numUpDown_rr_alpha_ValueChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            rr_alpha = (double)(numUpDown_rr_alpha.Value);

            CalculateRRDistribution();
            PlotFeedCurves(dist_calc);
            UpdateUserPSD();

            butOK.Enabled = false;
            button1.Enabled = true;
        }

        private void numUpDown_rr_b_ValueChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            // Wired by the designer only; for Swebrec this box holds F100.
            rr_b = (double)(numUpDown_rr_b.Value);

            CalculateRRDistribution();
            PlotFeedCurves(dist_calc);
            UpdateUserPSD();

            butOK.Enabled = false;
            button1.Enabled = true;
        }
        private void numUpDown_feed_rate_mtph_ValueChanged(object sender, EventArgs e)
        {
            // A zero rate is accepted here; only apply_button1_Click rejects it.
            feed_rate_tph = (double)(numUpDown_feed_rate_mtph.Value);
            butOK.Enabled = false;
            button1.Enabled = true;
        }
        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Cancel closes through the DialogResult set in the designer. Anything an earlier Apply
        /// wrote to the stream stays there.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns 1 for any non-empty list, even when ps_feeder ends up null, so the caller checks
        /// ps_feeder as well.
        /// </summary>
        int ConnectToOutputStream(ArrayList _psList)
        {
            int ok = 0;
            // The local name hides the field of the same name; both refer to the list passed in.
            ArrayList psList = _psList;
            if (psList.Count == 0)
            {
                MessageBox.Show("No Process Stream has been added to the page!", "Error");
            }
            else if (psList.Count > 0)
            {
                ok = 1;
                // Only the first entry is examined; later streams in the list are never chosen.
                if (psList[0] is ProcessStream)
                {
                    ps_feeder = (ProcessStream)psList[0];
                }
                else
                {
                    ps_feeder = null;
                }

            }
            return ok;
        }
        private void chkbox_update_all_streams_CheckedChanged(object sender, EventArgs e)
        {
            update_all_streams = chkbox_update_all_streams.Checked;
            butOK.Enabled = false;
            button1.Enabled = true;
        }

        private void cmbBox_material_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is the text of a DropDownList item, so the stored type is one of the upper-case
            // list names.
            feed_material_type = cmbBox_material_type.Text;

            butOK.Enabled = false;
            button1.Enabled = true;
        }
        /// <summary>
        /// Wired to Leave, not TextChanged. Text that does not parse leaves the field and the
        /// button states unchanged.
        /// </summary>
        private void txtbox_design_ucs_TextChanged(object sender, EventArgs e)
        {
            double new_ucs = 0;
            bool correct_data = double.TryParse(txtbox_design_ucs.Text, out new_ucs);

            if (correct_data)
            {
                feed_ucs = new_ucs;

                butOK.Enabled = false;
                button1.Enabled = true;
            }
        }
        /// <summary>
        /// Wired to Leave, like the UCS handler; text that does not parse leaves the field as it
        /// was.
        /// </summary>
        private void txtbox_bond_rod_TextChanged(object sender, EventArgs e)
        {
            double new_test = 0;
            bool correct_data = double.TryParse(textBox_bond_rod_wi.Text, out new_test);

            if (correct_data)
            {
                {
                    feed_bond_rod = new_test;

                    butOK.Enabled = false;
                    button1.Enabled = true;
                }
            }
        }
        private void txtbox_bond_ball_TextChanged(object sender, EventArgs e)
        {
            double new_test = 0;
            bool correct_data = double.TryParse(textBox_bond_ball_wi.Text, out new_test);
            if (correct_data)
            {
                feed_bond_ball = new_test;

                butOK.Enabled = false;
                button1.Enabled = true;
            }
        }

        private void txtbox_design_abrasion_TextChanged(object sender, EventArgs e)
        {
            double new_abr = 0;
            bool correct_data = double.TryParse(txtbox_design_abrasion.Text, out new_abr);

            if (correct_data)
            {
                {
                    feed_abrasion_index = new_abr;

                    butOK.Enabled = false;
                    button1.Enabled = true;
                }
            }
        }

        private void txtbox_design_crusher_bond_TextChanged(object sender, EventArgs e)
        {
            double new_work_index = 0;
            bool correct_data = double.TryParse(txtbox_design_crusher_bond.Text, out new_work_index);

            if (correct_data)
            {
                feed_crusher_bond = new_work_index;

                butOK.Enabled = false;
                button1.Enabled = true;
            }
        }

        /// <summary>
        /// A typed zero is accepted; the zero fallbacks run only when the stream is loaded.
        /// </summary>
        private void txtbox_bulk_density_TextChanged(object sender, EventArgs e)
        {
            double new_density = 0;
            bool correct_data = double.TryParse(txtbox_bulk_density.Text, out new_density);
            if (correct_data)
            {
                feed_bulk_density_tpm3 = new_density;

                butOK.Enabled = false;
                button1.Enabled = true;
            }
        }


        private void numUpDown_feed_clay_ValueChanged(object sender, EventArgs e)
        {
            // The value stays within the box's default range of 0 to 100.
            feed_clay_percent = (double)(numUpDown_feed_clay.Value);

            butOK.Enabled = false;
            button1.Enabled = true;
        }

        private void numUpDown_feed_f100_mm_ValueChanged(object sender, EventArgs e)
        {
            butOK.Enabled = false;
            button1.Enabled = true;
        }

        private void cmbBox_material_shape_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Holds CUBICAL or SLABBY; Apply stores Slabby only for the exact text SLABBY.
            feed_material_shape = cmbBox_material_shape.Text;

            butOK.Enabled = false;
            button1.Enabled = true;
        }

        private void txtbox_specific_gravity_TextChanged(object sender, EventArgs e)
        {
            double new_sg = 0;
            bool correct_data = double.TryParse(txtbox_specific_gravity.Text, out new_sg);
            if (correct_data)
            {
                // A zero entered here is accepted, and Apply then divides the dry rate by it for
                // the volumetric flow.
                feed_specific_gravity = new_sg;


                butOK.Enabled = false;
                button1.Enabled = true;
            }
        }

        /// <summary>
        /// OK closes through its DialogResult and writes nothing here, so the stream holds only
        /// what the last Apply put there.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {


        }
        private void fpSpread1_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {


        }
        private void fpSpread1_EditModeOff(object sender, EventArgs e)
        {
            // The active cell is the one whose edit has just ended.
            int rowindex = ((FpSpread)sender).ActiveSheet.ActiveCell.Row.Index;
            int columnindex = ((FpSpread)sender).ActiveSheet.ActiveCell.Column.Index;

            // Only edits to the passing column trigger a refit.
            if (columnindex == 2)
            {
                // Layout is suspended while the sheet is re-read, refitted and redrawn, then
                // resumed.
                this.SuspendLayout();

                GetPSDData();

                PlotUserCurves();

                this.ResumeLayout();
            }
        }
        void GetPSDData()
        {
            // A new list is built on every call, so earlier points are dropped.
            userData = new List<DataXY>();
            for (int q = 0; q < fpSpread1_Sheet1.RowCount; q++)
            {
                // Only rows with a passing value in column 2 are taken, with column 1 as the size
                // in mm. The points keep sheet order, coarse to fine.
                if (fpSpread1_Sheet1.Cells[q, 2].Value != null & !"".Equals(fpSpread1_Sheet1.Cells[q, 2].Value))
                {
                    double dp = Convert.ToDouble(fpSpread1_Sheet1.Cells[q, 1].Value);
                    double cdf = Convert.ToDouble(fpSpread1_Sheet1.Cells[q, 2].Value);
                    DataXY xy = new DataXY(dp, cdf);
                    userData.Add(xy);
                }
            }
        }
        void UpdateUserDataOnLoad(Distribution d)
        {
            // feed_sizes and feed_cdf must have at least d.PsdXClasses entries.
            for (int s = 0; s < d.PsdXClasses; s++)
            {
                // The arrays keep the classes in stored order; the sheet below lists them
                // reversed.
                feed_sizes[s] = (double)d.PsdXSizes[s];
                feed_cdf[s] = (double)d.PsdXValues[s];
            }
            if (radioPSDUserInput.Checked)
            {
                cmbBox_feed_psd_def.Enabled = false;

                if (tabFeedDefinition.TabPages.Contains(tabPage3) != true)
                {
                    tabFeedDefinition.TabPages.Add(tabPage3);
                }
                // Clearing the rows first drops any old cells before the new row count is set.
                fpSpread1_Sheet1.RowCount = 0;
                fpSpread1_Sheet1.RowCount = d.PsdXSizes.Count;
                for (int i = 0; i < d.PsdXClasses; i++)
                {
                    // The sheet lists sizes coarse to fine, reversing the class order. Column 0 is
                    // inches (mm / 25.4, so 50.8 mm shows 2.0) and column 1 is mm.
                    fpSpread1_Sheet1.Cells[i, 0].Value = ((double)d.PsdXSizes[d.PsdXClasses - 1 - i]) / 25.4;
                    fpSpread1_Sheet1.Cells[i, 1].Value = (double)d.PsdXSizes[d.PsdXClasses - 1 - i];

                    if (userData != null)
                    {
                        for (int j = 0; j < userData.Count; j++)
                        {
                            // A saved user point is restored only where its X equals a class size
                            // exactly.
                            if (userData[j].X == (double)d.PsdXSizes[d.PsdXClasses - 1 - i])
                            {
                                fpSpread1_Sheet1.Cells[i, 2].Value = userData[j].Y;
                                break;
                            }
                        }
                    }
                }
                if (userData != null)
                {
                    // With at least three saved points this refits and replaces dist_calc,
                    // overriding the PSD just loaded from the stream.
                    PlotUserCurves();
                }
            }
            else if (!(radioPSDUserInput.Checked))
            {
                cmbBox_feed_psd_def.Enabled = false;
                tabFeedDefinition.TabPages.Remove(tabPage3);
            }
        }

        void UpdateUserDataForm()
        {
            // This path is reached when the user-data radio is checked. The origin is already
            // UserData, so PutParticleSizeDistributions rebuilds the classes and fills columns 0
            // and 1, and the loop below writes the same values again. Resetting RowCount drops any
            // passing values typed in column 2.
            fpSpread1_Sheet1.RowCount = 0;
            PutParticleSizeDistributions();
            fpSpread1_Sheet1.RowCount = dist_calc.PsdXSizes.Count;

            for (int i = 0; i < dist_calc.PsdXClasses; i++)
            {
                fpSpread1_Sheet1.Cells[i, 0].Value = ((double)dist_calc.PsdXSizes[dist_calc.PsdXClasses - 1 - i]) / 25.4;
                fpSpread1_Sheet1.Cells[i, 1].Value = (double)dist_calc.PsdXSizes[dist_calc.PsdXClasses - 1 - i];
            }
        }
        /// <summary>
        /// Builds a curve of the named type on the current feed_sizes from the fit vector. A
        /// two-element vector leaves PsdParameter3 unset and rr_b unchanged. feed_cdf must be at
        /// least as long as feed_sizes.
        /// </summary>
        private Distribution EvaluateFittedCurve(string option, double[] vector)
        {
            Distribution dist = new Distribution();

            dist.PsdName = option;
            // The chained assignments also move the fitted values into the form fields, so the
            // equation parameters follow the fit.
            dist.PsdParameter1 = rr_d80 = vector[0];
            dist.PsdParameter2 = rr_alpha = vector[1];
            if (vector.Length > 2) { dist.PsdParameter3 = rr_b = vector[2]; }
            if (vector.Length > 3) { dist.PsdParameter4 = vector[3]; }

            // Both lists are rebuilt with one entry per class, so their counts match PsdXClasses
            // and ApplyParticleSizeDistributions copies the values as well.
            dist.PsdXValues.Clear();
            dist.PsdXSizes.Clear();
            for (int i = 0; i < feed_sizes.Length; i++)
            {
                double x = feed_sizes[i];
                // feed_cdf keeps percent for plotting, and PsdXValues gets the same point back as
                // a fraction. A value of 0.8 becomes 80 here and 0.8 in the distribution.
                feed_cdf[i] = dist.GetDistributionAtSize(x) * 100;

                dist.PsdXSizes.Add(x);
                dist.PsdXValues.Add(feed_cdf[i] / 100.0);
            }
            dist.PsdXClasses = feed_sizes.Length;
            return dist;
        }

        void PlotUserCurves()
        {

            // userData must already be set; the sheet event fills it through GetPSDData before
            // calling here.
            int size = userData.Count;
            double[] x_data = new double[size];
            double[] y_data = new double[size];

            for (int l = 0; l < size; l++)
            {
                x_data[l] = userData[l].X;
                y_data[l] = userData[l].Y;
            }
            XYPointSeries xy_series = new XYPointSeries();
            Color color1 = Color.FromArgb(Color.FromArgb(128, 191, 20).ToArgb());

            xy_series.PointMarker = new BuiltinMarker(MarkerShape.Pentagon, 3f);
            xy_series.PointBorder = new SolidLine(color1, 3f);
            xy_series.PointFill = new SolidFill(color1);
            xy_series.SeriesName = "Data";
            xy_series.XValues.AddRange(x_data);
            xy_series.YValues.AddRange(y_data);

            ((XYPlotArea)fpChart3.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((XYPlotArea)fpChart3.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];

            // All series are removed, old data and old fit alike, before the new data series is
            // added.
            while (fpChart3.Model.PlotAreas[0].Series.Count > 0)
            {
                Series cs = fpChart3.Model.PlotAreas[0].Series[0];
                fpChart3.Model.PlotAreas[0].Series.Remove(cs);
            }
            fpChart3.Model.PlotAreas[0].Series.Add(xy_series);

            // The fit needs at least three points. With fewer, only the raw points are drawn and
            // dist_calc is left as it was.
            if (size > 2)
            {
                //Parameters for fitting (guesstimate for starting point). D80, exponent
                ObjData data = new ObjData(userData, psd_method_fitting);
                JALTELINAmoebaMinimization s = new JALTELINAmoebaMinimization();
                // Three seeds are passed whatever the curve; the length of the returned vector
                // decides whether rr_b is written.
                double[] point = new double[3];
                // The last row with data seeds D80; the two exponent seeds are only starting
                // values for the minimizer.
                point[0] = userData[userData.Count - 1].X;  //D80 starting guesstimate
                point[1] = 1.2;                             //exp
                point[2] = 1.2;

                s.Driver(data, point);

                double[] vector = s.sln.vector;
                // EvaluateFittedCurve also writes the fitted values into rr_d80, rr_alpha and
                // rr_b.
                Distribution dist = EvaluateFittedCurve(psd_method_fitting, vector);
                dist_calc = (Distribution)dist.Clone();

                // A fit switches the origin to user data, so Apply stores the matching stream
                // origin.
                feedPSDOrigin = eFeedPSDDefinition.UserData;


                XYLineSeries s_line = new XYLineSeries();
                s_line.SmoothedLine = true;
                s_line.PointMarker = new BuiltinMarker(MarkerShape.Pentagon, 0.01f);
                s_line.PointBorder = new SolidLine(color1, 3f);
                s_line.PointFill = new SolidFill(color1);
                s_line.SeriesName = "Fit";
                // The fit line uses the arrays that EvaluateFittedCurve has just filled on the
                // current classes.
                s_line.XValues.AddRange(feed_sizes);
                s_line.YValues.AddRange(feed_cdf);
                fpChart3.Model.PlotAreas[0].Series.Add(s_line);

                // PlotCurves redraws the two main charts from those same arrays without reading
                // dist_calc again.
                PlotCurves();

            }
        }

        /// <summary>
        /// Both circuit types build the same 86 Tyler classes up to 2048 mm. The method does
        /// nothing while loading or while the cone crusher method is selected, leaving feed_sizes
        /// as it was. feed_sizes is resized to the class count; feed_cdf is not.
        /// </summary>
        private void SetUpSizeClassesForRR(Distribution feed_dist)
        {
            if (still_loading) return;
            if (cmbBox_feed_psd_def.Text == "JALTELIN ConeCrusher F80") return;

            feed_dist.PsdUnitXClass = "mm";
            feed_dist.PsdUnitYClass = "mm";

            // Only the size list is cleared here.
            feed_dist.PsdXSizes.Clear();

            if (eCircuit == eFSLCircuitType.Crushing)
            {
                feed_dist.PsdXClasses = 86;
                feed_dist.PsdMaxXClass = 2048;
                feed_dist.PsdDimension = 1;
                feed_dist.PsdIncrementType = "Tyler";
                feed_dist.CalculateXSizes();
            }
            else if (eCircuit == eFSLCircuitType.Milling)
            {
                feed_dist.PsdXClasses = 86;
                feed_dist.PsdMaxXClass = 2048;
                feed_dist.PsdDimension = 1;
                feed_dist.PsdIncrementType = "Tyler";
                feed_dist.CalculateXSizes();
            }
            feed_sizes = new double[feed_dist.PsdXClasses];
            for (int i = 0; i < feed_dist.PsdXClasses; i++)
            {
                feed_sizes[i] = (double)feed_dist.PsdXSizes[i];
            }
        }

        /// <summary>
        /// Fills feed_dist's values from the chosen curve on classes that must already be built.
        /// PutParticleSizeDistributions and CalculateRRDistribution both call SetUpSizeClassesForRR
        /// first.
        /// </summary>
        private void CalculatePSD(Distribution feed_dist)
        {
            if (still_loading) return;
            if (ps_feeder == null)
            {
                return;
            }

            // The database curve is built by GenerateF80FeedDistribution, so nothing is calculated
            // here for that origin.
            if (feedPSDOrigin == eFeedPSDDefinition.DataBase)
            {
                return;
            }
            else if (feedPSDOrigin == eFeedPSDDefinition.Equation)
            {
                // The name comes from the equation box text, whatever the stored PSD was called.
                feed_dist.PsdName = cmbBox_feed_psd_def.Text;
                // Stored names use the D80 form that the equation list holds.
                if (feed_dist.PsdName == "Rosin Rammler")
                {
                    feed_dist.PsdName = "Rosin Rammler D80";
                }
                feed_dist.PsdUnitXClass = "mm";

                feed_dist.PsdParameter1 = rr_d80;
                feed_dist.PsdParameter2 = rr_alpha;

                if (feed_dist.PsdName == "Swebrec")
                {
                    feed_dist.PsdParameter1 = rr_d80;
                    feed_dist.PsdParameter2 = rr_alpha;
                    feed_dist.PsdParameter3 = rr_b;
                }
            }
            else if (feedPSDOrigin == eFeedPSDDefinition.UserData)
            {
                // The name comes from the fitting box, not from psd_method_fitting.
                String feed_distribution_type = comboBox1.Text;
                feed_dist.PsdName = feed_distribution_type;
                if (feed_dist.PsdName == "Rosin Rammler")
                {
                    feed_dist.PsdName = "Rosin Rammler D80";
                }
                // When feed_dist is dist_calc, as in every call here, these lines copy the fitted
                // parameters onto themselves and so keep them.
                feed_dist.PsdParameter1 = dist_calc.PsdParameter1;     //D80
                feed_dist.PsdParameter2 = dist_calc.PsdParameter2;     //alpha
                feed_dist.PsdParameter3 = dist_calc.PsdParameter3;     //b (Swebrec only)
            }

            feed_dist.CalculateXDistribution();
        }
        void PutParticleSizeDistributions()
        {
            // The database origin takes neither branch and leaves dist_calc as
            // GenerateF80FeedDistribution built it.
            if (feedPSDOrigin == eFeedPSDDefinition.Equation)
            {
                //Set up the size classes
                SetUpSizeClassesForRR(dist_calc);

                //Set up curve
                CalculatePSD(dist_calc);
            }
            else if (feedPSDOrigin == eFeedPSDDefinition.UserData)
            {
                SetUpSizeClassesForRR(dist_calc);

                fpSpread1_Sheet1.RowCount = dist_calc.PsdXSizes.Count;

                for (int i = 0; i < dist_calc.PsdXClasses; i++)
                {
                    fpSpread1_Sheet1.Cells[i, 0].Value = ((double)dist_calc.PsdXSizes[dist_calc.PsdXClasses - 1 - i]) / 25.4;
                    fpSpread1_Sheet1.Cells[i, 1].Value = (double)dist_calc.PsdXSizes[dist_calc.PsdXClasses - 1 - i];
                }

                CalculatePSD(dist_calc);
            }

        }

        void ApplyParticleSizeDistributions()
        {
            ps_feeder.MBStream.PSDOverallCheck = true;
            // PSD is the stream's own object, so each assignment below changes the stream
            // directly.
            Distribution PSD = ps_feeder.MBStream.PSDOverall;

            PSD.PsdUnitXClass = "mm";
            PSD.PsdUnitYClass = "mm";
            // eFeedPSDDefinition runs one above ePSDOrigin. This line subtracts one on the way
            // out, and LoadDistributionFromOutputStream adds one on the way in. Change both
            // together, or the origin shifts on every round trip through the stream.
            PSD.PSDOrigin = (ePSDOrigin)((short)(feedPSDOrigin - 1));

            // Both lists are emptied and refilled from dist_calc, so the stream keeps none of its
            // earlier classes.
            PSD.PsdXSizes.Clear();
            PSD.PsdXValues.Clear();


            PSD.PsdName = dist_calc.PsdName;
            // PsdXClasses is copied from dist_calc, but GenerateF80FeedDistribution rebuilds the
            // lists without setting it. The loop below therefore relies on that count still
            // matching the list lengths.
            PSD.PsdXClasses = dist_calc.PsdXClasses;
            PSD.PsdFunction = "Distribution";
            PSD.PsdType = "Size";
            PSD.PsdIncrementType = dist_calc.PsdIncrementType;
            PSD.PsdDimension = 1;
            PSD.PsdParameter1 = dist_calc.PsdParameter1;      //D80
            PSD.PsdParameter2 = dist_calc.PsdParameter2;      //Alpha
            PSD.PsdParameter3 = dist_calc.PsdParameter3;      //b extra for Swebrec only.

            for (int q = 0; q < dist_calc.PsdXClasses; q++)
            {
                PSD.PsdXSizes.Add(dist_calc.PsdXSizes[q]);
                // Values are copied only when there is one per class; otherwise the stream gets
                // sizes with no values.
                if (dist_calc.PsdXValues.Count == dist_calc.PsdXClasses)
                {
                    PSD.PsdXValues.Add(dist_calc.PsdXValues[q]);
                }

            }
            // This message comes after the stream has been written and does not undo the write.
            if ((dist_calc.PsdParameter1 == 0) | (dist_calc.PsdParameter2 == 0))
            {
                MessageBox.Show("Please enter values for either D80 or alpha, or both.", "Error", MessageBoxButtons.OK);
            }
        }

        void ApplyProcessStreamPropertiesToOutputStream()
        {
            double flowrate_dry = feed_rate_tph;
            // Moisture is a percent of the wet mass, so wet = dry / (1 - m/100) and water = wet -
            // dry. With 50 t/h dry and 8 % moisture, wet is 50 / 0.92 = 54.35 t/h and water is
            // 4.35 t/h. At 100 % the divisor is zero and the water flow comes out as infinity.
            double flowrate_moisture = flowrate_dry / (1.0 - feed_moisture / 100.0) - flowrate_dry;

            // The Leave handlers keep the last valid value in the field but leave the typed text
            // in the box. These lines re-read that text and keep the field when it is not a number.
            feed_bulk_density_tpm3 = ParseOrKeep(txtbox_bulk_density.Text, feed_bulk_density_tpm3);
            feed_specific_gravity = ParseOrKeep(txtbox_specific_gravity.Text, feed_specific_gravity);
            // Clay is read from the box itself, which cannot hold text.
            feed_clay_percent = (double)(numUpDown_feed_clay.Value);
            feed_crusher_bond = ParseOrKeep(txtbox_design_crusher_bond.Text, feed_crusher_bond);
            feed_abrasion_index = ParseOrKeep(txtbox_design_abrasion.Text, feed_abrasion_index);
            feed_bond_ball = ParseOrKeep(textBox_bond_ball_wi.Text, feed_bond_ball);
            feed_bond_rod = ParseOrKeep(textBox_bond_rod_wi.Text, feed_bond_rod);
            feed_ucs = ParseOrKeep(txtbox_design_ucs.Text, feed_ucs);



            if (ps_feeder != null)
            {

                // A list that already has flows is updated in place; only an empty list gets new
                // flows.
                if (ps_feeder.MBStream.FlowList.Count > 0)
                {
                    for (int i = 0; i < ps_feeder.MBStream.FlowList.Count; i++)
                    {
                        // Solid Ore or SiO2 flows get the dry rate and liquid H2O gets the water.
                        // Every other flow in the list is set to zero.
                        if (((Flow)ps_feeder.MBStream.FlowList[i]).State == "(s)" && (((Flow)ps_feeder.MBStream.FlowList[i]).ChemicalFormulaName == "Ore" || ((Flow)ps_feeder.MBStream.FlowList[i]).ChemicalFormulaName == "SiO2"))
                        {
                            ((Flow)ps_feeder.MBStream.FlowList[i]).Flowrate = feed_rate_tph;
                        }
                        else if (((Flow)ps_feeder.MBStream.FlowList[i]).State == "(l)" && ((Flow)ps_feeder.MBStream.FlowList[i]).ChemicalFormulaName == "H2O")
                        {
                            ((Flow)ps_feeder.MBStream.FlowList[i]).Flowrate = flowrate_moisture;
                        }
                        else
                        {
                            ((Flow)ps_feeder.MBStream.FlowList[i]).Flowrate = 0.0f;
                        }
                    }

                }
                else
                {
                    // An empty flow list gets one solid flow and one water flow.
                    Flow flow1 = new Flow(feed_rate_tph, "SiO2", "(s)", "t/h", "SiO2",
                    "Ore", "User");
                    Flow flow2 = new Flow(flowrate_moisture, "H2O", "(l)", "t/h", "H2O",
                    "H2O", "User");

                    ps_feeder.MBStream.FlowList.Add(flow1);
                    ps_feeder.MBStream.FlowList.Add(flow2);
                }



                ApplyParticleSizeDistributions();

                // The type is stored as the upper-case list text.
                ps_feeder.MBStream.MaterialProperties.MaterialType = feed_material_type;
                // Any shape other than SLABBY is stored as Cubical.
                if (feed_material_shape == "SLABBY")
                {
                    ps_feeder.MBStream.MaterialProperties.MaterialShape = eMaterialShape.Slabby;
                }
                else
                {
                    ps_feeder.MBStream.MaterialProperties.MaterialShape = eMaterialShape.Cubical;
                }

                // DensitySolid and Moisture are what LoadDataFromOutputStream reads back the next
                // time the form opens.
                ps_feeder.MBStream.DensitySolid = feed_specific_gravity;
                ps_feeder.MBStream.MaterialProperties.SpecificDensity.Density = feed_specific_gravity.ToString();
                ps_feeder.MBStream.MaterialProperties.BulkDensity.Density = feed_bulk_density_tpm3.ToString();
                ps_feeder.MBStream.MaterialProperties.ClayPercent.Percentage = feed_clay_percent.ToString();
                ps_feeder.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex = feed_crusher_bond.ToString();
                ps_feeder.MBStream.MaterialProperties.AbrasionIndex.AbrasionIndex = feed_abrasion_index.ToString();
                ps_feeder.MBStream.MaterialProperties.UniaxialCompressiveStrength.Pressure = feed_ucs.ToString();

                // new added comminution testwork properties
                ps_feeder.MBStream.MaterialProperties.BondBallWorkIndex.WorkIndex = feed_bond_ball.ToString();
                ps_feeder.MBStream.MaterialProperties.BondRodWorkIndex.WorkIndex = feed_bond_rod.ToString();

                ps_feeder.MBStream.Moisture = feed_moisture;
                // The totals use the dry rate and the derived water flow, so the stream total
                // equals the wet mass from the formula above.
                ps_feeder.MBStream.StreamTotalMassSolid = flowrate_dry;
                ps_feeder.MBStream.StreamTotalMassLiquid = flowrate_moisture;
                ps_feeder.MBStream.StreamTotalMass = flowrate_dry + flowrate_moisture;
                // The liquid is the water flow, SG 1. Solids and water in t/h over their SG give
                // the m3/h, and the mass over it the slurry SG, both read by the mill pump: 300 t/h
                // at SG 2.7 with 8 % moisture is 137.2 m3/h at SG 2.377.
                ps_feeder.MBStream.DensityLiquid = 1.0;
                // A specific gravity of zero makes this infinite, and the density below then
                // becomes zero.
                ps_feeder.MBStream.VolmetricFlow = flowrate_dry / feed_specific_gravity + flowrate_moisture / ps_feeder.MBStream.DensityLiquid;
                ps_feeder.MBStream.Density = ps_feeder.MBStream.StreamTotalMass / ps_feeder.MBStream.VolmetricFlow;
            }
            else
            {
                MessageBox.Show("No outstream is currently attached to the output connection point!", "Error");
            }
        }


        /// <summary>
        /// TryParse uses the current culture, like the ToString calls that fill the boxes, so
        /// values round-trip with the same decimal separator.
        /// </summary>
        private static double ParseOrKeep(string text, double current)
        {
            double value;
            return double.TryParse(text, out value) ? value : current;
        }

        private void label57_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The size-class radios sit in a group the designer hides, so they change only when
        /// LoadDistributionFromOutputStream sets Checked.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            eCircuit = eFSLCircuitType.Crushing;
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            eCircuit = eFSLCircuitType.Milling;

        }
        private void GenerateF80FeedDistribution()
        {
            //
            //generate distribution, and save the result to the 'global' feed_cdf array
            //    
            int num_rows = fpSpread2_Sheet1.RowCount;
            // Column 1 holds the sizes and the columns from 2 on hold the passing values, so two
            // columns are left out of the count.
            int num_cols = fpSpread2_Sheet1.ColumnCount - 2;

            double[] this_feed_dist = new double[num_rows];
            double[] size_row = new double[num_rows];

            for (int q = 0; q < num_rows; q++)
            {
                size_row[q] = (double)fpSpread2_Sheet1.Cells[q, 1].Value;
                for (int w = 0; w < num_cols; w++)
                {
                    // The cells are unboxed straight to double, so column 1 and every column from
                    // 2 on must hold numbers in every row.
                    jaltelin_feed_dist_dataset[q, w] = (double)fpSpread2_Sheet1.Cells[q, w + 2].Value;
                }
            }

            int index_smaller_size = 0;
            int index_bigger_size = 0;
            for (int q = 0; q < num_rows; q++)
            {
                if (size_row[q] < feed_size_F80_mm)
                {
                    index_smaller_size = q;
                    break;
                }
            }
            index_bigger_size = index_smaller_size - 1;
            double size_bigger_index = size_row[index_smaller_size];
            double size_smaller_index = size_row[index_bigger_size];
            // size_row runs from coarse to fine. The loop takes the first row finer than F80 and
            // the row above it, and fraction places F80 between those two sizes. With rows 125,
            // 100, 80 and F80 = 90, the bracket is 100 and 80, and fraction = (90 - 80) / (100 -
            // 80) = 0.5. The first row must be coarser than F80 and some later row finer,
            // otherwise index_bigger_size becomes -1 and the array read throws.
            double fraction = (feed_size_F80_mm - size_bigger_index) / (size_smaller_index - size_bigger_index);


            int index_smaller_f80 = 0;
            int index_bigger_f80 = 0;

            // This scans the columns at the coarser bracketing size for the first one passing 80 %
            // or less; that column and the next one are blended. If the match is the last column,
            // the pair slides back to the last two columns. If no column matches, the first two
            // are used.
            for (int q = 0; q < num_cols; q++)
            {
                if (jaltelin_feed_dist_dataset[index_bigger_size, q] <= 80)
                {
                    index_bigger_f80 = q;
                    break;
                }
            }
            index_smaller_f80 = index_bigger_f80 + 1;
            if (index_smaller_f80 > (num_cols - 1))
            {
                index_smaller_f80 = num_cols - 1;
                index_bigger_f80 = index_smaller_f80 - 1;

            }

            for (int q = 0; q < num_rows; q++)
            {
                // Each row is a linear blend of the two chosen columns, weighted by the size
                // fraction. With column values 60 and 40 and fraction 0.5, the row gets 50.
                this_feed_dist[q] = jaltelin_feed_dist_dataset[q, index_bigger_f80] + (jaltelin_feed_dist_dataset[q, index_smaller_f80] - jaltelin_feed_dist_dataset[q, index_bigger_f80]) * fraction;
            }

            double sum_sizes = 0;
            for (int q = 0; q < feed_sizes.Length; q++)
            {
                sum_sizes = sum_sizes + feed_sizes[q];
            }

            // feed_sizes starts as 86 zeros, so a zero sum means the size classes were never
            // built. SetUpSizeClassesForRR returns without building them while loading or while
            // the cone crusher method is selected.
            if (sum_sizes == 0)
            {
                SetUpSizeClassesForRR(dist_calc);
            }


            // Only the sizes and values are rebuilt. The name and parameters keep their previous
            // values, which Apply's D80 and alpha check still reads.
            dist_calc.PsdXValues.Clear();
            dist_calc.PsdXSizes.Clear();

            for (int q = 0; q < feed_sizes.Length; q++)
            {
                // Classes finer than the second-last table size get 0 % passing; the rest are read
                // from the blended table curve. feed_cdf holds percent, and PsdXValues gets the
                // same point as a fraction.
                if (feed_sizes[q] >= size_row[size_row.Length - 2])
                {
                    // linear_interpolate detects the coarse-to-fine order of size_row itself. A
                    // class above the table's largest size is extrapolated from the two top rows,
                    // and values outside 0 to 100 stay in dist_calc; only the plot clamps them.
                    feed_cdf[q] = linear_interpolate(feed_sizes[q], size_row, this_feed_dist, "linear");
                }
                else
                {
                    feed_cdf[q] = 0;
                }

                dist_calc.PsdXValues.Add(feed_cdf[q] / 100.0);
                dist_calc.PsdXSizes.Add(feed_sizes[q]);
            }
        }
        /// <summary>
        /// Runs UpdateUserData whether this radio was checked or unchecked. Checking it does not
        /// recalculate, so dist_calc keeps its last curve until a parameter or the equation box
        /// changes.
        /// </summary>
        private void radioPSDEquation_CheckedChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            if (radioPSDEquation.Checked)
            {
                feedPSDOrigin = eFeedPSDDefinition.Equation;
                gbox_Equation_parameters.Enabled = true;
                cmbBox_feed_psd_def.Enabled = true;
                groupBoxPSDDataBase.Enabled = false;
                tabFeedDefinition.TabPages.Remove(tabPage3);
            }
            UpdateUserData();
        }
        private void radioPSDUserInput_CheckedChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            if (radioPSDUserInput.Checked)
            {
                // No fit runs here. The sheet is laid out, and the fit waits for a sheet edit or a
                // choice of fitting method.
                feedPSDOrigin = eFeedPSDDefinition.UserData;
                gbox_Equation_parameters.Enabled = false;
                groupBoxPSDDataBase.Enabled = false;

                UpdateUserData();
            }
        }

        private void radioButtonDataBase_CheckedChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            if (radioButtonDataBase.Checked)
            {
                // This mode regenerates the curve at once from the table and the current F80.
                feedPSDOrigin = eFeedPSDDefinition.DataBase;
                gbox_Equation_parameters.Enabled = false;
                groupBoxPSDDataBase.Enabled = true;
                tabFeedDefinition.TabPages.Remove(tabPage3);

                GenerateF80FeedDistribution();
                PlotFeedCurves(dist_calc);
                UpdateUserPSD();

            }
        }


        void UpdateUserData()
        {
            if (radioPSDUserInput.Checked)
            {
                // The equation box is disabled in user-data mode; of the other mode handlers, only
                // the equation one enables it again.
                cmbBox_feed_psd_def.Enabled = false;

                if (tabFeedDefinition.TabPages.Contains(tabPage3) != true)
                {
                    tabFeedDefinition.TabPages.Add(tabPage3);
                }
                UpdateUserDataForm();
            }
            else if (!(radioPSDUserInput.Checked))
            {
                tabFeedDefinition.TabPages.Remove(tabPage3);
            }
        }

        private void apply_button1_Click(object sender, EventArgs e)
        {
            // Apply stops on a zero feed rate, or on a zero D80 or alpha, before anything is
            // written.
            if (feed_rate_tph == 0)
            {
                MessageBox.Show("Please enter a value for the feed tonnage.", "Error", MessageBoxButtons.OK);
                return;
            }
            else if ((dist_calc.PsdParameter1 == 0) | (dist_calc.PsdParameter2 == 0))
            {
                MessageBox.Show("Please enter value for D80 and/or alpha for the size distribution.", "Error", MessageBoxButtons.OK);
                return;
            }

            // ps_feeder is set whenever Load got this far, so this check only guards the write.
            if (ps_feeder != null)
            {
                ApplyProcessStreamPropertiesToOutputStream();
            }
            // OK is enabled only when dist_calc has sizes to plot.
            if (dist_calc.PsdXSizes.Count > 0)
            {
                PlotFeedCurves(dist_calc);
                // Every edit handler disables OK and enables Apply, so OK becomes available only
                // after an Apply that got past the checks above.
                butOK.Enabled = true;
                button1.Enabled = false;
            }

        }
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (still_loading) return;
            psd_method_fitting = comboBox1.Text;
            // The fitting list holds "Rosin Rammler D80", but the box starts with the text "Rosin
            // Rammler"; both reach the fit under the D80 name.
            if (psd_method_fitting == "Rosin Rammler")
            {
                psd_method_fitting = "Rosin Rammler D80";
            }
            this.SuspendLayout();

            GetPSDData();

            PlotUserCurves();

            this.ResumeLayout();
        }

        /// <summary>
        /// Runs the value handler on exit, so in database mode F80 is stored and the table curve
        /// rebuilt even when the value did not change.
        /// </summary>
        private void numUpDown_feed_f80_mm_Leave(object sender, EventArgs e)
        {
            numUpDown_feed_f80_mm_ValueChanged(sender, e);
        }

        private void cmbBox_feed_psd_def_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Builds whichever curve the current origin and equation box select: the classes first,
        /// then the values through CalculatePSD.
        /// </summary>
        private void CalculateRRDistribution()
        {
            SetUpSizeClassesForRR(dist_calc);

            //Set up curve
            CalculatePSD(dist_calc);

            // feed_sizes was rebuilt from dist_calc's classes just above, so a mismatch arises
            // when that set-up returned early.
            if (dist_calc.PsdXClasses != feed_sizes.Count())
            {
                MessageBox.Show("Miss-match in distributions for stream and plotting!", "Error", MessageBoxButtons.OK);
                return;
            }
        }

        private void UpdateUserPSD()
        {
        }
        void GetPointsForPlotting(Distribution dist1)
        {
            // feed_sizes is replaced only when its length differs; feed_cdf is always replaced.
            if (feed_sizes.Count() != dist1.PsdXClasses)
            {
                feed_sizes = new double[dist1.PsdXClasses];
            }
            // Both arrays are resized to the class count, so PlotCurves always gets x and y of
            // equal length. Fractions become percent clamped to 0–100: 0.8 gives 80 and 1.02 gives
            // 100.
            feed_cdf = new double[dist1.PsdXClasses];

            for (int i = 0; i < dist1.PsdXClasses; i++)
            {
                feed_sizes[i] = (double)dist1.PsdXSizes[i];

                feed_cdf[i] = (100.0) * (double)dist1.PsdXValues[i];

                feed_cdf[i] = Math.Max(feed_cdf[i], 0);
                feed_cdf[i] = Math.Min(feed_cdf[i], 100);
            }
        }

        /// <summary>
        /// Rebuilds the plotting arrays from dist1 and redraws, so the charts show what dist1
        /// holds.
        /// </summary>
        void PlotFeedCurves(Distribution dist1)
        {
            GetPointsForPlotting(dist1);
            PlotCurves();
        }

        /// <summary>
        /// Draws feed_sizes and feed_cdf as they stand, whichever method filled them last.
        /// </summary>
        void PlotCurves()
        {
            XYLineSeries series1 = new XYLineSeries();
            series1.SmoothedLine = false;
            Color color1 = Color.FromArgb(Color.FromArgb(128, 191, 20).ToArgb());
            series1.LineBorder = new SolidLine(color1, 3f);
            series1.PointMarker = new BuiltinMarker(MarkerShape.Plus, 0.1f);
            series1.SeriesName = "Feed";
            series1.XValues.AddRange(feed_sizes);
            series1.YValues.AddRange(feed_cdf);

            // Clearing first keeps exactly one series on each chart.
            while (fpChart1.Model.PlotAreas[0].Series.Count > 0)
            {
                Series cs = fpChart1.Model.PlotAreas[0].Series[0];
                fpChart1.Model.PlotAreas[0].Series.Remove(cs);
            }

            fpChart1.Model.PlotAreas[0].Series.Add(series1);

            while (fpChart2.Model.PlotAreas[0].Series.Count > 0)
            {
                Series cs = fpChart2.Model.PlotAreas[0].Series[0];
                fpChart2.Model.PlotAreas[0].Series.Remove(cs);
            }
            // The same series object is added to both charts.
            fpChart2.Model.PlotAreas[0].Series.Add(series1);
            ((XYPlotArea)fpChart1.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((XYPlotArea)fpChart1.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];

            ((XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Maximum = feed_sizes[feed_sizes.Length - 1];
            ((XYPlotArea)fpChart2.Model.PlotAreas[0]).XAxes[0].Minimum = feed_sizes[1];
        }

        /// <summary>
        /// Copies one column across all rows; an index outside the second dimension throws.
        /// </summary>
        private double[] GetColumn(double[,] whole_matrix, int column_number)
        {
            //returns an 1D array with a column of the 2D matrix
            return Enumerable.Range(0, whole_matrix.GetLength(0)).Select(x => whole_matrix[x, column_number]).ToArray();
        }

        /// <summary>
        /// Copies one row across all columns; an index outside the first dimension throws.
        /// </summary>
        private double[] GetRow(double[,] whole_matrix, int row_number)
        {
            //returns an 1D array with a row of the 2D matrix
            return Enumerable.Range(0, whole_matrix.GetLength(1)).Select(x => whole_matrix[row_number, x]).ToArray();
        }

        /// <summary>
        /// Interpolates y at x_input over x_data sorted in either direction; the direction comes
        /// from the first and last x. Empty x or y data gives 0, and y_data must be at least as
        /// long as x_data. Input outside the range is extrapolated from the two end points. With x
        /// {1, 2, 4}, y {10, 20, 40} and input 3, the bracket is 2 and 4 and the result is 20 + 0.5
        /// × 20 = 30.
        /// </summary>
        private double linear_interpolate(double x_input, double[] x_data, double[] y_data, string method)
        {
            double result = 0;
            int arraysize = x_data.Length;
            if (x_data.Length == 0)
            {
                return (0);
            }
            if (y_data.Length == 0)
            {
                return (0);
            }
            // The direction is judged from the first and last x only; the order of the points in
            // between is not checked.
            bool x_increasing = true;
            if (x_data[arraysize - 1] < x_data[0])
            {
                x_increasing = false;
            }

            // i counts the iterations, so it ends on the index where the scan stopped.
            int i = -1;
            double x_in = 0;
            for (int j = 0; j < arraysize; j++)
            {
                i = i + 1;
                x_in = x_data[j];
                if (x_increasing)
                {
                    if (x_in >= x_input)
                    {
                        // Setting j past the end stops the loop. i is then the index of the first
                        // x at or past the input, or the last index when no x is.
                        j = arraysize;
                    }
                }
                else
                {
                    if (x_in <= x_input)
                    {
                        j = arraysize;
                    }
                }
            }
            // i_low is the lower end of the bracket. An input before the first x gives -1, which
            // is moved up to 0 so that the first pair extrapolates.
            int i_low = i - 1;
            if (i_low < 0)
            {
                i_low = 0;
            }
            if (i_low == arraysize - 1)   // cannot interpolate between last two points in data set
            {
                if (x_increasing)
                {
                    result = y_data[arraysize - 1];
                }
                else
                {
                    result = y_data[0];
                }
                return (result);
            }

            double x_low = x_data[i_low];
            double x_hi = x_data[i_low + 1];
            double y_low = y_data[i_low];
            double y_hi = y_data[i_low + 1];

            // GenerateF80FeedDistribution passes "linear"; any text other than "log" interpolates
            // linearly.
            if (method == "log")
            {
                // Log mode interpolates ln y linearly, so both bracketing y values must be above
                // zero.
                result = Math.Exp(Math.Log(y_low) + (((x_input - x_low) / (x_hi - x_low)) * (Math.Log(y_hi) - Math.Log(y_low))));  //log Y interpolation
            }
            else
            {
                result = y_low + ((x_input - x_low) / (x_hi - x_low)) * (y_hi - y_low);  //linear interpolation
            }
            return result;
        }

        /// <summary>
        /// Designer component container; it stays null unless the designer adds components to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and sets the limits the code relies on: F80 box 10 to 300, D80 box
        /// up to 2048000, alpha up to 1000, third parameter up to 10000 and feed rate up to 20000.
        /// It also wires handlers for most controls. tabPage3 and tabPage4 are added here and
        /// removed again by the constructor.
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
            FarPoint.Win.Chart.LegendArea legendArea3 = new FarPoint.Win.Chart.LegendArea();
            FarPoint.Win.Chart.XYPlotArea xyPlotArea3 = new FarPoint.Win.Chart.XYPlotArea();
            FarPoint.Win.Chart.Wall wall7 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.Wall wall8 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.DirectionalLight directionalLight3 = new FarPoint.Win.Chart.DirectionalLight();
            FarPoint.Win.Chart.Wall wall9 = new FarPoint.Win.Chart.Wall();
            FarPoint.Win.Chart.ValueAxis valueAxis5 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.ValueAxis valueAxis6 = new FarPoint.Win.Chart.ValueAxis();
            FarPoint.Win.Chart.IndexAxis indexAxis3 = new FarPoint.Win.Chart.IndexAxis();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JALTELINFeedDefinitionForm));
            this.tabFeedDefinition = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label56 = new System.Windows.Forms.Label();
            this.chkbox_update_all_streams = new System.Windows.Forms.CheckBox();
            this.numUpDown_feed_rate_mtph = new System.Windows.Forms.NumericUpDown();
            this.label57 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fpChart1 = new FarPoint.Win.Chart.FpChart();
            this.label3 = new System.Windows.Forms.Label();
            this.gbox_Material = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox_bond_rod_wi = new System.Windows.Forms.TextBox();
            this.textBox_bond_ball_wi = new System.Windows.Forms.TextBox();
            this.cmbBox_material_shape = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numUpDown_feed_clay = new System.Windows.Forms.NumericUpDown();
            this.numUpDown_feed_moisture = new System.Windows.Forms.NumericUpDown();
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
            this.label13 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.radioButtonMillingSizes = new System.Windows.Forms.RadioButton();
            this.radioButtonCrusherSizes = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButtonDataBase = new System.Windows.Forms.RadioButton();
            this.radioPSDUserInput = new System.Windows.Forms.RadioButton();
            this.radioPSDEquation = new System.Windows.Forms.RadioButton();
            this.groupBoxPSDDataBase = new System.Windows.Forms.GroupBox();
            this.numUpDown_feed_f80_mm = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.fpChart2 = new FarPoint.Win.Chart.FpChart();
            this.gbox_Equation_parameters = new System.Windows.Forms.GroupBox();
            this.labelParameter3 = new System.Windows.Forms.Label();
            this.numUpDown_rr_b = new System.Windows.Forms.NumericUpDown();
            this.cmbBox_feed_psd_def = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numUpDown_rr_alpha = new System.Windows.Forms.NumericUpDown();
            this.numUpDown_rr_d80 = new System.Windows.Forms.NumericUpDown();
            this.labelParameter1 = new System.Windows.Forms.Label();
            this.labelParameter2 = new System.Windows.Forms.Label();
            this.labelEquation = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.fpChart3 = new FarPoint.Win.Chart.FpChart();
            this.fpSpread1 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage3.Controls"));
            this.fpSpread1_Sheet1 = this.fpSpread1.GetSheet(0);
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.fpSpread2 = new FarPoint.Win.Spread.FpSpread(FarPoint.Win.Spread.LegacyBehaviors.None, resources.GetObject("tabPage4.Controls"));
            this.fpSpread2_Sheet1 = this.fpSpread2.GetSheet(0);
            this.button1 = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.tabFeedDefinition.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_rate_mtph)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbox_Material.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_clay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_moisture)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBoxPSDDataBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_f80_mm)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.gbox_Equation_parameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_b)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_alpha)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_d80)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).BeginInit();
            this.SuspendLayout();
            // 
            // tabFeedDefinition
            // 
            this.tabFeedDefinition.Controls.Add(this.tabPage1);
            this.tabFeedDefinition.Controls.Add(this.tabPage2);
            this.tabFeedDefinition.Controls.Add(this.tabPage3);
            this.tabFeedDefinition.Controls.Add(this.tabPage4);
            this.tabFeedDefinition.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabFeedDefinition.Location = new System.Drawing.Point(4, 4);
            this.tabFeedDefinition.Name = "tabFeedDefinition";
            this.tabFeedDefinition.SelectedIndex = 0;
            this.tabFeedDefinition.Size = new System.Drawing.Size(785, 483);
            this.tabFeedDefinition.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.gbox_Material);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(777, 457);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Feed Specification";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label56);
            this.groupBox2.Controls.Add(this.chkbox_update_all_streams);
            this.groupBox2.Controls.Add(this.numUpDown_feed_rate_mtph);
            this.groupBox2.Controls.Add(this.label57);
            this.groupBox2.Location = new System.Drawing.Point(9, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(286, 94);
            this.groupBox2.TabIndex = 138;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Feed Rate";
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label56.Location = new System.Drawing.Point(124, 68);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(144, 13);
            this.label56.TabIndex = 135;
            this.label56.Text = "Update all process streams";
            this.label56.Visible = false;
            // 
            // chkbox_update_all_streams
            // 
            this.chkbox_update_all_streams.AutoSize = true;
            this.chkbox_update_all_streams.Checked = true;
            this.chkbox_update_all_streams.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbox_update_all_streams.Enabled = false;
            this.chkbox_update_all_streams.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkbox_update_all_streams.Location = new System.Drawing.Point(20, 67);
            this.chkbox_update_all_streams.Name = "chkbox_update_all_streams";
            this.chkbox_update_all_streams.Size = new System.Drawing.Size(15, 14);
            this.chkbox_update_all_streams.TabIndex = 134;
            this.chkbox_update_all_streams.UseVisualStyleBackColor = true;
            this.chkbox_update_all_streams.Visible = false;
            this.chkbox_update_all_streams.CheckedChanged += new System.EventHandler(this.chkbox_update_all_streams_CheckedChanged);
            // 
            // numUpDown_feed_rate_mtph
            // 
            this.numUpDown_feed_rate_mtph.Location = new System.Drawing.Point(178, 28);
            this.numUpDown_feed_rate_mtph.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            this.numUpDown_feed_rate_mtph.Name = "numUpDown_feed_rate_mtph";
            this.numUpDown_feed_rate_mtph.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_feed_rate_mtph.TabIndex = 0;
            this.numUpDown_feed_rate_mtph.ThousandsSeparator = true;
            this.numUpDown_feed_rate_mtph.Value = new decimal(new int[] { 600, 0, 0, 0 });
            this.numUpDown_feed_rate_mtph.ValueChanged += new System.EventHandler(this.numUpDown_feed_rate_mtph_ValueChanged);
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(17, 31);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(116, 13);
            this.label57.TabIndex = 1;
            this.label57.Text = "Feed Rate, mtph (dry)";
            this.label57.Click += new System.EventHandler(this.label57_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.fpChart1);
            this.groupBox1.Location = new System.Drawing.Point(320, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(439, 424);
            this.groupBox1.TabIndex = 137;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Feed Size Distribution";
            // 
            // fpChart1
            // 
            this.fpChart1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart1.Location = new System.Drawing.Point(9, 19);
            legendArea1.AlignmentX = 0.95F;
            legendArea1.AlignmentY = 1F;
            legendArea1.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
            legendArea1.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F);
            this.fpChart1.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] { legendArea1 });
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
            xyPlotArea1.Lights.AddRange(new FarPoint.Win.Chart.Light[] { directionalLight1 });
            xyPlotArea1.Projection = new FarPoint.Win.Chart.OrthogonalProjection();
            xyPlotArea1.Rotation = -21F;
            wall3.Visible = true;
            xyPlotArea1.SideWall = wall3;
            valueAxis1.AutoMaximum = false;
            valueAxis1.AutoMinimum = false;
            valueAxis1.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis1.Logarithmic = true;
            valueAxis1.MajorUnit = 10D;
            valueAxis1.Maximum = 2048D;
            valueAxis1.Minimum = 0.001D;
            valueAxis1.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis1.Title = "Size, mm";
            xyPlotArea1.XAxes.Clear();
            xyPlotArea1.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis1 });
            valueAxis2.AutoMaximum = false;
            valueAxis2.AutoMinimum = false;
            valueAxis2.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis2.Maximum = 100D;
            valueAxis2.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis2.Title = "Cumulative Percent Passing, %";
            valueAxis2.TitleTextDirection = FarPoint.Win.Chart.TextDirection.Rotate270Degree;
            xyPlotArea1.YAxes.Clear();
            xyPlotArea1.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis2 });
            xyPlotArea1.ZAxis = indexAxis1;
            this.fpChart1.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] { xyPlotArea1 });
            this.fpChart1.Name = "fpChart1";
            this.fpChart1.Size = new System.Drawing.Size(422, 399);
            this.fpChart1.TabIndex = 121;
            this.fpChart1.Text = "fpChart_feed_cdf";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(6, 434);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(397, 17);
            this.label3.TabIndex = 136;
            this.label3.Text = "In order to update the feed you must use the button on the ribbon";
            // 
            // gbox_Material
            // 
            this.gbox_Material.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_Material.Controls.Add(this.label8);
            this.gbox_Material.Controls.Add(this.label6);
            this.gbox_Material.Controls.Add(this.textBox_bond_rod_wi);
            this.gbox_Material.Controls.Add(this.textBox_bond_ball_wi);
            this.gbox_Material.Controls.Add(this.cmbBox_material_shape);
            this.gbox_Material.Controls.Add(this.label1);
            this.gbox_Material.Controls.Add(this.numUpDown_feed_clay);
            this.gbox_Material.Controls.Add(this.numUpDown_feed_moisture);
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
            this.gbox_Material.Controls.Add(this.label13);
            this.gbox_Material.Controls.Add(this.label16);
            this.gbox_Material.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbox_Material.Location = new System.Drawing.Point(9, 107);
            this.gbox_Material.Name = "gbox_Material";
            this.gbox_Material.Size = new System.Drawing.Size(286, 324);
            this.gbox_Material.TabIndex = 2;
            this.gbox_Material.TabStop = false;
            this.gbox_Material.Text = "Material Properties";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(17, 299);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(161, 13);
            this.label8.TabIndex = 142;
            this.label8.Text = "Bond Rod Work Index, kWh/t ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 272);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(158, 13);
            this.label6.TabIndex = 141;
            this.label6.Text = "Bond Ball Work Index, kWh/t ";
            // 
            // textBox_bond_rod_wi
            // 
            this.textBox_bond_rod_wi.Location = new System.Drawing.Point(190, 296);
            this.textBox_bond_rod_wi.Name = "textBox_bond_rod_wi";
            this.textBox_bond_rod_wi.Size = new System.Drawing.Size(90, 22);
            this.textBox_bond_rod_wi.TabIndex = 140;
            this.textBox_bond_rod_wi.Text = "15.0";
            this.textBox_bond_rod_wi.Leave += new System.EventHandler(this.txtbox_bond_rod_TextChanged);
            // 
            // textBox_bond_ball_wi
            // 
            this.textBox_bond_ball_wi.Location = new System.Drawing.Point(190, 269);
            this.textBox_bond_ball_wi.Name = "textBox_bond_ball_wi";
            this.textBox_bond_ball_wi.Size = new System.Drawing.Size(90, 22);
            this.textBox_bond_ball_wi.TabIndex = 139;
            this.textBox_bond_ball_wi.Text = "15.0";
            this.textBox_bond_ball_wi.Leave += new System.EventHandler(this.txtbox_bond_ball_TextChanged);
            // 
            // cmbBox_material_shape
            // 
            this.cmbBox_material_shape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBox_material_shape.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_material_shape.FormattingEnabled = true;
            this.cmbBox_material_shape.Items.AddRange(new object[] {
            "CUBICAL",
            "SLABBY"});
            this.cmbBox_material_shape.Location = new System.Drawing.Point(190, 52);
            this.cmbBox_material_shape.MaxDropDownItems = 20;
            this.cmbBox_material_shape.Name = "cmbBox_material_shape";
            this.cmbBox_material_shape.Size = new System.Drawing.Size(90, 21);
            this.cmbBox_material_shape.TabIndex = 1;
            this.cmbBox_material_shape.SelectedIndexChanged += new System.EventHandler(this.cmbBox_material_shape_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 138;
            this.label1.Text = "Material Shape";
            // 
            // numUpDown_feed_clay
            // 
            this.numUpDown_feed_clay.DecimalPlaces = 2;
            this.numUpDown_feed_clay.Location = new System.Drawing.Point(190, 106);
            this.numUpDown_feed_clay.Name = "numUpDown_feed_clay";
            this.numUpDown_feed_clay.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_feed_clay.TabIndex = 5;
            this.numUpDown_feed_clay.ThousandsSeparator = true;
            this.numUpDown_feed_clay.ValueChanged += new System.EventHandler(this.numUpDown_feed_clay_ValueChanged);
            // 
            // numUpDown_feed_moisture
            // 
            this.numUpDown_feed_moisture.DecimalPlaces = 2;
            this.numUpDown_feed_moisture.Location = new System.Drawing.Point(190, 79);
            this.numUpDown_feed_moisture.Name = "numUpDown_feed_moisture";
            this.numUpDown_feed_moisture.Size = new System.Drawing.Size(90, 22);
            this.numUpDown_feed_moisture.TabIndex = 4;
            this.numUpDown_feed_moisture.ThousandsSeparator = true;
            this.numUpDown_feed_moisture.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numUpDown_feed_moisture.ValueChanged += new System.EventHandler(this.numUpDown_feed_moisture_ValueChanged);
            // 
            // cmbBox_material_type
            // 
            this.cmbBox_material_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBox_material_type.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_material_type.FormattingEnabled = true;
            this.cmbBox_material_type.Items.AddRange(new object[] {
            "ANDESITE",
            "BASALT",
            "BAUXITE",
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
            this.cmbBox_material_type.Location = new System.Drawing.Point(190, 26);
            this.cmbBox_material_type.MaxDropDownItems = 20;
            this.cmbBox_material_type.Name = "cmbBox_material_type";
            this.cmbBox_material_type.Size = new System.Drawing.Size(90, 21);
            this.cmbBox_material_type.TabIndex = 0;
            this.cmbBox_material_type.SelectedIndexChanged += new System.EventHandler(this.cmbBox_material_type_SelectedIndexChanged);
            // 
            // txtbox_design_ucs
            // 
            this.txtbox_design_ucs.Location = new System.Drawing.Point(190, 241);
            this.txtbox_design_ucs.Name = "txtbox_design_ucs";
            this.txtbox_design_ucs.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_ucs.TabIndex = 10;
            this.txtbox_design_ucs.Text = "0.0";
            this.txtbox_design_ucs.Leave += new System.EventHandler(this.txtbox_design_ucs_TextChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(17, 247);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(56, 13);
            this.label22.TabIndex = 127;
            this.label22.Text = "UCS, MPa";
            // 
            // txtbox_design_abrasion
            // 
            this.txtbox_design_abrasion.Location = new System.Drawing.Point(190, 214);
            this.txtbox_design_abrasion.Name = "txtbox_design_abrasion";
            this.txtbox_design_abrasion.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_abrasion.TabIndex = 9;
            this.txtbox_design_abrasion.Text = "0.15";
            this.txtbox_design_abrasion.Leave += new System.EventHandler(this.txtbox_design_abrasion_TextChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(17, 220);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(151, 13);
            this.label21.TabIndex = 125;
            this.label21.Text = "Bond Abrasion Index, grams";
            // 
            // txtbox_design_crusher_bond
            // 
            this.txtbox_design_crusher_bond.Location = new System.Drawing.Point(190, 187);
            this.txtbox_design_crusher_bond.Name = "txtbox_design_crusher_bond";
            this.txtbox_design_crusher_bond.Size = new System.Drawing.Size(90, 22);
            this.txtbox_design_crusher_bond.TabIndex = 8;
            this.txtbox_design_crusher_bond.Text = "10.0";
            this.txtbox_design_crusher_bond.Leave += new System.EventHandler(this.txtbox_design_crusher_bond_TextChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(17, 193);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(150, 13);
            this.label20.TabIndex = 123;
            this.label20.Text = "Crusher Work Index, kWh/t ";
            // 
            // txtbox_bulk_density
            // 
            this.txtbox_bulk_density.Location = new System.Drawing.Point(190, 160);
            this.txtbox_bulk_density.Name = "txtbox_bulk_density";
            this.txtbox_bulk_density.Size = new System.Drawing.Size(90, 22);
            this.txtbox_bulk_density.TabIndex = 7;
            this.txtbox_bulk_density.Text = "1.95";
            this.txtbox_bulk_density.Leave += new System.EventHandler(this.txtbox_bulk_density_TextChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(17, 166);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(99, 13);
            this.label19.TabIndex = 121;
            this.label19.Text = "Bulk Density, t/m3";
            // 
            // txtbox_specific_gravity
            // 
            this.txtbox_specific_gravity.Location = new System.Drawing.Point(190, 133);
            this.txtbox_specific_gravity.Name = "txtbox_specific_gravity";
            this.txtbox_specific_gravity.Size = new System.Drawing.Size(90, 22);
            this.txtbox_specific_gravity.TabIndex = 6;
            this.txtbox_specific_gravity.Text = "2.70";
            this.txtbox_specific_gravity.Leave += new System.EventHandler(this.txtbox_specific_gravity_TextChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(17, 139);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(94, 13);
            this.label18.TabIndex = 119;
            this.label18.Text = "Specific Gravity, -";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(17, 30);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(75, 13);
            this.label17.TabIndex = 117;
            this.label17.Text = "Material Type";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(17, 112);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 13);
            this.label13.TabIndex = 115;
            this.label13.Text = "Clay, wt%";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(17, 85);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(81, 13);
            this.label16.TabIndex = 111;
            this.label16.Text = "Moisture, wt%";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBoxPSDDataBase);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.gbox_Equation_parameters);
            this.tabPage2.Controls.Add(this.labelEquation);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(777, 457);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Size Distribution";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.radioButtonMillingSizes);
            this.groupBox5.Controls.Add(this.radioButtonCrusherSizes);
            this.groupBox5.Location = new System.Drawing.Point(448, 389);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(239, 56);
            this.groupBox5.TabIndex = 125;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Size Classes";
            this.groupBox5.Visible = false;
            // 
            // radioButtonMillingSizes
            // 
            this.radioButtonMillingSizes.AutoSize = true;
            this.radioButtonMillingSizes.Checked = true;
            this.radioButtonMillingSizes.Location = new System.Drawing.Point(137, 21);
            this.radioButtonMillingSizes.Name = "radioButtonMillingSizes";
            this.radioButtonMillingSizes.Size = new System.Drawing.Size(88, 17);
            this.radioButtonMillingSizes.TabIndex = 1;
            this.radioButtonMillingSizes.TabStop = true;
            this.radioButtonMillingSizes.Text = "Milling sizes";
            this.radioButtonMillingSizes.UseVisualStyleBackColor = true;
            this.radioButtonMillingSizes.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButtonCrusherSizes
            // 
            this.radioButtonCrusherSizes.AutoSize = true;
            this.radioButtonCrusherSizes.Location = new System.Drawing.Point(9, 21);
            this.radioButtonCrusherSizes.Name = "radioButtonCrusherSizes";
            this.radioButtonCrusherSizes.Size = new System.Drawing.Size(92, 17);
            this.radioButtonCrusherSizes.TabIndex = 0;
            this.radioButtonCrusherSizes.Text = "Crusher sizes";
            this.radioButtonCrusherSizes.UseVisualStyleBackColor = true;
            this.radioButtonCrusherSizes.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButtonDataBase);
            this.groupBox3.Controls.Add(this.radioPSDUserInput);
            this.groupBox3.Controls.Add(this.radioPSDEquation);
            this.groupBox3.Location = new System.Drawing.Point(13, 17);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(264, 101);
            this.groupBox3.TabIndex = 140;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Calculation Method";
            // 
            // radioButtonDataBase
            // 
            this.radioButtonDataBase.AutoSize = true;
            this.radioButtonDataBase.Location = new System.Drawing.Point(9, 68);
            this.radioButtonDataBase.Name = "radioButtonDataBase";
            this.radioButtonDataBase.Size = new System.Drawing.Size(75, 17);
            this.radioButtonDataBase.TabIndex = 133;
            this.radioButtonDataBase.TabStop = true;
            this.radioButtonDataBase.Text = "Data Base";
            this.radioButtonDataBase.UseVisualStyleBackColor = true;
            this.radioButtonDataBase.CheckedChanged += new System.EventHandler(this.radioButtonDataBase_CheckedChanged);
            // 
            // radioPSDUserInput
            // 
            this.radioPSDUserInput.AutoSize = true;
            this.radioPSDUserInput.Location = new System.Drawing.Point(9, 45);
            this.radioPSDUserInput.Name = "radioPSDUserInput";
            this.radioPSDUserInput.Size = new System.Drawing.Size(106, 17);
            this.radioPSDUserInput.TabIndex = 132;
            this.radioPSDUserInput.TabStop = true;
            this.radioPSDUserInput.Text = "User Data Input";
            this.radioPSDUserInput.UseVisualStyleBackColor = true;
            this.radioPSDUserInput.CheckedChanged += new System.EventHandler(this.radioPSDUserInput_CheckedChanged);
            // 
            // radioPSDEquation
            // 
            this.radioPSDEquation.AutoSize = true;
            this.radioPSDEquation.Checked = true;
            this.radioPSDEquation.Location = new System.Drawing.Point(9, 22);
            this.radioPSDEquation.Name = "radioPSDEquation";
            this.radioPSDEquation.Size = new System.Drawing.Size(95, 17);
            this.radioPSDEquation.TabIndex = 131;
            this.radioPSDEquation.TabStop = true;
            this.radioPSDEquation.Text = "PSD Equation";
            this.radioPSDEquation.UseVisualStyleBackColor = true;
            this.radioPSDEquation.CheckedChanged += new System.EventHandler(this.radioPSDEquation_CheckedChanged);
            // 
            // groupBoxPSDDataBase
            // 
            this.groupBoxPSDDataBase.Controls.Add(this.numUpDown_feed_f80_mm);
            this.groupBoxPSDDataBase.Controls.Add(this.label7);
            this.groupBoxPSDDataBase.Location = new System.Drawing.Point(13, 124);
            this.groupBoxPSDDataBase.Name = "groupBoxPSDDataBase";
            this.groupBoxPSDDataBase.Size = new System.Drawing.Size(264, 60);
            this.groupBoxPSDDataBase.TabIndex = 130;
            this.groupBoxPSDDataBase.TabStop = false;
            this.groupBoxPSDDataBase.Text = "Crusher PSD Data Base";
            // 
            // numUpDown_feed_f80_mm
            // 
            this.numUpDown_feed_f80_mm.DecimalPlaces = 2;
            this.numUpDown_feed_f80_mm.Location = new System.Drawing.Point(143, 21);
            this.numUpDown_feed_f80_mm.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            this.numUpDown_feed_f80_mm.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numUpDown_feed_f80_mm.Name = "numUpDown_feed_f80_mm";
            this.numUpDown_feed_f80_mm.Size = new System.Drawing.Size(115, 22);
            this.numUpDown_feed_f80_mm.TabIndex = 127;
            this.numUpDown_feed_f80_mm.ThousandsSeparator = true;
            this.numUpDown_feed_f80_mm.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(37, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(106, 13);
            this.label7.TabIndex = 128;
            this.label7.Text = "Feed Size (F80), mm";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.fpChart2);
            this.groupBox4.Location = new System.Drawing.Point(302, 17);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(468, 366);
            this.groupBox4.TabIndex = 124;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Feed Size Distribution";
            // 
            // fpChart2
            // 
            this.fpChart2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart2.Location = new System.Drawing.Point(6, 21);
            legendArea2.AlignmentX = 0.95F;
            legendArea2.AlignmentY = 1F;
            legendArea2.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
            legendArea2.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F);
            this.fpChart2.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] { legendArea2 });
            wall4.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            wall4.Visible = true;
            xyPlotArea2.BackWall = wall4;
            wall5.Visible = true;
            xyPlotArea2.BottomWall = wall5;
            xyPlotArea2.Elevation = 15F;
            xyPlotArea2.GlobalAmbientLight = System.Drawing.Color.FromArgb(50, 50, 50);
            directionalLight2.AmbientColor = System.Drawing.Color.FromArgb(128, 128, 128);
            directionalLight2.DiffuseColor = System.Drawing.Color.FromArgb(128, 128, 128);
            directionalLight2.DirectionX = 10F;
            directionalLight2.DirectionY = 20F;
            directionalLight2.DirectionZ = 30F;
            directionalLight2.SpecularColor = System.Drawing.Color.FromArgb(0, 0, 0);
            xyPlotArea2.Lights.Clear();
            xyPlotArea2.Lights.AddRange(new FarPoint.Win.Chart.Light[] { directionalLight2 });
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
            valueAxis3.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis3.Title = "Size, mm";
            xyPlotArea2.XAxes.Clear();
            xyPlotArea2.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis3 });
            valueAxis4.AutoMaximum = false;
            valueAxis4.AutoMinimum = false;
            valueAxis4.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis4.Maximum = 100D;
            valueAxis4.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis4.Title = "Cumulative Percent Passing, %";
            valueAxis4.TitleTextDirection = FarPoint.Win.Chart.TextDirection.Rotate270Degree;
            xyPlotArea2.YAxes.Clear();
            xyPlotArea2.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis4 });
            xyPlotArea2.ZAxis = indexAxis2;
            this.fpChart2.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] { xyPlotArea2 });
            this.fpChart2.Name = "fpChart2";
            this.fpChart2.Size = new System.Drawing.Size(438, 331);
            this.fpChart2.TabIndex = 122;
            this.fpChart2.Text = "fpChart_feed_cdf";
            // 
            // gbox_Equation_parameters
            // 
            this.gbox_Equation_parameters.Controls.Add(this.labelParameter3);
            this.gbox_Equation_parameters.Controls.Add(this.numUpDown_rr_b);
            this.gbox_Equation_parameters.Controls.Add(this.cmbBox_feed_psd_def);
            this.gbox_Equation_parameters.Controls.Add(this.label2);
            this.gbox_Equation_parameters.Controls.Add(this.numUpDown_rr_alpha);
            this.gbox_Equation_parameters.Controls.Add(this.numUpDown_rr_d80);
            this.gbox_Equation_parameters.Controls.Add(this.labelParameter1);
            this.gbox_Equation_parameters.Controls.Add(this.labelParameter2);
            this.gbox_Equation_parameters.Location = new System.Drawing.Point(13, 190);
            this.gbox_Equation_parameters.Name = "gbox_Equation_parameters";
            this.gbox_Equation_parameters.Size = new System.Drawing.Size(264, 193);
            this.gbox_Equation_parameters.TabIndex = 123;
            this.gbox_Equation_parameters.TabStop = false;
            this.gbox_Equation_parameters.Text = "PSD Equation";
            // 
            // labelParameter3
            // 
            this.labelParameter3.AutoSize = true;
            this.labelParameter3.Location = new System.Drawing.Point(12, 110);
            this.labelParameter3.Name = "labelParameter3";
            this.labelParameter3.Size = new System.Drawing.Size(37, 13);
            this.labelParameter3.TabIndex = 137;
            this.labelParameter3.Text = "Alpha";
            // 
            // numUpDown_rr_b
            // 
            this.numUpDown_rr_b.DecimalPlaces = 2;
            this.numUpDown_rr_b.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_rr_b.Location = new System.Drawing.Point(135, 108);
            this.numUpDown_rr_b.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numUpDown_rr_b.Name = "numUpDown_rr_b";
            this.numUpDown_rr_b.Size = new System.Drawing.Size(123, 22);
            this.numUpDown_rr_b.TabIndex = 136;
            this.numUpDown_rr_b.ThousandsSeparator = true;
            this.numUpDown_rr_b.Value = new decimal(new int[] { 25, 0, 0, 65536 });
            this.numUpDown_rr_b.ValueChanged += new System.EventHandler(this.numUpDown_rr_b_ValueChanged);
            // 
            // cmbBox_feed_psd_def
            // 
            this.cmbBox_feed_psd_def.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_feed_psd_def.FormattingEnabled = true;
            this.cmbBox_feed_psd_def.Items.AddRange(new object[] {
            "Rosin Rammler D80",
            "Gaudin-Meloy",
            "Swebrec"});
            this.cmbBox_feed_psd_def.Location = new System.Drawing.Point(135, 25);
            this.cmbBox_feed_psd_def.MaxDropDownItems = 20;
            this.cmbBox_feed_psd_def.Name = "cmbBox_feed_psd_def";
            this.cmbBox_feed_psd_def.Size = new System.Drawing.Size(123, 21);
            this.cmbBox_feed_psd_def.TabIndex = 1;
            this.cmbBox_feed_psd_def.Text = "Rosin Rammler D80";
            this.cmbBox_feed_psd_def.SelectedIndexChanged += new System.EventHandler(this.cmbBox_feed_psd_def_SelectedIndexChanged_1);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 13);
            this.label2.TabIndex = 130;
            this.label2.Text = "Feed PSD Equation";
            // 
            // numUpDown_rr_alpha
            // 
            this.numUpDown_rr_alpha.DecimalPlaces = 2;
            this.numUpDown_rr_alpha.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_rr_alpha.Location = new System.Drawing.Point(135, 80);
            this.numUpDown_rr_alpha.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numUpDown_rr_alpha.Name = "numUpDown_rr_alpha";
            this.numUpDown_rr_alpha.Size = new System.Drawing.Size(123, 22);
            this.numUpDown_rr_alpha.TabIndex = 135;
            this.numUpDown_rr_alpha.ThousandsSeparator = true;
            this.numUpDown_rr_alpha.Value = new decimal(new int[] { 25, 0, 0, 65536 });
            this.numUpDown_rr_alpha.ValueChanged += new System.EventHandler(this.numUpDown_rr_alpha_ValueChanged);
            // 
            // numUpDown_rr_d80
            // 
            this.numUpDown_rr_d80.DecimalPlaces = 2;
            this.numUpDown_rr_d80.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numUpDown_rr_d80.Location = new System.Drawing.Point(135, 52);
            this.numUpDown_rr_d80.Maximum = new decimal(new int[] { 2048000, 0, 0, 0 });
            this.numUpDown_rr_d80.Name = "numUpDown_rr_d80";
            this.numUpDown_rr_d80.Size = new System.Drawing.Size(123, 22);
            this.numUpDown_rr_d80.TabIndex = 134;
            this.numUpDown_rr_d80.ThousandsSeparator = true;
            this.numUpDown_rr_d80.Value = new decimal(new int[] { 200, 0, 0, 0 });
            this.numUpDown_rr_d80.ValueChanged += new System.EventHandler(this.numUpDown_rr_d80_ValueChanged);
            // 
            // labelParameter1
            // 
            this.labelParameter1.AutoSize = true;
            this.labelParameter1.Location = new System.Drawing.Point(12, 54);
            this.labelParameter1.Name = "labelParameter1";
            this.labelParameter1.Size = new System.Drawing.Size(51, 13);
            this.labelParameter1.TabIndex = 45;
            this.labelParameter1.Text = "D80, mm";
            // 
            // labelParameter2
            // 
            this.labelParameter2.AutoSize = true;
            this.labelParameter2.Location = new System.Drawing.Point(12, 82);
            this.labelParameter2.Name = "labelParameter2";
            this.labelParameter2.Size = new System.Drawing.Size(37, 13);
            this.labelParameter2.TabIndex = 46;
            this.labelParameter2.Text = "Alpha";
            // 
            // labelEquation
            // 
            this.labelEquation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelEquation.AutoSize = true;
            this.labelEquation.Location = new System.Drawing.Point(10, 372);
            this.labelEquation.Name = "labelEquation";
            this.labelEquation.Size = new System.Drawing.Size(219, 39);
            this.labelEquation.TabIndex = 49;
            this.labelEquation.Text = "Key formula:\r\n\r\nCDF(dp) = 1 - EXP[-1.609*(dp/D80)^alpha]";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.comboBox1);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.fpChart3);
            this.tabPage3.Controls.Add(this.fpSpread1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(777, 457);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "User Input PSD";
            // 
            // comboBox1
            // 
            this.comboBox1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Rosin Rammler D80",
            "Gaudin-Meloy"});
            this.comboBox1.Location = new System.Drawing.Point(392, 20);
            this.comboBox1.MaxDropDownItems = 20;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(90, 21);
            this.comboBox1.TabIndex = 141;
            this.comboBox1.Text = "Rosin Rammler";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(261, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 13);
            this.label5.TabIndex = 142;
            this.label5.Text = "PSD method for fitting";
            // 
            // fpChart3
            // 
            this.fpChart3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpChart3.Location = new System.Drawing.Point(264, 54);
            legendArea3.AlignmentX = 0.95F;
            legendArea3.AlignmentY = 1F;
            legendArea3.LegendPos = FarPoint.Win.Chart.LegendPos.Bottom;
            legendArea3.Padding = new FarPoint.Win.Chart.PaddingF(3F, 3F, 3F, 3F);
            this.fpChart3.Model.LegendAreas.AddRange(new FarPoint.Win.Chart.LegendArea[] { legendArea3 });
            wall7.Border = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            wall7.Visible = true;
            xyPlotArea3.BackWall = wall7;
            wall8.Visible = true;
            xyPlotArea3.BottomWall = wall8;
            xyPlotArea3.Elevation = 15F;
            xyPlotArea3.GlobalAmbientLight = System.Drawing.Color.FromArgb(50, 50, 50);
            directionalLight3.AmbientColor = System.Drawing.Color.FromArgb(128, 128, 128);
            directionalLight3.DiffuseColor = System.Drawing.Color.FromArgb(128, 128, 128);
            directionalLight3.DirectionX = 10F;
            directionalLight3.DirectionY = 20F;
            directionalLight3.DirectionZ = 30F;
            directionalLight3.SpecularColor = System.Drawing.Color.FromArgb(0, 0, 0);
            xyPlotArea3.Lights.Clear();
            xyPlotArea3.Lights.AddRange(new FarPoint.Win.Chart.Light[] { directionalLight3 });
            xyPlotArea3.Projection = new FarPoint.Win.Chart.OrthogonalProjection();
            xyPlotArea3.Rotation = -21F;
            wall9.Visible = true;
            xyPlotArea3.SideWall = wall9;
            valueAxis5.AutoMaximum = false;
            valueAxis5.AutoMinimum = false;
            valueAxis5.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis5.Logarithmic = true;
            valueAxis5.MajorUnit = 10D;
            valueAxis5.Maximum = 600D;
            valueAxis5.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis5.Title = "Size, mm";
            xyPlotArea3.XAxes.Clear();
            xyPlotArea3.XAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis5 });
            valueAxis6.AutoMaximum = false;
            valueAxis6.AutoMinimum = false;
            valueAxis6.LabelTextFont = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueAxis6.Maximum = 100D;
            valueAxis6.RulerLine = new FarPoint.Win.Chart.SolidLine(System.Drawing.Color.FromArgb(0, 0, 0), 0.75F);
            valueAxis6.Title = "Cumulative Percent Passing, %";
            valueAxis6.TitleTextDirection = FarPoint.Win.Chart.TextDirection.Rotate270Degree;
            xyPlotArea3.YAxes.Clear();
            xyPlotArea3.YAxes.AddRange(new FarPoint.Win.Chart.ValueAxis[] { valueAxis6 });
            xyPlotArea3.ZAxis = indexAxis3;
            this.fpChart3.Model.PlotAreas.AddRange(new FarPoint.Win.Chart.PlotArea[] { xyPlotArea3 });
            this.fpChart3.Name = "fpChart3";
            this.fpChart3.Size = new System.Drawing.Size(482, 331);
            this.fpChart3.TabIndex = 140;
            this.fpChart3.Text = "fpChart_feed_cdf";
            // 
            // fpSpread1
            // 
            this.fpSpread1.AccessibleDescription = "fpSpread1, Sheet1, Row 0, Column 0";
            this.fpSpread1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread1.Location = new System.Drawing.Point(9, 9);
            this.fpSpread1.Name = "fpSpread1";
            this.fpSpread1.Size = new System.Drawing.Size(192, 492);
            this.fpSpread1.TabIndex = 121;
            this.fpSpread1.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.fpSpread1_CellClick);
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.fpSpread2);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(777, 457);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "F80 Data";
            // 
            // fpSpread2
            // 
            this.fpSpread2.AccessibleDescription = "fpSpread2, Sheet1, Row 0, Column 0";
            this.fpSpread2.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.fpSpread2.Location = new System.Drawing.Point(10, 9);
            this.fpSpread2.Name = "fpSpread2";
            this.fpSpread2.Size = new System.Drawing.Size(760, 492);
            this.fpSpread2.TabIndex = 122;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(703, 504);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Apply";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.apply_button1_Click);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOK.Location = new System.Drawing.Point(539, 504);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 4;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // button3
            // 
            this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button3.Location = new System.Drawing.Point(620, 504);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 5;
            this.button3.Text = "Cancel";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // JALTELINFeedDefinitionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 539);
            this.Controls.Add(this.tabFeedDefinition);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "JALTELINFeedDefinitionForm";
            this.Text = "DalbeNix Feed Definition";
            this.Load += new System.EventHandler(this.JALTELINFeedDefinition_Load);
            this.tabFeedDefinition.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_rate_mtph)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.gbox_Material.ResumeLayout(false);
            this.gbox_Material.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_clay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_moisture)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBoxPSDDataBase.ResumeLayout(false);
            this.groupBoxPSDDataBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_feed_f80_mm)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.gbox_Equation_parameters.ResumeLayout(false);
            this.gbox_Equation_parameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_b)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_alpha)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_rr_d80)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).EndInit();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// tabPage3 and tabPage4 are added and removed at run time; tabPage1 and tabPage2 always
        /// stay.
        /// </summary>
        private System.Windows.Forms.TabControl tabFeedDefinition;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Apply button; its Click runs apply_button1_Click.
        /// </summary>
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// OK button; it closes the form with DialogResult.OK.
        /// </summary>
        private System.Windows.Forms.Button butOK;
        /// <summary>
        /// Cancel button; it closes the form with DialogResult.Cancel.
        /// </summary>
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TabPage tabPage3;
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
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label16;
        /// <summary>
        /// Feed curve on the Feed Specification tab, drawn by PlotCurves.
        /// </summary>
        private FarPoint.Win.Chart.FpChart fpChart1;
        /// <summary>
        /// User sheet: column 0 holds inches, column 1 mm, and column 2 the passing values.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpSpread1;
        private System.Windows.Forms.Label labelParameter2;
        private System.Windows.Forms.Label labelParameter1;
        private System.Windows.Forms.Label labelEquation;
        private System.Windows.Forms.TabPage tabPage4;
        /// <summary>
        /// F80 table read by GenerateF80FeedDistribution: column 1 holds sizes from coarse to fine,
        /// and columns from 2 on hold passing values.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpSpread2;
        private System.Windows.Forms.GroupBox gbox_Equation_parameters;
        /// <summary>
        /// Second copy of the feed curve, on the Size Distribution tab.
        /// </summary>
        private FarPoint.Win.Chart.FpChart fpChart2;
        /// <summary>
        /// Holds alpha, or b for Swebrec.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numUpDown_rr_alpha;
        /// <summary>
        /// Holds D80, D1 or d50, depending on the equation.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numUpDown_rr_d80;
        private System.Windows.Forms.NumericUpDown numUpDown_feed_rate_mtph;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.NumericUpDown numUpDown_feed_clay;
        private System.Windows.Forms.NumericUpDown numUpDown_feed_moisture;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.CheckBox chkbox_update_all_streams;
        public System.Windows.Forms.ComboBox cmbBox_material_shape;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Red note shown only in read-only mode.
        /// </summary>
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Sheet views used for all cell access.
        /// </summary>
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1;
        private FarPoint.Win.Spread.SheetView fpSpread2_Sheet1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        /// <summary>
        /// Both size-class radios sit in groupBox5, which the designer hides.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonMillingSizes;
        private System.Windows.Forms.RadioButton radioButtonCrusherSizes;
        private System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.ComboBox cmbBox_feed_psd_def;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBoxPSDDataBase;
        /// <summary>
        /// The designer range is 10 to 300; UpdateForm and the equation branches raise the maximum
        /// to 3000.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numUpDown_feed_f80_mm;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelParameter3;
        /// <summary>
        /// Third parameter box, shown only for Swebrec, where it holds F100.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numUpDown_rr_b;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox textBox_bond_rod_wi;
        public System.Windows.Forms.TextBox textBox_bond_ball_wi;
        private System.Windows.Forms.RadioButton radioPSDUserInput;
        /// <summary>
        /// Shows the user points and, when there are three or more, the fitted line.
        /// </summary>
        private FarPoint.Win.Chart.FpChart fpChart3;
        /// <summary>
        /// Fitting method for user data; its starting text is not one of its items.
        /// </summary>
        public System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Database mode, which takes the curve from the F80 table.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonDataBase;
        private System.Windows.Forms.RadioButton radioPSDEquation;
    }
}
