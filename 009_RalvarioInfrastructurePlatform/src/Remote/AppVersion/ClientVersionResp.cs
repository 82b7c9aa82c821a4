using System;

namespace Ralvario.Infrastructure.Platform.Remote.AppVersion
{
    /// <summary>
    /// Client version check result. The three flags are separate booleans, so one response can ask
    /// for an upgrade, a forced upgrade and a dependency upgrade together.
    /// </summary>
    public class ClientVersionResp
    {
        /// <summary>
        /// 客户端名称
        /// </summary>
        public String ClientName { get; set; }
        /// <summary>
        /// 内部流水版本
        /// </summary>
        public int VersionValue { get; set; }
        /// <summary>
        /// 显示版本号
        /// </summary>
        public String VersionName { get; set; }
        public String DisplayName1 { get; set; }
        public string DisplayName2 { get; set; }
        /// <summary>
        /// 兼容依赖版本
        /// </summary>
        public int CompatlibeVersion { get; set; }
        /// <summary>
        /// 升级下载地址
        /// </summary>
        public string UpgradeUrl { get; set; }
        /// <summary>
        /// 升级标志
        /// </summary>
        public bool UpgradeFlag { get; set; }
        /// <summary>
        /// 强制更新
        /// </summary>
        public bool ForceUpgradeFlag { get; set; }
        /// <summary>
        /// 依赖更新
        /// </summary>
        public bool DependUpgradeFlag { get; set; }
    }
}
