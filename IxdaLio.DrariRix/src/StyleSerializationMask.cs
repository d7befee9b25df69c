/*
 * Internal codes for how a style's local value is serialized. LocalValueSerialized (3) has both
 * bits of LocalValueDefault (1) and Reserved (2).
 */
using System.ComponentModel;

namespace IxdaLio.DrariRix {
	[Description("Style Serialization Mask enumeration.")]
	enum StyleSerializationMask {

		[Description("Local value is serialized.")]
		LocalValueSerialized        = 3,

		[Description("Local value is the default for the style")]
		LocalValueDefault           = 1,

		[Description("No local value.")]
		NoLocalValue                = 0,

		[Description("Reserved, do not use.")]
		Reserved                    = 2
	}
}
