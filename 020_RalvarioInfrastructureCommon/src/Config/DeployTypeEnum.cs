namespace Ralvario.Infrastructure.Common.Config
{
    /// <summary>
    /// None is 0, the value of an unset field; Merchant and Cloud are explicit.
    /// </summary>
    public enum DeployTypeEnum
    {
        None = 0,
        Merchant = 1,
        Cloud = 2,
        AllOnline = 3,
        Client = 4,
        /// <summary>
        /// A chain's head office, serving the branches of a merchant.
        /// </summary>
        ChainSide = 5,
    }
}
