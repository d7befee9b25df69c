/*
 * Lists two serialization formats, binary and XML, as a serializable enum.
 */
using System;

namespace IxdaLio.Serialization
{
  [Serializable]
  public enum SerializationFormat
  {
    Binary,
    Xml
  }
}
