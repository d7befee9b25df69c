/*
 * Defines three data classes for a screen deck: computed capacity figures, the deck's input
 * parameters, and references to the WinForms controls that show them. None of them has methods or
 * constructors. Callers read and write the public fields directly, so a new instance holds only
 * the initial values given here.
 */
using System.Windows.Forms;
using IxdaLio.DrariRix;
using DorvoTec;

namespace ZenleTor
{
    /// <summary>
    /// A new instance has every field at 0 except the q factors, m_factor and k_factor, which start
    /// at 1.0.
    /// </summary>
    public class JALTELINScreenDeckCalcs
    {
        public double bed_depth_mm;
        public double feedside_bed_depth_mm;
        public double basic_capacity;
        public double q_bulk_density = 1.0;
        public double q_slot = 1.0;
        public double q_shape = 1.0;
        public double q_open_area = 1.0;
        public double q_wet = 1.0;
        public double q_moist = 1.0;
        public double q_combined = 1.0;
        public double m_factor = 1.0;
        public double k_factor = 1.0;
        public double adjusted_capacity;
        public double area_m2;
        public double length_ft;
        public double percent_oversize;
        public double frac_oversize;
        public double deck_oversize_flowrate_mtph;
    }

    /// <summary>
    /// The string fields start as empty strings rather than null, so they can be read before
    /// anything assigns them.
    /// </summary>
    public class JALTELINScreenDeckParameters
    {
        public double oversize;
        public double overflow_moisture;
        public double wash_water_ratio;
        public string deck_panel = "";
        public string deck_material = "";
        public double deck_aperture_mm;
        public double percent_passing_aperture;
        public double percent_passing_half_aperture;
        public double percent_open_area;
        public double slot_ratio;
        /// <summary>
        /// Starts at 1.0, like the factors in JALTELINScreenDeckCalcs. The other numeric fields
        /// start at 0 and efficiency95 starts at false.
        /// </summary>
        public double q_banana = 1.0;
        public bool efficiency95;
        /// <summary>
        /// Each parameters object creates its own PartitionCurve, so two decks share one curve only
        /// if a caller assigns the same instance to both.
        /// </summary>
        public PartitionCurve partition_curve = new PartitionCurve();
        public double deck_efficiency;
    }

    /// <summary>
    /// Holds references to existing controls and creates none. Every field stays null until a
    /// caller assigns it, and any member access on an unassigned field throws.
    /// </summary>
    public class JALTELINDeckControls
    {
        public TextBox txtbox_aperture;
        public TextBox txtbox_open_area;
        public TextBox txtbox_slot_ratio;
        public ComboBox cmb_panel;
        public ComboBox cmb_material;
        public CheckBox chkbox_eff95;
        public ComboBox cmb_partition_curve_dist;
        public TextBox txtbox_D50_deck;
        public TextBox txtbox_alpha_deck;
        public TextBox txtbox_efficiency_deck;
        public TextBox txtbox_short_circuit_deck;
        public TextBox txtbox_Dvalue_deck;
        public TextBox textbox_design_capacity;
        public TextBox txtbox_overflow_moisture_deck;
        public TextBox txtbox_sim_passing_deck;
        public TextBox txtbox_wash_water_ratio_deck;
        public TextBox textbox_screen_efficiency;
        public TextBox txtbox_passing;
        public TextBox txtbox_half_passing;
        public TextBox txtbox_bed_depth;
        public TextBox txtbox_feedside_bed_depth;
        public TextBox txtbox_basic_capacity;
        public TextBox txtbox_q_bulk_density;
        public TextBox txtbox_q_slot;
        public TextBox txtbox_q_shape;
        public TextBox txtbox_q_open_area;
        public TextBox txtbox_q_wet_screening;
        public TextBox txtbox_q_moisture;
        public TextBox txtbox_q_banana;
        public TextBox txtbox_q_combined;
        public TextBox txtbox_m_factor;
        public TextBox txtbox_k_factor;
        public TextBox txtbox_adjusted_capacity;
        public TextBox txtbox_area;
        public TextBox txtbox_length;
    }
}
