using DorvoTec;
using IxdaLio.DesktopHost.Tools;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.Editor
{
	/// <summary>
	///		The Connector tool drawing a process stream: the routing connector whose ends glue to the
	///		units' connection points and that carries the feed the units read.
	/// </summary>
	public class ProcessStreamTool : ConnectorTool
	{
		protected override Element CreateElement(Point2D startpt, Point2D endpt)
		{
			ProcessStream stream = new ProcessStream();
			stream.StartPoint = startpt;
			stream.EndPoint = endpt;
			return stream;
		}
	}
}
