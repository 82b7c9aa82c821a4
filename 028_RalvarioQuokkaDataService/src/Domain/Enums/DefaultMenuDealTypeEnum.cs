namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Kinds of default menu handling.
/// </summary>
public enum DefaultMenuDealTypeEnum
{
    /// <summary>
    /// 审计单
    /// </summary>
    AuditMenu = 0,

    /// <summary>
    /// 儿童菜单用户，儿童年龄
    /// </summary>
    KidsMenu = 1
}
