using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The hints shown on a ruler. A change to a hint's properties refreshes the collection.
	/// </summary>
	public sealed class RulerHintCollection : ExtendedCollectionBase, ICloneable
	{
		public RulerHintCollection() : base(true)
		{
		}

		public int Add(RulerHint rulerHint)
		{
			return this.List.Add(rulerHint);
		}

		/// <summary>
		/// A collection holding copies of the hints.
		/// </summary>
		public object Clone()
		{
			RulerHintCollection clone = new RulerHintCollection();
			foreach (RulerHint rulerHint in this.InnerList)
			{
				clone.Add((RulerHint)rulerHint.Clone());
			}
			return clone;
		}

		public bool Contains(RulerHint rulerHint)
		{
			return this.List.Contains(rulerHint);
		}

		public void Remove(RulerHint rulerHint)
		{
			if (this.List.Contains(rulerHint))
			{
				this.List.Remove(rulerHint);
			}
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is RulerHint))
			{
				throw new ArgumentException("This collection only handles items of RulerHint type");
			}
		}

		public RulerHint this[int index]
		{
			get { return (RulerHint)this.List[index]; }
		}
	}
}
