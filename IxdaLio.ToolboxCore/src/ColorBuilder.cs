/*
 * Static helpers that derive opaque colours from existing ones. BlendColors mixes two colours
 * channel by channel, using a weight for the first colour. BuildColor scales one colour's channels
 * and clips each channel at 255. Both truncate the channel values to int and build the result with
 * Color.FromArgb.
 */
namespace IxdaLio.ToolboxCore
{
    using System.ComponentModel;
    using System.Drawing;

    [Description("Color Builder class.")]
    public class ColorBuilder
    {
        #region Private Constructor
        /// <summary>
        /// The private constructor stops callers from creating instances, since every member is
        /// static.
        /// </summary>
        [Description("Constructor.")]
        private ColorBuilder()
        {
        }
        #endregion

        #region Builders
        [Description("Blends two colors with the given blend ratio.")]
        public static Color BlendColors(Color color1, Color color2, double blend)
        {
            // Blend is the weight of color1, e.g. 0.25 with R 200 and 40 gives 200*0.25 + 40*0.75
            // = 80; alpha is dropped and the result is opaque.
            int blendedRed = (int)((color1.R * blend) + (color2.R * (1.0 - blend)));
            int blendedGreen = (int)((color1.G * blend) + (color2.G * (1.0 - blend)));
            int blendedBlue = (int)((color1.B * blend) + (color2.B * (1.0 - blend)));

            // The int casts truncate, so a channel of 80.9 gives 80, not 81.
            return Color.FromArgb(blendedRed, blendedGreen, blendedBlue);
        }

        [Description("Builds a color from the source color and a multiplier.")]
        public static Color BuildColor(Color color, double multiplier)
        {
            // Multipliers above 1 brighten and are clipped at 255, e.g. 200*1.5 = 300 becomes 255;
            // below 1 they darken.
            int red = (int)(color.R * multiplier);
            // Only the top of the range is clipped, and the cast truncates first, e.g. 101*1.1 =
            // 111.1 gives 111.
            if (red > 255)
            {
                red = 255;
            }

            int green = (int)(color.G * multiplier);
            if (green > 255)
            {
                green = 255;
            }

            int blue = (int)(color.B * multiplier);
            if (blue > 255)
            {
                blue = 255;
            }

            // The three-argument FromArgb sets alpha to 255, so a semi-transparent source comes
            // back opaque.
            return Color.FromArgb(red, green, blue);
        }
        #endregion
    }
}
