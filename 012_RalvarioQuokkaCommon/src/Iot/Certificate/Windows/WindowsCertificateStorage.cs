using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Common.Iot.Certificate.Windows
{
    /// <summary>
    /// Windows系统证书存储实现 - the device certificate goes into the current user's personal store,
    /// where it is found again by thumbprint; the identity, PEMs included, is kept as JSON under
    /// LocalApplicationData so the PEM fallback still works.
    /// </summary>
    public class WindowsCertificateStorage : ICertificateStorage
    {
        private readonly string _identityPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Ralvario", "iot", "certs", "device-identity.json");

        /// <summary>
        /// 保存完整的设备身份信息
        /// </summary>
        public bool SaveDeviceIdentity(DeviceIdentity deviceIdentity)
        {
            try
            {
                deviceIdentity.CertificateThumbprint = AddToStore(deviceIdentity);
                Directory.CreateDirectory(Path.GetDirectoryName(_identityPath));
                File.WriteAllText(_identityPath, JsonConvert.SerializeObject(deviceIdentity, Formatting.Indented));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 加载完整的设备身份信息
        /// </summary>
        public DeviceIdentity LoadDeviceIdentity()
        {
            try
            {
                if (!File.Exists(_identityPath))
                    return null;
                return JsonConvert.DeserializeObject<DeviceIdentity>(File.ReadAllText(_identityPath));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Imports certificate and key into CurrentUser\My and returns the thumbprint, or null when
        /// they cannot be imported (the caller then loads the PEMs).
        /// </summary>
        private static string AddToStore(DeviceIdentity identity)
        {
            try
            {
                using var pemCert = X509Certificate2.CreateFromPem(identity.CertificatePem, identity.PrivateKeyPem);
                // A key read from PEM is ephemeral; going through PFX with PersistKeySet keeps it in the store.
                using var cert = new X509Certificate2(pemCert.Export(X509ContentType.Pfx), (string)null,
                    X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.UserKeySet);
                using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert);
                return cert.Thumbprint;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
