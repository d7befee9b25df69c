using System;
using System.Collections;

namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
	/// Allocated Block Descriptor Collection class.
	/// </summary>
	[System.ComponentModel.Description( "Allocated Block Descriptor Collection class." )]
	internal sealed class AllocatedBlockDescriptorCollection : CollectionBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal AllocatedBlockDescriptorCollection()
		{
		}

		/// <summary>
		/// Adds a allocated block descriptor to the collection.
		/// </summary>
		[System.ComponentModel.Description( "Adds a allocated block descriptor to the collection." )]
		internal int Add( AllocatedBlockDescriptor descriptor )
		{
			// Returns the index the descriptor was stored at, which is the collection's current
			// count before the add.
			return List.Add( descriptor );
		}

		/// <summary>
		/// Determines if a allocated block descriptor is in the collection.
		/// </summary>
		[System.ComponentModel.Description( "Determines if a allocated block descriptor is in the collection." )]
		internal bool Contains( AllocatedBlockDescriptor descriptor )
		{
			// Matches by reference, since AllocatedBlockDescriptor does not override Equals.
			return List.Contains( descriptor );
		}

		/// <summary>
		/// The AllocatedBlockDescriptor at a specified index.
		/// </summary>
		[System.ComponentModel.Description( "The AllocatedBlockDescriptor at a specified index." )]
		internal AllocatedBlockDescriptor this[ int index ]
		{
			get
			{
				// Yields null rather than throwing if the slot holds something other than an
				// AllocatedBlockDescriptor.
				return List[ index ] as AllocatedBlockDescriptor;
			}
			set
			{
				List[ index ] = value;
			}
		}

		/// <summary>
		/// Returns the index of the allocated block descriptor in the collection.
		/// </summary>
		[System.ComponentModel.Description( "Returns the index of the allocated block descriptor in the collection." )]
		internal int IndexOf( AllocatedBlockDescriptor descriptor )
		{
			// Returns -1 when the descriptor is not in the collection; lookup is by reference.
			return List.IndexOf( descriptor );
		}

		/// <summary>
		/// Inserts a allocated block descriptor in the collection at a specified index.
		/// </summary>
		[System.ComponentModel.Description( "Inserts a allocated block descriptor in the collection at a specified index." )]
		internal void Insert( int index, AllocatedBlockDescriptor descriptor )
		{
			// Entries at and after the index shift up by one, so any index held elsewhere for them
			// goes stale.
			List.Insert( index, descriptor );
		}

		/// <summary>
		/// Removes a allocated block descriptor from the collection.
		/// </summary>
		[System.ComponentModel.Description( "Removes a allocated block descriptor from the collection." )]
		internal void Remove( AllocatedBlockDescriptor descriptor )
		{
			// Removes only the first matching reference, and the entries after it shift down by
			// one.
			List.Remove( descriptor );
		}
	}
}
