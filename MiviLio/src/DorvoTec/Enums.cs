namespace DorvoTec
{
    /// <summary>
    /// Process model choice AgitatorType (the names its callers use).
    /// </summary>
    public enum eAgitatorType
    {
        Propellor,
        Anchor,
        FlatBlade,
        PitchBlade,
        Squirrel,
        Paddle,
        Agitator,
        Sweep_Agitator,
        Multitiered_Agitator,
        Flat_Blade_Turbine,
        Pitch_Blade_Turbine,
        Anchor_Agitator,
        Helical_Ribbon,
        Unspecified
    }

    /// <summary>
    /// Process model choice CoilPosition (the names its callers use).
    /// </summary>
    public enum eCoilPosition
    {
        Radial,
        Middle
    }

    /// <summary>
    /// Process model choice ConnectionPointNames (the names its callers use).
    /// </summary>
    public enum eConnectionPointNames
    {
        Inlet,
        Outlet
    }

    /// <summary>
    /// Process model choice CrusherModel (the names its callers use).
    /// </summary>
    public enum eCrusherModel
    {
        Bond,
        PowerLaw,
        Selection,
        SelectionExtended,
        CrushedP80
    }

    /// <summary>
    /// Process model choice DesignMode (the names its callers use).
    /// </summary>
    public enum eDesignMode
    {
        Rating,
        Simulation,
        Design,
        UserDefined
    }

    /// <summary>
    /// Process model choice EnergyBalance (the names its callers use).
    /// </summary>
    public enum eEnergyBalance
    {
        Isothermal,
        NonIsothermal,
        Neither,
        HeatAdded,
        On,
        CalculateHeatDuty
    }

    /// <summary>
    /// Process model choice EvaporatorModel (the names its callers use).
    /// </summary>
    public enum eEvaporatorModel
    {
        Steady
    }

    /// <summary>
    /// Process model choice FeedPSDDefinition (the names its callers use).
    /// </summary>
    public enum eFeedPSDDefinition
    {
        Equation = 1,
        UserData,
        DataBase
    }

    /// <summary>
    /// Process model choice Flipped (the names its callers use).
    /// </summary>
    public enum eFlipped
    {
        Horizontal,
        Below
    }

    /// <summary>
    /// Process model choice FlotationModel (the names its callers use).
    /// </summary>
    public enum eFlotationModel
    {
        Brokemshire,
        Saleh,
        Klimpel,
        FirstOrderKinetics,
        Amelunxen,
        RecoverMaterialToConcentrate
    }

    /// <summary>
    /// Process model choice Forged (the names its callers use).
    /// </summary>
    public enum eForged
    {
        eIsForged,
        eIsCast
    }

    /// <summary>
    /// Process model choice GasAbsorptionModelPFD (the names its callers use).
    /// </summary>
    public enum eGasAbsorptionModelPFD
    {
        Simple,
        Recovery3to1,
        Recovery5to1
    }

    /// <summary>
    /// Process model choice GradationModel (the names its callers use).
    /// </summary>
    public enum eGradationModel
    {
        Quadratic,
        Cubic,
        Selection,
        SelectionExtended,
        Napier_Munn,
        Karra
    }

    /// <summary>
    /// Process model choice HeatTransferEquipment (the names its callers use).
    /// </summary>
    public enum eHeatTransferEquipment
    {
        Jacket,
        Jacketted,
        None,
        PipeCoil,
        Coils,
        CoolingCoil,
        Reactor,
        Coil
    }

    /// <summary>
    /// Process model choice HydrocycloneModel (the names its callers use).
    /// </summary>
    public enum eHydrocycloneModel
    {
        Avila,
        constant,
        StandardCyclone,
        Constant_Overflow,
        ConstantPhaseSegregation,
        PC_Product_Size,
        Phase
    }

    /// <summary>
    /// Process model choice MagneticSeparationModel (the names its callers use).
    /// </summary>
    public enum eMagneticSeparationModel
    {
        Model_1,
        Chin,
        Jensen
    }

    /// <summary>
    /// Process model choice MaterialShape (the names its callers use).
    /// </summary>
    public enum eMaterialShape
    {
        Slabby,
        Cubical
    }

    /// <summary>
    /// Process model choice MillLinerCondition (the names its callers use).
    /// </summary>
    public enum eMillLinerCondition
    {
        MILL_LINER_NEW = 1,
        MILL_LINER_MEDIUM,
        MILL_LINER_OLD
    }

    /// <summary>
    /// Process model choice MillType (the names its callers use).
    /// </summary>
    public enum eMillType
    {
        MILL_BALL,
        MILL_SAG,
        ballMill,
        sagMill
    }

    /// <summary>
    /// Process model choice MillingModel (the names its callers use).
    /// </summary>
    public enum eMillingModel
    {
        Bond,
        QUADRATIC,
        CUBIC,
        specificBreakageRate,
        definedProduct,
        Model_1,
        PBM,
        Kavetsky,
        Tosun,
        Karra,
        Austin,
        Empirical,
        MillAcharEquation
    }

    /// <summary>
    /// Process model choice PumpBoxModel (the names its callers use).
    /// </summary>
    public enum ePumpBoxModel
    {
        Default,
        Solids
    }

    /// <summary>
    /// Process model choice ReactorModel (the names its callers use).
    /// </summary>
    public enum eReactorModel
    {
        CSTR,
        Conversion,
        Adiabatic,
        Isothermal,
        Simple,
        Stoichiometric
    }

    /// <summary>
    /// Process model choice ScreenModel (the names its callers use).
    /// </summary>
    public enum eScreenModel
    {
        edscPercentPassing,
        edscPartition,
        edscComponentBasedPartition,
        IDEAL,
        PARTITION_CURVE,
        Banana,
        MostFineDeck,
        SVG,
        DeportementScreen,
        MTSScreen,
        ProbabilityScreen,
        VanderWaltTrommel,
        VanderWaltDewatering,
        ARRAY_OF_1X1_WITH_BATEMANN,
        OPERATING_CURVE_1X1,
        ARRAY_OF_1X1_WITHOUT_BATEMANN,
        ARRAY_OF_1X1_WITH_SPERN,
        Sharp,
        Perfect,
        OperatingCurve,
        CutPoint,
        SplitFraction
    }

    /// <summary>
    /// Process model choice ScreenModelSimple (the names its callers use).
    /// </summary>
    public enum eScreenModelSimple
    {
        StandardModel
    }

    /// <summary>
    /// Process model choice SeparationModel (the names its callers use).
    /// </summary>
    public enum eSeparationModel
    {
        Basic,
        Multiple
    }

    /// <summary>
    /// Process model choice SpiralConcentratorModel (the names its callers use).
    /// </summary>
    public enum eSpiralConcentratorModel
    {
        LeachCipPackage,
        Tavares
    }

    /// <summary>
    /// Process model choice ThickenerModel (the names its callers use).
    /// </summary>
    public enum eThickenerModel
    {
        UnderflowDensity
    }

    /// <summary>
    /// Process model choice VesselMaterialsOfConstruction (the names its callers use).
    /// </summary>
    public enum eVesselMaterialsOfConstruction
    {
        MildSteel,
        CarbonSteel,
        StainlessSteel,
        RubberLined,
        Fibreglass,
        Concrete
    }

    /// <summary>
    /// The source of the daily weather of a heap.
    /// </summary>
    public enum eWeatherModel
    {
        WeatherFile,
        Northern_Chile,
        DefaultValue
    }

    /// <summary>
    /// Process model choice MillLinerType (the names its callers use).
    /// </summary>
    public enum eMillLinerType
    {
        Metal = 1,
        Rubber
    }

    /// <summary>
    /// Process model choice MillLinerProfile (the names its callers use).
    /// </summary>
    public enum eMillLinerProfile
    {
        Smooth = 1,
        Wave,
        Lifter
    }

    /// <summary>
    /// Process model choice MillGearing (the names its callers use).
    /// </summary>
    public enum eMillGearing
    {
        Gear = 1,
        GearlessDrive
    }

}
