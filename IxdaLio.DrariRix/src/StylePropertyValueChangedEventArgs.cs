/*
 * Event data naming the style property where a change started, so forwarded notifications keep
 * their origin.
 */
namespace IxdaLio.DrariRix {

	using System;

	public class StylePropertyValueChangedEventArgs: EventArgs {

		public readonly BaseStyleProperty Source;

		private StylePropertyValueChangedEventArgs() {
		}

		public StylePropertyValueChangedEventArgs(BaseStyleProperty source) {
			this.Source = source;
		}
	}
}
