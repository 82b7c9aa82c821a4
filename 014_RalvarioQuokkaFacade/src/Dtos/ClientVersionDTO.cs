/*
 * Describes a client build: its name, numeric version, display name and notes, a compatibility
 * number, an upgrade link and three upgrade flags.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class ClientVersionDTO
    {
        public string ClientName { get; set; }

        public int VersionValue { get; set; }

        public string VersionName { get; set; }

        public string VersionDesc { get; set; }

        public int CompatlibeVersuib { get; set; }

        public string UpgradeUrl { get; set; }

        public bool UpgradeFlag { get; set; }

        public bool ForceUpgradeFlag { get; set; }

        public bool DependUpgradeFlag { get; set; }
    }
}
