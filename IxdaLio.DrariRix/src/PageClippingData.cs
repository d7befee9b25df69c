using System;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The page clipping data class that is used on the clipboard to transfer pages between documents.
	/// </summary>
	[Description("Page Clipping Data class.")]
	public class PageClippingData : ICloneable, IReferenceSerialization
	{
		/// <summary>
		/// The deserializing flag.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		/// <summary>
		/// The deep copy clone object ID.
		/// </summary>
		/// <remarks>
		/// This is used to assert that we are cloning an original object to one object each. Each original object will have one over
		/// all unique deep copy clone (read-only).
		/// </remarks>
		[Description("The unique object ID for this object.")]
		private Guid objectId;

		/// <summary>
		/// The page.
		/// </summary>
		/// <remarks>
		/// This is only valid if the type is a page, else this is null.
		/// </remarks>
		[Description("The page for this clipping.")]
		private Page page;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public PageClippingData()
		{
			//init
			this.objectId = Guid.Empty;

			//static id
			this.objectId = Guid.NewGuid();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public PageClippingData(Page page)
		{
			//init
			this.objectId = Guid.Empty;

			//static id
			this.objectId = Guid.NewGuid();

			//copy page
			this.page = page.Clone() as Page;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">An archive from which to deserialize this object.</param>
		[Description("Constructor.")]
		public PageClippingData(StructuredDeserializationArchive archive)
		{
			//init
			this.objectId = Guid.Empty;
		}

		/// <summary>
		/// Implements ICloneable.Clone to allow cloning of this object.
		/// </summary>
		/// <returns>A clone of the object.</returns>
		/// <remarks>
		/// This allows cloning of shapes and proper handling of subshapes.\n
		/// This implements ICloneable::Clone.
		/// </remarks>
		[Description("Implements ICloneable.Clone to allow cloning of this object.")]
		public object Clone()
		{
			//setup clone for deep copy
			PageClippingData clone = new PageClippingData();
			// The clone gets a new object ID from the parameterless constructor and its own deep
			// copy of the page. This throws if page is null.
			clone.page = this.page.Clone() as Page;
			return clone;
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive from which to read the object.</param>
		/// <remarks>
		/// This implements IReferenceSerialization::Deserialize.
		/// </remarks>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			//deserialize
			archive.ReadVersion(1, 0, 0, 0);

			//deserialize
			this.objectId = archive.ReadGuid();
			// The object ID and page are read in the same order Serialize writes them, after the
			// version check.
			this.page = archive.ReadObject() as Page;
		}

		/// <summary>
		/// Pastes the page clipping to the given document.
		/// </summary>
		/// <param name="document">The container document.</param>
		/// <param name="index">The ref index value in which to place the shape</param>
		/// <remarks>
		/// This will paste the page clipping by inserting the page after the index position. This method will perform a deep copy of the page.
		/// </remarks>
		[Description("Pastes the page clipping to the given document.")]
		public virtual Page Paste(Document document, ref int index)
		{
			//paste
			Page insertPage = this.Page.Clone() as Page;
			// The page is cloned again for each paste, so one clipping can be pasted many times.
			// The index is moved past the new page so the next paste lands after it.
			document.Pages.Insert(index++, insertPage);

			//return page
			return insertPage;
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive of which to store the object.</param>
		/// <remarks>
		/// This implements IReferenceSerialization::Serialize.
		/// </remarks>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			//serialize
			archive.WriteVersion(1, 0, 0, 0);

			//serialize
			archive.Write(this.objectId);
			// The field order here must match Deserialize: version, object ID, then page.
			archive.WriteObject(this.page);
		}

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		/// <remarks>
		/// This is used during deserialization. This implements IReferenceSerialization.Deserializing.
		/// </remarks>
		[Description("The deserializing flag for the object.")]
		[Browsable(false)]
		public bool Deserializing
		{
			get
			{
				return this.deserializing;
			}
			set
			{
				this.deserializing = value;
			}
		}

		/// <summary>
		/// The unique object ID for the object.
		/// </summary>
		/// <remarks>
		/// This implements IReferenceSerialization.ObjectId.
		/// </remarks>
		[Description("The unique object ID for the object.")]
		[Browsable(false)]
		public Guid ObjectId
		{
			get
			{
				return this.objectId;
			}
		}

		/// <summary>
		/// The Page for this page data.
		/// </summary>
		[Description("The Page for this page data.")]
		[Hookable(false)]
		public Page Page
		{
			get
			{
				return this.page;
			}
		}
	}
}
