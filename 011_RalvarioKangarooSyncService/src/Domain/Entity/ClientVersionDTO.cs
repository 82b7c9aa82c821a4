/*
 * Two plain holders for a client's version: a numeric value and a name, a compatible version, an
 * upgrade URL and three upgrade flags. ClientVersionDTO adds a description, while
 * ClientVersionResp adds two display names.
 */
namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{

    public class ClientVersionDTO
    {
        public string ClientName { get; set; }
        public int VersionValue { get; set; }
        public string VersionName { get; set; }
        public string VersionDesc { get; set; }
        /// <summary>
        /// This is named CompatlibeVersuib here and CompatlibeVersion in ClientVersionResp, so
        /// copying by name between the two does not pair them.
        /// </summary>
        public int CompatlibeVersuib { get; set; }
        public string UpgradeUrl { get; set; }
        public bool UpgradeFlag { get; set; }
        public bool ForceUpgradeFlag { get; set; }
        public bool DependUpgradeFlag { get; set; }
    }

    public class ClientVersionResp
    {
        public string ClientName { get; set; }

        public int VersionValue { get; set; }
        public string VersionName { get; set; }
        public string DisplayName1 { get; set; }
        public string DisplayName2 { get; set; }

        public int CompatlibeVersion { get; set; }
        public string UpgradeUrl { get; set; }
        public bool UpgradeFlag { get; set; }
        public bool ForceUpgradeFlag { get; set; }
        public bool DependUpgradeFlag { get; set; }
    }
}
