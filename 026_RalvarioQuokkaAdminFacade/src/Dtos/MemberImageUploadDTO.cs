namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// The four member background image slots of one group: the local path and the cloud address
    /// of each; an empty value leaves that slot's value unset.
    /// </summary>
    public class MemberImageUploadDTO
    {
        public string image1 { get; set; }

        public string image2 { get; set; }

        public string image3 { get; set; }

        public string image4 { get; set; }

        public string cloudImage1 { get; set; }

        public string cloudImage2 { get; set; }

        public string cloudImage3 { get; set; }

        public string cloudImage4 { get; set; }
    }
}
