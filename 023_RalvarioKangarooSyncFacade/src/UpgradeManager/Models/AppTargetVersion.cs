namespace Ralvario.UpgradeManager.Models
{
    /// <summary>
    /// The version an app is to be upgraded to and where its setup zip is downloaded from.
    /// </summary>
    public class AppTargetVersion
    {
        public string AppProcessName { get; set; }

        public string NewVersionValue { get; set; }

        public string NewVersionName { get; set; }

        public string ZipDownloadUrl { get; set; }

        /// <summary>
        /// The app, a whole-number version (the setup config keeps it as a number) and the zip's
        /// URL must be given; the version name may be empty.
        /// </summary>
        public bool IsAvalible()
        {
            return !string.IsNullOrWhiteSpace(AppProcessName)
                && int.TryParse(NewVersionValue, out _)
                && !string.IsNullOrWhiteSpace(ZipDownloadUrl);
        }
    }
}
