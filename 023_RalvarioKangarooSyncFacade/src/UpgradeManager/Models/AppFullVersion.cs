namespace Ralvario.UpgradeManager.Models
{
    /// <summary>
    /// A recorded upgrade target together with the version of the app installed now.
    /// </summary>
    public class AppFullVersion : AppTargetVersion
    {
        public AppCurrentVersion CurrentVersion { get; set; }

        /// <summary>
        /// True when the target is newer than the installed version; an unknown installed version
        /// counts as 0.
        /// </summary>
        public bool NeedUpgrade()
        {
            int.TryParse(CurrentVersion?.VersionValue, out int currentValue);
            return IsAvalible() && int.Parse(NewVersionValue) > currentValue;
        }
    }
}
