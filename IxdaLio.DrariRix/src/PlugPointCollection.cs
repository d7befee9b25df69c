using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Design;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
	#region TimerEventArgs class
	/// <summary>
	/// Event arguments associated with timers for an element object.
	/// </summary>
	public class TimerEventArgs: System.EventArgs
	{
		/// <summary>
		/// The signal time.
		/// </summary>
		public readonly DateTime SignalTime;
		/// <summary>
		/// The name of the timer.
		/// </summary>
		public readonly string TimerName;

		/// <summary>
		/// Default Constructor.
		/// </summary>
		private TimerEventArgs()
		{
			// The private default constructor leaves the name empty and stamps the current time;
			// callers must supply both through the public constructor.
			this.TimerName = "";
			this.SignalTime = DateTime.Now;
		}

		/// <summary>
		/// Constructor. Takes the name of the timer; and the current time of the call as args.			
		/// </summary>
		public TimerEventArgs(string timerName, DateTime signalTime)
		{
			this.TimerName = timerName;
			this.SignalTime = signalTime;
		}
	}
	#endregion // TimerEventArgs class
}

namespace IxdaLio.DrariRix
{
	#region PlugPointCollection class
	/// <summary>
	/// Editing in the property grid goes through the extended collection editor rather than the
	/// stock one.
	/// </summary>
	[Editor(typeof(ExtendedCollectionEditor), typeof(UITypeEditor))]
	public sealed class PlugPointCollection : ExtendedCollectionBase, ICloneable, IInlineSerialization
	{
		/// <summary>
		/// Null when built through the parameterless constructor or after Dispose; items then get a
		/// null owner on insert.
		/// </summary>
		private Element owner;

		/// <summary>
		/// Constructor. Takes the owner object as a parameter
		/// </summary>
		public PlugPointCollection(Element owner) : base(true)
		{
			// Only this constructor rejects a null owner; the parameterless one leaves it unset.
			if ( null == owner )
				throw new ArgumentNullException("owner");
			this.owner = owner;
		}

		/// <summary>
		/// Constructor. Takes no parameters
		/// </summary>
		public PlugPointCollection() : base(true)
		{
		}

		[Description("Constructor.")]
		private PlugPointCollection(StructuredDeserializationArchive archive) : base (archive)
		{
			// Only a collection rebuilt from an archive turns on refresh when an item property
			// changes.
			RaiseRefreshOnItemPropertyChanged = true;
		}

		#region Methods
		/// <summary>
		/// Add a PlugPoint
		/// </summary>
		public int Add(PlugPoint plugPoint)
		{
			return List.Add(plugPoint);
		}

		/// <summary>
		/// Deep copies the object.
		/// </summary>
		public object Clone()
		{
			// The clone shares the same owner, so InitializeItem points every cloned plug point at
			// that owner.
			PlugPointCollection clonedCollection = (this.owner != null) ? new PlugPointCollection(this.owner) : new PlugPointCollection();

			PlugPoint clonedPlugPoint;
			foreach (PlugPoint plugPoint in this)
			{
				clonedPlugPoint = (PlugPoint)plugPoint.Clone();
				clonedCollection.Add(clonedPlugPoint);
			}
			return clonedCollection;
		}

		/// <summary>
		/// Check if the collection contains a PlugPoint
		/// </summary>
		public bool Contains(PlugPoint plugPoint)
		{
			return List.Contains(plugPoint);
		}

		/// <summary>
		/// Copies the contents of the collection to a PlugPoint array, starting from the provided index of the destination array.
		/// </summary>
		public void CopyTo(PlugPoint[] array, int index)
		{
			List.CopyTo(array, index);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// The version read here must match the WriteVersion call in Serialize, and the item
			// reads must come before DeserializeExtraData to keep the archive in step.
			archive.ReadVersion(1, 0, 0, 0);

			int count = archive.ReadInt32();
			// Items go straight into InnerList, skipping OnValidate and InitializeItem, so hooking
			// is done by hand once the owner is known.
			InnerList.Clear();
			for (int i = 0; i < count; i++)
				InnerList.Add(MapDeserializedObject(archive.ReadObject()));

			// The owner is read after the items, so HookItem below runs with the restored owner.
			DeserializeExtraData(archive);

			foreach (object thisObject in InnerList)
				HookItem(thisObject);
		}

		[Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData (archive);

			archive.ReadVersion(1, 0, 0, 0);

			// A non-Element object in the archive leaves the owner null rather than throwing.
			owner = archive.ReadObject() as Element;
		}

		public override void Dispose()
		{
			try
			{
				// Clearing the owner only once keeps a repeated Dispose from doing it again;
				// base.Dispose still runs in every case.
				if (!this.Disposed)
				{
					owner = null;
				}
			}
			finally
			{
				base.Dispose ();
			}
		}

		/// <summary>
		/// Get the index of a PlugPoint in the collection
		/// </summary>
		public int IndexOf(PlugPoint plugPoint)
		{
			return List.IndexOf(plugPoint);
		}

		protected override void InitializeItem(object item) 
		{
			base.InitializeItem(item);
			// Any item added through the list gets this collection's owner, replacing whatever
			// owner it had.
			if (item is PlugPoint)
				((PlugPoint)item).SetOwner(Owner);
		}

		/// <summary>
		/// Insert a PlugPoint into the collection at a specified index
		/// </summary>
		public void Insert(int index, PlugPoint plugPoint)
		{
			List.Insert(index, plugPoint);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate (value);
			// The base check runs first; anything that is not a PlugPoint is rejected here,
			// including null.
			if (!( value is PlugPoint ))
				throw new Exception("This collection only handles items of PlugPoint type");
		}

		/// <summary>
		/// Remove a PlugPoint from the collection
		/// </summary>
		public void Remove(PlugPoint plugPoint)
		{
			// Removing an item that is not present does nothing instead of throwing.
			if (this.Contains(plugPoint))
			{
				List.Remove(plugPoint);
			}
		}

		protected override void ResetItem(object item) 
		{
			if (item is PlugPoint)
			{
				PlugPoint plugPoint = item as PlugPoint;
				// An item is detached only if it still points to this owner, so one already moved
				// to another element keeps its new owner.
				if (plugPoint.Owner == Owner)
					plugPoint.SetOwner(null);
			}

			base.ResetItem(item);
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);

			archive.Write(Count);
			// A glued plug point is written by reference, so the connection point holding it gets
			// the same object back on load.
			foreach (PlugPoint plugPoint in InnerList)
				archive.WriteObject(plugPoint, (plugPoint.ConnectedTo != null || plugPoint.UsedInGlueData ? SerializationMethod.Reference : SerializationMethod.Inline));

			// The count is written before the items and the extra data after, matching the read
			// order in Deserialize.
			SerializeExtraData(archive);
		}

		[Description("Serializes extra data for the collection.")]
		protected override void SerializeExtraData(StructuredSerializationArchive archive)
		{
			base.SerializeExtraData (archive);

			archive.WriteVersion(1, 0, 0, 0);
			
			archive.WriteObject(owner);
		}
		#endregion // Methods

		#region Properties 
		protected override BaseObject BaseObjectOwner 
		{
			get 
			{
				return this.Owner;
			}
		}

		/// <summary>
		/// Indexed property to access the PlugPoint objects in the collection
		/// </summary>
		public PlugPoint this[int index]
		{
			get 
			{ 
				return List[index] as PlugPoint; 
			}
			set 
			{ 
				List[index] = value; 
			}
		}

		/// <summary>
		/// The owner of the collection.
		/// </summary>
		[Hookable(false), Recordable(false), Browsable(false)]
		public Element Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				// Reassigning the same owner is a no-op; a new owner is pushed to every plug point
				// so they stay in step with the collection.
				if (this.owner != value)
				{
					this.owner = value;
					
					// set the owner for all the plug points
					foreach (PlugPoint plugPoint in this)
						plugPoint.Owner = this.owner;
				}
			}
		}

		#endregion // Properties 
	}
	#endregion // PlugPointCollection class
}
