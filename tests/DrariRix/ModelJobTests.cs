/*
 * Checks the document model. The areas covered are saving to and loading from a stream, clipboard
 * copy, cut and paste of elements and pages, property bags, collection change events, style
 * merging, guides and selection. NewDocument builds the shared starting point: one active page
 * holding a rectangle and an ellipse, with a layer that holds only the rectangle. The save tests
 * write to a MemoryStream, rewind it and load from it. The clipboard tests copy through
 * PageFunctionality or DocumentFunctionality, read the clipping back from its data object and
 * paste it with ClipboardFunctionality.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.DrariRixModel
{
    public class ModelJobTests
    {
        /// <summary>
        /// Returns the page, layer and both elements through out parameters so each test can reach
        /// them directly. The rectangle sits at (10, 20) with size 30 by 40, and the ellipse at
        /// (50, 60) with size 20 by 10.
        /// </summary>
        static Document NewDocument(out Page page, out Layer layer, out ElementRectangle box, out ElementEllipse ellipse)
        {
            Document document = new Document();
            page = new Page();
            page.Name = "First";
            document.Pages.Add(page);
            document.ActivePage = page;
            layer = new Layer();
            layer.Name = "Equipment";
            page.Layers.Add(layer);
            box = new ElementRectangle(new Rectangle2D(10, 20, 30, 40, MeasurementUnitType.Millimeter));
            box.Name = "Box";
            ellipse = new ElementEllipse(new Rectangle2D(50, 60, 20, 10, MeasurementUnitType.Millimeter));
            ellipse.Name = "Tank";
            ElementFunctionality.AddElementToContainer(page, box);
            ElementFunctionality.AddElementToContainer(page, ellipse);
            // Only the box joins the layer. The load test relies on this to check that layer
            // membership is kept per element.
            layer.Elements.Add(box);
            return document;
        }

        /// <summary>
        /// Returns the first element on the page with the given name, or null if none has it. The
        /// cut and delete tests use the null result to show an element is gone.
        /// </summary>
        static Element Find(Page page, string name)
        {
            foreach (Element element in page.Elements)
                if (element.Name == name) return element;
            return null;
        }

        // Job: a document with a page, a layer and elements of several kinds saves and loads back equal.
        [Fact]
        public void DocumentSavesAndLoadsBackEqual()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            Document document = NewDocument(out page, out layer, out box, out ellipse);
            document.DocumentInfo.Author = "Tester";
            box.ExtendedProperties["Tag"] = "P-101";

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            // Writing leaves the stream positioned at its end, so it must be rewound before
            // LoadDocument can read it.
            stream.Position = 0;
            Document loaded = Document.LoadDocument(stream);

            Assert.Equal("Tester", loaded.DocumentInfo.Author);
            Page loadedPage = loaded.Pages[0];
            Assert.Equal("First", loadedPage.Name);
            // The count must be exactly 2, the box and the ellipse, so loading adds nothing and
            // drops nothing.
            Assert.Equal(2, loadedPage.Elements.Count);
            Element loadedBox = Find(loadedPage, "Box");
            Element loadedEllipse = Find(loadedPage, "Tank");
            Assert.IsType<ElementRectangle>(loadedBox);
            Assert.IsType<ElementEllipse>(loadedEllipse);
            Assert.Equal(box.Bounds, loadedBox.Bounds);
            Assert.Equal(ellipse.Bounds, loadedEllipse.Bounds);
            Assert.Equal("P-101", loadedBox.ExtendedProperties["Tag"]);
            Layer loadedLayer = null;
            foreach (Layer l in loadedPage.Layers)
                if (l.Name == "Equipment") loadedLayer = l;
            Assert.NotNull(loadedLayer);
            // The loaded layer must hold the loaded box itself, not the original, and must still
            // exclude the ellipse.
            Assert.True(loadedLayer.Elements.Contains(loadedBox));
            Assert.False(loadedLayer.Elements.Contains(loadedEllipse));
        }

        // Job: copy and paste, and cut, of elements through the clipboard functionality.
        [Fact]
        public void ElementsCopyPasteAndCutThroughClipboard()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            NewDocument(out page, out layer, out box, out ellipse);

            SimpleElementCollection selection = new SimpleElementCollection();
            selection.Add(box);
            PageFunctionality.CopyElements(selection);
            ElementClipping clipping = ElementClippingDataObject.GetClipboardElementClipping();
            Assert.NotNull(clipping);
            ArrayList pasted = ClipboardFunctionality.PasteElementClipping(page, clipping);

            Assert.Single(pasted);
            // The page had two elements, and the one pasted copy makes three.
            Assert.Equal(3, page.Elements.Count);
            Element copy = (Element)pasted[0];
            Assert.IsType<ElementRectangle>(copy);
            // The paste creates a new element of the same type and size instead of reinserting the
            // original.
            Assert.NotSame(box, copy);
            Assert.Equal(box.Bounds.Size, copy.Bounds.Size);
            // Pasted elements go on top of the z-order.
            Assert.Same(copy, page.Elements[page.Elements.Count - 1]);

            selection = new SimpleElementCollection();
            selection.Add(ellipse);
            // The cut takes the ellipse off the page, leaving 2 elements. Pasting the cut clipping
            // then brings the count back to 3.
            PageFunctionality.CutElements(selection);
            Assert.Equal(2, page.Elements.Count);
            Assert.Null(Find(page, "Tank"));
            ClipboardFunctionality.PasteElementClipping(page, ElementClippingDataObject.GetClipboardElementClipping());
            Assert.Equal(3, page.Elements.Count);
        }

        // Job: copy and paste of a page through the clipboard functionality.
        [Fact]
        public void PageCopiesAndPastesThroughClipboard()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            Document document = NewDocument(out page, out layer, out box, out ellipse);

            SimplePageCollection pages = new SimplePageCollection();
            pages.Add(page);
            DocumentFunctionality.CopyPages(pages);
            PageClipping clipping = PageClippingDataObject.GetClipboardPageClipping();
            Assert.NotNull(clipping);
            // The page is pasted into the same document it was copied from. The copy must come out
            // under a different name, with both elements.
            ClipboardFunctionality.PastePageClipping(document, clipping);

            Assert.Equal(2, document.Pages.Count);
            Page copy = document.Pages[1];
            Assert.NotSame(page, copy);
            Assert.NotEqual(page.Name, copy.Name);
            Assert.Equal(2, copy.Elements.Count);
        }

        // The property bag keeps registered and added properties apart and saves hash codes that
        // do not change between runs.
        [Fact]
        public void PropertyBagHashCodesAreStableAndFixedBagsRefuseUnknownNames()
        {
            // The same two strings must give the same hash code on every call, and changing only
            // the second string must change the result.
            Assert.Equal(PropertyBag.GeneratePropertyHashCode("A.B", "C"), PropertyBag.GeneratePropertyHashCode("A.B", "C"));
            Assert.NotEqual(PropertyBag.GeneratePropertyHashCode("A.B", "C"), PropertyBag.GeneratePropertyHashCode("A.B", "D"));
            DocumentInfo info = new DocumentInfo();
            // DocumentInfo refuses a name it does not know with ArgumentException, while the plain
            // PropertyBag below accepts new names.
            Assert.Throws<ArgumentException>(() => info["NoSuchProperty"] = "x");
            PropertyBag bag = new PropertyBag();
            bag["Free"] = 3;
            Assert.True(bag.HasPropertyValue("Free"));
            Assert.True(bag.IsRemovableProperty("Free"));
            // The value 3 is stored as an int, and the type argument makes the bag return it as
            // the double 3.0.
            Assert.Equal(3.0, bag["Free", typeof(double)]);
            bag.Remove("Free");
            Assert.False(bag.HasPropertyValue("Free"));
        }

        // Job: an element whose move a listener refused can still be deleted afterwards.
        [Fact]
        public void ElementDeletesAfterAListenerRefusedItsMove()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            NewDocument(out page, out layer, out box, out ellipse);
            System.ComponentModel.PropertyChangedEventHandler refuse = (sender, e) =>
            {
                // Only a change of the Container property is refused; changes to any other
                // property pass through.
                if (e.PropertyName == "Container") throw new InvalidOperationException("refused");
            };
            box.PropertyChanging += refuse;
            // The refused move must throw to the caller. The handler is then removed so the delete
            // can run.
            Assert.Throws<InvalidOperationException>(() => box.Container = null);
            box.PropertyChanging -= refuse;

            SimpleElementCollection selection = new SimpleElementCollection();
            selection.Add(box);
            PageFunctionality.DeleteElements(selection);
            Assert.Null(Find(page, "Box"));
        }

        // Pasting an element that is no longer on its master layer onto a page without that
        // layer adds the layer to the page and puts the copy on it.
        [Fact]
        public void PastedElementGetsItsMasterLayerOnAPageWithoutIt()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            Document document = NewDocument(out page, out layer, out box, out ellipse);
            // After these three steps the box's MasterLayer is the layer, but the box's Layers no
            // longer contains it.
            box.Layers.Add(layer);
            box.MasterLayer = layer;
            box.Layers.Remove(layer);
            SimpleElementCollection selection = new SimpleElementCollection();
            selection.Add(box);
            PageFunctionality.CopyElements(selection);
            // The new page has no layers, so the paste has to supply the master layer itself.
            Page other = new Page();
            document.Pages.Add(other);

            ArrayList pasted = ClipboardFunctionality.PasteElementClipping(other, ElementClippingDataObject.GetClipboardElementClipping());

            Element copy = (Element)Assert.Single(pasted);
            Assert.Equal("Equipment", copy.MasterLayer.Name);
            // The copy's master layer, named after the original, must also appear in the copy's
            // Layers.
            Assert.True(copy.Layers.Contains(copy.MasterLayer));
            Assert.Single(other.Elements);
        }



        // Job: a page's ruler keeps its subdivision style, height and border when the document
        // is saved and loaded, and when the page is copied.
        [Fact]
        public void RulerSettingsSurviveSaveLoadAndPageCopy()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            Document document = NewDocument(out page, out layer, out box, out ellipse);
            page.HorizontalRuler.SubdivisionStyle = RulerSubdivisionStyle.Sparse;
            page.HorizontalRuler.Height = new MeasurementUnit(1, MeasurementUnitType.Centimeter);

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            stream.Position = 0;
            Ruler loaded = Document.LoadDocument(stream).Pages[0].HorizontalRuler;
            // The same three checks run on the reloaded ruler and on the ruler of a cloned page.
            foreach (Ruler ruler in new Ruler[] { loaded, ((Page)page.Clone()).HorizontalRuler })
            {
                Assert.Equal(RulerSubdivisionStyle.Sparse, ruler.SubdivisionStyle);
                Assert.Equal(page.HorizontalRuler.Height, ruler.Height);
                // This test never sets the border type. Both the reloaded and the cloned ruler
                // must still report CustomIndividual.
                Assert.Equal(BorderType.CustomIndividual, ruler.Border.Type);
            }
        }

        // Replacing the last page, layer or element through the indexer reports a Refresh to
        // both Changing and Changed listeners, and putting back the same item reports nothing.
        [Fact]
        public void IndexerReplacementReportsTheSameActionBeforeAndAfter()
        {
            // Each collection starts with one item so that index 0 can be replaced.
            SimplePageCollection pages = new SimplePageCollection(new Page());
            SimpleLayerCollection layers = new SimpleLayerCollection(new Layer());
            SimpleElementCollection elements = new SimpleElementCollection(new ElementRectangle());
            ArrayList log = new ArrayList();
            System.ComponentModel.CollectionChangeEventHandler changing = (s, e) => log.Add("Changing " + e.Action);
            System.ComponentModel.CollectionChangeEventHandler changed = (s, e) => log.Add("Changed " + e.Action);
            pages.CollectionChanging += changing; pages.CollectionChanged += changed;
            layers.CollectionChanging += changing; layers.CollectionChanged += changed;
            elements.CollectionChanging += changing; elements.CollectionChanged += changed;
            Page page = new Page();
            Layer layer = new Layer();
            ElementRectangle box = new ElementRectangle();

            // Each collection's slot is assigned twice with the same item. Only the first
            // assignment may raise events, which gives one Changing and Changed pair per
            // collection.
            pages[0] = page; pages[0] = page;
            layers[0] = layer; layers[0] = layer;
            elements[0] = box; elements[0] = box;

            Assert.Equal(new[] { "Changing Refresh", "Changed Refresh", "Changing Refresh", "Changed Refresh", "Changing Refresh", "Changed Refresh" }, log.ToArray());
        }

        // Element properties holding unsigned numbers are saved with the document.
        [Fact]
        public void UnsignedElementPropertiesSaveAndLoadBack()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            Document document = NewDocument(out page, out layer, out box, out ellipse);
            box.ExtendedProperties["Count"] = 7u;
            box.ExtendedProperties["Size"] = (ushort)3;

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            stream.Position = 0;
            Element loadedBox = Find(Document.LoadDocument(stream).Pages[0], "Box");

            // Both values are compared after Convert.ToInt64, so the test passes whatever numeric
            // type the loaded values come back as.
            Assert.Equal(7L, Convert.ToInt64(loadedBox.ExtendedProperties["Count"]));
            Assert.Equal(3L, Convert.ToInt64(loadedBox.ExtendedProperties["Size"]));
        }

        // A style merged with a share gets the shared style's values, and a style property merged
        // without a parent keeps its source, which it follows once its local value is cleared.
        [Fact]
        public void MergedStylesAndPropertiesKeepWhatTheyInherit()
        {
            Style shared = new Style("Shared");
            shared.FillProperties.Color = Color.Red;
            // The new style "Plain" sets no fill colour. Merging it with a share of "Shared" must
            // give it the shared red.
            Assert.Equal(Color.Red, new Style("Plain").Merge(shared.CreateShare("Share")).FillProperties.Color);

            StyleFillColor source = new StyleFillColor("Source", Color.Blue);
            // "A" has a local green and "Source" behind it. Merging it with "B", which also
            // follows "Source", with no parent keeps "Source" as the fallback, so clearing the
            // local value exposes blue.
            StyleFillColor merged = new StyleFillColor("A", Color.Green, source).Merge(new StyleFillColor("B", source), null);
            merged.ClearLocalValue();
            Assert.Equal(Color.Blue, merged.Current);
        }

        // A page's guides give the one nearest a location, whichever side of it the guide lies.
        [Fact]
        public void ClosestGuideIsTheNearerNeighbour()
        {
            GuideCollection guides = new Page().HorizontalGuides;
            Guide near = new Guide(new MeasurementUnit(20, MeasurementUnitType.Millimeter));
            Guide far = new Guide(new MeasurementUnit(100, MeasurementUnitType.Millimeter));
            guides.Add(near);
            guides.Add(far);

            // At 21 mm the guide at 20 is 1 mm away and the guide at 100 is 79 mm away. At 99 mm
            // the distances are reversed.
            Assert.Same(near, guides.GetClosest(new MeasurementUnit(21, MeasurementUnitType.Millimeter)));
            Assert.Same(far, guides.GetClosest(new MeasurementUnit(99, MeasurementUnitType.Millimeter)));
        }

        // Switching a page to single selection keeps only the first selected element.
        [Fact]
        public void SwitchingToSingleSelectionKeepsTheFirstSelectedElement()
        {
            Page page; Layer layer; ElementRectangle box; ElementEllipse ellipse;
            NewDocument(out page, out layer, out box, out ellipse);
            page.SelectedElements.Add(box);
            page.SelectedElements.Add(ellipse);

            // Both elements are selected, box first, before multiple selection is switched off.
            page.AllowMultipleElementSelections = false;

            Assert.Same(box, Assert.Single(page.SelectedElements));
        }
    }
}
