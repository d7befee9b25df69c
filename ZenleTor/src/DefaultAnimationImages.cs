using System.Drawing;

namespace IxdaLio.ToolboxCore
{
    /// <summary>
    /// Frames of the wait animation the parameter forms show (ProgressThread) while their help page
    /// loads: one blank frame, the tree holding no animation pictures.
    /// </summary>
    public static class DefaultAnimationImages
    {
        public static Image[] DiagramAnimation
        {
            get { return new Image[] { new Bitmap(32, 32) }; }
        }
    }
}
