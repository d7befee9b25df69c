namespace ValleDex
{
    /// <summary>
    /// Marks a process flow diagram library element, the sender of the unit's XML change events.
    /// </summary>
    public interface IPFDLibBase
    {
    }
}
