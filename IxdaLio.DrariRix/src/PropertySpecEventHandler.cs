/*
 * Handler signature for events raised with PropertySpecEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {

	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
