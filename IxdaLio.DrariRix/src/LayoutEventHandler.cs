/*
 * Handler signature for events raised with LayoutEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {
    public delegate void LayoutEventHandler(object sender, LayoutEventArgs e);
}
