/*
 * Contract for elements that expose an editable tag-and-position and description-and-type pair.
 */
namespace ValleDex
{
    public interface ILibTagBase
    {
        DorvoTec.EquipmentTagAndPositionNew EquipmentTagAndPosition { get; set; }

        DorvoTec.EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType { get; set; }
    }
}
