using Newtonsoft.Json;

/// <summary>
/// Extends the registration request with the thing name; LocalHasCertificate defaults to true, so a
/// caller that leaves it unset does not force re-provisioning.
/// </summary>
public class DeviceReconcileRequest : DeviceRegistrationRequest
{
    [JsonProperty("iot_thing_name")]
    public string IotThingName { get; set; }

    /// <summary>
    /// Whether the local device folder already has a device.pem.key + device.pem.crt
    /// before this call. When <c>false</c> the cloud forces re-provisioning so that
    /// the response carries fresh cert material.
    /// </summary>
    [JsonProperty("local_has_certificate")]
    public bool LocalHasCertificate { get; set; } = true;
}
