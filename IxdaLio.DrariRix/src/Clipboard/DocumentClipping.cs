/*
 * Defines an abstract clipboard payload that pairs a DocumentClippingType tag with copy, cut,
 * delete and paste operations that subclasses implement against a Document. Each action has a
 * matching Can check that subclasses also supply. Serialization writes a version followed by the
 * type, and Deserialize reads both back. The archive constructor does not set the type, so a
 * clipping built that way relies on Deserialize to fill it in.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Security.Permissions;
using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Clipboard
{
	/// <summary>
	/// Base type for clipboard content that can copy, cut, delete and paste document selections.
	/// Subclasses supply the operations and clone themselves.
	/// </summary>
	[Description("Document Clipping class.")]
	public abstract class DocumentClipping : System.ICloneable, IInlineSerialization
	{
		[Description("Implements ICloneable.Clone to allow cloning of document clippings.")]
		public abstract object Clone();

		[Description("Constructor.")]
		protected DocumentClipping(DocumentClippingType type)
		{
			this.type				= type;
		}

		/// <summary>
		/// Leaves type at its default value; the type is only restored when Deserialize runs
		/// afterwards.
		/// </summary>
		[Description("Constructor.")]
		protected DocumentClipping(StructuredDeserializationArchive archive)
		{
		}

		#region Serialization
		[Description("Serializes the object using the given archive.")]
		public virtual void Serialize(StructuredSerializationArchive archive)
		{
			// The version must be written before the type, and Deserialize must read them back in
			// the same order.
			archive.WriteVersion(1, 0, 0, 0);
			// Stored as a plain int, so the numeric values of DocumentClippingType members must
			// stay the same for stored clippings to read back as the same type.
			archive.Write((int)this.type);
		}

		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			// The stored int is cast back without a range check, so an unknown value produces an
			// undefined DocumentClippingType.
			this.type				= (DocumentClippingType)(archive.ReadInt32());
		}

		/// <summary>
		/// Only stored and returned here; nothing in this class reads or sets it.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing				= false;
		[Browsable(false), Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get
			{
				return this.deserializing;
			}
			set
			{
				this.deserializing			= value;
			}
		}
		#endregion

		#region Operations on the clipping
		[Description("Checks whether copying the selections or active portions from the document is allowed.")]
		public abstract bool CanCopyFromDocument(Document document);

		[Description("Copies the selections or active portions from the document.")]
		public abstract void CopyFromDocument(Document document);

		[Description("Checks whether cutting the selections or active portions from the document is allowed.")]
		public abstract bool CanCutFromDocument(Document document);

		[Description("Cuts the selections or active portions from the document.")]
		public abstract void CutFromDocument(Document document);

		[Description("Checks whether the selections or active portions can be deleted from the document.")]
		public abstract bool CanDeleteFromDocument(Document document);

		[Description("Deletes the selections or active portions from the document.")]
		public abstract void DeleteFromDocument(Document document);

		[Description("Checks whether the clipping can be pasted to the document.")]
		public abstract bool CanPasteToDocument(Document document);

		/// <summary>
		/// The untyped ArrayList leaves it to each subclass to decide what the returned items are.
		/// </summary>
		[Description("Pastes the clipping to the document.")]
		public abstract ArrayList PasteToDocument(Document document);
		#endregion

		#region Misc
		/// <summary>
		/// Set only by the type constructor or by Deserialize, because the Type property has no
		/// setter.
		/// </summary>
		[Description("Document clipping type for this clipping.")]
		private DocumentClippingType type;
		[Description("The DocumentClippingType for this clipping.")]
		public DocumentClippingType Type
		{
			get
			{
				return this.type;
			}
		}
		#endregion
	}
}
