namespace IxdaLio.DesktopHost.Functionality
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// Feature Collection class.
    /// </summary>
    [Description("Feature Collection class.")]
    public sealed class FeatureCollection : CollectionBase, ICloneable
    {
        #region public methods

        /// <summary>
        /// Adds a feature to the collection.
        /// </summary>
        [Description("Adds a feature to the collection.")]
		public Int32 Add(Feature feature)
		{
			// Nulls and duplicates are accepted. The return value is the new item's index.
			return this.List.Add(feature);
		}

        /// <summary>
        /// Clones this object.
        /// </summary>
        [Description("Clones this object.")]
		public Object Clone()
		{
			// The copy is deep: every feature is cloned. A clone that is not a Feature is added as
			// null.
			FeatureCollection collection = new FeatureCollection();

			foreach (Feature feature in this.List)
			{
				collection.Add(feature.Clone() as Feature);
			}

			return collection;
		}
       
        /// <summary>
        /// Determines if a feature is in the collection.
        /// </summary>
        [Description("Determines if a feature is in the collection.")]
		public Boolean Contains(Feature feature)
		{
			// This tests by Equals, so it finds only an equal Feature, not one with the same name.
			return List.Contains(feature);
		}

        /// <summary>
        /// Determines if a feature with the given name is in the collection.
        /// </summary>
        [Description("Determines if a feature with the given name is in the collection.")]
		public Boolean Contains(String name)
		{
			// Names are compared case-sensitively, and the first match wins.
			foreach (Feature feature in this.List)
			{
				if (feature.Name == name)
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Returns the index of the feature in the collection.
        /// </summary>
        [Description("Returns the index of the feature in the collection.")]
		public Int32 IndexOf(Feature feature)
		{
			return this.List.IndexOf(feature);
		}

        /// <summary>
        /// Inserts a feature in the collection at a specified index.
        /// </summary>
        [Description("Inserts a feature in the collection at a specified index.")]
		public void Insert(Int32 index, Feature feature)
		{
			this.List.Insert(index, feature);
		}

        /// <summary>
        /// Removes a feature from the collection.
        /// </summary>
        [Description("Removes a feature from the collection.")]
		public void Remove(Feature feature)
		{
			this.List.Remove(feature);
		}

        #endregion

        #region public properties

        /// <summary>
        /// The Feature with the specified name.
        /// </summary>
        [Description("The Feature with the specified name.")]
		public Feature this[String name]
		{
			get
			{
				foreach (Feature feature in this.List)
				{
					if (feature.Name == name)
					{
						return feature;
					}
				}

				// A missing name throws here, while Contains(String) returns false. Check with
				// Contains first to avoid the exception.
				throw new Exception("Collection does not contain a Feature with the given name");
			}
		}

        /// <summary>
        /// The Feature at a specified index.
        /// </summary>
        [Description("The Feature at a specified index.")]
		public Feature this[Int32 index]
		{
			get { return this.List[index] as Feature; }
			set { this.List[index] = value; }
		}

        #endregion
    }
}
