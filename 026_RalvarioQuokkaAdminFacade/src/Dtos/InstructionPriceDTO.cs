namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// One size of a linked item with its prices. PriceKind is the item's size slot (0 to 3) the
    /// row came from.
    /// </summary>
    public class InstructionPriceDTO
    {
        public string SubDescription { get; set; }

        public string CultureSubDescription { get; set; }

        public decimal Price { get; set; }

        public decimal PackagePrice { get; set; }

        public decimal WeekendPrice { get; set; }

        public decimal HappyHourPrice { get; set; }

        public int PriceKind { get; set; }
    }
}
