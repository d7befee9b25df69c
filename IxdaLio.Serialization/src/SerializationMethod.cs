/*
 * Names, in one byte, the way a serialized value was written: null, structured, reference, inline,
 * .NET or by the last chance handler.
 */
using System.ComponentModel;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// Serialization Method enumeration.
	/// </summary>
  [Description("Serialization Method enumeration.")]
  public enum SerializationMethod : byte
	{
    /// <summary>
    /// Only NullObject is set explicitly; the rest take 1 through 5 in declaration order, so
    /// reordering them changes their byte values.
    /// </summary>
    [Description("The object was null.")]
    NullObject = 0,
    [Description("The object was serialized as a structured object.")]
    Structured,
    [Description("The object was serialized as a reference object.")]
    Reference,
    [Description("The object was serialized as an inline object.")]
    Inline,
    [Description("The object was serialized as a .NET object.")]
    DotNet,
    [Description("The object was serialized by the last chance handler.")]
    LastChance
	}
}
