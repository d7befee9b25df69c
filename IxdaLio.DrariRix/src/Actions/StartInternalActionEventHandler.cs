/*
 * Handler signature for events raised with StartInternalActionEventArgs and their sender.
 */
namespace IxdaLio.DrariRix.Actions {
    public delegate void StartInternalActionEventHandler(object sender, StartInternalActionEventArgs e);
}
