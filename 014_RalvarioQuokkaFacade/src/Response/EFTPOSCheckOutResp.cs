/*
 * Wraps two boolean outcomes and an optional nested CheckOutResp for an EFTPOS checkout.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class EFTPOSCheckOutResp
    {
        public bool PayResult { get; set; }

        public CheckOutResp? CheckOutResp { get; set; }

        public bool Result { get; set; }
    }
}
