/*
 * Keeps a typed list of Element objects on top of CollectionBase. Each mutation made through its
 * own methods raises CollectionChanging before the change and CollectionChanged after it. All
 * event raising goes through two private helpers, which stay silent while the Deserializing flag
 * is set. Serialize writes a version, the count and then each element, and Deserialize reads that
 * same layout back straight into InnerList.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix 
{
	public sealed class SimpleElementCollection : CollectionBase, ICloneable, IList, ICollection, IEnumerable, IInlineSerialization 
	{
		/// <summary>
		/// This is the backing field for Deserializing; while it is true, both event helpers raise
		/// nothing.
		/// </summary>
		[
		Description("The deserializing flag for deserialization.")
		]
		bool deserializing;

		public event CollectionChangeEventHandler CollectionChanged;
		
		public event CollectionChangeEventHandler CollectionChanging;

		public SimpleElementCollection() {}

		public SimpleElementCollection(Element element)
		{
			this.Add(element);
		}

		/// <summary>
		/// The archive constructor leaves the list empty; the contents come from Deserialize.
		/// </summary>
		[
		Description("Constructor.")
		]
		private SimpleElementCollection(StructuredDeserializationArchive archive) {}

		public SimpleElementCollection(ICollection elements)
		{
			if(elements == null) 
				throw new ArgumentNullException("elements");
			// The typed foreach casts each item, so a non-Element item throws InvalidCastException
			// partway through, and the items before it stay added.
			foreach(Element newElement in elements)
				this.Add(newElement);
		}

		public int Add(Element element)
		{
			// Changing fires before the list is touched, so handlers see the collection as it was.
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, element);
			int ret = List.Add(element);
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, element);
			return ret;
		}

		public void AddRange(ICollection elements)
		{
			if(elements == null) 
				throw new ArgumentNullException("elements");
			foreach(Element newElement in elements)
				Add(newElement);
		}

		public new void Clear()
		{
			// An empty collection raises nothing. Otherwise one Refresh pair with a null element
			// stands for all the removed items.
			if(this.Count != 0)
			{
				RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
				base.Clear(); 
				RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
			}
		}
		/// <summary>
		/// This is a shallow copy: the new collection holds the same Element references in the same
		/// order.
		/// </summary>
		public object Clone()
		{
			SimpleElementCollection coll = new SimpleElementCollection();
			foreach(Element element in this)
				coll.Add(element);
			return coll;
		}

		public bool Contains(Element element)
		{
			return List.Contains (element);
		}

		public void CopyTo(Element[] array, int index)
		{
			List.CopyTo(array, index);
		}

		[
		Description("Deserializes the object using the given archive.")
		]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// The version must be read first, then the count, then that many objects, which is the
			// order Serialize writes them.
			archive.ReadVersion(1, 0, 0, 0);
			int count = archive.ReadInt32();
			// InnerList skips both the events and the CollectionBase hooks, so loading raises no
			// change events even when Deserializing is false.
			InnerList.Clear();
			for(int c = 0 ; c < count; ++c)
				InnerList.Add(archive.ReadObject());
		}

		public int IndexOf(Element element)
		{
			return List.IndexOf (element);
		}

		public void Insert (int index, Element element)
		{
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, element);
			List.Insert (index, element);
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, element);
		}

		public void InsertRange(int index, ICollection elements)
		{
			if(elements == null) throw new ArgumentNullException("elements");
			// The index++ keeps the input order: inserting A and B at 2 puts A at 2 and B at 3.
			foreach(Element element in elements)
				Insert(index++, element);
		}

		private void RaiseCollectionChangedEvent(CollectionChangeAction action, Element element)
		{
			if(!Deserializing && CollectionChanged != null)
			{
				CollectionChangeEventArgs args = new CollectionChangeEventArgs(action, element);
				CollectionChanged(this, args);
			}
		}

		private void RaiseCollectionChangingEvent(CollectionChangeAction action, Element element)
		{
			if(!Deserializing && CollectionChanging != null)
			{
				CollectionChangeEventArgs args = new CollectionChangeEventArgs(action, element);
				CollectionChanging(this, args);
			}
		}

		public void Remove(Element element)
		{
			// Removing an element that is not in the list does nothing and raises no events.
			if (Contains (element)) 
			{
				RaiseCollectionChangingEvent(CollectionChangeAction.Remove, element);
				List.Remove (element);
				RaiseCollectionChangedEvent(CollectionChangeAction.Remove, element);
			}
		}

		public new void RemoveAt(int index)
		{
			Element element = this[index];
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove, element);
			base.RemoveAt (index);
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, element);
		}

		public new void RemoveRange(int index, int count)
		{
			// Every pass removes at the same index because later items shift down; RemoveRange(2,
			// 3) removes the items first at 2, 3 and 4.
			for (int c = index;c < index + count; ++c) 
			{
				RemoveAt(index);
			}
		}

		[
		Description("Serializes the object using the given archive.")
		]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(Count);
			foreach(Element element in InnerList)
				archive.WriteObject(element);
		}

		[
		Description("The deserializing flag for the object."),
		Browsable(false)
		]
		public bool Deserializing
		{
			get
			{
				return deserializing;
			}
			set
			{
				deserializing = value;
			}
		}

		[
		Description("The element at the specified index.")
		]
		public Element this[int index]
		{
			get
			{
				return List[index] as Element;
			}
			set
			{
				// Changing passes the outgoing element and Changed passes the incoming one. When
				// value != old is false, no Refresh event is raised.
				Element old = this[index];
				// Index equal to Count is checked both before and after the assignment, so
				// the two checks always match.
				if(index == Count) 
					RaiseCollectionChangingEvent(CollectionChangeAction.Add, value);
				else if(old != value)
					RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, old);
				List[index] = value;
				if(index == Count)
					RaiseCollectionChangedEvent(CollectionChangeAction.Add, value);
				else if(old != value)
					RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, value);
			}
		}
	}
}
