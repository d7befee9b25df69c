using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenleTor;

namespace ScientificComputing.Tests.ZenleTorJobs
{
    public class ZenleTorFormJobTests
    {
        static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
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

        // Job: the cone crusher form opened from its crusher shows the calculated capacity.
        [Fact]
        public void ConeFormOpenedFromItsCrusherShowsTheCapacity()
        {
            JALTELINCrusherConeImage1 cone = new JALTELINCrusherConeImage1();
            ZenleTorStreamJobTests.PlaceWithFeed(cone, 300, 100);
            using (JALTELINConeCrusherParametersForm form = new JALTELINConeCrusherParametersForm(cone))
            {
                form.Show();
                Assert.Equal("300", Field<TextBox>(form, "txtbox_feed_rate").Text);
                form.Close();
            }
        }
    }
}
