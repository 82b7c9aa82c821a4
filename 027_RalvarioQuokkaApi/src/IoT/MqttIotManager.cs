/*
 * Runs a device-side MQTT listener that receives backup commands over a certificate-authenticated
 * TLS connection and reports each backup's outcome over HTTP. StartMqttListenerAsync loads the
 * device identity and client certificate, connects, stores the merchant, branch and command topics
 * in static fields, subscribes, and then builds the backup orchestrator. OnMessageReceived filters
 * and deserializes each command and hands it to the orchestrator on a background task, and the
 * result is posted by PublishBackupStatusAsync. All state is static and shared by every caller, so
 * the class acts as one listener per process. StopMqttListenerAsync disconnects, and
 * OnConnectionStateChanged tracks the connection flag and re-subscribes the stored topics after
 * each reconnect.
 */
using Ralvario.Quokka.Common.Iot;
using Ralvario.Quokka.Common.Iot.Certificate;
using Ralvario.Quokka.Common.Iot.Certificate.Linux;
using Ralvario.Quokka.Common.Iot.Certificate.Windows;
using Ralvario.Quokka.Data.Service.Backup;
using Ralvario.Quokka.Data.Service.Application.Impl;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Ralvario.Infrastructure.Common.Config;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
namespace Ralvario.Quokka.Api.IoT
{
    public class MqttIotManager
    {
        /// <summary>
        /// Assigned on every start attempt that gets past certificate loading, even if the later
        /// connect fails; both event handlers are attached to each new instance.
        /// </summary>
        private static IMqttIotClient? _mqttClient;
        /// <summary>
        /// Set true only at the end of a successful start, then overwritten by every connection
        /// event and cleared by StopMqttListenerAsync; IsConnected exposes it as is.
        /// </summary>
        private static bool _isConnected;
        /// <summary>
        /// Null until InitializeBackupOrchestrator succeeds as the last step of a successful start;
        /// the background task in OnMessageReceived dereferences it without a null check.
        /// </summary>
        private static IBackupOrchestrator? _backupOrchestrator;
        /// <summary>
        /// Built from GetEnvironment's short name at start, so the topics it builds depend on the
        /// run environment.
        /// </summary>
        private static IotTopicConfig? _topicConfig;
        /// <summary>
        /// Copied from QuokkaStaticConfig at start; PublishBackupStatusAsync refuses to report
        /// while either this or _branchId is blank.
        /// </summary>
        private static string? _merchantId;
        private static string? _branchId;
        /// <summary>
        /// Kept after the first subscription so OnConnectionStateChanged can subscribe the same
        /// topics again; while it is still null, a reconnect event re-subscribes nothing.
        /// </summary>
        private static string[]? _commandTopics;

        /// <summary>
        /// Start MQTT listener for IoT backup commands
        /// </summary>
        public static async Task<bool> StartMqttListenerAsync()
        {
            try
            {
                log("Starting MQTT IoT listener...");

                // Load device identity
                var certificateStorage = GetCertificateStorage();
                // The storage class is chosen by platform; a null identity means the device has no
                // registration, and start stops before touching the connection fields.
                var deviceIdentity = certificateStorage.LoadDeviceIdentity();
                
                if (deviceIdentity == null)
                {
                    log("Device identity not found. Device may not be registered yet.");
                    return false;
                }

                // Get merchant/branch context
                var merchantId = QuokkaStaticConfig.MerchantId;
                var branchId = QuokkaStaticConfig.BranchId;
                
                // For example, a Production environment yields "prod", so this config produces
                // production topics.
                _topicConfig = new IotTopicConfig(GetEnvironment());
                var serialNumber = deviceIdentity.DeviceIdentifier;
                _merchantId = merchantId;
                _branchId = branchId;

                log($"Device context: MerchantId={merchantId}, BranchId={branchId}, SerialNumber={serialNumber}");
                log($"Device identity: ThingName={deviceIdentity.ThingName}");

                // Load certificate and private key from PEM files
                // AWS IoT Core: Different platforms require different certificate compatibility formats
                var certificate = LoadCertificateFromIdentity(deviceIdentity);

                // LoadCertificateFromIdentity turns every failure into null, so the only failure
                // sign here is null, with the cause already logged.
                if (certificate == null)
                {
                    log("Failed to load device certificate");
                    return false;
                }
                // AWS IoT endpoint - Use Customer Specific Endpoint (recommended)
                var awsIotEndpoint = string.IsNullOrWhiteSpace(QuokkaStaticConfig.Settings.IotEndpoint) ? "iot-endpoint.example" : QuokkaStaticConfig.Settings.IotEndpoint;
                // 8883 is the standard port for MQTT over TLS.
                var awsIotPort = 8883;

                // Create MQTT client - AWS IoT Core requires ThingName as clientId
                var clientId = deviceIdentity.ThingName;
                log($"MQTT clientId resolved to: {clientId}");
                // The client receives the endpoint, port, ThingName as client id, the client
                // certificate with its private key, and the CA certificate PEM; the handlers below
                // are attached before ConnectAsync so that any event raised while connecting
                // reaches them.
                _mqttClient = new MqttIotClient(
                    awsIotEndpoint,
                    awsIotPort,
                    clientId,
                    certificate,
                    deviceIdentity.CaCertificatePem);

                _mqttClient.MessageReceived += OnMessageReceived;
                _mqttClient.ConnectionStateChanged += OnConnectionStateChanged;

                // Connect to AWS IoT
                var connected = await _mqttClient.ConnectAsync();
                // On failure _mqttClient stays assigned but _isConnected stays false, so
                // StopMqttListenerAsync will not try to disconnect it.
                if (!connected)
                {
                    log("Failed to connect to AWS IoT");
                    return false;
                }
                // Runs only after a successful connect, so the serial number is published to
                // static config only when the device is online.
                QuokkaStaticConfig.iotDeviceSerialNumber = deviceIdentity.DeviceIdentifier;
                // A missing registration file throws, and JSON that deserializes to null makes the
                // next line throw; both are caught below, so start returns false even though the
                // client is already connected.
                var existStatus = File.ReadAllText(QuokkaConstants.REGISTRATION_FILE);;
                var existDeviceData = JsonConvert.DeserializeObject<DeviceRegistrationStatus>(existStatus);
                QuokkaStaticConfig.iotDeviceId= existDeviceData.DeviceId;

                // Store topics for reconnection
                _commandTopics = new[]
                {
                    _topicConfig.BuildBackupCommandTopic(merchantId, branchId, "All"),
                    _topicConfig.BuildBackupCommandTopic(merchantId, branchId, "ALL"),
                    _topicConfig.BuildBackupCommandTopic(merchantId, branchId, "DB"),
                    _topicConfig.BuildBackupCommandTopic(merchantId, branchId, "Log")
                };

                // Subscribe to all backup command topics
                // Using QoS 1 to ensure reliable message delivery
                foreach (var topic in _commandTopics)
                {
                    // QoS 1 is MQTT's at-least-once delivery level, so a command may arrive more
                    // than once.
                    var subscribed = await _mqttClient.SubscribeAsync(topic, 1);

                    // A failed subscription is only logged; the loop goes on and start can still
                    // return true with fewer topics.
                    if (!subscribed)
                    {
                        log($"Failed to subscribe to topic: {topic}");
                    }
                }

                log($"MQTT listener started. Environment: {GetEnvironment()}");
                // The log lists every stored topic, including any whose subscription failed above.
                if (_commandTopics != null)
                {
                    foreach (var topic in _commandTopics)
                    {
                        log($"Subscribed to topic: {topic}");
                    }
                }
                // Set only after subscriptions, so IsConnected reports true only once the topics
                // have been requested.
                _isConnected = true;

                // Initialize backup orchestrator
                InitializeBackupOrchestrator();

                // Reached only when the connect and the registration read both succeeded; a failed
                // orchestrator build is logged but does not change this result.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception in the steps above, including one from the registration file, ends
                // here and reports failure.
                LogHelper.Error("Failed to start MQTT listener", ex);
                return false;
            }
        }

        /// <summary>
        /// Stop MQTT listener
        /// </summary>
        public static async Task StopMqttListenerAsync()
        {
            try
            {
                // Disconnects only when a client exists and the flag says it is connected; the
                // flag is then cleared either way, so IsConnected reads false afterwards.
                if (_mqttClient != null && _isConnected)
                {
                    await _mqttClient.DisconnectAsync();
                    log("MQTT listener stopped");
                }
                _isConnected = false;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Error stopping MQTT listener", ex);
            }
        }

        /// <summary>
        /// Handle received MQTT messages
        /// </summary>
        private static async void OnMessageReceived(object? sender, MqttMessageReceivedEventArgs e)
        {
            // An async void event handler, so exceptions must be caught here; those thrown before
            // the hand-off to Task.Run land in the catch at the end.
            try
            {
                log($"MQTT message received: Topic={e.Topic}, Payload={e.Payload}");

                // Only process messages from our configured backup command topics
                if (!e.Topic.Contains("/common/backup"))
                {
                    // Any topic whose text lacks "/common/backup" is dropped before parsing.
                    log($"Ignoring message from non-backup topic: {e.Topic}");
                    return;
                }

                // Parse topic to extract backup type
                var topicParts = e.Topic.Split('/');
                // The topic is split on '/' and must have at least six segments; for example
                // "a/b/c/d/e/DBbackup" gives six parts, so index 5 exists.
                if (topicParts.Length < 6)
                {
                    log($"Invalid topic format: {e.Topic}");
                    return;
                }

                // Every occurrence of "backup" is removed from the sixth segment, so "DBbackup"
                // becomes "DB"; the command's own BackupType is what gets logged below.
                var backupType = topicParts[5].Replace("backup", "");

                // Parse command payload
                var command = JsonConvert.DeserializeObject<BackupCommandMessage>(e.Payload);
                // A payload of the JSON literal null deserializes to null and is dropped silently,
                // while malformed JSON throws and is caught at the end.
                if (command == null)
                {
                    return;
                }

                // The whole command object goes to the orchestrator, so what is backed up depends
                // on its fields.
                log($"Processing backup command: CommandId={command.CommandId}, Type={command.BackupType}");

                // Execute backup in background
                _ = Task.Run(async () =>
                {
                    try
                    {
                        // Runs off the MQTT event thread so the handler returns at once; because
                        // each message starts its own task, several commands can run at the same
                        // time.
                        var result = await _backupOrchestrator!.ExecuteBackupAsync(command);

                        // Publish status update
                        await PublishBackupStatusAsync(result);
                    }
                    catch (Exception ex)
                    {
                        // A failed execution is only logged, and no status report is sent for that
                        // command.
                        LogHelper.Error($"Backup execution failed: CommandId={command.CommandId}", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Error("Error processing MQTT message", ex);
            }
        }

        /// <summary>
        /// Handle connection state changes
        /// </summary>
        private static void OnConnectionStateChanged(object? sender, MqttConnectionStateChangedEventArgs e)
        {
            // The flag follows the most recent event, whether connected or not.
            _isConnected = e.IsConnected;

            if (e.IsConnected)
            {
                log("MQTT connected to AWS IoT");
                
                // Re-subscribe to topics after reconnection
                // AWS IoT requires resubscription after connection is restored
                if (_mqttClient != null && _commandTopics != null && _commandTopics.Length > 0)
                {
                    // Re-subscribes on a background task so the event handler does not wait on the
                    // network; the loop reads _mqttClient and _commandTopics when it runs, not
                    // when the event fired.
                    _ = Task.Run(async () =>
                    {
                        foreach (var topic in _commandTopics)
                        {
                            var subscribed = await _mqttClient.SubscribeAsync(topic, 1);
                            if (!subscribed)
                            {
                                // Only logged; the listener keeps running with fewer topics.
                                log($"Failed to subscribe to topic after reconnect: {topic}");
                            }
                        }
                    });
                }
            }
            else
            {
                log($"MQTT disconnected: {e.Reason}");
                // Disconnect reasons are always logged, and an attached exception is also logged
                // as an error.
                if (e.Exception != null)
                {
                    LogHelper.Error("MQTT connection error", e.Exception);
                }
            }
        }

        /// <summary>
        /// Publish backup status to the status service
        /// </summary>
        private static async Task PublishBackupStatusAsync(Data.Service.Backup.BackupExecutionResult result)
        {
            try
            {
                // Settings may be null, and the null-conditional operator turns that into a blank
                // URL, which ends the report.
                var numbatBaseUrl = QuokkaStaticConfig.Settings?.NumbatServiceUrl;
                if (string.IsNullOrWhiteSpace(numbatBaseUrl)) 
                {
                    log("NumbatServiceUrl not configured, cannot report backup status");
                    return;
                }

                if (string.IsNullOrWhiteSpace(_merchantId) || string.IsNullOrWhiteSpace(_branchId))
                {
                    log("MerchantId or BranchId not available, cannot report backup status");
                    return;
                }

                // Build the status report endpoint
                numbatBaseUrl = numbatBaseUrl.TrimEnd('/');
                // Trailing slashes are trimmed first, so a base URL ending in '/' still gives a
                // single slash before "api/iot/backup/status/{merchant}/{branch}".
                var statusEndpoint = $"{numbatBaseUrl}/api/iot/backup/status/{_merchantId}/{_branchId}";

                // Property names are camelCase as written here because they come from this
                // anonymous type; timestamp is Unix seconds at send time, and merchantId and
                // branchId are read again from static config rather than from the stored fields.
                var statusPayload = new
                {
                    commandId = result.CommandId,
                    status = result.Status,
                    success = result.Success,
                    errorMessage = result.ErrorMessage,
                    totalFiles = result.TotalFiles,
                    successfulFiles = result.SuccessfulFiles,
                    totalSize = result.TotalSize,
                    backupStartTime = result.BackupStartTime,
                    backupEndTime = result.BackupEndTime,
                    timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    merchantId = QuokkaStaticConfig.MerchantId,
                    branchId = QuokkaStaticConfig.BranchId
                };

                var jsonPayload = JsonConvert.SerializeObject(statusPayload);

                // A new HttpClient is created for each report and disposed when the method ends.
                using var httpClient = new HttpClient();
                var content = new StringContent(jsonPayload, System.Text.Encoding.UTF8, "application/json");
                var response = await httpClient.PostAsync(statusEndpoint, content);

                // Reports are sent once with no retry; a non-success status logs the code and
                // response body.
                if (response.IsSuccessStatusCode)
                {
                    log($"Reported backup status to {statusEndpoint}: CommandId={result.CommandId}, Status={result.Status}");
                }
                else
                {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    log($"Failed to report backup status. StatusCode={(int)response.StatusCode}, Response={responseBody}");
                }
            }
            catch (Exception ex)
            {
                // Network and serialization failures are logged, so a failed report never reaches
                // the backup task.
                LogHelper.Error("Failed to report backup status", ex);
            }
        }

        /// <summary>
        /// Get environment name from StaticConfig
        /// </summary>
        private static string GetEnvironment()
        {
            // QA and any value not listed map to "dev", so only Production and Gray get their own
            // names.
            var env = StaticConfig.Environment;
            return env switch
            {
                RunEnvironmentTypeEnum.Production => "prod",
                RunEnvironmentTypeEnum.Gray => "gray",
                RunEnvironmentTypeEnum.QA => "dev",
                _ => "dev"
            };
        }

        /// <summary>
        /// Get certificate storage implementation based on platform
        /// </summary>
        private static ICertificateStorage GetCertificateStorage()
        {
            // Check for Linux
            if (QuokkaStaticConfig.IsLinuxPlatform())
            {
                // Uses the same platform test as LoadCertificateFromIdentity, so storage and
                // certificate loading always pick the same platform path.
                return new LinuxCertificateStorage();
            }

            // Windows fallback
            return new WindowsCertificateStorage();
        }

        /// <summary>
        /// Load certificate from device identity
        /// - Windows: Thumbprint matching from certificate store
        /// - Linux: PEM format with private key
        /// </summary>
        private static X509Certificate2? LoadCertificateFromIdentity(DeviceIdentity deviceIdentity)
        {
            // Linux uses PEM only. On other platforms the code tries the store by thumbprint and
            // accepts a match only if it has a private key, then falls back to PEM; any exception
            // gives null.
            try
            {
                // Linux Environment: load from PEM with private key
                if (QuokkaStaticConfig.IsLinuxPlatform())
                {
                    return LoadCertificateWithPrivateKeyFromPem(deviceIdentity.CertificatePem, deviceIdentity.PrivateKeyPem);
                }

                // Windows Environment: Certificate store thumbprint matching
                if (!string.IsNullOrWhiteSpace(deviceIdentity.CertificateThumbprint))
                {
                    // Opens the current user's personal store read-only; the using block closes it
                    // after the lookup.
                    using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadOnly);

                    // validOnly false makes Find return matching certificates even if they are
                    // expired or do not chain to a trusted root.
                    var certs = store.Certificates.Find(
                        X509FindType.FindByThumbprint,
                        deviceIdentity.CertificateThumbprint,
                        false);

                    // Only the first match is considered.
                    if (certs.Count > 0)
                    {
                        log($"Certificate found in store using Thumbprint: {deviceIdentity.CertificateThumbprint}");

                        // Verify private key is available for AWS IoT Core authentication
                        if (certs[0].HasPrivateKey)
                        {
                            return certs[0];
                        }

                        // Fallback to PEM if private key is missing from store
                        log("Certificate found but missing private key, trying PEM fallback");
                    }
                }

                // Fallback: PEM format load as last resort
                if (!string.IsNullOrWhiteSpace(deviceIdentity.CertificatePem) &&
                    !string.IsNullOrWhiteSpace(deviceIdentity.PrivateKeyPem))
                {
                    log("Loading certificate from PEM with private key");
                    return LoadCertificateWithPrivateKeyFromPem(deviceIdentity.CertificatePem, deviceIdentity.PrivateKeyPem);
                }

                // Reached when there is no usable store certificate and the PEM certificate or key
                // is blank.
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to load certificate", ex);
                return null;
            }
        }

        /// <summary>
        /// Load certificate with private key from PEM format
        /// The certificate and key are packed into PKCS12 and loaded from there
        /// </summary>
        private static X509Certificate2? LoadCertificateWithPrivateKeyFromPem(string? certificatePem, string? privateKeyPem)
        {
            try
            {
                // Both PEM strings are needed, because the X509Certificate2 built below must carry
                // the private key.
                if (string.IsNullOrWhiteSpace(certificatePem) || string.IsNullOrWhiteSpace(privateKeyPem))
                {
                    log("ERROR: Certificate or private key PEM is empty");
                    return null;
                }

                // Parse certificate
                var pemReader = new PemReader(new System.IO.StringReader(certificatePem));
                // ReadObject returns the first PEM object; anything other than an X.509
                // certificate is rejected.
                var certObject = pemReader.ReadObject();

                var certificate = certObject as Org.BouncyCastle.X509.X509Certificate;
                if (certificate == null)
                {
                    log("ERROR: Failed to parse certificate PEM");
                    return null;
                }

                // Parse private key - Support both key pair and single key formats
                var keyReader = new PemReader(new System.IO.StringReader(privateKeyPem));
                // BouncyCastle's PemReader yields a key pair for traditional key blocks and a bare
                // key parameter for PKCS#8 blocks, and both cases are handled below.
                var keyObject = keyReader.ReadObject();

                Org.BouncyCastle.Crypto.AsymmetricKeyParameter? privateKey = null;

                // Handle key pairs (AsymmetricCipherKeyPair format)
                if (keyObject is Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair keyPair)
                {
                    privateKey = keyPair.Private;
                }
                // Handle single keys (AsymmetricKeyParameter format)
                else if (keyObject is Org.BouncyCastle.Crypto.AsymmetricKeyParameter asymmetricKey)
                {
                    privateKey = asymmetricKey;
                }
                else
                {
                    log($"ERROR: Unsupported private key format: {keyObject?.GetType().Name}");
                    return null;
                }

                // A bare key parameter that is public, not private, is rejected here.
                if (privateKey == null || !privateKey.IsPrivate)
                {
                    log("ERROR: Failed to extract private key from PEM");
                    return null;
                }

                // Create Pkcs12Store holding the device certificate and its private key
                var store = new Pkcs12StoreBuilder().Build();

                // Add device certificate with its subject name as alias
                var certEntry = new X509CertificateEntry(certificate);
                // The subject DN is used as the alias for both entries, which links the key entry
                // to the certificate.
                var subjectName = certificate.SubjectDN.ToString();
                store.SetCertificateEntry(subjectName, certEntry);

                // Add private key entry linked to the certificate
                var keyEntry = new AsymmetricKeyEntry(privateKey);
                // The key's chain holds only the device certificate.
                store.SetKeyEntry(subjectName, keyEntry, new[] { certEntry });

                // Export to PKCS12 format with empty password
                var ms = new System.IO.MemoryStream();
                // Saved with an empty password, and the random source supplies the encryption
                // salt; the empty string passed below must match that password for the load to
                // succeed.
                store.Save(ms, new char[0], new Org.BouncyCastle.Security.SecureRandom());
                // These bytes are the PKCS#12 file that X509Certificate2 can import together with
                // its private key.
                var pkcs12Data = ms.ToArray();

                // Load X509Certificate2 from PKCS12 bytes with proper flags for AWS IoT
                var cert = new X509Certificate2(pkcs12Data, "",
                    X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

                // The subject, private-key flag and thumbprint are logged so a wrong certificate
                // can be spotted in the logs.
                log("Certificate loaded successfully with private key");
                log($"Certificate Subject: {cert.Subject}");
                log($"Certificate Has Private Key: {cert.HasPrivateKey}");
                log($"Certificate Thumbprint: {cert.Thumbprint}");

                return cert;
            }
            catch (Exception ex)
            {
                // Parse and import errors give null, and only the message and the first inner
                // message are logged.
                log($"ERROR: Failed to load certificate with private key from PEM: {ex.Message}");
                if (ex.InnerException != null)
                {
                    log($"ERROR: Inner exception: {ex.InnerException.Message}");
                }
                return null;
            }
        }

        /// <summary>
        /// Initialize backup orchestrator with required services
        /// </summary>
        private static void InitializeBackupOrchestrator()
        {
            try
            {
                // Each service is built with no arguments, and every successful start replaces the
                // orchestrator with a new one.
                var databaseBackupService = new DatabaseBackupService();
                var logBackupService = new LogBackupService();
                var compressionService = new CompressionService();
                var s3UploadService = new S3UploadService();

                _backupOrchestrator = new BackupOrchestrator(
                    databaseBackupService,
                    logBackupService,
                    compressionService,
                    s3UploadService);

                log("Backup orchestrator initialized");
            }
            catch (Exception ex)
            {
                // If construction throws, _backupOrchestrator keeps its earlier value, which is
                // null on the first start.
                LogHelper.Error("Failed to initialize backup orchestrator", ex);
            }
        }

        /// <summary>
        /// Check if MQTT is connected
        /// </summary>
        public static bool IsConnected => _isConnected;

        /// <summary>
        /// Public, so other code can write the same way: each message goes both to Trace listeners
        /// and to LogHelper at info level.
        /// </summary>
        public static void log(string message)
        {
            // Log to trace listeners
            System.Diagnostics.Trace.WriteLine(message);
            LogHelper.Info(message);
        }
    }
}
