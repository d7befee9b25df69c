/*
 * A contract for types that expose a preview image through one read-only property.
 */
using System.ComponentModel;
using System.Drawing;

namespace IxdaLio.ToolBox.Design
{
    [Description("Preview Image Provider interface.")]
    public interface IPreviewImageProvider
    {
        [Description("The preview image from this provider.")]
        Image PreviewImage { get; }
    }
}
