namespace IxdaLio.DrariRix
{
	using System;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Runtime.Serialization.Formatters.Soap;
	using IxdaLio.Serialization;

	/// <summary>
	/// The DiagramSerializationServices class serializes and deserializes diagrams in binary or SOAP format.
	/// </summary>
	public sealed class DiagramSerializationServices
	{
		// CONSTRUCTION ################################################

		#region Construction

		/// <summary>
		/// Initializes a new instance of the DiagramSerializationServices.
		/// </summary>
		public DiagramSerializationServices() {}

		#endregion


		#region Methods

		/// <summary>
		/// Deserializes an instance from the given stream in the given serialization format.
		/// </summary>
		/// <param name="stream">The Stream to deserialize from.</param>
		/// <param name="format">The serialization format to use.</param>
		/// <param name="employDelayLoad">If true, Metafile instances are created but associated with the raw Metafile data.  This capability is provided
		/// so that Windows Forms clients can defer loading the Windows Forms assembly until necessary.</param>
		/// <returns>The deserialized instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when stream is null.</exception>
		public static object Deserialize(Stream stream, SerializationFormat format, bool employDelayLoad)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			StreamingContext context = new StreamingContext(StreamingContextStates.Persistence, new SerializationContext(format, employDelayLoad));

			IFormatter formatter = null;

			switch(format)
			{
				case SerializationFormat.Binary:
					formatter = new BinaryFormatter(null, context);
					((BinaryFormatter) formatter).AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					break;
				case SerializationFormat.Xml:
					formatter = new SoapFormatter(null, context);
					((SoapFormatter)formatter).AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					break;
				default:
					throw new SerializationException ("Unknown serialization format: " + format.ToString());
			}

			formatter.Binder = new DiagramDeserializationBinder();

			return formatter.Deserialize(stream);
		}

		/// <summary>
		/// Serializes the given instance target to the given stream in the given serialization format.
		/// </summary>
		/// <param name="target">The instance that is to be serialized.</param>
		/// <param name="stream">The Stream to serialize to.</param>
		/// <param name="format">The serialization format to use.</param>
		/// <param name="employDelayLoad">Designates whether or not Metafile instances should be serialized on a delayed basis.  If true,
		/// the associated Metafile instances in the serialization stream are not loaded until Image is accessed.</param>
		/// <exception cref="ArgumentNullException">Thrown when target is null; or stream is null.</exception>
		public static void Serialize(object target, Stream stream, SerializationFormat format, bool employDelayLoad)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			if (stream == null)
				throw new ArgumentNullException("stream");

			StreamingContext context = new StreamingContext(StreamingContextStates.Persistence, new SerializationContext(format, employDelayLoad));

			IFormatter formatter = null;

			switch(format)
			{
				case SerializationFormat.Binary:
					formatter = new BinaryFormatter(null, context);
					((BinaryFormatter) formatter).AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					break;
				case SerializationFormat.Xml:
					formatter = new SoapFormatter(null, context);
					((SoapFormatter)formatter).AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					break;
				default:
					throw new SerializationException ("Unknown serialization format: " + format.ToString());
			}

			formatter.Serialize(stream, target);
		}

		#endregion

	} // public sealed class DiagramSerializationServices
} // namespace IxdaLio.CycadDOM
