/*
 * Supplies a ProfessionalColorTable whose tool strip, menu and status strip colors come from a
 * fixed table when the user has visual styles turned on, and from the base class otherwise. Every
 * overridden color property first reads UseBaseColorTable, which asks the nested
 * DisplayInformation class for a process-wide flag. If the flag says themed, the property looks up
 * its color through FromKnownColor in a dictionary that ColorTable builds on first use and
 * InitializeKnownColors fills. DisplayInformation recomputes the flag each time Windows raises
 * UserPreferenceChanged. Whenever a getter sees the base theme, it drops the dictionary, so the
 * next themed read rebuilds it. The KnownColors enum is the shared key set for the dictionary and
 * the overrides.
 */
namespace IxdaLio.EditorBase.UserInterfaceProvider
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Vista Aero Color Table class.</summary>
    [System.ComponentModel.Description("Vista Aero Color Table class.")]
    public class VistaAeroColorTable : ProfessionalColorTable
    {
        /// <summary>The dictionary of known colors.</summary>
        [System.ComponentModel.Description("The dictionary of known colors.")]
        private Dictionary<KnownColors, Color> tableRGB;

        /// <summary>Determines the color for the given known color in the color table.</summary>
        [System.ComponentModel.Description("Determines the color for the given known color in the color table.")]
        internal Color FromKnownColor(KnownColors knownColor) 
        {
            // This is a plain indexer lookup. ColorTable builds the dictionary on first use, so
            // callers need no setup step. A key without an entry, such as NumberOfKnownColors,
            // throws KeyNotFoundException. Every override calls this only after UseBaseColorTable
            // returned false, so the lookup always reads the themed table.
            return ColorTable[knownColor];
        }

        /// <summary>Initializes the known colors for the color table.</summary>
        [System.ComponentModel.Description("Initializes the known colors for the color table.")]
        internal static void InitializeKnownColors(ref Dictionary<KnownColors, Color> knownColorTable)
        {
            // Writes one entry for each KnownColors member except NumberOfKnownColors, 56 in all.
            // It uses the indexer, so a dictionary that already holds keys is overwritten rather
            // than throwing on a duplicate add. The caller must pass a non-null dictionary. The
            // three checked-gradient entries hold Color.Empty rather than a drawn color.
            knownColorTable[KnownColors.ButtonCheckedGradientBegin] = Color.Empty;
            knownColorTable[KnownColors.ButtonCheckedGradientMiddle] = Color.Empty;
            knownColorTable[KnownColors.ButtonCheckedGradientEnd] = Color.Empty;
            // Checked and selected highlights share 196,225,255. Their borders, and the pressed
            // border, use the system Highlight color through Color.FromKnownColor instead of a
            // fixed value.
            knownColorTable[KnownColors.ButtonCheckedHighlight] = Color.FromArgb(196, 225, 255);
            knownColorTable[KnownColors.ButtonCheckedHighlightBorder] = Color.FromKnownColor(KnownColor.Highlight);
            knownColorTable[KnownColors.ButtonPressedBorder] = Color.FromKnownColor(KnownColor.Highlight);
            // Pressed gradient begin, middle and end are all 153,204,255, so a pressed button
            // fills with one flat color. The pressed highlight below, 152,203,255, is one lower in
            // each channel.
            knownColorTable[KnownColors.ButtonPressedGradientBegin] = Color.FromArgb(153, 204, 255);
            knownColorTable[KnownColors.ButtonPressedGradientMiddle] = Color.FromArgb(153, 204, 255);
            knownColorTable[KnownColors.ButtonPressedGradientEnd] = Color.FromArgb(153, 204, 255);
            knownColorTable[KnownColors.ButtonPressedHighlight] = Color.FromArgb(152, 203, 255);
            knownColorTable[KnownColors.ButtonPressedHighlightBorder] = Color.FromKnownColor(KnownColor.Highlight);
            // The selected border, 51,94,168, is the only fixed border among the button entries.
            // The selected gradient is flat at 194,224,255, the same value used later for the
            // selected menu item gradient.
            knownColorTable[KnownColors.ButtonSelectedBorder] = Color.FromArgb(51, 94, 168);
            knownColorTable[KnownColors.ButtonSelectedGradientBegin] = Color.FromArgb(194, 224, 255);
            knownColorTable[KnownColors.ButtonSelectedGradientMiddle] = Color.FromArgb(194, 224, 255);
            knownColorTable[KnownColors.ButtonSelectedGradientEnd] = Color.FromArgb(194, 224, 255);
            knownColorTable[KnownColors.ButtonSelectedHighlight] = Color.FromArgb(196, 225, 255);
            knownColorTable[KnownColors.ButtonSelectedHighlightBorder] = Color.FromKnownColor(KnownColor.Highlight);
            // The check background follows the system Highlight color. Its pressed and selected
            // variants reuse the pressed-button value 153,204,255.
            knownColorTable[KnownColors.CheckBackground] = Color.FromKnownColor(KnownColor.Highlight);
            knownColorTable[KnownColors.CheckPressedBackground] = Color.FromArgb(153, 204, 255);
            knownColorTable[KnownColors.CheckSelectedBackground] = Color.FromArgb(153, 204, 255);
            // The grip pairs a fixed 184,184,184 with SystemColors.Window, so only the light half
            // follows the user's window color.
            knownColorTable[KnownColors.GripDark] = Color.FromArgb(184, 184, 184);
            knownColorTable[KnownColors.GripLight] = SystemColors.Window;
            // The image margin steps 252 then 250 in every channel and ends at
            // SystemColors.Control, so only the end of this gradient tracks the system palette.
            // The revealed margin below, 251, 247, 245, is fixed at all three stops.
            knownColorTable[KnownColors.ImageMarginGradientBegin] = Color.FromArgb(252, 252, 252);
            knownColorTable[KnownColors.ImageMarginGradientMiddle] = Color.FromArgb(250, 250, 250);
            knownColorTable[KnownColors.ImageMarginGradientEnd] = SystemColors.Control;
            knownColorTable[KnownColors.ImageMarginRevealedGradientBegin] = Color.FromArgb(251, 251, 251);
            knownColorTable[KnownColors.ImageMarginRevealedGradientMiddle] = Color.FromArgb(247, 247, 247);
            knownColorTable[KnownColors.ImageMarginRevealedGradientEnd] = Color.FromArgb(245, 245, 245);
            // MenuBorder is fixed at 128,128,128, while MenuItemBorder uses
            // SystemColors.Highlight. The pressed menu item gradient does not move one way: 252 at
            // the start, 247 in the middle, then back up to 250 at the end.
            knownColorTable[KnownColors.MenuBorder] = Color.FromArgb(128, 128, 128);
            knownColorTable[KnownColors.MenuItemBorder] = SystemColors.Highlight;
            knownColorTable[KnownColors.MenuItemPressedGradientBegin] = Color.FromArgb(252, 252, 252);
            knownColorTable[KnownColors.MenuItemPressedGradientMiddle] = Color.FromArgb(247, 247, 247);
            knownColorTable[KnownColors.MenuItemPressedGradientEnd] = Color.FromArgb(250, 250, 250);
            // MenuItemSelected takes SystemColors.Window and is separate from the flat 194,224,255
            // pair for the selected gradient.
            knownColorTable[KnownColors.MenuItemSelected] = SystemColors.Window;
            knownColorTable[KnownColors.MenuItemSelectedGradientBegin] = Color.FromArgb(194, 224, 255);
            knownColorTable[KnownColors.MenuItemSelectedGradientEnd] = Color.FromArgb(194, 224, 255);
            // Menu strip, rafting container, status strip, tool strip content panel and tool strip
            // panel all use the same gradient, SystemColors.ButtonFace to 253,253,253. Each has
            // its own key, so changing one entry leaves the others unchanged.
            knownColorTable[KnownColors.MenuStripGradientBegin] = SystemColors.ButtonFace;
            knownColorTable[KnownColors.MenuStripGradientEnd] = Color.FromArgb(253, 253, 253);
            // The overflow button steps 247, 245, then ends at SystemColors.ButtonShadow.
            knownColorTable[KnownColors.OverflowButtonGradientBegin] = Color.FromArgb(247, 247, 247);
            knownColorTable[KnownColors.OverflowButtonGradientMiddle] = Color.FromArgb(245, 245, 245);
            knownColorTable[KnownColors.OverflowButtonGradientEnd] = SystemColors.ButtonShadow;
            knownColorTable[KnownColors.RaftingContainerGradientBegin] = SystemColors.ButtonFace;
            knownColorTable[KnownColors.RaftingContainerGradientEnd] = Color.FromArgb(253, 253, 253);
            // Separators pair a fixed 189,189,189 with SystemColors.ButtonHighlight.
            knownColorTable[KnownColors.SeparatorDark] = Color.FromArgb(189, 189, 189);
            knownColorTable[KnownColors.SeparatorLight] = SystemColors.ButtonHighlight;
            knownColorTable[KnownColors.StatusStripGradientBegin] = SystemColors.ButtonFace;
            knownColorTable[KnownColors.StatusStripGradientEnd] = Color.FromArgb(253, 253, 253);
            // The tool strip border, 246,246,246, and the drop-down background, 253,253,253, are
            // both fixed and do not follow system colors.
            knownColorTable[KnownColors.ToolStripBorder] = Color.FromArgb(246, 246, 246);
            knownColorTable[KnownColors.ToolStripDropDownBackground] = Color.FromArgb(253, 253, 253);
            knownColorTable[KnownColors.ToolStripContentPanelGradientBegin] = SystemColors.ButtonFace;
            knownColorTable[KnownColors.ToolStripContentPanelGradientEnd] = Color.FromArgb(253, 253, 253);
            // The main tool strip gradient repeats the image margin's 252 and 250 steps but ends
            // at SystemColors.ButtonFace instead of SystemColors.Control.
            knownColorTable[KnownColors.ToolStripGradientBegin] = Color.FromArgb(252, 252, 252);
            knownColorTable[KnownColors.ToolStripGradientMiddle] = Color.FromArgb(250, 250, 250);
            knownColorTable[KnownColors.ToolStripGradientEnd] = SystemColors.ButtonFace;
            knownColorTable[KnownColors.ToolStripPanelGradientBegin] = SystemColors.ButtonFace;
            knownColorTable[KnownColors.ToolStripPanelGradientEnd] = Color.FromArgb(253, 253, 253);
        }
        
        /// <summary>The button checked gradient begin color.</summary>
        [System.ComponentModel.Description("The button checked gradient begin color.")]
        public override Color ButtonCheckedGradientBegin
        {
            // The themed table entry for this color is Color.Empty rather than a drawn color. With
            // visual styles off, the getter returns the ProfessionalColorTable default.
            get
            {
                // UseBaseColorTable must be read before any table lookup. When it returns true it
                // has just set tableRGB to null, and the base value is used instead. Every
                // override below follows this same order.
                if(!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonCheckedGradientBegin);
                }
                return base.ButtonCheckedGradientBegin;
            }
        }

        /// <summary>The button checked gradient end color.</summary>
        [System.ComponentModel.Description("The button checked gradient end color.")]
        public override Color ButtonCheckedGradientEnd
        {
            // The themed result is Color.Empty, the same as begin and middle, so the whole checked
            // gradient is empty while visual styles are on.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonCheckedGradientEnd);
                }
                return base.ButtonCheckedGradientEnd;
            }
        }

        /// <summary>The button checked gradient middle color.</summary>
        [System.ComponentModel.Description("The button checked gradient middle color.")]
        public override Color ButtonCheckedGradientMiddle
        {
            // The middle stop also reads the Color.Empty entry. With visual styles off,
            // base.ButtonCheckedGradientMiddle is returned unchanged.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonCheckedGradientMiddle);
                }
                return base.ButtonCheckedGradientMiddle;
            }
        }

        /// <summary>The button checked highlight color.</summary>
        [System.ComponentModel.Description("The button checked highlight color.")]
        public override Color ButtonCheckedHighlight
        {
            // Themed, this is 196,225,255, equal to ButtonSelectedHighlight, so checked and
            // selected buttons get the same highlight.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonCheckedHighlight);
                }
                return base.ButtonCheckedHighlight;
            }
        }

        /// <summary>The button checked highlight border color.</summary>
        [System.ComponentModel.Description("The button checked highlight border color.")]
        public override Color ButtonCheckedHighlightBorder
        {
            // Resolves through KnownColor.Highlight, so the themed border tracks the user's
            // highlight color. The pressed border and the pressed and selected highlight borders
            // use the same source.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonCheckedHighlightBorder);
                }
                return base.ButtonCheckedHighlightBorder;
            }
        }

        /// <summary>The button pressed border color.</summary>
        [System.ComponentModel.Description("The button pressed border color.")]
        public override Color ButtonPressedBorder
        {
            // The themed value is the system Highlight color, not a fixed RGB value.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonPressedBorder);
                }
                return base.ButtonPressedBorder;
            }
        }

        /// <summary>The button pressed gradient begin color.</summary>
        [System.ComponentModel.Description("The button pressed gradient begin color.")]
        public override Color ButtonPressedGradientBegin
        {
            // Themed, this is 153,204,255. Begin, middle and end all return this value, giving a
            // flat pressed fill.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonPressedGradientBegin);
                }
                return base.ButtonPressedGradientBegin;
            }
        }

        /// <summary>The button pressed gradient end color.</summary>
        [System.ComponentModel.Description("The button pressed gradient end color.")]
        public override Color ButtonPressedGradientEnd
        {
            // The themed end of the pressed gradient, 153,204,255, matches its begin.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonPressedGradientEnd);
                }
                return base.ButtonPressedGradientEnd;
            }
        }

        /// <summary>The button pressed gradient middle color.</summary>
        [System.ComponentModel.Description("The button pressed gradient middle color.")]
        public override Color ButtonPressedGradientMiddle
        {
            // The middle stop is again 153,204,255, so no stop of the pressed gradient differs
            // when themed.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonPressedGradientMiddle);
                }
                return base.ButtonPressedGradientMiddle;
            }
        }

        /// <summary>The button pressed highlight color.</summary>
        [System.ComponentModel.Description("The button pressed highlight color.")]
        public override Color ButtonPressedHighlight
        {
            // Themed, this is 152,203,255, one step below the pressed gradient in each channel.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonPressedHighlight);
                }
                return base.ButtonPressedHighlight;
            }
        }

        /// <summary>The button pressed highlight border color.</summary>
        [System.ComponentModel.Description("The button pressed highlight border color.")]
        public override Color ButtonPressedHighlightBorder
        {
            // The themed value comes from KnownColor.Highlight.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonPressedHighlightBorder);
                }
                return base.ButtonPressedHighlightBorder;
            }
        }

        /// <summary>The button selected border color.</summary>
        [System.ComponentModel.Description("The button selected border color.")]
        public override Color ButtonSelectedBorder
        {
            // Themed, this is a fixed 51,94,168, unlike the other button borders, which follow the
            // system highlight.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonSelectedBorder);
                }
                return base.ButtonSelectedBorder;
            }
        }

        /// <summary>The button selected gradient begin color.</summary>
        [System.ComponentModel.Description("The button selected gradient begin color.")]
        public override Color ButtonSelectedGradientBegin
        {
            // The themed begin of the selected gradient is 194,224,255.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonSelectedGradientBegin);
                }
                return base.ButtonSelectedGradientBegin;
            }
        }

        /// <summary>The button selected gradient end color.</summary>
        [System.ComponentModel.Description("The button selected gradient end color.")]
        public override Color ButtonSelectedGradientEnd
        {
            // The end matches the begin at 194,224,255.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonSelectedGradientEnd);
                }
                return base.ButtonSelectedGradientEnd;
            }
        }

        /// <summary>The button selected gradient middle color.</summary>
        [System.ComponentModel.Description("The button selected gradient middle color.")]
        public override Color ButtonSelectedGradientMiddle
        {
            // The middle stop is also 194,224,255, so the selected gradient is one flat color when
            // themed.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonSelectedGradientMiddle);
                }
                return base.ButtonSelectedGradientMiddle;
            }
        }

        /// <summary>The button selected highlight color.</summary>
        [System.ComponentModel.Description("The button selected highlight color.")]
        public override Color ButtonSelectedHighlight
        {
            // Themed, this is 196,225,255, shared with ButtonCheckedHighlight.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonSelectedHighlight);
                }
                return base.ButtonSelectedHighlight;
            }
        }

        /// <summary>The button selected highlight border color.</summary>
        [System.ComponentModel.Description("The button selected highlight border color.")]
        public override Color ButtonSelectedHighlightBorder
        {
            // The themed value is the system Highlight color, the same source as the checked and
            // pressed highlight borders.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ButtonSelectedHighlightBorder);
                }
                return base.ButtonSelectedHighlightBorder;
            }
        }

        /// <summary>The check background color.</summary>
        [System.ComponentModel.Description("The check background color.")]
        public override Color CheckBackground
        {
            // Themed, this comes from KnownColor.Highlight, so the check background follows the
            // user's highlight choice.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.CheckBackground);
                }
                return base.CheckBackground;
            }
        }

        /// <summary>The check pressed background color.</summary>
        [System.ComponentModel.Description("The check pressed background color.")]
        public override Color CheckPressedBackground
        {
            // Themed, this is 153,204,255, shared with the pressed button gradient.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.CheckPressedBackground);
                }
                return base.CheckPressedBackground;
            }
        }

        /// <summary>The check selected background color.</summary>
        [System.ComponentModel.Description("The check selected background color.")]
        public override Color CheckSelectedBackground
        {
            // Themed, this is 153,204,255, the same as CheckPressedBackground.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.CheckSelectedBackground);
                }
                return base.CheckSelectedBackground;
            }
        }
        
        /// <summary>The color table dictionary.</summary>
        [System.ComponentModel.Description("The color table dictionary.")]
        private Dictionary<KnownColors, Color> ColorTable
        {
            // tableRGB is null before first use and again after UseBaseColorTable discards it.
            // Either way, the next themed read builds a fresh dictionary here through
            // InitializeKnownColors.
            get
            {
                if (tableRGB == null)
                {
                    // The capacity is (int)KnownColors.NumberOfKnownColors, which is 56 because
                    // the implicit enum values run from 0 to 55 before it. This is exactly the
                    // number of entries InitializeKnownColors writes.
                    tableRGB = new Dictionary<KnownColors, Color>((int)KnownColors.NumberOfKnownColors);
                    InitializeKnownColors(ref tableRGB);
                }
                return tableRGB;
            }
        }

        /// <summary>The grip dark color.</summary>
        [System.ComponentModel.Description("The grip dark color.")]
        public override Color GripDark
        {
            // Themed, this is a fixed 184,184,184.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.GripDark);
                }
                return base.GripDark;
            }
        }

        /// <summary>The grip light color.</summary>
        [System.ComponentModel.Description("The grip light color.")]
        public override Color GripLight
        {
            // Themed, this is SystemColors.Window.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.GripLight);
                }
                return base.GripLight;
            }
        }

        /// <summary>The image margin gradient begin color.</summary>
        [System.ComponentModel.Description("The image margin gradient begin color.")]
        public override Color ImageMarginGradientBegin
        {
            // Themed, this is 252,252,252.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ImageMarginGradientBegin);
                }
                return base.ImageMarginGradientBegin;
            }
        }

        /// <summary>The image margin gradient end color.</summary>
        [System.ComponentModel.Description("The image margin gradient end color.")]
        public override Color ImageMarginGradientEnd
        {
            // Themed, this is SystemColors.Control, the only system-driven stop of the image
            // margin gradient.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ImageMarginGradientEnd);
                }
                return base.ImageMarginGradientEnd;
            }
        }

        /// <summary>The image margin gradient middle color.</summary>
        [System.ComponentModel.Description("The image margin gradient middle color.")]
        public override Color ImageMarginGradientMiddle
        {
            // Themed, this is 250,250,250, between the 252 begin and the Control end.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ImageMarginGradientMiddle);
                }
                return base.ImageMarginGradientMiddle;
            }
        }

        /// <summary>The image margin revealed gradient begin color.</summary>
        [System.ComponentModel.Description("The image margin revealed gradient begin color.")]
        public override Color ImageMarginRevealedGradientBegin
        {
            // Themed, this is 251,251,251.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ImageMarginRevealedGradientBegin);
                }
                return base.ImageMarginRevealedGradientBegin;
            }
        }

        /// <summary>The image margin revealed gradient end color.</summary>
        [System.ComponentModel.Description("The image margin revealed gradient end color.")]
        public override Color ImageMarginRevealedGradientEnd
        {
            // Themed, this is 245,245,245, the lowest of the three revealed stops.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ImageMarginRevealedGradientEnd);
                }
                return base.ImageMarginRevealedGradientEnd;
            }
        }

        /// <summary>The image margin revealed gradient middle color.</summary>
        [System.ComponentModel.Description("The image margin revealed gradient middle color.")]
        public override Color ImageMarginRevealedGradientMiddle
        {
            // Themed, this is 247,247,247.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ImageMarginRevealedGradientMiddle);
                }
                return base.ImageMarginRevealedGradientMiddle;
            }
        }

        /// <summary>The menu border color.</summary>
        [System.ComponentModel.Description("The menu border color.")]
        public override Color MenuBorder
        {
            // Themed, this is a fixed 128,128,128.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuBorder);
                }
                return base.MenuBorder;
            }
        }

        /// <summary>The menu item border color.</summary>
        [System.ComponentModel.Description("The menu item border color.")]
        public override Color MenuItemBorder
        {
            // Themed, this is SystemColors.Highlight.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuItemBorder);
                }
                return base.MenuItemBorder;
            }
        }

        /// <summary>The menu item pressed gradient begin color.</summary>
        [System.ComponentModel.Description("The menu item pressed gradient begin color.")]
        public override Color MenuItemPressedGradientBegin
        {
            // Themed, this is 252,252,252.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuItemPressedGradientBegin);
                }
                return base.MenuItemPressedGradientBegin;
            }
        }

        /// <summary>The menu item pressed gradient end color.</summary>
        [System.ComponentModel.Description("The menu item pressed gradient end color.")]
        public override Color MenuItemPressedGradientEnd
        {
            // Themed, this is 250,250,250, higher than the 247 middle.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuItemPressedGradientEnd);
                }
                return base.MenuItemPressedGradientEnd;
            }
        }

        /// <summary>The menu item pressed gradient middle color.</summary>
        [System.ComponentModel.Description("The menu item pressed gradient middle color.")]
        public override Color MenuItemPressedGradientMiddle
        {
            // Themed, this is 247,247,247, the lowest stop of the pressed menu gradient.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuItemPressedGradientMiddle);
                }
                return base.MenuItemPressedGradientMiddle;
            }
        }

        /// <summary>The menu item selected color.</summary>
        [System.ComponentModel.Description("The menu item selected color.")]
        public override Color MenuItemSelected
        {
            // Themed, this is SystemColors.Window.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuItemSelected);
                }
                return base.MenuItemSelected;
            }
        }

        /// <summary>The menu item selected gradient begin color.</summary>
        [System.ComponentModel.Description("The menu item selected gradient begin color.")]
        public override Color MenuItemSelectedGradientBegin
        {
            // Themed, this is 194,224,255.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuItemSelectedGradientBegin);
                }
                return base.MenuItemSelectedGradientBegin;
            }
        }

        /// <summary>The menu item selected gradient end color.</summary>
        [System.ComponentModel.Description("The menu item selected gradient end color.")]
        public override Color MenuItemSelectedGradientEnd
        {
            // Themed, this is 194,224,255, equal to the begin, so the selected menu gradient is
            // flat.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuItemSelectedGradientEnd);
                }
                return base.MenuItemSelectedGradientEnd;
            }
        }

        /// <summary>The menu strip gradient begin color.</summary>
        [System.ComponentModel.Description("The menu strip gradient begin color.")]
        public override Color MenuStripGradientBegin
        {
            // Themed, this is SystemColors.ButtonFace.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuStripGradientBegin);
                }
                return base.MenuStripGradientBegin;
            }
        }

        /// <summary>The menu strip gradient end color.</summary>
        [System.ComponentModel.Description("The menu strip gradient end color.")]
        public override Color MenuStripGradientEnd
        {
            // Themed, this is 253,253,253.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.MenuStripGradientEnd);
                }
                return base.MenuStripGradientEnd;
            }
        }

        /// <summary>The overflow button gradient begin color.</summary>
        [System.ComponentModel.Description("The overflow button gradient begin color.")]
        public override Color OverflowButtonGradientBegin
        {
            // Themed, this is 247,247,247.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.OverflowButtonGradientBegin);
                }
                return base.OverflowButtonGradientBegin;
            }
        }

        /// <summary>The overflow button gradient end color.</summary>
        [System.ComponentModel.Description("The overflow button gradient end color.")]
        public override Color OverflowButtonGradientEnd
        {
            // Themed, this is SystemColors.ButtonShadow.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.OverflowButtonGradientEnd);
                }
                return base.OverflowButtonGradientEnd;
            }
        }

        /// <summary>The overflow button gradient middle color.</summary>
        [System.ComponentModel.Description("The overflow button gradient middle color.")]
        public override Color OverflowButtonGradientMiddle
        {
            // Themed, this is 245,245,245.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.OverflowButtonGradientMiddle);
                }
                return base.OverflowButtonGradientMiddle;
            }
        }

        /// <summary>The rafting container gradient begin color.</summary>
        [System.ComponentModel.Description("The rafting container gradient begin color.")]
        public override Color RaftingContainerGradientBegin
        {
            // Themed, this is SystemColors.ButtonFace.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.RaftingContainerGradientBegin);
                }
                return base.RaftingContainerGradientBegin;
            }
        }

        /// <summary>The rafting container gradient end color.</summary>
        [System.ComponentModel.Description("The rafting container gradient end color.")]
        public override Color RaftingContainerGradientEnd
        {
            // Themed, this is 253,253,253.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.RaftingContainerGradientEnd);
                }
                return base.RaftingContainerGradientEnd;
            }
        }

        /// <summary>The separator dark color.</summary>
        [System.ComponentModel.Description("The separator dark color.")]
        public override Color SeparatorDark
        {
            // Themed, this is a fixed 189,189,189.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.SeparatorDark);
                }
                return base.SeparatorDark;
            }
        }

        /// <summary>The separator light color.</summary>
        [System.ComponentModel.Description("The separator light color.")]
        public override Color SeparatorLight
        {
            // Themed, this is SystemColors.ButtonHighlight.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.SeparatorLight);
                }
                return base.SeparatorLight;
            }
        }

        /// <summary>The status strip gradient begin color.</summary>
        [System.ComponentModel.Description("The status strip gradient begin color.")]
        public override Color StatusStripGradientBegin
        {
            // Themed, this is SystemColors.ButtonFace.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.StatusStripGradientBegin);
                }
                return base.StatusStripGradientBegin;
            }
        }

        /// <summary>The status strip gradient end color.</summary>
        [System.ComponentModel.Description("The status strip gradient end color.")]
        public override Color StatusStripGradientEnd
        {
            // Themed, this is 253,253,253.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.StatusStripGradientEnd);
                }
                return base.StatusStripGradientEnd;
            }
        }

        /// <summary>The tool strip border color.</summary>
        [System.ComponentModel.Description("The tool strip border color.")]
        public override Color ToolStripBorder
        {
            // Themed, this is a fixed 246,246,246.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripBorder);
                }
                return base.ToolStripBorder;
            }
        }

        /// <summary>The tool strip content panel gradient begin color.</summary>
        [System.ComponentModel.Description("The tool strip content panel gradient begin color.")]
        public override Color ToolStripContentPanelGradientBegin
        {
            // Themed, this is SystemColors.ButtonFace.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripContentPanelGradientBegin);
                }
                return base.ToolStripContentPanelGradientBegin;
            }
        }

        /// <summary>The tool strip content panel gradient end color.</summary>
        [System.ComponentModel.Description("The tool strip content panel gradient end color.")]
        public override Color ToolStripContentPanelGradientEnd
        {
            // Themed, this is 253,253,253.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripContentPanelGradientEnd);
                }
                return base.ToolStripContentPanelGradientEnd;
            }
        }

        /// <summary>The tool strip drop down background color.</summary>
        [System.ComponentModel.Description("The tool strip drop down background color.")]
        public override Color ToolStripDropDownBackground
        {
            // Themed, this is a fixed 253,253,253.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripDropDownBackground);
                }
                return base.ToolStripDropDownBackground;
            }
        }

        /// <summary>The tool strip gradient begin color.</summary>
        [System.ComponentModel.Description("The tool strip gradient begin color.")]
        public override Color ToolStripGradientBegin
        {
            // Themed, this is 252,252,252.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripGradientBegin);
                }
                return base.ToolStripGradientBegin;
            }
        }

        /// <summary>The tool strip gradient end color.</summary>
        [System.ComponentModel.Description("The tool strip gradient end color.")]
        public override Color ToolStripGradientEnd
        {
            // Themed, this is SystemColors.ButtonFace.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripGradientEnd);
                }
                return base.ToolStripGradientEnd;
            }
        }

        /// <summary>The tool strip gradient middle color.</summary>
        [System.ComponentModel.Description("The tool strip gradient middle color.")]
        public override Color ToolStripGradientMiddle
        {
            // Themed, this is 250,250,250.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripGradientMiddle);
                }
                return base.ToolStripGradientMiddle;
            }
        }

        /// <summary>The tool strip panel gradient begin color.</summary>
        [System.ComponentModel.Description("The tool strip panel gradient begin color.")]
        public override Color ToolStripPanelGradientBegin
        {
            // Themed, this is SystemColors.ButtonFace.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripPanelGradientBegin);
                }
                return base.ToolStripPanelGradientBegin;
            }
        }

        /// <summary>The tool strip panel gradient end color.</summary>
        [System.ComponentModel.Description("The tool strip panel gradient end color.")]
        public override Color ToolStripPanelGradientEnd
        {
            // Themed, this is 253,253,253.
            get
            {
                if (!UseBaseColorTable)
                {
                    return FromKnownColor(KnownColors.ToolStripPanelGradientEnd);
                }
                return base.ToolStripPanelGradientEnd;
            }
        }
        
        /// <summary>The flag to use the base color table.</summary>
        [System.ComponentModel.Description("The flag to use the base color table.")]
        private bool UseBaseColorTable
        {
            // Reads the process-wide flag and, as a side effect, discards the cached table
            // whenever the base theme is active. Once the user turns visual styles back on,
            // InitializeKnownColors runs again and evaluates SystemColors and KnownColor.Highlight
            // afresh.
            get
            {
                bool usingBase = DisplayInformation.UseBaseTheme;
                // Example: with styles on, reading MenuBorder builds the table and returns
                // 128,128,128. The user turns styles off, and UserPreferenceChanged sets the flag
                // to true. The next getter then clears and nulls tableRGB and returns
                // base.MenuBorder. Turning styles on again makes the next read rebuild the table.
                if (usingBase && tableRGB != null)
                {
                    // ColorTable tests the field for null, so setting it to null is what triggers
                    // the rebuild. Clearing first empties the old dictionary's entries.
                    tableRGB.Clear();
                    tableRGB = null;
                }
                // When this is true, every caller returns its base value.
                return usingBase;
            }
        }

        /// <summary>Display Information class.</summary>
        [System.ComponentModel.Description("Display Information class.")]
        private static class DisplayInformation
        {
            /// <summary>The flag to use the base theme.</summary>
            [System.ComponentModel.Description("The flag to use the base theme.")]
            private static bool useBaseTheme = true;

            /// <summary>Constructor.</summary>
            [System.ComponentModel.Description("Constructor.")]
            static DisplayInformation()
            {
                // Runs once, on first access to UseBaseTheme. The handler is attached before
                // SetScheme, so the flag is computed now and again on each later preference
                // change. This class never detaches the handler from the static SystemEvents
                // event.
                Microsoft.Win32.SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
                // The field initializer has already set true. SetScheme overwrites it from the
                // current visual style state.
                SetScheme();
            }

            /// <summary>Handles the UserPreferenceChanged event for the system.</summary>
            [System.ComponentModel.Description("Handles the UserPreferenceChanged event for the system.")]
            private static void OnUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
            {
                // Recomputes on every UserPreferenceChanged whatever its category, because the
                // handler ignores both arguments.
                SetScheme();
            }

            /// <summary>Sets the scheme based on the current user's settings.</summary>
            [System.ComponentModel.Description("Sets the scheme based on the current user's settings.")]
            private static void SetScheme()
            {
                // Starts from true, so the base table is used whenever either check below fails.
                useBaseTheme = true;
                // Both checks must hold. IsSupported reports whether visual styles can be used to
                // draw controls, and IsEnabledByUser reflects the user's setting. For example, if
                // styles are supported but the user has disabled them, useBaseTheme stays true.
                if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported && System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
                {
                    useBaseTheme = false;
                }
            }

            /// <summary>The flag to use the base theme.</summary>
            [System.ComponentModel.Description("The flag to use the base theme.")]
            public static bool UseBaseTheme
            {
                get
                {
                    // Returns the stored flag with no side effects. The first access runs the
                    // static constructor, which computes it.
                    return useBaseTheme;
                }
            }
        }

        /// <summary>Known Colors enumeration.</summary>
        [System.ComponentModel.Description("Known Colors enumeration.")]
        internal enum KnownColors
        {
            /// <summary>
            /// Members take implicit values from 0 upward in declaration order. Lookups go by key,
            /// so reordering members above NumberOfKnownColors changes no color.
            /// </summary>
            ButtonCheckedGradientBegin,
            ButtonCheckedGradientMiddle,
            ButtonCheckedGradientEnd,
            ButtonCheckedHighlight,
            ButtonCheckedHighlightBorder,
            ButtonPressedBorder,
            ButtonPressedGradientBegin,
            ButtonPressedGradientMiddle,
            ButtonPressedGradientEnd,
            ButtonPressedHighlight,
            ButtonPressedHighlightBorder,
            ButtonSelectedBorder,
            ButtonSelectedGradientBegin,
            ButtonSelectedGradientMiddle,
            ButtonSelectedGradientEnd,
            ButtonSelectedHighlight,
            ButtonSelectedHighlightBorder,
            CheckBackground,
            CheckPressedBackground,
            CheckSelectedBackground,
            GripDark,
            GripLight,
            ImageMarginGradientBegin,
            ImageMarginGradientMiddle,
            ImageMarginGradientEnd,
            ImageMarginRevealedGradientBegin,
            ImageMarginRevealedGradientMiddle,
            ImageMarginRevealedGradientEnd,
            MenuBorder,
            MenuItemBorder,
            MenuItemPressedGradientBegin,
            MenuItemPressedGradientMiddle,
            MenuItemPressedGradientEnd,
            MenuItemSelected,
            MenuItemSelectedGradientBegin,
            MenuItemSelectedGradientEnd,
            MenuStripGradientBegin,
            MenuStripGradientEnd,
            OverflowButtonGradientBegin,
            OverflowButtonGradientMiddle,
            OverflowButtonGradientEnd,
            RaftingContainerGradientBegin,
            RaftingContainerGradientEnd,
            SeparatorDark,
            SeparatorLight,
            StatusStripGradientBegin,
            StatusStripGradientEnd,
            ToolStripBorder,
            ToolStripDropDownBackground,
            ToolStripContentPanelGradientBegin,
            ToolStripContentPanelGradientEnd,
            ToolStripGradientBegin,
            ToolStripGradientMiddle,
            ToolStripGradientEnd,
            ToolStripPanelGradientBegin,
            ToolStripPanelGradientEnd,
            /// <summary>
            /// This is not a color. With implicit values it equals the count of members above it,
            /// 56, and serves as the dictionary capacity. It has no table entry, so
            /// FromKnownColor(NumberOfKnownColors) throws KeyNotFoundException. New members must go
            /// before it to keep the count right.
            /// </summary>
            NumberOfKnownColors,
        }
    }
}
