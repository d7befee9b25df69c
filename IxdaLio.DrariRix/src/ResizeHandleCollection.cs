using System;
using System.ComponentModel;
using System.Drawing.Design;

using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
#region ResizeHandleCollection

	///<summary>
	///ResizeHandleCollection class for holding ResizeHandle objects.
	///</summary>
	[Editor( typeof( ExtendedCollectionEditor ), typeof( UITypeEditor ) )]
	[ContentsHookable(false)]
    public sealed class ResizeHandleCollection : ExtendedCollectionBase, ICloneable
    {
        //******************************
        //
        // Private Data Members
        //
        //******************************

		private Element        owner = null;

        ///<summary>
        ///Constructor.  Creates the collection.
        ///</summary>
        public ResizeHandleCollection( Element owner ) : base( false )
        {
			// Only this constructor requires an owner; the parameterless one leaves owner null
			// until Owner is set or data is deserialized.
			if ( owner == null )
				throw new ArgumentNullException( "owner" );

            this.owner = owner;
        }

        ///<summary>
        ///Constructor.  Creates the collection.
        ///</summary>
        public ResizeHandleCollection( ) : base( false )
        {
        }

        ///<summary>
        ///Constructor.
        ///</summary>
        [Description("Constructor.")]
        private       ResizeHandleCollection( StructuredDeserializationArchive archive ) : base( archive )
        {
            // Items loaded from an archive do not raise a refresh when their properties change.
            RaiseRefreshOnItemPropertyChanged = false;

            return;
        }

        //******************************
        //
        // Public Methods
        //
        //******************************

        ///<summary>
        ///Appends a ResizeHandle class to the collection.
        ///</summary>
        public int Add( ResizeHandle resizeHandle )
        {
            return List.Add( resizeHandle );
        }

        ///<summary>
        ///Clone data members for copy/paste operation.
        ///</summary>
        public Object Clone( )
        {
            // The clone shares the same owner element; only the handles are cloned, so
            // InitializeItem sets that owner on each copy.
            ResizeHandleCollection newResizeHandleCollection = new ResizeHandleCollection( owner );

            foreach ( ResizeHandle resizeHandle in this )
            {
                ResizeHandle newResizeHandle = (ResizeHandle)resizeHandle.Clone( );
                newResizeHandleCollection.Add( newResizeHandle );
            }

            return newResizeHandleCollection;
        }

        ///<summary>
        ///Returns whether the collection holds the specified ResizeHandle object.
        ///</summary>
        public bool Contains( ResizeHandle resizeHandle )
        {
            return List.Contains( resizeHandle );
        }

		///<summary>
		///Copies the collection items to an array starting at the specified array index.
		///</summary>
        public void CopyTo( ResizeHandle[] array, int index )
        {
            List.CopyTo( array, index );
        }

        ///<summary>
        ///Deserialize the extra data.
        ///</summary>
        [Description("Serializes extra data for the collection.")]
        protected override void DeserializeExtraData( StructuredDeserializationArchive archive )
        {
            base.DeserializeExtraData( archive );

            // The version written here must match the one SerializeExtraData writes, and owner
            // must be read in the same order it was written.
            archive.ReadVersion( 1, 0, 0, 0 );

            owner = archive.ReadObject( ) as Element;

            return;
        }

        ///<summary>
        ///Dispose data members.
        ///</summary>
        public override void Dispose( )
        {
            try
            {
                // The Disposed check keeps owner from being touched twice, and the finally still
                // runs base disposal when that block throws.
                if ( ! Disposed )
                {
                    owner = null;
                }
            }
            finally
            {
                base.Dispose( );
            }
        }
            
        ///<summary>
        ///Returns the index of a passed resizeHandle.  If it cannot be found, 
        ///returns -1.
        ///</summary>
        public int IndexOf( ResizeHandle resizeHandle )
        {
            return List.IndexOf( resizeHandle );
        }

        ///<summary>
        ///Initializes a newly added item.
        ///</summary>
        protected override void InitializeItem( object item )
        {
            base.InitializeItem( item );

            // Every added item gets this collection's owner, replacing any owner it had before.
            if ( item is ResizeHandle )
            {
				(item as ResizeHandle).SetOwner( Owner );
            }
        }
            
        ///<summary>
        ///Inserts a ResizeHandle class into a specific position in the collection.
        ///</summary>
        public void Insert( int index, ResizeHandle resizeHandle )
        {
            List.Insert( index, resizeHandle );
        }
            
        ///<summary>
        ///Called when verifying a new item.
        ///</summary>
        protected override void OnValidate( object value )
        {
            base.OnValidate( value );

            // Items of other types are rejected here, so the casts in the indexer and in foreach
            // loops always see ResizeHandle.
            if ( ! ( value is ResizeHandle ) )
                throw new Exception( "This collection only handles items of ResizeHandle type" );
        }
            
        ///<summary>
        ///Removes a ResizeHandle class from the collection.
        ///</summary>
        public void Remove( ResizeHandle resizeHandle )
        {
            // Removing a handle that is not present is a no-op rather than an error.
            if ( Contains( resizeHandle ) )
                List.Remove( resizeHandle );
        }

        ///<summary>
        ///Called when a removed item is being reset.
        ///</summary>
        protected override void ResetItem( object item )
        {
            if ( item is ResizeHandle )
            {
                ResizeHandle resizeHandle = item as ResizeHandle;

                // A handle's owner is cleared only when it still points at this collection's
                // owner, so a handle already moved elsewhere keeps its new owner.
                if ( resizeHandle.Owner == Owner )
                {
					resizeHandle.SetOwner( null );
                }
            }

            base.ResetItem( item );
        }

        ///<summary>
        ///Serializes the extra data.
        ///</summary>
        [Description("Serializes extra data for the collection.")]
        protected override void SerializeExtraData( StructuredSerializationArchive archive )
        {
            base.SerializeExtraData( archive );

            archive.WriteVersion( 1, 0, 0, 0 );

            archive.WriteObject( owner );

            return;
        }

        //******************************
        //
        // Public Properties
        //
        //******************************

		protected override BaseObject BaseObjectOwner
		{
			get
			{
				return Owner;
			}
		}

        ///<summary>
        ///Retrieves the ResizeHandle at a given index.
        ///</summary>
        public ResizeHandle this[int index]
        {
            get
            {
                return List[ index ] as ResizeHandle;
            }
            set
            {
                List[ index ] = value;
            }
        }

		///<summary>
		///Sets/Gets the element owning this collection and its items.
		///</summary>
		[Recordable(false)]
		[Hookable(false)]
		[Browsable(false)]
		public Element Owner
		{
			get
			{
				return owner;
			}
			set
			{
				// Setting the same owner again does nothing; a new owner is pushed to every handle
				// so items and collection stay in step.
				if ( owner != value )
				{
					owner = value;

					foreach ( ResizeHandle resizeHandle in this )
					{
						resizeHandle.Owner = owner;
					}
				}
			}
		}
    }
#endregion
}
