using System;
using System.Windows.Forms;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Tool object that dynamically represents plugging point at connected location.
	/// </summary>
	public class ConnectorCardinalCurvePlugPoint: PlugPoint, ICloneable
	{
		#region // Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		protected ConnectorCardinalCurvePlugPoint (StructuredDeserializationArchive archive): base (archive)
		{} // ConnectorCardinalCurvePlugPoint
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public ConnectorCardinalCurvePlugPoint ()
		{} // ConnectorCardinalCurvePlugPoint

		/// <summary>
		/// Constructor.
		/// </summary>
		public ConnectorCardinalCurvePlugPoint (PlugPointType type,
			ElementPointPositionType position):
			base (type, position)
		{}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public ConnectorCardinalCurvePlugPoint (PlugPointType type,
			ElementPointPositionType position,
			Point2DExtended offset):
			base (type, position, offset)
		{}
		#endregion

		#region // Methods
		/// <summary>
		/// Called during interactive move (dragging) to verify whether the proposed offset allows the primitive to remain valid.
		/// </summary>
		/// <remarks>
		/// This method is used to ensure minimum sizes etc.
		/// </remarks>
		public override bool CanMove (ref Size2D offset,
			bool allowAdjustingOffset)
		{
			if (base.CanMove (ref offset, allowAdjustingOffset))
			{
				// Check sizes
				Point2D startPoint = this.Owner.StartPoint;
				Point2D endPoint = this.Owner.EndPoint;
				if (this.Type == PlugPointType.Start)
				{ startPoint.Offset (offset); }
				else
				{ endPoint.Offset (offset); }

				// The move is allowed only if the resulting line is at least 1 pixel long. If it
				// is not and adjusting is permitted, the offset is cleared so the point does not
				// move.
				if (UnitPixel.ToPixel (new Geometry2D.Line (startPoint, endPoint).Length).Value >= 1)
				{ return true; }
				else
				{ if (allowAdjustingOffset) offset = Size2D.Empty; }
			} // if
			
			return false;
		} // CanMove
		
		/// <summary>
		/// Creates a new element point that is a copy of the current instance
		/// </summary>
		public override object Clone ()
		{
			ConnectorCardinalCurvePlugPoint newElementConnector = new ConnectorCardinalCurvePlugPoint (this.Type, this.PositionType, this.Offset);
			newElementConnector.FillColor = this.FillColor;
			newElementConnector.OutlineColor = this.OutlineColor;
			newElementConnector.ShapeSize = this.ShapeSize;
			newElementConnector.ShapeType = this.ShapeType;
			newElementConnector.Locked = this.Locked;
			
			newElementConnector.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;
			
			return newElementConnector;
		} // Clone
		
		/// <summary>
		/// Creates proxy element for interactive move.
		/// </summary>
		protected override Element CreateProxyForInteractiveMove ()
		{
			Element element = null;
			if (this.Owner != null)
			{
				// The proxy is a straight line between the curve's ends instead of a copy of the
				// curve, and it has no text. This assumes Owner is an ElementCardinalCurve.
				element = new ElementLine ((this.Owner as ElementCardinalCurve).InternalCurve.StartPoint, (this.Owner as ElementCardinalCurve).InternalCurve.EndPoint);
				element.ProxyOwner = this.Owner;
				element.Text = string.Empty;

				ElementBehavior elementBehavior = element.Behavior;
				elementBehavior.ShowInNormalState |= ShowElementAttributes.PlugPoints;
			} // if
			
			return element;
		} // CreateProxyForInteractiveMove
		#endregion
	} // ConnectorCardinalCurvePlugPoint
} // IxdaLio.DrariRix
