/*
 * Handler signature for events raised with InitializeSpringLayoutEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {

	public delegate void InitializeSpringLayoutEventHandler(object sender, InitializeSpringLayoutEventArgs e);
}
