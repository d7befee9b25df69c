using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using DorvoTec;
using Xunit;
using ZenleTor;

namespace ScientificComputing.Tests.ZenleTorJobs
{
    public class ZenleTorFormJobTests
    {
        internal static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        static double Shown(TextBox box)
        {
            return double.Parse(box.Text, NumberStyles.Number);
        }

        // Two units, 90 % available, 20 h a day: each is sized for feed / 0.9 / (20 / 24) / 2 t/h,
        // which is the feed / 1.5, and for 24 h of that a day.
        static void TwoUnitsAt90PercentFor20Hours(JALTELINCrusherParameters parameters)
        {
            parameters.DesignParameters.NumberOfCrushers = 2;
            parameters.DesignParameters.CrusherAvailability = 90;
            parameters.DesignParameters.CrusherRunTime = 20;
        }

        // Job: the screen parameter form opened from a two-deck banana screen sizes both decks.
        [Fact]
        public void ScreenFormOpenedFromItsScreenSizesTheDecks()
        {
            JALTELINBananaScreenDoubleImage1 screen = new JALTELINBananaScreenDoubleImage1();
            ZenleTorStreamJobTests.PlaceWithFeed(screen, 400, 60);
            screen.Parameters.ScreenDeck1.DeckPercentPassing.Percentage = "60";
            screen.Parameters.ScreenDeck1.DeckPercentPassingHalf.Percentage = "30";
            screen.Parameters.ScreenDeck2.DeckPercentPassing.Percentage = "30";
            screen.Parameters.ScreenDeck2.DeckPercentPassingHalf.Percentage = "15";
            using (JALTELINBananaScreenModelParametersForm form = new JALTELINBananaScreenModelParametersForm(screen, 2))
            {
                form.Show();
                Assert.True(double.Parse(Field<TextBox>(form, "txtbox_area1").Text) > 0);
                Assert.True(double.Parse(Field<TextBox>(form, "txtbox_adjusted_capacity2").Text) > 0);
                form.Close();
            }
        }

        // Job: the cone crusher form opened from its crusher shows the design capacity of its feed.
        [Fact]
        public void ConeFormOpenedFromItsCrusherShowsTheCapacity()
        {
            JALTELINCrusherConeImage1 cone = new JALTELINCrusherConeImage1();
            ZenleTorStreamJobTests.PlaceWithFeed(cone, 300, 100);
            TwoUnitsAt90PercentFor20Hours(cone.Parameters);
            using (JALTELINConeCrusherParametersForm form = new JALTELINConeCrusherParametersForm(cone))
            {
                form.Show();
                Assert.Equal(200, Shown(Field<TextBox>(form, "txtbox_design_capacity")), 1);
                Assert.Equal(200 * 24, Shown(Field<TextBox>(form, "txtbox_design_capacity_mtpd")), 0);
                form.Close();
            }
        }

        // Job: the mill pump form opened from its pump lists the pump types and models of the pump data.
        [Fact]
        public void PumpFormListsThePumps()
        {
            JALTELINMillPump pump = new JALTELINMillPump();
            ZenleTorStreamJobTests.PlaceWithFeed(pump, 200, 0.2);
            using (JALTELINMillMaxPumpParameters form = new JALTELINMillMaxPumpParameters(pump))
            {
                form.Show();
                Assert.Equal(2, form.cmbBox_pumpTypes.Items.Count);
                Assert.True(form.cmbBox_pumpModels.Items.Count > 0);
                form.Close();
            }
        }

        // Job: the mill pump form's head ratio takes the entered % solids below 75 micron as a
        // percentage: 20 % gives a fines factor of (1 - 0.2)^2.
        [Fact]
        public void PumpFormFinesFactorOfAPercentBelow75Micron()
        {
            JALTELINMillPump pump = new JALTELINMillPump();
            ZenleTorStreamJobTests.PlaceWithFeed(pump, 200, 0.2);
            pump.HeadRatioSolidsPercentSub75.Percentage = "20";
            using (JALTELINMillMaxPumpParameters form = new JALTELINMillMaxPumpParameters(pump))
            {
                form.Show();
                Assert.Equal(0.64, Shown(Field<TextBox>(form, "textbox_head_ratio_fines")));
                form.Close();
            }
        }

        // Job: the mill pump form sizes the pump for the slurry of a stream fed through the feed
        // definition form.
        [Fact]
        public void PumpFormSizesForTheFeedOfTheFeedForm()
        {
            JALTELINMillPump pump = new JALTELINMillPump();
            ZenleTorStreamJobTests.Feed(ZenleTorStreamJobTests.Place(pump), 300, 100);
            using (JALTELINMillMaxPumpParameters form = new JALTELINMillMaxPumpParameters(pump))
            {
                form.Show();
                // 300 t/h of solids at SG 2.7 with 8 % moisture (26.09 t/h of water) is 137.198 m3/h.
                Assert.Equal(300 / 2.7 + 300 / 0.92 - 300, Shown(Field<TextBox>(form, "textbox_flow_per_pump")), 3);
                Assert.InRange(Shown(Field<TextBox>(form, "textbox_suction_velocity")), 0.1, 10);
                form.Close();
            }
        }

        // Job: jaw crusher form opened from its crusher shows the design capacity of its feed.
        [Fact]
        public void JawFormOpenedFromItsCrusherShowsTheCapacity()
        {
            JALTELINCrusherJawImage1 jaw = new JALTELINCrusherJawImage1();
            ZenleTorStreamJobTests.PlaceWithFeed(jaw, 600, 300);
            TwoUnitsAt90PercentFor20Hours(jaw.Parameters);
            using (JALTELINJawCrusherParameterForms form = new JALTELINJawCrusherParameterForms(jaw))
            {
                form.Show();
                Assert.Equal(400, Shown(Field<TextBox>(form, "textBox_design_capacity_mtph")), 0);
                Assert.Equal(400 * 24, Shown(form.txtbox_design_capacity_mtpd), 0);
                form.Close();
            }
        }

        // Job: HPGR form opened from its crusher shows the design capacity of its feed.
        [Fact]
        public void HpgrFormOpenedFromItsCrusherShowsTheCapacity()
        {
            JALTELINCrusherHPGR hpgr = new JALTELINCrusherHPGR();
            ZenleTorStreamJobTests.PlaceWithFeed(hpgr, 400, 20);
            TwoUnitsAt90PercentFor20Hours(hpgr.Parameters);
            using (FLSHPGRParametersForm form = new FLSHPGRParametersForm(hpgr))
            {
                form.Show();
                Assert.Equal(400 / 1.5, Shown(Field<TextBox>(form, "txtbox_design_capacity_mtph")), 2);
                Assert.Equal(400 / 1.5 * 24, Shown(form.txtbox_design_capacity_mtpd), 2);
                form.Close();
            }
        }

        // Job: the HPGR form shows the moisture of its feed (20 t/h of water on 400 t/h of
        // solids) in percent and raises the modelled capacity of the chosen model by it.
        [Fact]
        public void HpgrFormCapacityTakesTheFeedMoisture()
        {
            JALTELINCrusherHPGR hpgr = new JALTELINCrusherHPGR();
            ZenleTorStreamJobTests.PlaceWithFeed(hpgr, 400, 20);
            using (FLSHPGRParametersForm form = new FLSHPGRParametersForm(hpgr))
            {
                form.Show();
                double[] model = Field<IDictionary<string, double[]>>(form, "hpgrModels")[form.cmbBox_crusher_model.SelectedItem.ToString()];
                Assert.Equal(100 * 20 / 420.0, Shown(form.txtbox_feed_moisture), 2);
                // Full motor speed: beta x alpha x the specific throughput of 250 x (1 + moisture).
                Assert.Equal(model[1] * model[0] * 250 * (1 + 20 / 420.0), Field<double>(form, "capacity_modelled"), 6);
                form.Close();
            }
        }

        // Job: sizer form opened from its sizer shows the design capacity of its feed.
        [Fact]
        public void SizerFormOpenedFromItsSizerShowsTheCapacity()
        {
            JALTELINAbonSizer sizer = new JALTELINAbonSizer();
            ZenleTorStreamJobTests.PlaceWithFeed(sizer, 400, 150);
            TwoUnitsAt90PercentFor20Hours(sizer.Parameters);
            using (JALTELINAbonParametersForm form = new JALTELINAbonParametersForm(sizer))
            {
                form.Show();
                Assert.Equal(400 / 1.5, Shown(Field<TextBox>(form, "txtbox_design_capacity_mtph")), 2);
                Assert.Equal(400 / 1.5 * 24, Shown(form.txtbox_design_capacity_mtpd), 2);
                form.Close();
            }
        }

        // Job: gyratory crusher form opened from its crusher shows the design capacity of its feed.
        [Fact]
        public void GyratoryFormOpenedFromItsCrusherShowsTheCapacity()
        {
            JALTELINCrusherGyratoryImage1 gyratory = new JALTELINCrusherGyratoryImage1();
            ZenleTorStreamJobTests.PlaceWithFeed(gyratory, 1200, 500);
            TwoUnitsAt90PercentFor20Hours(gyratory.Parameters);
            using (JALTELINGyratoryCrusherParametersForm form = new JALTELINGyratoryCrusherParametersForm(gyratory))
            {
                form.Show();
                Assert.Equal(800, Shown(Field<TextBox>(form, "txtbox_design_capacity")), 1);
                form.Close();
            }
        }

        // Job: the mill form opened from a SAG mill shows its mill dimensions and powers.
        [Fact]
        public void SagMillFormOpenedFromItsMillShowsPowerAndDimensions()
        {
            FLSSAGMill mill = new FLSSAGMill();
            ZenleTorStreamJobTests.PlaceWithFeed(mill, 500, 100);
            ZenleTorStreamJobTests.Outlet(mill, "Product", 500, 300);
            using (FLSSAGMillParametersForm form = new FLSSAGMillParametersForm(mill))
            {
                form.Show();
                Assert.NotEqual("", Field<TextBox>(form, "textBoxDiameter").Text);
                Assert.NotEqual("", Field<TextBox>(form, "textBoxLoadPower").Text);
                form.Close();
            }
        }

        // Job: leaving the mill form's diameter box with text that is no number keeps the form
        // working on the diameter it had, in metres too.
        [Fact]
        public void SagMillFormLeftWithADiameterThatIsNoNumber()
        {
            FLSSAGMill mill = new FLSSAGMill();
            ZenleTorStreamJobTests.PlaceWithFeed(mill, 500, 100);
            ZenleTorStreamJobTests.Outlet(mill, "Product", 500, 300);
            using (FLSSAGMillParametersForm form = new FLSSAGMillParametersForm(mill))
            {
                form.Show();
                TextBox diameter = Field<TextBox>(form, "textBoxDiameter");
                TextBox metres = Field<TextBox>(form, "textBoxDiameter_m");
                diameter.Focus();
                diameter.Text = "20";
                Field<TextBox>(form, "textBoxChargeFilling").Focus();
                Assert.Equal("6.10", metres.Text);
                diameter.Focus();
                diameter.Text = "abc";
                Field<TextBox>(form, "textBoxChargeFilling").Focus();
                Assert.Equal("6.10", metres.Text);
                form.Close();
            }
        }

        // Job: the mill form opens on a mill with a feed stream but no output stream yet, after
        // its warning.
        [Fact]
        public void SagMillFormOpensWithoutAnOutputStream()
        {
            FLSSAGMill mill = new FLSSAGMill();
            ZenleTorStreamJobTests.PlaceWithFeed(mill, 500, 100);
            using (new ModalCloser())
            using (FLSSAGMillParametersForm form = new FLSSAGMillParametersForm(mill))
            {
                form.Show();
                Assert.NotEqual("", Field<TextBox>(form, "textBoxLoadPower").Text);
                form.Close();
            }
        }

        // Job: the cone crusher form's Feed tab shows the feed its calculation takes from the stream.
        [Fact]
        public void ConeFormShowsTheFeedOfItsStream()
        {
            JALTELINCrusherConeImage1 cone = new JALTELINCrusherConeImage1();
            ZenleTorStreamJobTests.Feed(ZenleTorStreamJobTests.Place(cone), 500, 150);
            using (JALTELINConeCrusherParametersForm form = new JALTELINConeCrusherParametersForm(cone))
            {
                form.Show();
                Assert.InRange(Shown(Field<TextBox>(form, "txtbox_feed_f80")), 150, 160);
                Assert.Equal(1.95, Shown(Field<TextBox>(form, "txtbox_bulk_density")));
                form.Close();
            }
        }

        // Job: the screen form takes the rate of its feed stream, also once OK has stored one.
        [Fact]
        public void ScreenFormTakesTheRateOfItsFeedStream()
        {
            JALTELINBananaScreenSingleImage1 screen = new JALTELINBananaScreenSingleImage1();
            ProcessStream feed = ZenleTorStreamJobTests.Place(screen);
            foreach (double rate in new double[] { 300, 500 })
            {
                ZenleTorStreamJobTests.Feed(feed, rate, 100);
                using (JALTELINBananaScreenModelParametersForm form = new JALTELINBananaScreenModelParametersForm(screen, 1))
                {
                    form.Show();
                    Assert.Equal(rate, Shown(Field<TextBox>(form, "textbox_nominal_feedrate")));
                    Assert.Equal(rate, Shown(Field<TextBox>(form, "textbox_design_capacity")));
                    Field<Button>(form, "butApp10").PerformClick();
                    Field<Button>(form, "butOK10").PerformClick();
                    form.Close();
                }
            }
        }

        // Job: the ball mill form sizes its feed at the entered availability and utilization (100 %
        // each: the feed rate), and opens on the stored liner type and condition and keeps them
        // through OK.
        [Fact]
        public void BallMillFormShowsTheCapacityAndKeepsTheLiner()
        {
            JALTELINBallMill mill = new JALTELINBallMill();
            ZenleTorStreamJobTests.Feed(ZenleTorStreamJobTests.Place(mill), 300, 100);
            ZenleTorStreamJobTests.Feed(ZenleTorStreamJobTests.Plug(mill, "Outlet", false), 300, 1);
            mill.MillParameters.LinerCondition = eMillLinerCondition.MILL_LINER_MEDIUM;
            for (int open = 0; open < 2; open++)
                using (FLSSAGMillParametersForm form = new FLSSAGMillParametersForm(mill))
                {
                    form.Show();
                    Assert.Equal(300, Shown(Field<TextBox>(form, "textBoxMillDesignCapacity")));
                    Assert.Equal("Rubber", Field<ComboBox>(form, "comboBoxLinerType").Text);
                    Assert.Equal("Half-worn", Field<ComboBox>(form, "comboBoxLinerCondition").Text);
                    Field<Button>(form, "applyButton").PerformClick();
                    Field<Button>(form, "okButton").PerformClick();
                    form.Close();
                }
        }

        // Job: Apply on the HPGR form keeps the product gradation in its crusher and stores the
        // design rate of one crusher.
        [Fact]
        public void HpgrFormApplyKeepsTheGradationAndTheDesignRate()
        {
            JALTELINCrusherHPGR hpgr = new JALTELINCrusherHPGR();
            ZenleTorStreamJobTests.PlaceWithFeed(hpgr, 400, 20);
            TwoUnitsAt90PercentFor20Hours(hpgr.Parameters);
            using (FLSHPGRParametersForm form = new FLSHPGRParametersForm(hpgr))
            {
                form.Show();
                Field<Button>(form, "but_apply1").PerformClick();
                Assert.True(hpgr.Parameters.DesignParameters.GradationData.PsdXClasses > 0);
                Assert.Equal(400 / 1.5, hpgr.Parameters.DesignParameters.DesignCapacity, 2);
                form.Close();
            }
        }

        // Job: Apply and OK on the sizer form keep the product gradation in its sizer.
        [Fact]
        public void SizerFormOkKeepsTheGradation()
        {
            JALTELINAbonSizer sizer = new JALTELINAbonSizer();
            ZenleTorStreamJobTests.PlaceWithFeed(sizer, 400, 150);
            using (JALTELINAbonParametersForm form = new JALTELINAbonParametersForm(sizer))
            {
                form.Show();
                Field<Button>(form, "but_apply1").PerformClick();
                Field<Button>(form, "but_OK1").PerformClick();
                Assert.True(sizer.Parameters.DesignParameters.GradationData.PsdXClasses > 0);
                form.Close();
            }
        }

        // Job: the screen form stores the D50 entered for a deck.
        [Fact]
        public void ScreenFormStoresTheEnteredD50()
        {
            JALTELINBananaScreenSingleImage1 screen = new JALTELINBananaScreenSingleImage1();
            ZenleTorStreamJobTests.Feed(ZenleTorStreamJobTests.Place(screen), 300, 100);
            using (JALTELINBananaScreenModelParametersForm form = new JALTELINBananaScreenModelParametersForm(screen, 1))
            {
                form.Show();
                Field<TextBox>(form, "txtbox_D50_deck1").Text = "12.5";
                Field<Button>(form, "butApp10").PerformClick();
                Field<Button>(form, "butOK10").PerformClick();
                Assert.Equal(12.5, double.Parse(screen.Parameters.ScreenDeck1.DeckPartitionCurve.PartitionCurveParameter1));
            }
        }

        // Job: the jaw crusher form keeps the stored design capacity of a crusher whose design is
        // not taken from the simulation.
        [Fact]
        public void JawFormKeepsTheStoredDesignCapacity()
        {
            JALTELINCrusherJawImage1 jaw = new JALTELINCrusherJawImage1();
            ZenleTorStreamJobTests.PlaceWithFeed(jaw, 600, 300);
            TwoUnitsAt90PercentFor20Hours(jaw.Parameters);
            jaw.Parameters.DesignParameters.UseSimulationForDesign = false;
            jaw.Parameters.DesignParameters.DesignCapacity = 500;
            using (JALTELINJawCrusherParameterForms form = new JALTELINJawCrusherParameterForms(jaw))
            {
                form.Show();
                Assert.Equal(500, Shown(Field<TextBox>(form, "textBox_design_capacity_mtph")), 0);
                form.Close();
            }
        }

        // Job: the mill form takes the second particle size distribution model chosen in its combo.
        [Fact]
        public void SagMillFormTakesTheChosenSizeDistributionModel()
        {
            FLSSAGMill mill = new FLSSAGMill();
            ZenleTorStreamJobTests.PlaceWithFeed(mill, 500, 100);
            ZenleTorStreamJobTests.Outlet(mill, "Product", 500, 300);
            using (FLSSAGMillParametersForm form = new FLSSAGMillParametersForm(mill))
            {
                form.Show();
                ComboBox model = Field<ComboBox>(form, "cBoxSelectBreakageRateModel");
                model.SelectedIndex = 1;
                Assert.Equal("Specific breakage rate", model.Text);
                Assert.Equal(eMillingModel.specificBreakageRate, mill.MillingModel);
                form.Close();
            }
        }
    }
}
