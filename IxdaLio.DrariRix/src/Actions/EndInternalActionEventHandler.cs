/*
 * Handler signature for events raised with EndInternalActionEventArgs and their sender.
 */
namespace IxdaLio.DrariRix.Actions {
    public delegate void EndInternalActionEventHandler(object sender, EndInternalActionEventArgs e);
}
