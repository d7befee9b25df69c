namespace ValleDex
{
    /// <summary>
    /// The shorts are kept by value, so existing numbers should not change once saved.
    /// </summary>
    public enum eCILScreenModel : short
    {
        Default = 0,
        SeparationFactors = 1,
    }

    public enum eAxialAndConvectiveDispersionModelType : short
    {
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
    /// <summary>
    /// DeepCone changes the agitator offset in DrawSymbol.
    /// </summary>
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
    public enum eDrawingSelection : short
    {
        Standard = 1,
        Block = 2,
        Image1 = 3
    }
    public enum eContactSurface : short
    {
        Top =1 ,
        Bottom =2
    }
}
