/*
 * Reflection helpers that reach a sub-property of a composite style property through the field
 * named after it, then either clear that sub-property's local value or report whether it has one.
 * The property name becomes a field name by lower-casing its first character, the field is
 * searched on the runtime type among public and non-public instance fields, and lookup failures
 * throw a plain Exception.
 */
namespace IxdaLio.DrariRix {
	using System;
	using System.Reflection;

	public sealed class StylePropertyHelper {

		private StylePropertyHelper() {
		}

		public static void ClearCompositeTypePropertyLocalValue(ICompositeTypeStyleProperty styleProperty, string propertyName) {
			
			// For example "OutlineColor" becomes "outlineColor"; an empty name throws
			// ArgumentOutOfRangeException from Substring, and null throws NullReferenceException.
			propertyName = propertyName.Substring(0, 1).ToLower() + propertyName.Substring(1);

			// Find field with matching name
			FieldInfo field = styleProperty.GetType().GetField(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field == null) {
				throw new Exception("Specified property does not have a field with matching name in styleProperty");
			}
			// Check that property really does implement IStyleProperty
			if (field.DeclaringType.GetInterface(typeof(IStyleProperty).FullName) == null) {
				// This tests the type that declares the field, not the field's own type; the cast
				// further down throws InvalidCastException if the stored value is not an
				// IStyleProperty.
				throw new Exception("Specified property found but it does not implement IStyleProperty");
			}

			// Clear local value of sub-property
			object subProperty = field.GetValue(styleProperty);
			// An unset sub-property is left alone, so clearing it does nothing.
			if (subProperty != null) {
				((IStyleProperty)subProperty).ClearLocalValue();
			}
		}

		public static bool CompositeTypePropertyHasLocalValue(ICompositeTypeStyleProperty styleProperty, string propertyName) {

			// Same conversion and lookup as ClearCompositeTypePropertyLocalValue, with the same
			// exceptions.
			propertyName = propertyName.Substring(0, 1).ToLower() + propertyName.Substring(1);

			// Find field with matching name
			FieldInfo field = styleProperty.GetType().GetField(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field == null) {
				throw new Exception("Specified property does not have a field with matching name in styleProperty");
			}
			// Check that property really does implement IStyleProperty
			if (field.DeclaringType.GetInterface(typeof(IStyleProperty).FullName) == null) {
				throw new Exception("Specified property found but it does not implement IStyleProperty");
			}

			// Get local value of sub-property
			object subProperty = field.GetValue(styleProperty);
			// An unset sub-property counts as having no local value; basic properties report their
			// flag, and composite ones report HasLocalValue.
			if (subProperty == null) {
				return false;
			}
			else if (subProperty is IBasicTypeStyleProperty) {
				return ((IBasicTypeStyleProperty)subProperty).IsLocal;
			}
			else if (subProperty is ICompositeTypeStyleProperty) {
				return ((ICompositeTypeStyleProperty)subProperty).HasLocalValue;
			}
			else {
				throw new Exception("Specified property is IStyleProperty but it does not implement neither IBasicTypeStyleProperty nor ICompositeTypeStyleProperty and therefore cannot be analyzed by this method");
			}
		}
	}
}
