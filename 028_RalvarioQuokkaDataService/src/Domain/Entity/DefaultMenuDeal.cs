using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 默认菜单处理设置
    /// </summary>
    [TableName("DefaultMenuDeal")]
    public class DefaultMenuDeal:AbstractBaseEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [IdField]
        public long PId { set; get; }

        /// <summary>
        /// 处理方式
        /// </summary>
        [OrderByField]
        public DefaultMenuDealTypeEnum DealType { set; get; }

        /// <summary>
        /// 菜单编码
        /// </summary>
        public string MenuItemCode { set; get; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { set; get; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdatedAt { set; get; }
    }
}
