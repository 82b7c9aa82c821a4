namespace Ralvario.Quokka.Data.Service.Domain.Enums;



/// <summary>
/// Menu update steps in order; each value marks a step already done.
/// </summary>
public enum MenuUpdateStep
{
    Init = 0,
    /// <summary>
    /// 完了下载
    /// </summary>
    JsonDownload = 1,
    /// <summary>
    /// 完成备份
    /// </summary>
    BackupComplete = 2,
    /// <summary>
    /// 完成准备数据导入
    /// </summary>
    PrepareDataImported = 3,
    /// <summary>
    /// 完成菜单味法字段维护
    /// </summary>
    DealMethodFillComplete = 4,
    /// <summary>
    /// Reached once every step has completed.
    /// </summary>
    Finish= 5
}
