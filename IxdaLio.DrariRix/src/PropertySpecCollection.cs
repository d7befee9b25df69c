using System.Collections;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The PropertySpec items of a PropertyTable.
	/// </summary>
	public class PropertySpecCollection : CollectionBase
	{
		public PropertySpec this[int index]
		{
			get { return (PropertySpec)this.List[index]; }
		}

		public int Add(PropertySpec value)
		{
			return this.List.Add(value);
		}

		/// <summary>
		/// The index of the property of the given name, or -1.
		/// </summary>
		public int IndexOf(string name)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
