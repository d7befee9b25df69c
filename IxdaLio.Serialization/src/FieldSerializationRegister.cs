/*
 * Maps field names to small integer codes given out in first-seen order, and maps codes back to
 * names.
 */
using System;
using System.Collections;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// Summary description for FieldSerializationRegister.
	/// </summary>
	[Serializable]
	public sealed class FieldSerializationRegister
	{
		/// <summary>
		/// Keys are kept sorted by name, but the values are insertion codes, so key order and code
		/// order differ.
		/// </summary>
		SortedList dictionary = new SortedList();

		public int Add( string fieldName )
		{
			// Find the hashcode if it already exists.
			if( this.dictionary.ContainsKey( fieldName ) )
			{
				return (int)this.dictionary[ fieldName ];
			}

			// Codes come from Count: Add("b") gives 0, Add("a") gives 1, and Add("b") again
			// returns 0; after Clear, numbering restarts at 0.
			int code = this.Count;

			this.dictionary[ fieldName ] = code;

			return code;
		}

		public void Clear()
		{
			this.dictionary.Clear();
		}

		public int Count
		{
			get
			{
				return this.dictionary.Count;
			}
		}

		public int GetFieldHashCode( string fieldName )
		{
			// For an unregistered name the indexer yields null, and the unboxing cast throws.
			return (int)this.dictionary[ fieldName ];
		}

		public string GetFieldName( int hashCode )
		{
			// Linear search by value; an unknown code gives null.
			int index = this.dictionary.IndexOfValue( hashCode );
			return index < 0 ? null : (string)this.dictionary.GetKey( index );
		}
	}
}
