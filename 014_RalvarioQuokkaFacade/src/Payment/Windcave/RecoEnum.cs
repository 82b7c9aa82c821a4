using System.ComponentModel;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// Result codes; the Description holds the code text, and PB and PD also cover the other codes
/// listed in their descriptions.
/// </summary>
public enum RecoEnum
{
    /// <summary>
    /// 已取消
    /// </summary>
    [Description( "P4")]
    P4,
    
    /// <summary>
    /// 已批准
    /// </summary>
    [Description("P5")]
    P5,
    
    /// <summary>
    /// 被拒绝
    /// </summary>
    [Description( "P7")]
    P7,
    
    /// <summary>
    /// 重复交易
    /// </summary>
    [Description("P8")]
    P8,
    
    /// <summary>
    /// 拒绝原因未明
    /// </summary>
    [Description("P9")]
    P9,
    
    /// <summary>
    /// 拒绝-更多的信息
    /// </summary>
    [Description("PA")]
    PA,

    /// <summary>
    /// 通讯错误 -重试
    /// </summary>
    [Description("PB/PC")]
    PB,
    
    /// <summary>
    /// 通讯错误 - 需放弃
    /// </summary>
    [Description("PC")]
    PC,
    
    /// <summary>
    /// 取消失败
    /// </summary>
    [Description("PD/PE/PF")]
    PD,
    
    /// <summary>
    /// 无效回收
    /// </summary>
    [Description("PG")]
    PG,
    
    /// <summary>
    /// 无效交易数据
    /// </summary>
    [Description("PJ")]
    PJ,
    
    /// <summary>
    /// 授权码无效
    /// </summary>
    [Description("PK")]
    PK,
    
    /// <summary>
    /// 操作正忙 - 重试
    /// </summary>
    [Description("PL")]
    PL,
    
    /// <summary>
    /// 等待签名授权
    /// </summary>
    [Description("PM")]
    PM,
    
    /// <summary>
    /// 请使用一个新的 PosRef 至 ID 和重试
    /// </summary>
    [Description("PO")]
    PO,
    
    /// <summary>
    /// 交易终止
    /// </summary>
    [Description("PQ")]
    PQ,
    
    /// <summary>
    /// 开机时间正在加载加密应用程序
    /// </summary>
    [Description("TG")]
    TG
}
