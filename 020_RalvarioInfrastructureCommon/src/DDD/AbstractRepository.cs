/*
 * Base class for repositories. It supplies the shared database connection, a table-name resolver
 * that splits tables only in cloud deployment, and a SQL fragment that limits queries to the
 * current request's merchant and branch. Subclasses disable the tenant filter by overriding
 * IsBranchData to return false.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Tools;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class AbstractRepository
    {
        /// <summary>
        /// Returns text meant to be appended to an existing WHERE clause, so it starts with " AND".
        /// Both request ids are required whenever IsBranchData is true, even when multi-merchant
        /// support is off and the result is empty. With alias "t", the result is " AND
        /// t.TMerchantId='…' AND t.TBranchId='…'".
        /// </summary>
        protected String GetMerSqlCon(string tableAlias = null)
        {
            if (this.IsBranchData())
            {
                if (string.IsNullOrWhiteSpace(Entities.RequestContext.MerchantId))
                {
                    throw new Exception("MerchantId cannot be empty.");
                }
                if (String.IsNullOrWhiteSpace(Entities.RequestContext.BranchId))
                {
                    throw new Exception("BranchId cannot be empty.");
                }
                
                if (StaticConfig.Settings.SupportMultiMerchant)
                {
                    // The filter compares code columns, so the request ids are converted to codes
                    // first. Each code is escaped because it is inlined into the SQL text.
                    var merchantCode = EscapeSqlValue(MerchantCodeConvert.ConvertToCode(Entities.RequestContext.MerchantId));
                    var branchCode = EscapeSqlValue(MerchantCodeConvert.ConvertToCode(Entities.RequestContext.BranchId));
                    if (string.IsNullOrWhiteSpace(tableAlias))
                    {
                        return $" AND TMerchantId='{merchantCode}' AND TBranchId='{branchCode}'";
                    }
                    else
                    {
                        return $" AND {tableAlias}.TMerchantId='{merchantCode}' AND {tableAlias}.TBranchId='{branchCode}'";

                    }
                } 
            }
              return "";
            
        }

        /// <summary>
        /// Doubling single quotes keeps a quote inside the value from ending the SQL literal, so
        /// O'Neil becomes O''Neil. A null value stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }
        
        /// <summary>
        /// 是否定位到租户数据
        /// </summary>
        /// <returns></returns>
        public virtual bool IsBranchData()
        {
            return true;
        }
        public IDbConnection GetDbConnection()
        {
            return StaticConfig.GetDbConnection();
        }

        protected virtual String GetDefaultSplitTableName(String tableName)
        {
            // Tables are split in the cloud only, as DdEntityHelper.GetTableName does.
            if (StaticConfig.Settings.DeployType != DeployTypeEnum.Cloud)
            {
                return tableName;
            }
            return DdEntityHelper.GetDefaultSplitTableName(tableName);
        }
        
    }
}
