using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// An instruction linked to a menu item: Code is the linked item, ID its place among the
    /// item's links, Kind the group (see InstructionKind) it belongs to. Descriptions and prices
    /// are read from the linked item when listed.
    /// </summary>
    public class InstructionLinkDTO
    {
        public string ItemCode { get; set; }

        public int ID { get; set; }

        public string Code { get; set; }

        public int Kind { get; set; }

        public decimal Qty { get; set; }

        public decimal Price { get; set; }

        public int Condition { get; set; }

        public bool MaximunCharge { get; set; }

        public bool IsDefault { get; set; }

        public bool MultiPrice { get; set; }

        public int DefaultPriceKind { get; set; }

        public string Description1 { get; set; }

        public string CultureDescription { get; set; }

        public List<InstructionPriceDTO> PriceList { get; set; }
    }
}
