/*
 * Job tests for the DorvoTec unit operations: registering their assembly, drawing and saving a
 * mill, writing parameter XML and reading results back, cloning heat duty, and keeping a dragged
 * equipment tag beside its unit. Several checks read properties by name through Get, so one loop
 * over Element values can reach a property on each unit class. The tag test measures every tag
 * position as an offset from the unit's bounds centre.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Rendering.GdiPlus;
using Xunit;

namespace ScientificComputing.Tests.DorvoTec
{
    public class DorvoTecJobTests
    {
        // Job: registering DorvoTec.dll lists its (deprecated) element types.
        [Fact]
        public void RegisteringDorvoTecListsItsElementTypes()
        {
            // The type assembly is built from the loaded DorvoTec assembly and stored in the
            // manager under its own name; no registry file is involved.
            ElementTypeAssembly typeAssembly = new ElementTypeAssembly();
            typeAssembly.LoadFromAssembly(typeof(BallMill).Assembly, null);
            TypeAssemblyManager manager = new TypeAssemblyManager();
            manager.TypeAssemblies.Add(typeAssembly.AssemblyName, typeAssembly);

            // Names are sorted so the comparison does not depend on the order in which the element
            // types are returned.
            string[] names = manager.GetCustomElementTypes().Cast<CustomElementType>().Select(t => t.TypeName).OrderBy(n => n).ToArray();

            // Exactly these five names must appear; any extra or missing element type fails the
            // test.
            Assert.Equal(new[] { "BallMill", "BallMillTrommel", "ConeCrusher", "HeapLeachDynamic", "Screen1" }, names);
        }

        // Job: a DorvoTec element is placed on a page, draws, saves and loads back.
        [Fact]
        public void BallMillIsPlacedDrawnSavedAndLoadedBack()
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            BallMill mill = new BallMill();
            // Drawn 2 cm square, as a creation tool does (the deprecated mill sets no size of its own).
            mill.Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Centimeter), new MeasurementUnit(2.0, MeasurementUnitType.Centimeter));
            PageFunctionality.AddElementToPage(page, mill);
            mill.EquipmentTag = "BM-101";

            using (Bitmap bitmap = new Bitmap(400, 400))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.PageUnit = GraphicsUnit.Millimeter;
                    // Fits the larger side of the bounds into 80 mm: for bounds 20 mm wide and
                    // high, the scale is 80 / 20 = 4.
                    float scale = (float)(80.0 / System.Math.Max(mill.Bounds.Width.Millimeter, mill.Bounds.Height.Millimeter));
                    graphics.ScaleTransform(scale, scale);
                    // The translate is prepended, so it applies before the scale: the top-left
                    // lands at 5 × 4 = 20 mm, leaving the drawing 20 to 100 mm on the bitmap.
                    graphics.TranslateTransform(-(float)mill.Bounds.Left.Millimeter + 5, -(float)mill.Bounds.Top.Millimeter + 5);
                    mill.Render(new RenderToImageEngine(graphics, MeasurementUnitType.Millimeter));
                }
                // Any non-white pixel counts as ink; the check only proves that something was
                // drawn, not its shape.
                int inked = 0;
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                            inked++;
                Assert.True(inked > 0);
            }

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            stream.Position = 0;
            // The stream is rewound before loading; the cast also checks that the reloaded first
            // element is still a BallMill.
            BallMill loaded = (BallMill)Document.LoadDocument(stream).Pages[0].Elements[0];

            Assert.Equal("BM-101", loaded.EquipmentTag);
        }

        // The heap leach unit's parameter list carries its weather (MiviLio's conditions) beside the heap data.
        [Fact]
        public void HeapLeachWritesItsParametersWithTheWeatherList()
        {
            HeapLeachDynamic heap = new HeapLeachDynamic();
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);

            // The parameters are written as children of the given UnitOp node, and the
            // ParameterList is looked up beneath it.
            heap.XmlProcessUnit(unitNode, doc);

            XmlNode list = unitNode.SelectSingleNode("ParameterList");
            Assert.NotNull(list.SelectSingleNode("DailyWeatherConditionsList/Parameter[Name='Relative Humidity']"));
            // The XPath finds the humidity entry by its Name child, and its Unit text must equal
            // the heap's own unit string.
            Assert.Equal(heap.WeatherConditions.RelativeHumidity.Unit, list.SelectSingleNode("DailyWeatherConditionsList/Parameter[Name='Relative Humidity']/Unit").InnerText);
        }

        static object Get(object unit, string property)
        {
            // GetProperty returns null for an unknown name, so a misspelled property makes this
            // throw instead of returning null.
            return unit.GetType().GetProperty(property).GetValue(unit);
        }

        // Job: a copied unit's heat duty is edited; the original keeps its own.
        [Fact]
        public void EditingACopysHeatDutyLeavesTheOriginal()
        {
            // For each of the five units, the clone's duty is set to 50 while the original must
            // still read "0.0"; this only holds if the clone gets its own HeatTransferDuty object.
            foreach (Element unit in new Element[] { new BallMill(), new BallMillTrommel(), new ConeCrusher(), new HeapLeachDynamic(), new DorvoTec1.Screen1() })
            {
                ((EnergyRateAndUnit)Get(unit.Clone(), "HeatTransferDuty")).EnergyRate = "50";
                Assert.Equal("0.0", ((EnergyRateAndUnit)Get(unit, "HeatTransferDuty")).EnergyRate);
            }
        }

        // Job: solver results are read back into a mill; each result keeps the unit its entry gives.
        [Fact]
        public void MillResultsReadBackKeepTheirUnits()
        {
            foreach (Element mill in new Element[] { new BallMill(), new BallMillTrommel() })
            {
                XmlDocument doc = new XmlDocument();
                XmlElement unitNode = doc.CreateElement("UnitOp");
                doc.AppendChild(unitNode);
                // A ParameterList holding a single Power Gross entry of 120 kW is built in the
                // same shape that results are read from.
                XmlNode list = unitNode.AppendChild(doc.CreateElement("ParameterList"));
                new CycadXml().AppendXmlParameterNode(list, "Power Gross", "120", "kW");

                // The method is invoked through reflection, so each mill class must expose a
                // public XmlProcessUnitResults that takes the node.
                mill.GetType().GetMethod("XmlProcessUnitResults").Invoke(mill, new object[] { unitNode });

                PowerAndUnit power = ((MillParameters)Get(mill, "MillParameters")).MillResults.PowerGross;
                Assert.Equal("120", power.Power);
                // Both the value and the unit string are checked, so a result converted to another
                // unit fails the test.
                Assert.Equal("kW", power.Unit);
            }
        }

        // Job: the yellow tag handle is dragged; the tag keeps its place beside the unit when the unit is
        // moved, copied and pasted, or saved, reopened and moved.
        [Fact]
        public void DraggedTagStaysBesideItsUnit()
        {
            // A factory per unit type gives each pass a fresh element and its own document.
            foreach (Func<Element> make in new Func<Element>[] { () => new HeapLeachDynamic(), () => new DorvoTec1.Screen1(), () => new BallMill(), () => new BallMillTrommel(), () => new ConeCrusher() })
            {
                Document document = new Document();
                Page page = new Page(MeasurementUnitType.Millimeter);
                document.Pages.Add(page);
                document.ActivePage = page;
                Element unit = make();
                // A 20 mm unit placed at (50, 50) gives a fixed centre to measure tag offsets
                // from.
                unit.Size = new Size2D(20, 20, MeasurementUnitType.Millimeter);
                unit.Location = new Point2D(50, 50, MeasurementUnitType.Millimeter);
                PageFunctionality.AddElementToPage(page, unit);
                double[] placed = TagOffset(unit);
                // Single fails unless the unit has exactly one yellow control point, which is the
                // tag handle.
                ControlPoint handle = unit.ControlPoints.Cast<ControlPoint>().Single(p => p.FillColor == Color.Yellow);
                unit.MoveElementPointCallback(handle, new Size2D(10, 10, MeasurementUnitType.Millimeter));
                // Dragging the handle by 10 mm each way should shift the tag offset by exactly
                // (10, 10) from where it was placed.
                double[] dragged = { placed[0] + 10, placed[1] + 10 };
                double[] afterDrag = TagOffset(unit);

                // The unit moves 20 mm right; the tag has to move with it, so its offset stays the
                // same.
                unit.Location = new Point2D(70, 50, MeasurementUnitType.Millimeter);
                SimpleElementCollection selection = new SimpleElementCollection();
                selection.Add(unit);
                PageFunctionality.CopyElements(selection);
                Element pasted = (Element)ClipboardFunctionality.PasteElementClipping(page, ElementClippingDataObject.GetClipboardElementClipping())[0];
                MemoryStream stream = new MemoryStream();
                document.SaveDocument(stream);
                stream.Position = 0;
                Element loaded = Document.LoadDocument(stream).Pages[0].Elements[0];
                // The reloaded element is moved again, to 90 mm, so the test checks that a saved
                // offset survives both reopening and a later move.
                loaded.Location = new Point2D(90, 50, MeasurementUnitType.Millimeter);

                // All four offsets are compared in one assertion, so a failure shows every case
                // together.
                Assert.Equal(new[] { dragged, dragged, dragged, dragged }, new[] { afterDrag, TagOffset(unit), TagOffset(pasted), TagOffset(loaded) });
            }
        }

        /// <summary>
        /// Returns the tag position minus the bounds centre in millimetres, rounded to 0.1 mm. For
        /// example, a tag at (62.04, 45.0) beside a centre at (60, 60) gives [2.0, -15.0].
        /// </summary>
        static double[] TagOffset(Element unit)
        {
            Point2D tag = (Point2D)Get(unit, "EquipmentTagControlPoint");
            return new[] { Math.Round(tag.X.Millimeter - unit.Bounds.Center.X.Millimeter, 1), Math.Round(tag.Y.Millimeter - unit.Bounds.Center.Y.Millimeter, 1) };
        }
    }
}
