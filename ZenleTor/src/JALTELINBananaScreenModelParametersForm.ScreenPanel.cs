/*
 * Defines a private value type, nested in the form, that holds one screen panel's name, material,
 * aperture, open area and slot ratio.
 */
using IxdaLio.DrariRix;
using DorvoTec;
using System.Windows.Forms;

namespace ZenleTor
{
    public partial class JALTELINBananaScreenModelParametersForm : Form
    {
        private struct ScreenPanel
        {
            public string panel_name;
            public string panel_material;
            public double panel_aperture;
            public double panel_open_area;
            public double panel_slot_ratio;

            /// <summary>
            /// The constructor sets all five fields in one call; because this is a struct, each
            /// assignment or argument pass copies these values rather than sharing them.
            /// </summary>
            public ScreenPanel(string name_, string material_, double aperture_, double open_area_, double slot_ratio_)
            {
                panel_name = name_;
                panel_material = material_;
                panel_aperture = aperture_;
                panel_open_area = open_area_;
                panel_slot_ratio = slot_ratio_;
            }
        };
    }
}
