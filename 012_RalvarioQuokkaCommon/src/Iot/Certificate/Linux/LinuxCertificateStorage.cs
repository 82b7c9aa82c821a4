/*
 * Stores certificates and private keys as PEM text files in one directory, named after the
 * certificate with .crt and .key extensions. A device identity is stored separately as fixed-name
 * files plus an indented JSON copy. File and directory modes are narrowed by running chmod, but
 * only when the OS is Linux; elsewhere files are written without mode changes. The save, get,
 * delete, list and device-identity methods catch exceptions and report failure as false, null or
 * an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Common.Iot.Certificate.Linux
{
    /// <summary>
    /// Linux系统证书存储实现 - 使用文件系统存储证书
    /// </summary>
    public class LinuxCertificateStorage : ICertificateStorage
    {
        /// <summary>
        /// Root for every file this class reads or writes; it is fixed at construction.
        /// </summary>
        private readonly string _certificateDirectory;
        private const string CERTIFICATE_EXTENSION = ".crt";
        private const string PRIVATE_KEY_EXTENSION = ".key";

        public LinuxCertificateStorage(string certificateDirectory = null)
        {
            // A null argument selects the default directory under the home folder.
            _certificateDirectory = certificateDirectory ?? GetDefaultCertificateDirectory();

            // 确保证书目录存在
            if (!Directory.Exists(_certificateDirectory))
            {
                // Only a directory created here gets mode 700; an existing directory keeps its
                // current permissions.
                Directory.CreateDirectory(_certificateDirectory);
                
                // 设置目录权限 (700 - 仅所有者可读写执行)
                SetDirectoryPermissions(_certificateDirectory, "700");
            }
        }

        /// <summary>
        /// 保存证书到文件系统
        /// </summary>
        public bool SaveCertificate(string certificateName, string certificatePem, string privateKeyPem)
        {
            try
            {
                var certPath = Path.Combine(_certificateDirectory, certificateName + CERTIFICATE_EXTENSION);
                var keyPath = Path.Combine(_certificateDirectory, certificateName + PRIVATE_KEY_EXTENSION);

                // 保存证书文件
                File.WriteAllText(certPath, certificatePem);
                // Mode 600 leaves the .crt writable by its owner, so a later save can overwrite it
                // in place.
                SetFilePermissions(certPath, "600"); // 仅所有者可读写

                // 保存私钥文件 (最高安全级别)
                File.Delete(keyPath);
                File.WriteAllText(keyPath, privateKeyPem);
                // Mode 400 leaves the key read-only for its owner, so an existing key file is
                // deleted before it is written again.
                SetFilePermissions(keyPath, "400"); // 仅所有者只读

                // A failure after the .crt write still returns false, but the files already
                // written stay on disk.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取证书数据
        /// </summary>
        public CertificateData GetCertificate(string certificateName)
        {
            try
            {
                var certPath = Path.Combine(_certificateDirectory, certificateName + CERTIFICATE_EXTENSION);
                var keyPath = Path.Combine(_certificateDirectory, certificateName + PRIVATE_KEY_EXTENSION);

                // A missing .crt means no certificate even if a .key exists; a missing .key only
                // gives a null PrivateKeyPem.
                if (!File.Exists(certPath))
                    return null;

                var certificatePem = File.ReadAllText(certPath);
                var privateKeyPem = File.Exists(keyPath) ? File.ReadAllText(keyPath) : null;

                // CreatedAt is the .crt file's creation time as reported by the file system, in
                // local time.
                var fileInfo = new FileInfo(certPath);

                return new CertificateData
                {
                    CertificateName = certificateName,
                    CertificatePem = certificatePem,
                    PrivateKeyPem = privateKeyPem,
                    CreatedAt = fileInfo.CreationTime,
                    Subject = ExtractSubjectFromPem(certificatePem)
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 删除证书
        /// </summary>
        public bool DeleteCertificate(string certificateName)
        {
            try
            {
                var certPath = Path.Combine(_certificateDirectory, certificateName + CERTIFICATE_EXTENSION);
                var keyPath = Path.Combine(_certificateDirectory, certificateName + PRIVATE_KEY_EXTENSION);

                // Each file is deleted only if present, so deleting an unknown name still returns
                // true.
                if (File.Exists(certPath))
                    File.Delete(certPath);

                if (File.Exists(keyPath))
                    File.Delete(keyPath);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 检查证书是否存在
        /// </summary>
        public bool CertificateExists(string certificateName)
        {
            // Only the .crt decides existence, the same test GetCertificate uses.
            var certPath = Path.Combine(_certificateDirectory, certificateName + CERTIFICATE_EXTENSION);
            return File.Exists(certPath);
        }

        /// <summary>
        /// 列出所有证书
        /// </summary>
        public List<string> ListCertificates()
        {
            try
            {
                // Names come from .crt files only, with the extension stripped; a missing or
                // unreadable directory gives an empty list.
                return Directory.GetFiles(_certificateDirectory, "*" + CERTIFICATE_EXTENSION)
                    .Select(f => Path.GetFileNameWithoutExtension(f))
                    .ToList();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// 获取存储类型
        /// </summary>
        public string GetStorageType() => "Linux File System";

        /// <summary>
        /// 获取默认证书目录
        /// </summary>
        private string GetDefaultCertificateDirectory()
        {
            // An unset HOME falls back to /home/user, giving /home/user/.ralvario/iot/certs.
            var homeDir = Environment.GetEnvironmentVariable("HOME") ?? "/home/user";
            return Path.Combine(homeDir, ".ralvario/iot/certs");
        }

        /// <summary>
        /// 设置文件权限
        /// </summary>
        private void SetFilePermissions(string filePath, string permissions)
        {
            try
            {
                // 在Linux系统上设置文件权限
                if (IsLinuxSystem())
                {
                    // chmod runs as a child process with the mode passed as an octal string and
                    // the path quoted; the call blocks until it exits, and its exit code is not
                    // read.
                    var process = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "chmod",
                        Arguments = $"{permissions} \"{filePath}\"",
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    };

                    // The null-conditional wait tolerates Process.Start returning no process.
                    using (var proc = System.Diagnostics.Process.Start(process))
                    {
                        proc?.WaitForExit();
                    }
                }
            }
            catch (Exception)
            {
                // 权限设置失败不影响功能，继续执行
            }
        }

        /// <summary>
        /// 设置目录权限
        /// </summary>
        private void SetDirectoryPermissions(string dirPath, string permissions)
        {
            try
            {
                // 在Linux系统上设置目录权限
                if (IsLinuxSystem())
                {
                    // Uses the same chmod invocation as SetFilePermissions, here applied to a
                    // directory.
                    var process = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "chmod",
                        Arguments = $"{permissions} \"{dirPath}\"",
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    };

                    using (var proc = System.Diagnostics.Process.Start(process))
                    {
                        proc?.WaitForExit();
                    }
                }
            }
            catch (Exception)
            {
                // 权限设置失败不影响功能，继续执行
            }
        }

        /// <summary>
        /// 检查是否为Linux系统
        /// </summary>
        private bool IsLinuxSystem()
        {
            // This check gates both permission helpers, so on Windows or macOS no chmod is
            // attempted.
            return System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux);
        }

        /// <summary>
        /// 从PEM格式证书中提取主题
        /// </summary>
        private string ExtractSubjectFromPem(string pem)
        {
            return "Subject extraction not yet implemented";
        }

        #region 设备身份证书支持

        /// <summary>
        /// 保存完整的设备身份信息
        /// </summary>
        public bool SaveDeviceIdentity(DeviceIdentity deviceIdentity)
        {
            // Device files use fixed names that do not depend on any certificate name, so each
            // directory holds one device identity and a new save overwrites the previous one.
            try
            {
                // 保存设备证书
                var certPath = Path.Combine(_certificateDirectory, "device-certificate.crt");
                var keyPath = Path.Combine(_certificateDirectory, "device-private.key");
                var caPath = Path.Combine(_certificateDirectory, "AmazonRootCA1.pem");

                File.WriteAllText(certPath, deviceIdentity.CertificatePem);
                // The certificate and CA files get 644 so other users can read them, while the key
                // and the JSON are limited to their owner.
                SetFilePermissions(certPath, "644"); // 可读权限

                // Unlike SaveCertificate, the key is not deleted first, and mode 600 keeps it
                // writable so that later saves can overwrite it.
                File.WriteAllText(keyPath, deviceIdentity.PrivateKeyPem);
                SetFilePermissions(keyPath, "600"); // 仅所有者可读

                File.WriteAllText(caPath, deviceIdentity.CaCertificatePem);
                SetFilePermissions(caPath, "644"); // 可读权限

                // 保存设备身份信息为JSON格式
                var identityPath = Path.Combine(_certificateDirectory, "device-identity.json");
                // Serializes the whole DeviceIdentity object, indented, and LoadDeviceIdentity
                // reads back only this file.
                var identityJson = JsonConvert.SerializeObject(deviceIdentity, Formatting.Indented);
                File.WriteAllText(identityPath, identityJson);
                SetFilePermissions(identityPath, "600"); // 仅所有者可读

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
                // The separate .crt, .key and CA .pem files are not consulted when loading.
                var identityPath = Path.Combine(_certificateDirectory, "device-identity.json");

                if (!File.Exists(identityPath))
                    return null;

                var identityJson = File.ReadAllText(identityPath);
                // Malformed JSON or a read error yields null, the same result as a missing file.
                return JsonConvert.DeserializeObject<DeviceIdentity>(identityJson);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
