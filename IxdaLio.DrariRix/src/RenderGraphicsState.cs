/*
 * Takes a snapshot of one IRenderGraphics in SaveState and writes it back in RestoreState. The
 * transform and the fill, outline and text properties are kept as clones taken at save time; the
 * other settings are plain values. RestoreState expects an earlier SaveState, since until then the
 * fields hold their defaults. SaveOutlineProperties and RestoreOutlineProperties use the same
 * outline field, so they can wrap a change of outline alone.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Snapshot of the settings of an IRenderGraphics (placement, transform, filter and style
	/// properties), taken by SaveState and put back by RestoreState. The outline properties can
	/// also be saved and restored on their own.
	/// </summary>
	public sealed class RenderGraphicsState : IRenderGraphicsState, IDisposable
	{
		private IRenderGraphics graphics;
		private double zoomLevel;
		private PointF origin;
		private RectangleF renderArea;
		private float opacity;
		private bool renderShadow;
		private SizeF shadowOffset;
		private Matrix transform;
		private LayerFilter filter;
		private FillMode fillMode;
		private FillProperties fillProperties;
		private OutlineProperties outlineProperties;
		private TextProperties textProperties;

		public RenderGraphicsState(IRenderGraphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException("graphics");
			this.graphics = graphics;
		}

		public IRenderGraphics Graphics
		{
			get { return this.graphics; }
		}

		public void SaveState()
		{
			this.zoomLevel = this.graphics.ZoomLevel;
			this.origin = this.graphics.Origin;
			this.renderArea = this.graphics.RenderArea;
			this.opacity = this.graphics.Opacity;
			this.renderShadow = this.graphics.RenderShadow;
			this.shadowOffset = this.graphics.ShadowOffset;
			// Matrix.Clone gives this state its own matrix, and Dispose frees it.
			this.transform = this.graphics.Transform == null ? null : this.graphics.Transform.Clone();
			this.filter = this.graphics.Filter;
			this.fillMode = this.graphics.FillMode;
			this.fillProperties = this.graphics.FillProperties == null ? null : (FillProperties)this.graphics.FillProperties.Clone();
			// This shares the outline field with SaveOutlineProperties, so RestoreState puts back
			// whichever outline was saved last.
			SaveOutlineProperties();
			this.textProperties = this.graphics.TextProperties == null ? null : (TextProperties)this.graphics.TextProperties.Clone();
		}

		public void RestoreState()
		{
			this.graphics.ZoomLevel = this.zoomLevel;
			this.graphics.Origin = this.origin;
			this.graphics.RenderArea = this.renderArea;
			this.graphics.Opacity = this.opacity;
			this.graphics.RenderShadow = this.renderShadow;
			this.graphics.ShadowOffset = this.shadowOffset;
			// The saved matrix itself is handed back, and a null saved transform is set as null.
			this.graphics.Transform = this.transform;
			this.graphics.Filter = this.filter;
			this.graphics.FillMode = this.fillMode;
			// A null saved object is skipped, so the graphics keeps its current fill here;
			// transform and filter are set even when null.
			if (this.fillProperties != null)
				this.graphics.FillProperties = this.fillProperties;
			RestoreOutlineProperties();
			if (this.textProperties != null)
				this.graphics.TextProperties = this.textProperties;
		}

		/// <summary>
		/// Saves a copy of the outline properties of the graphics.
		/// </summary>
		public void SaveOutlineProperties()
		{
			this.outlineProperties = this.graphics.OutlineProperties == null ? null : (OutlineProperties)this.graphics.OutlineProperties.Clone();
		}

		/// <summary>
		/// Gives the graphics back the saved outline properties.
		/// </summary>
		public void RestoreOutlineProperties()
		{
			if (this.outlineProperties != null)
				this.graphics.OutlineProperties = this.outlineProperties;
		}

		/// <summary>
		/// Only the cloned transform is released. After Dispose, RestoreState would set a null
		/// transform.
		/// </summary>
		public void Dispose()
		{
			if (this.transform != null)
			{
				this.transform.Dispose();
				this.transform = null;
			}
		}
	}
}
