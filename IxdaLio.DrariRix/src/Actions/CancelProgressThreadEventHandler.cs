/*
 * Handler signature for events raised with CancelProgressThreadEventArgs and their sender.
 */
namespace IxdaLio.DrariRix.Actions {
    public delegate void CancelProgressThreadEventHandler(object sender, CancelProgressThreadEventArgs e);
}
