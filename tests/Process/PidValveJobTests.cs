/*
 * Checks the PID valve library against the drawing framework. Registering its assembly yields two
 * element types, and a BallValve's state and actuator settings survive a save to a memory stream
 * and a reload. Its type converter limits the property grid to properties marked with
 * CycadElementAttribute.
 */
using System.ComponentModel;
using System.IO;
using CycadProcessPIDLibrary;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.Process
{
    public class PidValveJobTests
    {
        // Job: registering CycadProcessPIDLibrary.dll lists its element types.
        [Fact]
        public void RegisteringThePidLibraryListsItsTwoValves()
        {
            ElementTypeAssembly typeAssembly = new ElementTypeAssembly();
            typeAssembly.LoadFromAssembly(typeof(BallValve).Assembly, null);

            Assert.Equal(2, typeAssembly.ElementTypes.Count);
        }

        // Job: a valve on a page toggles open/closed and keeps its actuator tag through save and load.
        [Fact]
        public void ValveTogglesAndKeepsItsActuatorTagThroughSaveAndLoad()
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            BallValve valve = new BallValve();
            PageFunctionality.AddElementToPage(page, valve);
            valve.ActuatorType = eActuatorType.Digital;
            valve.ActTopText = "FV";
            valve.ActBottomText = "101";

            // A new valve starts Open, so setting Closed makes the round trip carry a change from
            // the default.
            Assert.Equal(eTwoWayValveState.Open, valve.ValveState);
            valve.ValveState = eTwoWayValveState.Closed;

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            // The stream is rewound before loading, otherwise reading would start at its end.
            stream.Position = 0;
            // The valve is the page's only element, so it is Elements[0] after loading.
            BallValve loaded = (BallValve)Document.LoadDocument(stream).Pages[0].Elements[0];

            Assert.Equal(eTwoWayValveState.Closed, loaded.ValveState);
            Assert.Equal(eActuatorType.Digital, loaded.ActuatorType);
            Assert.Equal("FV", loaded.ActTopText);
            Assert.Equal("101", loaded.ActBottomText);
        }

        // Job: the property grid of an element shows its CycadElement properties (and no others).
        [Fact]
        public void PropertyGridShowsOnlyTheValvesProcessProperties()
        {
            BallValve valve = new BallValve();
            TypeConverter converter = TypeDescriptor.GetConverter(valve);
            Assert.IsType<CycadElementTypeConverter>(converter);

            // The converter is asked for the valve's properties with a null context and no
            // attribute filter.
            PropertyDescriptorCollection shown = converter.GetProperties(null, valve, null);

            Assert.NotNull(shown.Find("ValveState", false));
            Assert.NotNull(shown.Find("ActuatorType", false));
            foreach (PropertyDescriptor property in shown)
                Assert.NotNull(property.Attributes[typeof(CycadElementAttribute)]);
            // Fewer properties than TypeDescriptor reports for the valve shows the converter left
            // some out.
            Assert.True(shown.Count < TypeDescriptor.GetProperties(valve).Count);
        }
    }
}
