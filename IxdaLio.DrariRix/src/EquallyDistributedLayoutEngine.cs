using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Generator;
using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Layout engine that distributes the elements in the container over a virtual grid.
	/// </summary>
	public class EquallyDistributedLayoutEngine : LayoutEngineBase, IDisposable
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		protected EquallyDistributedLayoutEngine()
		{
			this.elementsPerRow		= MaxLimit.NoLimit;
			this.gridHeights		= new ArrayList();
			this.gridWidths			= new ArrayList();
			this.horizontalAlignment= StringAlignment.Center;
			this.verticalAlignment	= VerticalAlignment.Middle;
			this.elementsToLayout	= new SimpleElementCollection();
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public EquallyDistributedLayoutEngine(IElementContainer container) : base(container)
		{
			this.elementsPerRow		= MaxLimit.NoLimit;
			this.gridHeights		= new ArrayList();
			this.gridWidths			= new ArrayList();
			this.horizontalAlignment= StringAlignment.Center;
			this.verticalAlignment	= VerticalAlignment.Middle;
			this.elementsToLayout	= new SimpleElementCollection();
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The archive to deserialize from.</param>
		[Description("Constructor.")]
		protected EquallyDistributedLayoutEngine(StructuredDeserializationArchive archive) : base(archive)
		{
			this.elementsPerRow		= MaxLimit.NoLimit;
			this.gridHeights		= new ArrayList();
			this.gridWidths			= new ArrayList();
			this.horizontalAlignment= StringAlignment.Center;
			this.verticalAlignment	= VerticalAlignment.Middle;
			this.elementsToLayout	= new SimpleElementCollection();
		}

		/// <summary>
		/// Calculates the required size of the grid.
		/// </summary>
		/// <param name="rowWidth">Width of the row.</param>
		private void CalculateGridSize(int rowWidth)
		{
			// One entry per row of rowWidth elements; each row is as tall as its tallest element
			// plus the vertical spacing. With 5 elements and rowWidth 2, rows hold indices 0-1,
			// 2-3 and 4, so three heights are stored.
			this.gridHeights.Clear();
			for (int rowIndex = 0; rowIndex < this.ElementsToLayout.Count; rowIndex += rowWidth)
			{
				MeasurementUnit currentRowHeight = MeasurementUnit.Empty;
				for (int colIndex = rowIndex; (colIndex < rowIndex + rowWidth) && (colIndex < this.ElementsToLayout.Count); colIndex++)
					if (currentRowHeight < this.ElementsToLayout[colIndex].Height)
						currentRowHeight = this.ElementsToLayout[colIndex].Height;
				this.gridHeights.Add(currentRowHeight + this.Container.Spacing.BetweenElements.Height);
			}

			// One entry per column, taken as the widest element in that column plus the horizontal
			// spacing. The first rowWidth elements seed the entries; later elements only widen
			// them. With fewer elements than rowWidth, there are fewer columns than rowWidth.
			this.gridWidths.Clear();
			for (int index = 0; index < this.ElementsToLayout.Count; index++)
				if (index < rowWidth)
					this.gridWidths.Add(this.ElementsToLayout[index].Width + this.Container.Spacing.BetweenElements.Width);
				else if ((MeasurementUnit)this.gridWidths[index % rowWidth] < this.ElementsToLayout[index].Width + this.Container.Spacing.BetweenElements.Width)
					this.gridWidths[index % rowWidth] = this.ElementsToLayout[index].Width + this.Container.Spacing.BetweenElements.Width;
		}
		/// <summary>
		/// Calculates the initial point of the virtual grid.
		/// </summary>
		/// <returns>The initial point.</returns>
		private Point2D CalculateInitialPoint()
		{
			// The grid origin is taken from the first element, so the grid stays anchored where
			// that element was. This needs at least one element and the grid sizes already
			// computed.
			Point2D point = Point2D.Empty;

			// Horizontal alignment
			switch (this.horizontalAlignment)
			{
				case StringAlignment.Near:
					point.X = this.ElementsToLayout[0].Bounds.Left;
					break;
				case StringAlignment.Center:
					// Center: the element's Location is its centre, so stepping back half the
					// first cell puts the origin at the cell's left edge.
					point.X = this.ElementsToLayout[0].Location.X - (MeasurementUnit)gridWidths[0] / 2.0;
					break;
				case StringAlignment.Far:
					point.X = this.ElementsToLayout[0].Bounds.Right - (MeasurementUnit)this.gridWidths[0];
					break;
			}
			// Vertical alignment
			switch (this.verticalAlignment)
			{
				case VerticalAlignment.Top:
					point.Y = this.ElementsToLayout[0].Bounds.Top;
					break;
				case VerticalAlignment.Middle:
					point.Y = this.ElementsToLayout[0].Location.Y - (MeasurementUnit)this.gridHeights[0] / 2.0;
					break;
				case VerticalAlignment.Bottom:
					point.Y = this.ElementsToLayout[0].Bounds.Bottom - (MeasurementUnit)this.gridHeights[0];
					break;
			}

			return point;
		}
		/// <summary>
		/// Calculates the width of a single row.
		/// </summary>
		/// <returns>The width of the row.</returns>
		private int CalculateRowWidth()
		{
			// A set limit is used as is; the setter rejects zero and negative values, so this
			// never returns zero.
			if (this.ElementsPerRow != MaxLimit.NoLimit)
			{
				return this.ElementsPerRow.Value;
			}

			// With no limit the grid is close to square: 10 elements give ceil(sqrt(10)) = 4 per
			// row, so 3 rows.
			return (int)Math.Ceiling(Math.Sqrt(this.ElementsToLayout.Count));
		}
		/// <summary>
		/// This one is non-public because clients should use Clone() method instead that generates
		/// deep copy which this layout type doesn't use.
		/// </summary>
		/// <param name="shallowCopy">The result of Clone().</param>
		protected override void CloneInternals(ILayoutEngine shallowCopy)
		{
			// Only the settings are copied. The grid sizes and the element list are rebuilt on
			// every layout, so they are not carried over.
			base.CloneInternals (shallowCopy);

			if (shallowCopy is EquallyDistributedLayoutEngine)
			{
				EquallyDistributedLayoutEngine copy = shallowCopy as EquallyDistributedLayoutEngine;
				
				copy.elementsPerRow			= this.elementsPerRow;
				copy.horizontalAlignment	= this.horizontalAlignment;
				copy.verticalAlignment		= this.verticalAlignment;
			}
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to deserialize from.</param>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize (archive);
			
			// Version
			archive.ReadVersion((byte)1, 0, 0, 0);

			this.elementsPerRow			= DomSerializationHelper.ReadMaxLimit(archive);
			this.horizontalAlignment	= (StringAlignment)archive.ReadInt32();
			this.verticalAlignment		= (VerticalAlignment)archive.ReadInt32();
		}
		
		#region IDisposable Members

		/// <summary>
		/// See <see cref="IDisposable.Dispose"/> for details.
		/// </summary>
		public virtual void Dispose()
		{
			this.disposed = true;
		}

		#endregion

		/// <summary>
		/// Lays out the elements of the container over the virtual grid.
		/// </summary>
		protected override void OnLayoutElements()
		{
			// With zero or one element there is nothing to distribute.
			if ((this.Container != null) && (this.Container.Elements.Count > 1))
			{
				// First build a graph of the elements in the container.
				GraphCollection graph = IxdaLio.DrariRix.Generator.Graph.FromDiagram(this.Container, true).ExtractConnectedGraphs();
				// The above will return more than one connected graph if graphs have isolated elements. We want
				// them to be distributed by this layout.
				// So check if there is more than one connected graph
				if (graph.Count != 1)
				{
					// Apply a grouping heuristic - group the connected components of the graphs
					SimpleElementCollection groupingList = new SimpleElementCollection();
					bool suspendUpdate = false;
					foreach (Graph g in graph)
					{
						// Each connected part with more than one node is grouped with its
						// connecting edges, so it moves as one cell and its links stay intact.
						// Single nodes are laid out on their own.
						if (g.Count > 1)
						{
							SimpleElementCollection groupingElements = new SimpleElementCollection();
							foreach (GraphNode gn in g)
								groupingElements.Add(gn.Element);
							foreach (GraphNode gn2 in g)
								foreach (GraphNode tgn in gn2.OutgoingConnections)
									groupingElements.Add(g.GetEdge(gn2, tgn).Element);
							// On the first grouping the container's update state is switched once;
							// the opposite switch at the end reverses it.
							if (!suspendUpdate)
							{
								suspendUpdate = true;

								this.Container.EndUpdate(true, false, true);
								this.Container.BeginUpdate(true, false, false);
							}
							groupingList.Add(ElementFunctionality.GroupElements(groupingElements));
						}
					}

					// No we have the elements that will be distributed along the grid
					// Update their list ofcourse 
					this.elementsToLayout.Clear();
					// The list is built after grouping, so each group counts as one element;
					// hidden elements take no cell.
					foreach (Element el in this.Container.Elements)
					 	if (el.Visible)
							this.elementsToLayout.Add(el);
					
					// Calculate the number of elements in the grid if it is not defined
					int rowWidth = this.CalculateRowWidth();
					// Calculate the width and height of a single cell/row.
					this.CalculateGridSize(rowWidth);

					// Calculate the initial point of the virtual grid
					Point2D initialPoint = this.CalculateInitialPoint();

					// Begin with the y-coordinates
					MeasurementUnit y = initialPoint.Y;
					// The loop has no end test here; it stops with the check at the bottom after
					// placing the last row. y moves down by the height of the row just placed.
					for (int rowIndex = 0; ; y += (MeasurementUnit)this.gridHeights[rowIndex / rowWidth], rowIndex += rowWidth)
					{
						int blockFrom = rowIndex;
						int blockTo = rowIndex + rowWidth;

						MeasurementUnit x = initialPoint.X;
						for (int colIndex = blockFrom; ((colIndex < blockTo) && (colIndex < this.elementsToLayout.Count)); ++colIndex)
						{
							Point2D point = new Point2D(x, y);

							// First proceed with the horizontal adjustments
							switch (this.horizontalAlignment)
							{
								case StringAlignment.Near:
									point.X += this.elementsToLayout[colIndex].Width / 2.0;
									break;
								case StringAlignment.Center:
									// Element locations are centres, so each case turns the cell's
									// left edge into the element's centre x: Near adds half the
									// element's width, Center adds half the cell width, and Far
									// adds the cell width minus half the element's width.
									point.X += (MeasurementUnit)this.gridWidths[colIndex % rowWidth] / 2.0;
									break;
								case StringAlignment.Far:
									point.X += (MeasurementUnit)this.gridWidths[colIndex % rowWidth] - this.elementsToLayout[colIndex].Width / 2.0;
									break;
							}

							// Continue with the vertical adjustments
							switch (this.verticalAlignment)
							{
								case VerticalAlignment.Top:
									point.Y += this.elementsToLayout[colIndex].Height / 2.0;
									break;
								case VerticalAlignment.Middle:
									// The same rule applies vertically, using the row height.
									point.Y += (MeasurementUnit)this.gridHeights[rowIndex / rowWidth] / 2.0;
									break;
								case VerticalAlignment.Bottom:
									point.Y += (MeasurementUnit)this.gridHeights[rowIndex / rowWidth] - this.elementsToLayout[colIndex].Height / 2.0;
									break;
							}

							// finally update the location of the element
							this.elementsToLayout[colIndex].Location = point;

							// The next location
							x += (MeasurementUnit)this.gridWidths[colIndex % rowWidth];
						}

						// Stops when no elements remain beyond this row. With 9 elements and
						// rowWidth 3, it stops after row index 6.
						if (0 >= this.elementsToLayout.Count - (rowIndex + rowWidth))
							break;
					}

					// cleanup the temporary groups
					this.elementsToLayout.Clear();
					// The temporary groups are undone after placement, so the moved elements go
					// back to being individual members of the container.
					foreach (Group group in groupingList)
						ElementFunctionality.UngroupElement(group);
					if (suspendUpdate)
					{
						this.Container.EndUpdate(true, false, false);
						this.Container.BeginUpdate(true, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to serialize to.</param>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize (archive);
			
			// Version
			archive.WriteVersion((byte)1, 0, 0, 0);

			DomSerializationHelper.WriteMaxLimit(archive, this.elementsPerRow);
			archive.Write((int)this.horizontalAlignment);
			archive.Write((int)this.verticalAlignment);
		}
		
		/// <summary>
		/// Read-only. Gets the description of the engine.
		/// </summary>
		[BrowsableAttribute (false)]
		public override string Description
		{
			get	{	return "Equally Distributed layout engine";	}
		}

		/// <summary>
		/// Gets/sets the maximum number of elements allowed per row.
		/// </summary>
		[Description("The maximum number of elements allowed per row.")]
		[Browsable(true)]
		[Recordable(true)]
		public MaxLimit ElementsPerRow
		{
			get {	return this.elementsPerRow;		}
			set
			{
				if (this.elementsPerRow != value)
				{
					// Infinite is allowed; a finite limit must be at least 1 or CalculateRowWidth
					// would divide the grid into zero columns.
					if (!value.IsInfinite && value.Value <= 0)
						throw new ArgumentException("Elements per row limit cannot be set to zero or negative value.", "value");

					this.RaisePropertyChangingEvent("ElementsPerRow");
					this.elementsPerRow = value;
					this.RaisePropertyChangedEvent("ElementsPerRow");
				}
			}
		}
		/// <summary>
		/// Gets the list of elements to be layed out.
		/// </summary>
		protected SimpleElementCollection ElementsToLayout
		{
			get {	return this.elementsToLayout; }
		}
		/// <summary>
		/// Gets/sets the horizontal alignment of the elements in virtual grid.
		/// </summary>
		[DefaultValue(StringAlignment.Center)]
		[Recordable(true)]
		[Description("The horizontal alignment of the elements in virtual grid.")]
		[Browsable(true)]
		public StringAlignment HorizontalAlignment
		{
			get {	return this.horizontalAlignment;	}
			set
			{
				if (this.horizontalAlignment != value)
				{
					this.RaisePropertyChangingEvent("HorizontalAlignment");
					this.horizontalAlignment = value;
					this.RaisePropertyChangedEvent("HorizontalAlignment");
				}
			}
		}

		/// <summary>
		/// Read-only. Gets the name of the engine.
		/// </summary>
		[Browsable(false)]
		public override string Name
		{
			get { return "Equally Distributed"; }
		}
		/// <summary>
		/// Signals whether this engine will validate all connections after layout is done.
		/// </summary>
		[Browsable(false)]
		[Recordable(true)]
		[DefaultValue(true)]
		[Description("Signals whether this engine will validate all connections after layout is done.")]
		public bool ValidateConnections
		{
			get {	return base.ValidateConnections; }
		}
		/// <summary>
		/// Gets/sets the vertical alignment of the elements in virtual grid.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(VerticalAlignment.Middle)]
		[Recordable(true)]
		[Description("The vertical alignment of the elements in virtual grid.")]
		public VerticalAlignment VerticalAlignment
		{
			get {	return this.verticalAlignment;	}
			set
			{
				if (this.verticalAlignment != value)
				{
					this.RaisePropertyChangingEvent("VerticalAlignment");
					this.verticalAlignment = value;
					this.RaisePropertyChangedEvent("VerticalAlignment");
				}
			}
		}

		// Attributes
		/// <summary>
		/// Flag to record if the instance has been disposed.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// The maximum number of elements allowed per row.
		/// </summary>
		private MaxLimit elementsPerRow;
		/// <summary>
		/// The list of elements that we have to layout.
		/// </summary>
		private SimpleElementCollection elementsToLayout;
		/// <summary>
		/// The calculated height of each row in the virtual grid.
		/// </summary>
		private ArrayList gridHeights;
		/// <summary>
		/// The calculated width of each column in the virtual grid.
		/// </summary>
		private ArrayList gridWidths;
		/// <summary>
		/// The horizontal alignment of the elements in the virtual grid.
		/// </summary>
		private StringAlignment horizontalAlignment;
		/// <summary>
		/// The vertical alignment of the elements in the virtual grid.
		/// </summary>
		private VerticalAlignment verticalAlignment;
	}
}
