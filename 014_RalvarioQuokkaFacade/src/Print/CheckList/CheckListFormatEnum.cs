namespace Ralvario.Quokka.Facade.Print.CheckList
{
    /// <summary>
    /// Values of the profile's CheckListFormat setting (an int): the detailed list prints special
    /// requests, the simple one leaves instruction lines out and keeps entry order.
    /// </summary>
    public static class CheckListFormatEnum
    {
        public const int Detailed = 0;

        public const int Simple = 1;
    }
}
