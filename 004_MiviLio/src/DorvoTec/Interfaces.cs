using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>
    /// A unit of the process flow diagram that the mass balance calculates.
    /// </summary>
    public interface IProcessUnit
    {
        int ProcessUnitID { get; }
    }

    /// <summary>
    /// A unit whose parameter list is exchanged with the solver: XmlProcessUnit writes the
    /// parameter list under a unit node, XmlProcessUnitResults reads the results back.
    /// </summary>
    public interface IXmlProcessUnitResults
    {
        void XmlProcessUnit(XmlNode node, XmlDocument doc);

        void XmlProcessUnitResults(XmlNode nodeP);
    }

    /// <summary>
    /// A unit whose full state (tag, description, parameters) is written to and read from XML,
    /// which is how its changes are undone and redone.
    /// </summary>
    public interface IXmlProcessUnitVerbose
    {
        void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc);

        void XmlProcessUnitReadVerbose(XmlNode nodeP);
    }

    /// <summary>Marks a unit that reports calculated results.</summary>
    public interface IProcessUnitResults
    {
    }

    /// <summary>Marks a unit that reports extended (heat transfer) results.</summary>
    public interface IProcessUnitResultsExtended
    {
    }

    /// <summary>Marks a unit that takes part in a dynamic calculation.</summary>
    public interface IProcessUnitDynamic
    {
    }

    /// <summary>Marks a unit that carries design points.</summary>
    public interface IDesignPointContainer
    {
    }

    /// <summary>Marks a unit that carries data points.</summary>
    public interface IDataPointContainer
    {
    }

    /// <summary>Marks a unit that carries controller points.</summary>
    public interface IControllerPointContainer
    {
    }

    /// <summary>A unit in which reactions take place.</summary>
    public interface IReactor
    {
        ReactionExtList ReactionList { get; }
    }

    /// <summary>Marks a unit with an evaporation rate.</summary>
    public interface IEvaporationRate
    {
    }

    /// <summary>Marks a unit with a volume.</summary>
    public interface IVolume
    {
    }

    /// <summary>Marks a unit with an equipment code.</summary>
    public interface IEquipmentCode
    {
    }

    /// <summary>Marks an element that draws an equipment tag.</summary>
    public interface IEquipmentTag
    {
    }

    /// <summary>A unit that separates the feed by a list of separations.</summary>
    public interface ISeparator
    {
        ArrayList SeparationsList { get; set; }
    }

    /// <summary>A unit that separates the feed by phase.</summary>
    public interface IPhaseSeparator
    {
        ArrayList PhaseSeparationsList { get; set; }
    }

    /// <summary>Marks a unit with recovery factors.</summary>
    public interface IRecoveryFactor
    {
    }

    /// <summary>A screen with a screen model.</summary>
    public interface IScreen
    {
        eScreenModel Model { get; }
    }

    /// <summary>A screen made of decks.</summary>
    public interface IScreenDecks
    {
        eScreenModel Model { get; }
    }

    /// <summary>Marks a simple (single model) screen.</summary>
    public interface IScreenSimple
    {
    }

    /// <summary>Marks a unit with partition curves.</summary>
    public interface IPartitionCurves
    {
    }

    /// <summary>Marks a unit with gradation curves.</summary>
    public interface IGradationCurves
    {
    }

    /// <summary>A mill with breakage and selection functions.</summary>
    public interface IMill
    {
        BreakageAndSelectionList BreakageList { get; }

        eMillingModel MillingModel { get; }
    }

    /// <summary>Marks a SAG mill.</summary>
    public interface ISagMill
    {
    }

    /// <summary>Marks a crusher.</summary>
    public interface ICrusher
    {
    }

    /// <summary>A flotation cell with a flotation model.</summary>
    public interface IFlotationCell
    {
        eFlotationModel Model { get; }
    }

    /// <summary>A magnetic separator with a separation model.</summary>
    public interface IMagneticSeparator
    {
        eMagneticSeparationModel Model { get; }
    }

    /// <summary>A spiral concentrator with a model.</summary>
    public interface ISpiralConcentrator
    {
        eSpiralConcentratorModel Model { get; }
    }

    /// <summary>Marks a hydrocyclone.</summary>
    public interface IHydrocyclone
    {
    }

    /// <summary>Marks a mixer settler.</summary>
    public interface IMixerSettler
    {
    }

    /// <summary>Marks a co-current roaster.</summary>
    public interface IRoasterCocurrent
    {
    }

    /// <summary>Marks a plug flow reactor.</summary>
    public interface IPlugFlowReactor
    {
    }

    /// <summary>Marks a unit that reports profiles along its length.</summary>
    public interface IProfileResults
    {
    }

    /// <summary>Marks a material source or sink.</summary>
    public interface IMaterialSourceSink
    {
    }

    /// <summary>Marks an electrowinning cell.</summary>
    public interface IElectrowinning
    {
    }

    /// <summary>Marks a dynamic heap leach.</summary>
    public interface IHeapLeachDynamic
    {
    }

    /// <summary>Marks a stream distributor (one outlet point feeds several streams).</summary>
    public interface IStreamDistributor
    {
    }

    /// <summary>Marks a stream splitter (one outlet point feeds several streams).</summary>
    public interface IStreamSplitter
    {
    }

    /// <summary>Marks a stream split.</summary>
    public interface IStreamSplit
    {
    }

    /// <summary>Marks a stream join.</summary>
    public interface IStreamJoin
    {
    }

    /// <summary>Marks a feed stream flag.</summary>
    public interface IStreamFlagFeed
    {
    }

    /// <summary>Marks a product stream flag.</summary>
    public interface IStreamFlagProduct
    {
    }
}
