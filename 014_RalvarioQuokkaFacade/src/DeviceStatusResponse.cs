using Newtonsoft.Json;

/// <summary>
/// Full device registration status JSON (POS authoritative read) before local-cert vs is_registered merge.
/// </summary>
public class DeviceStatusResponse
{
    [JsonProperty("device")]
    public IotDeviceRecord Device { get; set; }

    /// <summary>
    /// Accepts both camelCase and snake_case spellings of the same flag.
    /// </summary>
    [JsonProperty("awsThingExists")]
    public bool AwsThingExists { get; set; }

    /// <summary>
    /// Write-only private setter, so snake_case input is read but never written back on
    /// serialization; if both keys appear, whichever comes later in the JSON wins.
    /// </summary>
    [JsonProperty("aws_thing_exists")]
    private bool AwsThingExistsSnake
    {
        set => AwsThingExists = value;
    }
}
