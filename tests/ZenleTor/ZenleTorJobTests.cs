using System;
using System.Xml;
using DorvoTec;
using FarPoint.Win.Chart;
using Xunit;
using ZenleTor;

namespace ScientificComputing.Tests.ZenleTorJobs
{
    public class ZenleTorJobTests
    {
        // Job: ball and SAG mill sizing - process power by Bond's law, the effective (inside liner)
        // dimensions of the mill and its load power.
        [Fact]
        public void BallMillProcessAndLoadPowerAndDimensions()
        {
            JALTELINBallMill mill = new JALTELINBallMill();
            ZenleTorStreamJobTests.PlaceWithFeed(mill, 150, 2);
            JALTELINMillCalculations calc = new JALTELINMillCalculations(mill);

            // 100 t/h, Wi 15 kWh/t, F80 2000 um to P80 100 um: 100 * 15 * 10 * (1/10 - 1/sqrt(2000)).
            PowerAndUnit process = calc.ProcessPower(100, 15, 2000, 100, eMillType.MILL_BALL, 5.0, 1.0);
            Assert.Equal(100 * 15 * 10 * (0.1 - 1 / Math.Sqrt(2000)), double.Parse(process.Power), 3);

            LengthAndUnit inside = calc.EffectiveDiameter(eMillType.MILL_BALL, 5.0, eMillLinerType.Rubber, eMillLinerProfile.Wave, eMillLinerCondition.MILL_LINER_NEW);
            Assert.InRange(double.Parse(inside.Length), 4.0, 5.0);
            // New end liners take 0.5 ft off each mill length.
            LengthAndUnit insideLength = calc.EffectiveLength(eMillType.MILL_BALL, 5.0, 8.0, eMillLinerType.Rubber, eMillLinerProfile.Wave, eMillLinerCondition.MILL_LINER_NEW);
            Assert.Equal(8.0 - 0.3048 * 0.5, double.Parse(insideLength.Length), 6);
            PowerAndUnit load = calc.LoadPower(5.0, 8.0, eMillType.MILL_BALL, 0.35, 0.35, 0.75, eForged.eIsForged, eMillGearing.Gear,
                eMillLinerType.Rubber, eMillLinerProfile.Wave, eMillLinerCondition.MILL_LINER_NEW);
            Assert.True(double.Parse(load.Power) > 0);
        }

        // Job: mill pump - speed, efficiency, NPSHr and power of a pump from the embedded pump
        // curve tables, and the pump curve chart.
        [Fact]
        public void MillPumpPerformanceFromThePumpData()
        {
            JALTELINPumpCalculations calc = new JALTELINPumpCalculations();
            Assert.Equal(0, calc.LoadPumpListData());
            Assert.True(calc.tbl_pump_impeller_master.Rows.Count > 0);
            calc.selected_pump_model_id = "101";
            calc.UpdateSelectedPumpParameterFromDB();
            calc.feed_volflow = 300;
            calc.number_of_pumps = 2;
            calc.selected_head = 20;
            calc.selected_head_ratio = 0.9;
            calc.feed_slurry_sg = 1.4;
            calc.selected_froth_factor = 1;

            calc.CalculateSelectedPumpPerformane();

            Assert.Equal(150, calc.pump_perf_flow_per_pump, 6);
            Assert.Equal(8 * 25.4, calc.selected_pump_suction_diameter, 6);
            Assert.InRange(calc.pump_perf_speed, 600, 1200);
            Assert.InRange(calc.pump_perf_efficiency, 60, 78);
            Assert.True(calc.pump_perf_npshr > 0);
            Assert.Equal(150 * 20 * 1.4 / (367.1 * calc.pump_perf_efficiency / 100), calc.pump_perf_power, 6);

            FpChart chart = new FpChart();
            chart.Model.PlotAreas.Add(new XYPlotArea());
            calc.UpdatePumpCurve(chart);
            Assert.True(chart.Model.PlotAreas[0].Series.Count > 4);
        }

        // Job: screen sizing - deck area and adjusted capacity of a two-deck banana screen.
        [Fact]
        public void TwoDeckScreenAreaAndAdjustedCapacity()
        {
            JALTELINScreenParameters p = new JALTELINBananaScreenDoubleImage1().Parameters;
            p.NumberOfDecks = 2;
            p.DesignFeedrate.MassFlow = "500";
            p.DesignBulkDensity.Density = "1.6";
            p.DesignTravelSpeed.Speed = "60";
            p.DesignWidth.Length = "8";
            JALTELINScreenDeckParameters[] decks = { new JALTELINScreenDeckParameters(), new JALTELINScreenDeckParameters() };
            JALTELINScreenDeckCalcs[] calcs = { new JALTELINScreenDeckCalcs(), new JALTELINScreenDeckCalcs() };
            decks[0].deck_aperture_mm = 50; decks[0].percent_open_area = 50; decks[0].slot_ratio = 1;
            decks[0].percent_passing_aperture = 60; decks[0].percent_passing_half_aperture = 30;
            decks[1].deck_aperture_mm = 20; decks[1].percent_open_area = 50; decks[1].slot_ratio = 1;
            decks[1].percent_passing_aperture = 30; decks[1].percent_passing_half_aperture = 15;

            JALTELINCalculateScreen calculate = new JALTELINCalculateScreen(p, decks, calcs);
            calculate.CalculateScreen();

            // Top deck: 40 % of the feed stays on it; second deck: half of its 300 t/h feed.
            Assert.Equal(40, calcs[0].percent_oversize, 6);
            Assert.Equal(50, calcs[1].percent_oversize, 6);
            foreach (JALTELINScreenDeckCalcs c in calcs)
            {
                Assert.Equal(c.basic_capacity * c.m_factor * c.k_factor * c.q_combined, c.adjusted_capacity, 9);
                Assert.True(c.adjusted_capacity > 0);
            }
            Assert.Equal(500 * 1.102 / calcs[0].adjusted_capacity / 10.7639111056, calcs[0].area_m2, 9);
            Assert.Equal(300 * 1.102 / calcs[1].adjusted_capacity / 10.7639111056, calcs[1].area_m2, 9);
        }

        // Job: the verbose XML of a crusher (the undo snapshot) carries its availability and
        // product P80.
        [Fact]
        public void CrusherVerboseXmlCarriesAvailabilityAndProductP80()
        {
            JALTELINCrusherJawImage1 source = new JALTELINCrusherJawImage1();
            source.Parameters.DesignParameters.CrusherAvailability = 85;
            source.Parameters.DesignParameters.ProductP80 = 42;
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);
            source.XmlProcessUnitWriteVerbose(unitNode, doc);

            JALTELINCrusherJawImage1 target = new JALTELINCrusherJawImage1();
            target.XmlProcessUnitReadVerbose(unitNode);

            Assert.Equal(85, target.Parameters.DesignParameters.CrusherAvailability);
            Assert.Equal(42, target.Parameters.DesignParameters.ProductP80);
        }

        // Job: mill pump - total dynamic head, in feet, of a static head and an outlet pressure:
        // 100 kPa is 14.5 psi, or 33.5 ft of water.
        [Fact]
        public void MillPumpDynamicHeadOfTheOutletPressure()
        {
            JALTELINPumpCalculations calc = new JALTELINPumpCalculations();
            calc.selected_static_head = 10;
            calc.selected_outlet_pressure = 100;
            calc.CalculateDynamicHead();
            Assert.Equal(10 + 100 * 0.1450377377 * 2.31, calc.calculated_dynamic_head, 6);
        }

        // Job: ball mill process power for a product finer than 74 um carries the fine-grinding
        // factor (10.3 + P80) / (1.145 P80): 60.3 / 57.25 for a P80 of 50 um.
        [Fact]
        public void BallMillProcessPowerForAFineProduct()
        {
            JALTELINMillCalculations calc = new JALTELINMillCalculations(new JALTELINBallMill());
            PowerAndUnit process = calc.ProcessPower(100, 15, 2000, 50, eMillType.MILL_BALL, 5.0, 1.0);
            Assert.Equal(60.3 / 57.25 * 100 * 15 * 10 * (1 / Math.Sqrt(50) - 1 / Math.Sqrt(2000)), double.Parse(process.Power), 3);
        }

        // Job: copying a screen - the copy gets its own parameters, so editing the copy leaves
        // the original as it was.
        [Fact]
        public void ScreenCopyKeepsItsOwnParameters()
        {
            JALTELINBananaScreenSingleImage1 source = new JALTELINBananaScreenSingleImage1();
            JALTELINBananaScreenSingleImage1 copy = (JALTELINBananaScreenSingleImage1)source.Clone();
            copy.Parameters.NumberOfScreens = 3;
            copy.Parameters.DesignWidth.Length = "9";
            copy.ScreenDeck1.DeckWashWaterRatio = 2;

            Assert.Equal(1, source.Parameters.NumberOfScreens);
            Assert.NotEqual("9", source.Parameters.DesignWidth.Length);
            Assert.Equal(0, source.ScreenDeck1.DeckWashWaterRatio);
        }

        // Job: copying a two-deck vibrating screen - editing the copy's deck 2 aperture and
        // partition curve leaves the original's deck 2 as it was.
        [Fact]
        public void VibratingDoubleScreenCopyKeepsItsOwnDeck2()
        {
            JALTELINVibratingScreenDoubleImage1 source = new JALTELINVibratingScreenDoubleImage1();
            JALTELINVibratingScreenDoubleImage1 copy = (JALTELINVibratingScreenDoubleImage1)source.Clone();
            copy.ScreenDeck2.DeckAperture.Length = "20";
            copy.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter1 = "15";

            Assert.Equal("50.0", source.ScreenDeck2.DeckAperture.Length);
            Assert.Equal("0.0", source.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter1);
        }

        // Job: copying a mill - editing the copy's feed solids content leaves the original's as
        // it was.
        [Fact]
        public void MillCopyKeepsItsOwnFeedSolidsContent()
        {
            JALTELINBallMill source = new JALTELINBallMill();
            JALTELINBallMill copy = (JALTELINBallMill)source.Clone();
            copy.FeedParameters.FeedSolidsContent.Percentage = "60";

            Assert.Equal("0.0", source.FeedParameters.FeedSolidsContent.Percentage);
        }

        // Job: rounded rectangle - dragging its yellow handle along the bottom edge sets the corner
        // rounding.
        [Fact]
        public void RoundedRectangleHandleDragsTheRounding()
        {
            IxdaLio.DrariRix.Document document = new IxdaLio.DrariRix.Document();
            IxdaLio.DrariRix.Page page = new IxdaLio.DrariRix.Page(IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            RoundedRectangle rectangle = new RoundedRectangle();
            IxdaLio.DrariRix.Actions.PageFunctionality.AddElementToPage(page, rectangle);
            IxdaLio.DrariRix.ControlPoint handle = rectangle.ControlPoints[rectangle.ControlPoints.Count - 1];

            handle.Move(new IxdaLio.DrariRix.Geometry2D.Size2D(
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(1, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter),
                IxdaLio.DrariRix.Measurement.MeasurementUnit.Empty));
            Assert.True(rectangle.Style.OutlineProperties.Rounding.IsAbsoluteValue);
            Assert.True(rectangle.Style.OutlineProperties.Rounding.AbsoluteValue.Value > 0);
        }
    }
}
