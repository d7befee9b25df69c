/*
 * Keeps a list of Guide objects plus a SortedList index from each guide's Location to a guide, so
 * a guide can be found by exact or nearest location. The list holds every guide; the index is kept
 * in step by the collection-change hooks. Those hooks do nothing while Deserializing is set, so
 * Deserialize rebuilds the index from the list once the base has read the items. When several
 * guides share a location, the index keeps only one of them, by default the one added or refreshed
 * last.
 */
namespace IxdaLio.DrariRix
{
	using System;
	using System.Collections;
	using System.ComponentModel;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;

	/// <summary>
    /// This class defines a collection of guides, indexed by their location.
	/// </summary>
	public sealed class GuideCollection : ExtendedCollectionBase, ICloneable, IInlineSerialization
	{
		#region Construction and Destruction

        public GuideCollection()
            :
            base(true)
        {
            this.locations = new SortedList();
        }

        [Description("Constructor.")]
        private GuideCollection(StructuredDeserializationArchive archive)
            :
            base(archive)
        {
            this.locations = new SortedList();
            this.RaiseRefreshOnItemPropertyChanged = true;
        }

		#endregion


		#region Object Model

		public int Add(Guide guide)
		{
			return List.Add(guide);
		}

        public object Clone()
        {
            GuideCollection clone = new GuideCollection();
			// Clone copies each guide and adds it through Add, so the clone's location index is
			// filled by its own change hooks.
			foreach( Guide g in this ) 
			{
				Guide cloned = (Guide)g.Clone();
				clone.Add(cloned);
			}
			return clone;
        }

		public bool Contains(Guide guide)
		{
			return List.Contains(guide);
		}

        /// <summary>
        /// Looks up the index only, so it finds a location whether one or several guides sit there.
        /// </summary>
        public bool Contains(MeasurementUnit location)
        {
            return this.locations.ContainsKey(location);
        }

		public void CopyTo(Guide[] array, int index)
		{
			List.CopyTo(array, index);
		}

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            base.Deserialize(archive);
            // The hooks skipped every item added while deserializing, so the index is cleared and
            // refilled from the list; a duplicate location keeps the guide that comes last in the
            // list.
            this.locations.Clear();
            foreach (Guide guide in this.InnerList)
            {
                this.locations[guide.Location] = guide;
            }
        }

        public override void Dispose()
        {
            try
            {
                // The index is dropped only on the first Dispose; base.Dispose still runs if that
                // step throws.
                if (!this.Disposed)
                {
                    this.locations = null;
                }
            }
            finally
            {
                base.Dispose();
            }
        }

        /// <summary>
        /// This is a custom implementation that returns the guide who's location is closest to the
        /// given location estimate.  The return value is guaranteed to be a non-null if the Count
        /// property of this collection is greater than 0.
        /// </summary>
        public Guide GetClosest(MeasurementUnit location)
        {
            // An empty index gives null; otherwise some guide is always returned.
            if (this.locations.Count == 0) return null;
            ArrayList keys = new ArrayList(this.locations.Keys);
        	int index = keys.BinarySearch(location);

            // A miss gives the complement of the first larger key; past the end it is pulled back
            // to the last key. With keys 10, 20 and 30, a location of 35 gives 3, which becomes 2,
            // the guide at 30, and a location of 5 gives 0, which has no smaller key to test.
            if (index < 0) index = ~index;
            if (index == this.locations.Count) index--;
            // The next smaller key is taken when it is nearer, so 21 gives the guide at 20; a tie
            // such as 25 keeps the larger one.
            if (index > 0 && location.Millimeter - ((MeasurementUnit)keys[index - 1]).Millimeter < ((MeasurementUnit)keys[index]).Millimeter - location.Millimeter) index--;
            return this.locations.GetByIndex(index) as Guide;
        }

		public int IndexOf(Guide guide)
		{
			return List.IndexOf(guide);
		}

        public int IndexOf(MeasurementUnit location)
        {
            // Gives -1 when no guide sits at the location; otherwise the list position of the
            // guide the index holds there.
            if (!this.locations.ContainsKey(location)) return -1;
            Guide guide = this.locations[location] as Guide;
            return this.IndexOf(guide);
        }

		public void Insert(int index, Guide guide)
		{
			List.Insert(index, guide);
		}

        protected override void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            if (!this.Deserializing)
            {
                Guide g = e.Element as Guide;
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        this.locations[g.Location] = g;
                        break;

                    case CollectionChangeAction.Remove:
                        // The key is dropped only if the removed guide is the one the index holds,
                        // and any other guide in the list at an equal location is then put back
                        // under it.
                        if (this.locations[g.Location] == g)
                        {
                            this.locations.Remove(g.Location);
                            foreach (Guide t in this.InnerList)
                            {
                                if (Comparer.Default.Compare(t.Location, g.Location) == 0)
                                    this.locations[t.Location] = t;
                            }
                        }
                        break;

                    case CollectionChangeAction.Refresh:
                        // A refresh with no element rebuilds the whole index; with an element it
                        // re-adds that guide under its location at this point.
                        if (g == null)
                        {
                            this.locations.Clear();
                            foreach (Guide t in this.InnerList)
                            {
                                this.locations[t.Location] = t;
                            }
                        }
                        else
                        {
                            this.locations[g.Location] = g;
                        }
                        break;
                }
            }
            base.OnCollectionChanged(e);
        }

        protected override void OnCollectionChanging(CollectionChangeEventArgs e)
        {
            if (!this.Deserializing)
            {
                Guide g = e.Element as Guide;
                if (e.Action == CollectionChangeAction.Refresh && g != null)
                {
                    // Before a single-guide refresh, its entry under the current location is
                    // removed, so the later Changed call can store it under its new location
                    // without leaving a stale key.
                    if (this.locations[g.Location] == g)
                        this.locations.Remove(g.Location);
                }
            }
            base.OnCollectionChanging(e);
        }


		protected override void OnValidate(object value)
		{
			base.OnValidate (value);
			if ( !(value is Guide) ) 
			{
				throw new Exception("This collection only handles items of Guide type");
			}
		}

		public void Remove(Guide guide)
		{
			// Removing a guide that is not in the list does nothing.
			if (this.Contains(guide)) List.Remove(guide);
		}

        public Guide this[MeasurementUnit location]
        {
            get
            {
                // An absent location gives null rather than throwing.
                if (this.locations.ContainsKey(location))
                    return this.locations[location] as Guide;
                return null;
            }
        }

        public Guide this[int index]
        {
            get { return List[index] as Guide; }
            set { List[index] = value; }
        }


        private SortedList locations;
		#endregion
	}
}
