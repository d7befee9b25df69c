using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Base of the dialogs that add a primitive element to an element collection from the
	/// collection editor: the derived dialog names the element's primary properties with their
	/// defaults, the user edits them in a property grid, and on OK the derived dialog builds the
	/// element from them.
	/// </summary>
	internal abstract class AddPrimitiveElementDialog : Form
	{
		private ContainerElementCollection collection;
		private ElementPrimaryProperties primaryProperties;
		private Element instantiatedElement;
		private PropertyGrid propertyGrid;

		protected AddPrimitiveElementDialog(ContainerElementCollection collection)
		{
			this.collection = collection;

			this.Text = "Add Element";
			this.ClientSize = new Size(360, 320);
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;

			propertyGrid = new PropertyGrid();
			propertyGrid.ToolbarVisible = false;
			propertyGrid.SetBounds(8, 8, 344, 270);
			propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			Button ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(196, 288, 75, 23);
			ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ok.Click += new EventHandler(OnOkClick);

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(277, 288, 75, 23);
			cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			this.Controls.Add(propertyGrid);
			this.Controls.Add(ok);
			this.Controls.Add(cancel);
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		/// <summary>
		/// The dialog that adds an element of the given type to the collection. A type without a
		/// dialog of its own gets one that creates the element with its default constructor.
		/// </summary>
		public static AddPrimitiveElementDialog CreateDialog(ContainerElementCollection collection, Type elementType)
		{
			if (elementType == typeof(ElementArc))
				return new AddElementArcDialog(collection);
			if (elementType == typeof(ElementArtisticText))
				return new AddElementArtisticTextDialog(collection);
			if (elementType == typeof(ElementBezierCurve))
				return new AddElementBezierCurveDialog(collection);
			if (elementType == typeof(ElementBezierCurves))
				return new AddElementBezierCurvesDialog(collection);
			if (elementType == typeof(ElementCardinalCurve))
				return new AddElementCardinalCurveDialog(collection);
			if (elementType == typeof(ElementEllipse))
				return new AddElementEllipseDialog(collection);
			if (elementType == typeof(ElementLine))
				return new Dialogs.AddElementLineDialog(collection);
			if (elementType == typeof(ElementLines))
				return new AddElementLinesDialog(collection);
			if (elementType == typeof(ElementPicture))
				return new AddElementPictureDialog(collection);
			if (elementType == typeof(ElementPie))
				return new Dialogs.AddElementPieDialog(collection);
			if (elementType == typeof(ElementPolygon))
				return new AddElementPolygonDialog(collection);
			if (elementType == typeof(ElementRectangle))
				return new AddElementRectangleDialog(collection);
			if (elementType == typeof(ConnectorCardinalCurve))
				return new AddConnectorCardinalCurveDialog(collection);
			if (elementType == typeof(RoutingConnector))
				return new AddRoutingConnectorDialog(collection);
			return new AddDefaultElementDialog(collection, elementType);
		}

		/// <summary>
		/// The element built on OK, or null.
		/// </summary>
		public Element InstantiatedElement
		{
			get { return instantiatedElement; }
		}

		/// <summary>
		/// The collection the element is added to.
		/// </summary>
		protected ContainerElementCollection Collection
		{
			get { return collection; }
		}

		/// <summary>
		/// The primary properties of the new element with their defaults.
		/// </summary>
		protected internal abstract ElementPrimaryProperties GetPrimaryProperties();

		/// <summary>
		/// The element built from the edited primary properties, or null when they do not make one.
		/// </summary>
		protected internal abstract Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties);

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			primaryProperties = GetPrimaryProperties();
			propertyGrid.SelectedObject = primaryProperties;
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			instantiatedElement = SetPrimaryProperties(primaryProperties);
			// Without an element the dialog stays open.
			if (instantiatedElement != null)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// A default place for the new element: 30 by 20 mm, moved 5 mm down and right for each
		/// element the collection holds, so new elements do not cover each other.
		/// </summary>
		protected Rectangle2D GenerateBoundingRectangle()
		{
			int count = collection != null ? collection.Count : 0;
			double offset = 10 + 5 * count;
			return new Rectangle2D(offset, offset, 30, 20, MeasurementUnitType.Millimeter);
		}

		#region ElementPrimaryProperties class

		/// <summary>
		/// The named, typed values the element of an add dialog is built from. The property grid
		/// shows each as a property of its type, in the order they were named.
		/// </summary>
		internal class ElementPrimaryProperties : CustomTypeDescriptor
		{
			private ArrayList names = new ArrayList();
			private Hashtable types = new Hashtable();
			private Hashtable values = new Hashtable();

			public ElementPrimaryProperties()
			{
			}

			/// <summary>
			/// Fixes the order of the named properties; their types and values follow when set.
			/// </summary>
			public ElementPrimaryProperties(params string[] propertyNames)
			{
				names.AddRange(propertyNames);
			}

			/// <summary>
			/// The value of the named property of the given type.
			/// </summary>
			public object this[string name, Type type]
			{
				get
				{
					if (types.Contains(name) && (Type)types[name] != type)
						throw new ArgumentException("The property " + name + " is of type " + ((Type)types[name]).Name);
					return values[name];
				}
				set
				{
					if (!names.Contains(name))
						names.Add(name);
					types[name] = type;
					values[name] = value;
				}
			}

			public override PropertyDescriptorCollection GetProperties()
			{
				return GetProperties(null);
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				ArrayList descriptors = new ArrayList();
				foreach (string name in names)
				{
					if (types.Contains(name))
						descriptors.Add(new PrimaryPropertyDescriptor(name, (Type)types[name]));
				}
				return new PropertyDescriptorCollection((PropertyDescriptor[])descriptors.ToArray(typeof(PropertyDescriptor)));
			}

			public override object GetPropertyOwner(PropertyDescriptor pd)
			{
				return this;
			}
		}

		private class PrimaryPropertyDescriptor : PropertyDescriptor
		{
			private Type type;

			public PrimaryPropertyDescriptor(string name, Type type) : base(name, null)
			{
				this.type = type;
			}

			public override Type ComponentType
			{
				get { return typeof(ElementPrimaryProperties); }
			}

			public override bool IsReadOnly
			{
				get { return false; }
			}

			public override Type PropertyType
			{
				get { return type; }
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override object GetValue(object component)
			{
				return ((ElementPrimaryProperties)component)[Name, type];
			}

			public override void ResetValue(object component)
			{
			}

			public override void SetValue(object component, object value)
			{
				((ElementPrimaryProperties)component)[Name, type] = value;
				OnValueChanged(component, EventArgs.Empty);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Adds an element of a type without a dialog of its own, made by its default constructor.
		/// </summary>
		private class AddDefaultElementDialog : AddPrimitiveElementDialog
		{
			private Type elementType;

			public AddDefaultElementDialog(ContainerElementCollection collection, Type elementType) : base(collection)
			{
				this.elementType = elementType;
			}

			protected internal override ElementPrimaryProperties GetPrimaryProperties()
			{
				return new ElementPrimaryProperties();
			}

			protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
			{
				return (Element)Activator.CreateInstance(elementType);
			}
		}
	}
}
