namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Business kind of a downloaded picture; stored as an int in ConfigPictureDownload.PictureType.
    /// MenuItem pictures go to menu-image and get a thumbnail, the others go to meta-image.
    /// </summary>
    public enum ImageBuzType
    {
        MenuItem = 1,
        Menu = 2,
        PayGateway = 3,
        AdImage = 4,
        PromotionPicture = 5,
        LED_ADD = 6,
    }
}
