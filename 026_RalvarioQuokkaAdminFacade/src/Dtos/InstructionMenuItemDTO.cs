namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A menu item offered when picking what to link as an instruction.
    /// </summary>
    public class InstructionMenuItemDTO
    {
        public string ItemCode { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string CultureDescription { get; set; }

        public decimal Price { get; set; }

        public bool Instruction { get; set; }
    }
}
