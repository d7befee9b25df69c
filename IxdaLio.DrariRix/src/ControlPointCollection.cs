/*
 * Typed collection of ControlPoint items bound to an owning Element, which it hands to items
 * through SetOwner in InitializeItem and takes back in ResetItem. The public constructor rejects a
 * null owner. The deserialization constructor leaves the owner unset until DeserializeExtraData
 * reads it, after a version header, in the same order SerializeExtraData writes them. OnValidate
 * rejects any value that is not a ControlPoint, so the untyped base List holds only control
 * points. Assigning a different Owner pushes it down to every point already in the collection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	[Editor(typeof(ExtendedCollectionEditor), typeof(UITypeEditor))]
	public sealed class ControlPointCollection : ExtendedCollectionBase, ICloneable, IInlineSerialization
	{
		private Element owner;

		#region CONSTRUCTION

		public ControlPointCollection(Element owner)
			: base(false)
		{
			if(owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			this.owner = owner;
		}

		#endregion CONSTRUCTION

		#region DESERIALIZATION

		[Description("Constructor.")]
		private ControlPointCollection(IxdaLio.Serialization.StructuredDeserializationArchive archive)
			: base(archive)
		{
			RaiseRefreshOnItemPropertyChanged = false;
		}

		#endregion DESERIALIZATION

		#region CLONING

		public object Clone()
		{
			// The copy shares this collection's owner but gets a separate clone of each point, so
			// the two collections hold no ControlPoint instances in common.
			ControlPointCollection otherCollection = new ControlPointCollection(this.owner);
			
			foreach (ControlPoint controlPoint in this)
			{
				ControlPoint newControlPoint = (ControlPoint)controlPoint.Clone();
				otherCollection.Add(newControlPoint);
			}

			return otherCollection;
		}

		#endregion

		#region SERIALIZATION

		[Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(IxdaLio.Serialization.StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData(archive);

			// The version header is read before the owner object, mirroring the write order in
			// SerializeExtraData; swapping these reads would misalign the archive.
			archive.ReadVersion(1, 0, 0, 0);

			// The as cast leaves owner null if the object read back is not an Element.
			owner = archive.ReadObject() as Element;
		}

		#endregion SERIALIZATION

		#region DISPOSAL

		public override void Dispose()
		{
			try
			{
				// The owner is dropped only on the first dispose, and base.Dispose runs in finally
				// so base cleanup happens even if this block throws.
				if(!Disposed)
				{
					owner = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}

		#endregion

		#region COLLECTION OPERATIONS

		public int Add(ControlPoint controlPoint)
		{
			return List.Add(controlPoint);
		}

		public bool Contains(ControlPoint controlPoint)
		{
			return List.Contains(controlPoint);
		}

		public void CopyTo(ControlPoint[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(ControlPoint controlPoint)
		{
			return List.IndexOf(controlPoint);
		}

		protected override void InitializeItem(object item)
		{
			base.InitializeItem(item);

			// The item takes the collection's owner at this moment; items of other types are
			// passed over here.
			if (item is ControlPoint)
			{
				(item as ControlPoint).SetOwner(this.Owner);
			}
		}

		public void Insert(int index, ControlPoint controlPoint)
		{
			List.Insert(index, controlPoint);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate (value);

			if (!(value is ControlPoint))
				throw new Exception("This collection only handles items of ControlPoint type");
		}

		public void Remove(ControlPoint controlPoint)
		{
			// Removing a point that is not in the collection does nothing, because of this
			// Contains check.
			if(Contains(controlPoint))
			{
				List.Remove(controlPoint);
			}
		}

		protected override void ResetItem(object item)
		{
			if (item is ControlPoint)
			{
				ControlPoint controlPoint = (item as ControlPoint);

				// The owner is cleared only if the point still refers to this collection's owner,
				// so a point already handed to another element keeps its new owner.
				if (controlPoint.Owner==Owner)
				{
					controlPoint.SetOwner(null);
				}
			}

			base.ResetItem (item);
		}

		#endregion

		#region PROPERTIES

		public ControlPoint this[int index]
		{
			get
			{
				// Returns null through the as cast if the slot holds something that is not a
				// ControlPoint.
				return List[index] as ControlPoint;
			}
			set
			{
				List[index] = value;
			}
		}

		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		public Element Owner
		{
			get
			{
				return owner;
			}
			set
			{
				// Propagation runs only on a real change, and uses each point's Owner property
				// rather than SetOwner as InitializeItem does.
				if(owner!=value)
				{
					owner = value;

					foreach (ControlPoint controlPoint in this)
						controlPoint.Owner=owner;
				}
			}
		}

		#endregion PROPERTIES

		#region SERIALIZATION

		[Description("Serializes extra data for the collection.")]
		protected override void SerializeExtraData(IxdaLio.Serialization.StructuredSerializationArchive archive)
		{
			base.SerializeExtraData(archive);

			archive.WriteVersion(1, 0, 0, 0);

			archive.WriteObject(owner);
		}

		#endregion SERIALIZATION

		protected override BaseObject BaseObjectOwner
		{
			get
			{
				return Owner;
			}
		}
	}
}
