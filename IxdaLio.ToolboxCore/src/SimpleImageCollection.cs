/*
 * A typed list of images that belongs to a SimpleImageList. Each image passed to Add, Insert or
 * the indexer is copied into a new Bitmap, colour-keyed with the owner's TransparentColor unless
 * that is Transparent, and then stored. CollectionBase routes each store through OnInsert or
 * OnSet, which reject non-images and images whose size differs from the owner's ImageSize.
 * Contains, IndexOf and Remove compare references, so they match the stored copies, not the
 * caller's originals.
 */
namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    [Description("Simple Image Collection class.")]
    public sealed class SimpleImageCollection : CollectionBase
    {
        #region Members

        /// <summary>
        /// Read on every store for TransparentColor and ImageSize, so it must be set before images
        /// are added.
        /// </summary>
        [Description("The simple image list owner for the image collection.")]
        private SimpleImageList owner;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Stores the owner as given. The collection starts empty.
        /// </summary>
        [Description("Constructor.")]
        public SimpleImageCollection(SimpleImageList owner)
        {
            this.owner = owner;
        }

        #endregion // Constructor

        #region Indexer

        [Description("The Image at a specified index.")]
        public Image this[int index]
        {
            get
            {
                // The as cast would give null for a non-image, but OnInsert lets only images into
                // the list.
                return List[index] as Image;
            }
            set
            {
                // The value is copied here as well, so setting the same image twice stores two
                // distinct bitmaps.
                Bitmap bitmap = new Bitmap(value);

                if (owner.TransparentColor != System.Drawing.Color.Transparent)
                {
                    bitmap.MakeTransparent(owner.TransparentColor);
                }

                // Assigning through List calls OnSet, which validates the copy before it replaces
                // the old entry.
                List[index] = bitmap;
            }
        }

        #endregion // Indexer

        #region Public Methods

        [Description("Adds a image to the collection.")]
        public int Add(Image image)
        {
            // The copy lets MakeTransparent change it without touching the caller's image.
            Bitmap bitmap = new Bitmap(image);

            // Transparent means no colour key, so no pixels are made transparent.
            if (owner.TransparentColor != System.Drawing.Color.Transparent)
            {
                bitmap.MakeTransparent(owner.TransparentColor);
            }

            // List.Add returns the new entry's index, which equals the Count before the call.
            return List.Add(bitmap);
        }

        [Description("Determines if a image is in the collection.")]
        public bool Contains(Image image)
        {
            // Compares references, so an image passed to Add is not found here, because only its
            // copy is stored.
            return List.Contains(image);
        }

        [Description("Returns the index of the image in the collection.")]
        public int IndexOf(Image image)
        {
            // Returns -1 when no stored reference matches, including for an original whose copy
            // was added.
            return List.IndexOf(image);
        }

        [Description("Inserts a image in the collection at a specified index.")]
        public void Insert(int index, Image image)
        {
            // Copied and colour-keyed the same way as in Add, so inserted images behave like added
            // ones.
            Bitmap bitmap = new Bitmap(image);

            if (this.owner.TransparentColor != System.Drawing.Color.Transparent)
            {
                bitmap.MakeTransparent(this.owner.TransparentColor);
            }

            List.Insert(index, bitmap);
        }

        [Description("Removes a image from the collection.")]
        public void Remove(Image image)
        {
            // CollectionBase throws ArgumentException when the reference is not found, for example
            // when given the original image that was passed to Add.
            List.Remove(image);
        }

        #endregion // Public Methods

        #region Overrides

        [Description("Handles the Insert event for the list.")]
        protected override void OnInsert(int index, object value)
        {
            // Every insert path runs through here, including the indexer set, so mixed or wrongly
            // sized images are rejected before they are stored.
            if (!(value is Image))
            {
                throw new Exception("Only images are allowed in the image list");
            }

            // The copy keeps the source's pixel size, so adding a 32x32 image to a 16x16 list
            // throws here.
            if ((value as Image).Size != owner.ImageSize)
            {
                throw new Exception("Image size does not match the image list size");
            }

            base.OnInsert(index, value);
        }

        [Description("Handles the Set event for the list.")]
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            // Applies OnInsert's type and size checks to the incoming value. The stored copy has
            // already passed through the indexer's conversion by this point.
            OnInsert(index, newValue);

            base.OnSet(index, oldValue, newValue);
        }

        #endregion // Overrides
    }
}
