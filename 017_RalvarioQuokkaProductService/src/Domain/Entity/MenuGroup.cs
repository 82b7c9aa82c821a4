using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 菜单分组，主键 Code，标明适用的销售渠道
    /// </summary>
    [TableName("MenuGroupTable")]
    public class MenuGroup : AbstractBaseEntity
    {
        /// <summary>
        /// 分组编码
        /// </summary>
        [IdField]
        public string Code { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 适用于外卖点餐
        /// </summary>
        public bool ApplyToRalvarioTO { get; set; }

        /// <summary>
        /// 适用于自助点餐机
        /// </summary>
        public bool ApplyToKiosk { get; set; }

        /// <summary>
        /// 适用于线上点餐
        /// </summary>
        public bool ApplyToOnline { get; set; }

        /// <summary>
        /// 适用于扫码点餐
        /// </summary>
        public bool ApplyToQRCode { get; set; }

        /// <summary>
        /// 处理方式
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本
        /// </summary>
        public string MenuVersion { get; set; }
    }
}
