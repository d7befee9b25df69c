/*
 * Abstract base for a GDI rendering engine. It holds a GdiGraphics wrapper, either passed in or
 * built from a System.Drawing.Graphics and a unit type. It also keeps a stack of the objects being
 * rendered, so nested rendering can ask which object is innermost. OnStartRendering pushes,
 * OnFinishRendering pops and CurrentObject peeks, so start and finish calls must pair up in
 * last-in, first-out order.
 */
using System;
using System.Drawing;
using System.Collections;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.Rendering.GdiPlus
{
	public abstract class GdiEngine : IRenderEngine, IDisposable
	{
		#region Class data members

		private bool disposed;
		private GdiGraphics graphics;
		/// <summary>
		/// Holds BaseObject instances in the order rendering started; the top is the object
		/// rendered most deeply at the moment.
		/// </summary>
		private Stack renderingStack;
		private bool renderSelectionAttributes;

		#endregion

		#region Construction and destruction

		private GdiEngine()
		{
			renderingStack = new Stack();
			graphics = null;
		}

		protected GdiEngine(GdiGraphics graphics)
		{
			renderingStack = new Stack();

			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			this.graphics = graphics;
		}

		/// <summary>
		/// Builds its own GdiGraphics from the raw Graphics and unit type; Dispose releases it like
		/// a supplied one.
		/// </summary>
		protected GdiEngine(System.Drawing.Graphics graphics, MeasurementUnitType unitType)
		{
			renderingStack = new Stack();
			this.graphics = new GdiGraphics(graphics, unitType);
		}

		#endregion

		#region Methods

		public virtual IRenderEngine CloneEngine(IRenderGraphics graphics)
		{
			// Returns null here, so callers get no clone unless a derived engine overrides this.
			return null;
		}

		public virtual void Dispose()
		{
			if (!disposed)
			{
				if (graphics != null)
				{
					graphics.Dispose();
					graphics = null;
				}
			}

			disposed = true;
		}

		public virtual void OnFinishRendering(BaseObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// Pops whatever is on top without comparing it to obj; on an empty stack, Stack.Pop
			// throws InvalidOperationException.
			renderingStack.Pop();
		}

		public virtual void OnStartRendering(BaseObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			renderingStack.Push(obj);
		}

		#endregion

		#region Properties

		public BaseObject CurrentObject
		{
			get
			{
				// An empty stack means nothing is being rendered; returning null avoids Peek
				// throwing.
				if (renderingStack.Count == 0)
				{
					return null;
				}

				return renderingStack.Peek() as BaseObject;
			}
		}

		public virtual string DeviceName
		{
			get
			{
				return "GDI";
			}
		}

		public bool Disposed
		{
			get
			{
				return disposed;
			}
		}

		public virtual IRenderGraphics Graphics
		{
			get
			{
				return graphics;
			}
		}

		public virtual bool RenderSelectionAttributes
		{
			get
			{
				return renderSelectionAttributes;
			}
			set
			{
				if (renderSelectionAttributes != value)
				{
					renderSelectionAttributes = value;
				}
			}
		}

		#endregion
	}
}
