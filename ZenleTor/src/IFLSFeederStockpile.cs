namespace ZenleTor
{
    /// <summary>
    /// Marks the JALTELIN stockpile feeders; no caller reads a member through it.
    /// </summary>
    public interface IFLSFeederStockpile
    {
    }
}
