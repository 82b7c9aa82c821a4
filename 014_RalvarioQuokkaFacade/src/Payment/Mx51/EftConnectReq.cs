using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    /// <summary>
    /// Connection settings for one terminal. Nothing here validates the address, port or enum
    /// values.
    /// </summary>
    public class EftConnectReq
    {
        /// <summary>
        /// Mx51 Id
        /// </summary>
        public string MachineID { get; set; }

        /// <summary>
        /// IP address
        /// </summary>
        public string EFTClientAddress { get; set; }

        /// <summary>
        /// Defaults to 0 when unset. A value outside 1–65535 is not rejected here.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Environment
        /// </summary>
        public EftEnvironmentEnum EftEnvironment { get; set; }

        public EFTPOSTypeEnum EFTPOSType { get; set; }

        /// <summary>
        /// Our POS Seq, use to pair the Linkly machine
        /// </summary>
        public int Seq { get; set; }
    }
}
