namespace Ralvario.Quokka.Facade.Print.CheckList
{
    /// <summary>
    /// Values of the profile's CheckListDescription setting (an int): which menu item description
    /// the check list prints, numbered like the job list description settings.
    /// </summary>
    public static class DescriptionTypeEnum
    {
        public const int Description1 = 0;

        public const int Description2 = 1;

        public const int Description1AndDescription2 = 2;
    }
}
