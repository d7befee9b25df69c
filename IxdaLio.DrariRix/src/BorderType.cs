namespace IxdaLio.DrariRix {
	/// <summary>
	/// How a border is drawn: not at all, as a solid line of its color, with one outline for all
	/// edges, or with an outline of its own for each edge.
	/// </summary>
	public enum BorderType {

		None				= 0,

		Solid				= 1,

		CustomAllSame		= 2,

		CustomIndividual	= 3
	}
}
