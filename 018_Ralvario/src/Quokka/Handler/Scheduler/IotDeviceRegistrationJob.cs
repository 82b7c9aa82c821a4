/*
 * Registers this device with a remote registration service, then stores the returned certificates
 * and a status file so that later runs can skip the work. Each run first calls IsDeviceRegistered,
 * which needs both a status file marked registered and a stored identity with a thing name; if
 * either is missing, it calls RegisterDevice. RegisterDevice builds a request from config and host
 * details and POSTs it through CallRegistrationApi. It then calls SaveCertificates and, after
 * that, SaveRegistrationStatus. Errors from registration propagate up to DoExecute, which logs
 * them, so a failed run writes no registered status and the next run tries again.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Quartz;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Iot.Certificate;
using Ralvario.Quokka.Common.Iot.Certificate.Linux;
using Ralvario.Quokka.Common.Iot.Certificate.Windows;

namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// Quartz will not run two executions of this job definition at the same time, so two
    /// registrations from this scheduler cannot overlap.
    /// </summary>
    [DisallowConcurrentExecution]
    public class IotDeviceRegistrationJob : AbstractJob
    {
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;
        private static readonly object _lockObj = new object();
        /// <summary>
        /// Logger name passed to the Info calls; the Error calls in this class do not take it.
        /// </summary>
        private static readonly string LOGGER_NAME = "iot-registration";


        public override object GetLockObject()
        {
            return _lockObj;
        }

        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        /// <summary>
        /// Reports false, although RegisterDevice still reads BranchId from static config.
        /// </summary>
        public override bool IsBranchRelated()
        {
            return false;
        }

        public override string GetRelateProductCode()
        {
            return null;
        }

        public override void DoExecute(CancellationToken cancellationToken)
        {
            try
            {
                LogHelper.Info(LOGGER_NAME, "IoT Device Registration Job started");

                // Check if already registered
                if (IsDeviceRegistered())
                {
                    LogHelper.Info(LOGGER_NAME, "Device already registered, skipping registration");
                    return;
                }

                // Perform registration
                RegisterDevice();
            }
            catch (Exception ex)
            {
                // Catches the exception that RegisterDevice rethrows, so a failed registration is
                // logged and DoExecute returns normally instead of throwing.
                LogHelper.Error($"IoT device registration failed: {ex.Message}", ex);
            }
        }

        #region Device Registration Methods

        /// <summary>
        /// Check if device is already registered
        /// </summary>
        private bool IsDeviceRegistered()
        {
            // Returns true only when the status file exists, deserializes to a non-null status
            // with IsRegistered set, and the platform's certificate storage yields an identity
            // with a non-empty ThingName. Any exception, such as an unreadable file or malformed
            // JSON, yields false and so triggers registration.
            try
            {
                // Check if registration status file exists
                if (!File.Exists(QuokkaConstants.REGISTRATION_FILE))
                {
                    return false;
                }

                // Read registration status
                var statusJson = File.ReadAllText(QuokkaConstants.REGISTRATION_FILE);
                var status = JsonConvert.DeserializeObject<DeviceRegistrationStatus>(statusJson);

                if (status == null || !status.IsRegistered)
                {
                    return false;
                }

                // Verify certificates exist
                var storage = GetCertificateStorage();
                // A status file alone is not enough: if the stored identity is gone, the device
                // registers again and both the identity and the status are rewritten.
                var identity = storage.LoadDeviceIdentity();

                if (identity == null || string.IsNullOrEmpty(identity.ThingName))
                {
                    LogHelper.Info(LOGGER_NAME, "Certificate not found, re-registration required");
                    return false;
                }

                LogHelper.Info(LOGGER_NAME, $"Device registered as: {identity.ThingName}");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Error checking registration status: {ex.Message}", ex);
                return false;
            }
        }

        /// <summary>
        /// Register device with the registration service
        /// </summary>
        private void RegisterDevice()
        {
            try
            {
                LogHelper.Info(LOGGER_NAME, "Starting device registration...");

                // Get configuration
                var merchantId = QuokkaStaticConfig.MerchantId;
                var branchId = QuokkaStaticConfig.BranchId;
                // The serial is built before the config check, and it doubles as the ClientId in
                // the request.
                var deviceSerial = GetDeviceSerialNumber();
                var deviceType = GetDeviceType();

                // A missing MerchantId or BranchId returns quietly instead of throwing, so nothing
                // is logged as an error and the next scheduled run checks again.
                if (string.IsNullOrEmpty(merchantId) || string.IsNullOrEmpty(branchId))
                {
                    LogHelper.Info(LOGGER_NAME, "MerchantId or BranchId not configured, skipping registration");
                    return;
                }

                // Prepare registration request
                var request = new DeviceRegistrationRequest
                {
                    DeviceSerialNumber = deviceSerial,
                    DeviceType = deviceType,
                    MerchantId = merchantId,
                    BranchId = branchId,
                    ClientId = deviceSerial,
                    Hostname = Environment.MachineName,
                    IpAddress = GetLocalIpAddress()
                };

                // Call registration API
                var apiUrl = GetRegistrationApiUrl();
                var response = CallRegistrationApi(apiUrl, request);

                // A null response, or one with IsRegistered false, becomes an exception, so
                // neither the certificates nor the status get written.
                if (response == null || !response.IsRegistered)
                {
                    throw new Exception("Registration failed - invalid response from server");
                }

                // Certificates are saved before the status file, and SaveCertificates rethrows on
                // failure, so a registered status is never written unless storing the identity
                // succeeded.
                LogHelper.Info(LOGGER_NAME, $"Device registered successfully: {response.IotThingName}");

                // Save certificates
                SaveCertificates(response);

                // Save registration status
                SaveRegistrationStatus(response);

                LogHelper.Info(LOGGER_NAME, "Device registration completed successfully");
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Device registration error: {ex.Message}", ex);
                // Rethrows after logging, so DoExecute logs the same failure a second time.
                throw;
            }
        }

        /// <summary>
        /// Call the registration API
        /// </summary>
        private DeviceRegistrationResponse CallRegistrationApi(string apiUrl, DeviceRegistrationRequest request)
        {
            // A new HttpClient is created for each call and disposed when the method returns. The
            // 30-second timeout bounds how long a run can block on the service.
            using var httpClient = new HttpClient();
            httpClient.Timeout = TimeSpan.FromSeconds(30);

            var content = new StringContent(
                JsonConvert.SerializeObject(request),
                Encoding.UTF8,
                "application/json"
            );

            LogHelper.Info(LOGGER_NAME, $"Calling registration API: {apiUrl}");

            // Blocks on .Result for the POST and for both body reads, so the job thread waits
            // synchronously. A timeout or network failure leaves this method as an
            // AggregateException.
            var response = httpClient.PostAsync(apiUrl, content).Result;

            // For a non-success status, the response body is put into the thrown message so the
            // server's error text reaches the log.
            if (!response.IsSuccessStatusCode)
            {
                var error = response.Content.ReadAsStringAsync().Result;
                throw new Exception($"Registration API failed: {response.StatusCode}, {error}");
            }

            var responseJson = response.Content.ReadAsStringAsync().Result;
            // The payload is expected inside a RespMessage wrapper, and only its Data property is
            // returned.
            var result = JsonConvert.DeserializeObject<RespMessage<DeviceRegistrationResponse>>(responseJson);

            return result.Data;
        }

        /// <summary>
        /// Save certificates to local storage
        /// </summary>
        private void SaveCertificates(DeviceRegistrationResponse response)
        {
            try
            {
                var storage = GetCertificateStorage();

                // Copies the thing name and the three PEM strings from the response; the
                // response's DeviceSerialNumber becomes DeviceIdentifier.
                var identity = new DeviceIdentity
                {
                    ThingName = response.IotThingName,
                    CertificatePem = response.CertificatePem,
                    PrivateKeyPem = response.PrivateKeyPem,
                    CaCertificatePem = response.CaCertificatePem,
                    DeviceIdentifier = response.DeviceSerialNumber
                };

                storage.SaveDeviceIdentity(identity);

                LogHelper.Info(LOGGER_NAME, "Certificates saved to local storage");
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Failed to save certificates: {ex.Message}", ex);
                // Rethrown so that RegisterDevice stops before SaveRegistrationStatus.
                throw;
            }
        }

        /// <summary>
        /// Save registration status
        /// </summary>
        private void SaveRegistrationStatus(DeviceRegistrationResponse response)
        {
            try
            {
                // Records IsRegistered as true plus the device ID, thing name, ARN and endpoint
                // from the response. RegisteredAt is local time, not UTC.
                var status = new DeviceRegistrationStatus
                {
                    IsRegistered = true,
                    DeviceId = response.DeviceId,
                    ThingName = response.IotThingName,
                    ThingArn = response.IotThingArn,
                    IotEndpoint = response.IotEndpoint,
                    RegisteredAt = DateTime.Now
                };

                // Ensure directory exists
                var directory = Path.GetDirectoryName(QuokkaConstants.REGISTRATION_FILE);
                // Creates the status file's parent folder first, because File.WriteAllText does
                // not create missing directories.
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                var statusJson = JsonConvert.SerializeObject(status, Formatting.Indented);
                File.WriteAllText(QuokkaConstants.REGISTRATION_FILE, statusJson);

                LogHelper.Info(LOGGER_NAME, "Registration status saved");
            }
            catch (Exception ex)
            {
                // Errors here are logged but not rethrown, so RegisterDevice still reports
                // success. Without a status file, IsDeviceRegistered returns false on the next run
                // and registration repeats.
                LogHelper.Error($"Failed to save registration status: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Get certificate storage based on platform
        /// </summary>
        private ICertificateStorage GetCertificateStorage()
        {
            // Win32NT selects WindowsCertificateStorage, and every other platform value gets
            // LinuxCertificateStorage with a null argument. IsDeviceRegistered and
            // SaveCertificates each create their own instance through this method.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return new WindowsCertificateStorage();
            }
            else
            {
                return new LinuxCertificateStorage(null);
            }
        }

        /// <summary>
        /// Get device serial number
        /// </summary>
        private string GetDeviceSerialNumber()
        {
            var deviceType = GetDeviceType();
            var sysDeviceId = QuokkaStaticConfig.SysDeviceId;
            // Example: type WINDOWS with SysDeviceId "ab c.1" gives "WINDOWS-ab c.1", which the
            // regex below turns into "WINDOWS-abc1" by dropping the space and the dot. Only
            // letters, digits, colon, underscore and hyphen survive.
            var deviceSerial = $"{deviceType}-{sysDeviceId}";
            
            // Clean the serial number to ensure it only contains letters, digits and allowed characters
            return System.Text.RegularExpressions.Regex.Replace(deviceSerial, @"[^a-zA-Z0-9:_-]", "");
        }

        /// <summary>
        /// Get device type based on platform
        /// </summary>
        private string GetDeviceType()
        {
            var platform = Environment.OSVersion.Platform;

            if (platform == PlatformID.Win32NT)
                return "WINDOWS";
            else if (platform == PlatformID.Unix)
                return "LINUX";

            // Only Win32NT and Unix are named; any other PlatformID value yields OTHER.
            return "OTHER";
        }

        /// <summary>
        /// Get local IP address
        /// </summary>
        private string GetLocalIpAddress()
        {
            try
            {
                // Resolves the host's own name and takes the first IPv4 (InterNetwork) address in
                // the list, skipping IPv6 entries.
                foreach (var address in System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList)
                {
                    if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return address.ToString();
                    }
                }

                // The request falls back to the loopback address when the host has no IPv4
                // address; the catch below does the same when the DNS lookup throws.
                return "127.0.0.1";
            }
            catch
            {
                return "127.0.0.1";
            }
        }

        /// <summary>
        /// Get registration API URL from config
        /// </summary>
        private string GetRegistrationApiUrl()
        {
            // The request URL is the configured NumbatServiceUrl with /api/device/register
            // appended as-is.
            var baseUrl = QuokkaStaticConfig.Settings.NumbatServiceUrl;

            // API path
            return $"{baseUrl}/api/device/register";
        }

        #endregion
    }
}
