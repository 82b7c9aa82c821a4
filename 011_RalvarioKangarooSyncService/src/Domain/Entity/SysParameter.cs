using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    /// <summary>
    /// 系统参数
    /// </summary>
    [TableName("sysparameter")]
    public class SysParameter : AbstractBaseEntity
    {
        /// <summary>
        /// 参数编码（系统唯一）
        /// </summary>
        [IdField]
        public string ParamCode { get; set; }
        /// <summary>
        /// 参数值
        /// </summary>
        public string ParamValue { get; set; }
        /// <summary>
        /// 参数值扩展
        /// </summary>
        public string ParamValueEx { get; set; }
        /// <summary>
        /// 参数类型：Int,Text,Json,Xml |SysParamTypeEnum
        /// </summary>
        public SysParamTypeEnum ParamType { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Notes { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [OrderByField]
        public int OrderIndex { get; set; }
    }
}
