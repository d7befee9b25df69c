/*
 * Thumbnail-list items that represent diagram files. The abstract base reads the file's stored
 * document properties once, at construction, to build the thumbnail, tooltip and info text. The
 * two concrete classes supply per-class default images. The Image getter picks one of four slots
 * from the owning list's view type and falls back to the subclass default when that slot is empty.
 * Dispose releases the item's own images, while the shared static defaults stay alive.
 */
namespace IxdaLio.DrariRix {

    [System.ComponentModel.Description("Diagram File Item Base class.")]
    public abstract class DiagramFileItemBase : IxdaLio.ToolboxCore.ThumbnailListViewItem  {

        [System.ComponentModel.Description("The text for the new back stage tb info bit on the right")]
        private string infoText;

        [System.ComponentModel.Description("The description used for the tooltip.")]
        private string description;

        /// <summary>
        /// Four slots, indexed the way Image uses them: 0 list, 1 icon, 2 tile, 3 thumbnail. Only
        /// slot 3 can be filled from the file; the others stay null, so those views show defaults.
        /// </summary>
        [System.ComponentModel.Description("The images from the file.")]
        private System.Drawing.Image[] fileImages;

        [System.ComponentModel.Description("The filename of the diagram file.")]
        private string filename;

        [System.ComponentModel.Description("Constructor.")]
        protected DiagramFileItemBase(string filename){
            this.filename = filename;
            this.fileImages = new System.Drawing.Image[4];
            this.fileImages[0] = null;
            this.fileImages[1] = null;
            this.fileImages[2] = null;

            System.Collections.Specialized.StringDictionary properties = Document.LoadDocumentProperties(filename);
            // When no properties come back, the text fields and slot 3 stay null. The item then
            // shows the default thumbnail and no tooltip.
            if (properties != null){
                if (properties.ContainsKey("Thumbnail")) {
                    // The Thumbnail value holds Base64 image bytes. A malformed value makes
                    // FromBase64String or the Bitmap constructor throw out of this constructor.
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Convert.FromBase64String(properties["Thumbnail"]))) {
                        using (System.Drawing.Bitmap loaded = new System.Drawing.Bitmap(stream)) {
                            // A copy is kept because a GDI+ bitmap built from a stream needs that
                            // stream for its whole lifetime. Copying lets both the stream and the
                            // loaded bitmap be disposed here.
                            this.fileImages[3] = new System.Drawing.Bitmap(loaded);
                        }
                    }
                }
                else {
                    this.fileImages[3] = null;
                }

                // Tooltip lines are built in order: filename, Title, Author, Company, joined by
                // CRLF. For example, "Flow.dgm" with Title "Flow" and Author "A" gives
                // "Flow.dgm\r\nFlow\r\nA".
                description = this.filename;

                if (properties.ContainsKey("Title")){
                    if (description.Length > 0){
                        description += "\r\n";
                    }
                    description += properties["Title"];
                }

                if (properties.ContainsKey("Description")){
                    // Description feeds the info text, not the tooltip.
                    infoText = properties["Description"];
                }

                if (properties.ContainsKey("Author")){
                    if (description.Length > 0){
                        description += "\r\n";
                    }
                    description += properties["Author"];
                }

                if (properties.ContainsKey("Company")){
                    if (description.Length > 0){
                        description += "\r\n";
                    }
                    description += properties["Company"];
                }
            }
        }

        [System.ComponentModel.Description("Gets the default image for the given image index for the diagram file item.")]
        protected abstract System.Drawing.Image GetDefaultImage(int index);

        [System.ComponentModel.Description("Clean up any resources being used.")]
        protected override void Dispose(bool disposing){
            // Only the item's own slots are disposed, and the array is then set to null. Images
            // from GetDefaultImage live in static arrays shared by every item, so they are not
            // disposed here. base.Dispose runs in finally, even if disposing an image throws.
            try{
                if (disposing) { 
                    if (fileImages != null){
                        for (int i=0; i < fileImages.Length; i++){
                            System.Drawing.Image image = fileImages[i];
                            if (image != null){
                                image.Dispose();
                            }
                        }
                        fileImages = null;
                    }
                }
            } finally {
                base.Dispose( disposing );
            }
        }

        [System.ComponentModel.Description("The filename for the diagram file.")]
        public string Filename {
            get{ 
                return filename;
            }
        }

        [System.ComponentModel.Description("The image for the diagram file item.")]
        public override System.Drawing.Image Image {
            get{
                // Owner must be set before Image is read. A view type with no case returns null.
                switch (Owner.ViewType) {
                    case IxdaLio.ToolboxCore.ThumbnailViewType.List:
                    case IxdaLio.ToolboxCore.ThumbnailViewType.SingleColumnList:
                        return (fileImages[0] == null) ? GetDefaultImage(0) : fileImages[0];
                    case IxdaLio.ToolboxCore.ThumbnailViewType.Icon:
                        return (fileImages[1] == null) ? GetDefaultImage(1) : fileImages[1];
                    case IxdaLio.ToolboxCore.ThumbnailViewType.Tile:
                    case IxdaLio.ToolboxCore.ThumbnailViewType.SingleColumnTile:
                        return (fileImages[2] == null) ? GetDefaultImage(2) : fileImages[2];
                    case IxdaLio.ToolboxCore.ThumbnailViewType.Thumbnail:
                    case IxdaLio.ToolboxCore.ThumbnailViewType.SingleColumnThumbnail:
                        return (fileImages[3] == null) ? GetDefaultImage(3) : fileImages[3];
                    default:
                        break;
                }
                return null;
            }
        }

        [System.ComponentModel.Description("The tooltip text for the diagram file item.")]
        public override string ItemTip {
            get{
                return description; 
            }
        }

        [System.ComponentModel.Description("The info Text.")]
        public string InfoText {
            get{
                return infoText; 
            }
        }

        [System.ComponentModel.Description("The text for the diagram file item.")]
        public override string Text {
            get{
                // The shown text is the file name without folder or extension; for example,
                // "Flow.dgm" gives "Flow".
                return System.IO.Path.GetFileNameWithoutExtension(filename);
            }
        }
    }

    [System.ComponentModel.Description("Diagram File Item class.")]
    public class DiagramFileItem : DiagramFileItemBase {

        /// <summary>
        /// Shared by every DiagramFileItem and loaded once by the static constructor. Items never
        /// dispose these images.
        /// </summary>
        [System.ComponentModel.Description("The default images for diagram file items.")]
        protected static System.Drawing.Image[] defaultImages;

        [System.ComponentModel.Description("Constructor.")]
        static DiagramFileItem() {
            // Each Bitmap is read from a manifest resource in DiagramFileItem's assembly, named
            // relative to its namespace. The array order must match the slot indexes used by
            // Image.
            defaultImages = new System.Drawing.Image[4]{ 
                new System.Drawing.Bitmap(typeof(DiagramFileItem), "Templates.Images.Diagram_List.png"),
                new System.Drawing.Bitmap(typeof(DiagramFileItem), "Templates.Images.Diagram_Icon.png"),
                new System.Drawing.Bitmap(typeof(DiagramFileItem), "Templates.Images.Diagram_Tile.png"),
                new System.Drawing.Bitmap(typeof(DiagramFileItem), "Templates.Images.Diagram_Thumbnail.png"),
            };
        }

        [System.ComponentModel.Description("Constructor.")]
        public DiagramFileItem(string filename) : base(filename) {
        }

        [System.ComponentModel.Description("Gets the default image for the given image index for the diagram file item.")]
        protected override System.Drawing.Image GetDefaultImage(int index){
            // The index is 0 to 3, as passed by Image.
            return defaultImages[index];
        }
    }

    [System.ComponentModel.Description("Diagram Template File Item class.")]
    public class DiagramTemplateFileItem : DiagramFileItemBase {

        /// <summary>
        /// A separate static field from DiagramFileItem's, so the two item kinds show different
        /// default images.
        /// </summary>
        [System.ComponentModel.Description("The default images for diagram template file items.")]
        protected static System.Drawing.Image[] defaultImages;

        static DiagramTemplateFileItem() {
            // Same slots as DiagramFileItem: list, icon, tile, thumbnail.
            defaultImages = new System.Drawing.Image[4]{ 
                new System.Drawing.Bitmap(typeof(DiagramTemplateFileItem), "Templates.Images.DiagramTemplate_List.png"),
                new System.Drawing.Bitmap(typeof(DiagramTemplateFileItem), "Templates.Images.DiagramTemplate_Icon.png"),
                new System.Drawing.Bitmap(typeof(DiagramTemplateFileItem), "Templates.Images.DiagramTemplate_Tile.png"),
                new System.Drawing.Bitmap(typeof(DiagramTemplateFileItem), "Templates.Images.DiagramTemplate_Thumbnail.png"),
            };
        }

        public DiagramTemplateFileItem(string filename) : base(filename) {
        }

        protected override System.Drawing.Image GetDefaultImage(int index){
            return defaultImages[index];
        }
    }
}
