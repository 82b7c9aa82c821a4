/*
 * Holds the checkout result for an order. It is built through two ValueOf factories that differ in
 * whether payment URLs are included.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class CheckOutResp
    {
        public string? OrderNo { get; set; }

        public string? TableNo { get; set; }

        public string? OrderVersion { get; set; }

        public string? CodeUrl { get; set; }

        public string? RedirectUrl { get; set; }

        /// <summary>
        /// Sets only the order number, table number and version, so CodeUrl and RedirectUrl stay
        /// null.
        /// </summary>
        public static CheckOutResp ValueOf(string orderNo, string tableNo, string orderVersion)
        {
            return new CheckOutResp
            {
                OrderNo = orderNo,
                TableNo = tableNo,
                OrderVersion = orderVersion
            };
        }

        /// <summary>
        /// Also sets the code URL and an optional redirect URL. Here tableNo is declared nullable,
        /// unlike in the first overload.
        /// </summary>
        public static CheckOutResp ValueOf(string orderNo, string? tableNo, string orderVersion, string codeUrl, string? redirectUrl = null)
        {
            return new CheckOutResp
            {
                OrderNo = orderNo,
                TableNo = tableNo,
                OrderVersion = orderVersion,
                CodeUrl = codeUrl,
                RedirectUrl = redirectUrl
            };
        }
    }
}
