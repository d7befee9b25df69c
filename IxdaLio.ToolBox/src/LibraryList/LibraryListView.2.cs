/*
 * Three library display modes. The numbers don't follow declaration order: List is 0 and so the
 * default value, Icon is 1 and Thumbnail is 2.
 */
using System.ComponentModel;

namespace IxdaLio.ToolBox.LibraryList
{
    [Description("Library List View enumeration.")]
    public enum LibraryListView
    {
        [Description("Icon view with 32x32 icons centered and up to two lines of text underneath.")]
        Icon = 1,
        [Description("List view with 16x16 icons on the right and text on the left.")]
        List = 0,
        [Description("Thumbnail view with 128x128 thumbnails centered and up to two lines of text underneath.")]
        Thumbnail = 2
    }
}
