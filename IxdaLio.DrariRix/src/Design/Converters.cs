/*
 * Design-time helpers for the property grid and designer serialization. Type converters turn
 * measurement, pie and line-cap values into strings, and into InstanceDescriptors that name a
 * public constructor plus its arguments. Each converter acts only on its own exact runtime type
 * and otherwise defers to its base class. The array converter replaces an array's grid caption,
 * and the snapping-points converter shows one child row per SnappingPointType member. Two UI
 * editors sit alongside: a modal multiline text editor, and a collection editor that refuses new
 * shape primitives and calls Trim(false) on the owning shape after the collection is written back.
 */
namespace IxdaLio.DrariRix.Design {

    /// <summary>
    /// Round-trips UnitPixel through its numeric value only. The text form is a plain
    /// culture-formatted double, and the designer-code form is a call to the UnitPixel(double)
    /// constructor.
    /// </summary>
    public class UnitPixelConverter : System.ComponentModel.TypeConverter {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType) {
            return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType) {
            return (destinationType == typeof(string)) || (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            // A null culture falls back to CurrentCulture. So "12.5" parses to UnitPixel(12.5)
            // under a period-decimal culture, but a comma-decimal culture needs "12,5". Text that
            // is not a number makes Double.Parse throw FormatException instead of returning a
            // value.
            if (value is string) {
                System.Globalization.CultureInfo info = culture;
                if (info == null) {
                    info = System.Globalization.CultureInfo.CurrentCulture;
                }
                string sourceValue = (string)value;
                return new IxdaLio.DrariRix.Measurement.UnitPixel(System.Double.Parse(sourceValue, info.NumberFormat));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType) {
            // This is an exact runtime-type match, so null or a derived type skips both branches
            // and goes to the base converter. An unsupported destination type also falls through
            // to the base.
            if ((value != null) && value.GetType().Equals(typeof(IxdaLio.DrariRix.Measurement.UnitPixel))) {
                System.Globalization.CultureInfo info = culture;
                if (info == null) {
                    info = System.Globalization.CultureInfo.CurrentCulture;
                }
                IxdaLio.DrariRix.Measurement.UnitPixel unitPixel = (IxdaLio.DrariRix.Measurement.UnitPixel)value;
                if (destinationType == typeof(string)) {
                    return unitPixel.Value.ToString(info.NumberFormat);
                }
                if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                    // The descriptor records the double constructor and the current Value, so
                    // designer serialization can emit a constructor call that rebuilds an equal
                    // UnitPixel.
                    System.Reflection.ConstructorInfo constructor = typeof(IxdaLio.DrariRix.Measurement.UnitPixel).GetConstructor(new System.Type[] { typeof(double) });
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(constructor, new object[] { unitPixel.Value });
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }


    /// <summary>
    /// Shows an array in the grid under a fixed caption. Destinations other than string go to
    /// ArrayConverter unchanged.
    /// </summary>
    public class StaticNameArrayConverter : System.ComponentModel.ArrayConverter {

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType) {
			if (destinationType == typeof(string)){
				return this.GetStaticName(context, culture, value, destinationType);
			}
			return base.ConvertTo(context, culture, value, destinationType);
        }

        protected virtual string GetStaticName(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType){
			// The attribute is read from the value's runtime type with inherit set to false, so an
			// attribute on a base class is not seen, and only the first match is used. The value
			// must be non-null, because its type is read. The method is virtual so a subclass can
			// derive the caption another way.
			object[] customAttributes = value.GetType().GetCustomAttributes(typeof(PropertyGridFriendlyTypeNameAttribute), false);
			if (customAttributes.GetLength(0) > 0){
				PropertyGridFriendlyTypeNameAttribute attribute = (PropertyGridFriendlyTypeNameAttribute)customAttributes[0];
				return attribute.Name;
			}
			return "(Collection)";
		}
	}

	/// <summary>
	/// Ignores the value and filter passed in and exposes one child row per SnappingPointType
	/// member.
	/// </summary>
	public class SnappingPointsConverter : NoNameExpandableObjectConverter {
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] filter) {
			string[] names = System.Enum.GetNames(typeof(IxdaLio.DrariRix.SnappingPointType));
			// Enum.GetNames and Enum.GetValues return members in the same order, so index i pairs
			// a name with its value. Only the values are used to build the descriptors.
			System.Array values = System.Enum.GetValues(typeof(IxdaLio.DrariRix.SnappingPointType));
			System.ComponentModel.PropertyDescriptor[] src = new System.ComponentModel.PropertyDescriptor[names.Length];
			for (int i = 0; i < names.Length; i++){
				src[i] = new SnappingPointsPropertyDescriptor((IxdaLio.DrariRix.SnappingPointType)values.GetValue(i));
			}
			System.ComponentModel.PropertyDescriptorCollection descriptors = new System.ComponentModel.PropertyDescriptorCollection(src);
			// When the parent row's descriptor is read-only, every child descriptor is converted
			// too, so snapping points cannot be edited through a locked property.
			if (context.PropertyDescriptor is IxdaLio.Utility.ReadOnlyPropertyDescriptor){
				return IxdaLio.Utility.ReadOnlyPropertyDescriptor.ConvertToReadOnly(descriptors);
			}
			return descriptors;
		}
	}

    public class ShapePrimitiveCollectionEditor : ExtendedCollectionEditor {

		public ShapePrimitiveCollectionEditor(System.Type type) : base(type){
		}

		/// <summary>
		/// Other item types go through the default creation. For ShapePrimitive, null is returned
		/// instead of a new primitive.
		/// </summary>
		protected override object CreateInstance(System.Type itemType) {
			if (itemType != typeof(IxdaLio.DrariRix.ShapePrimitive)){
				return base.CreateInstance(itemType);
			}

			// The explanation box appears only when the process is interactive, so a
			// non-interactive host gets no modal dialog.
			if (System.Environment.UserInteractive) {
				System.Windows.Forms.MessageBox.Show("Adding new primitives to a shape is not supported.",
					IxdaLio.Utility.TitleStripper.GetStrippedTitle(this.CollectionEditorForm.TopLevelControl),
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Asterisk
				);
			}
			return null;
		}

		protected override object SetItems(object editValue, object[] value) {
			// Base SetItems runs first, so the collection already holds the edited items. Then,
			// only when the result is a ShapePrimitiveCollection, its owning shape runs
			// Trim(false). The collection's Owner must be set, or this call throws.
			editValue = base.SetItems(editValue, value);
			if (editValue is IxdaLio.DrariRix.ShapePrimitiveCollection){
				(editValue as IxdaLio.DrariRix.ShapePrimitiveCollection).Owner.Trim(false);
			}

			return editValue;
		}
	}

    /// <summary>
    /// Expandable converter for Pie. It produces a display string and an InstanceDescriptor, and
    /// builds a new Pie from the six child properties whenever one of them is edited. It offers no
    /// parsing from string.
    /// </summary>
    public class PieConverter : System.ComponentModel.ExpandableObjectConverter {

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType) {
            return (destinationType == typeof(string)) || (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType) {
            if ((value != null) && value.GetType().Equals(typeof(IxdaLio.DrariRix.Geometry2D.Pie))) {
                // A null culture is replaced before formatting, so the rectangle, the angles and
                // the list separator all use one culture. With a comma separator, a pie starting
                // at 30 and sweeping 90 reads "Bounds: <rect>, Start: 30, Sweep: 90".
                if (culture == null) {
                    culture = System.Globalization.CultureInfo.CurrentCulture;
                }
                IxdaLio.DrariRix.Geometry2D.Pie pie = (IxdaLio.DrariRix.Geometry2D.Pie)value;
                if (destinationType == typeof(string)) {
                    return string.Format("Bounds: {0}{1} Start: {2}{3} Sweep: {4}", 
                        new object[]{ 
                            pie.BoundingRectangle.ToString(culture), 
                            culture.TextInfo.ListSeparator,
                            pie.StartAngle.ToString(culture),
                            culture.TextInfo.ListSeparator,
                            pie.SweepAngle.ToString(culture),
                       });
                }
                if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                    // Binds to the Pie(Rectangle2D, float, float) constructor. The argument array
                    // below must keep that order and those types.
                    System.Reflection.ConstructorInfo constructor = typeof(IxdaLio.DrariRix.Geometry2D.Pie).GetConstructor(new System.Type[] { typeof(IxdaLio.DrariRix.Geometry2D.Rectangle2D), typeof(float), typeof(float) });
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(constructor, new object[] { 
                        pie.BoundingRectangle, 
                        pie.StartAngle, 
                        pie.SweepAngle
                    });
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object CreateInstance(System.ComponentModel.ITypeDescriptorContext context, System.Collections.IDictionary propertyValues) {
            // Rebuilds the Pie from the grid's dictionary. All six keys must be present with the
            // right types, because the casts throw on a missing or mistyped entry; a missing angle
            // unboxes null.
            return new IxdaLio.DrariRix.Geometry2D.Pie(new IxdaLio.DrariRix.Geometry2D.Rectangle2D(
                (IxdaLio.DrariRix.Measurement.IMeasurementUnit)propertyValues["X"],
                (IxdaLio.DrariRix.Measurement.IMeasurementUnit)propertyValues["Y"],
                (IxdaLio.DrariRix.Measurement.IMeasurementUnit)propertyValues["Width"],
                (IxdaLio.DrariRix.Measurement.IMeasurementUnit)propertyValues["Height"]
            ), (float)propertyValues["StartAngle"], (float)propertyValues["SweepAngle"]);
        }

        /// <summary>
        /// Returning true makes the property grid build a fresh Pie through CreateInstance after a
        /// child edit, instead of setting the child on the existing value.
        /// </summary>
        public override bool GetCreateInstanceSupported(System.ComponentModel.ITypeDescriptorContext context) {
            return true;
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] filter) {
            System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(value, filter);
            if (properties != null) {
                // The named six are placed first, in the same order as the CreateInstance
                // arguments, instead of alphabetical order.
                properties = properties.Sort(new string[] { "X", "Y", "Width", "Height", "StartAngle", "SweepAngle"});
            }
            // A read-only parent row makes every child row read-only as well.
            if (context.PropertyDescriptor is IxdaLio.Utility.ReadOnlyPropertyDescriptor) {
                return IxdaLio.Utility.ReadOnlyPropertyDescriptor.ConvertToReadOnly(properties);
            }
            return properties;
        }
    }


    /// <summary>
    /// Modal editor that opens a multiline text dialog for string properties. The Type constructor
    /// argument is not used.
    /// </summary>
    public class MultilineTextEditor : System.Drawing.Design.UITypeEditor {

        public MultilineTextEditor(System.Type type){
        }

        protected virtual MultilineTextEditorForm CreateEditorForm(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
            // Only non-null strings get a form. Any other value yields null, which EditValue
            // treats as nothing to edit. The method is virtual so a subclass can supply its own
            // form.
            if ((value != null) && (value is string)) {
                return new MultilineTextEditorForm((string)value);
            }
            return null;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
            MultilineTextEditorForm editorForm = this.CreateEditorForm(context, provider, value);
            // The edited text is returned only on OK. Cancelling, closing the dialog, or a
            // non-string value all return the original value unchanged.
            if ((editorForm != null) && (editorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)) {
                return editorForm.EditedText;
            }
            return value;
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }
    }

    /// <summary>
    /// Parses and formats LineCap as up to three space-separated words: size, style and fill.
    /// Either order of size and style is accepted, and output always uses size first.
    /// </summary>
    public class LineCapConverter : System.ComponentModel.TypeConverter {

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType) {
            return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType) {
            return (destinationType == typeof(string)) || (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            if (value is string) {
                if (culture == null) {
                    culture = System.Globalization.CultureInfo.CurrentCulture;
                }
                // Text is trimmed first, and blank text yields LineCap.Flat without parsing.
                // Otherwise the defaults are Medium size, Flat style and filled, and whatever the
                // tokens supply overwrites them.
                string str = ((string)value).Trim();
                if (str.Length == 0) {
                    return IxdaLio.DrariRix.LineCap.Flat;
                }
                IxdaLio.DrariRix.LineCapSize size = IxdaLio.DrariRix.LineCapSize.Medium;
                IxdaLio.DrariRix.LineCapStyle style = IxdaLio.DrariRix.LineCapStyle.Flat;
                bool filled = true;
                // The split is on single spaces, so tokens need exactly one space between them.
                // Extra spaces produce empty tokens, which fail enum parsing or change the token
                // count.
                string[] parts = str.Split(new char[] { ' ' });
                // With one token, the token is tried first as a size. For example, "Large" gives
                // Large size, Flat style, filled.
                if (parts.Length == 1) {
                    try {
                        string sizeText = parts[0].Trim();
                        size = (IxdaLio.DrariRix.LineCapSize)System.Enum.Parse(typeof(IxdaLio.DrariRix.LineCapSize), sizeText, true);
                        // IsDefined is needed because Enum.Parse also accepts numeric text and
                        // casts it even when no member has that value. This check turns such input
                        // into the same ArgumentException as an unknown name.
                        if (!System.Enum.IsDefined(typeof(IxdaLio.DrariRix.LineCapSize), size)) {
                            throw new System.ArgumentException("Invalid string format: Specified string does not include valid line cape size");
                        }
                        style = IxdaLio.DrariRix.LineCapStyle.Flat;
                    } catch (System.ArgumentException ex) {
                        // Size is reset to Medium, because a failed IsDefined check may have left
                        // an undefined value in it. The token is then read as a style; if
                        // IsDefined rejects it, the first error travels as the inner exception.
                        size = IxdaLio.DrariRix.LineCapSize.Medium;
                        string styleText = parts[0].Trim();
                        style = (IxdaLio.DrariRix.LineCapStyle)System.Enum.Parse(typeof(IxdaLio.DrariRix.LineCapStyle), styleText, true);
                        if (!System.Enum.IsDefined(typeof(IxdaLio.DrariRix.LineCapStyle), style)) {
                            throw new System.ArgumentException("Invalid string format: Specified string does not include valid line cape style", ex);
                        }
                    }
                }
                else if ((parts.Length == 2) || (parts.Length == 3)) {
                    // With two or three tokens, size-then-style is tried first, matching the order
                    // ConvertTo writes. For example, "Large Circle Hollow" gives Large size,
                    // Circle style, not filled.
                    try {
                        string sizeText = parts[0].Trim();
                        size = (IxdaLio.DrariRix.LineCapSize)System.Enum.Parse(typeof(IxdaLio.DrariRix.LineCapSize), sizeText, true);
                        if (!System.Enum.IsDefined(typeof(IxdaLio.DrariRix.LineCapSize), size)) {
                            throw new System.ArgumentException("Invalid string format: Specified string does not include valid line cape size");
                        }
                        string styleText = parts[1].Trim();
                        style = (IxdaLio.DrariRix.LineCapStyle)System.Enum.Parse(typeof(IxdaLio.DrariRix.LineCapStyle), styleText, true);
                        if (!System.Enum.IsDefined(typeof(IxdaLio.DrariRix.LineCapStyle), style)) {
                            throw new System.ArgumentException("Invalid string format: Specified string does not include valid line cape style");
                        }
                    } catch (System.ArgumentException ex) {
                        // If that order fails, style-then-size is tried, so "Circle Large" is also
                        // accepted. Both fields are overwritten on this path.
                        string styleText = parts[0].Trim();
                        style = (IxdaLio.DrariRix.LineCapStyle)System.Enum.Parse(typeof(IxdaLio.DrariRix.LineCapStyle), styleText, true);
                        if (!System.Enum.IsDefined(typeof(IxdaLio.DrariRix.LineCapStyle), style)) {
                            throw new System.ArgumentException("Invalid string format: Specified string does not include valid line cape style", ex);
                        }
                        string sizeText = parts[1].Trim();
                        size = (IxdaLio.DrariRix.LineCapSize)System.Enum.Parse(typeof(IxdaLio.DrariRix.LineCapSize), sizeText, true);
                        if (!System.Enum.IsDefined(typeof(IxdaLio.DrariRix.LineCapSize), size)) {
                            throw new System.ArgumentException("Invalid string format: Specified string does not include valid line cape size", ex);
                        }
                    }
                    if (parts.Length == 3) {
                        // The third token is compared to "Filled" ignoring case. Any other word,
                        // including "Hollow" or a misspelling, means not filled.
                        filled = string.Compare(parts[2].Trim(), "Filled", true) == 0;
                    }
                }
                else {
                    // With four or more tokens, the error message embeds a sample LineCap
                    // formatted by its own ToString.
                    IxdaLio.DrariRix.LineCap example = new IxdaLio.DrariRix.LineCap(
                        IxdaLio.DrariRix.LineCapStyle.Circle, 
                        IxdaLio.DrariRix.LineCapSize.Large, 
                        true
                    );
                    throw new System.ArgumentException("Invalid string format: Expected up to three values separated with space symbol. First value represents cap style, second value representsrelative size and third value determines whether the cap is filled with color. Here is an example of valid string: " + example.ToString());
                }
                return new IxdaLio.DrariRix.LineCap(style, size, filled);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType) {
            if ((value != null) && value.GetType().Equals(typeof(IxdaLio.DrariRix.LineCap))) {
                IxdaLio.DrariRix.LineCap cap = (IxdaLio.DrariRix.LineCap)value;
                if (destinationType == typeof(string)) {
                    // Writes plain enum names and Filled or Hollow with no culture, in the order
                    // ConvertFrom tries first, so the string parses back to an equal cap.
                    return string.Format("{0} {1} {2}", 
                        new object[]{
                            cap.Size.ToString(), 
                            cap.Style.ToString(), 
                            cap.Filled ? "Filled" : "Hollow"
                        }
                    );
                }
                if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                    System.Reflection.ConstructorInfo constructor = typeof(IxdaLio.DrariRix.LineCap).GetConstructor(new System.Type[] { typeof(IxdaLio.DrariRix.LineCapStyle), typeof(IxdaLio.DrariRix.LineCapSize), typeof(bool) });
                    // The constructor takes style before size, the reverse of the string order.
                    // The argument array must follow the constructor's order.
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(constructor, new object[] { cap.Style, cap.Size, cap.Filled });
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class GraphGeneratorDataSourceEdgesMemberConverter : DiagramGeneratorDataSourceMemberConverter {

        /// <summary>
        /// Fixes the member name handed to the base converter as "DataSourceEdges"; all other
        /// behaviour comes from the base.
        /// </summary>
        public GraphGeneratorDataSourceEdgesMemberConverter() : base("DataSourceEdges"){
        }
    }
}
