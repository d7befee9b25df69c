/*
 * Holds one screen panel's name, material, aperture, open area and slot ratio as a private value
 * type nested in the form.
 */
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread;
using IxdaLio.DrariRix;
using FarPoint.Win;

namespace ZenleTor
{
    public partial class JALTELINBananaScreenModelParameters : Form
    {

        /// <summary>
        /// As a struct, a ScreenPanel is copied on assignment, so editing a copy's fields leaves
        /// the original unchanged.
        /// </summary>
        private struct ScreenPanel
        {
            public string panel_name;
            public string panel_material;
            public double panel_aperture;
            public double panel_open_area;
            public double panel_slot_ratio;

            /// <summary>
            /// Sets all five fields from their matching parameters, so no field keeps its default
            /// value.
            /// </summary>
            public ScreenPanel(string name_, string material_,
                double aperture_, double open_area_, double slot_ratio_)
            {
                panel_name = name_;
                panel_material = material_;
                panel_aperture = aperture_;
                panel_open_area = open_area_;
                panel_slot_ratio = slot_ratio_;
            }
        }
    }
}
