/*
 * Lets a component hand out an image that can be shown as its preview.
 */
namespace IxdaLio.ToolBox.Design
{
    #region Using Directives

    using System.ComponentModel;
    using System.Drawing;

    #endregion

    [Description("Preview Image Provider interface.")]
    public interface IPreviewImageProvider
    {
        #region Properties

        [Description("The preview image from this provider.")]
        Image PreviewImage { get; }

        #endregion
    }
}
