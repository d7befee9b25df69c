namespace IxdaLio.DrariRix {
	/// <summary>
	/// Where a context menu is being opened. The host passes Element when the menu opens over
	/// an element or the page; Object when there is no location on a container's background.
	/// The other names are used by some element files for the same element context.
	/// </summary>
	public enum ContextMenuContext {

		None				= 0,

		Element				= 1,

		Object				= 2,

		// Other names for Element.
		ActiveElement		= Element,
		ContentContext		= Element,
		ContextMenu			= Element,
		Diagram				= Element,
		DIAGRAM_ELEMENT		= Element,
		ElementCollection	= Element,
		ElementManager		= Element,
		ElementMenu			= Element,
		ElementOnHost		= Element,
		General				= Element,
		GeneralContext		= Element,
		Interactive			= Element,
		MultipleSelection	= Element,
		NotEmptySelection	= Element,
		UserInitiated		= Element,
		Workspace			= Element
	}
}
