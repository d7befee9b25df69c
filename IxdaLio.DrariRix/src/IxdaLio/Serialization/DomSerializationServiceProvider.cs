using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using IxdaLio.DrariRix;

namespace IxdaLio.Serialization
{
	#region DomSerializationServiceProvider Class.

	/// <summary>
	/// Dom Serialization Service Provider class.
	/// </summary>
	public class DomSerializationServiceProvider : ISerializationServiceProvider, IDisposable
	{
		#region Constructor.

		/// <summary>
		/// Constructor.
		/// </summary>
		public DomSerializationServiceProvider(SerializationStorage storage, DocumentFolder rootFolder) {
			
		}
		#endregion

		#region Public Methods.
		/// <summary>
		/// Disposes of the object to cleanly release resources.
		/// </summary>
		public void Dispose() {

		}

		/// <summary>
		/// Gets the given service.
		/// </summary>
		public object GetService(string name) {
			// No service is ever provided. GetService returns null for every name, matching
			// HasService, which returns false for every name.
			return null;
		}

		/// <summary>
		/// Determines if the given service exists.
		/// </summary>
		public bool HasService(string name) {
			return false;
		}
		#endregion
	}
	#endregion
}
