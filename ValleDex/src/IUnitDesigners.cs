/*
 * Contract for objects that expose a read-only collection of unit designers.
 */
namespace ValleDex
{
    public interface IUnitDesigners
    {
        ValleDex.UnitDesignerCollection UnitDesigners { get; }
    } 
}
