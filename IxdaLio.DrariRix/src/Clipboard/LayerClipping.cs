using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix.Actions;
using IxdaLio.Serialization;
using IxdaLio.Utility;
using IxdaLio.Registrar;


namespace IxdaLio.DrariRix.Clipboard
{
	/// <summary>
	/// The clipping class representing layers being copied between documents.
	/// </summary>
	[Description("Layer Clipping class.")]
	public class LayerClipping : DocumentClipping, ICloneable
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		[Description("Constructor.")]
		public LayerClipping() : base(DocumentClippingType.Layer)
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected LayerClipping(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Checks whether copying the selections or active portions from the document is allowed.
		/// </summary>
		[Description("Checks whether copying the selections or active portions from the document is allowed.")]
		public override bool CanCopyFromDocument(Document document)
		{
			// Layer clippings never copy, cut or delete from a document's selection; callers must
			// use the layer-based methods below.
			return false;
		}
		/// <summary>
		/// Checks whether copying the layer is allowed.
		/// </summary>
		[Description("Checks whether copying the layer is allowed.")]
		public static bool CanCopyLayer(Layer layer)
		{
			if (layer == null)
			{
				return false;
			}
			// Copying needs only a non-null layer; locked layers can still be copied, unlike cut
			// and delete.
			return true;
		}
		/// <summary>
		/// Checks whether copying the layers is allowed.
		/// </summary>
		[Description("Checks whether copying the layers is allowed.")]
		public static bool CanCopyLayers(SimpleLayerCollection layers)
		{
			if (layers == null)
			{
				return false;
			}
			// An empty collection is refused, so a copy always holds at least one layer.
			if (layers.Count == 0)
			{
				return false;
			}
			// One layer that fails the check refuses the whole set, so nothing is copied in part.
			foreach (Layer layer in layers)
			{
				if (!CanCopyLayer(layer))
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
			return false;
		}
		/// <summary>
		/// Checks whether cutting the layer is allowed.
		/// </summary>
		[Description("Checks whether cutting the layer is allowed.")]
		public static bool CanCutLayer(Layer layer)
		{
			if (layer == null)
			{
				return false;
			}
			else if (layer.Locked)
			{
				// Locked layers cannot be cut or deleted because both remove the layer from its
				// page.
				return false;
			}
			return true;
		}
		/// <summary>
		/// Checks whether cutting the layers is allowed.
		/// </summary>
		[Description("Checks whether cutting the layers is allowed.")]
		public static bool CanCutLayers(SimpleLayerCollection layers)
		{
			if (layers == null)
			{
				return false;
			}
			if (layers.Count == 0)
			{
				return false;
			}
			foreach (Layer layer in layers)
			{
				if (!CanCutLayer(layer))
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
			return false;
		}
		/// <summary>
		/// Checks whether deleting the layer is allowed.
		/// </summary>
		[Description("Checks whether deleting the layer is allowed.")]
		public static bool CanDeleteLayer(Layer layer)
		{
			if (layer == null)
			{
				return false;
			}
			else if (layer.Locked)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Checks whether deleting the layers is allowed.
		/// </summary>
		[Description("Checks whether deleting the layers is allowed.")]
		public static bool CanDeleteLayers(SimpleLayerCollection layers)
		{
			if (layers == null)
			{
				return false;
			}
			if (layers.Count == 0)
			{
				return false;
			}
			foreach (Layer layer in layers)
			{
				if (!CanDeleteLayer(layer))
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
			// Pasting goes to the document's active page; a document with no active page cannot be
			// pasted into.
			return CanPasteToPage(document.ActivePage);
		}
		/// <summary>
		/// Checks whether the clipping can be pasted to the page.
		/// </summary>
		[Description("Checks whether the clipping can be pasted to the page.")]
		public virtual bool CanPasteToPage(Page page)
		{
			if (page == null)
			{
				return false;
			}
			else if (page.Document == null)
			{
				return false;
			}
			else if (layers == null)
			{
				// A clipping that has never been filled, or was cleared by a delete, has nothing
				// to paste.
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
			LayerClipping clip = new LayerClipping();
			if (this.layers != null)
			{
				// Each layer's data is cloned, so changes to the copy do not reach this clipping.
				clip.layers = new LayerClippingDataCollection();
				foreach (LayerClippingData layerData in this.layers)
				{
					clip.layers.Add(layerData.Clone() as LayerClippingData);
				}
			}
			return clip;
		}
		/// <summary>
		/// Copies the selections or active portions from the document.
		/// </summary>
		[Description("Copies the selections or active portions from the document.")]
		public override void CopyFromDocument(Document document)
		{
			throw new InvalidOperationException("Cannot copy layer clipping from document");
		}
		/// <summary>
		/// Copies the given layer from the document.
		/// </summary>
		[Description("Copies the given layer from the document.")]
		public virtual void CopyLayer(Layer layer)
		{
			if (!CanCopyLayer(layer))
			{
				throw new InvalidOperationException("Cannot copy layer clipping using layer");
			}
			// Each copy replaces any earlier contents instead of adding to them.
			this.layers = new LayerClippingDataCollection();
			this.layers.Add(layer.GetClippingData());
		}
		/// <summary>
		/// Copies the layers.
		/// </summary>
		[Description("Copies the layers.")]
		public virtual void CopyLayers(SimpleLayerCollection layers)
		{
			if (!CanCopyLayers(layers))
			{
				throw new InvalidOperationException("Cannot copy layer clipping using layers");
			}
			this.layers = new LayerClippingDataCollection();
			foreach (Layer layer in layers)
			{
				this.layers.Add(layer.GetClippingData());
			}
		}
		/// <summary>
		/// Cuts the selections or active portions from the document.
		/// </summary>
		[Description("Cuts the selections or active portions from the document.")]
		public override void CutFromDocument(Document document)
		{
			throw new InvalidOperationException("Cannot cut layer clipping from document");
		}
		/// <summary>
		/// Cuts the given layer from the document.
		/// </summary>
		[Description("Cuts the given layer from the document.")]
		public virtual void CutLayer(Layer layer)
		{
			if (!CanCutLayer(layer))
			{
				throw new InvalidOperationException("Cannot cut layer clipping using layer");
			}
			this.layers = new LayerClippingDataCollection();
			SimpleLayerCollection remove = new SimpleLayerCollection();
			// Clipping data is taken before the delete, while the layer still belongs to its page.
			this.layers.Add(layer.GetClippingData());
			remove.Add(layer);
			PageFunctionality.DeleteLayers(remove);
		}
		/// <summary>
		/// Cuts the layers.
		/// </summary>
		[Description("Cuts the layers.")]
		public virtual void CutLayers(SimpleLayerCollection layers)
		{
			if (!CanCutLayers(layers))
			{
				throw new InvalidOperationException("Cannot cut layer clipping using layers");
			}
			this.layers = new LayerClippingDataCollection();
			foreach (Layer layer in layers)
			{
				this.layers.Add(layer.GetClippingData());
			}
			// Delete runs only after every layer's data has been taken, so the clipping has a full
			// copy.
			PageFunctionality.DeleteLayers(layers);
		}
		/// <summary>
		/// Deletes the selections or active portions from the document.
		/// </summary>
		[Description("Deletes the selections or active portions from the document.")]
		public override void DeleteFromDocument(Document document)
		{
			throw new InvalidOperationException("Cannot delete layer clipping from document");
		}
		/// <summary>
		/// Deletes the given layer from the document.
		/// </summary>
		[Description("Deletes the given layer from the document.")]
		public virtual void DeleteLayer(Layer layer)
		{
			if (!CanDeleteLayer(layer))
			{
				throw new InvalidOperationException("Cannot delete layer clipping using layer");
			}
			// Deleting clears the clipping, so a later paste of it is refused.
			this.layers = null;
			// Setting Page to null takes the layer off its page.
			layer.Page = null;
		}
		/// <summary>
		/// Deletes the layers.
		/// </summary>
		[Description("Deletes the layers.")]
		public virtual void DeleteLayers(SimpleLayerCollection layers)
		{
			if (!CanDeleteLayers(layers))
			{
				throw new InvalidOperationException("Cannot delete layer clipping using layers");
			}
			this.layers = null;
			foreach (Layer layer in layers)
			{
				layer.Page = null;
			}
		}
		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize (archive);
			// Reads the version written by Serialize; the order of reads must match the order of
			// writes there.
			archive.ReadVersion(1, 0, 0, 0);
			// The flag says whether the layer collection existed, so a null collection stays null
			// after reading.
			if (archive.ReadBoolean())
			{
				int count = archive.ReadInt32();
				this.layers = new LayerClippingDataCollection();
				for (int i = 0; i < count; i++)
				{
					this.layers.Add(archive.ReadObject() as LayerClippingData);
				}
			}
		}
		/// <summary>
		/// Pastes the clipping to the document.
		/// </summary>
		[Description("Pastes the clipping to the document.")]
		public override ArrayList PasteToDocument(Document document)
		{
			if (!CanPasteToDocument(document))
			{
				throw new InvalidOperationException("Cannot paste layer clipping to document");
			}
			// Pasting to a document always starts at index 0; PasteToPage moves the index forward
			// through ref as each layer is placed.
			int index = 0;
			return PasteToPage(document.ActivePage, ref index);
		}
		/// <summary>
		/// Pastes the clipping to the page.
		/// </summary>
		[Description("Pastes the clipping to the page.")]
		public virtual ArrayList PasteToPage(Page page, ref int index)
		{
			if (!CanPasteToPage(page))
			{
				throw new InvalidOperationException("Cannot paste layer clipping to page");
			}
			// Collection-changed events are held back while layers are added and then raised on
			// release, and the finally block releases them even if a paste throws.
			page.Layers.DelayCollectionChangedEvent(true, true);
			ArrayList list = new ArrayList();
			try
			{
				foreach (LayerClippingData layerData in this.layers)
				{
					list.Add(layerData.Paste(page, ref index));
				}
			}
			finally
			{
				page.Layers.DelayCollectionChangedEvent(false, true);
			}
			return list;
		}
		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize (archive);
			archive.WriteVersion(1, 0, 0, 0);
			// Writes a presence flag and then the count, so Deserialize can tell an empty
			// collection from a null one.
			archive.Write(this.layers != null);
			if (this.layers != null)
			{
				archive.Write(this.layers.Count);
				foreach (LayerClippingData layerData in this.layers)
				{
					archive.WriteObject(layerData);
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// The LayerClippingDataCollection of layers for this clipping.
		/// </summary>
		[Description("The LayerClippingDataCollection of layers for this clipping.")]
		[MergableProperty(false)]
		public LayerClippingDataCollection Layers
		{
			get
			{
				return this.layers;
			}
		}
		/// <summary>
		/// The layer clipping data collection of layers for this clipping.
		/// </summary>
		[Description("The layer clipping data collection of layers for this clipping.")]
		private LayerClippingDataCollection layers;
		#endregion
	}
}
