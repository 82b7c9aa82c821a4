/*
 * Newtonsoft.Json binding for an upload-URL response, mapping snake_case JSON keys onto the
 * properties below.
 */
using Newtonsoft.Json;

public class S3UploadUrlResp
{
    [JsonProperty("upload_url_id")]
    public string uploadUrlId { get; set; }

    [JsonProperty("upload_url")]
    public string uploadUrl { get; set; }

    [JsonProperty("expires_at")]
    public long expiresAt { get; set; }

    [JsonProperty("s3_bucket")]
    public string s3Bucket { get; set; }

    [JsonProperty("s3_key")]
    public string s3Key { get; set; }

    /// <summary>
    /// Nullable, so the value stays null when the key is absent or null.
    /// </summary>
    [JsonProperty("reusable")]
    public bool? reusable { get; set; }

    [JsonProperty("expiration_seconds")]
    public int expirationSeconds { get; set; }
}
