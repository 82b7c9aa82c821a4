/*
 * A purchase amount and surcharge, both given as integers.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class PurchaseReq
    {
        public int Amount { get; set; }
        public int Surcharge { get; set; }
    }
}
