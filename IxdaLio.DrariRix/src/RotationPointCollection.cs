using System;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// This class implements a collection of <see cref="RotationPoint">RotationPoint</see> objects.
    /// It provides more functionality than a generic collection
    /// such the notification of changes with the owner of the collection.
	/// </summary>
    [ContentsHookable(false)]
    [Editor(typeof(IxdaLio.DrariRix.Design.ExtendedCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public sealed class RotationPointCollection : ExtendedCollectionBase, ICloneable
	{
		#region Attributes

        private Element owner = null;

        #endregion Attributes		

		#region Constructors
        
        /// <summary>Constructor.</summary>
        /// <param name="owner">The owner of the element. It Cannot be NULL.</param>
        /// <exception cref="System.ArgumentNullException">The owner is null.</exception>
        public RotationPointCollection(Element owner)
            :base(false)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            
            this.owner = owner;
        }

        /// <summary>Constructor.</summary>
        [Description("Constructor.")]
        private RotationPointCollection(StructuredDeserializationArchive archive)
            : base(archive)
        {
            // A collection rebuilt from an archive gets its owner later in DeserializeExtraData,
            // so it has no owner until that runs.
            this.RaiseRefreshOnItemPropertyChanged = false;
        }

        /// <summary>Constructor</summary>
        public RotationPointCollection()
            : base(false)
        {
            // Without an owner, points added here get a null owner until Owner is assigned.
            this.RaiseRefreshOnItemPropertyChanged = false;
        }
		
		#endregion Constructors

        #region New Methods

        /// <summary>Adds a rotationPoint to the end of the list</summary>
        /// <param name="rotationPoint">An object of type RotationPoint.</param>
        /// <returns>Returns the index the rotationPoint is inserted at.</returns>
        public int Add(RotationPoint rotationPoint)
        {
            return List.Add(rotationPoint);
        }   
        
        public object Clone()
        {
            // The clone shares the same owner element, but every point is cloned deeply. Adding
            // each copy through Add lets InitializeItem set its owner.
            RotationPointCollection clone = new RotationPointCollection(owner);
            RotationPoint localRotationPoint;
            
            foreach (RotationPoint rotationPoint in this)
            {
                localRotationPoint = (RotationPoint) rotationPoint.Clone();
                clone.Add(localRotationPoint);
            }
            
            return clone;
        }

        /// <summary>Checks to see if a rotationPoint is already added to the collection.</summary>
        /// <param name="rotationPoint">An object of type RotationPoint</param>
        /// <returns>True if the rotationPoint is contained in the collection</returns>
        public bool Contains(RotationPoint rotationPoint)
        {
            return List.Contains(rotationPoint);
        }

        /// <summary>Copies the collection to an array of RotationPoint objects.</summary>
        /// <param name="array">An array of RotationPoint objects.</param>
        /// <param name="index">The index in the array to start copying to.</param>
        public void CopyTo(RotationPoint[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>Deserializes extra data for the collection.</summary>
        [Description("Serializes extra data for the collection.")]
        protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
        {
        	base.DeserializeExtraData(archive);

            archive.ReadVersion(1, 0, 0, 0);

        	// The "as" cast leaves the owner null when the archive holds no Element. This must
        	// match the order written by SerializeExtraData: base data, then version, then owner.
        	owner = archive.ReadObject() as Element;
        }

        /// <summary>Dispose this object.</summary>
		public override void Dispose()
		{
			try
			{
				// Disposed guards against clearing state twice. The base Dispose still always runs
				// through the finally block.
				if(!Disposed)
				{
                    owner = null;
				}
			}

			finally
			{
				// Call the parent's dispose.
				base.Dispose();
			}
		}

        /// <summary>Returns the index of a rotationPoint in the collection.  If not found, returns -1</summary>
        /// <param name="rotationPoint">An object of type RotationPoint</param>
        /// <returns>
        /// The index of the rotationPoint in the collection, or -1 if not found.
        /// </returns>
        public int IndexOf(RotationPoint rotationPoint)
        {
            return List.IndexOf(rotationPoint);
        }

        protected override void InitializeItem(object item)
        {
            base.InitializeItem(item);

            // The type check allows for items that reach this method without passing OnValidate.
            if (item is RotationPoint)
            {
                ((RotationPoint)item).SetOwner(Owner);
            }
        }

        /// <summary>Inserts a rotationPoint into the collection at the specified index</summary>
        /// <param name="index">The zero-based index to insert the item at.</param>
        /// <param name="rotationPoint">and object of type RotationPoint</param> 
        public void Insert(int index, RotationPoint rotationPoint)
        {
            List.Insert(index, rotationPoint);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);

            // Rejects every non-RotationPoint value, including null, so the typed indexer and the
            // foreach casts in this class can always cast items to RotationPoint.
            if (!(value is RotationPoint))
            {
                throw new Exception("This collection only handles items of RotationPoint type");
            }
        }

        /// <summary>Removes a rotationPoint from the the collection</summary>
        /// <param name="rotationPoint">The rotationPoint to remove.</param>
        public void Remove(RotationPoint rotationPoint)
        {
            // Remove on a missing point does nothing and does not throw, so ResetItem runs only
            // for points that are actually in the list.
            if (Contains(rotationPoint))
            {
                List.Remove(rotationPoint);
            }
        }

        protected override void ResetItem(object item)
        {
            if (item is RotationPoint)
            {
                RotationPoint localRotationPoint = item as RotationPoint;

                // Only clear the owner if it is still this collection's owner. A point that
                // another element has already claimed keeps its new owner.
                if (localRotationPoint.Owner == Owner)
                {
                    localRotationPoint.SetOwner(null);
                }
            }

            base.ResetItem(item);
        }

        /// <summary>Serializes extra data for the collection.</summary>
        [Description("Serializes extra data for the collection.")]
        protected override void SerializeExtraData(StructuredSerializationArchive archive)
        {
        	base.SerializeExtraData(archive);
        	
        	// The version is written before the owner so that DeserializeExtraData can read the
        	// same version and then the owner.
        	archive.WriteVersion(1, 0, 0, 0);
        	archive.WriteObject(owner);
        }
        
        #endregion New Methods

        #region Overridden Methods

        /// <summary>Gets the owner of the parent owner.</summary>
        protected override BaseObject BaseObjectOwner
        {
            get{return Owner;}
        }      

        #endregion Overridden Methods

        #region Properties

        /// <summary>Gets or sets the RotationPoint at the specified index.</summary>
        /// <value>An RotationPoint.</value>
        public RotationPoint this[int index]
        {
            // Returns null if the slot holds something other than a RotationPoint.
            get{return List[index] as RotationPoint;}
            set{List[index] = value;}
        }   
   
        /// <summary>This is the owner of the Element.</summary>
        [Browsable(false)]
        [Recordable(false)]
        [Hookable(false)]
        public Element Owner
        {
            get{return owner;}
            set
            {
                if (owner != value)
                {
                    owner = value;
                    
                    // Pass the new owner down to every point so that no point keeps the previous
                    // element. The inequality check above skips this loop when the same owner is
                    // assigned again.
                    foreach(RotationPoint rotationPoint in this)
                    {
                        rotationPoint.Owner = owner;
                    }
                }
            }
        }

        #endregion Properties
    }
}
