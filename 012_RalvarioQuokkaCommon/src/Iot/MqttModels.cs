using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ralvario.Quokka.Common.Iot
{
    #region Event Args Classes

    /// <summary>
    /// MQTT Message Received Event Args
    /// </summary>
    public class MqttMessageReceivedEventArgs : EventArgs
    {
        public string Topic { get; set; }
        public string Payload { get; set; }
        public byte Qos { get; set; }
        /// <summary>
        /// Set from the local clock when the args object is created, not from the broker, so it
        /// records when the message reached this process.
        /// </summary>
        public DateTime ReceivedAt { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// MQTT Connection State Changed Event Args
    /// </summary>
    public class MqttConnectionStateChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
        public string Reason { get; set; }
        public Exception Exception { get; set; }
    }

    #endregion

    #region Backup Command Messages

    /// <summary>
    /// Backup Command Message
    /// Received via MQTT
    /// </summary>
    public class BackupCommandMessage
    {
        /// <summary>
        /// Unique command ID for tracking
        /// </summary>
        public string CommandId { get; set; }

        /// <summary>
        /// Backup type
        /// </summary>
        public string BackupType { get; set; }

        /// <summary>
        /// Merchant identifier
        /// </summary>
        public string MerchantId { get; set; }

        /// <summary>
        /// Branch identifier
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// S3 bucket name for backup storage
        /// </summary>
        public string S3Bucket { get; set; }

        /// <summary>
        /// S3 region
        /// </summary>
        public string S3Region { get; set; }

        /// <summary>
        /// Timestamp when command was sent
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// Command timeout in seconds
        /// </summary>
        public int TimeoutSeconds { get; set; }

        /// <summary>
        /// Parse JSON to BackupCommandMessage
        /// </summary>
        public static BackupCommandMessage FromJson(string json)
        {
            // JObject.Parse throws on malformed JSON or a top-level array; callers must catch
            // that, since this method does no catching.
            var jObject = JObject.Parse(json);
            // Absent string fields become null rather than empty strings, so callers must check
            // CommandId and the ids before using them.
            return new BackupCommandMessage
            {
                CommandId = jObject["command_id"]?.ToString(),
                BackupType = jObject["backup_type"]?.ToString(),
                MerchantId = jObject["merchant_id"]?.ToString(),
                BranchId = jObject["branch_id"]?.ToString(),
                S3Bucket = jObject["s3_bucket"]?.ToString(),
                S3Region = jObject["s3_region"]?.ToString(),
                Timestamp = long.Parse(jObject["timestamp"]?.ToString() ?? "0"),
                TimeoutSeconds = int.Parse(jObject["timeout_seconds"]?.ToString() ?? "3600")
            };
        }
    }

    /// <summary>
    /// Backup Command Status
    /// Sent via MQTT
    /// </summary>
    public class BackupCommandStatus
    {
        /// <summary>
        /// Command ID being tracked
        /// </summary>
        public string CommandId { get; set; }

        /// <summary>
        /// Command status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Timestamp when command was received
        /// </summary>
        public DateTime ReceivedAt { get; set; }

        /// <summary>
        /// Timestamp when backup started
        /// </summary>
        public DateTime? StartedAt { get; set; }

        /// <summary>
        /// Timestamp when backup completed
        /// </summary>
        public DateTime? CompletedAt { get; set; }

        /// <summary>
        /// Error message if failed
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Progress percentage
        /// </summary>
        public int ProgressPercentage { get; set; }
    }
    #endregion
}
