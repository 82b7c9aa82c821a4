namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// 克机端 批命令的执行状态
/// </summary>
public enum CommandControlStatusEnum
{
    /// <summary>
    /// 命令刚创建，未执行
    /// </summary>
    Init = 0,

    /// <summary>
    /// 已和服务器台同步结果
    /// </summary>
    Synced = 1
}
