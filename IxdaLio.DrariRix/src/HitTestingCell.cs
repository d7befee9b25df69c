using Geometry2D = IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix {
	/// <summary>
	/// Represents a cell in the grid used to hit test a DrariRix Element in a layout.
	/// </summary>
	public sealed class HitTestingCell {
		private Geometry2D.Rectangle2D bounds;
		private int column;
		private SimpleElementCollection elements;
		private int row;
		private SimpleElementCollection visibleElements;

		/// <summary>
		/// Leaves the element lists null, so VisibleElements returns null for a cell built this
		/// way.
		/// </summary>
		private HitTestingCell() {
			this.row = 0;
			this.column = 0;
			this.bounds = Geometry2D.Rectangle2D.Empty;
		}
			
		/// <summary>
		/// Initializes an instance of the <see cref="HitTestingCell"/> class.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="column"></param>
		/// <param name="bounds"></param>
		public HitTestingCell(int row, int column, Geometry2D.Rectangle2D bounds) {
			this.row = row;
			this.column = column;
			this.bounds = bounds;
			this.elements = new SimpleElementCollection();
		}

		#region Members

		/// <summary>
		/// Resets the <see cref="VisibleElements"/> collection.
		/// </summary>
		public void ResetVisibleElements() {
			// Clearing the cache makes the next VisibleElements read rebuild it from Elements;
			// call this after visibility or membership changes.
			this.visibleElements = null;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the bounds of the cell in the layout.
		/// </summary>
		public Geometry2D.Rectangle2D Bounds {
			get {
				return this.bounds;
			}
		}
		/// <summary>
		/// Gets the column of the cell in the grid.
		/// </summary>
		public int Column {
			get {
				return this.column;
			}
		}
		/// <summary>
		/// Gets the <see cref="SimpleElementCollection"/> of elements contained in the cell.
		/// </summary>
		public SimpleElementCollection Elements {
			get {
				return this.elements;
			}
		}
		/// <summary>
		/// Gets the row of the cell in the grid.
		/// </summary>
		public int Row {
			get {
				return this.row;
			}
		}
		/// <summary>
		/// Gets the <see cref="SimpleElementCollection"/> of visible elements contained in the cell.
		/// </summary>
		public SimpleElementCollection VisibleElements {
			get {
				// The filtered list is built lazily on first read and cached until
				// ResetVisibleElements is called, so changes to Elements or to Visible are not
				// seen before then.
				if (this.visibleElements == null && this.elements != null) {
					this.visibleElements = new SimpleElementCollection(this.elements);
					// Walks backwards so RemoveAt does not shift items not yet checked; with 3
					// items and index 1 removed, index 0 is still next.
					for (int i = (this.visibleElements.Count - 1); i >= 0; i--) {
						// Every item is assumed to be an Element; any other type throws
						// InvalidCastException here.
						Element e = (Element)this.visibleElements[i];
						if (!e.Visible) this.visibleElements.RemoveAt(i);
					}
				}
				return this.visibleElements;
			}
		}
		#endregion
	}
}
