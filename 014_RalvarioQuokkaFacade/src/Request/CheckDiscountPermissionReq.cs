/*
 * Carries a user's credentials with a discount type and value, so the pair can be checked for
 * discount permission.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class CheckDiscountPermissionReq
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public int DiscountType { get; set; }
        public decimal DiscountValue { get; set; }
    }
}
