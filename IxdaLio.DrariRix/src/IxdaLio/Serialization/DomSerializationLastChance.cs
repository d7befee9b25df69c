/*
 * Writes and reads single values of a fixed set of types as tagged records: first the caller's
 * semaphore byte, then a DomLastChanceValueType tag byte, then the value itself. SaveObject tests
 * the instance against the supported types in a fixed order and writes the first match; if nothing
 * matches it writes nothing and returns false. LoadObject checks the semaphore, reads the tag and
 * calls the reader for that tag, so every tag written here must be read back in the same shape.
 * Unsigned integers and enums are stored as the signed type of the same width, so they load back
 * as that signed type (or as Byte), not as their own type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using IxdaLio.DrariRix;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// The Dom last chance class used for serialization.
	/// </summary>
	[Description("Dom Serialization Last Chance class.")]
	public class DomSerializationLastChance : ISerializationLastChance
	{
		#region ISerializationLastChance Members
		/// <summary>
		/// Loads a last change object instance from the given stream.
		/// </summary>
		/// <param name="archive">The reader from which to read the object values.</param>
		/// <param name="valueSemaphore">The value semaphore.</param>
		/// <returns>The last change object instance.</returns>
		[Description("Loads a last change object instance from the given stream.")]
		public object LoadObject(StructuredDeserializationArchive archive, byte valueSemaphore)
		{
			//read semaphore
			if (archive.ReadByte() != valueSemaphore)
				throw new Exception("Object was not serialized as a last chance object");

			//read type
			DomLastChanceValueType valueType = (DomLastChanceValueType)archive.ReadByte();
			// The tag byte is cast to the enum without a range check, so any byte value with no
			// case here, including one from a corrupt stream, ends in the default branch and
			// throws.
			switch (valueType)
			{
				//bool
				case DomLastChanceValueType.ValueBoolean:
					return archive.ReadBoolean();
				
				//byte
				case DomLastChanceValueType.ValueByte:
					// This tag is shared by Byte, SByte and byte-sized enums on the writing side,
					// so a Byte always comes back here, whatever type was saved.
					return archive.ReadByte();

				//byte array
				case DomLastChanceValueType.ValueByteArray:
					// SaveObject writes the array length as an Int32 before the bytes, and that
					// prefix tells this read how many bytes belong to the value; a saved empty
					// array has a prefix of 0.
					int byteCount = archive.ReadInt32();
					return archive.ReadBytes(byteCount);
				
				//char
				case DomLastChanceValueType.ValueChar:
					return archive.ReadChar();
				
				//char array
				case DomLastChanceValueType.ValueCharArray:
					// The prefix counts characters, not bytes, matching the Length written for
					// Char arrays in SaveObject.
					int charCount = archive.ReadInt32();
					return archive.ReadChars(charCount);
				
				//double
				case DomLastChanceValueType.ValueDouble:
					return archive.ReadDouble();
				
				//short
				case DomLastChanceValueType.ValueInt16:
					// UInt16 and 16-bit enums also arrive under this tag, so they load as Int16; a
					// saved UInt16 of 65535 comes back as -1.
					return archive.ReadInt16();
				
				//int
				case DomLastChanceValueType.ValueInt32:
					// UInt32 and 32-bit enums load as Int32 through this case, e.g. a saved
					// 4000000000 returns -294967296.
					return archive.ReadInt32();
				
				//long
				case DomLastChanceValueType.ValueInt64:
					// UInt64 and 64-bit enums load here as Int64; ulong.MaxValue comes back as -1.
					return archive.ReadInt64();
				
				//float
				case DomLastChanceValueType.ValueSingle:
					return archive.ReadSingle();
				
				//string
				case DomLastChanceValueType.ValueString:
					return archive.ReadString();

				//guid
				case DomLastChanceValueType.ValueGuid:
					return archive.ReadGuid();

				//type
				case DomLastChanceValueType.ValueType:
					// ReadType is the counterpart of the Write(System.Type) call in SaveObject.
					return archive.ReadType();

				//point
				case DomLastChanceValueType.ValuePoint:
					return archive.ReadPoint();

				//pointf
				case DomLastChanceValueType.ValuePointF:
					return archive.ReadPointF();

				//size
				case DomLastChanceValueType.ValueSize:
					return archive.ReadSize();

				//sizef
				case DomLastChanceValueType.ValueSizeF:
					return archive.ReadSizeF();
				
				//rectangle
				case DomLastChanceValueType.ValueRectangle:
					return archive.ReadRectangle();

				//rectanglef
				case DomLastChanceValueType.ValueRectangleF:
					return archive.ReadRectangleF();
				
				//color
				case DomLastChanceValueType.ValueColor:
					return archive.ReadColor();
				
				//font
				case DomLastChanceValueType.ValueFont:
					return archive.ReadFont();
				
				//image
				case DomLastChanceValueType.ValueImage:
					// Any System.Drawing.Image subclass, such as Bitmap, is saved under the one
					// ValueImage tag, so this single reader serves all of them.
					return archive.ReadImage();

				//measurement unit
				case DomLastChanceValueType.ValueMeasurementUnit:
					// From here on the readers live in DomSerializationHelper; each must read
					// exactly what the matching Write method in SaveObject writes, or every value
					// after it in the archive is read out of step.
					return DomSerializationHelper.ReadMeasurementUnit(archive);

				//point 2d
				case DomLastChanceValueType.ValuePoint2D:
					return DomSerializationHelper.ReadPoint2D(archive);

				//size 2d
				case DomLastChanceValueType.ValueSize2D:
					return DomSerializationHelper.ReadSize2D(archive);

				//rectangle 2d
				case DomLastChanceValueType.ValueRectangle2D:
					return DomSerializationHelper.ReadRectangle2D(archive);

				//margins 2d
				case DomLastChanceValueType.ValueMargins2D:
					return DomSerializationHelper.ReadMargins2D(archive);

				//unit percentage
				case DomLastChanceValueType.ValueUnitPercentage:
					return DomSerializationHelper.ReadUnitPercentage(archive);
				
				//unit inch
				case DomLastChanceValueType.ValueUnitInch:
					return DomSerializationHelper.ReadUnitInch(archive);
				
				//unit millimeter
				case DomLastChanceValueType.ValueUnitMillimeter:
					return DomSerializationHelper.ReadUnitMillimeter(archive);

				//unit pixel
				case DomLastChanceValueType.ValueUnitPixel:
					return DomSerializationHelper.ReadUnitPixel(archive);

				//measurement unit extended
				case DomLastChanceValueType.ValueMeasurementUnitExtended:
					// The extended types have their own tags and helper readers, separate from
					// their plain counterparts above.
					return DomSerializationHelper.ReadMeasurementUnitExtended(archive);
 
				//point 2d extended
				case DomLastChanceValueType.ValuePoint2DExtended:
					return DomSerializationHelper.ReadPoint2DExtended(archive);
 
				//margins 2d extended
				case DomLastChanceValueType.ValueMargins2DExtended:
					return DomSerializationHelper.ReadMargins2DExtended(archive);

				//angle
				case DomLastChanceValueType.ValueAngle:
					return DomSerializationHelper.ReadAngle(archive);

				//invalid
				default:
					//error
					throw new Exception("Invalid DOM last chance value type");
			}
		}

		/// <summary>
		/// Optionally saves the object instance to the given stream.
		/// </summary>
		/// <param name="archive">The writer to which to write the object values.</param>
		/// <param name="valueSemaphore">The value semaphore.</param>
		/// <param name="instance">The unknown object instance.</param>
		/// <returns>True if the instance was handled, false otherwise.</returns>
		/// <remarks>
		///	If this method returns true then this means that the last chance serialization was performed, else
		///	this method will return false and nothing will be serialized.
		/// </remarks>
		[Description("Optionally saves the object instance to the given stream.")]
		public bool SaveObject(StructuredSerializationArchive archive, byte valueSemaphore, object instance)
		{
			//returned object type
			Type originalType = instance.GetType();
			// The underlying type is worked out once so the width branches below can also catch
			// enums; for any non-enum it stays null and those enum tests fail.
			Type enumUnderlyingType = null;
			// An enum is not matched by Boolean, Char, floating-point or object branches, only by
			// the integer branch of its underlying width.
			if (originalType.IsEnum)
				enumUnderlyingType = Enum.GetUnderlyingType(originalType);

			//bool
			if (instance is Boolean)
			{
				// Every successful branch writes the semaphore first and the tag second, the same
				// order in which LoadObject checks and reads them.
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueBoolean);
				archive.Write((Boolean)instance);
				return true;
			}
			//byte
			else if ((instance is Byte) || (instance is SByte) ||
				(originalType.IsEnum && ((enumUnderlyingType == typeof(Byte)) || (enumUnderlyingType == typeof(SByte)))))
			{
				archive.Write(valueSemaphore);
				// SByte and byte-sized enums go out under the ValueByte tag, so an SByte of -1 is
				// stored as 255 and loads back as a Byte of 255.
				archive.Write((byte)DomLastChanceValueType.ValueByte);
				// An SByte or an enum boxed as its own type is converted to Byte keeping its bit
				// pattern.
				archive.Write(unchecked((Byte)ToInt64Bits(instance)));
				// Returning true tells the caller the value has been written; a false return below
				// means the archive was left as it was.
				return true;
			}
			//byte array
			else if (instance is Byte[])
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueByteArray);
				// The length goes first so that LoadObject can read the Int32 count and then take
				// exactly that many bytes.
				archive.Write(((byte[])instance).Length);
				archive.Write((byte[])instance);
				return true;
			}
			//char
			else if (instance is Char)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueChar);
				archive.Write((Char)instance);
				return true;
			}
			//char array
			else if (instance is Char[])
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueCharArray);
				// The count written here is the number of characters, which LoadObject passes to
				// ReadChars.
				archive.Write(((Char[])instance).Length);
				archive.Write((Char[])instance);
				return true;
			}
			//double
			else if (instance is Double)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueDouble);
				archive.Write((Double)instance);
				return true;
			}
			//short
			else if ((instance is Int16) || (instance is UInt16) ||
				(originalType.IsEnum && ((enumUnderlyingType == typeof(Int16)) || (enumUnderlyingType == typeof(UInt16)))))
			{
				archive.Write(valueSemaphore);
				// UInt16 and 16-bit enums share this tag with Int16, so their type is not recorded
				// and they load back as Int16.
				archive.Write((byte)DomLastChanceValueType.ValueInt16);
				// UInt16 and 16-bit enums are written as Int16 keeping their bit pattern.
				archive.Write(unchecked((Int16)ToInt64Bits(instance)));
				return true;
			}
			//int
			else if ((instance is Int32) || (instance is UInt32) ||
				(originalType.IsEnum && ((enumUnderlyingType == typeof(Int32)) || (enumUnderlyingType == typeof(UInt32)))))
			{
				archive.Write(valueSemaphore);
				// This tag also covers UInt32 and 32-bit enums, which load back as Int32.
				archive.Write((byte)DomLastChanceValueType.ValueInt32);
				// UInt32 and 32-bit enums are written as Int32 keeping their bit pattern.
				archive.Write(unchecked((Int32)ToInt64Bits(instance)));
				return true;
			}
			//long
			else if ((instance is Int64) || (instance is UInt64) ||
				(originalType.IsEnum && ((enumUnderlyingType == typeof(Int64)) || (enumUnderlyingType == typeof(UInt64)))))
			{
				archive.Write(valueSemaphore);
				// This tag also covers UInt64 and 64-bit enums, which load back as Int64.
				archive.Write((byte)DomLastChanceValueType.ValueInt64);
				// UInt64 and 64-bit enums are written as Int64 keeping their bit pattern.
				archive.Write(ToInt64Bits(instance));
				return true;
			}
			//float
			else if (instance is Single)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueSingle);
				archive.Write((Single)instance);
				return true;
			}
			//string
			else if (instance is String)
			{
				// A string is matched before any of the drawing and geometry types; the branches
				// are tested top to bottom and the first match wins.
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueString);
				archive.Write((String)instance);
				return true;
			}
			//guid
			else if (instance is Guid)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueGuid);
				archive.Write((Guid)instance);
				return true;
			}
			//type
			else if (instance is System.Type)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueType);
				archive.Write((System.Type)instance);
				return true;
			}
			//point
			else if (instance is Point)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValuePoint);
				archive.Write((Point)instance);
				return true;
			}
			//pointf
			else if (instance is PointF)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValuePointF);
				archive.Write((PointF)instance);
				return true;
			}
			//size
			else if (instance is Size)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueSize);
				archive.Write((Size)instance);
				return true;
			}
			//sizef
			else if (instance is SizeF)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueSizeF);
				archive.Write((SizeF)instance);
				return true;
			}
			//rectangle
			else if (instance is Rectangle)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueRectangle);
				archive.Write((Rectangle)instance);
				return true;
			}
			//rectanglef
			else if (instance is RectangleF)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueRectangleF);
				archive.Write((RectangleF)instance);
				return true;
			}
			//color
			else if (instance is System.Drawing.Color)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueColor);
				archive.Write((System.Drawing.Color)instance);
				return true;
			}
			//font
			else if (instance is Font)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueFont);
				archive.Write((Font)instance);
				return true;
			}
			//image
			else if (instance is System.Drawing.Image)
			{
				// The test is against the base Image class, so Bitmap and Metafile instances also
				// take this branch.
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueImage);
				archive.Write((System.Drawing.Image)instance);
				return true;
			}
			//measurement unit
			else if (instance is IxdaLio.DrariRix.Measurement.MeasurementUnit)
			{
				// If any of the library types below derives from one tested earlier, the earlier
				// branch catches it first, so a branch for a derived type has to come before the
				// branch for its base.
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueMeasurementUnit);
				// The helper writes only the value; the semaphore and tag above it are written
				// here so the helper's output mirrors what its Read counterpart expects after
				// LoadObject has consumed them.
				DomSerializationHelper.WriteMeasurementUnit(archive, (IxdaLio.DrariRix.Measurement.MeasurementUnit)instance);
				return true;
			}
			//point 2d
			else if (instance is IxdaLio.DrariRix.Geometry2D.Point2D)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValuePoint2D);
				DomSerializationHelper.WritePoint2D(archive, (IxdaLio.DrariRix.Geometry2D.Point2D)instance);
				return true;
			}
			//size 2d
			else if (instance is IxdaLio.DrariRix.Geometry2D.Size2D)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueSize2D);
				DomSerializationHelper.WriteSize2D(archive, (IxdaLio.DrariRix.Geometry2D.Size2D)instance);
				return true;
			}
			//rectangle 2d
			else if (instance is IxdaLio.DrariRix.Geometry2D.Rectangle2D)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueRectangle2D);
				DomSerializationHelper.WriteRectangle2D(archive, (IxdaLio.DrariRix.Geometry2D.Rectangle2D)instance);
				return true;
			}
			//margins 2d
			else if (instance is IxdaLio.DrariRix.Geometry2D.Margins2D)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueMargins2D);
				DomSerializationHelper.WriteMargins2D(archive, (IxdaLio.DrariRix.Geometry2D.Margins2D)instance);
				return true;
			}
			//unit percentage
			else if (instance is IxdaLio.DrariRix.Measurement.UnitPercentage)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueUnitPercentage);
				DomSerializationHelper.WriteUnitPercentage(archive, (IxdaLio.DrariRix.Measurement.UnitPercentage)instance);
				return true;
			}
			//unit inch
			else if (instance is IxdaLio.DrariRix.Measurement.UnitInch)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueUnitInch);
				DomSerializationHelper.WriteUnitInch(archive, (IxdaLio.DrariRix.Measurement.UnitInch)instance);
				return true;
			}
			//unit millimeter
			else if (instance is IxdaLio.DrariRix.Measurement.UnitMillimeter)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueUnitMillimeter);
				DomSerializationHelper.WriteUnitMillimeter(archive, (IxdaLio.DrariRix.Measurement.UnitMillimeter)instance);
				return true;
			}
			//unit pixel
			else if (instance is IxdaLio.DrariRix.Measurement.UnitPixel)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueUnitPixel);
				DomSerializationHelper.WriteUnitPixel(archive, (IxdaLio.DrariRix.Measurement.UnitPixel)instance);
				return true;
			}
			//measurement unit extended
			else if (instance is IxdaLio.DrariRix.Measurement.MeasurementUnitExtended)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueMeasurementUnitExtended);
				DomSerializationHelper.WriteMeasurementUnitExtended(archive, (IxdaLio.DrariRix.Measurement.MeasurementUnitExtended)instance);
				return true;
			}
			//point 2d extended
			else if (instance is IxdaLio.DrariRix.Geometry2D.Point2DExtended)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValuePoint2DExtended);
				DomSerializationHelper.WritePoint2DExtended(archive, (IxdaLio.DrariRix.Geometry2D.Point2DExtended)instance);
				return true;
			}
			//margins 2d extended
			else if (instance is IxdaLio.DrariRix.Geometry2D.Margins2DExtended)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueMargins2DExtended);
				DomSerializationHelper.WriteMargins2DExtended(archive, (IxdaLio.DrariRix.Geometry2D.Margins2DExtended)instance);
				return true;
			}
			//angle
			else if (instance is IxdaLio.DrariRix.Measurement.Angle)
			{
				archive.Write(valueSemaphore);
				archive.Write((byte)DomLastChanceValueType.ValueAngle);
				DomSerializationHelper.WriteAngle(archive, (IxdaLio.DrariRix.Measurement.Angle)instance);
				return true;
			}

			//not handled
			return false;
		}
		#endregion

		/// <summary>
		/// Widens any boxed integral value or enum to a long holding the same bits, so callers can
		/// truncate it to their width with an unchecked cast.
		/// </summary>
		private static long ToInt64Bits(object instance)
		{
			// The type is taken from the instance again, so this works without the originalType
			// computed in SaveObject.
			Type type = instance.GetType();
			// An enum is reduced to its underlying type, so the UInt64 test below also catches
			// enums backed by ulong.
			if (type.IsEnum)
				type = Enum.GetUnderlyingType(type);
			// Convert.ToInt64 throws OverflowException for unsigned values above long.MaxValue, so
			// UInt64 goes through Convert.ToUInt64 and an unchecked cast instead;
			// 9223372036854775808 becomes long.MinValue.
			if (type == typeof(UInt64))
				return unchecked((long)Convert.ToUInt64(instance));
			// Every other integral type fits in a long, so this conversion keeps the value; a
			// negative SByte such as -1 stays -1 and is truncated by the caller.
			return Convert.ToInt64(instance);
		}
	}
}
