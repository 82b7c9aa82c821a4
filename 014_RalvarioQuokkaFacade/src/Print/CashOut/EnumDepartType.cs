namespace Ralvario.Quokka.Facade.Print.CashOut
{
    /// <summary>
    /// Values of CashFloat.OpType (an int) as PayOutFacade stores them: 1 when cash is added to
    /// the float.
    /// </summary>
    public static class EnumDepartType
    {
        public const int FloatIn = 1;
    }
}
