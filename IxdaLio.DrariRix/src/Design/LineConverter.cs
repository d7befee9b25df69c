/*
 * Two design-time type converters. LineConverter turns a Line into the text "Start: <point><list
 * separator> End: <point>" and parses that text back using the culture's list separator. It also
 * produces an InstanceDescriptor for the two-Point2D constructor and rebuilds a Line from
 * StartPoint/EndPoint property values. ExternalStyleConverter maps a Style to its key in a
 * StyleBag and back, with "None" standing for null. It finds that bag by walking from the context
 * instance up through the property grid. Its list of standard values is null plus the bag's styles
 * that are neither an edited style nor derived from one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.ComponentModel.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.Utility;


namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Summary description for LineConverter.
	/// </summary>
	public class LineConverter : ExpandableObjectConverter
	{
		/*
		 * CanConvertFrom
		 */
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Only string input is handled here; other source types are left to
			// ExpandableObjectConverter.
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom (context, sourceType);
		}
		/*
		 * CanConvertTo
		 */
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string) || destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}
		/*
		 * ConvertFrom
		 */
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// A null culture falls back to the current culture, so parsing uses the same list
				// separator that ConvertTo wrote under that culture.
				CultureInfo info = culture;
				if (info == null)
				{
					info = CultureInfo.CurrentCulture;
				}

				string sValue = ((string)value).Trim();
				string listSeparator = info.TextInfo.ListSeparator;

				// Example with separator ",": "Start: A, End: B" splits at ", End", so startPoint
				// is "Start: A". If ", End" is absent, IndexOf returns -1 and Substring throws
				// ArgumentOutOfRangeException.
				string startPoint = sValue.Substring(0, sValue.IndexOf(listSeparator + " End"));
				// The +1 skips the space after the separator that ConvertTo writes, leaving "End:
				// B" for the second point.
				sValue = sValue.Substring(startPoint.Length + listSeparator.Length + 1);

				// The labels are removed before parsing, and each point is parsed with the same
				// culture.
				Point2D ptStart = Point2D.Parse(startPoint.Replace("Start: ","").Trim(), info);
				Point2D ptEnd = Point2D.Parse(sValue.Replace("End: ","").Trim(), info);
				return new Line(ptStart, ptEnd);
			}
			return base.ConvertFrom (context, culture, value);
		}
		/*
		 * ConvertTo
		 */
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// An exact type match is required, so subclasses of Line fall through to the base
			// converter.
			if (value != null && value.GetType().Equals(typeof(Line)))
			{
				CultureInfo info = culture;
				if (info == null)
				{
					info = CultureInfo.CurrentCulture;
				}

				Line line = (Line)value;
				if (destinationType == typeof(string))
				{
					// This format is the one ConvertFrom expects; changing the labels or spacing
					// here means changing the parsing there too.
					return string.Format("Start: {0}{1} End: {2}", line.StartPoint.ToString(info), info.TextInfo.ListSeparator, line.EndPoint.ToString(info));
				}
				else if (destinationType == typeof(InstanceDescriptor))
				{
					Type tLine = typeof(Line);
					Type[] arrTypes = new Type[] {typeof(Point2D), typeof(Point2D)};
					// The descriptor lets designer code serialization emit a call to Line's
					// (Point2D, Point2D) constructor with the current points.
					ConstructorInfo cInfo = tLine.GetConstructor(arrTypes);
					return new InstanceDescriptor(cInfo, new object[] {line.StartPoint, line.EndPoint});
				}
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		/*
		 * CreateInstance
		 */
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// construct a line
			return new Line((Point2D)propertyValues["StartPoint"], (Point2D)propertyValues["EndPoint"]);
		}
		/*
		 * GetCreateInstanceSupported
		 */
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		/*
		 * GetProperties
		 */
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, filter);
			if (props != null)
			{
				// The grid shows StartPoint before EndPoint instead of in default order.
				props = props.Sort(new string[]{"StartPoint", "EndPoint"});
			}
			// When the edited property is read-only, the child properties are made read-only too.
			if (context != null && context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
			{
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(props);
			}
			return props;
		}
	}
	/// <summary>
	/// Summary description for ExternalStyleConverter.
	/// </summary>
	public class ExternalStyleConverter : TypeConverter
	{
		/*
		 * CanConvertFrom
		 */
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom (context, sourceType);
		}
		/*
		 * CanConvertTo
		 */
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}
		/*
		 * ConvertFrom
		 */
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string sValue = ((string)value).Trim();

				// "None" is the text ConvertTo produces for null. The comparison is
				// case-sensitive, after trimming.
				if (sValue == "None")
				{
					return null;
				}
				else
				{
					Style style = null;
					StyleBag styleBag = GetStyleBagFromContext(context);
					if (styleBag != null && styleBag.Contains(sValue))
					{
						style = styleBag[sValue];
					}
					// An unknown name, or no bag found from the context, yields null, the same as
					// "None".
					return style;
				}
			}
			return base.ConvertFrom (context, culture, value);
		}
		/*
		 * ConvertTo
		 */
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
				{
					return "None";
				}
				else if (value.GetType().Equals(typeof(Style)))
				{
					StyleBag styleBag = GetStyleBagFromContext(context);
					if (styleBag != null)
					{
						// The lookup matches by reference. The bag's key is preferred over
						// Style.Name, which serves only as a fallback.
						foreach(DictionaryEntry entry in styleBag)
						{
							if (entry.Value == value)
							{
								return (string)entry.Key;
							}
						}
					}
					return ((Style)value).Name;
				}
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		/*
		 * GetStandardValues
		 */
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context == null || context.Instance == null)
			{
				// With no instance there is no bag to draw from, so the base converter's values
				// are used.
				return base.GetStandardValues (context);
			}
			ArrayList list = new ArrayList();
			// The null entry comes first and is shown as "None".
			list.Add(null);
			StyleBag styleBag = GetStyleBagFromContext(context);
			if (styleBag != null)
			{
				ArrayList objList = new ArrayList();
				if (context.Instance is Style)
				{
					objList.Add(context.Instance as Style);
				}
				else if (context.Instance is Array)
				{
					foreach (object obj in (Array)context.Instance)
					{
						if (obj is Style)
						{
							objList.Add(obj as Style);
						}
					}
				}
				foreach (DictionaryEntry entry in styleBag)
				{
					Style style = entry.Value as Style;
					bool found = false;
					foreach (Style obj in objList)
					{
						// Walking each bag style's base chain leaves out the edited styles
						// themselves and every style derived from them.
						for (Style s = style; s != null; s = s.BaseStyle)
						{
							if (s == obj)
							{
								found = true;
								break;
							}
						}
						if (found)
						{
							break;
						}
					}
					if (!found)
					{
						list.Add(style);
					}
				}
			}
			return new StandardValuesCollection(list);
		}
		/*
		 * GetStandardValuesSupported
		 */
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		/*
		 * GetStyleBagFromContext
		 */
		protected virtual StyleBag GetStyleBagFromContext(ITypeDescriptorContext context)
		{
			StyleBag styleBag = null;
			if (context != null)
			{
				object obj = context.Instance;
				// The grid item is used to climb to parent values when the instance yields no bag.
				System.Windows.Forms.GridItem item = context as GridItem;
				while (obj != null)
				{
					if (obj is BaseObject)
					{
						BaseObject baseObj = (BaseObject)obj;
						// Any BaseObject whose root is a Document uses that document's Styles.
						if (baseObj.Root != null && baseObj.Root is Document)
						{
							styleBag = ((Document)baseObj.Root).Styles;
						}
					}
					else if (obj is StyleBag)
					{
						styleBag = obj as StyleBag;
					}
					else if (obj is Style)
					{
						// The first style in the base chain that is registered with a bag decides
						// the result.
						for (Style style = obj as Style; style != null; style = style.BaseStyle)
						{
							styleBag = StyleBagManager.GetStyleBag(style);
							if (styleBag != null)
							{
								break;
							}
						}
					}
					else if (obj is Array)
					{
						// ok, this is dumb, but it works.  If any of the styles do not belong to the same
						// style bag then you cannot select a style.  Kinda backwards, just test to make
						// sure none of the styles does not belong to the same style bag.  If one does not
						// then null the style bag.
						styleBag = null;
						// Every element must be a Style resolving to one shared bag. Example: two
						// styles in bag A give A. A style in A plus one in B sets styleBag to null
						// and returns null. An empty array also gives null.
						foreach (object o in (Array)obj)
						{
							// if any of this do not match, then we cannot select a style
							if (!(o is Style))
							{
								return null;
							}
							Style style = (Style)o;
							for (Style bs = style; bs != null; bs = bs.BaseStyle)
							{
								StyleBag bag = StyleBagManager.GetStyleBag(bs);
								if (bag != null)
								{
									if (styleBag == null)
									{
										styleBag = bag;
										break;
									}
									else if (styleBag == bag)
									{
										break;
									}
									else
									{
										styleBag = null;
										break;
									}
								}
							}
							if (styleBag == null)
							{
								return null;
							}
						}
						return styleBag;
					}

					if (styleBag != null)
					{
						return styleBag;
					}
					// Climb to the nearest parent grid item whose value is non-null, and test that
					// value on the next pass. The loop stops when there is no parent left.
					if (item != null)
					{
						obj = null;
						do
						{
							item = item.Parent;
							if (item == null)
							{
								break;
							}
							obj = item.Value;
						}
						while (obj == null);
					}
					else
					{
						// Without a grid item only the instance itself is examined.
						obj = null;
					}
				}
			}
			return styleBag;
		}
	}


}
