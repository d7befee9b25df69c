/*
 * Holds a layer's presentation colours, a foreground and a background, each starting as
 * Color.Empty. Each setter raises PropertyChanging, writes the field, then raises PropertyChanged,
 * and only when the value really differs; both events are suppressed while Deserializing is true.
 * Layer hooks these two events and re-raises them as its own "Filter" change, so editing a filter
 * in place still notifies the layer's listeners. Clone, Serialize and Deserialize copy or stream
 * the two colours in a fixed order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Design;
using IxdaLio.ToolBox.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// This class implements a layer presentation filter class. 
	/// </summary>
	[
	DefaultEvent("PropertyChanged"),
	TypeConverter(typeof(NoNameExpandableObjectConverter))
	]
	public sealed class LayerFilter : ICloneable, IInlineSerialization
	{
		[
		Recordable(true),
		Category("Appearance"),
        Editor(typeof(ExtendedColorEditor), typeof(UITypeEditor)),
        Description("The background color. If this property value is not Color.Empty the elements referenced " +
					"by the layer will use this fill color.")
		]
		public Color BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				// Assigning the current colour again returns here without raising either event.
				if (backgroundColor != value)
				{
					// Raised before the field is written, so PropertyChanging handlers still read
					// the old colour.
					RaisePropertyChangingEvent("BackgroundColor");
					backgroundColor = value;
					RaisePropertyChangedEvent("BackgroundColor");
				}
			}
		}

		
		Color backgroundColor;

		[
		Browsable(false),
        Description("The deserializing flag for the object.")
		]
		public bool Deserializing
		{
			// Only the two Raise methods read this flag; nothing in this class sets it, including
			// Deserialize.
			get { return deserializing; }
			set { deserializing = value; }
		}

		
		[Description("The deserializing flag for deserialization.")]
		bool deserializing = false;	// The deserializing flag for deserialization.

		[
		Recordable(true),
		Editor(typeof(ExtendedColorEditor), typeof(UITypeEditor)),
		Category("Appearance"),
		Description("The foreground color. If this property value is not Color.Empty the elements referenced " +
					"by the layer will use this color for their text and outline.")
		]
		public Color ForegroundColor
		{
			get
			{
				return foregroundColor;
			}
			set
			{
				if (foregroundColor != value)
				{
					RaisePropertyChangingEvent("ForegroundColor");
					foregroundColor = value;
					RaisePropertyChangedEvent("ForegroundColor");
				}
			}
		}

		
		private Color foregroundColor;

		/// <summary>
		/// Creates a <see cref="LayerFilter"/>.
		/// </summary>
		public LayerFilter()
		{
			this.foregroundColor = Color.Empty;
			this.backgroundColor = Color.Empty;
		}

		/// <summary>
        /// Constructor.
		/// </summary>
		/// <exclude/>
        [Description("Constructor.")]
        private LayerFilter(StructuredDeserializationArchive archive)
		{
			// The archive is not read here; the colours are filled in afterwards by Deserialize.
			this.foregroundColor = Color.Empty;
			this.backgroundColor = Color.Empty;
		}

		public object Clone()
		{
			// The copy is built through the public setters on a new instance that has no
			// subscribers yet, so no events fire and none of this filter's handlers are carried
			// over.
			LayerFilter t_result = new LayerFilter();
			t_result.BackgroundColor = BackgroundColor;
			t_result.ForegroundColor = ForegroundColor;
			return t_result;
		}

		/// <summary>
        /// Deserializes the object using the given archive.
		/// </summary>
		/// <exclude/>
        [Description("Deserializes the object using the given archive.")]
        public void Deserialize(StructuredDeserializationArchive archive)
		{
			// The read order must mirror Serialize: version, foreground, then background. Fields
			// are assigned directly, so no change events fire.
			archive.ReadVersion( 1, 0, 0, 0 );
			foregroundColor = archive.ReadColor();
			backgroundColor = archive.ReadColor();
		}

		private void RaisePropertyChangedEvent(string propertyName)
		{
			// While Deserializing is true, change notifications are dropped even when handlers are
			// attached.
			if (!Deserializing)
				if (PropertyChanged != null)
				{
					PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
					PropertyChanged(this, e);
				}
		}

		private void RaisePropertyChangingEvent(string propertyName)
		{
			if (!Deserializing)
			{
				if (PropertyChanging != null)		
				{
					PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
					PropertyChanging(this, e);
				}
			}
		}

		/// <summary>
		/// Goes through the setter, so events fire only if the colour was not already Color.Empty.
		/// </summary>
		public void ResetBackgroundColor()
		{
			this.BackgroundColor = Color.Empty;
		}

		public void ResetForegroundColor()
		{
			this.ForegroundColor = Color.Empty;
		}

		/// <summary>
        /// Serializes the object using the given archive.
		/// </summary>
		/// <exclude/>
        [Description("Serializes the object using the given archive.")]
        public void Serialize(StructuredSerializationArchive archive)
		{
			// Deserialize reads these values back positionally, so this order must not change.
			archive.WriteVersion( 1, 0, 0, 0 );
			archive.Write(foregroundColor);		
			archive.Write(backgroundColor);
		}

		/// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		/// <exclude/>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
        /// The PropertyChanging event, raised when any object property value is about to be changed.
		/// </summary>
		/// <exclude/>
        [Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
        public event PropertyChangedEventHandler PropertyChanging;
	}
}
