using System.Collections.Concurrent;
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using MQTTnet;
using MQTTnet.Protocol;
using MQTTnet.Server;

namespace NumbatServer;

/// <summary>
/// The branches' devices: registration (a certificate of its own and the broker's address),
/// heartbeats, the broker they listen on, and the backup commands the head office sends them, with
/// their upload links (to this storage) and the status each device reports.
/// </summary>
public static class Devices
{
    private const string BackupBucket = "numbat-backups";
    private static readonly CertificateAuthority Ca = new();
    private static readonly ConcurrentDictionary<string, JsonObject> Registered = new();
    private static readonly ConcurrentDictionary<string, JsonObject> Commands = new();
    private static readonly ConcurrentDictionary<string, bool> Connected = new();
    private static long lastDeviceId;
    private static string brokerHost, environment;

    /// <summary>
    /// The broker: MQTT over TLS with the CA's server certificate, for clients that show a
    /// certificate of this CA and sign in with the thing name it was issued to.
    /// </summary>
    public static async Task<MqttServer> StartBroker(IConfiguration configuration)
    {
        brokerHost = configuration["Broker:Host"] ?? "127.0.0.1";
        environment = configuration["Broker:Environment"] ?? "prod";
        var options = new MqttServerFactory().CreateServerOptionsBuilder()
            .WithoutDefaultEndpoint()
            .WithEncryptedEndpoint()
            .WithEncryptedEndpointPort(configuration.GetValue("Broker:Port", 8883))
            .WithEncryptedEndpointBoundIPAddress(IPAddress.Loopback)
            .WithEncryptedEndpointBoundIPV6Address(IPAddress.IPv6Loopback)
            .WithEncryptionCertificate(Ca.IssueBroker(brokerHost))
            .WithClientCertificate((_, certificate, _, _) => Ca.Issued(certificate))
            .Build();
        var server = new MqttServerFactory().CreateMqttServer(options);
        server.ValidatingConnectionAsync += e =>
        {
            var certificate = e.ChannelAdapter.ClientCertificate;
            if (certificate?.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false) != e.ClientId
                || !Registered.Values.Any(d => (string)d["iot_thing_name"] == e.ClientId))
                e.ReasonCode = MqttConnectReasonCode.NotAuthorized;
            return Task.CompletedTask;
        };
        server.ClientConnectedAsync += e => { Connected[e.ClientId] = true; return Task.CompletedTask; };
        server.ClientDisconnectedAsync += e => { Connected.TryRemove(e.ClientId, out _); return Task.CompletedTask; };
        await server.StartAsync();
        return server;
    }

    public static void Map(WebApplication app, MqttServer broker)
    {
        // IotDeviceRegistrationJob: the device (by serial number) gets an id, a thing name, a new
        // certificate and key, the CA, and the broker's address.
        app.MapPost("/api/device/register", (JsonObject req) =>
        {
            string merchantId = (string)req["merchant_id"], branchId = (string)req["branch_id"], serial = (string)req["device_serial_number"];
            if (string.IsNullOrEmpty(merchantId) || string.IsNullOrEmpty(branchId) || string.IsNullOrEmpty(serial))
                return Reply.Fail("merchant_id, branch_id and device_serial_number are required.");
            var key = merchantId + "/" + branchId + "/" + serial;
            var device = Registered.GetOrAdd(key, _ => new JsonObject
            {
                ["device_id"] = Interlocked.Increment(ref lastDeviceId),
                ["iot_thing_name"] = Regex.Replace($"{merchantId}-{branchId}-{serial}", "[^a-zA-Z0-9:_-]", ""),
            });
            var (certificate, privateKey) = Ca.IssueDevice((string)device["iot_thing_name"]);
            device["merchant_id"] = merchantId;
            device["branch_id"] = branchId;
            device["device_serial_number"] = serial;
            device["device_type"] = (string)req["device_type"];
            device["hostname"] = (string)req["hostname"];
            device["ip_address"] = (string)req["ip_address"];
            device["registered_at"] = DateTime.Now;
            var reply = (JsonObject)device.DeepClone();
            reply["iot_thing_arn"] = "thing/" + (string)device["iot_thing_name"];
            reply["is_registered"] = true;
            reply["iot_endpoint"] = brokerHost;
            reply["certificate_pem"] = certificate;
            reply["private_key_pem"] = privateKey;
            reply["ca_certificate_pem"] = Ca.CaPem;
            return Reply.Ok("Device registered.", reply);
        });

        // IotDeviceHeartbeatJob: what a rich beat tells of the device is kept, and when it last beat.
        app.MapPost("/api/device/{merchantId}/{branchId}/{deviceId:long}/heartbeat", (string merchantId, string branchId, long deviceId, JsonObject beat) =>
        {
            var device = Registered.Values.FirstOrDefault(d => (long)d["device_id"] == deviceId && (string)d["merchant_id"] == merchantId && (string)d["branch_id"] == branchId);
            if (device == null) return Results.NotFound(Reply.Fail("No such device."));
            lock (device)
            {
                if ((string)beat["kind"] == "rich") device["last_rich_heartbeat"] = beat.DeepClone();
                device["last_heartbeat_at"] = DateTime.Now;
            }
            return Results.Ok(Reply.Ok(null, (string)beat["kind"]));
        });

        // Head office: the branch's devices and the commands sent to them.
        app.MapGet("/headoffice/{merchantId}/{branchId}/devices", (string merchantId, string branchId) => Reply.Ok(null, new
        {
            Devices = Registered.Values.Where(d => (string)d["merchant_id"] == merchantId && (string)d["branch_id"] == branchId)
                .Select(d => { var x = (JsonObject)d.DeepClone(); x["connected"] = Connected.ContainsKey((string)d["iot_thing_name"]); return x; }),
            Commands = Commands.Values.Where(c => (string)c["MerchantId"] == merchantId && (string)c["BranchId"] == branchId)
        }));

        // Head office: a backup command (type ALL, DATABASE or LOGS) to the branch's devices, on the
        // topic MqttIotManager listens to.
        app.MapPost("/headoffice/{merchantId}/{branchId}/backup", async (string merchantId, string branchId, string type) =>
        {
            type = (type ?? "ALL").ToUpperInvariant();
            var suffix = type switch { "ALL" => "ALL", "DATABASE" => "DB", "LOGS" => "Log", _ => null };
            if (suffix == null) return Reply.Fail("type is ALL, DATABASE or LOGS.");
            var command = new JsonObject
            {
                ["CommandId"] = Guid.NewGuid().ToString(),
                ["BackupType"] = type,
                ["MerchantId"] = merchantId,
                ["BranchId"] = branchId,
                ["S3Bucket"] = BackupBucket,
                ["Timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["TimeoutSeconds"] = 3600
            };
            var topic = $"ralvario/{environment}/{merchantId}/{branchId}/common/backup{suffix}";
            await broker.InjectApplicationMessage(new InjectedMqttApplicationMessage(new MqttApplicationMessageBuilder()
                .WithTopic(topic).WithPayload(command.ToJsonString()).WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).Build())
            { SenderClientId = "numbat" });
            var sent = (JsonObject)command.DeepClone();
            sent["Topic"] = topic;
            sent["SentAt"] = DateTime.Now;
            Commands[(string)command["CommandId"]] = sent;
            return Reply.Ok("Backup command sent on " + topic, sent);
        });

        // BackupOrchestrator and OrderExportOrchestrator: where to put the file of a command.
        app.MapPost("/api/backup/upload-url", (HttpRequest request, JsonObject req) =>
            UploadUrl(request, (string)req["commandId"], (string)req["fileName"], (string)req["merchantId"], (string)req["branchId"]));
        app.MapPost("/api/device-command/upload-url", (HttpRequest request, JsonObject req) =>
            UploadUrl(request, (string)req["command_id"], (string)req["file_name"], (string)req["merchant_id"], (string)req["branch_id"]));

        // MqttIotManager: how the backup of a command went.
        app.MapPost("/api/iot/backup/status/{merchantId}/{branchId}", (string merchantId, string branchId, JsonObject status) =>
        {
            if (!Commands.TryGetValue((string)status["commandId"] ?? "", out var command) || (string)command["MerchantId"] != merchantId || (string)command["BranchId"] != branchId)
                return Results.NotFound(Reply.Fail("No such command for this branch."));
            lock (command) command["Report"] = status.DeepClone();
            return Results.Ok(Reply.Ok("Status kept.", (string)status["status"]));
        });
    }

    private static object UploadUrl(HttpRequest request, string commandId, string fileName, string merchantId, string branchId)
    {
        if (string.IsNullOrEmpty(commandId) || string.IsNullOrEmpty(fileName)) return Reply.Fail("The command id and file name are required.");
        var key = $"backups/{merchantId}/{branchId}/{commandId}/{Path.GetFileName(fileName)}";
        // The link is a plain path on this server with no signature, and nothing here makes it
        // lapse at expires_at. An S3 presigned URL carries a signature and stops working when it
        // expires.
        var url = $"{request.Scheme}://{request.Host}/{BackupBucket}/{key}";
        if (Commands.TryGetValue(commandId, out var command)) lock (command) command["Upload"] = url;
        return Reply.Ok(null, new JsonObject
        {
            ["upload_url_id"] = Guid.NewGuid().ToString(),
            ["upload_url"] = url,
            ["expires_at"] = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds(),
            ["s3_bucket"] = BackupBucket,
            ["s3_key"] = key,
            ["reusable"] = false,
            ["expiration_seconds"] = 3600
        });
    }
}
