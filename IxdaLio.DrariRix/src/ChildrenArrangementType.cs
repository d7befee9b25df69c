namespace IxdaLio.DrariRix
{
	/// <summary>
	/// How the tree layout places the children of a node: side by side in a row, or one under
	/// the other in a column.
	/// </summary>
	public enum ChildrenArrangementType
	{
		Row,
		Column
	}
}
