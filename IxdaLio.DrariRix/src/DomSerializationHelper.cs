/*
 * Converts the DrariRix value types to and from structured archives as flat sequences of
 * primitives, with one static Read method paired with one Write method per type. Composite values
 * are built from MeasurementUnit, which is a double followed by an int unit type, so a Rectangle2D
 * is four such pairs. Several formats carry a leading flag or type code that decides whether more
 * fields follow. Each Read method must consume exactly the fields its Write counterpart produced,
 * in the same order, or every later read from the archive is misaligned. The class holds no state
 * and has only a private constructor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
	[Description("Dom Serialization Helper class.")]
	public class DomSerializationHelper
	{ 	
		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		[Description("Constructor.")]
		private DomSerializationHelper() { }
		#region Read methods
		[Description("Reads a Angle to the given archive.")]
		public static Angle ReadAngle(StructuredDeserializationArchive archive) 
		{ 		
			// The double is consumed before the unit-type int, mirroring the order WriteAngle
			// writes them.
			double doubleTmp = archive.ReadDouble();
			return new Angle(doubleTmp, (AngleUnitType) archive.ReadInt32());
		}
		
		[Description("Reads a LineCap to the given archive.")]
		public static LineCap ReadLineCap(StructuredDeserializationArchive archive) 
		{
			// Consumes two ints and a boolean (style, size, filled flag), which is the layout
			// WriteLineCap produces.
			return new LineCap((LineCapStyle) archive.ReadInt32(), (LineCapSize) archive.ReadInt32(), (bool) archive.ReadBoolean());
		}

		[Description("Reads a LineCap to the given archive.")]
		static internal LineCap ReadLineCap_Old(StructuredDeserializationArchive archive) 
		{
			// Consumes only the two ints and fixes the filled flag at true, so it suits stored
			// data lacking the boolean; used on WriteLineCap output it would leave the boolean
			// unread and shift every following read.
			return new LineCap((LineCapStyle) archive.ReadInt32(), (LineCapSize) archive.ReadInt32(), true);
		}

		[Description("Reads a LineWeight to the given archive.")]
		public static LineWeight ReadLineWeight(StructuredDeserializationArchive archive) 
		{
		       // A type code comes first, and only Custom is followed by a MeasurementUnit weight,
		       // matching WriteLineWeight; any other code builds the weight from the type alone.
		       LineWeightType type = (LineWeightType) archive.ReadInt32();
               if(type == LineWeightType.Custom)
                     return new LineWeight(((MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive)));
               else
                     return new LineWeight(type);             
		}
		
		[Description("Reads a Margins2D to the given archive.")]
		public static Margins2D ReadMargins2D(StructuredDeserializationArchive archive) 
		{	
			// C# evaluates arguments left to right, so the four units are read in the order
			// WriteMargins2D wrote them: Left, Top, Right, Bottom.
			return new Margins2D(
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive)
					);
		}

		[Description("Reads a Margins2DExtended to the given archive.")]
		public static Margins2DExtended ReadMargins2DExtended(StructuredDeserializationArchive archive) 
		{	
			// Reads left to right like ReadMargins2D, but each side is a MeasurementUnitExtended
			// with its own leading flag.
			return new Margins2DExtended(
					(MeasurementUnitExtended) DomSerializationHelper.ReadMeasurementUnitExtended(archive),
					(MeasurementUnitExtended) DomSerializationHelper.ReadMeasurementUnitExtended(archive),
					(MeasurementUnitExtended) DomSerializationHelper.ReadMeasurementUnitExtended(archive),
					(MeasurementUnitExtended) DomSerializationHelper.ReadMeasurementUnitExtended(archive)
					);
		}
		
		[Description("Reads a MaxLimit to the given archive.")]
		public static MaxLimit ReadMaxLimit(StructuredDeserializationArchive archive) 
		{	
			// True means no limit and no int follows; false is followed by the limit as an int,
			// e.g. false then 5 gives a limit of 5.
			bool isInfinite = archive.ReadBoolean();
			return isInfinite ? MaxLimit.NoLimit : new MaxLimit(archive.ReadInt32());
		}
		
		[Description("Reads a MeasurementUnit to the given archive.")]
		public static IxdaLio.DrariRix.Measurement.MeasurementUnit ReadMeasurementUnit(StructuredDeserializationArchive archive) 
		{ 		
			double doubleTmp = archive.ReadDouble();
			return new IxdaLio.DrariRix.Measurement.MeasurementUnit(doubleTmp, (MeasurementUnitType) archive.ReadInt32());
		}

		[Description("Reads a MeasurementUnitExtended to the given archive.")]
		public static IxdaLio.DrariRix.Measurement.MeasurementUnitExtended ReadMeasurementUnitExtended(StructuredDeserializationArchive archive) 
		{ 		
			// The flag selects the payload: true is followed by a full MeasurementUnit (double and
			// int), false by a UnitPercentage stored as a single double.
			bool isAbsoluteValue = archive.ReadBoolean();

			if(isAbsoluteValue) 
			{
				return new IxdaLio.DrariRix.Measurement.MeasurementUnitExtended(
					(IxdaLio.DrariRix.Measurement.MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive)
					);
			}
			else 
			{
				return new IxdaLio.DrariRix.Measurement.MeasurementUnitExtended(
					DomSerializationHelper.ReadUnitPercentage(archive)
					);
			}
		}

		[Description("Reads a PageDisplaySize to the given archive.")]
		public static PageDisplaySize ReadPageDisplaySize(StructuredDeserializationArchive archive) {
		    // A non-empty size is the whole payload, while an empty size is followed by an int
		    // display-size type, mirroring WritePageDisplaySize.
		    Size2D size = DomSerializationHelper.ReadSize2D(archive);
		    if(size.IsEmpty)
		        return new PageDisplaySize((PageDisplaySizeType) archive.ReadInt32());
		    else
		        return new PageDisplaySize(size);
		}

		[Description("Reads a Point2D to the given archive.")]
		public static Point2D ReadPoint2D(StructuredDeserializationArchive archive) 
		{	
			// Reads X then Y, each as a double plus a unit-type int.
			return new Point2D(
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive)
					);
		}

		[Description("Reads a Point2DExtended to the given archive.")]
		public static Point2DExtended ReadPoint2DExtended(StructuredDeserializationArchive archive) 
		{	
			return new Point2DExtended(
					(IxdaLio.DrariRix.Measurement.MeasurementUnitExtended) DomSerializationHelper.ReadMeasurementUnitExtended(archive),
					(IxdaLio.DrariRix.Measurement.MeasurementUnitExtended) DomSerializationHelper.ReadMeasurementUnitExtended(archive)
					);
		}
		
		[Description("Reads a Rating to the given archive.")]
		public static Rating ReadRating(StructuredDeserializationArchive archive) 
		{ 		
			return new Rating(archive.ReadDouble());
		}

		[Description("Reads a Rectangle2D to the given archive.")]
		public static Rectangle2D ReadRectangle2D(StructuredDeserializationArchive archive) 
		{	
			return new Rectangle2D(
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive)
					);
		}
		
		[Description("Reads a Size2D to the given archive.")]
		public static Size2D ReadSize2D(StructuredDeserializationArchive archive) 
		{	
			return new Size2D(
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive),
					(MeasurementUnit) DomSerializationHelper.ReadMeasurementUnit(archive)
					);
		}

		[Description("Reads a UnitInch to the given archive.")]
		public static UnitInch ReadUnitInch(StructuredDeserializationArchive archive) 
		{ 		
			// UnitInch, UnitMillimeter, UnitPercentage and UnitPixel are each stored as a lone
			// double with no unit code, so the reader must already know which of them was written.
			return new UnitInch(archive.ReadDouble());
		}
		
		[Description("Reads a UnitMillimeter to the given archive.")]
		public static UnitMillimeter ReadUnitMillimeter(StructuredDeserializationArchive archive) 
		{ 		
			return new UnitMillimeter(archive.ReadDouble());
		}
		
		[Description("Reads a UnitPercentage to the given archive.")]
		public static UnitPercentage ReadUnitPercentage(StructuredDeserializationArchive archive) 
		{ 		
			return new UnitPercentage(archive.ReadDouble());
		}
		
		[Description("Reads a UnitPixel to the given archive.")]
		public static UnitPixel ReadUnitPixel(StructuredDeserializationArchive archive) 
		{ 		
			return new UnitPixel(archive.ReadDouble());
		}
		
		[Description("Reads a ZoomLevel to the given archive.")]
		public static ZoomLevel ReadZoomLevel(StructuredDeserializationArchive archive) 
		{ 
			return new ZoomLevel(archive.ReadDouble());
		}

		[Description("Reads a Property Spec dingis to the given archive.")]
		public static PropertySpec ReadPropertySpec(StructuredDeserializationArchive archive) {
			PropertySpec propSpec = null;
			// Layout is name, type name, category, description, editor type, converter type, Guid
			// and attribute count, then for each attribute its name string and a kind-specific
			// payload.
			string name  = archive.ReadString();
			string type = archive.ReadString();
			
			propSpec = new PropertySpec(name, type);
			propSpec.Category = archive.ReadString();
			propSpec.Description = archive.ReadString();
			propSpec.EditorTypeName = archive.ReadString();
			propSpec.ConverterTypeName = archive.ReadString();
			propSpec.Guido = archive.ReadGuid();
			// A count of zero stands for both a null and an empty attribute array on the write
			// side; in either case Attributes is not assigned here.
			int attribCount = archive.ReadInt32();
			ArrayList attributes = new ArrayList();
			for(int i=0; i<attribCount; i++) {
				string nameOfAttribute = archive.ReadString();
				// Matching is by substring of the stored type identifier. A name matching none of
				// the five tests consumes no payload, which fits WritePropertySpec writing only
				// the name for other attribute kinds.
				if(nameOfAttribute.Contains("EditorAttribute")) {
					// An EditorAttribute carries two strings, the editor type name followed by its
					// base type name.
					string editorTypeName = archive.ReadString();
					string editorBaseTypeName = archive.ReadString();
					EditorAttribute attr = new EditorAttribute(editorTypeName, editorBaseTypeName);
					attributes.Add(attr);
				}
				if(nameOfAttribute.Contains("ReadOnlyAttribute")) {
					// The remaining four attribute kinds each carry exactly one boolean.
					bool editorTypeName = archive.ReadBoolean();
					ReadOnlyAttribute attr = new ReadOnlyAttribute(editorTypeName);
					attributes.Add(attr);
				}
				if(nameOfAttribute.Contains("InvalidateOnChangedAttribute")) {
					bool editorTypeName = archive.ReadBoolean();
					InvalidateOnChangedAttribute attr = new InvalidateOnChangedAttribute(editorTypeName);
					attributes.Add(attr);
				}
				if(nameOfAttribute.Contains("HookableAttribute")) {
					bool editorTypeName = archive.ReadBoolean();
					HookableAttribute attr = new HookableAttribute(editorTypeName);
					attributes.Add(attr);
				}
				if(nameOfAttribute.Contains("RecordableAttribute")) {
					bool editorTypeName = archive.ReadBoolean();
					RecordableAttribute attr = new RecordableAttribute(editorTypeName);
					attributes.Add(attr);
				}
			}
			// The array holds only recognised attributes, so it can be shorter than attribCount
			// when other names were read.
			if(attribCount > 0) {
				propSpec.Attributes = (Attribute[]) attributes.ToArray(typeof(Attribute));
			}
			return propSpec;
		}
		#endregion 

		#region Write methods
		[Description("Writes a Angle to the given archive.")]
		public static void WriteAngle(StructuredSerializationArchive archive, Angle unitValue) 
		{ 
			// Double value first, then the unit type as an int, which is the order ReadAngle
			// expects.
			archive.Write(unitValue.Value);
			archive.Write((int) unitValue.UnitType);
		}

		[Description("Writes a LineCap to the given archive.")]
		public static void WriteLineCap(StructuredSerializationArchive archive, LineCap lineCapValue) 
		{	
			archive.Write((int) lineCapValue.Style);
			archive.Write((int) lineCapValue.Size);
			// The filled flag is written last; ReadLineCap reads it, but ReadLineCap_Old does not.
			archive.Write((bool) lineCapValue.Filled);
		}

		[Description("Writes a LineWeight to the given archive.")]
		public static void WriteLineWeight(StructuredSerializationArchive archive, LineWeight lineWeightValue) 
		{	
			archive.Write((int) lineWeightValue.Type);
			// Only Custom weights store a measurement, because every other type is fully described
			// by its type code.
			if(lineWeightValue.Type == LineWeightType.Custom)
			     DomSerializationHelper.WriteMeasurementUnit(archive, lineWeightValue.Weight);
		}

		[Description("Writes a Margins2D to the given archive.")]
		public static void WriteMargins2D(StructuredSerializationArchive archive, Margins2D marginsValue) 
		{			
			// The order Left, Top, Right, Bottom fixes the order in which ReadMargins2D reads the
			// sides back.
			DomSerializationHelper.WriteMeasurementUnit(archive, marginsValue.Left);
			DomSerializationHelper.WriteMeasurementUnit(archive, marginsValue.Top);
			DomSerializationHelper.WriteMeasurementUnit(archive, marginsValue.Right);
			DomSerializationHelper.WriteMeasurementUnit(archive, marginsValue.Bottom);
		}

		[Description("Writes a Margins2DExtended to the given archive.")]
		public static void WriteMargins2DExtended(StructuredSerializationArchive archive, Margins2DExtended marginsValue) 
		{			
			DomSerializationHelper.WriteMeasurementUnitExtended(archive, marginsValue.Left);
			DomSerializationHelper.WriteMeasurementUnitExtended(archive, marginsValue.Top);
			DomSerializationHelper.WriteMeasurementUnitExtended(archive, marginsValue.Right);
			DomSerializationHelper.WriteMeasurementUnitExtended(archive, marginsValue.Bottom);
		}
		
		[Description("Writes a MaxLimit to the given archive.")]
		public static void WriteMaxLimit(StructuredSerializationArchive archive, MaxLimit maxLimitValue) 
		{	
			// Written as a flag so an infinite limit needs no value; a limit of 5 is stored as
			// false followed by 5.
			archive.Write((bool) maxLimitValue.IsInfinite);

			if(!maxLimitValue.IsInfinite) {
				archive.Write((int) maxLimitValue.Value);
			}
		}
		
		[Description("Writes a MeasurementUnit to the given archive.")]
		public static void WriteMeasurementUnit(StructuredSerializationArchive archive, IxdaLio.DrariRix.Measurement.MeasurementUnit unitValue) 
		{ 
			// Every MeasurementUnit occupies a double followed by an int, so for example a
			// Rectangle2D takes four such pairs.
			archive.Write(unitValue.Value);
			archive.Write((int) unitValue.UnitType);
		}

		[Description("Writes a MeasurementUnitExtended to the given archive.")]
		public static void WriteMeasurementUnitExtended(StructuredSerializationArchive archive, IxdaLio.DrariRix.Measurement.MeasurementUnitExtended unitValue) 
		{ 
			// Write the type of MeasurementUnitExtended
			archive.Write((bool) unitValue.IsAbsoluteValue);

			// Forward to appropiate serialize method according to the type
			if(unitValue.IsAbsoluteValue) {
				DomSerializationHelper.WriteMeasurementUnit(archive, unitValue.AbsoluteValue);
			}
			else {
				// A relative value is stored as a bare double through WriteUnitPercentage, with no
				// unit code.
				DomSerializationHelper.WriteUnitPercentage(archive, unitValue.RelativeValue);
			}
		}

		[Description("Writes a PageDisplaySize to the given archive.")]
		public static void WritePageDisplaySize(StructuredSerializationArchive archive, PageDisplaySize pageDisplaySizeValue) {
		    // The size is always written; the display-size type follows only when the size is
		    // empty, because ReadPageDisplaySize decides by the size it has just read.
		    DomSerializationHelper.WriteSize2D(archive, pageDisplaySizeValue.Size);
		    if(pageDisplaySizeValue.Size.IsEmpty)
		       archive.Write((int) pageDisplaySizeValue.DisplaySizeType);
		}

		[Description("Writes a Point2D to the given archive.")]
		public static void WritePoint2D(StructuredSerializationArchive archive, Point2D pointValue) 
		{			
			DomSerializationHelper.WriteMeasurementUnit(archive, pointValue.X);
			DomSerializationHelper.WriteMeasurementUnit(archive, pointValue.Y);
		}

		[Description("Writes a Point2DExtended to the given archive.")]
		public static void WritePoint2DExtended(StructuredSerializationArchive archive, Point2DExtended pointValue) 
		{			
			DomSerializationHelper.WriteMeasurementUnitExtended(archive, pointValue.X);
			DomSerializationHelper.WriteMeasurementUnitExtended(archive, pointValue.Y);
		}
		
		[Description("Writes a Rating to the given archive.")]
		public static void WriteRating(StructuredSerializationArchive archive, Rating ratingValue) 
		{ 
			archive.Write(ratingValue.Value);
		}

		[Description("Writes a Rectangle2D to the given archive.")]
		public static void WriteRectangle2D(StructuredSerializationArchive archive, Rectangle2D rectangleValue) 
		{			
			DomSerializationHelper.WriteMeasurementUnit(archive, rectangleValue.X);
			DomSerializationHelper.WriteMeasurementUnit(archive, rectangleValue.Y);
			DomSerializationHelper.WriteMeasurementUnit(archive, rectangleValue.Width);
			DomSerializationHelper.WriteMeasurementUnit(archive, rectangleValue.Height);
		}
		
		[Description("Writes a Size2D to the given archive.")]
		public static void WriteSize2D(StructuredSerializationArchive archive, Size2D sizeValue) 
		{			
			DomSerializationHelper.WriteMeasurementUnit(archive, sizeValue.Width);
			DomSerializationHelper.WriteMeasurementUnit(archive, sizeValue.Height);
		}

		[Description("Writes a UnitInch to the given archive.")]
		public static void WriteUnitInch(StructuredSerializationArchive archive, UnitInch unitValue) 
		{ 
			archive.Write(unitValue.Value);
		}
		
		[Description("Writes a UnitMillimeter to the given archive.")]
		public static void WriteUnitMillimeter(StructuredSerializationArchive archive, UnitMillimeter unitValue) 
		{ 
			archive.Write(unitValue.Value);
		}
		
		[Description("Writes a UnitPercentage to the given archive.")]
		public static void WriteUnitPercentage(StructuredSerializationArchive archive, UnitPercentage unitValue) 
		{ 
			archive.Write(unitValue.Value);
		}

		[Description("Writes a UnitPixel to the given archive.")]
		public static void WriteUnitPixel(StructuredSerializationArchive archive, UnitPixel unitValue) 
		{ 
			archive.Write(unitValue.Value);
		}

		[Description("Writes a ZoomLevel to the given archive.")]
		public static void WriteZoomLevel(StructuredSerializationArchive archive, ZoomLevel zoomLevelValue) 
		{ 
			archive.Write(zoomLevelValue.Value);
		}

		[Description("Writes a Property Spec dingis to the given archive.")]
		public static void WritePropertySpec(StructuredSerializationArchive archive, PropertySpec propSpec) {
			// Strings are written in exactly the order ReadPropertySpec reads them; position is
			// the only thing tying each value to its field.
			archive.Write(propSpec.Name);
			archive.Write(propSpec.TypeName);
			archive.Write(propSpec.Category);
			archive.Write(propSpec.Description);
			archive.Write(propSpec.EditorTypeName);
			archive.Write(propSpec.ConverterTypeName);
			archive.Write(propSpec.Guido);
			// A null attribute array is written as a count of 0, just like an empty one.
			if(propSpec.Attributes != null) {
				archive.Write(propSpec.Attributes.Length);
				foreach(Attribute attr in propSpec.Attributes) {
					// This TypeId text is what ReadPropertySpec searches by substring to choose
					// the payload; for attribute kinds other than the five tested below, only this
					// name is written.
					archive.Write(attr.TypeId.ToString());
					// The five type tests run in the same order as the name tests in
					// ReadPropertySpec, so the payloads line up when read back.
					if(attr is EditorAttribute) {
						EditorAttribute castAttr = (EditorAttribute) attr;
						archive.Write(castAttr.EditorTypeName);
						archive.Write(castAttr.EditorBaseTypeName);
					}
					if(attr is ReadOnlyAttribute) {
						ReadOnlyAttribute castAttr = (ReadOnlyAttribute) attr;
						// Each of the four flag-style attributes stores its single boolean.
						archive.Write( (bool) castAttr.IsReadOnly);
					}
					if(attr is InvalidateOnChangedAttribute) {
						InvalidateOnChangedAttribute castAttr = (InvalidateOnChangedAttribute) attr;
						archive.Write( (bool) castAttr.Invalidate);
					}
					if(attr is HookableAttribute) {
						HookableAttribute castAttr = (HookableAttribute) attr;
						archive.Write( (bool) castAttr.Hookable);
					}
					if(attr is RecordableAttribute) {
						RecordableAttribute castAttr = (RecordableAttribute) attr;
						archive.Write( (bool) castAttr.Recordable);
					}
				}
			}
			else {
				// A count of 0 makes ReadPropertySpec read no attributes and leave Attributes
				// unassigned.
				archive.Write((int) 0);
			}
		}
		#endregion
	}
}
