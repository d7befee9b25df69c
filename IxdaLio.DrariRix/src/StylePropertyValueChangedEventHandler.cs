/*
 * Handler signature for events raised with StylePropertyValueChangedEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {

	public delegate void StylePropertyValueChangedEventHandler(object sender, StylePropertyValueChangedEventArgs e);
}
