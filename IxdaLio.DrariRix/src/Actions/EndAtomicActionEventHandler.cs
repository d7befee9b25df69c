/*
 * Handler signature for events raised with EndAtomicActionEventArgs and their sender.
 */
namespace IxdaLio.DrariRix.Actions {

    public delegate void EndAtomicActionEventHandler(object sender, EndAtomicActionEventArgs e);
}
