using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Xml;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Rendering.GdiPlus;
using ValleDex;
using Xunit;

namespace ScientificComputing.Tests.Process
{
    public class ValleDexJobTests
    {
        #region Copies keep their own settings; split arrow; CIL tank export

        // Job: the flame settings of a pasted kiln are edited without changing the original.
        [Theory]
        [InlineData("RotaryKilnCoCurrent")]
        [InlineData("RotaryKilnCounterCurrent")]
        public void PastedKilnKeepsItsOwnFlameSettings(string typeName)
        {
            Element kiln = Create(typeName);
            PropertyDescriptor flame = TypeDescriptor.GetProperties(kiln)["FlameDimensions"];
            ((FlameDimensions)flame.GetValue(kiln)).FlameLength.Length = "3";
            Element copy = PasteCopy(kiln);

            ((FlameDimensions)flame.GetValue(copy)).FlameLength.Length = "7";

            Assert.Equal("3", ((FlameDimensions)flame.GetValue(kiln)).FlameLength.Length);
        }

        // Job: the separation factors of a pasted separating unit are edited without changing the original.
        [Theory]
        [InlineData("Separator")]
        [InlineData("TankCILCIP")]
        public void PastedSeparatorKeepsItsOwnSeparationFactors(string typeName)
        {
            Element unit = Create(typeName);
            ((ISeparator)unit).SeparationsList.Add(new Separation("CuSO4", "aq", "CuSO4", "0.5", ""));
            ISeparator copy = (ISeparator)PasteCopy(unit);

            ((Separation)copy.SeparationsList[0]).Expression = "0.9";

            Assert.Equal("0.5", ((Separation)((ISeparator)unit).SeparationsList[0]).Expression);
        }

        // Job: the phase separations of a pasted phase splitter are edited without changing the original.
        [Fact]
        public void PastedPhaseSplitterKeepsItsOwnPhaseSeparations()
        {
            PhaseSplitter unit = (PhaseSplitter)Create("PhaseSplitter");
            unit.PhaseSeparationsList.Add(new PhaseSeparation("Solids", "s", "Solids", "0.5", ""));
            PhaseSplitter copy = (PhaseSplitter)PasteCopy(unit);

            ((PhaseSeparation)copy.PhaseSeparationsList[0]).Expression = "0.9";

            Assert.Equal("0.5", ((PhaseSeparation)unit.PhaseSeparationsList[0]).Expression);
        }

        // Job: the thermal contacts of a pasted heap are edited without changing the original; the copy keeps the weather model.
        [Fact]
        public void PastedHeapLeachKeepsItsOwnThermalContacts()
        {
            HeapLeachPFD heap = (HeapLeachPFD)Create("HeapLeachPFD");
            heap.ThermalContacts.Add(new ThermalContact { ContactProcessID = 5 });
            heap.WeatherModel = eWeatherModel.Northern_Chile;
            HeapLeachPFD copy = (HeapLeachPFD)PasteCopy(heap);

            copy.ThermalContacts[0].ContactProcessID = 7;

            Assert.Equal(5, heap.ThermalContacts[0].ContactProcessID);
            Assert.Equal(eWeatherModel.Northern_Chile, copy.WeatherModel);
        }

        // Job: the underflow ratio of a pasted hydrocyclone is edited without changing the original; the copy keeps the model.
        [Fact]
        public void PastedHydrocycloneKeepsItsOwnRatiosAndModel()
        {
            HydrocycloneBase cyclone = (HydrocycloneBase)Create("HydrocycloneSingle");
            cyclone.UnderflowRatio.Percentage = "30";
            cyclone.CycloneModel = eHydrocycloneModel.Constant_Overflow;
            HydrocycloneBase copy = (HydrocycloneBase)PasteCopy(cyclone);

            Assert.Equal("30", copy.UnderflowRatio.Percentage);
            copy.UnderflowRatio.Percentage = "45";

            Assert.Equal("30", cyclone.UnderflowRatio.Percentage);
            Assert.Equal(eHydrocycloneModel.Constant_Overflow, copy.CycloneModel);
        }

        // Job: a two-way split with its inlet at the default right position draws its arrowhead right of the stem, pointing left.
        [Fact]
        public void StreamSplitDrawsTheArrowheadOnTheSideOfItsRightInlet()
        {
            Document document;
            Page page = NewPage(out document);
            Element split = Create("StreamSplit2PFD");
            PageFunctionality.AddElementToPage(page, split);

            using (Bitmap bitmap = new Bitmap(600, 300))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.PageUnit = GraphicsUnit.Millimeter;
                    graphics.ScaleTransform(12, 12);
                    graphics.TranslateTransform(-(float)split.Bounds.Left.Millimeter + 1, -(float)split.Bounds.Top.Millimeter + 1);
                    split.Render(new RenderToImageEngine(graphics, MeasurementUnitType.Millimeter));
                }
                // The stem is the only ink in the row at 60 % of the height; the arrowhead is the
                // ink in the upper half beside the stem, more on one side than on the other.
                int stem = (int)Enumerable.Range(0, bitmap.Width).Where(x => bitmap.GetPixel(x, bitmap.Height * 6 / 10).ToArgb() != Color.White.ToArgb()).Average();
                int left = 0, right = 0;
                for (int d = 20; d < 60; d++)
                    for (int y = 0; y < bitmap.Height / 2; y++)
                    {
                        if (bitmap.GetPixel(stem - d, y).ToArgb() != Color.White.ToArgb()) left++;
                        if (bitmap.GetPixel(stem + d, y).ToArgb() != Color.White.ToArgb()) right++;
                    }
                Assert.True(right > left + 40, "ink left of the stem " + left + ", right " + right);
            }
        }

        // Job: a CIL tank writes its carbon loss, not its carbon transfer rate, as the Carbon Loss parameter.
        [Fact]
        public void CilTankWritesItsCarbonLoss()
        {
            PFDLibProcessUnitBase tank = (PFDLibProcessUnitBase)Create("TankCILCIP");
            ((ValueAndPercentage)TypeDescriptor.GetProperties(tank)["CarbonLoss"].GetValue(tank)).Percentage = "2.5";
            ((MassFlowAndUnit)TypeDescriptor.GetProperties(tank)["CarbonTransferRate"].GetValue(tank)).MassFlow = "40";
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);

            tank.XmlProcessUnit(unitNode, doc);

            XmlNode loss = unitNode.SelectSingleNode("ParameterList/Parameter[Name='Carbon Loss']");
            Assert.Equal("2.5 %", loss.SelectSingleNode("Value").InnerText + " " + loss.SelectSingleNode("Unit").InnerText);
        }

        #endregion

        private static Element Create(string typeName)
        {
            return (Element)Activator.CreateInstance(typeof(PFDLibBase).Assembly.GetType("ValleDex." + typeName, true), true);
        }

        private static Page NewPage(out Document document)
        {
            document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            return page;
        }

        // Job: registering ValleDex.dll lists its element types.
        [Fact]
        public void RegisteringValleDexListsItsElementTypes()
        {
            ElementTypeAssembly typeAssembly = new ElementTypeAssembly();
            typeAssembly.LoadFromAssembly(typeof(PFDLibBase).Assembly, null);

            Assert.Equal(152, typeAssembly.ElementTypes.Count);
        }

        // Job: an element of each family is placed on a page, draws its symbol and tag, saves and loads back.
        [Theory]
        [InlineData("PumpCentrifugal")]
        [InlineData("CrusherJaw")]
        [InlineData("MillBall")]
        [InlineData("ScreenSingleDeck")]
        [InlineData("HydrocycloneBase")]
        [InlineData("FilterPress")]
        [InlineData("FlotationCell1")]
        [InlineData("TankAgitated1")]
        [InlineData("Reactor")]
        [InlineData("HeatExchanger")]
        [InlineData("FurnaceCircular")]
        [InlineData("HeapLeachPFD")]
        [InlineData("StreamSplit1PFD")]
        [InlineData("StreamJoinPFD")]
        [InlineData("MaterialSource")]
        [InlineData("MaterialSink")]
        public void ElementIsPlacedDrawnSavedAndLoadedBack(string typeName)
        {
            Document document;
            Page page = NewPage(out document);
            Element element = Create(typeName);
            PageFunctionality.AddElementToPage(page, element);
            ILibTagBase tagged = element as ILibTagBase;
            if (tagged != null)
                tagged.EquipmentTagAndPosition.EquipmentTag = "X-101";

            using (Bitmap bitmap = new Bitmap(400, 400))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // The symbols are drawn to scale (a mill is metres wide): shrink the page so the
                    // element fits the picture.
                    graphics.PageUnit = GraphicsUnit.Millimeter;
                    float scale = (float)(80.0 / System.Math.Max(element.Bounds.Width.Millimeter, element.Bounds.Height.Millimeter));
                    graphics.ScaleTransform(scale, scale);
                    graphics.TranslateTransform(-(float)element.Bounds.Left.Millimeter + 5, -(float)element.Bounds.Top.Millimeter + 5);
                    RenderToImageEngine engine = new RenderToImageEngine(graphics, MeasurementUnitType.Millimeter);
                    element.Render(engine);
                }
                Assert.True(InkedPixels(bitmap) > 0, typeName + " drew nothing " + element.Bounds.Left.Millimeter + "," + element.Bounds.Top.Millimeter + " " + element.Bounds.Width.Millimeter + "x" + element.Bounds.Height.Millimeter);
            }

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            stream.Position = 0;
            Element loaded = Document.LoadDocument(stream).Pages[0].Elements[0];

            Assert.Equal(element.GetType(), loaded.GetType());
            if (tagged != null)
                Assert.Equal("X-101", ((ILibTagBase)loaded).EquipmentTagAndPosition.EquipmentTag);
        }

        // Job: XmlProcessUnit writes a unit's parameter list; XmlProcessUnitResults reads results back.
        [Fact]
        public void UnitWritesItsParametersAndReadsResultsBack()
        {
            PFDLibProcessUnitBase unit = (PFDLibProcessUnitBase)Create("Reactor");
            unit.Temperature.Temperature = "65";
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);

            ((IXmlProcessUnitResults)unit).XmlProcessUnit(unitNode, doc);

            XmlNode temperature = unitNode.SelectSingleNode("ParameterList/Parameter[Name='Temperature']");
            Assert.Equal("65", temperature.SelectSingleNode("Value").InnerText);
            Assert.Equal(unit.Temperature.Unit, temperature.SelectSingleNode("Unit").InnerText);

            temperature.SelectSingleNode("Value").InnerText = "80";
            temperature.SelectSingleNode("Unit").InnerText = "K";
            ((IXmlProcessUnitResults)unit).XmlProcessUnitResults(unitNode);

            Assert.Equal("80", unit.Temperature.Temperature);
            Assert.Equal("K", unit.Temperature.Unit);
        }

        // Job: results read back into a mill keep the unit each result entry gives.
        [Fact]
        public void MillResultsReadBackKeepTheirUnits()
        {
            MillBase mill = (MillBase)Create("MillBall");
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);
            new CycadXml().AppendXmlParameterNode(unitNode.AppendChild(doc.CreateElement("ParameterList")), "Power Gross", "120", "kW");

            mill.XmlProcessUnitResults(unitNode);

            PowerAndUnit power = mill.MillParameters.MillResults.PowerGross;
            Assert.Equal("120 kW", power.Power + " " + power.Unit);
        }

        // Job: a second stream on an outlet is refused with the message; a splitter takes several.
        [Fact]
        public void SecondStreamOnAnOutletIsRefusedButASplitterTakesIt()
        {
            Document document;
            Page page = NewPage(out document);
            Element unit = Create("PumpCentrifugal");
            Element next = Create("TankAgitated1");
            Element splitter = Create("StreamSplitter");
            PageFunctionality.AddElementToPage(page, unit);
            PageFunctionality.AddElementToPage(page, next);
            PageFunctionality.AddElementToPage(page, splitter);
            ConnectionPoint outlet = unit.ConnectionPoints["Outlet"];
            ConnectionPoint inlet = next.ConnectionPoints["Inlet"];

            Assert.True(ElementFunctionality.ConnectElements(new ProcessStream(), outlet, inlet));
            ProcessStream second = new ProcessStream();
            Assert.False(ElementFunctionality.ConnectElements(second, outlet, inlet));
            PageFunctionality.AddElementToPage(page, second);
            Exception refused = Assert.ThrowsAny<Exception>(() => outlet.Connections.Add(second.GetPlugPoint(PlugPointType.Start)));
            Assert.Contains("limit", refused.Message);

            ConnectionPoint split = splitter.ConnectionPoints["Outlet"];
            Assert.True(ElementFunctionality.ConnectElements(new ProcessStream(), split, inlet));
            Assert.True(ElementFunctionality.ConnectElements(new ProcessStream(), split, next.ConnectionPoints["Inlet"]));
            Assert.Equal(2, split.ConnectionsCount);
        }

        // Job: the property grid shows a unit's CycadElement properties; its editors open their dialogs and write back.
        [Fact]
        public void PropertyGridShowsProcessPropertiesAndEditorsWriteBack()
        {
            HeapLeachPFD heap = (HeapLeachPFD)Create("HeapLeachPFD");
            PropertyDescriptorCollection shown = TypeDescriptor.GetConverter(heap).GetProperties(null, heap, null);
            Assert.NotNull(shown.Find("Temperature", false));
            Assert.NotNull(shown.Find("EquipmentTagAndPosition", false));
            foreach (PropertyDescriptor property in shown)
                Assert.NotNull(property.Attributes[typeof(CycadElementAttribute)]);

            PropertyDescriptor vle = TypeDescriptor.GetProperties(heap)["VapourLiquidEquilibria"];
            UITypeEditor editor = (UITypeEditor)vle.GetEditor(typeof(UITypeEditor));
            object edited = WithDialog<TextEditForm>(form => form.Value = "Raoult", () => editor.EditValue(new Context(heap), null, vle.GetValue(heap)));
            Assert.Equal("Raoult", edited);

            PropertyDescriptor reactions = TypeDescriptor.GetProperties(heap)["Reactions"];
            editor = (UITypeEditor)reactions.GetEditor(typeof(UITypeEditor));
            WithDialog<ReactionsForm>(form => form.AddRow(), () => editor.EditValue(new Context(heap), null, reactions.GetValue(heap)));
            Assert.Equal(1, heap.ReactionList.ReactionList.Count);
        }

        // Job: a reaction added in the reactions dialog takes the equation typed into its grid row.
        [Fact]
        public void ReactionEquationIsTypedIntoTheReactionsGrid()
        {
            IReactor unit = (IReactor)Create("CentrifugeSingle");
            using (ReactionsForm form = new ReactionsForm(unit.ReactionList))
            {
                form.Show();
                form.AddRow();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                grid.CurrentCell = grid.Rows[0].Cells["Equation"];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "CuO + H2SO4 = CuSO4 + H2O";
                Assert.True(grid.EndEdit());
            }
            Assert.Equal("CuO + H2SO4 = CuSO4 + H2O", ((Reaction)unit.ReactionList.ReactionList[0]).Equation);
        }

        // Job: a reaction's conversion typed into the reactions grid is taken as its percentage.
        [Fact]
        public void ReactionConversionIsTypedIntoTheReactionsGrid()
        {
            IReactor unit = (IReactor)Create("CentrifugeSingle");
            using (ReactionsForm form = new ReactionsForm(unit.ReactionList))
            {
                form.Show();
                form.AddRow();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                grid.CurrentCell = grid.Rows[0].Cells["Conversion"];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "90";
                Assert.True(grid.EndEdit());
            }
            ValueAndPercentage conversion = ((Reaction)unit.ReactionList.ReactionList[0]).Conversion;
            Assert.Equal("90 %", conversion.Percentage + " " + conversion.Unit);
        }

        // Job: the jaw crusher is deleted through the clipboard delete.
        [Fact]
        public void JawCrusherIsDeletedThroughTheClipboardDelete()
        {
            Document document;
            Page page = NewPage(out document);
            Element jaw = Create("CrusherJaw1");
            PageFunctionality.AddElementToPage(page, jaw);

            Assert.True(ClipboardElementFunctionality.CanExecute(jaw, ClipboardOperation.Delete));
            ClipboardElementFunctionality.Execute(null, jaw, ClipboardOperation.Delete);
            Assert.Equal(0, page.Elements.Count);
        }

        // Rule: the jaw crusher keeps its first size, 1.65 x 1.50 dm.
        [Fact]
        public void JawCrusherIsOnePointSixFiveByOnePointFiveDecimetres()
        {
            Element jaw = Create("CrusherJaw1");
            Assert.Equal(165.0, jaw.Size.Width.Millimeter, 6);
            Assert.Equal(150.0, jaw.Size.Height.Millimeter, 6);
        }

        // Job: HeapLeachPFD holds MiviLio's heap parameters through save and load.
        [Fact]
        public void HeapLeachHoldsTheHeapParametersThroughSaveAndLoad()
        {
            Document document;
            Page page = NewPage(out document);
            HeapLeachPFD heap = (HeapLeachPFD)Create("HeapLeachPFD");
            PageFunctionality.AddElementToPage(page, heap);
            Assert.Equal("6.0", heap.HeapDimensions.HeapHeight.Length);
            heap.HeapDimensions.HeapHeight.Length = "8.5";

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            stream.Position = 0;
            HeapLeachPFD loaded = (HeapLeachPFD)Document.LoadDocument(stream).Pages[0].Elements[0];

            Assert.Equal("8.5", loaded.HeapDimensions.HeapHeight.Length);
            Assert.Equal("m", loaded.HeapDimensions.HeapHeight.Unit);
        }

        // Job: under a culture with the decimal comma (dot as group separator) the heap's default values read the same.
        [Fact]
        public void HeapLeachDefaultsReadTheSameUnderADecimalCommaCulture()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                HeapLeachPFD heap = (HeapLeachPFD)Create("HeapLeachPFD");
                Assert.Equal("1000.0000", heap.ThermalProperties.AverageHeatCapacity.HeatCapacity);
                Assert.Equal("1.0000", heap.HeapDimensions.Area.Area);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Rule: the verbose XML (the undo snapshot) carries tag, position and energy balance to another unit.
        [Fact]
        public void VerboseXmlCarriesTagPositionAndEnergyBalance()
        {
            PFDLibProcessUnitBase source = (PFDLibProcessUnitBase)Create("Reactor");
            source.EquipmentTagAndPosition.EquipmentTag = "R-7";
            source.EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopLeft;
            source.EnergyBalance = eEnergyBalance.NonIsothermal;
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);
            source.XmlProcessUnitWriteVerbose(unitNode, doc);

            PFDLibProcessUnitBase target = (PFDLibProcessUnitBase)Create("Reactor");
            target.XmlProcessUnitReadVerbose(unitNode);

            Assert.Equal("R-7", target.EquipmentTagAndPosition.EquipmentTag);
            Assert.Equal(eEquipmentTagPosition.TopLeft, target.EquipmentTagAndPosition.Position);
            Assert.Equal(eEnergyBalance.NonIsothermal, target.EnergyBalance);
        }

        // Job: an after settler placed on a page has its two inlets on its left side, a quarter of its height from top and bottom.
        [Fact]
        public void AfterSettlerInletsSitOnItsLeftSide()
        {
            Document document;
            Page page = NewPage(out document);
            Element settler = Create("AfterSettler");
            PageFunctionality.AddElementToPage(page, settler);

            Assert.Equal(250.0, settler.ConnectionPoints["Inlet"].Location.Y.Millimeter - settler.Bounds.Top.Millimeter, 6);
            Assert.Equal(750.0, settler.ConnectionPoints["Inlet2"].Location.Y.Millimeter - settler.Bounds.Top.Millimeter, 6);
        }

        // Job: a tag of the older saved form keeps the size of a border line weight set in inches through save and load.
        [Fact]
        public void OlderTagKeepsItsBorderLineWeightThroughSaveAndLoad()
        {
            ValleDex.EquipmentTagAndPosition tag = new ValleDex.EquipmentTagAndPosition();
            tag.LineWeight = new MeasurementUnit(0.1, MeasurementUnitType.Inch);
            MemoryStream stream = new MemoryStream();
            tag.Serialize(new IxdaLio.Serialization.StructuredSerializationArchive(stream, null));
            stream.Position = 0;

            ValleDex.EquipmentTagAndPosition loaded = new ValleDex.EquipmentTagAndPosition();
            loaded.Deserialize(new IxdaLio.Serialization.StructuredDeserializationArchive(stream, null));

            Assert.Equal(2.54, loaded.LineWeight.Millimeter, 6);
        }

        // Runs the editor call; the dialog of type T it opens is edited and accepted, any other is closed.
        // A dialog that closed before it was handed over (the display under load can do that) is
        // opened again, up to three times.
        private static object WithDialog<T>(Action<T> edit, Func<object> run) where T : Form
        {
            bool accepted = false;
            object result = null;
            for (int attempt = 0; attempt < 3 && !accepted; attempt++)
            {
                using (new ModalCloser(open =>
                {
                    T form = open as T;
                    if (form == null)
                        return false;
                    edit(form);
                    form.DialogResult = DialogResult.OK;
                    accepted = true;
                    return true;
                }))
                {
                    result = run();
                }
            }
            return result;
        }

        private class Context : ITypeDescriptorContext
        {
            private readonly object instance;

            public Context(object instance) { this.instance = instance; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return instance; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) { return null; }
        }

        private static int InkedPixels(Bitmap bitmap)
        {
            int inked = 0;
            for (int x = 0; x < bitmap.Width; x += 2)
                for (int y = 0; y < bitmap.Height; y += 2)
                    if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        inked++;
            return inked;
        }

        // Job: an autoclave with three agitators keeps them through save and load.
        [Fact]
        public void AutoclaveKeepsItsAgitatorCountThroughSaveAndLoad()
        {
            Document document;
            Page page = NewPage(out document);
            AutoclaveMiddle autoclave = (AutoclaveMiddle)Create("AutoclaveMiddle");
            PageFunctionality.AddElementToPage(page, autoclave);
            autoclave.NumberOfAgitators = 3;

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            stream.Position = 0;
            AutoclaveMiddle loaded = (AutoclaveMiddle)Document.LoadDocument(stream).Pages[0].Elements[0];

            Assert.Equal(3, loaded.NumberOfAgitators);
        }

        // Job: an electrowinning unit writes its parameter list once.
        [Fact]
        public void ElectrowinningWritesItsParameterListOnce()
        {
            PFDLibProcessUnitBase unit = (PFDLibProcessUnitBase)Create("ElectrowinningPFD");
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);

            ((IXmlProcessUnitResults)unit).XmlProcessUnit(unitNode, doc);

            Assert.Equal(1, unitNode.SelectNodes("ParameterList").Count);
        }

        // Job: a casting wheel keeps the fill colour set on it when it is drawn.
        [Fact]
        public void CastingWheelKeepsItsFillColourWhenDrawn()
        {
            Document document;
            Page page = NewPage(out document);
            Element wheel = Create("CastingWheel");
            PageFunctionality.AddElementToPage(page, wheel);
            wheel.Style.FillProperties.Color = Color.Red;

            using (Bitmap bitmap = new Bitmap(100, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
                wheel.Render(new RenderToImageEngine(graphics, MeasurementUnitType.Millimeter));

            Assert.Equal(Color.Red.ToArgb(), wheel.Style.FillProperties.Color.ToArgb());
        }

        // Job: the heat duty of a pasted copy is edited without changing the original.
        [Fact]
        public void PastedCopyKeepsItsOwnHeatDuty()
        {
            PFDLibProcessUnitBase source = (PFDLibProcessUnitBase)Create("Reactor");
            source.HeatTransferDuty.EnergyRate = "40";
            PFDLibProcessUnitBase copy = (PFDLibProcessUnitBase)PasteCopy(source);

            copy.HeatTransferDuty.EnergyRate = "75";

            Assert.Equal("40", source.HeatTransferDuty.EnergyRate);
        }

        // Rule: the verbose XML (the undo snapshot) carries the heat duty and its unit to another unit.
        [Fact]
        public void VerboseXmlCarriesHeatDuty()
        {
            PFDLibProcessUnitBase source = (PFDLibProcessUnitBase)Create("Reactor");
            source.HeatTransferDuty.EnergyRate = "12.5";
            source.HeatTransferDuty.Unit = "MW";
            XmlDocument doc = new XmlDocument();
            XmlElement unitNode = doc.CreateElement("UnitOp");
            doc.AppendChild(unitNode);
            source.XmlProcessUnitWriteVerbose(unitNode, doc);

            PFDLibProcessUnitBase target = (PFDLibProcessUnitBase)Create("Reactor");
            target.XmlProcessUnitReadVerbose(unitNode);

            Assert.Equal("12.5 MW", target.HeatTransferDuty.EnergyRate + " " + target.HeatTransferDuty.Unit);
        }

        // Job: a copy pasted through the clipboard has one connection point of each name.
        [Theory]
        [InlineData("StreamJoinPFD")]
        [InlineData("StreamDistributor")]
        [InlineData("TankOverflow")]
        [InlineData("Ausmelt")]
        [InlineData("CentrifugeTricanter")]
        [InlineData("HeatExchangerBase")]
        public void PastedCopyHasOneConnectionPointOfEachName(string typeName)
        {
            Element copy = PasteCopy(Create(typeName));

            string[] names = copy.ConnectionPoints.Cast<ConnectionPoint>().Select(p => p.Name).ToArray();
            Assert.Equal(names.Distinct().Count(), names.Length);
        }

        // Job: an overflow tank set to more outputs than it holds is still copied and pasted.
        [Fact]
        public void OverflowTankWithTooManyOutputsIsPasted()
        {
            Element tank = Create("TankOverflow");
            TypeDescriptor.GetProperties(tank)["NumberOfOutputPoints"].SetValue(tank, 25);

            Element copy = PasteCopy(tank);

            Assert.True(copy.ConnectionPoints.Contains("Output19"));
        }

        // Job: a pasted double screen keeps the fraction set for its lower deck.
        [Theory]
        [InlineData("ScreenDouble")]
        [InlineData("ScreenDoubleDeck")]
        [InlineData("ScreenVibratingDouble")]
        public void PastedDoubleScreenKeepsItsLowerDeckFraction(string type)
        {
            Element screen = Create(type);
            PropertyDescriptor fraction = TypeDescriptor.GetProperties(screen)["FractionToLowerDeck"];
            ((ValueAndPercentage)fraction.GetValue(screen)).Percentage = "40";

            Element copy = PasteCopy(screen);

            Assert.Equal("40", ((ValueAndPercentage)fraction.GetValue(copy)).Percentage);
        }

        // Places the element on a page, copies it to the clipboard and pastes it; returns the pasted copy.
        private static Element PasteCopy(Element element)
        {
            Document document;
            Page page = NewPage(out document);
            document.ActivePage = page;
            PageFunctionality.AddElementToPage(page, element);
            SimpleElementCollection selection = new SimpleElementCollection();
            selection.Add(element);
            PageFunctionality.CopyElements(selection);
            return (Element)ClipboardFunctionality.PasteElementClipping(page, IxdaLio.DrariRix.Clipboard.ElementClippingDataObject.GetClipboardElementClipping())[0];
        }
    }
}
