/*
 * Produces child names for a parent BaseObject by putting a number after a text prefix. The
 * constructor goes through every child of each supported child type, splits each child's name into
 * a prefix and a trailing number, and keeps the highest number found for each prefix.
 * GetObjectName counts up from that number until the parent accepts the name as unique, then
 * stores the number it used, so later calls on the same instance carry on from there.
 */
using System;
using System.Collections;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Internal class that returns unique names for given BaseObject.
	/// </summary>
	internal sealed class ObjectDescriptor
	{
		/// <summary>
		/// Maps a name prefix to the highest trailing number that has been seen or handed out for
		/// it.
		/// </summary>
		private Hashtable lastUsedIds;
		private BaseObject obj;
		
		private ObjectDescriptor()
		{
			lastUsedIds = new Hashtable();
		}

		public ObjectDescriptor(BaseObject obj)
		{
			lastUsedIds = new Hashtable();
			
			if(obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			this.obj = obj;

			GenerateLastUsedIds();
		}

		private void GenerateLastUsedIds()
		{
			lastUsedIds.Clear();

			int supportChildTypeCount = obj.GetSupportedChildTypeCount();

			for(int i = 0; i < supportChildTypeCount; i ++)
			{
				Type type = obj.GetSupportedChildType(i);
				int childCount = obj.GetChildCount(type);

				for(int j = 0; j < childCount; j ++)
				{
					string prefix;
					int uniqueId;

					BaseObject getObj = obj.GetChild(j, type);

					ParseObjectName(getObj, out prefix, out uniqueId);

					// Only the largest number per prefix is kept; e.g. children Table1 and Table3
					// leave Table mapped to 3.
					if(lastUsedIds.Contains(prefix))
					{
						int lastId = (int)lastUsedIds[prefix];

						if(uniqueId > lastId)
						{
							lastUsedIds[prefix] = uniqueId;
						}
					}
					else
					{
						lastUsedIds[prefix] = uniqueId;
					}
				}
			}
		}

		public string GetObjectName(BaseObject obj)
		{
			if(obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			
			string name;
			int uniqueID;

			ParseObjectName(obj, out name, out uniqueID);

            // Only an empty name gives an empty prefix, since an all-digit name stays whole as its
            // prefix; in that case the friendly type name is used.
            if (name.Length == 0)
            {
                name = obj.FriendlyTypeName;
            }
            
			return GetObjectName(obj, name);
		}

        /// <summary>
        /// Gets the object name.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="nameOverride">The name override.</param>
        /// <returns>The object name.</returns>
        public string GetObjectName(BaseObject obj, string nameOverride)
		{
			if(obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			
			if(nameOverride == null)
			{
				throw new ArgumentNullException("nameOverride");
			}

            if (nameOverride.Length == 0)
            {
                throw new ArgumentException("Given desired name must not be empty", "nameOverride");
            }

            if (!lastUsedIds.Contains(nameOverride))
			{
				lastUsedIds[nameOverride] = 0;
			}
                        
			string name = String.Empty;

			// Counting starts one past the stored number; e.g. with Table at 3 the first try is
			// Table4, then Table5 if the parent rejects Table4.
			int uniqueId = (int)(lastUsedIds[nameOverride]) + 1;

			while(true)
			{
				name = ObjectNameGenerator.EnsureValidObjectName(nameOverride + uniqueId);

			    // When the adjusted name is not valid, an empty string is returned and the stored
			    // number for the prefix stays as it was.
			    if (!ObjectNameGenerator.IsValidObjectName(name))
			    {
			        return string.Empty;
			    }

			    if(this.obj.IsUniqueChildObjectName(obj, name))
				{
					break;
				}

				uniqueId ++;
			}

			lastUsedIds[nameOverride] = uniqueId;

			return name;
		}

		/// <summary>
		/// Splits off trailing ASCII digits, e.g. Table12 gives the prefix Table and the number 12.
		/// </summary>
		private void ParseObjectName(BaseObject obj, out string prefix, out int uniqueID)
		{
			prefix = obj.Name;

			string id = string.Empty;

			int position = prefix.Length - 1;

			while(position >= 0)
			{
				if((prefix[position] >= '0') && (prefix[position] <= '9'))
				{
					position --;
				}
				else
				{
					if(position < prefix.Length - 1)
					{
						id = prefix.Substring(position + 1);

						prefix = prefix.Substring(0, position + 1);
					}

					break;
				}
			}

			// This branch is reached when there are no trailing digits, when the whole name is
			// digits, or when the digits overflow int; any split-off digits are joined back, so
			// the full name becomes the prefix and the number is 0.
			if(!int.TryParse(id, out uniqueID))
			{
			    uniqueID = 0;
			    prefix = prefix + id;
            }
		}
	}
}
