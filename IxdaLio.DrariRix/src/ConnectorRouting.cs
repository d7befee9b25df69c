namespace IxdaLio.DrariRix {
	/// <summary>
	/// How connectors are routed with respect to an element. RouteAround is 0, the default that
	/// ElementBehavior does not store. Element libraries use some other names; they share the
	/// value of the matching routing.
	/// </summary>
	public enum ConnectorRouting {

		RouteAround						= 0,

		RouteThrough					= 1,

		RouteThroughOnlyHorizontally	= 2,

		RouteThroughOnlyVertically		= 3,

		DontCare						= 4,

		DontRouteAround					= 5,

		RouteAroundContainedElements	= 6,

		// Other names used by element libraries.
		DefaultAvoidingOthers			= RouteAround,
		Rectilinear						= RouteAround,
		RectilinearSourceShortestTarget	= RouteAround,
		All								= RouteThrough,
		NotConnected					= RouteThrough,
		None							= DontCare
	}
}
