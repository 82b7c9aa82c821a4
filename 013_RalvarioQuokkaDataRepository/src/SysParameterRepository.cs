/*
 * Repository for SysParameter rows that adds a lookup by parameter type, plus replaceAll and
 * RemoveAll. ListByParamType filters on ParamType, adds the base class's GetMerSqlCon fragment and
 * orders by GetOrderId. replaceAll runs clearItems and then inserts every parameter in one
 * UnitOfWork, and RemoveAll runs clearItems alone.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Repository
{
    public class SysParameterRepository : BaseRepository<SysParameter>, ISysParameterRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ParamCode", "ParamValue", "ParamValueEx", "ParamType", "Notes", "OrderIndex" };
        }

        public IEnumerable<SysParameter> ListByParamType(SysParamTypeEnum paramType)
        {
            using (IDbConnection connection = GetDbConnection())
            {
                // The GetMerSqlCon(null) fragment sits between the ParamType filter and ORDER BY.
                // Dapper passes the enum as its underlying integer value.
                return connection.Query<SysParameter>(string.Format("select {0} from {1} WHERE ParamType=@ParamType {2} ORDER BY {3}",
                    GetColumns(), GetTableName(), GetMerSqlCon(null), GetOrderId()), param: new { ParamType = paramType });
            }
        }

        public void replaceAll(List<SysParameter> sysParameters)
        {
            // The clear and the Dapper insert, run once per parameter, share this UnitOfWork.
            // Complete is reached only if neither throws, and unlike some sibling repositories
            // there is no AutoSetupID step.
            using (var uow = new UnitOfWork())
            {
                base.clearItems();
                using (IDbConnection conn = base.GetDbConnection())
                {
                    StringBuilder sb = new StringBuilder();
                    string sql = $"INSERT INTO {GetTableName()}({GetInsertColumns()}) VALUES({GetInsertColumnParams()})";
                    conn.Execute(sql, sysParameters);
                }
                uow.Complete();
            }
        }

        public void RemoveAll()
        {
            base.clearItems();
        }
    }
}
