/*
 * Declares the JSON shapes for registering a device: DeviceRegistrationRequest is sent and
 * DeviceRegistrationResponse is received, with Newtonsoft.Json mapping each property to the
 * snake_case key in its JsonProperty attribute. DeviceRegistrationStatus keeps a subset of the
 * response plus a RegisteredAt time, and has no attributes, so it serializes under its C# property
 * names.
 */
using System;
using Newtonsoft.Json;

public class DeviceRegistrationRequest
{
    [JsonProperty("device_serial_number")]
    public string DeviceSerialNumber { get; set; }

    [JsonProperty("device_type")]
    public string DeviceType { get; set; }

    [JsonProperty("merchant_id")]
    public string MerchantId { get; set; }

    [JsonProperty("branch_id")]
    public string BranchId { get; set; }

    [JsonProperty("client_id")]
    public string ClientId { get; set; }

    [JsonProperty("hostname")]
    public string Hostname { get; set; }

    [JsonProperty("ip_address")]
    public string IpAddress { get; set; }

}

public class DeviceRegistrationResponse
{
    [JsonProperty("device_id")]
    public long DeviceId { get; set; }

    [JsonProperty("device_serial_number")]
    public string DeviceSerialNumber { get; set; }

    [JsonProperty("iot_thing_name")]
    public string IotThingName { get; set; }

    [JsonProperty("iot_thing_arn")]
    public string IotThingArn { get; set; }

    /// <summary>
    /// A response without this key leaves IsRegistered at its default of false.
    /// </summary>
    [JsonProperty("is_registered")]
    public bool IsRegistered { get; set; }

    [JsonProperty("iot_endpoint")]
    public string IotEndpoint { get; set; }

    /// <summary>
    /// The certificate, private key and CA certificate arrive as PEM text, and nothing here parses
    /// or checks them.
    /// </summary>
    [JsonProperty("certificate_pem")]
    public string CertificatePem { get; set; }

    [JsonProperty("private_key_pem")]
    public string PrivateKeyPem { get; set; }

    [JsonProperty("ca_certificate_pem")]
    public string CaCertificatePem { get; set; }

}

public class DeviceRegistrationStatus
{
    public bool IsRegistered { get; set; }
    public long DeviceId { get; set; }
    public string ThingName { get; set; }
    public string ThingArn { get; set; }
    public string IotEndpoint { get; set; }
    public DateTime RegisteredAt { get; set; }

}
