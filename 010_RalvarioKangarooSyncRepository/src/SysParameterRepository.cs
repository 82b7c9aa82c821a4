/*
 * Reads the system parameters of one type, using the table name, filter and ordering that
 * BaseRepository supplies and the columns that ListColumns lists.
 */
using System;
using System.Collections.Generic;
using Dapper;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Repository
{
    public class SysParameterRepository : BaseRepository<SysParameter>, ISysParameterRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ParamCode", "ParamValue", "ParamValueEx", "ParamType", "Notes", "OrderIndex" };
        }

        /// <summary>
        /// 根据参数类型获取参数列表
        /// </summary>
        public IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType)
        {
            using (var connection = GetDbConnection())
            {
                // ParamType is bound as a parameter, and Dapper sends the enum as its underlying
                // integer. The text from GetMerSqlCon(null) is placed after it as an extra
                // condition.
                string sql = String.Format("select {0} from {1} WHERE ParamType=@ParamType {2} ORDER BY {3}", GetColumns(), GetTableName(), GetMerSqlCon(null), GetOrderId());
                return connection.Query<SysParameter>(sql, new { ParamType = paramType });
            }
        }
    }
}
