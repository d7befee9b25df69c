using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;
using ValleDex;
using System.Linq;
using Xunit;

namespace ScientificComputing.Tests.Process
{
    public class StockpileFeedTests
    {
        // A stream flag whose description is still empty measures its text as nothing: placing it
        // must not fail on the empty figure of that text.
        [Fact]
        public void StockpileFeedWithoutDescriptionIsPlaced()
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            StockpileFeed feed = new StockpileFeed();
            PageFunctionality.AddElementToPage(page, feed);

            Assert.Contains(feed, page.Elements.Cast<Element>());
        }
    }
}
