namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// An instruction is a menu item flagged as such, so it is edited with the menu item fields
    /// and starts out flagged.
    /// </summary>
    public class InstructionItemDTO : MenuItemDTO
    {
        public InstructionItemDTO()
        {
            Instruction = true;
        }
    }
}
