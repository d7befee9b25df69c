using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;
using Xunit;
using ZenleTor;

namespace ScientificComputing.Tests.ZenleTorJobs
{
    public class ZenleTorStreamJobTests
    {
        // Places the unit on a page with a solved feed stream plugged into its inlet: solids in t/h
        // and a Rosin-Rammler size distribution (mm) with the given F80.
        internal static ProcessStream PlaceWithFeed(JALTELINProcessBase unit, double solids_tph, double f80_mm)
        {
            ProcessStream stream = Place(unit);
            stream.MBStream.FlowList.Add(new Flow(solids_tph, "Ore", "(s)", "t/h", "Ore", "Ore", ""));
            stream.MBStream.FlowList.Add(new Flow(solids_tph * 0.05, "Water", "(l)", "t/h", "H2O", "Water", ""));
            stream.MBStream.StreamTotalMassSolid = solids_tph;
            stream.MBStream.StreamTotalMassLiquid = solids_tph * 0.05;
            stream.MBStream.Moisture = 5;
            stream.MBStream.DensitySolid = 2.7;
            stream.MBStream.MaterialProperties.CrusherWorkIndex.WorkIndex = "15";
            stream.MBStream.MaterialProperties.BulkDensity.Density = "1.6";
            Distribution psd = stream.MBStream.PSDOverall;
            psd.PsdName = "Rosin Rammler D80";
            psd.PsdParameter1 = f80_mm;
            psd.PsdParameter2 = 1.0;
            psd.PsdXClasses = 24;
            psd.PsdMaxXClass = 1024;
            psd.CalculateXSizes();
            psd.CalculateXDistribution();
            return stream;
        }

        // Places the unit on a page with a new stream plugged into its inlet.
        internal static ProcessStream Place(JALTELINProcessBase unit)
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            PageFunctionality.AddElementToPage(page, unit);
            return Plug(unit, "Inlet", true);
        }

        // Adds a new stream to the unit's page, its end (else its start) plugged into the named point.
        internal static ProcessStream Plug(JALTELINProcessBase unit, string name, bool end)
        {
            ProcessStream stream = new ProcessStream();
            PageFunctionality.AddElementToPage((Page)unit.Container, stream);
            foreach (PlugPoint plug in stream.PlugPoints)
                if (plug.Location == (end ? stream.EndPoint : stream.StartPoint))
                    unit.ConnectionPoints[name].Connections.Add(plug);
            return stream;
        }

        // Defines the stream through the feed definition form of Configure JALTELIN Streams, shown
        // without its modal loop: solids in t/h, Rosin-Rammler D80 in mm, alpha 1.2.
        internal static void Feed(ProcessStream stream, double solids_tph, double d80_mm)
        {
            using (JALTELINFeedDefinitionForm feed = new JALTELINFeedDefinitionForm(new ArrayList { stream }) { called_from_button = true })
            {
                feed.Show();
                ZenleTorFormJobTests.Field<NumericUpDown>(feed, "numUpDown_feed_rate_mtph").Value = (decimal)solids_tph;
                ZenleTorFormJobTests.Field<NumericUpDown>(feed, "numUpDown_rr_d80").Value = (decimal)d80_mm;
                ZenleTorFormJobTests.Field<NumericUpDown>(feed, "numUpDown_rr_alpha").Value = 1.2m;
                ZenleTorFormJobTests.Field<Button>(feed, "button1").PerformClick();
                feed.Close();
            }
        }

        // Job: cone crusher - design capacity, power and product gradation from the feed and the
        // entered design parameters.
        [Fact]
        public void ConeCrusherCapacityPowerAndGradation()
        {
            JALTELINCrusherConeImage1 cone = new JALTELINCrusherConeImage1();
            PlaceWithFeed(cone, 300, 100);
            JALTELINCalculateCone calc = new JALTELINCalculateCone(cone, cone.Parameters.DesignParameters, cone.Parameters.FeedParameters);
            calc.LoadData();
            Assert.Equal(1, calc.loaded_feed_stream_status);
            calc.availability = 90;
            calc.run_time_hrs = 20;
            calc.number_of_crushers = 2;
            calc.selected_closed_side_setting_mm = 25;

            calc.UpdateAllCalculations();

            // 300 t/h / (0.9 * 20 / 24) / 2 crushers.
            Assert.Equal(200, calc.design_capacity_mtph, 6);
            Assert.InRange(calc.final_product_p80_mm, 1, 100);
            // Bond's law on the product P80, work index 15, times the design capacity and 1.1.
            double bond = (1 / Math.Sqrt(calc.final_product_p80_mm * 1000) - 1 / Math.Sqrt(calc.feed_size_F80_mm * 1000)) * 10 * 15;
            Assert.Equal(bond * 200 * 1.1, calc.average_power_kW, 6);
            for (int i = 1; i < calc.product_gradation_data.Length; i++)
                Assert.True(calc.product_gradation_data[i] <= calc.product_gradation_data[i - 1] + 1e-9);
        }

        // Job: feed definition - a Rosin-Rammler curve fitted to entered sieve data by the amoeba
        // (simplex) minimizer.
        [Fact]
        public void FeedDefinitionFitsRosinRammlerToSieveData()
        {
            List<DataXY> points = new List<DataXY>();
            foreach (double size in new double[] { 1, 2, 5, 10, 20, 40 })
                points.Add(new DataXY(size, 100 * (1 - Math.Exp(Math.Log(0.2) * Math.Pow(size / 10.0, 1.2)))));
            object data = Activator.CreateInstance(typeof(JALTELINAmoeba).Assembly.GetType("ZenleTor.ObjData"), points, "Rosin Rammler D80");
            JALTELINAmoebaMinimization minimizer = new JALTELINAmoebaMinimization();

            minimizer.Driver(data, new double[] { 20, 1.0, 1.0 });

            Assert.InRange(minimizer.sln.vector[0], 9.0, 11.0);
            Assert.InRange(minimizer.sln.vector[1], 1.05, 1.35);
        }

        // Plugs a new product stream's start into the unit's named outlet.
        internal static void Outlet(JALTELINProcessBase unit, string name, double solids_tph, double water_tph)
        {
            ProcessStream stream = Plug(unit, name, false);
            stream.MBStream.StreamTotalMassSolid = solids_tph;
            stream.MBStream.StreamTotalMassLiquid = water_tph;
            Distribution psd = stream.MBStream.PSDOverall;
            psd.PsdName = "Rosin Rammler D80";
            psd.PsdParameter1 = 1.0;
            psd.PsdParameter2 = 1.0;
            psd.PsdXClasses = 24;
            psd.PsdMaxXClass = 1024;
            psd.CalculateXSizes();
            psd.CalculateXDistribution();
        }

        // Job: cyclone - corrected cut size D50c from a target, number of units and pressure drop
        // from the solved feed and underflow.
        [Fact]
        public void CycloneCutSizeUnitsAndPressureDrop()
        {
            JALTELINCyclone cyclone = new JALTELINCyclone();
            ProcessStream feed = PlaceWithFeed(cyclone, 100, 0.2);
            ((Flow)feed.MBStream.FlowList[1]).Flowrate = 150;
            feed.MBStream.StreamTotalMassLiquid = 150;
            feed.MBStream.PSDOverall.P80.Length = "150";
            feed.MBStream.PSDOverall.P80.Unit = "micron";
            Outlet(cyclone, "Overflow", 40, 130);
            Outlet(cyclone, "Underflow", 60, 20);
            CycloneParameters c = cyclone.CycloneParameters;
            c.Diameter.Length = "500";
            c.Vortex.Length = "150";
            c.Inlet.Length = "100";
            c.Spigot.Length = "80";
            c.ConeAngle.Degree = "20";
            c.SpecifyPressure = true;
            c.PressureDrop.Pressure = "80";
            c.CapacityFactor = 50;
            c.D50C.Length = "0";
            c.D50Target.Length = "100";
            c.Passing.Percentage = "80";
            JALTELINCycloneCalculations calc = new JALTELINCycloneCalculations(cyclone);

            double d50c = calc.CalculateD50C(c);
            calc.CalculateCyclone(c);

            Assert.Equal(100 / (0.51 * Math.Pow(-Math.Log(0.2), 1 / 1.09)), d50c, 9);
            Assert.Equal(80, calc.PressureDrop);
            Assert.True(calc.NumberOfCyclones >= 1);
            Assert.True(calc.D50 > 0);
        }

        // Job: cone crusher - a wider closed side setting above the 64 mm gradation gives a
        // coarser product.
        [Fact]
        public void ConeCrusherProductCoarsensAbove64mmSetting()
        {
            JALTELINCrusherConeImage1 cone = new JALTELINCrusherConeImage1();
            PlaceWithFeed(cone, 300, 200);
            JALTELINCalculateCone calc = new JALTELINCalculateCone(cone, cone.Parameters.DesignParameters, cone.Parameters.FeedParameters);
            calc.LoadData();
            calc.selected_closed_side_setting_mm = 60;
            calc.UpdateAllCalculations();
            double p80_at_60 = calc.final_product_p80_mm;

            calc.selected_closed_side_setting_mm = 70;
            calc.UpdateAllCalculations();

            Assert.True(calc.final_product_p80_mm > p80_at_60);
        }

        // Job: the feed definition form takes a Rosin-Rammler D80 above 3000 mm, the largest F80
        // it shows, and writes it to the stream.
        [Fact]
        public void FeedFormTakesAD80Above3000mm()
        {
            ProcessStream stream = Place(new JALTELINMillPump());
            Feed(stream, 300, 4000);
            Assert.Equal(4000, stream.MBStream.PSDOverall.PsdParameter1, 6);
        }

        // Job: a pasted screen keeps the deck apertures set on it.
        [Fact]
        public void PastedScreenKeepsItsDeckApertures()
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            document.ActivePage = page;
            JALTELINBananaScreenDoubleImage1 screen = new JALTELINBananaScreenDoubleImage1();
            PageFunctionality.AddElementToPage(page, screen);
            screen.ScreenDeck1.DeckAperture.Length = "20.0";
            screen.ScreenDeck2.DeckAperture.Length = "30.0";
            SimpleElementCollection selection = new SimpleElementCollection();
            selection.Add(screen);
            PageFunctionality.CopyElements(selection);

            JALTELINBananaScreenDoubleImage1 copy = (JALTELINBananaScreenDoubleImage1)ClipboardFunctionality.PasteElementClipping(page, IxdaLio.DrariRix.Clipboard.ElementClippingDataObject.GetClipboardElementClipping())[0];

            Assert.Equal("20.0", copy.ScreenDeck1.DeckAperture.Length);
            Assert.Equal("30.0", copy.ScreenDeck2.DeckAperture.Length);
        }

        // Job: the unit counts of a conveyor, hopper, tower mill and apron belt feeder are saved
        // with the document and opened again.
        [Fact]
        public void UnitCountsAreSavedAndOpenedAgain()
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            PageFunctionality.AddElementToPage(page, new JALTELINConveyor { NumberOfConveyors = 3 });
            PageFunctionality.AddElementToPage(page, new JALTELINHopper { NumberOfHoppers = 4 });
            PageFunctionality.AddElementToPage(page, new JALTELINTowerMill { NumberOfTowerMills = 5 });
            PageFunctionality.AddElementToPage(page, new JALTELINApronBeltFeeder { NumberOfApronBeltFeeders = 6 });
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            document.SaveDocument(stream);
            stream.Position = 0;
            ContainerElementCollection loaded = Document.LoadDocument(stream).Pages[0].Elements;

            Assert.Equal(3, ((JALTELINConveyor)loaded[0]).NumberOfConveyors);
            Assert.Equal(4, ((JALTELINHopper)loaded[1]).NumberOfHoppers);
            Assert.Equal(5, ((JALTELINTowerMill)loaded[2]).NumberOfTowerMills);
            Assert.Equal(6, ((JALTELINApronBeltFeeder)loaded[3]).NumberOfApronBeltFeeders);
        }
    }
}
