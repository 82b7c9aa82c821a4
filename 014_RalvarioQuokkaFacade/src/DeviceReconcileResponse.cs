/*
 * Deserialized result of a device reconcile call, mapping snake_case JSON keys to the outcome,
 * device id, thing name, registration and certificate flags, and a nested registration response.
 */
using Newtonsoft.Json;

public class DeviceReconcileResponse
{
    [JsonProperty("outcome")]
    public string Outcome { get; set; }

    [JsonProperty("device_id")]
    public long DeviceId { get; set; }

    [JsonProperty("iot_thing_name")]
    public string IotThingName { get; set; }

    [JsonProperty("is_registered")]
    public bool IsRegistered { get; set; }

    [JsonProperty("certificate_issued")]
    public bool CertificateIssued { get; set; }

    [JsonProperty("registration")]
    public DeviceRegistrationResponse Registration { get; set; }
}
