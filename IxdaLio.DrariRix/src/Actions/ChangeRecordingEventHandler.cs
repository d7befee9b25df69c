/*
 * Handler signature for events raised with ChangeRecordingEventArgs and their sender.
 */
using IxdaLio.DrariRix.Logging;
using System.Runtime.Serialization.Formatters.Soap;

namespace IxdaLio.DrariRix.Actions {
    public delegate void ChangeRecordingEventHandler(object sender, ChangeRecordingEventArgs e);
}
