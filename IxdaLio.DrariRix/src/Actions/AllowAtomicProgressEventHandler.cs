/*
 * Handler signature for events raised with AllowAtomicProgressEventArgs and their sender.
 */
namespace IxdaLio.DrariRix.Actions {

	public delegate void AllowAtomicProgressEventHandler(object sender, AllowAtomicProgressEventArgs e);
}
