using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DorvoTec;
using IxdaLio.DesktopHost;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Editor;
using Size2D = IxdaLio.DrariRix.Geometry2D.Size2D;
using Xunit;
using ZenleTor;

namespace ScientificComputing.Tests.Editor
{
	/// <summary>Process streams drawn and configured in the editor, read by the units they feed.</summary>
	public class ProcessStreamJobTests
	{
		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Moves the pointer over the connection point (the viewer reads it) and raises the mouse event there.</summary>
		private static Point Mouse(PageViewer viewer, string method, ConnectionPoint point)
		{
			Point at = Point.Round(viewer.WorldToControl(point.Location).ToPointF(viewer.DpiX, viewer.DpiY));
			Cursor.Position = viewer.PointToScreen(at);
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
			return at;
		}

		private static JALTELINCalculateCone FedCone(Page page)
		{
			foreach (Element element in page.Elements)
			{
				JALTELINCrusherConeImage1 cone = element as JALTELINCrusherConeImage1;
				if (cone == null)
					continue;
				// LoadData shows a message box when no configured stream feeds the crusher.
				SimpleElementCollection feeds = new JALTELINHelperClass().GetInputStreamsToUnit(cone);
				Assert.Equal(1, feeds.Count);
				Assert.NotEmpty(((ProcessStream)feeds[0]).MBStream.PSDOverall.PsdXSizes);
				JALTELINCalculateCone calc = new JALTELINCalculateCone(cone, cone.Parameters.DesignParameters, cone.Parameters.FeedParameters);
				calc.LoadData();
				return calc;
			}
			return null;
		}

		// Job: a stream drawn with the ProcessStream tool from a stockpile feeder to a cone crusher,
		// its feed defined through the feed definition form, is what the crusher sizes, also after
		// the drawing is saved and opened again.
		[Fact]
		public void CrusherReadsTheFeedOfADrawnAndConfiguredStream()
		{
			string folder = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			MainForm form = new MainForm(Path.Combine(folder, "Library.library"));
			form.Show();
			try
			{
				Page page = form.Host.Document.ActivePage;
				page.ZoomLevel = new ZoomLevel(2);
				JALTELINFeederStockpile stockpile = new JALTELINFeederStockpile();
				JALTELINCrusherConeImage1 cone = new JALTELINCrusherConeImage1();
				PageFunctionality.AddElementToPage(page, stockpile);
				PageFunctionality.AddElementToPage(page, cone);
				ElementFunctionality.MoveElements(new SimpleElementCollection(cone), new Size2D(3.5, 0.5, MeasurementUnitType.Meter), false);
				Application.DoEvents();

				form.FireCommand("Tool.ProcessStream");
				PageViewer viewer = form.Host.PageViewer;
				Mouse(viewer, "OnMouseMove", stockpile.ConnectionPoints["Outlet"]);
				Mouse(viewer, "OnMouseDown", stockpile.ConnectionPoints["Outlet"]);
				Mouse(viewer, "OnMouseMove", cone.ConnectionPoints["Inlet"]);
				Mouse(viewer, "OnMouseUp", cone.ConnectionPoints["Inlet"]);
				ProcessStream stream = page.Elements[0] as ProcessStream;
				Assert.NotNull(stream);
				Assert.Same(stream, stockpile.ConnectionPoints["Outlet"].Connections[0].Owner);
				// The viewer glues the end only while a real button is held (Control.MouseButtons),
				// which raised events do not give; it is glued as the viewer commits it.
				Assert.True(cone.Glue(stream.GetPlugPoint(PlugPointType.End), cone.ConnectionPoints["Inlet"]));

				// The ribbon command's form, shown without its modal loop: 300 t/h, Rosin-Rammler D80 100 mm.
				using (JALTELINFeedDefinitionForm feed = new JALTELINFeedDefinitionForm(new ArrayList { stream }) { called_from_button = true })
				{
					feed.Show();
					Field<NumericUpDown>(feed, "numUpDown_feed_rate_mtph").Value = 300;
					Field<NumericUpDown>(feed, "numUpDown_rr_d80").Value = 100;
					Field<NumericUpDown>(feed, "numUpDown_rr_alpha").Value = 1.2m;
					Assert.Equal(300.0, Field<double>(feed, "feed_rate_tph"));
					Field<Button>(feed, "button1").PerformClick();
					feed.Close();
				}

				JALTELINCalculateCone calc = FedCone(page);
				Assert.Equal(300, calc.nominal_dry_feed_rate);
				Assert.InRange(calc.feed_size_F80_mm, 95, 105);
				calc.UpdateAllCalculations();
				Assert.True(calc.average_power_kW > 0);
				// The unit draws its symbol, so the pointer over it finds it (a double-click opens its form).
				form.FireCommand("Tool.Selection");
				Mouse(viewer, "OnMouseMove", cone.ConnectionPoints["Design Point"]);
				Assert.Same(cone, viewer.MouseOverElement);
				Mouse(viewer, "OnMouseMove", stockpile.ConnectionPoints["Design Point"]);
				Assert.Same(stockpile, viewer.MouseOverElement);

				string file = Path.Combine(folder, "Flow.diagram");
				form.SaveDocument(file);
				form.OpenDocument(file);
				Assert.Equal(300, FedCone(form.Host.Document.ActivePage).nominal_dry_feed_rate);
			}
			finally
			{
				form.Close();
			}
		}
	}
}
