namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// 餐厅菜单更新的状态
/// </summary>
public enum CloudMenuUpdateStatus
{
    /// <summary>
    /// 菜单更新任务创建,但未曾进行处理状态,或者处理到一半出错后的状态
    /// </summary>
    Init = 0,


    /// <summary>
    ///  已经成功下载(生成了菜单更新包) 
    /// </summary>
    PrepareComplete = 1,

    /// <summary>
    /// 准备数据的json做完,数据写入Quokka完成
    /// </summary>
    DataFinsh = 2,

    /// <summary>
    /// 菜单mid完成
    /// </summary>
    Complete = 3,

    /// <summary>
    /// 最终操作失败
    /// </summary>

    Failed = 4,


}
