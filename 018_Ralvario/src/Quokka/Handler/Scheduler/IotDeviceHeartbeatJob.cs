/*
 * Runs as a Quartz job that POSTs a JSON heartbeat for this IoT device to the numbat service, at a
 * URL built from merchant, branch and device id. SendHeartbeatOnce reads these and the service URL
 * from QuokkaStaticConfig, and returns without sending if any of them is missing. It sends a full
 * "rich" body (app version, local IPv4, machine name, platform) on the first call and again once
 * the rich interval has passed since the last successful rich send. Between those it sends a
 * minimal "light" body. Timing and backoff state live in static fields shared by every run, and
 * DisallowConcurrentExecution stops Quartz from running this job concurrently.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Quartz;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Config;
using Thread = System.Threading.Thread;

namespace Ralvario.Quokka.Handler.Scheduler
{
    /// <summary>
    /// 向 numbat 服務端 POST device heartbeat
    /// </summary>
    [DisallowConcurrentExecution]
    public class IotDeviceHeartbeatJob : AbstractJob
    {
        /// <summary>
        /// GetJobRunModel returns this value.
        /// </summary>
        public static JobRunModelEnum JobRunModel = JobRunModelEnum.Both;

        /// <summary>
        /// This value is static, so it carries over between runs. It is set to 0 after any
        /// successful POST and grows after an exception or a non-success status.
        /// </summary>
        private static int _failBackoffSeconds = 0; // 失敗退避秒數（30s 起倍增，上限 300s）

        /// <summary>
        /// 取得執行鎖
        /// </summary>
        /// <returns></returns>
        public override object GetLockObject()
        {
            return LockObj;
        }

        /// <summary>
        /// job執行模式
        /// </summary>
        /// <returns></returns>
        public override JobRunModelEnum GetJobRunModel()
        {
            return JobRunModel;
        }

        /// <summary>
        /// 是否分行相關, 影響到任務下方的分行列表
        /// </summary>
        /// <returns></returns>
        public override bool IsBranchRelated()
        {
            return false;
        }

        /// <summary>
        /// 取得可能關聯的產品功能
        /// </summary>
        /// <returns></returns>
        public override string GetRelateProductCode()
        {
            return null;
        }

        /// <summary>
        /// 執行任務
        /// </summary>
        public override void DoExecute(CancellationToken cancellationToken)
        {
            try
            {
                SendHeartbeatOnce();
            }
            catch (Exception ex)
            {
                LogHelper.Error("[iot-heartbeat] Job failed: " + ex.Message, ex);
                // Exceptions thrown by SendHeartbeatOnce land here, such as an HTTP timeout or a
                // connection failure. From 0 the backoff goes to Max(30, 0) = 30, then 60, 120,
                // 240, and stays at 300.
                _failBackoffSeconds = Math.Min(300, Math.Max(30, _failBackoffSeconds * 2));
            }
        }

        // ---- 任務鎖 ----
        private static readonly object LockObj = new object();
        /// <summary>
        /// MinValue marks "never sent", which forces the first heartbeat to be rich.
        /// </summary>
        private static DateTime _lastRichUtc = DateTime.MinValue;
        private static int _richIntervalSeconds = 600;

        /// <summary>調整富心跳間隔（限制於 300～600 秒），下一個輪詢週期即套用。</summary>
        public static void SetRichIntervalSeconds(int seconds)
        {
            // The value is clamped rather than rejected: 120 becomes 300, and 900 becomes 600.
            if (seconds < 300) seconds = 300;
            if (seconds > 600) seconds = 600;
            _richIntervalSeconds = seconds;
        }

        /// <summary>
        /// 發送一次心跳（同步版，內部 Wait 非同步結果）
        /// 以 MerchantId/BranchId/IotDeviceId 組裝 URL 後送出
        /// </summary>
        public static void SendHeartbeatOnce()
        {
            // These early returns leave the backoff and the rich timestamp unchanged, so a run
            // with incomplete config has no side effects.
            if (!QuokkaStaticConfig.ConfigIsInitialized()) return;
            var numbatUrl = QuokkaStaticConfig.Settings?.NumbatServiceUrl;           // 從本機 settings 讀取
            if (string.IsNullOrEmpty(numbatUrl)) return;
            var merchantId = QuokkaStaticConfig.MerchantId;
            var branchId = QuokkaStaticConfig.BranchId;
            var deviceId = QuokkaStaticConfig.iotDeviceId;                         // 裝置 ID（iot_device.id）
            if (string.IsNullOrEmpty(merchantId) || string.IsNullOrEmpty(branchId) || deviceId <= 0) return;

            var now = DateTime.UtcNow;
            var secondsSinceRich = (now - _lastRichUtc).TotalSeconds;
            // With an interval of 600 and the last rich send at 10:00, a poll at 10:05 gives 300 s
            // and sends light, while a poll at 10:10 sends rich.
            bool wantRich = secondsSinceRich >= _richIntervalSeconds
                            || _lastRichUtc == DateTime.MinValue;

            string kind = wantRich ? "rich" : "light";
            var body = wantRich
                ? (object)new
                {
                    kind = "rich",
                    appVersion = GetAppVersion(),
                    ipAddress = GetPreferredLocalIp(),
                    sysDeviceId = QuokkaStaticConfig.SysDeviceId,
                    deviceName = System.Environment.MachineName,
                    deviceType = QuokkaStaticConfig.IsWindowsPlatform() ? "WINDOWS"
                        : QuokkaStaticConfig.IsLinuxPlatform() ? "LINUX"
                        : "UNKNOWN"
                }
                : new { kind = "light" };

            // The trailing '/' is trimmed so the path appended below does not get a double slash.
            var url = QuokkaStaticConfig.Settings.NumbatServiceUrl.TrimEnd('/');
            var u = $"{url}/api/device/{merchantId}/{branchId}/{deviceId}/heartbeat";

            // A new client is made on each call with a 15-second timeout. GetAwaiter().GetResult()
            // blocks the job thread and rethrows the original exception instead of an
            // AggregateException.
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
            var payload = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var resp = http.PostAsync(u, payload).GetAwaiter().GetResult();

            if (!resp.IsSuccessStatusCode)
            {
                // A non-success status does not throw, so the backoff is advanced here instead: 0
                // becomes 30, 30 becomes 60, and so on up to 300.
                _failBackoffSeconds = Math.Min(300, Math.Max(30, _failBackoffSeconds == 0 ? 30 : _failBackoffSeconds * 2));
                var failMsg = $"[iot-heartbeat] HTTP {(int)resp.StatusCode} mode={kind}";
                LogHelper.Error(failMsg, new Exception(failMsg));                    // 寫日誌
                // _lastRichUtc is not updated on failure, so a failed rich heartbeat is tried
                // again as rich on the next run.
                return;
            }

            _failBackoffSeconds = 0;  // 重置
            if (wantRich) _lastRichUtc = DateTime.UtcNow;
        }

        // ---- 資訊工具：抓 App 版本 & 對外 IPv4 ----

        /// <summary>
        /// 取得目前 App Assembly 版本（protocol 封包用）
        /// </summary>
        private static string GetAppVersion()
        {
            try
            {
                // The entry assembly can be null in some hosts. In that case the version of the
                // assembly holding this code is used.
                var version = Assembly.GetEntryAssembly()?.GetName().Version ?? Assembly.GetExecutingAssembly().GetName().Version;
                return version?.ToString() ?? "unknown";
            }
            catch
            {
                return "unknown";
            }
        }

        /// <summary>
        /// 取得本機對外 IPv4
        /// 策略：列舉所有 interface 取第一個 operational、非 loopback 的位址
        /// </summary>
        private static string GetPreferredLocalIp()
        {
            try
            {
                var ifaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (var ni in ifaces)
                {
                    // Interfaces are checked in the order the OS lists them. The first Up,
                    // non-loopback interface that has an IPv4 unicast address wins, even if it is
                    // not the one the service can reach.
                    if (ni.OperationalStatus != OperationalStatus.Up)
                        continue;
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;
                    var props = ni.GetIPProperties();
                    foreach (var addr in props.UnicastAddresses)
                    {
                        if (addr.Address.AddressFamily == AddressFamily.InterNetwork
                            && !IPAddress.IsLoopback(addr.Address))
                        {
                            return addr.Address.ToString();
                        }
                    }
                }
            }
            catch
            {
                // OS 無法列舉網卡時回傳 null
            }
            // Null is returned when no match is found or the enumeration throws. JsonConvert then
            // writes ipAddress as JSON null in the rich body.
            return null;
        }
    }
}
