/*
 * Stores print jobs through the generic repository and adds ListJobs, a filtered and paged search
 * that builds its WHERE clause from whichever query fields are set and picks the paging syntax by
 * the configured database type.
 */
using Dapper;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using System;
using System.Collections.Generic;
using System.Data;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Quokka.Data.Repository
{
	public class PrintJobRepository : BaseRepository<PrintJob>, IPrintJobRepository
	{
		public override string[] ListColumns()
		{
			return new string[] {
				"JobId",
				"InvokeType",
				"JobKind",
				"BusinessNo",
				"BusinessAttach",
				"PrintAll",
				"IsReprint",
				"MachineID",
				"Copies",
				"OpName",
				"CreateAt",
				"PrintResult",
				"UpdateAt",
				"PrintMessage",
				"RetryTimes"
			};
		}

        public override bool IsTracking()
        {
            return false;
        }

		public IEnumerable<PrintJob> ListJobs(PrintJobQuery query)
		{
			// The start time filter is inclusive and always applied; each other condition is added
			// only when its field has a value, and a null query throws at the first field access.
			var where = String.Concat("CreateAt>=@StartTime ");

			if (query.EndTime.HasValue)
				where += " AND CreateAt<=@EndTime ";

			if (!String.IsNullOrWhiteSpace(query.BusinessNo))
				where += " AND BusinessNo=@BusinessNo ";

			if (!String.IsNullOrWhiteSpace(query.MachineID))
				where += " AND MachineID=@MachineID ";

			if (!String.IsNullOrWhiteSpace(query.OpName))
				where += " AND OpName=@OpName ";

			if (query.JobKind.HasValue)
				where += " AND JobKind=@JobKind ";


			string sql = "";
			// The query object's properties become the named parameters, which is why the WHERE
			// fragments use its property names.
			var param = new DynamicParameters(query);

			if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
			{
				// ROW_NUMBER starts at 1 and BETWEEN is inclusive; Skip stays the zero-based offset
				// that SQLite takes, so Skip 0 with Take 20 becomes rows 1 to 20.
				param.Add("StartRow", query.Skip + 1);
				// Skip 40 with Take 20 gives rows 41 to 60.
				param.Add("EndRow", query.Skip + query.Take);
				sql = $"SELECT * FROM (SELECT *,ROW_NUMBER() OVER(Order by CreateAt ) AS RowId FROM {GetTableName()} WHERE {where} {GetMerSqlCon(null)}) AS AA " +
					  "WHERE RowId BETWEEN @StartRow AND @EndRow";
			}
			else
			{
				// Any database type other than SqlServer uses LIMIT offset,count, so Skip and Take
				// go in unchanged.
				sql = $"SELECT * FROM {GetTableName()} WHERE {where} {GetMerSqlCon(null)} LIMIT @Skip,@Take";
			}

            using (var con = this.GetDbConnection())
            {
                return con.Query<PrintJob>(sql, param, null, true, null, CommandType.Text);

            }
		}
	}
}
