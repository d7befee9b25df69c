using System.Collections;

using IxdaLio.DrariRix.Actions;
using IxdaLio.Serialization;

using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Clipboard
{
    /// <summary>
    /// The PageClipping implementation for the DocumentClipping class type.
    /// </summary>
    [Description("Page Clipping class.")]
    public class PageClipping : DocumentClipping, ICloneable
    {
        /// <summary>
        /// The page clipping data collection of pages for this clipping.
        /// </summary>
        [Description("The page clipping data collection of pages for this clipping.")]
        private PageClippingDataCollection pages = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public PageClipping() : base(DocumentClippingType.Page)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected PageClipping(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Checks whether copying the selections or active portions from the document is allowed.
        /// </summary>
        [Description("Checks whether copying the selections or active portions from the document is allowed.")]
        public override bool CanCopyFromDocument(Document document)
        {
            // Copy, cut and delete from a document always work on the active page only.
            if (document == null)
            {
                return false;
            }

            // return as true only if page can be copied
            return PageClipping.CanCopyPage(document.ActivePage);
        }

        /// <summary>
        /// Checks whether copying the page is allowed.
        /// </summary>
        [Description("Checks whether copying the page is allowed.")]
        static public bool CanCopyPage(Page page)
        {
            if (page == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether copying the pages is allowed.
        /// </summary>
        [Description("Checks whether copying the pages is allowed.")]
        static public bool CanCopyPages(SimplePageCollection pages)
        {
            if (pages == null)
            {
                return false;
            }

            // An empty collection counts as not allowed, so the bulk operations below never create
            // an empty clipping.
            if (pages.Count == 0)
            {
                return false;
            }

            foreach (Page page in pages)
            {
                if (PageClipping.CanCopyPage(page) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks whether cutting the selections or active portions from the document is allowed.
        /// </summary>
        [Description("Checks whether cutting the selections or active portions from the document is allowed.")]
        public override bool CanCutFromDocument(Document document)
        {
            if (document == null)
            {
                return false;
            }

            // return as true only if page can be cut
            return PageClipping.CanCutPage(document.ActivePage);
        }

        /// <summary>
        /// Checks whether cutting the page is allowed.
        /// </summary>
        [Description("Checks whether cutting the page is allowed.")]
        static public bool CanCutPage(Page page)
        {
            if (page == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether cutting the pages is allowed.
        /// </summary>
        [Description("Checks whether cutting the pages is allowed.")]
        static public bool CanCutPages(SimplePageCollection pages)
        {
            if (pages == null)
            {
                return false;
            }

            if (pages.Count == 0)
            {
                return false;
            }

            foreach (Page page in pages)
            {
                if (PageClipping.CanCutPage(page) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks whether the selections or active portions can be deleted from the document.
        /// </summary>
        [Description("Checks whether the selections or active portions can be deleted from the document.")]
        public override bool CanDeleteFromDocument(Document document)
        {
            if (document == null)
            {
                return false;
            }

            // return true only if page can be deleted
            return PageClipping.CanDeletePage(document.ActivePage);
        }

        /// <summary>
		/// Checks whether deleting the page is allowed.
        /// </summary>
        [Description("Checks whether deleting the page is allowed.")]
        static public bool CanDeletePage(Page page)
        {
            if (page == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether deleting the pages is allowed.
        /// </summary>
        [Description("Checks whether deleting the pages is allowed.")]
        static public bool CanDeletePages(SimplePageCollection pages)
        {
            if (pages == null)
            {
                return false;
            }

            if (pages.Count == 0)
            {
                return false;
            }

            foreach (Page page in pages)
            {
                if (PageClipping.CanDeletePage(page) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks whether the clipping can be pasted to the document.
        /// </summary>
        [Description("Checks whether the clipping can be pasted to the document.")]
        public override bool CanPasteToDocument(Document document)
        {
			if (document == null)
            {
                return false;
            }
			
            // A clipping that was never filled, or that was cleared by a delete, has nothing to
            // paste.
            if (pages == null)
            {
                return false;
            }

            return true;
        }
		
		/// <summary>
        /// Implements ICloneable.Clone to allow cloning of document clippings.
        /// </summary>
        [Description("Implements ICloneable.Clone to allow cloning of document clippings.")]
		public override object Clone()
		{
			// A new collection is built and each data item is cloned, so the clone shares no page
			// data with the original; a null pages collection stays null in the clone.
			PageClipping clone = new PageClipping();
			if (this.pages == null)
			{
				return clone;
			}
			clone.pages = new PageClippingDataCollection();
			
			foreach (PageClippingData data in this.pages)
			{
				clone.pages.Add(data.Clone() as PageClippingData);
			}
			
			return clone;
		}

        /// <summary>
        /// Copies the selections or active portions from the document.
        /// </summary>
        [Description("Copies the selections or active portions from the document.")]
        public override void CopyFromDocument(Document document)
        {
            if (CanCopyFromDocument(document) == false)
            {
                throw new System.InvalidOperationException("Cannot copy page clipping from document");
            }
			
			CopyPage(document.ActivePage);
        }

        /// <summary>
        /// Copies the given page from the document.
        /// </summary>
        [Description("Copies the given page from the document.")]
        virtual public void CopyPage(Page page)
        {
            if (PageClipping.CanCopyPage(page) == false)
            {
                throw new System.InvalidOperationException("Cannot copy page clipping using page");
            }
			
            // Copying replaces any earlier content, so a clipping always holds the result of the
            // most recent copy.
            pages = new PageClippingDataCollection();
            pages.Add(page.GetClippingData());
        }

        /// <summary>
        /// Copies the pages.
        /// </summary>
        [Description("Copies the pages.")]
        virtual public void CopyPages(SimplePageCollection pages)
		 {
            if (PageClipping.CanCopyPages(pages) == false)
            {
                throw new System.InvalidOperationException("Cannot copy page clipping using pages");
            }
			
            this.pages = new PageClippingDataCollection();
            foreach(Page page in pages)
            {
                this.pages.Add(page.GetClippingData());
            }
        }

        /// <summary>
        /// Cuts the selections or active portions from the document.
        /// </summary>
        [Description("Cuts the selections or active portions from the document.")]
        public override void CutFromDocument(Document document)
        {
            if (CanCutFromDocument(document) == false)
            {
                throw new System.InvalidOperationException("Cannot cut page clipping from document");
            }
			
			CutPage(document.ActivePage);
        }

        /// <summary>
        /// Cuts the given page from the document.
        /// </summary>
        [Description("Cuts the given page from the document.")]
        virtual public void CutPage(Page page)
        {
            if (PageClipping.CanCutPage(page) == false)
            {
                throw new System.InvalidOperationException("Cannot cut page clipping using page");
            }
			
            // The page data is captured before the page is deleted, so the cut page can still be
            // pasted afterwards.
            pages = new PageClippingDataCollection();
            SimplePageCollection pagesToDelete = new SimplePageCollection();
            pages.Add(page.GetClippingData());
            pagesToDelete.Add(page);
            DocumentFunctionality.DeletePages(pagesToDelete);
        }

        /// <summary>
        /// Cuts the pages.
        /// </summary>
        [Description("Cuts the pages.")]
        virtual public void CutPages(SimplePageCollection pages)
        {
            if (PageClipping.CanCutPages(pages) == false)
            {
                throw new System.InvalidOperationException("Cannot cut page clipping using pages");
            }
			
            this.pages = new PageClippingDataCollection();

            foreach(Page page in pages)
            {
                this.pages.Add(page.GetClippingData());
            }
            DocumentFunctionality.DeletePages(pages);
        }

        /// <summary>
        /// Deletes the selections or active portions from the document.
        /// </summary>
        [Description("Deletes the selections or active portions from the document.")]
        public override void DeleteFromDocument(Document document)
        {
            if (CanDeleteFromDocument(document) == false)
            {
                throw new System.InvalidOperationException("Cannot delete page clipping from document");
            }
			
            DeletePage(document.ActivePage);
        }

        /// <summary>
        /// Deletes the given page from the document.
        /// </summary>
        [Description("Deletes the given page from the document.")]
        virtual public void DeletePage(Page page)
        {
            if (PageClipping.CanDeletePage(page) == false)
            {
                throw new System.InvalidOperationException("Cannot delete page clipping using page");
            }
			
            // A delete only detaches the page from its document and empties the clipping; no page
            // data is kept for a paste.
            pages = null;
            page.Document = null;
        }

        /// <summary>
        /// Deletes the pages.
        /// </summary>
        [Description("Deletes the pages.")]
        virtual public void DeletePages(SimplePageCollection pages)
        {
            if (PageClipping.CanDeletePages(pages) == false)
            {
                throw new System.InvalidOperationException("Cannot delete page clipping using pages");
            }
			
            this.pages = null;
            foreach(Page page in pages)
            {
                page.Document = null;
            }
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            base.Deserialize(archive);

			// The version is read after the base data, in the same order that Serialize writes it.
			archive.ReadVersion(1, 0, 0, 0);

            // This flag tells a null page collection apart from an empty one, so the state after a
            // delete survives a round trip.
            bool isPresent = archive.ReadBoolean();

            if ( isPresent )
            {
                int pageCount = archive.ReadInt32();
                pages = new PageClippingDataCollection();

                for ( int i = 0; i < pageCount; i++)
                {
                    pages.Add(archive.ReadObject() as PageClippingData);
                }
            }
        }

        /// <summary>
        /// Pastes the clipping to the document.
        /// </summary>
        [Description("Pastes the clipping to the document.")]
        public override ArrayList PasteToDocument(Document document)
        {
            if (CanPasteToDocument(document) == false)
            {
                throw new System.InvalidOperationException("Cannot paste page clipping to document");
            }

			// Collection change events are held back while pasting, so listeners see one change
			// for the whole batch; the finally block turns them back on even if a paste throws.
			document.Pages.DelayCollectionChangedEvent(true, true);

            // Get the starting page index
			int pageIndex = document.Pages.Count;

            ArrayList newPages = new ArrayList();
            
            try
            {
                foreach (PageClippingData pageClippingData in pages)
                {
                    newPages.Add(pageClippingData.Paste(document, ref pageIndex));
                }
            }
            finally
            {
                document.Pages.DelayCollectionChangedEvent(false, true);
            }

            return newPages;
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        [Description("Serializes the object using the given archive.")]
        public override void Serialize(StructuredSerializationArchive archive)
        {
            base.Serialize(archive);

			archive.WriteVersion(1, 0, 0, 0);

            // This write order (base data, version, presence flag, count, items) must match
            // Deserialize exactly.
            archive.Write(pages != null);

            if (pages != null)
            {
                archive.Write(pages.Count);

                foreach (PageClippingData pageClippingData in pages)
                {
                    archive.WriteObject(pageClippingData);
                }
            }
        }

        /// <summary>
        /// The PageClippingDataCollection of pages for this clipping.
        /// </summary>
        [Description("The PageClippingDataCollection of pages for this clipping.")]
        [MergableProperty(false)]
        public PageClippingDataCollection Pages
        {
            get
            {
                return pages;
            }
        }
    }
}
