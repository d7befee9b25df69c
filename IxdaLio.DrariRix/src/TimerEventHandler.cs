/*
 * Handler signature for events raised with TimerEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {

    public delegate void TimerEventHandler(object sender, TimerEventArgs e);
}
