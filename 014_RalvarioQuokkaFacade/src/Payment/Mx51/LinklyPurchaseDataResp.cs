/*
 * Holds two string fields with integer views of them that are parsed again on every read.
 */
namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class LinklyPurchaseDataResp
    {
        public string SUR { get; set; }

        public string AMT { get; set; }

        public int surcharge
        {
            get
            {
                // Null or empty gives 0; "150" gives 150; non-numeric text makes int.Parse throw.
                if (!string.IsNullOrEmpty(SUR))
                {
                    return int.Parse(SUR);
                }
                return 0;
            }
            // Assigned values are ignored.
            set { }
        }

        /// <summary>
        /// Same rule as surcharge, applied to AMT.
        /// </summary>
        public int surchargeAndAmount
        {
            get
            {
                if (!string.IsNullOrEmpty(AMT))
                {
                    return int.Parse(AMT);
                }
                return 0;
            }
            set { }
        }


    }
}
