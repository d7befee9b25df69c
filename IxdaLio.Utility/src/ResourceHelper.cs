#region Namespaces

using System.ComponentModel;
using System.Resources;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Resource Helper class: reads the strings embedded in this assembly
	/// (IxdaLio.Utility.Strings.resx).
	/// </summary>
	[Description("Resource Helper class.")]
	internal class ResourceHelper
	{
		#region Constructors

		#region ResourceHelper()

		/// <summary>
		/// Private default constructor to prevent instances.
		/// </summary>
		[Description("Private default constructor to prevent instances.")]
		private ResourceHelper()
		{
		}

		#endregion

		#endregion

		#region Methods

		#region GetString(string)

		/// <summary>
		/// Gets a localized string from the resource manager.
		/// </summary>
		[Description("Gets a localized string from the resource manager.")]
		public static string GetString( string resourceName )
		{
			return resourceManager.GetString( resourceName );
		}

		#endregion

		#endregion

		#region Fields

		/// <summary>
		/// The resource manager for the strings of this assembly.
		/// </summary>
		[Description("The resource manager for the strings of this assembly.")]
		private static ResourceManager resourceManager = new ResourceManager( "IxdaLio.Utility.Strings", typeof(ResourceHelper).Assembly );

		#endregion
	}
}
