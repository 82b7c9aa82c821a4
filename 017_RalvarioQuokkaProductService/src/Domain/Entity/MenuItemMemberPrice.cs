using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 菜品会员价实体。
    ///
    /// 数据库表：MenuItemMemberPrice
    /// </summary>
    [TableName("MenuItemMemberPrice")]
    public class MenuItemMemberPrice : AbstractBaseEntity
    {
        /// <summary>
        /// 主键。
        /// </summary>
        [IdField]
        public long Id { get; set; }

        /// <summary>
        /// 菜品编码。
        /// </summary>
        public string MenuItemCode { get; set; }

        /// <summary>
        /// 会员等级 ID。
        /// </summary>
        public long MemberGradeId { get; set; }

        /// <summary>
        /// 会员价主字段（kind = 0）。
        /// </summary>
        public decimal? MemberPrice { get; set; }

        /// <summary>
        /// 会员价1 字段（kind = 1）。
        /// </summary>
        public decimal? MemberPrice1 { get; set; }

        /// <summary>
        /// 会员价2 字段（kind = 2）。
        /// </summary>
        public decimal? MemberPrice2 { get; set; }

        /// <summary>
        /// 会员价3 字段（kind = 3）。
        /// </summary>
        public decimal? MemberPrice3 { get; set; }

        /// <summary>
        /// 处理方式。
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 价格版本。
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本。
        /// </summary>
        public string MenuVersion { get; set; }

        /// <summary>
        /// 根据 kind 把对应会员价字段取出。
        /// kind: 0=MemberPrice / 1=MemberPrice1 / 2=MemberPrice2 / 3=MemberPrice3。
        /// 不在 0..3 范围内返回 null。
        /// </summary>
        public decimal? PriceForKind(int kind)
        {
            // Each kind reads exactly one column and never falls back to another, so an unset
            // MemberPrice2 yields null even when MemberPrice is set.
            switch (kind)
            {
                // Kind 0 maps to the unsuffixed column, so for kinds 1 to 3 the kind number equals
                // the column suffix.
                case 0: return MemberPrice;
                case 1: return MemberPrice1;
                case 2: return MemberPrice2;
                case 3: return MemberPrice3;
                // Negative or greater-than-3 kinds return null, the same as an empty price column,
                // so callers cannot tell a bad kind from a missing price.
                default: return null;
            }
        }
    }
}
