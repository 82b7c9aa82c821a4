namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Environment a card terminal is paired in; stored as an int in eftmachinepair.EftEnvironment
    /// and efttransactionactive.EftEnvironment, where 0 is the column default. Each terminal kind
    /// uses its own members: Tyro Dev/Test/Prod, Linkly and Westpac Dev/Prod, mx51 Doghouse,
    /// Eftpos and Pax, Windcave Test/Producation.
    /// </summary>
    public enum EftEnvironmentEnum
    {
        Dev = 0,
        Test = 1,
        Prod = 2,
        Doghouse = 3,
        Eftpos = 4,
        Pax = 5,
        Real = 6,
        Producation = 7,
    }
}
