using System;
using System.Collections;
using System.Drawing.Design;
using IxdaLio.Utility;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents a collection of PlugPoint objects.
	/// </summary>
	[System.ComponentModel.Editor(typeof(ExtendedCollectionEditor), typeof(UITypeEditor))]
	[ContentsHookable(false)]
	public sealed class ConnectionCollection : ExtendedCollectionBase, IList, ICollection, IEnumerable, ICloneable, IInlineSerialization
	{
		/// <summary>
		/// Null when created by the parameterless or archive constructor until DeserializeExtraData
		/// reads it back; Owner and the insert checks depend on it.
		/// </summary>
		private ConnectionPoint connectionPoint;

		public ConnectionCollection() : base(false)
		{
		}

		public ConnectionCollection(ConnectionPoint connectionPoint) : base(false)
		{
            if (connectionPoint == null)
                throw new ArgumentNullException("connectionPoint");

			this.connectionPoint = connectionPoint;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description("Constructor.")]
		private ConnectionCollection(StructuredDeserializationArchive archive) : base(archive)
		{
			// Items of a deserialized collection do not raise a refresh when one of their
			// properties changes.
			this.RaiseRefreshOnItemPropertyChanged = false;
		}

		/// <summary>
		/// Adds a plugpoint to this collection
		/// </summary>
		/// <param name="plugPoint">The plugpoint to add</param>
		public void Add(PlugPoint plugPoint)
		{
			this.List.Add(plugPoint);				
		}

		/// <summary>
		/// Returns a copy of this collection.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
            // Items go straight into InnerList so the OnInsert limit, page, duplicate and type
            // checks are skipped, and are hooked afterwards since they passed those checks when
            // first added.
            ConnectionCollection collection = (this.connectionPoint != null) ? new ConnectionCollection(this.connectionPoint) : new ConnectionCollection();
            foreach (PlugPoint plugPoint in List)
                collection.InnerList.Add(plugPoint);

            foreach (object item in collection.InnerList)
                collection.HookItem(item);

            return collection;
		}

		/// <summary>
		/// Determines whether an instance of an object is contained within this collection
		/// </summary>
		/// <param name="plugPoint">The PlugPoint object to search for</param>
		/// <returns>True if an instance is found, else false</returns>
		public bool Contains(PlugPoint plugPoint)
		{
			return this.InnerList.Contains(plugPoint);
		}

		/// <summary>
		/// Copies the elements of the collection to a typed array
		/// </summary>
		/// <param name="array">The array to copy this collection to</param>
		/// <param name="index">The starting index</param>
		public void CopyTo(PlugPoint[] array, int index)
		{
			this.InnerList.CopyTo(array, index);
		}

		/// <summary>
		/// Serializes extra data for the collection.
		/// </summary>
		[System.ComponentModel.Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData(archive);

			// The version written here must match the one SerializeExtraData writes, and the owner
			// must be read after the base data in the same order it was written.
			archive.ReadVersion(1, 0, 0, 0);

			this.connectionPoint = (archive.ReadObject() as ConnectionPoint);
		}

		public override void Dispose()
		{
			try
			{
				// Guarded so a second Dispose does not touch the field again; the finally still
				// runs the base dispose even if clearing throws.
				if (!this.Disposed)
				{
					this.connectionPoint = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}

		/// <summary>
		/// Determines the index of a PlugPoint object
		/// </summary>
		/// <param name="plugPoint">The PlugPoint object for which the index is to be determined</param>
		/// <returns>The index of the PlugPoint object, or -1 if it's not found</returns>
		public int IndexOf(PlugPoint plugPoint)
		{
			return this.InnerList.IndexOf(plugPoint);
		}

		protected override void InitializeItem(object item)
		{
			base.InitializeItem(item);

			if (item is PlugPoint)
			{
				PlugPoint pp = (item as PlugPoint);
				// Each added plug point is pointed back at the owning connection point, so the
				// link is kept from both sides.
				pp.ConnectedTo = this.Owner;
			}
		}

		/// <summary>
		/// Inserts a PlugPoint into this collection
		/// </summary>
		/// <param name="index">The index at which to insert the new object</param>
		/// <param name="plugPoint">The PlugPoint object to insert</param>
		private void Insert(int index, PlugPoint plugPoint)
		{
			// Private, so callers can only append through Add.
			this.List.Insert(index, plugPoint);
		}

		protected override void OnInsert(int index, object item)
		{
            // Checks are skipped while deserializing, because the archive restores an already
            // validated state and the owner or pages may not be set up yet.
            if (!Deserializing && item is PlugPoint)
            {
                // The count is taken before the new item is added, so with a limit of 2 the third
                // insert throws.
                if(this.Owner.ConnectionsLimit <= (MaxLimit)Count)
                    throw new Exception("Cannot add new plug point to the collection. The limit for maximum number of plug points connected to the connection point has been reached.");

                PlugPoint plugPoint = (item as PlugPoint);
                // A connection point without an owning element skips the page check.
                if (Owner.Owner != null && Owner.Owner.Page != plugPoint.Owner.Page)
                    throw new Exception("Owner of the specified plug point is not on the same Page as the element that owns the connection point to which the plug point is getting connected to");
                
                if (this.List.Contains(plugPoint))
                    throw new Exception("Specified plug point is already in this collection. Duplicates are not allowed");

                // Type compatibility is checked last, after the cheaper limit, page and duplicate
                // checks.
                if(!PlugPoint.CheckConnectionPointTypeCompatibility(plugPoint.Type, Owner.Type))
                    throw new Exception("PlugPoint and connection point types are incompatible");                       
            }

			base.OnInsert(index, item);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			
			// Runs for every list operation, so items of other types are rejected even while
			// deserializing.
			if (!(value is PlugPoint))
				throw new Exception("This collection only handles items of PlugPoint type");
		}
	
		/// <summary>
		/// Removes a PlugPoint from this collection
		/// </summary>
		/// <param name="plugPoint">The PlugPoint object to remove</param>
		public void Remove(PlugPoint plugPoint)
		{
			// Removing an item that is not present is a no-op instead of an error.
			if (this.Contains(plugPoint))
				this.List.Remove(plugPoint);
		}

		protected override void ResetItem(object item)
		{
			if (item is PlugPoint)
			{
				PlugPoint pp = (item as PlugPoint);
				// A link is only cleared if it still points here, so a plug point already moved to
				// another connection point is left alone.
				if (pp.ConnectedTo == this.Owner)
					pp.ConnectedTo = null;
			}

			base.ResetItem(item);
		}

		/// <summary>
		/// Serializes extra data for the collection.
		/// </summary>
		[System.ComponentModel.Description("Serializes extra data for the collection.")]
		protected override void SerializeExtraData(StructuredSerializationArchive archive)
		{
			base.SerializeExtraData(archive);

			archive.WriteVersion(1, 0, 0, 0);
			archive.WriteObject(this.connectionPoint);
		}

		protected override BaseObject BaseObjectOwner
		{
			get 
			{ 
				if(Owner == null)
					return null;

				// The element that owns the connection point, or null when the collection has no
				// owner.
				return Owner.Owner;
			}
		}
		
		public PlugPoint this[int index]
		{
			get
			{
				return (List[index] as PlugPoint);
			}
		}

		[System.ComponentModel.Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		public ConnectionPoint Owner
		{
			get { return this.connectionPoint; }
		}
	}
}
