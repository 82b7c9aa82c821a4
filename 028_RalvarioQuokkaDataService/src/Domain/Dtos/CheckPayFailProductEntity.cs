/*
 * Holds the name, expiry date and failure type of one product, all as plain strings.
 */
namespace Ralvario.Quokka.Data.Service.Domain.Dtos
{
    public class CheckPayFailProductEntity
    {
        public string ProductName { get; set; }

        public string ExpireDate { get; set; }

        public string FailType { get; set; }
    }
}
