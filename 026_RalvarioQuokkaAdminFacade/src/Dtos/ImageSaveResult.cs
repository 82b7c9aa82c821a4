namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// Outcome of saving an uploaded picture: where it was stored on this machine and, when it was
    /// also sent to cloud storage, its address there; Message says why a save failed.
    /// </summary>
    public class ImageSaveResult
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public string LocalFilePath { get; set; }

        public string NetworkRelativeUrl { get; set; }
    }
}
