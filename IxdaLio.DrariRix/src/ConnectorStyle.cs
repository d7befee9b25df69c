namespace IxdaLio.DrariRix {
	/// <summary>
	/// How connectors on a page were drawn in pages saved with version 1.0.0.7: straight, or by
	/// the routing engine for any other value.
	/// </summary>
	public enum ConnectorStyle {

		Straight	= 0
	}
}
