using System;
using System.ComponentModel;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The recommended distances between the elements of a container (page or element
	/// container), used by its layout and routing engines.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Spacing : ICloneable, IDisposable, IInlineSerialization
	{
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		private IElementContainer owner;
		private Size2D betweenElements;
		private Size2D betweenElementAndConnector;

		/// <summary>
		/// Raised after a spacing value changed; PropertyName is the name of the value.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised before a spacing value changes; PropertyName is the name of the value.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanging;

		/// <summary>
		/// Constructor; 10 mm between elements, 5 mm between an element and a connector.
		/// </summary>
		/// <param name="owner">The container whose spacing this is.</param>
		public Spacing(IElementContainer owner)
		{
			this.owner = owner;
			this.betweenElements = new Size2D(10, 10, MeasurementUnitType.Millimeter);
			this.betweenElementAndConnector = new Size2D(5, 5, MeasurementUnitType.Millimeter);
		}

		[Description("Constructor.")]
		private Spacing(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// The container whose spacing this is.
		/// </summary>
		[Browsable(false)]
		public IElementContainer Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		/// <summary>
		/// The horizontal and vertical distance kept between elements.
		/// </summary>
		[Description("The horizontal and vertical distance kept between elements.")]
		public Size2D BetweenElements
		{
			get { return this.betweenElements; }
			set
			{
				if (this.betweenElements != value)
				{
					RaisePropertyChanging("BetweenElements");
					this.betweenElements = value;
					RaisePropertyChanged("BetweenElements");
				}
			}
		}

		/// <summary>
		/// The horizontal and vertical distance kept between an element and a routed connector.
		/// </summary>
		[Description("The horizontal and vertical distance kept between an element and a routed connector.")]
		public Size2D BetweenElementAndConnector
		{
			get { return this.betweenElementAndConnector; }
			set
			{
				if (this.betweenElementAndConnector != value)
				{
					RaisePropertyChanging("BetweenElementAndConnector");
					this.betweenElementAndConnector = value;
					RaisePropertyChanged("BetweenElementAndConnector");
				}
			}
		}

		/// <summary>
		/// Copies the spacing values into the target, raising its change events.
		/// </summary>
		public void CopyProperties(Spacing target)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			target.BetweenElements = this.betweenElements;
			target.BetweenElementAndConnector = this.betweenElementAndConnector;
		}

		/// <summary>
		/// Returns a copy with the same owner and values and no event handlers.
		/// </summary>
		public object Clone()
		{
			Spacing copy = new Spacing(this.owner);
			copy.betweenElements = this.betweenElements;
			copy.betweenElementAndConnector = this.betweenElementAndConnector;
			return copy;
		}

		/// <summary>
		/// Releases the event handlers and the owner.
		/// </summary>
		public void Dispose()
		{
			PropertyChanged = null;
			PropertyChanging = null;
			this.owner = null;
		}

		private void RaisePropertyChanging(string propertyName)
		{
			if (!this.deserializing && PropertyChanging != null)
				PropertyChanging(this, new PropertyChangedEventArgs(propertyName));
		}

		private void RaisePropertyChanged(string propertyName)
		{
			if (!this.deserializing && PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WriteSize2D(archive, this.betweenElements);
			DomSerializationHelper.WriteSize2D(archive, this.betweenElementAndConnector);
		}

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.betweenElements = DomSerializationHelper.ReadSize2D(archive);
			this.betweenElementAndConnector = DomSerializationHelper.ReadSize2D(archive);
		}
	}
}
