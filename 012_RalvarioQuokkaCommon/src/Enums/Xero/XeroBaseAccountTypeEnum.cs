namespace Ralvario.Quokka.Common.Enums.Xero
{
    /// <summary>
    /// Class of the Xero account a mapping points at (the AccountClass Xero reports for it).
    /// </summary>
    public enum XeroBaseAccountTypeEnum
    {
        ASSET = 1,
        EQUITY = 2,
        EXPENSE = 3,
        LIABILITY = 4,
        REVENUE = 5,
    }
}
