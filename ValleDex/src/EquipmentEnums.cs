/*
 * Defines short-backed option sets for equipment elements: screen and dispersion models, flow
 * direction, tank lid, bottom and port placement, drawing style and contact surface. Each is a
 * plain value list with no behaviour of its own.
 */
namespace ValleDex
{
    public enum eCILScreenModel : short
    {
        Default = 0,
        SeparationFactors = 1,
    }

    public enum eAxialAndConvectiveDispersionModelType : short
    {
        /// <summary>
        /// Numbering starts at 1 here and in most sets below, so a field of such a type left at its
        /// default holds 0, which names no member.
        /// </summary>
        AxialDispersion = 1,
        ConvectiveAndDispersion = 2
    }
    public enum eDirectionLR : short
    {
        LeftToRight = 1,
        RightToLeft = 2
    }
    public enum eTankLid : short
    {
        Open = 1,
        Flat = 2
    }
    public enum eTankBottom : short
    {
        Flat = 1,
        Conical = 2,
        DeepCone = 3
    }
    public enum eTankPortPosition : short
    {
        Bottom = 1,
        Top = 2
    }
    /// <summary>
    /// Only three distinct values exist, and every other member is an alias equal to one of them.
    /// Parsing any alias gives that value, while formatting a value back to text may return any of
    /// its equal names.
    /// </summary>
    public enum eDrawingSelection : short
    {
        Standard = 1,
        Block = 2,
        Image1 = 3,
        // The names the element libraries use for Standard.
        Symbol = Standard,
        SYMBOL = Standard,
        DrawSymbol = Standard,
        PFD = Standard,
        NominalDrawing = Standard,
        Stream = Standard,
        Specialized = Standard,
        Power = Standard,
        RenderDescription = Standard,
        RenderDesignElement = Standard,
        eOnlyCoordinates = Standard,
        Both = Standard,
        BothSymbolAndIcon = Standard,
        BlockAndSymbol = Standard,
        BlockAndDetailed = Standard,
        // The names the element libraries use for Block.
        DrawAsBlock = Block,
        BFD = Block,
        BLOCK_ENG_PLOT_OUTPUT = Block,
        FullBlock = Block,
        Block_Flow_Symbol = Block,
        // The names the element libraries use for Image1.
        Image = Image1,
        DrawImage = Image1,
        Bitmap = Image1,
        Picture = Image1,
        UsePicture = Image1,
        ICON = Image1,
        UseCustomShape = Image1
    }
    public enum eContactSurface : short
    {
        Top =1 ,
        Bottom =2
    }
}
