using System.Collections.Generic;

namespace Ralvario.Infrastructure.Common.Entities
{
    /// <summary>
    /// 不带分页的项目明细查询结果记录
    /// </summary>
    public class ItemListRecord<T>
    {
        /// <summary>
        /// 记录列表
        /// </summary>
        public IList<T> RecordList { get; set; }
    }
}
