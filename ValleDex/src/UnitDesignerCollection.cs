/*
 * Keeps the UnitDesigner items of one Element in a typed, lockable list. Unnamed items added
 * through Add or Insert get a name built from their type name plus a counter. InitializeItem links
 * each item to the owner, copies the owner's ProcessUnitID when the owner is an IProcessUnit, and
 * stores the item's index as its UnitDesignerID. While Locked is true, inserts, removals,
 * replacements and clears throw, and the IList size and read-only flags report true. Serialize
 * writes the items and then the owner and lock state; Deserialize reads them back in that order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using DorvoTec;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace ValleDex
{
    [Editor(typeof(UnitDesignerCollectionEditor), typeof(UITypeEditor))]
    public sealed class UnitDesignerCollection : ExtendedCollectionBase, IList,
	ICollection, IEnumerable, ICloneable, IInlineSerialization
	{
		#region Initialization
		
		private bool locked = false;
		private Element owner = null;

		/// <summary>
		/// An owner is required here. The parameterless and archive constructors leave owner null
		/// until it is assigned or read from the archive.
		/// </summary>
		public UnitDesignerCollection(Element owner) : base(true)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			this.owner = owner;
		}

		[Description("Constructor.")]
		private UnitDesignerCollection(StructuredDeserializationArchive archive) : base(archive)
		{
			this.RaiseRefreshOnItemPropertyChanged = true;
		}

		public UnitDesignerCollection() : base(true)
		{
			this.RaiseRefreshOnItemPropertyChanged = true;
		}
		#endregion

		#region UnitDesignerCollection methods

		public int Add(UnitDesigner unitDesigner)
		{
			// The item is added before it is named, so its own empty name joins the names checked.
			// A generated name is never empty, so the two cannot collide.
			int itemIndex = this.List.Add(unitDesigner);

			if (unitDesigner.Name.Length == 0)
				unitDesigner.Name = this.GenerateUniqueName(unitDesigner);

			return itemIndex;
		}

		public Object Clone() 
		{
			// The copy starts unlocked so that OnInsert accepts the cloned items. The source's
			// lock is applied only after every item is in. The copy shares the same owner.
			UnitDesignerCollection cpoints = new UnitDesignerCollection(this.owner);
			cpoints.Locked = false;

			foreach (object e in this)
			{
				UnitDesigner cpoint = (UnitDesigner)((UnitDesigner)e).Clone();
				cpoints.Add(cpoint);
			}

			cpoints.Locked = this.Locked;
			return cpoints;
		}

		public bool Contains(UnitDesigner unitDesigner)
		{
			return this.List.Contains(unitDesigner);
		}

		public bool Contains(String name)
		{
			for (int index = 0; index < this.Count; ++index)
				if (this[index].Name == name)
					return true;
			return false;
		}

		public void CopyTo(UnitDesigner[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// Items go straight into InnerList. Each item is hooked only after the extra data,
			// including owner and lock, has been read.
			archive.ReadVersion(1, 0, 0, 0);

			Int32 count = archive.ReadInt32();

			this.InnerList.Clear();
			for (int index = 0; index < count; ++index)
				this.InnerList.Add(this.MapDeserializedObject(archive.ReadObject()));

			this.DeserializeExtraData(archive);

			foreach (object point in this.InnerList)
				this.HookItem(point);
		}

		[Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData(archive);

			int version = archive.ReadVersion(1, 0, 0, 1);

			this.owner = archive.ReadObject() as Element;
			if (version < DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				this.locked = false;
			}
			else
			{
				this.locked = archive.ReadBoolean();
			}
		}

		public override void Dispose()
		{
			try
			{
				if (!this.Disposed)
				{
					this.owner = null;
				}
			}
			finally
			{
				// Runs through finally, so the base disposal happens in every case.
				base.Dispose();
			}
		}

		private string GenerateUniqueName(UnitDesigner unitDesigner)
		{
			if (unitDesigner == null)
				throw new ArgumentNullException("unitDesigner");

			// create a list of names present in this collection
			Hashtable found = new Hashtable();

			for (int index = 0; index < this.Count; ++index)
			{
				// Repeated names are skipped, because Hashtable.Add throws on a duplicate key.
				if (!found.Contains(this[index].Name))
					found.Add(this[index].Name, null);
			}

			// generate a unique name

			// add name base first
			string baseName = unitDesigner.GetType().Name;
			// The counter starts at 1 and stops at the first free name. If UnitDesigner1 and
			// UnitDesigner2 exist, a UnitDesigner item gets UnitDesigner3. If only UnitDesigner2
			// exists, it gets UnitDesigner1.
			int itemTypeCounter = 1;
			string itemName = String.Empty;
			do	//generate name base with added number
			{
				itemName = baseName + itemTypeCounter.ToString();
				++itemTypeCounter;
			}
			while (found.ContainsKey(itemName));

            return itemName;
        }

        public int IndexOf(UnitDesigner unitDesigner)
		{
			return this.List.IndexOf(unitDesigner);
		}

		protected override void InitializeItem(Object item) 
		{
			base.InitializeItem(item);
            if (item is UnitDesigner)
            {
                UnitDesigner unitDesigner = item as UnitDesigner;
                unitDesigner.SetOwner(this.Owner);
                // The ProcessUnitID is taken from the owner only when the owner implements
                // IProcessUnit.
                IProcessUnit processUnit = this.Owner as IProcessUnit;
                if (processUnit != null)
                    unitDesigner.ProcessUnitID = processUnit.ProcessUnitID;
                // This is the item's index at this moment, or -1 if IndexOf doesn't find it.
                // Nothing in this class renumbers the IDs when items shift later.
                unitDesigner.UnitDesignerID = this.IndexOf(unitDesigner);
                if (unitDesigner.Name.Length == 0)
                    unitDesigner.Name = this.GenerateUniqueName(unitDesigner);
            }
		}

		public void Insert(int index, UnitDesigner unitDesigner) 
		{
			this.List.Insert(index, unitDesigner);

			if (unitDesigner.Name.Length == 0)
				unitDesigner.Name = this.GenerateUniqueName(unitDesigner);

		}

		/// <summary>
		/// The clear, insert, remove and set hooks all throw while Locked is true.
		/// </summary>
		protected override void OnClear() 
		{
			if (this.Locked)
				throw(new Exception("This collection is in locked state and therefore contained items are not allowed to be removed"));
			base.OnClear();
		}

		protected override void OnInsert(int index, Object item) 
		{
			if (this.Locked)
				throw(new Exception("This collection is in locked state and therefore new items are not allowed to be added"));
			base.OnInsert(index, item);
		}

		protected override void OnRemove(int index, Object item) 
		{
			if (this.Locked)
				throw(new Exception("This collection is in locked state and therefore contained items are not allowed to be removed"));
			base.OnRemove(index, item);
		}

		protected override void OnSet(int index, Object oldItem, Object newItem) 
		{
			if (this.Locked)
				throw(new Exception("This collection is in locked state and therefore new items are not allowed to be added"));
			base.OnSet(index, oldItem, newItem);
		}

		protected override void OnValidate(Object value) 
		{
			base.OnValidate(value);
			if (!(value is UnitDesigner))
				throw (new Exception("This collection only handles items of UnitDesigner type"));
		}

		public void Remove(UnitDesigner unitDesigner)
		{
			// Removing an item that is not in the collection does nothing.
			if (this.Contains(unitDesigner))
				this.List.Remove(unitDesigner);
		}

		protected override void ResetItem(object item)
		{
			if (item is UnitDesigner)
			{
				UnitDesigner unitDesigner = item as UnitDesigner;
				// The item is detached only if it still points at this owner, so an item already
				// moved to another element keeps its new owner.
				if (unitDesigner.Owner == this.Owner)
					unitDesigner.SetOwner(null);
			}
			base.ResetItem(item);
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// The count and the objects must come before the extra data to match the read order in
			// Deserialize.
			archive.WriteVersion(1, 0, 0, 0);

			// serialize all unit designers
			archive.Write(this.Count);

			foreach (UnitDesigner unitDesigner in this.InnerList)
					archive.WriteObject(unitDesigner);

			this.SerializeExtraData(archive);
		}

		[Description("Serializes extra data for the collection.")]
		protected override void SerializeExtraData(StructuredSerializationArchive archive)
		{
			base.SerializeExtraData(archive);

			archive.WriteVersion(1, 0, 0, 1);
			archive.WriteObject(this.owner);
			archive.Write(this.Locked);
		}

		#endregion

		#region UnitDesignerCollection properties

		protected override BaseObject BaseObjectOwner
		{
			get
			{
				return this.Owner;
			}
		}

		public UnitDesigner this[string name]
		{
			get
			{
				// Returns the first item with a matching name, or null when none matches.
				for (int index = 0; index < this.Count; ++index)
				{
					UnitDesigner unitDesigner = (UnitDesigner)(this[index]);
					if (unitDesigner.Name == name)
						return unitDesigner;
				}
				return null;
			}
		}

		public UnitDesigner this[int index]
		{
			get
			{
				return this.List[index] as UnitDesigner;
			}

			set
			{
				if (this.Locked)
					throw(new Exception("Cannot modify the collection - it is in locked state."));

				this.List[index] = value;
			}
		}

		[
		Description("Flag that specifies whether the collection is in a locked state. When a collection is locked then all contained connection points are prevented from being removed and new elements are prevented from being added to the collection."), 
		Category("Behavior"), 
		Recordable(true),
		DefaultValue(false)
		]
		public bool Locked
		{
			get
			{
				return this.locked;
			}
			set
			{
				// Change events fire only when the value actually changes.
				if (this.locked != value)
				{
					this.RaisePropertyChangingEvent("Locked");
					this.locked = value;
					this.RaisePropertyChangedEvent("Locked");
				}
			}
		}

		[
		Hookable(false),
		Browsable(false),
		Recordable(false)
		]
		public IxdaLio.DrariRix.Element Owner
		{
			get	
			{
				return this.owner;
			}
			set
			{
				// A new owner is pushed to every item; assigning the current owner does nothing.
				if (this.owner != value)
				{
					this.owner = value;

					// set the collection's owner on each item
					foreach (UnitDesigner unitDesigner in this)
						unitDesigner.SetOwner(this.owner);
				}
			}
		}


		#endregion

		#region IList properties implementation
		/// <summary>
		/// While locked, IList callers see the collection as both fixed-size and read-only.
		/// </summary>
		bool IList.IsFixedSize
		{
			get 
			{
				return (this.InnerList.IsFixedSize || this.Locked);
			}
		}

		bool IList.IsReadOnly
		{
			get 
			{
				return (this.InnerList.IsReadOnly || this.Locked);
			}
		}

		#endregion
     
    }
}
