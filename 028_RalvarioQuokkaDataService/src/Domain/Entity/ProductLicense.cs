/*
 * A plain data holder pairing a product code with a license count and a price product type, with
 * no table attribute or base entity.
 */
namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    public class ProductLicense
    {

        public string ProductCode { get; set; }


        public int LicenseCount { get; set; }

        /// <summary>
        /// Managed / Extended
        /// </summary>
        public string PriceProductType { get; set; }
    }
}
