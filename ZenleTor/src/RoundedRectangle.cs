using System.ComponentModel;
using System.Drawing;
using IxdaLio.Serialization;
using DorvoTec;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;

namespace ZenleTor
{
	/// <summary>
	/// Rectangular element.
	/// </summary>
	[Description("Rounded Rectangle")]
	[CustomElementType("Rounded Rectangle", "Alex Example", "JALTELIN Library")]
	public class RoundedRectangle : ElementRectangle
	{
		/// <summary>
		/// Extra yellow handle that drags the corner rounding; created once on first build and
		/// added again to each rebuilt collection.
		/// </summary>
		ControlPoint					roundingControlPoint	= null;
		/// <summary>
		/// Constructor.
		/// </summary>
		public RoundedRectangle()
		{
			// Default size is two by one pica.
			Width = new MeasurementUnit(2,MeasurementUnitType.Pica);
			Height = new MeasurementUnit(1,MeasurementUnitType.Pica);
		}
		#region Accessing elements
		/// <summary>
		/// Adds the internal element points to the collection.
		/// </summary>
		protected override ControlPointCollection BuildControlPoints()
		{
			ControlPointCollection result = base.BuildControlPoints();
			// Internal control points
			if (roundingControlPoint == null)
			{
				// Its position is supplied through the location callback, so it is created as a
				// custom point with an empty point.
				roundingControlPoint = new ControlPoint(ElementPointPositionType.Custom, Point2DExtended.Empty);
				roundingControlPoint.FillColor = Color.Yellow;
			}
			result.Add(roundingControlPoint);
			return result;
		}
		#endregion
		#region Callbacks for internal touchpoints
		/// <summary>
		/// Must return whether the element supports callbacks for the indicated element point.
		/// </summary>
		public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)
		{
			// Check ourselves
			if (elementPoint == roundingControlPoint)
				return true;
			// Forward to base
			return base.GetElementPointCallbackSupported(elementPoint);
		}
		/// <summary>
		/// Must return the current location of the indicated element point.
		/// Callbacks must be supported.
		/// </summary>
		public override Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
		{
			// Check ourselves
			if (elementPoint == roundingControlPoint)
			{
				// The handle sits on the bottom edge, moved right from the left corner by the
				// rounding radius. Example: a 40 pt wide shape with 25% relative rounding puts it
				// 10 pt from the left.
				Point2D result = new Point2D(InternalRectangle.Left,InternalRectangle.Bottom);
				Size2D offset = Size2D.Empty;
				MeasurementUnitExtended rounding = Style.OutlineProperties.Rounding;
				MeasurementUnit roundingValue =  MeasurementUnit.Empty;
				if (rounding.IsAbsoluteValue)
					roundingValue = rounding.AbsoluteValue;
				else
					roundingValue = Page.WorldToPage(InternalRectangle.Width) * (rounding.RelativeValue.Value / 100.0);
				offset.Width = roundingValue;
				offset = Page.PageToWorld(offset);
				result.Offset(offset);
				// Applied last so the handle follows the shape's rotation.
				result = GetTransformedPoint(result);
				return result;
			}
			// Forward to base
			return base.GetElementPointLocationCallback(elementPoint);
		}
		/// <summary>
		/// Asks if the element point can be moved by the indicated offset.
		/// Callbacks must be supported.
		/// If the element does not specify the effective offset allowing it to move is the maximum distance allowed.
		/// </summary>
		public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
		{
			// Take base angle int account
			offset = GetInvertedVector(offset);
			// Check vertical move first
			if (!offset.Height.IsEmpty)
			{
				// The handle only slides horizontally: any vertical part is rejected, or dropped
				// when adjustment is allowed.
				if (!allowAdjustingOffset)
					return false;
				offset.Height = MeasurementUnit.Empty;
			}
			// Check ourselves
			MeasurementUnitExtended rounding = Style.OutlineProperties.Rounding;
			MeasurementUnit roundingValue = MeasurementUnit.Empty;
			if (rounding.IsAbsoluteValue)
				roundingValue = rounding.AbsoluteValue;
			else
			{
				IMeasurementUnit baseValue = Page.WorldToPage(InternalRectangle.Width);
				roundingValue = new MeasurementUnit(baseValue.Value,baseValue.UnitType);
				roundingValue *= (rounding.RelativeValue.Value / 100.0);
			}
			// The radius that would result from the move, in page units.
			roundingValue += Page.WorldToPage(offset).Width;
			if (roundingValue.Value < 0.0)
			{
				if (!allowAdjustingOffset)
					return false;
				// Trims the offset so the radius stops at zero. Example: radius 5, offset -8 gives
				// -3, so the offset becomes -5.
				offset.Width -= Page.PageToWorld(roundingValue);
			}
			else
			{
				// The radius may not exceed half the shorter side; a 40 by 20 shape allows at most
				// 10.
				IMeasurementUnit max = (InternalRectangle.Width > InternalRectangle.Height)?(InternalRectangle.Height / 2.0):(InternalRectangle.Width / 2.0);
				max = Page.WorldToPage(max);
				if (roundingValue > max)
				{
					if (!allowAdjustingOffset)
						return false;
					offset.Width -= Page.PageToWorld(roundingValue - max);
				}
			}
			// Take base angle into account
			offset = GetTransformedVector(offset);
			// All ok
			return true;
		}
		/// <summary>
		/// Move the specified element point by the indicated offset.
		/// Callbacks must be supported.
		/// </summary>
		public override void MoveElementPointCallback(ElementPoint elementPoint, Size2D offset)
		{
			// Take base angle int account
			offset = GetInvertedVector(offset);
			// Check ourselves
			MeasurementUnitExtended rounding = Style.OutlineProperties.Rounding;
			MeasurementUnit roundingValue = MeasurementUnit.Empty;
			if (rounding.IsAbsoluteValue)
				roundingValue = rounding.AbsoluteValue;
			else
			{
				IMeasurementUnit baseValue = Page.WorldToPage(InternalRectangle.Width);
				roundingValue = new MeasurementUnit(baseValue.Value,baseValue.UnitType);
				roundingValue *= (rounding.RelativeValue.Value / 100.0);
			}
			// Same limits as CanMoveElementPointCallback, but clamped here instead of rejected.
			roundingValue += Page.WorldToPage(offset).Width;
			if (roundingValue.Value < 0.0)
			{
				roundingValue = MeasurementUnit.Empty;
			}
			else
			{
				IMeasurementUnit max = (InternalRectangle.Width > InternalRectangle.Height)?(InternalRectangle.Height / 2.0):(InternalRectangle.Width / 2.0);
				max = Page.WorldToPage(max);
				if (roundingValue > max)
				{
					roundingValue = new MeasurementUnit(max.Value,max.UnitType);
				}
			}
			// Always stored as an absolute value, so a relative rounding becomes absolute after
			// one drag.
			Style.OutlineProperties.Rounding = new MeasurementUnitExtended(roundingValue);
		}
		#endregion
		#region Serialization
		/// <summary>
		/// Constructor for deserialization.
		/// </summary>
		protected RoundedRectangle(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		#endregion
	}
}
