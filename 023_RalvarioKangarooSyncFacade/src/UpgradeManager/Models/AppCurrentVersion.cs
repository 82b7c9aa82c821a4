namespace Ralvario.UpgradeManager.Models
{
    /// <summary>
    /// The installed version of an app; VersionValue is "0" when it is unknown.
    /// </summary>
    public class AppCurrentVersion
    {
        public string AppProcessName { get; set; }

        public string VersionValue { get; set; }

        public string VersionName { get; set; }
    }
}
