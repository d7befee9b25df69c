/*
 * Static helpers that convert geometry for an Element between its container's coordinates,
 * cartesian coordinates, world coordinates and page coordinates. Conversions to or from container
 * space are forwarded to element.Container, and conversions to or from page space are forwarded to
 * element.Page. When that owner is null, the input comes back unchanged. Every method that takes
 * an Element throws ArgumentNullException when it is null. ContainerToPage and PageToContainer
 * chain two steps through world coordinates, so they need both Container and Page to do a full
 * conversion.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization.Formatters.Soap;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Utility;
using IxdaLio.Registrar;


namespace IxdaLio.DrariRix
{
	/// <summary>
	/// This is just a neat trick so you can type in Class,
	/// and options will be completed for you.
	/// </summary>
	public sealed class CoordinateConverter
	{
		/// <summary>
		/// private constructor, don't instantiate this.
		/// </summary>
		private CoordinateConverter()
		{
		}

		#region Coordinate Conversion
		/// <summary>
		/// With no container the caller gets back the very same primitive instance rather than a
		/// converted copy, so the result must not be treated as independently owned.
		/// </summary>
		public static IGeometryPrimitive CartesianToContainer(Element element, IGeometryPrimitive primitive)
		{
			// The null check comes before the Container lookup; without it, a null element would
			// fail with a NullReferenceException instead of naming the argument.
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			else if (element.Container != null)
			{
				return element.Container.CartesianToContainer(primitive);
			}
			else
			{
				return primitive;
			}
		}
		public static Point2D CartesianToContainer(Element element, Point2D point)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.CartesianToContainer(point);
			}
			else
			{
				return point;
			}
		}
		public static Rectangle2D CartesianToContainer(Element element, Rectangle2D rect)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.CartesianToContainer(rect);
			}
			else
			{
				return rect;
			}
		}
		public static Size2D CartesianToContainer(Element element, Size2D size)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.CartesianToContainer(size);
			}
			else
			{
				return size;
			}
		}
		/// <summary>
		/// Reverse of CartesianToContainer. It uses the same forwarding and passes the input
		/// through when there is no container.
		/// </summary>
		public static IGeometryPrimitive ContainerToCartesian(Element element, IGeometryPrimitive primitive)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			else if (element.Container != null)
			{
				return element.Container.ContainerToCartesian(primitive);
			}
			else
			{
				return primitive;
			}
		}
		public static Point2D ContainerToCartesian(Element element, Point2D point)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.ContainerToCartesian(point);
			}
			else
			{
				return point;
			}
		}
		public static Rectangle2D ContainerToCartesian(Element element, Rectangle2D rect)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.ContainerToCartesian(rect);
			}
			else
			{
				return rect;
			}
		}
		public static Size2D ContainerToCartesian(Element element, Size2D size)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.ContainerToCartesian(size);
			}
			else
			{
				return size;
			}
		}
		public static IGeometryPrimitive ContainerToPage(Element element, IGeometryPrimitive primitive)
		{
			// The container result is in world space and feeds the page step; if the element has
			// no container, worldPrime is the caller's own primitive.
			IGeometryPrimitive worldPrime = ContainerToWorld(element, primitive);
			IGeometryPrimitive pagePrime = WorldToPage(element, worldPrime);
			// The intermediate is disposed only when it is a new object distinct from both input
			// and output. Example: an element with a container but no page makes worldPrime new,
			// and pagePrime equals worldPrime, so nothing is disposed and the caller keeps a live
			// result.
			if (worldPrime is IDisposable && worldPrime != primitive && worldPrime != pagePrime)
			{
				(worldPrime as IDisposable).Dispose();
			}
			return pagePrime;
		}
		/// <summary>
		/// The Point2D and Size2D chains dispose nothing, because no IDisposable check is made on
		/// these types.
		/// </summary>
		public static Point2D ContainerToPage(Element element, Point2D point)
		{
			return WorldToPage(element, ContainerToWorld(element, point));
		}
		public static Size2D ContainerToPage(Element element, Size2D size)
		{
			return WorldToPage(element, ContainerToWorld(element, size));
		}
		/// <summary>
		/// The container's own ContainerToWorld does the mapping into world coordinates; without a
		/// container, container space is treated as world space.
		/// </summary>
		public static IGeometryPrimitive ContainerToWorld(Element element, IGeometryPrimitive primitive)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			else if (element.Container != null)
			{
				return element.Container.ContainerToWorld(primitive);
			}
			else
			{
				return primitive;
			}
		}
		public static Point2D ContainerToWorld(Element element, Point2D point)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.ContainerToWorld(point);
			}
			else
			{
				return point;
			}
		}
		public static Size2D ContainerToWorld(Element element, Size2D size)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.ContainerToWorld(size);
			}
			else
			{
				return size;
			}
		}
		/// <summary>
		/// Mirror of the primitive ContainerToPage: page to world via Page, then world to container
		/// via Container, with the same disposal rule for the intermediate.
		/// </summary>
		public static IGeometryPrimitive PageToContainer(Element element, IGeometryPrimitive primitive)
		{
			IGeometryPrimitive worldPrime = PageToWorld(element, primitive);
			IGeometryPrimitive containerPrime = WorldToContainer(element, worldPrime);
			// Without a page, worldPrime is the input. Without a container, it is also the
			// returned value. In either case it is left undisposed.
			if (worldPrime is IDisposable && worldPrime != primitive && worldPrime != containerPrime)
			{
				(worldPrime as IDisposable).Dispose();
			}
			return containerPrime;
		}
		public static Point2D PageToContainer(Element element, Point2D point)
		{
			return WorldToContainer(element, PageToWorld(element, point));
		}
		public static Size2D PageToContainer(Element element, Size2D size)
		{
			return WorldToContainer(element, PageToWorld(element, size));
		}
		/// <summary>
		/// Page conversions go through element.Page rather than Container, so an element detached
		/// from a page keeps its values as-is.
		/// </summary>
		public static IGeometryPrimitive PageToWorld(Element element, IGeometryPrimitive primitive)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			else if (element.Page != null)
			{
				return element.Page.PageToWorld(primitive);
			}
			else
			{
				return primitive;
			}
		}
		public static Point2D PageToWorld(Element element, Point2D point)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.PageToWorld(point);
			}
			else
			{
				return point;
			}
		}
		/// <summary>
		/// Because of params, points can be passed one by one; a null array is rejected before the
		/// page is checked.
		/// </summary>
		public static Point2D[] PageToWorld(Element element, params Point2D[] points)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}
			if (element.Page != null)
			{
				return element.Page.PageToWorld(points);
			}
			else
			{
				// The caller's own array is returned, so writing to the result changes the input.
				return points;
			}
		}
		public static Rectangle2D PageToWorld(Element element, Rectangle2D rect)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.PageToWorld(rect);
			}
			else
			{
				return rect;
			}
		}
		public static Size2D PageToWorld(Element element, Size2D size)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.PageToWorld(size);
			}
			else
			{
				return size;
			}
		}
		/// <summary>
		/// Scalar measurement values such as lengths are scaled by the page too, and pass through
		/// unchanged without a page.
		/// </summary>
		public static IMeasurementUnit PageToWorld(Element element, IMeasurementUnit value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.PageToWorld(value);
			}
			else
			{
				return value;
			}
		}
		/// <summary>
		/// Inverse of ContainerToWorld, forwarded to the container; without a container, world
		/// coordinates are returned as container coordinates.
		/// </summary>
		public static IGeometryPrimitive WorldToContainer(Element element, IGeometryPrimitive primitive)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			else if (element.Container != null)
			{
				return element.Container.WorldToContainer(primitive);
			}
			else
			{
				return primitive;
			}
		}
		public static Point2D WorldToContainer(Element element, Point2D point)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.WorldToContainer(point);
			}
			else
			{
				return point;
			}
		}
		public static Size2D WorldToContainer(Element element, Size2D size)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != null)
			{
				return element.Container.WorldToContainer(size);
			}
			else
			{
				return size;
			}
		}
		public static IGeometryPrimitive WorldToPage(Element element, IGeometryPrimitive primitive)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			else if (element.Page != null)
			{
				return element.Page.WorldToPage(primitive);
			}
			else
			{
				return primitive;
			}
		}
		/// <summary>
		/// Unlike the PageToWorld array overload, which hands the whole array to the page, this one
		/// converts each point in turn into a fresh array.
		/// </summary>
		public static Point2D[] WorldToPage(Element element, params Point2D[] points)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}
			// The array is allocated before the page check; when there is no page it is discarded,
			// and the input array itself is returned.
			Point2D[] pts = new Point2D[points.Length];
			if (element.Page != null)
			{
				for (int i = 0; i < points.Length; i++)
				{
					pts[i] = element.Page.WorldToPage(points[i]);
				}
			}
			else
			{
				return points;
			}
			return pts;
		}
		public static Point2D WorldToPage(Element element, Point2D point)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.WorldToPage(point);
			}
			else
			{
				return point;
			}
		}
		public static Rectangle2D WorldToPage(Element element, Rectangle2D rect)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.WorldToPage(rect);
			}
			else
			{
				return rect;
			}
		}
		public static Size2D WorldToPage(Element element, Size2D size)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.WorldToPage(size);
			}
			else
			{
				return size;
			}
		}
		/// <summary>
		/// Counterpart of the IMeasurementUnit PageToWorld, forwarded to element.Page.
		/// </summary>
		public static IMeasurementUnit WorldToPage(Element element, IMeasurementUnit value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Page != null)
			{
				return element.Page.WorldToPage(value);
			}
			else
			{
				return value;
			}
		}
		#endregion
	}
}
