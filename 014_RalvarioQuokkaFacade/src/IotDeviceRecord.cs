/*
 * Accepts the registration flag under either JSON key; a non-null camelCase value is never
 * overwritten, and only 1 counts as active.
 */
using Newtonsoft.Json;

public class IotDeviceRecord
{
    [JsonProperty("isRegistered")]
    public int? IsRegistered { get; set; }

    [JsonProperty("is_registered")]
    private int? IsRegisteredSnake
    {
        set
        {
            if (IsRegistered == null)
                IsRegistered = value;
        }
    }

    public bool IsRegisteredActive => IsRegistered == 1;
}
