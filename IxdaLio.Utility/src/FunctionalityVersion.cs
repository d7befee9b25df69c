#region Namespaces

using System;
using System.Collections;
using System.ComponentModel;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Functionality Version class.
	/// </summary>
	[Description("Functionality Version class.")]
	public class FunctionalityVersion
	{
		#region Constructors
		
		#region FunctionalityVersion()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private FunctionalityVersion()
		{
		}

		#endregion

		#region FunctionalityVersion(string)

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		static FunctionalityVersion()
		{
			// create the version mapping
			testScriptVersionMapping = new ArrayList();
			
			// create a version mapping
			VersionMapping versionMap;
			
			// create a 1.0.0.0 version mapping
			versionMap = new VersionMapping();
			// Each mapping lists only the functionality versions it overrides. Keys missing from a
			// mapping leave the current value unchanged.
			versionMap.VersionMappings = new Hashtable();
			// Mappings must stay in ascending TestScriptVersion order, because the
			// TestScriptVersion setter applies every matching mapping in list order.
			versionMap.TestScriptVersion = new Version(1,0,0,0);
			versionMap.VersionMappings.Add("Application", new Version(1,0,0,0));
			versionMap.VersionMappings.Add("Serialization", new Version(1,0,0,0));
			versionMap.VersionMappings.Add("UserInterface", new Version(1,0,0,0));
			testScriptVersionMapping.Add( versionMap );
			
			// create a 1.0.0.2 version mapping
			versionMap = new VersionMapping();
			versionMap.VersionMappings = new Hashtable();
			versionMap.TestScriptVersion = new Version(1,0,0,2);
			versionMap.VersionMappings.Add("UserInterface", new Version(1,0,0,2));
			testScriptVersionMapping.Add( versionMap );
		}

		#endregion

		#endregion
						
		#region Properties
		
		#region ApplicationVersion

		/// <summary>
		/// The application version for this instance of the application.
		/// </summary>
		[Description("The application version for this instance of the application.")]
		public static Version ApplicationVersion
		{
			get
			{
				return applicationVersion;
			}
			
			// Setting TestScriptVersion overwrites this value whenever a matching mapping contains
			// "Application".
			set
			{
				applicationVersion = value;
			}
		}
		

		#endregion
				
		#region SerializationVersion
		
		/// <summary>
		/// The serialization version for this instance of the application.
		/// </summary>
		[Description("The serialization version for this instance of the application.")]
		public static Version SerializationVersion
		{
			get
			{
				return serializationVersion;
			}
			
			// Setting TestScriptVersion overwrites this value whenever a matching mapping contains
			// "Serialization".
			set
			{
				serializationVersion = value;
			}
		}
		
		#endregion
		
		#region TestScriptVersion
		
		/// <summary>
		/// The test script version for this instance of the application.
		/// </summary>
		[Description("The test script version for this instance of the application.")]
		public static Version TestScriptVersion
		{
			get
			{
				return testScriptVersion;
			}
			
			set
			{
				// set the test script version
				testScriptVersion = value;
				
				// for each mapping
				foreach ( VersionMapping versionMap in testScriptVersionMapping )
				{
					// check if the map version is less than or equal to the current version
					if ( versionMap.TestScriptVersion <= TestScriptVersion )
					{
						// check for the application version
						if ( versionMap.VersionMappings.Contains("Application") )
						{
							// The values are assigned through the public setters, so the other
							// properties change as a side effect.
							ApplicationVersion = versionMap.VersionMappings["Application"] as Version;
						}
						
						// check for the serialization version
						if ( versionMap.VersionMappings.Contains("Serialization") )
						{
							SerializationVersion = versionMap.VersionMappings["Serialization"] as Version;
						}

						// check for the ui version
						if ( versionMap.VersionMappings.Contains("UserInterface") )
						{
							UserInterfaceVersion = versionMap.VersionMappings["UserInterface"] as Version;
						}						
					}
				}
			}
		}

		#endregion
				
		#region UserInterface
		
		/// <summary>
		/// The user interface version for this instance of the application.
		/// </summary>
		[Description("The user interface version for this instance of the application.")]
		public static Version UserInterfaceVersion
		{
			get
			{
				return userInterfaceVersion;
			}
			
			// Setting TestScriptVersion overwrites this value whenever a matching mapping contains
			// "UserInterface".
			set
			{
				userInterfaceVersion = value;
			}
		}

		#endregion

		#endregion
			
		#region Fields
		
		#region applicationVersion
		
		/// <summary>
		/// The application version for this instance of the application.
		/// </summary>
		[Description("The application version for this instance of the application.")]
		private static Version applicationVersion = new Version(1,0,0,0);
		

		#endregion
				
		#region serializationVersion
		
		/// <summary>
		/// The serialization version for this instance of the application.
		/// </summary>
		[Description("The serialization version for this instance of the application.")]
		private static Version serializationVersion = new Version(1,0,0,0);
		
		#endregion
				
		#region testScriptVersion
		
		/// <summary>
		/// The test script version for this instance of the application.
		/// </summary>
		[Description("The test script version for this instance of the application.")]
		private static Version testScriptVersion = new Version(1,0,0,2);

		#endregion
		
		#region testScriptVersionMapping
		
		/// <summary>
		/// The mapping from test script versions to functionality versions.
		/// </summary>
		[Description("The mapping from test script versions to functionality versions.")]
		private static ArrayList testScriptVersionMapping = null;

		#endregion
				
		#region userInterfaceVersion
		
		/// <summary>
		/// The user interface version for this instance of the application.
		/// </summary>
		[Description("The user interface version for this instance of the application.")]
		private static Version userInterfaceVersion = new Version(1,0,0,1);

		#endregion
		
		#endregion

		#region VersionMapping

		/// <summary>
		/// Version Mapping structure.
		/// </summary>
		[Description("Version Mapping structure.")]
		public struct VersionMapping
		{
			#region Fields
			
			#region TestScriptVersion
			
			/// <summary>
			/// The test script version for this mapping.
			/// </summary>
			[Description("The test script version for this mapping.")]
			public Version TestScriptVersion;

			#endregion
				
			#region VersionMappings
			
			/// <summary>
			/// The version mappings for this mapping.
			/// </summary>
			[Description("The version mappings for this mapping.")]
			public Hashtable VersionMappings;

			#endregion
			
			#endregion
		}
		
		#endregion
	}
}
