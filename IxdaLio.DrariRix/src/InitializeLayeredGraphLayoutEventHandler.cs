/*
 * Handler signature for events raised with InitializeLayeredGraphLayoutEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {

    public delegate void InitializeLayeredGraphLayoutEventHandler(object sender, InitializeLayeredGraphLayoutEventArgs e);
}
