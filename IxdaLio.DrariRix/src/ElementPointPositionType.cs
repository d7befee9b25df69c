using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Where an element point (connection, control, pin or plug point) sits on its element; the offset is added to that position. The names the element libraries use stand for the positions they describe.
	/// </summary>
	public enum ElementPointPositionType
	{
		/// <summary>
		/// At the top left of the bounding rectangle.
		/// </summary>
		TopLeft,
		/// <summary>
		/// At the top center of the bounding rectangle.
		/// </summary>
		TopCenter,
		/// <summary>
		/// At the top right of the bounding rectangle.
		/// </summary>
		TopRight,
		/// <summary>
		/// At the middle left of the bounding rectangle.
		/// </summary>
		MiddleLeft,
		/// <summary>
		/// At the middle center of the bounding rectangle.
		/// </summary>
		MiddleCenter,
		/// <summary>
		/// At the middle right of the bounding rectangle.
		/// </summary>
		MiddleRight,
		/// <summary>
		/// At the bottom left of the bounding rectangle.
		/// </summary>
		BottomLeft,
		/// <summary>
		/// At the bottom center of the bounding rectangle.
		/// </summary>
		BottomCenter,
		/// <summary>
		/// At the bottom right of the bounding rectangle.
		/// </summary>
		BottomRight,
		/// <summary>
		/// At the start point of a one-dimensional element.
		/// </summary>
		StartPoint,
		/// <summary>
		/// At the end point of a one-dimensional element.
		/// </summary>
		EndPoint,
		/// <summary>
		/// At the pin point of the element.
		/// </summary>
		PinPoint,
		/// <summary>
		/// Placed by the point itself (GetCustomElementPointLocation), the offset not applied.
		/// </summary>
		Custom,
		// Named by the element libraries for the top left corner, or for a position given by the offset alone (from the top left corner).
		ARC = TopLeft,
		Absolute = TopLeft,
		AbsoluteFractional = TopLeft,
		AbsoluteFromTopLeftCorner = TopLeft,
		AbsoluteNoWrap = TopLeft,
		AbsoluteOffsetFromTopLeft = TopLeft,
		AbsolutePosition = TopLeft,
		Alignment = TopLeft,
		All = TopLeft,
		AlongAngle = TopLeft,
		AlongBoundingRectangle = TopLeft,
		AlongCustomPolyline = TopLeft,
		AlongRotatedBoundingRectangle = TopLeft,
		Apeiron = TopLeft,
		AtBoundary = TopLeft,
		AtPosition = TopLeft,
		AtSide = TopLeft,
		Auto = TopLeft,
		Automatic = TopLeft,
		BoundingBox = TopLeft,
		BoundingRectangle = TopLeft,
		ByXYOffset = TopLeft,
		Default = TopLeft,
		DeltaLeftTopRightBottom = TopLeft,
		DeltaRightTopRightBottom = TopLeft,
		DesignAttachPoint = TopLeft,
		Edge = TopLeft,
		ElementPointPositionAuto = TopLeft,
		ElementPointPositionOutside = TopLeft,
		Empty = TopLeft,
		ExactPoint = TopLeft,
		ExactlyAtPositionWithFreeOffset = TopLeft,
		Explicit = TopLeft,
		Fixed = TopLeft,
		Floating = TopLeft,
		Free = TopLeft,
		Freehand = TopLeft,
		Global = TopLeft,
		Hadron = TopLeft,
		Home = TopLeft,
		Inline = TopLeft,
		InnerSide = TopLeft,
		LeftOfTop = TopLeft,
		LeftTop = TopLeft,
		LinkedPointOffset = TopLeft,
		Location = TopLeft,
		NORTHWEST = TopLeft,
		None = TopLeft,
		OffsetFromBoundingRectangle = TopLeft,
		OnBoundingRectangle = TopLeft,
		OuterProximal = TopLeft,
		Outgoing = TopLeft,
		Outside = TopLeft,
		PercentageFromTopLeftClockwise = TopLeft,
		PositionOffset = TopLeft,
		Quark = TopLeft,
		Regulated = TopLeft,
		Relative = TopLeft,
		Relative180 = TopLeft,
		Relative270 = TopLeft,
		Relative2DCoordinates = TopLeft,
		RelativeAlignment = TopLeft,
		RelativeFractional = TopLeft,
		RelativeToElementTopLeft = TopLeft,
		RelativeToParentTopLeft = TopLeft,
		RouteAround = TopLeft,
		Specified = TopLeft,
		StackedLeftToRight = TopLeft,
		Standard = TopLeft,
		Straight = TopLeft,
		Surface = TopLeft,
		Tengent12 = TopLeft,
		Tengent3 = TopLeft,
		Tengent4 = TopLeft,
		Tengent5 = TopLeft,
		TopLeftEndToEnd = TopLeft,
		Undefined = TopLeft,
		WestTop = TopLeft,
		XDimensionPoint = TopLeft,
		// Named by the element libraries for the same position as TopCenter.
		CenterTop = TopCenter,
		ExactlyAtTop = TopCenter,
		MiddleOnTop = TopCenter,
		NodeTop = TopCenter,
		North = TopCenter,
		NorthCenter = TopCenter,
		OnTheTopSideMiddle = TopCenter,
		START_TOP = TopCenter,
		Top = TopCenter,
		TopBalanced = TopCenter,
		TopEdge = TopCenter,
		TopEdgeQuaterLeft = TopCenter,
		TopIn = TopCenter,
		TopMiddle = TopCenter,
		TopOfMiddle = TopCenter,
		UMid = TopCenter,
		Upper = TopCenter,
		// Named by the element libraries for the same position as TopRight.
		NodeTopRight = TopRight,
		RightTop = TopRight,
		TopRightEndToEnd = TopRight,
		TopRightHorizontal = TopRight,
		UpperRight = TopRight,
		// Named by the element libraries for the same position as MiddleLeft.
		BorderLeft = MiddleLeft,
		CenterLeft = MiddleLeft,
		END_LEFT = MiddleLeft,
		LEFT_CENTER = MiddleLeft,
		LMid = MiddleLeft,
		Left = MiddleLeft,
		LeftBalanced = MiddleLeft,
		LeftCenter = MiddleLeft,
		LeftCenterHorizontal = MiddleLeft,
		LeftEdge = MiddleLeft,
		LeftEdgeCenter = MiddleLeft,
		LeftMiddle = MiddleLeft,
		LeftOut = MiddleLeft,
		NodeLeft = MiddleLeft,
		OnLeftSide = MiddleLeft,
		OnTheWestSideMiddle = MiddleLeft,
		WEST = MiddleLeft,
		West = MiddleLeft,
		ept_Left = MiddleLeft,
		ElementPointPositionLeft = MiddleLeft,
		// Named by the element libraries for the same position as MiddleCenter.
		AtCenter = MiddleCenter,
		BottomOffsetFromElementCenter = MiddleCenter,
		Center = MiddleCenter,
		CenterCenter = MiddleCenter,
		CenterMiddle = MiddleCenter,
		FloatingCenter = MiddleCenter,
		Middle = MiddleCenter,
		ParentCenter = MiddleCenter,
		RelativeOnFocalPoint = MiddleCenter,
		RelativeToElementBoundingRectangleCenter = MiddleCenter,
		RelativeToElementCenter = MiddleCenter,
		StackedCenterTopToBottom = MiddleCenter,
		TopOffsetFromElementCenter = MiddleCenter,
		// Named by the element libraries for the same position as MiddleRight.
		CenterRight = MiddleRight,
		ContainerRightCentered = MiddleRight,
		EAST = MiddleRight,
		END_RIGHT = MiddleRight,
		East = MiddleRight,
		ElementPointPositionRight = MiddleRight,
		FromRight = MiddleRight,
		OnRightSide = MiddleRight,
		OnTheEastSideMiddle = MiddleRight,
		Right = MiddleRight,
		RightCenter = MiddleRight,
		RightMiddle = MiddleRight,
		RightOfMiddle = MiddleRight,
		RightOut = MiddleRight,
		ScreenRight = MiddleRight,
		ept_Right = MiddleRight,
		// Named by the element libraries for the same position as BottomLeft.
		AbsoluteOffsetFromBottomLeft = BottomLeft,
		BottomLeftEndToEnd = BottomLeft,
		LeftBottom = BottomLeft,
		LowerLeft = BottomLeft,
		NodeBottomLeft = BottomLeft,
		RelativeToElementBottomLeft = BottomLeft,
		RelativeToParentBottomLeft = BottomLeft,
		SOUTHWEST = BottomLeft,
		SouthWestCenter = BottomLeft,
		WestBottom = BottomLeft,
		// Named by the element libraries for the same position as BottomCenter.
		B = BottomCenter,
		BOTTOM_CENTER = BottomCenter,
		BorderBottom = BottomCenter,
		Bottom = BottomCenter,
		BottomBalanced = BottomCenter,
		BottomEdge = BottomCenter,
		BottomMiddle = BottomCenter,
		BottomOut = BottomCenter,
		CenterBottom = BottomCenter,
		CenterOnBottom = BottomCenter,
		ContainerBottomCentered = BottomCenter,
		ExactlyAtBottom = BottomCenter,
		Nadir = BottomCenter,
		NodeBottom = BottomCenter,
		OffsetFromBottomCenter = BottomCenter,
		RightOfBottom = BottomCenter,
		START_BOTTOM = BottomCenter,
		South = BottomCenter,
		ept_Bottom = BottomCenter,
		// Named by the element libraries for the same position as BottomRight.
		AbsoluteFromBottomRightCorner = BottomRight,
		BottomRightVertical = BottomRight,
		EastBottom = BottomRight,
		LRCorner = BottomRight,
		Lowerright = BottomRight,
		PercentageFromBottomRightClockwise = BottomRight,
		RightBottom = BottomRight,
		// Named by the element libraries for the same position as StartPoint.
		DependantFromStart = StartPoint,
		// Named by the element libraries for the same position as EndPoint.
		DependantFromEnd = EndPoint,
		Extremity = EndPoint
	}
}
