/*
 * Reads and writes rows that pair a group name with a field name and an Authorized flag. The two
 * queries build their SQL from the base class table name and column list, with the GetMerSqlCon
 * fragment appended to the WHERE clause. AddList inserts a batch: on MySQL it calls Add per item
 * inside one unit of work, and otherwise it builds one multi-row INSERT whose columns depend on
 * the SupportMultiMerchant setting. replaceAll calls clearItems and then inserts the new list
 * inside one unit of work.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.Tools;

namespace Ralvario.Quokka.Employee.Repository
{
    public class UserGroupRepository : BaseRepository<UserGroup>, IUserGroupRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { nameof(UserGroup.GroupName), nameof(UserGroup.FieldName), nameof(UserGroup.Authorized) };
        }

        /// <summary>
        /// 查询组列表
        /// </summary>
        public IEnumerable<string> ListGroupNames()
        {
            using (IDbConnection DbConnection = this.GetDbConnection())
            {
                // WHERE 1=1 gives the appended GetMerSqlCon fragment a condition to follow, and
                // GROUP BY returns each group name once, so two rows for group Admin yield a
                // single "Admin".
                return DbConnection.Query<string>(string.Format("select GroupName from {0} WHERE 1=1 {1} GROUP BY GroupName", GetTableName(), GetMerSqlCon()));
            }
        }

        /// <summary>
        /// 查询组下的菜单权限
        /// </summary>
        public List<UserGroup> ListUserGroups(string groupName)
        {
            using (IDbConnection DbConnection = this.GetDbConnection())
            {
                // groupName is bound as the @GroupName parameter rather than spliced into the SQL;
                // a name with no rows gives an empty list.
                return DbConnection.Query<UserGroup>(string.Format("select {0} from {1} where GroupName=@GroupName {2}", this.GetColumns(), GetTableName(), GetMerSqlCon()), new { GroupName = groupName }).ToList();
            }
        }

        /// <summary>
        /// 批量添加
        /// </summary>
        public void AddList(IEnumerable<UserGroup> userGroups)
        {
            // Only the MySql database type takes the per-row path; every other type uses the
            // single-statement path below.
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.MySql)
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    foreach (UserGroup userGroup in userGroups)
                    {
                        // All Add calls share this unit of work, and Complete is reached only if
                        // every one of them succeeds.
                        this.Add(userGroup);
                    }
                    unitOfWork.Complete();
                }
            }
            else
            {
                IList<string> userGroupList = new List<string>();
                var parameters = new DynamicParameters();
                int index = 0;
                // The merchant and branch parameters are added once, and every row's value tuple
                // refers to the same two placeholders.
                if (StaticConfig.Settings.SupportMultiMerchant == true)
                {
                    parameters.Add("TMerchantId", MerchantCodeConvert.ConvertToCode(RequestContext.MerchantId));
                    parameters.Add("TBranchId", MerchantCodeConvert.ConvertToCode(RequestContext.BranchId));
                }
                foreach (var userGroup in userGroups)
                {
                    // Authorized goes into the SQL text as a literal 1 or 0 rather than as a
                    // parameter.
                    string authorize = userGroup.Authorized ? "1" : "0";
                    // Parameter names take the row index as a suffix, such as GroupName0 and
                    // GroupName1, so every row gets distinct placeholders.
                    parameters.Add($"GroupName{index}", userGroup.GroupName);
                    parameters.Add($"FieldName{index}", userGroup.FieldName);
                    if (StaticConfig.Settings.SupportMultiMerchant == true)
                    {
                        userGroupList.Add($"(@TMerchantId,@TBranchId,@GroupName{index},@FieldName{index},{authorize})");
                    }
                    else
                    {
                        userGroupList.Add($"(@GroupName{index},@FieldName{index},{authorize})");
                    }
                    index++;
                }
                // With two groups, SupportMultiMerchant off, the first authorized and the second
                // not, the statement becomes INSERT INTO table(GroupName,FieldName,Authorized)
                // VALUES (@GroupName0,@FieldName0,1),(@GroupName1,@FieldName1,0).
                var menuAuthoritySql = "";
                if (StaticConfig.Settings.SupportMultiMerchant == true)
                {
                    // This column order must match the tuples built in the loop: merchant id,
                    // branch id, group name, field name, then the flag.
                    menuAuthoritySql = $"INSERT INTO {GetTableName()}(TMerchantId,TBranchId,GroupName,FieldName,Authorized) VALUES " + string.Join(",", userGroupList);
                }
                else
                {
                    menuAuthoritySql = $"INSERT INTO {GetTableName()}(GroupName,FieldName,Authorized) VALUES " + string.Join(",", userGroupList);
                }
                // Here the unit of work wraps only the single Execute, and Complete follows only
                // if that Execute succeeds.
                using (var unitOfWork = new UnitOfWork())
                {
                    using (IDbConnection DbConnection = this.GetDbConnection())
                    {
                        DbConnection.Execute(menuAuthoritySql, parameters);
                        unitOfWork.Complete();
                    }
                }
            }
        }

        /// <summary>
        /// Runs clearItems, then AutoSetupID on each entity, then one INSERT that Dapper executes
        /// once per list element, all before Complete. A null list throws after clearItems has run.
        /// </summary>
        public void replaceAll(List<UserGroup> userGroups)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                this.clearItems();
                userGroups.ForEach(x => x.AutoSetupID());
                using (IDbConnection DbConnection = this.GetDbConnection())
                {
                    string sql = string.Format("INSERT INTO {0}({1}) VALUES({2})", GetTableName(), GetInsertColumns(), GetInsertColumnParams());
                    // An empty list runs no inserts.
                    DbConnection.Execute(sql, userGroups);
                }

                unitOfWork.Complete();
            }
        }
    }
}
