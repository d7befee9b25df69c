/*
 * Handler signature for events raised with StartAtomicActionEventArgs and their sender.
 */
namespace IxdaLio.DrariRix.Actions {

    public delegate void StartAtomicActionEventHandler(object sender, StartAtomicActionEventArgs e);
}
