/*
 * Packs four version parts into one int, one byte each, with major in the high byte and release in
 * the low byte, and unpacks such ints back into dotted strings; the class holds only static
 * helpers.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.Serialization
{

	#region Dotted Version Class

	[Description("Dotted Version class.")]
	public sealed class DottedVersion
	{

		#region Constructors

		[Description("Constructor.")]
		private DottedVersion(){}

		#endregion

		#region Static Methods

		[Description("Builds a 32-bit integer version from the build version parts.")]
		public static int BuildVersion( byte major, byte minor, byte build, byte release )
		{
			// For example, 1,2,3,4 gives 0x01020304 (16909060); a major of 128 or more sets the
			// sign bit and gives a negative int, which ToString still decodes because it masks
			// each byte.
			return (major << 24) + (minor << 16) + (build << 8) + release;
		}

		[Description("Converts a dotted-notation string to a 32-bit integer version.")]
		public static int FromString( string version )
		{
			string[] bits									= version.Split('.');
			// Exactly four parts are required, so "1.2.3" throws here; a non-numeric part throws
			// from int.Parse.
			if( bits.Length != 4 )
			{
				throw new Exception("Invalid dotted version string");
			}
			return	(int.Parse( bits[0]) << 24)+
					(int.Parse( bits[1]) << 16)+
					(int.Parse( bits[2]) << 8 )+
					int.Parse( bits[3]);
		}

		[Description("Converts a 32-bit integer version to a dotted-notation string.")]
		public static string ToString( int version )
		{
			return string.Format("{0}.{1}.{2}.{3}", (version >> 24) & 0xFF, (version >> 16) & 0xFF, (version >> 8) & 0xFF, (version >> 0) & 0xFF ); 
		}

		#endregion

	}

	#endregion

}
