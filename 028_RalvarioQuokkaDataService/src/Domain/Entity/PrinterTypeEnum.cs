using System.Collections.Concurrent;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Data.Service.Domain.Entity;

/// <summary>
/// Printer kinds. Values 4 to 6 are unused, so the numbers are stored and must not be renumbered.
/// </summary>
public enum PrinterTypeEnum
{
    /// <summary>
    /// 网络热敏
    /// </summary>
    NET_HPRT = 0,
    /// <summary>
    /// 其他热敏
    /// </summary>
    OTHER_HPRT = 1,
    /// <summary>
    /// 网络标签
    /// </summary>
    NET_LABEL = 2,
    /// <summary>
    /// 其他网络类型
    /// </summary>
    NET_OTHER = 3,
    /// <summary>
    /// 本机通用打印机
    /// </summary>
    LOCAL_GENERIC = 7,
    /// <summary>
    /// 本机标签打印机
    /// </summary>
    LOCAL_LABEL = 8,

    /// <summary>
    /// 设备内置打印机
    /// </summary>
    DEVICE_BUILT_IN = 9,

    /// <summary>
    /// 蓝牙打印机
    /// </summary>
    BLUETOOTH = 10,

    /// <summary>
    /// 网络标签 zebra
    /// </summary>
    NET_LABEL_ZEBRA = 11,

    /// <summary>
    /// 网络标签
    /// </summary>
    NET_LABEL_TSPL = 12,

    /// <summary>
    /// 网络标签 xprinter
    /// </summary>
    NET_LABEL_TSPL_XPRINTER = 13
}
