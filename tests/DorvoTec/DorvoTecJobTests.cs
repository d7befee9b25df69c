using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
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
            ElementTypeAssembly typeAssembly = new ElementTypeAssembly();
            typeAssembly.LoadFromAssembly(typeof(BallMill).Assembly, null);
            TypeAssemblyManager manager = new TypeAssemblyManager();
            manager.TypeAssemblies.Add(typeAssembly.AssemblyName, typeAssembly);

            string[] names = manager.GetCustomElementTypes().Cast<CustomElementType>().Select(t => t.TypeName).OrderBy(n => n).ToArray();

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
                    float scale = (float)(80.0 / System.Math.Max(mill.Bounds.Width.Millimeter, mill.Bounds.Height.Millimeter));
                    graphics.ScaleTransform(scale, scale);
                    graphics.TranslateTransform(-(float)mill.Bounds.Left.Millimeter + 5, -(float)mill.Bounds.Top.Millimeter + 5);
                    mill.Render(new RenderToImageEngine(graphics, MeasurementUnitType.Millimeter));
                }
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
            BallMill loaded = (BallMill)Document.LoadDocument(stream).Pages[0].Elements[0];

            Assert.Equal("BM-101", loaded.EquipmentTag);
        }

        // The heap leach unit's parameter list carries its weather (004's MiviLio conditions) beside the heap data.
        [Fact]
        public void HeapLeachWritesItsParametersWithTheWeatherList()
        {
            HeapLeachDynamic heap = new HeapLeachDynamic();
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);

            heap.XmlProcessUnit(unitNode, doc);

            XmlNode list = unitNode.SelectSingleNode("ParameterList");
            Assert.NotNull(list.SelectSingleNode("DailyWeatherConditionsList/Parameter[Name='Relative Humidity']"));
            Assert.Equal(heap.WeatherConditions.RelativeHumidity.Unit, list.SelectSingleNode("DailyWeatherConditionsList/Parameter[Name='Relative Humidity']/Unit").InnerText);
        }
    }
}
