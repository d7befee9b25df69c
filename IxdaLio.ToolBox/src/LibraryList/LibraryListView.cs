/*
 * Lists three library display modes, which differ in icon size (16, 32 or 128 pixels) and text
 * placement.
 */
namespace IxdaLio.ToolBox.LibraryList
{
    #region Using Directives

    using System.ComponentModel;

    #endregion

    [Description("Library List View enumeration.")]
    public enum LibraryListView
    {
        [Description("List view with 16x16 icons on the right and text on the left.")]
        List = 0,
        [Description("Icon view with 32x32 icons centered and up to two lines of text underneath.")]
        Icon = 1,
        [Description("Thumbnail view with 128x128 thumbnails centered and up to two lines of text underneath.")]
        Thumbnail = 2,
    }
}
