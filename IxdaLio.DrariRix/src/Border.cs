/*
 * Holds the settings of a rectangular border, works out its thickness on each edge, draws it, and
 * writes it to and reads it from a structured archive. The type field decides which outline
 * counts: None uses nothing, CustomIndividual uses the four edge outlines, Solid uses a hidden
 * outline whose color is copied from Color when drawing, and any other type uses the All outline.
 * Changes in the edge outlines and in the render visibility are passed on as PropertyChanging and
 * PropertyChanged events named after the part that changed, unless the Deserializing flag is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The border drawn around a page or a ruler: none, a solid line of one color, one outline for
	/// all edges, or an outline for each edge.
	/// </summary>
	[TypeConverter(typeof(BorderConverter))]
	public sealed class Border : ICloneable, IDisposable, IInlineSerialization
	{
		private OutlineProperties all;
		private OutlineProperties bottom;
		private Color color;
		/// <summary>
		/// While true, RaisePropertyChangingEvent and RaisePropertyChangedEvent send nothing.
		/// </summary>
		private bool deserializing;
		private bool disposed;
		private OutlineProperties left;
		private OutlineProperties right;
		/// <summary>
		/// Outline used by the Solid type; it is not exposed, serialized or hooked for change
		/// events, and Render overwrites its color from the color field on each call.
		/// </summary>
		private OutlineProperties solid;
		private OutlineProperties top;
		private BorderType type;
		private RenderVisibility visibility;

		public event PropertyChangedEventHandler PropertyChanged;

		public event PropertyChangedEventHandler PropertyChanging;

		public Border() : this(true)
		{
		}

		/// <summary>
		/// A solid black border, shown on the devices by the given default visibility.
		/// </summary>
		public Border(bool defaultVisibility)
		{
			this.type = BorderType.Solid;
			this.color = Color.Black;
			this.all = NewOutline("BorderAll");
			this.left = NewOutline("BorderLeft");
			this.top = NewOutline("BorderTop");
			this.right = NewOutline("BorderRight");
			this.bottom = NewOutline("BorderBottom");
			this.solid = NewOutline("BorderSolid");
			this.visibility = new RenderVisibility(defaultVisibility);
			// Must come after the outlines and visibility are created, since HookEvents subscribes
			// to each of them.
			this.HookEvents();
		}

		/// <summary>
		/// Only solid is made here; the other outlines, the visibility and the color stay unset
		/// until Deserialize reads them and hooks events.
		/// </summary>
		[Description("Constructor.")]
		private Border(StructuredDeserializationArchive archive)
		{
			this.solid = NewOutline("BorderSolid");
		}

		private static OutlineProperties NewOutline(string name)
		{
			OutlineProperties outline = new OutlineProperties(name);
			outline.Localize(false);
			return outline;
		}

		#region Public Methods
		/// <summary>
		/// The thickness of the border on each edge.
		/// </summary>
		public Margins2D CalculateBorderSize()
		{
			// Example: with CustomIndividual, a left outline with an empty color and three other
			// outlines of weight w give margins of Empty, w, w, w. With Solid or any other type,
			// all four edges get the same weight.
			switch (this.type)
			{
				case BorderType.None:
					return new Margins2D(MeasurementUnit.Empty, MeasurementUnit.Empty, MeasurementUnit.Empty, MeasurementUnit.Empty);
				case BorderType.CustomIndividual:
					return new Margins2D(EdgeWeight(this.left), EdgeWeight(this.top), EdgeWeight(this.right), EdgeWeight(this.bottom));
				default:
					MeasurementUnit weight = EdgeWeight(this.type == BorderType.Solid ? this.solid : this.all);
					return new Margins2D(weight, weight, weight, weight);
			}
		}

		private static MeasurementUnit EdgeWeight(OutlineProperties outline)
		{
			// An outline with no color is not drawn by DrawEdge or Render, so it adds no
			// thickness.
			if (outline.Color.IsEmpty)
			{
				return MeasurementUnit.Empty;
			}
			return outline.Weight.Weight;
		}

		public object Clone()
		{
			Border copy = new Border(true);
			// The constructor hooked events on outlines that are about to be replaced; unhooking
			// them first means the border stops listening to them, and HookEvents below subscribes
			// to the copies.
			copy.UnhookEvents();
			copy.type = this.type;
			copy.color = this.color;
			copy.all = (OutlineProperties)this.all.Clone();
			copy.left = (OutlineProperties)this.left.Clone();
			copy.top = (OutlineProperties)this.top.Clone();
			copy.right = (OutlineProperties)this.right.Clone();
			copy.bottom = (OutlineProperties)this.bottom.Clone();
			// solid is not copied; the copy keeps its own, which Render colors from color.
			copy.visibility = (RenderVisibility)this.visibility.Clone();
			copy.HookEvents();
			return copy;
		}

		public void Dispose()
		{
			// The flag makes later calls do nothing.
			if (!this.disposed)
			{
				this.UnhookEvents();
				this.all.Dispose();
				this.left.Dispose();
				this.top.Dispose();
				this.right.Dispose();
				this.bottom.Dispose();
				this.solid.Dispose();
				this.disposed = true;
			}
		}

		/// <summary>
		/// Draws the border along the edges of the rectangle.
		/// </summary>
		public void Render(IRenderEngine engine, Rectangle2D rect)
		{
			if (this.type == BorderType.None)
			{
				return;
			}
			IRenderGraphics graphics = engine.Graphics;
			// Locking on the border keeps renders of the same border from running at once, which
			// matters because the Solid branch writes to the shared solid outline.
			lock (this)
			{
				// Drawing replaces the graphics outline, and the finally block restores the saved
				// state even if drawing throws.
				IRenderGraphicsState state = graphics.SaveState();
				try
				{
					// Converts the rectangle into the unit the graphics works in.
					RectangleF r = rect.ToRectangleF(graphics.UnitType);
					if (this.type == BorderType.CustomIndividual)
					{
						// Each edge is one line drawn with its own outline, and edges with an
						// empty color are skipped.
						DrawEdge(graphics, this.left, new PointF(r.Left, r.Top), new PointF(r.Left, r.Bottom));
						DrawEdge(graphics, this.top, new PointF(r.Left, r.Top), new PointF(r.Right, r.Top));
						DrawEdge(graphics, this.right, new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom));
						DrawEdge(graphics, this.bottom, new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom));
					}
					else
					{
						OutlineProperties outline = this.all;
						if (this.type == BorderType.Solid)
						{
							// solid is not hooked, so this copy of Color raises none of this
							// border's change events.
							this.solid.Color = this.color;
							outline = this.solid;
						}
						if (!outline.Color.IsEmpty)
						{
							graphics.OutlineProperties = outline;
							graphics.DrawRectangle(r);
						}
					}
				}
				finally
				{
					graphics.RestoreState(state);
				}
			}
		}

		private static void DrawEdge(IRenderGraphics graphics, OutlineProperties outline, PointF start, PointF end)
		{
			if (!outline.Color.IsEmpty)
			{
				graphics.OutlineProperties = outline;
				graphics.DrawLine(start, end);
			}
		}
		#endregion

		#region IInlineSerialization
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// Fields are read in the order Serialize writes them; solid is neither written nor
			// read.
			archive.ReadVersion(1, 0, 0, 0);
			this.type = (BorderType)archive.ReadInt32();
			this.color = archive.ReadColor();
			this.all = archive.ReadObject() as OutlineProperties;
			this.left = archive.ReadObject() as OutlineProperties;
			this.top = archive.ReadObject() as OutlineProperties;
			this.right = archive.ReadObject() as OutlineProperties;
			this.bottom = archive.ReadObject() as OutlineProperties;
			this.visibility = archive.ReadObject() as RenderVisibility;
			// Runs only after every outline and the visibility have been read, since HookEvents
			// subscribes to each of them.
			this.HookEvents();
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			// Writes the version, the type as an int, the color, the All, Left, Top, Right and
			// Bottom outlines, and the visibility; Deserialize reads them back in this order.
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write((int)this.type);
			archive.Write(this.color);
			archive.WriteObject(this.all);
			archive.WriteObject(this.left);
			archive.WriteObject(this.top);
			archive.WriteObject(this.right);
			archive.WriteObject(this.bottom);
			archive.WriteObject(this.visibility);
		}

		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}
		#endregion

		#region Events
		private void HookEvents()
		{
			// Both handlers are added to each of the five public outlines, and UnhookEvents lists
			// the same objects so it removes every subscription.
			foreach (OutlineProperties outline in new OutlineProperties[] { this.all, this.left, this.top, this.right, this.bottom })
			{
				outline.ValueChanging += new StylePropertyValueChangedEventHandler(this.OnOutlineChanging);
				outline.ValueChanged += new StylePropertyValueChangedEventHandler(this.OnOutlineChanged);
			}
			this.visibility.PropertyChanging += new PropertyChangedEventHandler(this.OnVisibilityChanging);
			this.visibility.PropertyChanged += new PropertyChangedEventHandler(this.OnVisibilityChanged);
		}

		private void UnhookEvents()
		{
			foreach (OutlineProperties outline in new OutlineProperties[] { this.all, this.left, this.top, this.right, this.bottom })
			{
				outline.ValueChanging -= new StylePropertyValueChangedEventHandler(this.OnOutlineChanging);
				outline.ValueChanged -= new StylePropertyValueChangedEventHandler(this.OnOutlineChanged);
			}
			this.visibility.PropertyChanging -= new PropertyChangedEventHandler(this.OnVisibilityChanging);
			this.visibility.PropertyChanged -= new PropertyChangedEventHandler(this.OnVisibilityChanged);
		}

		private string OutlineName(object outline)
		{
			// Compared by reference, so the All outline or any other sender falls through to
			// "All".
			if (outline == this.left) return "Left";
			if (outline == this.top) return "Top";
			if (outline == this.right) return "Right";
			if (outline == this.bottom) return "Bottom";
			return "All";
		}

		private void OnOutlineChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Example: a change to the top outline raises PropertyChanged with the name Top.
			this.RaisePropertyChangedEvent(this.OutlineName(sender));
		}

		private void OnOutlineChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			this.RaisePropertyChangingEvent(this.OutlineName(sender));
		}

		private void OnVisibilityChanged(object sender, PropertyChangedEventArgs e)
		{
			this.RaisePropertyChangedEvent("RenderVisibility");
		}

		private void OnVisibilityChanging(object sender, PropertyChangedEventArgs e)
		{
			this.RaisePropertyChangingEvent("RenderVisibility");
		}

		private void RaisePropertyChangedEvent(string propertyName)
		{
			// No event is raised while Deserializing is true or when there are no subscribers.
			if (this.PropertyChanged != null && !this.deserializing)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void RaisePropertyChangingEvent(string propertyName)
		{
			if (this.PropertyChanging != null && !this.deserializing)
			{
				this.PropertyChanging(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region Public Properties
		[Recordable(true), Hookable(true), TypeConverter(typeof(BorderOutlinePropertiesConverter))]
		[Description("The outline of every edge when the type is CustomAllSame.")]
		public OutlineProperties All
		{
			get { return this.all; }
		}

		[Recordable(true), Hookable(true), TypeConverter(typeof(BorderOutlinePropertiesConverter))]
		[Description("The outline of the bottom edge when the type is CustomIndividual.")]
		public OutlineProperties Bottom
		{
			get { return this.bottom; }
		}

		[Recordable(true)]
		[Description("The color of the border when the type is Solid.")]
		public Color Color
		{
			get { return this.color; }
			set
			{
				// Setting the same color again raises no events.
				if (this.color != value)
				{
					this.RaisePropertyChangingEvent("Color");
					this.color = value;
					this.RaisePropertyChangedEvent("Color");
				}
			}
		}

		[Recordable(true), Hookable(true), TypeConverter(typeof(BorderOutlinePropertiesConverter))]
		[Description("The outline of the left edge when the type is CustomIndividual.")]
		public OutlineProperties Left
		{
			get { return this.left; }
		}

		[Hookable(true)]
		[Description("A set of flags that define how the border is rendered for various output devices.")]
		public RenderVisibility RenderVisibility
		{
			get { return this.visibility; }
		}

		[Recordable(true), Hookable(true), TypeConverter(typeof(BorderOutlinePropertiesConverter))]
		[Description("The outline of the right edge when the type is CustomIndividual.")]
		public OutlineProperties Right
		{
			get { return this.right; }
		}

		[Recordable(true), Hookable(true), TypeConverter(typeof(BorderOutlinePropertiesConverter))]
		[Description("The outline of the top edge when the type is CustomIndividual.")]
		public OutlineProperties Top
		{
			get { return this.top; }
		}

		[Recordable(true), RefreshProperties(RefreshProperties.All)]
		[Description("How the border is drawn.")]
		public BorderType Type
		{
			get { return this.type; }
			set
			{
				// PropertyChanging is raised before the field changes and PropertyChanged after
				// it, so listeners can see the old type and then the new one.
				if (this.type != value)
				{
					this.RaisePropertyChangingEvent("Type");
					this.type = value;
					this.RaisePropertyChangedEvent("Type");
				}
			}
		}
		#endregion
	}
}
