namespace Ralvario.Quokka.Common.Iot
{
    /// <summary>
    /// MQTT Topic Configuration Helper
    /// Builds topics based on environment and message structure
    /// </summary>
    public class IotTopicConfig
    {
        // System name constant
        public const string SYSTEM_NAME = "ralvario";
        
        private readonly string _environment;

        /// <summary>
        /// A null argument is also mapped to "dev", so the environment segment of a topic is never
        /// null.
        /// </summary>
        public IotTopicConfig(string environment = "dev")
        {
            _environment = environment ?? "dev";
        }

        /// <summary>
        /// Build backup command topic
        /// Example: ralvario/dev/merchant123/branch456/common/backupfull
        /// </summary>
        public string BuildBackupCommandTopic(string merchantId, string branchId, string backupType)
        {
            // backupType is appended to "backup" with no separator, so "full" gives
            // ".../common/backupfull"; none of the segments is checked for '/', '+' or '#', which
            // would change the topic's level structure.
            return $"{SYSTEM_NAME}/{_environment}/{merchantId}/{branchId}/common/backup{backupType}";
        }

        /// <summary>
        /// Build backup status topic
        /// Example: ralvario/dev/merchant123/branch456/common/status
        /// </summary>
        public string BuildBackupStatusTopic(string merchantId, string branchId)
        {
            return $"{SYSTEM_NAME}/{_environment}/{merchantId}/{branchId}/common/status";
        }

        /// <summary>
        /// Build heartbeat topic
        /// Example: ralvario/dev/merchant123/branch456/common/heartbeat
        /// </summary>
        public string BuildHeartbeatTopic(string merchantId, string branchId)
        {
            return $"{SYSTEM_NAME}/{_environment}/{merchantId}/{branchId}/common/heartbeat";
        }

        /// <summary>
        /// Build generic topic
        /// </summary>
        public string BuildTopic(string merchantId, string branchId, string messageGroup, string messageType)
        {
            return $"{SYSTEM_NAME}/{_environment}/{merchantId}/{branchId}/{messageGroup}/{messageType}";
        }

        /// <summary>
        /// Parse topic to extract components
        /// </summary>
        public (string Environment, string MerchantId, string BranchId, string MessageGroup) ParseTopic(string topic)
        {
            // Splitting "ralvario/dev/m1/b1/common/status" gives six parts; index 0, the system
            // name, is not checked against SYSTEM_NAME.
            var parts = topic.Split('/');
            // Topics with more than six parts are accepted and the extra levels are ignored;
            // messageType at index 5 is not returned.
            if (parts.Length >= 6)
            {
                // Format: ralvario/{env}/{merchantId}/{branchId}/{messageGroup}/{messageType}
                return (parts[1], parts[2], parts[3], parts[4]);
            }
            // Fewer than six levels, including an empty string, throws here; a null topic throws
            // NullReferenceException from Split first.
            throw new ArgumentException($"Invalid topic format: {topic}");
        }

        /// <summary>
        /// Get current environment
        /// </summary>
        public string Environment => _environment;
    }
}
