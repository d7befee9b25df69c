/*
 * Customizes the Syncfusion Office 2010 color table by overriding selected color properties.
 * Hover, pressed, checked and drop-down states of toolstrip and menu buttons take a few green
 * tones held in private fields, while toolstrip, combo and ribbon panel backgrounds take fixed
 * light grays. Many overrides only return the base property, so they keep the inherited color, and
 * changing one means editing that getter. The fields are set when the object is created and never
 * reassigned, so every read of a property returns the same color.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Syncfusion.Windows.Forms.Tools;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
    public class Colortable2010 : Syncfusion.Windows.Forms.Tools.Office2010ColorTable
    {

        /// <summary>
        /// Main green. It is used for the selected-button highlight border, the selected gradient
        /// end, the toolstrip drop-down background and the selected toolstrip button border and
        /// surround colors.
        /// </summary>
        Color brinorioGreen = Color.FromArgb(188, 238, 88); 
        /// <summary>
        /// Second green. It is used for combo drop-down selection, the selected toolstrip button
        /// background and every menu button color override below.
        /// </summary>
        Color brinorioGreenChe = Color.FromArgb(190, 239, 103);
        Color brinorio = Color.AliceBlue;
        /// <summary>
        /// Green for the pressed toolstrip button border. Each of its RGB channels is lower than
        /// the matching channel of brinorioGreen (178 &lt; 188, 236 &lt; 238, 74 &lt; 88), so the
        /// pressed border is slightly darker than the selected border.
        /// </summary>
        Color brinorioGreenPrs = Color.FromArgb(178, 236, 74);
        /// <summary>
        /// Green shared by the pressed and checked toolstrip button backgrounds.
        /// </summary>
        Color brinorioChecked = Color.FromArgb(201, 242, 126);

        #region "Form Buttons"
           

        /// <summary>
        /// This getter and the other pass-through getters in this region return the inherited
        /// Office 2010 value unchanged.
        /// </summary>
        public override Color ButtonCheckedGradientBegin
        {
            get
            {
                return base.ButtonCheckedGradientBegin;
            }
        }

        public override Color ButtonCheckedGradientEnd
        {
            get
            {
                return base.ButtonCheckedGradientEnd;
            }
        }

        public override Color ButtonCheckedGradientMiddle
        {
            get
            {
                return base.ButtonCheckedGradientMiddle;
            }
        }

        public override Color ButtonCheckedHighlightBorder
        {
            get
            {
                return base.ButtonCheckedHighlightBorder;
            }
        }

        public override Color ButtonPressedBorder
        {
            get
            {
                return base.ButtonPressedBorder;
            }
        }

        public override Color ButtonPressedGradientEnd
        {
            get
            {
                return base.ButtonPressedGradientEnd;
            }
        }

        public override Color ButtonPressedGradientMiddle
        {
            get
            {
                return base.ButtonPressedGradientMiddle;
            }
        }

        public override Color ButtonSelectedGradientMiddle
        {
            get
            {
                return base.ButtonSelectedGradientMiddle;
            }
        }

        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                return base.ButtonSelectedGradientBegin;
            }
        }

        public override Color ButtonPressedGradientBegin
        {
            get
            {
                return base.ButtonPressedGradientBegin;
            }
        }

        public override Color CheckSelectedBackground
        {
            get
            {
                return base.CheckSelectedBackground;
            }
        }

        public override Color OverflowButtonGradientBegin
        {
            get
            {
                return base.OverflowButtonGradientBegin;
            }
        }

        /// <summary>
        /// Returns the same field as ButtonSelectedGradientEnd, so a selected button's highlight
        /// border and the end of its gradient are one color.
        /// </summary>
        public override Color ButtonSelectedHighlightBorder
        {
            get
            {
                return this.brinorioGreen;
            }
        }



        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                return this.brinorioGreen;
            }
        }

        public override Color ButtonCheckedHighlight
        {
            get
            {
                return base.ButtonCheckedHighlight;
            }
        }

        public override Color ButtonPressedHighlightBorder
        {
            get
            {
                return base.ButtonPressedHighlightBorder;
            }
        }

        public override Color CaptionText
        {
            get
            {
                // Fixed gray with all three channels at 130. It replaces the inherited caption
                // text color.
                return Color.FromArgb(130, 130, 130);
            }
        }

        public override Color RibbonHeaderBorder
        {
            get
            {
                return base.RibbonHeaderBorder;
            }
        }

        #endregion

        #region "Toolbar"

        public override Color ToolstripTabItemBackgournd
        {
            get
            {
                return base.ToolstripTabItemBackgournd;
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                // Drop-down menus of toolstrips get the main green as their background.
                return this.brinorioGreen;
            }
        }

        public override Color ToolStripBorder
        {
            get
            {
                return base.ToolStripBorder;
            }
        }

        #endregion

        #region "Combo"
        /// <summary>
        /// This will be the background color for the combo box. This color should be a light color. Default is #FDFDFD.
        /// </summary>
        public override Color ComboBoxBackgroundColor
        {
            get
            {
                return Color.FromArgb(253, 253, 253);
            }
        }

        public override Color ComboDropDownSelectedGradientBegin
        {
            get
            {
                // Begin and end of the combo drop-down selection gradient both return
                // brinorioGreenChe, so the gradient draws as one flat color.
                return this.brinorioGreenChe;
            }
        }

        public override Color ComboDropDownSelectedGradientEnd
        {
            get
            {
                return this.brinorioGreenChe; ;
            }
        }
        #endregion
        public override Color ButtonSelectedHighlight
        {
            get
            {
                // Near-white value with all channels at 253. It is the same value used for the
                // combo and toolstrip backgrounds, so a selected button's highlight blends into
                // them.
                return Color.FromArgb(253, 253, 253);
            }
        }

        public override Color ActiveHeaderBackground
        {
            get
            {
                return base.ActiveHeaderBackground;
            }
        }

        public override Color ToolStripContentPanelGradientBegin
        {
            get
            {
                // Content panel begin and end, and toolstrip begin, middle and end, all return RGB
                // 253, 253, 253. Each of these gradients therefore renders as one solid color.
                return Color.FromArgb(253, 253, 253);
            }
        }


        public override Color ToolStripGradientBegin
        {
            get
            {
                return Color.FromArgb(253, 253, 253);
            }
        }

        public override Color ToolStripGradientEnd
        {
            get
            {
                return Color.FromArgb(253, 253, 253);
            }
        }

        public override Color ToolStripGradientMiddle
        {
            get
            {
                return Color.FromArgb(253, 253, 253);
            }
        }

        public override Color ToolStripContentPanelGradientEnd
        {
            get
            {
                return Color.FromArgb(253, 253, 253);
            }
        }

        public override Color RibbonPanelBackgroundGradientBegin
        {
            get
            {
                // The ribbon panel background runs from 253 at the beginning down to 236 at the
                // end on every channel. It is the only gradient in this class whose ends differ.
                return Color.FromArgb(253, 253, 253);
            }
        }

        public override Color RibbonPanelBackgroundGradientEnd
        {
            get
            {
                return Color.FromArgb(236, 236, 236);
            }
        }

        public override Color HeaderAeroBackground
        {
            get
            {
                // FromArgb with three arguments sets alpha to 255, so this is fully opaque black.
                return Color.FromArgb(0, 0, 0);
            }
        }

        public override Color ButtonSelectedBorder
        {
            get
            {
                return base.ButtonSelectedBorder;
            }
        }

        public override Color ButtonPressedHighlight
        {
            get
            {
                return base.ButtonPressedHighlight;
            }
        }

        public override Color ComboBoxBorderColor
        {
            get
            {
                // Combo border is a mid gray (200 on each channel), darker than the 253 combo
                // background so the edge stays visible.
                return Color.FromArgb(200, 200, 200);
            }
        }

        public override Color ToolstripButtonSelectedBottomSurroundColors
        {
            get
            {
                // Selected toolstrip button surround, bottom center and border all return
                // brinorioGreen. The selected state therefore has one edge color, while its
                // background at ToolstripButtonSelectedBackground uses the second green.
                return brinorioGreen;
            }
        }



        public override Color ToolstripButtonSelectedBottomCenterColor
        {
            get
            {
                return brinorioGreen;
            }
        }

        public override Color ToolstripButtonSelectedBorder
        {
            get
            {
                return brinorioGreen;
            }

        }

        public override Color ToolstripButtonSelectedBackground
        {
            get
            {
                // Background of a selected toolstrip button. It uses brinorioGreenChe, whereas
                // that button's border uses brinorioGreen.
                return this.brinorioGreenChe;
            }

        }

        public override Color ToolstripButtonPressedBorder
        {
            get
            {
                return brinorioGreenPrs;
            }

        }

        public override Color ToolstripButtonPressedBackground
        {
            get
            {
                // Pressed and checked toolstrip buttons both read brinorioChecked. Their
                // backgrounds look alike, and only the pressed border (brinorioGreenPrs) tells the
                // two states apart.
                return this.brinorioChecked;
            }

        }


        public override Color ToolstripButtonCheckedBackground
        {
            get
            {
                return brinorioChecked;
            }

        }



        public override Color MenuButtonAntializing
        {
            get
            {
                // This getter and every menu button override that follows (border, glow center and
                // surround, lower background, selected border, upper gradient) return
                // brinorioGreenChe. Menu button glow and gradients thus show no variation in tone,
                // and changing that field recolors the whole menu button at once.
                return this.brinorioGreenChe;
            }

        }


        public override Color MenuButtonBorder
        {
            get
            {
                return this.brinorioGreenChe;
            }

        }



        public override Color MenuButtonGlowCenterColor
        {
            get
            {
                return this.brinorioGreenChe;
            }

        }

        public override Color MenuButtonGlowSurroundColor
        {
            get
            {
                return this.brinorioGreenChe;
            }

        }

        public override Color MenuButtonLowerBackground
        {
            get
            {
                return this.brinorioGreenChe;
            }

        }


        public override Color MenuButtonSelectedBorder
        {
            get
            {
                return this.brinorioGreenChe;
            }

        }


        public override Color MenuButtonUpperGradientBegin
        {
            get
            {
                return this.brinorioGreenChe;
            }

        }


        /// <summary>
        /// Upper gradient end matches its begin, so the upper half of the menu button is also flat.
        /// </summary>
        public override Color MenuButtonUpperGradientEnd
        {
            get
            {
                return this.brinorioGreenChe;
            }

        }



    }
}
