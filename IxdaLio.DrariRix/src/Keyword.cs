using System;
using IxdaLio.Serialization;
using System.ComponentModel;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// This class contains the contents of the keyword.
	/// </summary>
	[TypeConverter(typeof(StaticNameExpandableObjectConverter))] // group by subproperties
	[DefaultEvent("PropertyChanged")]
	[PropertyGridFriendlyTypeName("Keyword")]
	public sealed class Keyword : ICloneable, IInlineSerialization
	{

		/// <summary>
		/// While this is true, both Raise methods skip their events.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		private Rating rating;
		private string text;

		/// <summary>
		/// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The PropertyChanging event, raised when any object property value is about to be changed.
		/// </summary>
		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Keyword()
		{
			// The field starts as null, so this assignment counts as a change. No handler can be
			// attached yet, though, so nothing observes it.
			this.Text		= String.Empty;
			this.Rating		= Rating.Average;
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private Keyword(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Keyword(string text)
		{
			this.Text		= text;
			this.Rating		= Rating.Average;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Keyword(string text, Rating rating)
		{
			this.Text		= text;
			this.Rating		= rating;
		}

		/// <summary>
		/// Clones the current object instance and returns a copy.
		/// </summary>
		public object Clone()
		{
			// The clone copies only text and rating. Event handlers and the Deserializing flag are
			// not carried over.
			return new Keyword(this.Text, this.Rating);
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// Deserialize writes the fields directly, bypassing the setters, so no change events
			// fire even when Deserializing is false.
			archive.ReadVersion(1,0,0,0);
			this.text = archive.ReadString();
			this.rating = DomSerializationHelper.ReadRating(archive);
		}

		void RaisePropertyChangedEvent(string propertyName)
		{
			// Do not raise any events while deserializing
			if (Deserializing == false)
			{
				// The event is null when nothing is subscribed, so it is checked before invoking.
				if(PropertyChanged != null)
				{
					PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
					PropertyChanged(this, args);
				}
			}
		}

		void RaisePropertyChangingEvent(string propertyName)
		{
			// Do not raise any events while deserializing
			if (Deserializing == false)
			{
				if(PropertyChanging != null)
				{
					PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
					PropertyChanging(this, args);
				}
			}
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			// Text is written before rating; Deserialize must read in the same order.
			archive.Write(this.text);
			DomSerializationHelper.WriteRating(archive, this.rating);
		}



		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing {
			get
			{
				return deserializing;
			}
			set
			{
				deserializing = value;
			}
		}

		/// <summary>
		/// Keyword rating. Any value between 0 and 10 where 0 is the lowest possible rating and 10 is the highest rating.
		/// The rating helps to determine the relevance of the keyword to the document's contents.
		/// Three predefined values are: Lowest(0), Avaerage(5), and Highest(10)
		/// </summary>
		[Description("Keyword rating. Any value between 0 and 10 where 0 is the lowest possible rating and 10 is the highest rating. The rating helps to determine the relevance of the keyword to the document's contents. Three predefined values are: Lowest(0), Avaerage(5), and Highest(10)")]
		[Recordable(true)]
		public Rating Rating
		{
			get
			{
				return this.rating;
			}

			set
			{
				// Assigning an equal value raises nothing. PropertyChanging fires before the field
				// changes and PropertyChanged fires after.
				if(this.rating != value)
				{
					RaisePropertyChangingEvent("Rating");
					this.rating = value;
					RaisePropertyChangedEvent("Rating");
				}
			}
		}

		/// <summary>
		/// Keyword text (word or phrase).
		/// </summary>
		[Description("Keyword text (word or phrase).")]
		[Recordable(true)]
		public string Text
		{
			get
			{
				return this.text;
			}

			set
			{
				// String != compares contents, so assigning equal text from a different instance
				// raises no events.
				if(this.text != value)
				{
					RaisePropertyChangingEvent("Text");
					this.text = value;
					RaisePropertyChangedEvent("Text");
				}
			}
		}
	}
}
