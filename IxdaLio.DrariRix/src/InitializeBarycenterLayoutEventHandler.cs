/*
 * Handler signature for events raised with InitializeBarycenterLayoutEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {

    public delegate void InitializeBarycenterLayoutEventHandler(object sender, InitializeBarycenterLayoutEventArgs e);
}
