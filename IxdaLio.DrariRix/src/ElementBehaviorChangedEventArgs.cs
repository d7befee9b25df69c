/*
 * Carries the element whose behavior changed to handlers of a behavior-change event; the element
 * is set once in the constructor and exposed read-only.
 */
namespace IxdaLio.DrariRix
{
	//**********************************************************
	// Class ElementBehaviorChangedEventArgs Declaration
	//**********************************************************
	public class ElementBehaviorChangedEventArgs : System.EventArgs
	{
		private Element element;

		public ElementBehaviorChangedEventArgs(Element element)
		{
			this.element = element;
		}
		[System.ComponentModel.Description("The Element that had a behavior change.")]
		public Element Element
		{
			get { return element; }
		}
	}
}
