using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 做法子分组，主键 SubGroupCode，名称有四种语言
    /// </summary>
    [TableName("SubItemGroup")]
    public class SubItemGroup : AbstractBaseEntity
    {
        /// <summary>
        /// 子分组编码
        /// </summary>
        [IdField]
        public string SubGroupCode { get; set; }

        /// <summary>
        /// 名称（第一语言）
        /// </summary>
        public string SubGroupName1 { get; set; }

        public string SubGroupName2 { get; set; }

        public string SubGroupName3 { get; set; }

        public string SubGroupName4 { get; set; }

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

        /// <summary>
        /// 当前请求语言的名称，空时回退到 SubGroupName1
        /// </summary>
        public string CultureSubGroupName
        {
            get { return CultureText.Pick(SubGroupName1, SubGroupName2, SubGroupName3, SubGroupName4); }
        }
    }
}
