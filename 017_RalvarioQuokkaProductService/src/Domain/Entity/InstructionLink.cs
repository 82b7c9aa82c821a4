using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 商品关联的做法/选项，键为 ID + ItemCode，ID 是该商品内的序号
    /// </summary>
    [TableName("InstructionLink")]
    public class InstructionLink : AbstractBaseEntity
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [ParentIdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 商品内序号
        /// </summary>
        [IdField]
        public int ID { get; set; }

        /// <summary>
        /// 做法对应的商品编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 所属分组种类
        /// </summary>
        public int Kind { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 条件
        /// </summary>
        public int Condition { get; set; }

        /// <summary>
        /// 是否按最高价收费
        /// </summary>
        public bool MaximunCharge { get; set; }

        /// <summary>
        /// 是否默认选中
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// 是否多规格价格
        /// </summary>
        public bool MultiPrice { get; set; }

        /// <summary>
        /// 默认规格
        /// </summary>
        public int DefaultPriceKind { get; set; }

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
