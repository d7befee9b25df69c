namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The drawn state of a ButtonRect / ButtonRect2: raised, selected, or selected under the mouse.
	/// </summary>
	public enum eButtonState
	{
		Up,
		Selected,
		SelectedAndHot
	}
}
