using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Where an element point (connection, control, pin or plug point) sits on its element; the offset is added to that position.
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
		/// At the offset alone, measured from the top left corner.
		/// </summary>
		Custom,
		// Names used by the element libraries; the DOM places them by their offset, as Custom.
		ARC,
		Absolute,
		AbsoluteFractional,
		AbsoluteFromBottomRightCorner,
		AbsoluteFromTopLeftCorner,
		AbsoluteNoWrap,
		AbsoluteOffsetFromBottomLeft,
		AbsoluteOffsetFromTopLeft,
		AbsolutePosition,
		Alignment,
		All,
		AlongAngle,
		AlongBoundingRectangle,
		AlongCustomPolyline,
		AlongRotatedBoundingRectangle,
		Apeiron,
		AtBoundary,
		AtCenter,
		AtPosition,
		AtSide,
		Auto,
		Automatic,
		B,
		BOTTOM_CENTER,
		BorderBottom,
		BorderLeft,
		Bottom,
		BottomBalanced,
		BottomEdge,
		BottomLeftEndToEnd,
		BottomMiddle,
		BottomOffsetFromElementCenter,
		BottomOut,
		BottomRightVertical,
		BoundingBox,
		BoundingRectangle,
		ByXYOffset,
		Center,
		CenterBottom,
		CenterCenter,
		CenterLeft,
		CenterMiddle,
		CenterOnBottom,
		CenterRight,
		CenterTop,
		ContainerBottomCentered,
		ContainerRightCentered,
		Default,
		DeltaLeftTopRightBottom,
		DeltaRightTopRightBottom,
		DependantFromEnd,
		DependantFromStart,
		DesignAttachPoint,
		EAST,
		END_LEFT,
		END_RIGHT,
		East,
		EastBottom,
		Edge,
		ElementPointPositionAuto,
		ElementPointPositionOutside,
		ElementPointPositionRight,
		Empty,
		ExactPoint,
		ExactlyAtBottom,
		ExactlyAtPositionWithFreeOffset,
		ExactlyAtTop,
		Explicit,
		Extremity,
		Fixed,
		Floating,
		FloatingCenter,
		Free,
		Freehand,
		FromRight,
		Global,
		Hadron,
		Home,
		Inline,
		InnerSide,
		LEFT_CENTER,
		LMid,
		LRCorner,
		Left,
		LeftBalanced,
		LeftBottom,
		LeftCenter,
		LeftCenterHorizontal,
		LeftEdge,
		LeftEdgeCenter,
		LeftMiddle,
		LeftOfTop,
		LeftOut,
		LeftTop,
		LinkedPointOffset,
		Location,
		LowerLeft,
		Lowerright,
		Middle,
		MiddleOnTop,
		NORTHWEST,
		Nadir,
		NodeBottom,
		NodeBottomLeft,
		NodeLeft,
		NodeTop,
		NodeTopRight,
		None,
		North,
		NorthCenter,
		OffsetFromBottomCenter,
		OffsetFromBoundingRectangle,
		OnBoundingRectangle,
		OnLeftSide,
		OnRightSide,
		OnTheEastSideMiddle,
		OnTheTopSideMiddle,
		OnTheWestSideMiddle,
		OuterProximal,
		Outgoing,
		Outside,
		ParentCenter,
		PercentageFromBottomRightClockwise,
		PercentageFromTopLeftClockwise,
		PositionOffset,
		Quark,
		Regulated,
		Relative,
		Relative180,
		Relative270,
		Relative2DCoordinates,
		RelativeAlignment,
		RelativeFractional,
		RelativeOnFocalPoint,
		RelativeToElementBottomLeft,
		RelativeToElementBoundingRectangleCenter,
		RelativeToElementCenter,
		RelativeToElementTopLeft,
		RelativeToParentBottomLeft,
		RelativeToParentTopLeft,
		Right,
		RightBottom,
		RightCenter,
		RightMiddle,
		RightOfBottom,
		RightOfMiddle,
		RightOut,
		RightTop,
		RouteAround,
		SOUTHWEST,
		START_BOTTOM,
		START_TOP,
		ScreenRight,
		South,
		SouthWestCenter,
		Specified,
		StackedCenterTopToBottom,
		StackedLeftToRight,
		Standard,
		Straight,
		Surface,
		Tengent12,
		Tengent3,
		Tengent4,
		Tengent5,
		Top,
		TopBalanced,
		TopEdge,
		TopEdgeQuaterLeft,
		TopIn,
		TopLeftEndToEnd,
		TopMiddle,
		TopOfMiddle,
		TopOffsetFromElementCenter,
		TopRightEndToEnd,
		TopRightHorizontal,
		UMid,
		Undefined,
		Upper,
		UpperRight,
		WEST,
		West,
		WestBottom,
		WestTop,
		XDimensionPoint,
		ept_Bottom,
		ept_Left,
		ept_Right
	}
}
