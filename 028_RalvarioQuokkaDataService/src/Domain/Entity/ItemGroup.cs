using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 印单机分组
    /// </summary>
    [TableName("itemgrouptable")]
    public class ItemGroup : AbstractBaseEntity
    {
        /// <summary>
        /// 组名
        /// </summary>
        [IdField]
        public string GroupName { get; set; }

        /// <summary>
        /// 处理方式
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long Version { set; get; }

        /// <summary>
        /// 菜单版本
        /// </summary>
        public string MenuVersion { get; set; }
    }
}
