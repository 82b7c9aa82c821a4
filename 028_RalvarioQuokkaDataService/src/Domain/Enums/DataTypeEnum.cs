namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Kinds of menu data that can be cleared or imported.
/// </summary>
public enum DataTypeEnum
{
    None = 0,
    /// <summary>
    /// 菜单组
    /// </summary>
    MenuGroup = 1,

    /// <summary>
    /// 食品组，加在组成员上的附加信息 ，如 组内菜品扣除库存时，同时扣除的其他菜品
    /// </summary>
    ItemGroup = 2,

    /// <summary>
    /// 商品类别
    /// </summary>
    Category = 3,

    /// <summary>
    /// 做法类别
    /// </summary>
    PresetNote = 4,

    /// <summary>
    /// 菜单单品
    /// </summary>
    MenuItem = 5,

    /// <summary>
    /// 菜单单品子菜单
    /// </summary>
    SubMenuLink = 6,

    /// <summary>
    /// 菜单单品子菜单中的子商品
    /// </summary>
    SubItemGroup = 7,

    /// <summary>
    /// 备注/做法关联关系（先解除菜单项-做法、先清理做法分组，然后重新导入导出的Json中的备选做法，再重新建立关联关系）！
    /// </summary>
    InstructionLink = 8,

    /// <summary>
    /// The values after the menu kinds are not menu data.
    /// </summary>
    Log = 9,

    /// <summary>
    /// The sync table log, cleared as Log.
    /// </summary>
    Table = Log,

    PreAndBack = 10,

    /// <summary>
    /// All the pre_ and back_ copies, cleared as PreAndBack.
    /// </summary>
    All = PreAndBack
}
