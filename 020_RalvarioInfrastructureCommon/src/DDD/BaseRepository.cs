/*
 * Builds and runs Dapper SQL for one entity type T against its live table and two companion tables
 * whose names carry the pre_ and back_ prefixes. Column lists start from the subclass's
 * ListColumns. ResetMultiBranch adds TMerchantId and TBranchId when branch data and multi-merchant
 * support are both on, and names are quoted with square brackets for SQL Server and backticks
 * otherwise. Reads, updates and deletes filter by the id column, by a parent id when the table has
 * one, and then by whatever text GetMerSqlCon returns. Each write opens its own connection inside
 * a UnitOfWork and calls Complete only after Execute returns. The replace and clear-add methods
 * read a snapshot first, then delete and refill the target table on one connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using DatabaseType = Ralvario.Infrastructure.Common.Enums.DatabaseTypeEnum;

namespace Ralvario.Infrastructure.Common.DDD
{
    /// <summary>
    /// A base implmentation of IBaseRepository
    /// shouldn't be used alone
    /// </summary>
    /// <typeparam name="T">entity type T</typeparam>
    public abstract class BaseRepository<T> : AbstractRepository, IBaseRepository<T> where T : AbstractBaseEntity
    {
        #region prepared table support columns

        /// <summary>
        /// Read only through GetPrepareColumns and written only by updatePrepareDealMethod; none of
        /// the insert column lists includes it, so inserts into the pre_ table leave it to the
        /// database.
        /// </summary>
        string[] prepareExtColunms = new string[] {"DealMethod"};
        /// <summary>
        /// Appended after the entity's own columns in every version, backup and prepare column
        /// list, in this order, so quoted column lists and parameter lists built from them stay
        /// aligned.
        /// </summary>
        string[] versionColumns = new string[] {"Version", "MenuVersion"};

        /// <summary>
        /// Subclasses supply ListColumns and may override the name lookups; no state is set up
        /// here.
        /// </summary>
        protected BaseRepository()
        {
        }

        #endregion prepared table support columns

        #region IBaseRepository implementation

        /// <summary>
        /// table name
        /// </summary>
        /// <returns></returns>
        protected virtual string GetTableName()
        {
            // Every statement in this class takes its table name from here, including the pre_ and
            // back_ tables, which are this name with a prefix. Overriding it therefore retargets
            // all of them.
            return Helper.DdEntityHelper.GetTableName<T>();
        }

        /// <summary>
        /// id field name
        /// </summary>
        /// <returns></returns>
        protected virtual string GetTableId()
        {
            // Used in every key WHERE clause and as the parameter name in RemoveById(T). It is
            // left out of SET lists unless allowChangeTableId is true.
            return Helper.DdEntityHelper.GetIdName<T>();
        }

        /// <summary>
        /// default order by field name
        /// </summary>
        /// <returns></returns>
        protected virtual string GetOrderId()
        {
            // Appears only in ORDER BY clauses of the list and read methods.
            return Helper.DdEntityHelper.GetOrderByName<T>();
        }

        /// <summary>
        /// parent id field name
        /// </summary>
        /// <returns></returns>
        protected virtual string GetTableParentId()
        {
            // A null or whitespace result means the table has no parent key. Methods with an
            // optional parentId then accept null, while methods that require a parent throw
            // NotSupportedException.
            return Helper.DdEntityHelper.GetParentIdName<T>();
        }

        /// <summary>
        /// control tracking changes state
        /// for auto update operator date
        /// </summary>
        /// <returns></returns>
        public virtual bool IsTracking()
        {
            return true;
        }

        /// <summary>
        /// equal fields be load
        /// </summary>
        /// <returns></returns>
        public abstract string[] ListColumns();

        /// <summary>
        /// entity found sql columns
        /// </summary>
        /// <returns></returns>
        protected string GetColumns()
        {
            // Goes through ResetMultiBranch, so SELECT lists gain TMerchantId and TBranchId under
            // the same conditions as inserts.
            var cols = ListColumns();
            var colSource = ResetMultiBranch(cols);

            // Example: ListColumns ["PId","Name"] with branch data and multi-merchant on gives
            // "[PId],[Name],[TMerchantId],[TBranchId]" on SQL Server and
            // "`PId`,`Name`,`TMerchantId`,`TBranchId`" otherwise.
            return JoinSqlColumn(colSource);
        }

        /// <summary>
        /// entity found sql columns 别名
        /// </summary>
        /// <returns></returns>
        protected string GetColumns(string alias)
        {
            var cols = ListColumns();
            var colSource = ResetMultiBranch(cols);

            // With alias "a" the same columns become "[a].[PId],[a].[Name],…" on SQL Server and
            // "a.`PId`,a.`Name`,…" otherwise, for use in joined queries.
            return JoinSqlColumn(colSource, alias);
        }


        /// <summary>
        /// insert sql columns default implmentation uses base columns
        /// </summary>
        /// <returns></returns>
        protected virtual string GetInsertColumns()
        {
            var cols = ListColumns();

            // The no-argument path passes forceBranch false, matching GetInsertColumnParams()
            // below, so Add's column and parameter lists pair up in order.
            return GetInsertColumns(cols, false);
        }

        /// <summary>
        /// insert sql columns
        /// </summary>
        /// <returns></returns>
        protected virtual string GetInsertColumns(IEnumerable<string> cols, bool forceBranch = false)
        {
            var colSource = ResetMultiBranch(cols);

            // PId is removed after the branch columns are appended. GetInsertColumnParams applies
            // the same filter, so the INSERT column list and VALUES list keep the same length and
            // order.
            return JoinSqlColumn(colSource.Where(x => x != "PId"));
        }

        /// <summary>
        /// 支持多租户_商家
        /// </summary>
        private IList<string> ResetMultiBranch(IEnumerable<string> cols, bool forceBranch = false)
        {
            // Copies into a new list, so adding branch columns never changes the caller's
            // sequence. The Contains checks below run against the original cols.
            var colSource = cols.ToList();
            // The branch columns are added only when SupportMultiMerchant is also on. Otherwise
            // the list comes back as given, whether the branch comes from forceBranch or from
            // IsBranchData.
            if (forceBranch || IsBranchData())
            {
                if (StaticConfig.Settings.SupportMultiMerchant)
                {
                    // Prevents duplicates. For example, a ListColumns that already holds
                    // TMerchantId only gains TBranchId, so no column is named twice in a SELECT or
                    // INSERT.
                    if (!cols.Contains("TMerchantId"))
                    {
                        colSource.Add("TMerchantId");
                    }

                    if (!cols.Contains("TBranchId"))
                    {
                        colSource.Add("TBranchId");
                    }
                }
            }

            // Original columns stay first, followed by TMerchantId and then TBranchId.
            return colSource;
        }

        /// <summary>
        /// VALUES list that pairs with GetInsertColumns() for Add, BatchAdd and the version, backup
        /// and prepare inserts built on it.
        /// </summary>
        protected virtual string GetInsertColumnParams()
        {
            var cols = ListColumns();

            return GetInsertColumnParams(cols, false);
        }

        /// <summary>
        /// 插入字段
        /// </summary>
        /// <param name="cols"></param>
        /// <param name="forceBranch">when true by default force has TMerchantId,TBranchId cols</param>
        /// <returns></returns>
        protected virtual string GetInsertColumnParams(IEnumerable<string> cols, bool forceBranch = false)
        {
            // With forceBranch true, @TMerchantId and @TBranchId are added even when IsBranchData
            // is false, though still only when SupportMultiMerchant is on.
            var colSource = ResetMultiBranch(cols, forceBranch);

            // Example: ["PId","Name"] with branch columns added gives
            // "@Name,@TMerchantId,@TBranchId". Dapper binds each @name to the entity property of
            // the same name.
            return JoinSqlParamColumn(colSource.Where(x => x != "PId"));
        }

        protected virtual string GetUpdateColumnParams(bool allowChangeTableId = false)
        {
            var cols = ListColumns();
            // If every column is the id or parent id, filtering would leave an empty SET clause.
            // In that case the full list is used instead.
            if (cols.Any(x => x != GetTableId() && x != GetTableParentId()))
            {
                if (allowChangeTableId)
                {
                    // Keeps the id in SET. UpdateById still finds the row through @EntityKeyValue,
                    // so the stored id can be rewritten to the entity's id value.
                    return GetUpdateColumnParams(cols.Where(x => x != GetTableParentId()));
                }
                else
                {
                    // Example: cols ["Id","ParentId","Name"] with id "Id" and parent "ParentId"
                    // give "[Name]=@Name". With allowChangeTableId they give
                    // "[Id]=@Id,[Name]=@Name".
                    return GetUpdateColumnParams(cols.Where(x => x != GetTableId() && x != GetTableParentId()));
                }
            }
            else
            {
                return GetUpdateColumnParams(cols);
            }
        }

        protected virtual string GetUpdateColumnParams(IEnumerable<string> cols)
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseType.SqlServer)
            {
                // ResetMultiBranch is not applied here, so TMerchantId and TBranchId are only set
                // when the passed columns name them. Example: ["Name","Price"] gives
                // "[Name]=@Name,[Price]=@Price".
                return string.Join(",", cols.Select(x => "[" + x + "]=@" + x));
            }
            else
            {
                return string.Join(",", cols.Select(x => "`" + x + "`=@" + x));
            }
        }

        protected string GetUpdateColumnParamsWithVersion(IEnumerable<string> cols)
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseType.SqlServer)
            {
                // DVersion always follows the caller's columns, so the parameter object must carry
                // a DVersion value. Example: ["Name"] gives "[Name]=@Name,[DVersion]=@DVersion".
                return string.Join(",", cols.Select(x => "[" + x + "]=@" + x)) + ",[DVersion]=@DVersion";
            }
            else
            {
                return string.Join(",", cols.Select(x => "`" + x + "`=@" + x)) + ",`DVersion`=@DVersion";
            }
        }

        private string GetWhereColumnParams(IEnumerable<string> cols)
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseType.SqlServer)
            {
                // The same column=@column pairs, joined with AND instead of commas so they form
                // one WHERE conjunction, e.g. "[A]=@A AND [B]=@B".
                return string.Join(" AND ", cols.Select(x => "[" + x + "]=@" + x));
            }
            else
            {
                return string.Join(" AND ", cols.Select(x => "`" + x + "`=@" + x));
            }
        }

        /// <summary>
        /// A null or empty alias gives unqualified names. Otherwise every column is prefixed with
        /// the alias.
        /// </summary>
        private string JoinSqlColumn(IEnumerable<string> cols, string alias = null)
        {
            if (StaticConfig.Settings.DatabaseType == DatabaseType.SqlServer)
            {
                if (string.IsNullOrEmpty(alias))
                {
                    return "[" + string.Join("],[", cols) + "]";
                }
                else
                {
                    // Example: alias "t" and ["Id","Name"] give "[t].[Id],[t].[Name]". The alias
                    // itself is bracketed as well.
                    return "[" + alias + "].[" + string.Join("],[" + alias + "].[", cols) + "]";
                }
            }
            else
            {
                if (string.IsNullOrEmpty(alias))
                {
                    return "`" + string.Join("`,`", cols) + "`";
                }
                else
                {
                    // On the backtick form the alias stays unquoted, e.g. "t.`Id`,t.`Name`".
                    return alias + ".`" + string.Join("`," + alias + ".`", cols) + "`";
                }
            }
        }

        private string JoinSqlParamColumn(IEnumerable<string> cols)
        {
            // Example: ["Name","Price"] gives "@Name,@Price". No quoting is applied, so column
            // names must also be valid parameter names.
            return "@" + string.Join(",@", cols);
        }

        /// <summary>
        /// entity values plus key values as sql parameters
        /// </summary>
        private static DynamicParameters WithKeyParameters(object template, string entityKey, string parentId)
        {
            // The template's properties become parameters, and the key values are added under
            // their own names. The WHERE clause therefore compares against the key passed in, not
            // against the entity's own id property.
            var parameters = new DynamicParameters(template);
            parameters.Add("EntityKeyValue", entityKey);
            parameters.Add("ParentIdValue", parentId);
            return parameters;
        }

        /// <summary>
        /// find entity by id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public T GetById(object id, object parentId = null)
        {
            // Opens and disposes a connection per call. The IDbConnection overload lets several
            // calls share one connection.
            using (var cn = GetDbConnection())
            {
                return GetById(id, cn, parentId);
            }
        }

        /// <summary>
        /// find entity by id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cn"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public T GetById(object id, IDbConnection cn, object parentId = null)
        {
            // A null parentId is accepted only for tables without a parent column. A table with
            // one throws NotSupportedException rather than matching any parent.
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                // FirstOrDefault gives null when no row has the id.
                return cn.Query<T>(
                    string.Format(
                        "select {0} from {1} where {2} =@Id {3}",
                        GetColumns(),
                        GetTableName(),
                        GetTableId(),
                        GetMerSqlCon()),
                    new {Id = id}).FirstOrDefault();
            }
            else
            {
                return cn.Query<T>(
                    string.Format(
                        "select {0} from {1} where {2} =@Id AND {3}=@ParentId {4}",
                        GetColumns(),
                        GetTableName(),
                        GetTableId(),
                        GetTableParentId(),
                        GetMerSqlCon()),
                    new {Id = id, ParentId = parentId}).FirstOrDefault();
            }
        }

        /// <summary>
        /// list all entites
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<T> ListAll()
        {
            // Dapper's Query buffers rows by default, so the results are fully read before the
            // connection is disposed.
            using (var cn = GetDbConnection())
            {
                return ListAll(cn);
            }
        }

        /// <summary>
        /// list all entites
        /// </summary>
        /// <param name="cn"></param>
        /// <returns></returns>
        public virtual IEnumerable<T> ListAll(IDbConnection cn)
        {
            // WHERE 1=1 gives the GetMerSqlCon text a condition to follow, since no key filter is
            // present. Rows are sorted by the order column.
            return cn.Query<T>(
                string.Format("select {0} from {1} WHERE 1=1 {3} ORDER BY {2}",
                    GetColumns(),
                    GetTableName(),
                    GetOrderId()
                    , GetMerSqlCon()));
        }

        /// <summary>
        /// list by ids
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public virtual IEnumerable<T> ListByIds(IEnumerable<object> idList, object parentId = null)
        {
            // Same connection handling as GetById; the IDbConnection overload does the work.
            using (var cn = GetDbConnection())
            {
                return ListByIds(idList, cn, parentId);
            }
        }

        /// <summary>
        /// list by ids
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="cn"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public IEnumerable<T> ListByIds(IEnumerable<object> idList, IDbConnection cn, object parentId = null)
        {
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                // Dapper expands IN @IdList into one parameter per element, so an empty list
                // matches no rows.
                return cn.Query<T>(
                    string.Format(
                        "select {0} from {1} where {2} IN @IdList {4} ORDER BY {3}",
                        GetColumns(),
                        GetTableName(),
                        GetTableId(),
                        GetOrderId(),
                        GetMerSqlCon()), new { IdList = idList });
            }
            else
            {
                return cn.Query<T>(
                    string.Format(
                        "select {0} from {1} where {4}=@ParentId AND {2} IN @IdList {5} ORDER BY {3}",
                        GetColumns(),
                        GetTableName(),
                        GetTableId(),
                        GetOrderId(),
                        GetTableParentId()
                        , GetMerSqlCon()),
                    new { ParentId = parentId, IdList = idList });
            }
        }

        /// <summary>
        /// list by parent id
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public virtual IEnumerable<T> ListByParentId(object parentId)
        {
            // Checked before a connection is opened. The overload repeats the check for callers
            // that pass their own connection.
            if (string.IsNullOrWhiteSpace(GetTableParentId()))
            {
                throw new NotSupportedException();
            }

            using (var cn = GetDbConnection())
            {
                return ListByParentId(parentId, cn);
            }
        }

        /// <summary>
        /// list by parent id
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="cn"></param>
        /// <returns></returns>
        public virtual IEnumerable<T> ListByParentId(object parentId, IDbConnection cn)
        {
            if (string.IsNullOrWhiteSpace(GetTableParentId()))
            {
                throw new NotSupportedException();
            }

            // Returns every row under the parent, subject to GetMerSqlCon, sorted by the order
            // column.
            return cn.Query<T>(
                string.Format("select {0} from {1} where {3}=@ParentId {4} ORDER BY {2}",
                    GetColumns(),
                    GetTableName(),
                    GetOrderId(),
                    GetTableParentId()
                    , GetMerSqlCon()),
                new { ParentId = parentId });
        }

        /// <summary>
        /// delete by entity if has id value
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool RemoveById(T entity)
        {
            // Parameter names equal the column names, so T needs properties named like the id and
            // parent id columns. Dapper reads their values straight from the entity.
            string sql;
            if (string.IsNullOrWhiteSpace(GetTableParentId()))
            {
                sql = $@"DELETE FROM {GetTableName()} WHERE {GetTableId()} = @{GetTableId()} {GetMerSqlCon()}";
            }
            else
            {
                sql = $@"DELETE FROM {GetTableName()} WHERE {GetTableId()} = @{GetTableId()} AND {GetTableParentId()}=@{GetTableParentId()} {GetMerSqlCon()}";
            }

            bool result;
            // Complete runs only after Execute returns, so an exception leaves the UnitOfWork
            // without completing it.
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // True when at least one row was deleted, false when no row matched.
                    result = cn.Execute(sql, entity) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// remove entity by id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public bool RemoveById(object id, object parentId = null)
        {
            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                // Unlike RemoveById(T), the key comes from the argument, bound as @Id.
                sql = $@"DELETE FROM {GetTableName()} WHERE {GetTableId()} = @Id {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $@"DELETE FROM {GetTableName()} WHERE {GetTableId()} = @Id AND {GetTableParentId()}=@ParentId {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // ParentId is always in the parameter object but appears in the SQL only on
                    // the parent branch.
                    result = cn.Execute(sql, new { Id = id, ParentId = parentId }) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// remove entity by ids
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public bool RemoveByIds(IEnumerable<object> ids, object parentId = null)
        {
            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                // An empty ids list expands to a condition that matches nothing, so nothing is
                // deleted and the result is false.
                sql = $@"DELETE FROM {GetTableName()} WHERE {GetTableId()} IN @Ids {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $@"DELETE FROM {GetTableName()} WHERE {GetTableId()} IN @Ids AND {GetTableParentId()}=@ParentId {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    result = cn.Execute(sql, new { Ids = ids, ParentId = parentId }) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// remove entity by parent id
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public bool RemoveByParentId(object parentId)
        {
            if (string.IsNullOrWhiteSpace(GetTableParentId()))
            {
                throw new NotSupportedException();
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // Deletes all children of the parent in one statement. It is true if any row
                    // was removed.
                    result = cn.Execute(
                        $@"DELETE FROM {GetTableName()} WHERE {GetTableParentId()} = @ParentId {GetMerSqlCon()}"
                        , new { ParentId = parentId }) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// update entity by id
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="entityKey"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public bool UpdateById(T entity, string entityKey, string parentId = null)
        {
            // Delegates with allowChangeTableId false, so the id and parent id columns stay out of
            // SET.
            return UpdateById(entity, entityKey, false, parentId);
        }

        /// <summary>
        /// update entity by id
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="entityKey"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public bool UpdateById(T entity, string entityKey, bool allowChangeTableId, string parentId = null)
        {
            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                // SET values come from the entity's properties. The WHERE uses @EntityKeyValue,
                // which WithKeyParameters binds from entityKey.
                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(allowChangeTableId)} WHERE {GetTableId()}=@EntityKeyValue {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(allowChangeTableId)} WHERE {GetTableId()}=@EntityKeyValue AND {GetTableParentId()}=@ParentIdValue {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // Example: the entity's Id is "B", entityKey is "A" and allowChangeTableId is
                    // true. The statement sets [Id]=@Id with "B" WHERE Id="A", so the row's id
                    // changes from A to B.
                    result = cn.Execute(sql, WithKeyParameters(entity, entityKey, parentId)) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// partial update entity by id
        /// </summary>
        /// <param name="entityKey"></param>
        /// <param name="cols"></param>
        /// <param name="partialEntity"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        protected bool UpdatePartialById(string entityKey, IEnumerable<string> cols, object partialEntity, string parentId = null)
        {
            // The cols argument picks the SET columns, and partialEntity must expose a property
            // named after each one. Columns not listed keep their stored values.
            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(cols)} WHERE {GetTableId()}=@EntityKeyValue {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(cols)} WHERE {GetTableId()}=@EntityKeyValue AND {GetTableParentId()}=@ParentIdValue {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // The row is found by entityKey and parentId, never by a property of
                    // partialEntity.
                    result = cn.Execute(sql, WithKeyParameters(partialEntity, entityKey, parentId)) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// partial update entity by ids
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="cols"></param>
        /// <param name="partialEntity"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        protected bool UpdatePartialByIds(IEnumerable<object> idList, IEnumerable<string> cols, object partialEntity, string parentId = null)
        {
            // No single key is used here; the empty key slot is filled by the IdListValue list
            // added next.
            var parameters = WithKeyParameters(partialEntity, null, parentId);
            // Each id is converted with Convert.ToString before binding, so numeric ids are sent
            // as strings. Dapper then expands IN @IdListValue into one parameter per id.
            parameters.Add("IdListValue", idList.Select(x => Convert.ToString(x)).ToList());

            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(cols)} WHERE {GetTableId()} IN @IdListValue {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(cols)} WHERE {GetTableId()} IN @IdListValue AND {GetTableParentId()}=@ParentIdValue {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    result = cn.Execute(sql, parameters) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// partial update entity by parentId
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="cols"></param>
        /// <param name="partialEntity"></param>
        /// <returns></returns>
        protected bool UpdatePartialByParentId(string parentId, IEnumerable<string> cols,

            object partialEntity)
        {
            // Only tables with a parent column can be updated by parent.
            if (string.IsNullOrWhiteSpace(GetTableParentId()))
            {
                throw new NotSupportedException();
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // Applies the same SET values to every child row of the parent.
                    result = cn.Execute(
                                 $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(cols)} WHERE {GetTableParentId()}=@ParentIdValue {GetMerSqlCon()}",
                                 WithKeyParameters(partialEntity, null, parentId)) != 0;
                }

                ut.Complete();
            }

            return result;
        }



        /// <summary>
        /// partial update entity by id when the stored version matches
        /// </summary>
        /// <param name="entityKey"></param>
        /// <param name="cols"></param>
        /// <param name="partialEntity"></param>
        /// <param name="version"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        protected bool UpdatePartialByIdWithVersion(string entityKey, IEnumerable<string> cols, object partialEntity,
            decimal version,
            string parentId = null)
        {
            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                // SET writes @DVersion from partialEntity, while WHERE requires the stored
                // DVersion to equal the version argument. Example: stored 3, version 3 and
                // DVersion 4 in partialEntity update the row to 4. A second caller still passing 3
                // then matches nothing and gets false.
                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParamsWithVersion(cols)} WHERE {GetTableId()}=@EntityKeyValue AND DVersion='{version}' {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnParamsWithVersion(cols)} WHERE {GetTableId()}=@EntityKeyValue AND {GetTableParentId()}=@ParentIdValue AND DVersion='{version}' {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // A false result means either no such id or a stored DVersion that no longer
                    // matches. The two cases are not told apart.
                    result = cn.Execute(sql, WithKeyParameters(partialEntity, entityKey, parentId)) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// add entity with auto id
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Add(T entity)
        {
            // setup auto id entity here
            entity.AutoSetupID();

            // AutoSetupID runs before the connection is opened, so the id it sets is part of the
            // bound parameters.
            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // Columns and parameters come from the same ListColumns filtered the same way,
                    // so they pair by position.
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                        GetTableName(),
                        GetInsertColumns()
                        , GetInsertColumnParams());
                    // True when the insert affected a row.
                    result = cn.Execute(sql, entity) != 0;
                }

                ut.Complete();
            }

            return result;
        }
        /// <summary>
        /// Inserts entities exactly as passed; AutoSetupID is not called here, unlike Add and
        /// BatchAddPrepares.
        /// </summary>
        public bool BatchAdd(List<T> entities)
        {
            bool result = true;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            GetTableName(),
                            GetInsertColumns()
                            , GetInsertColumnParams());
                    // Dapper runs the insert once per list element and sums the affected rows. An
                    // empty list runs nothing and gives false.
                    result = cn.Execute(sql, entities) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        public string getBatchAddSqlPrex()
        {
            // Only the head of an INSERT, ending in "VALUES ". Callers append value tuples in the
            // column order of GetInsertColumns, which has no PId.
            var sql = string.Format("INSERT INTO {0}({1}) VALUES ",
                    GetTableName(),
                    GetInsertColumns());
            return sql;
        }

        /// <summary>
        /// Execute SQL
        /// </summary>
        /// <param name="sql"></param>
        public void execSql(string sql)
        {
            // Runs outside any UnitOfWork, with the SQL text exactly as given.
            using (var cn = GetDbConnection())
            {
                cn.Execute(sql);
            }
        }

        /// <summary>
        /// Execute parameterized SQL
        /// </summary>
        /// <param name="sql"></param>
        public void execSql(string sql, object parameter)
        {
            // Values reach the SQL only through Dapper's parameter binding from the given object.
            using (var cn = GetDbConnection())
            {
                cn.Execute(sql, parameter);
            }
        }



        /// <summary>
        /// insert sql columns with version default implmentation uses base columns
        /// </summary>
        /// <returns></returns>
        protected string GetInsertColumnsWithVersion()
        {
            // Copies the array into a new list so AddRange leaves ListColumns' result untouched.
            // Example: ["PId","Name"] becomes ["PId","Name","Version","MenuVersion"].
            var cols = new List<string>(ListColumns());
            cols.AddRange(versionColumns);

            // Goes through GetInsertColumns, so PId is dropped and branch columns are added
            // exactly as for plain inserts.
            return GetInsertColumns(cols);
        }

        /// <summary>
        /// backup sql columns
        /// </summary>
        /// <returns></returns>
        protected string GetBackupColumns()
        {
            // Same list as GetInsertColumnsWithVersion except that PId is kept, so reads of back_
            // and versioned rows return the id.
            var cols = new List<string>(ListColumns());
            cols.AddRange(versionColumns);
            var colSource = ResetMultiBranch(cols);

            return JoinSqlColumn(colSource);
        }

        /// <summary>
        /// SELECT list for the live table with version columns; it is identical to the backup list.
        /// </summary>
        protected string GetVersionColumns()
        {
            return this.GetBackupColumns();
        }

        protected string GetPrepareColumns()
        {
            // DealMethod sits between the entity columns and the version columns. Only SELECTs on
            // the pre_ table use this list.
            var cols = new List<string>(ListColumns());
            cols.AddRange(prepareExtColunms);
            cols.AddRange(versionColumns);

            var colSource = ResetMultiBranch(cols);
            return JoinSqlColumn(colSource);
        }

        /// <summary>
        /// Like GetUpdateColumnParams, but Version and MenuVersion also join the SET list, with the
        /// same empty-SET guard and id rules.
        /// </summary>
        protected string GetUpdateColumnWithVersionParams(bool allowChangeTableId = false)
        {
            var cols = new List<string>(ListColumns());
            cols.AddRange(versionColumns);

            if (cols.Any(x => x != GetTableId() && x != GetTableParentId()))
            {
                if (allowChangeTableId)
                {
                    return GetUpdateColumnParams(cols.Where(x => x != GetTableParentId()));
                }
                else
                {
                    return GetUpdateColumnParams(cols.Where(x => x != GetTableId() && x != GetTableParentId()));
                }
            }
            else
            {
                return GetUpdateColumnParams(cols);
            }
        }

        /// <summary>
        /// VALUES list that pairs with GetInsertColumnsWithVersion. Both drop PId and add the same
        /// branch columns.
        /// </summary>
        protected string GetInsertColumnWithVersionParams()
        {
            var cols = new List<string>(ListColumns());
            cols.AddRange(versionColumns);

            return GetInsertColumnParams(cols);
        }

        /// <summary>
        /// add entity with auto id
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public void addItemWithVersion(T entity)
        {
            // setup auto id entity here
            entity.AutoSetupID();

            // Inserts into the live table with Version and MenuVersion included; no result is
            // returned.
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                        GetTableName(),
                        GetInsertColumnsWithVersion()
                        , GetInsertColumnWithVersionParams());
                    cn.Execute(sql, entity);
                }

                ut.Complete();
            }

        }

        static string prepareTablePrefix = "pre_";
        static string backupTablePrefix = "back_";

        /// <summary>
        /// add entity with auto id
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public void addBackup(T entity)
        {
            // setup auto id entity here
            entity.AutoSetupID();

            // Same insert as addItemWithVersion but into the back_ table.
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                        backupTablePrefix + GetTableName(),
                        GetInsertColumnsWithVersion()
                        , GetInsertColumnWithVersionParams());
                    cn.Execute(sql, entity);
                }

                ut.Complete();
            }

        }

        /// <summary>
        /// add entity with auto id
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public void addPrepare(T entity)
        {
            // setup auto id entity here
            entity.AutoSetupID();

            // Same insert into the pre_ table. DealMethod is not written here.
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                        prepareTablePrefix + GetTableName(),
                        GetInsertColumnsWithVersion()
                        , GetInsertColumnWithVersionParams());
                    cn.Execute(sql, entity);
                }

                ut.Complete();
            }

        }

        /// <summary>
        /// Inserts into the back_ table once per entity without calling AutoSetupID. An empty list
        /// gives false.
        /// </summary>
        public bool BatchAddBackups(List<T> entities)
        {
            bool result = true;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            backupTablePrefix + GetTableName(),
                            GetInsertColumnsWithVersion()
                            , GetInsertColumnWithVersionParams());
                    result = cn.Execute(sql, entities) != 0;
                }

                ut.Complete();
            }

            return result;
        }


        /// <summary>
        /// Ids are set on every entity before the connection is opened, and then each entity is
        /// inserted into the pre_ table.
        /// </summary>
        public bool BatchAddPrepares(List<T> entities)
        {
            foreach (var entity in entities)
            {
                // setup auto id entity here
                entity.AutoSetupID();
            }

            bool result = true;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            prepareTablePrefix + GetTableName(),
                            GetInsertColumnsWithVersion()
                            , GetInsertColumnWithVersionParams());
                    result = cn.Execute(sql, entities) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// Reads the pre_ table with DealMethod and version columns, buffered before the connection
        /// closes.
        /// </summary>
        public IEnumerable<T> getPrepares()
        {
            using (var cn = GetDbConnection())
            {
                return cn.Query<T>(
                    string.Format("select {0} from {1} WHERE 1=1 {3} ORDER BY {2}",
                        GetPrepareColumns(),
                        prepareTablePrefix + GetTableName(),
                        GetOrderId()
                        , GetMerSqlCon()));
            }
        }

        /// <summary>
        /// Reads the back_ table with version columns, filtered by GetMerSqlCon.
        /// </summary>
        public IEnumerable<T> getBackups()
        {
            using (var cn = GetDbConnection())
            {
                return cn.Query<T>(
                    string.Format("select {0} from {1} WHERE 1=1 {3} ORDER BY {2}",
                        GetBackupColumns(),
                        backupTablePrefix + GetTableName(),
                        GetOrderId()
                        , GetMerSqlCon()));
            }
        }

        /// <summary>
        /// Reads the live table with version columns. clearAddBackups uses it as its snapshot.
        /// </summary>
        public IEnumerable<T> getItemsWithVersion()
        {
            using (var cn = GetDbConnection())
            {
                return cn.Query<T>(
                    string.Format("select {0} from {1} WHERE 1=1 {3} ORDER BY {2}",
                        GetVersionColumns(),
                        GetTableName(),
                        GetOrderId()
                        , GetMerSqlCon()));
            }
        }

        public T getItemVersion(string pid)
        {
            using (var cn = GetDbConnection())
            {
                return cn.Query<T>(
                    string.Format("select {0} from {1} WHERE {2}=@PId ",
                        GetVersionColumns(),
                        GetTableName(),
                        GetTableId()
                        ), new { PId = pid }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Full update in which SET also carries Version and MenuVersion from the entity. Key
        /// handling is as in UpdateById with allowChangeTableId false.
        /// </summary>
        public bool UpdateItemDataWithVersion(T entity, string entityKey, string parentId = null)
        {
            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnWithVersionParams()} WHERE {GetTableId()}=@EntityKeyValue {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $"UPDATE {GetTableName()} SET {GetUpdateColumnWithVersionParams()} WHERE {GetTableId()}=@EntityKeyValue AND {GetTableParentId()}=@ParentIdValue {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    result = cn.Execute(sql, WithKeyParameters(entity, entityKey, parentId)) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// dealMethod is formatted into the SQL as an integer, and DealMethod is the only column
        /// changed. A null parentId skips the parent condition even on tables with a parent column.
        /// </summary>
        public void updatePrepareDealMethod(string pid, int dealMethod, string parentId = null)
        {
            string sql;
            if (parentId == null)
            {
                sql =
                    $"UPDATE {prepareTablePrefix + GetTableName()} SET DealMethod={dealMethod}  WHERE {GetTableId()}=@EntityKeyValue {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $"UPDATE {prepareTablePrefix + GetTableName()} SET DealMethod={dealMethod}  WHERE {GetTableId()}=@EntityKeyValue AND {GetTableParentId()}=@ParentIdValue {GetMerSqlCon()}";
            }

            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // Only the key values are bound, since no entity supplies column values here.
                    cn.Execute(sql, WithKeyParameters(null, pid, parentId));
                }

                ut.Complete();
            }
        }

        /// <summary>
        /// Updates the pre_ row from the entity's ListColumns values. DealMethod, Version and
        /// MenuVersion are not in SET and keep their stored values.
        /// </summary>
        public bool UpdatePrepareData(T entity, string entityKey, string parentId = null)
        {
            string sql;
            if (parentId == null)
            {
                if (!string.IsNullOrWhiteSpace(GetTableParentId()))
                {
                    throw new NotSupportedException();
                }

                sql =
                    $"UPDATE {prepareTablePrefix + GetTableName()} SET {GetUpdateColumnParams()} WHERE {GetTableId()}=@EntityKeyValue {GetMerSqlCon()}";
            }
            else
            {
                sql =
                    $"UPDATE {prepareTablePrefix + GetTableName()} SET {GetUpdateColumnParams()} WHERE {GetTableId()}=@EntityKeyValue AND {GetTableParentId()}=@ParentIdValue {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    result = cn.Execute(sql, WithKeyParameters(entity, entityKey, parentId)) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// Same rules as RemoveById(T), applied to the pre_ table.
        /// </summary>
        public bool RemovePrepareById(T entity)
        {
            string sql;
            if (string.IsNullOrWhiteSpace(GetTableParentId()))
            {
                sql = $@"DELETE FROM {prepareTablePrefix + GetTableName()} WHERE {GetTableId()} = @{GetTableId()} {GetMerSqlCon()}";
            }
            else
            {
                sql = $@"DELETE FROM {prepareTablePrefix + GetTableName()} WHERE {GetTableId()} = @{GetTableId()} AND {GetTableParentId()}=@{GetTableParentId()} {GetMerSqlCon()}";
            }

            bool result;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    result = cn.Execute(sql, entity) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        public void clearAddBackups()
        {
            // The read uses its own connection and is buffered, so the snapshot of live rows is
            // complete before the delete below runs.
            var allRecords = this.getItemsWithVersion();

            // Clears the back_ rows in the GetMerSqlCon scope before refilling them from the
            // snapshot.
            string sql = "DELETE FROM " + backupTablePrefix + GetTableName() + " WHERE 1=1 " + GetMerSqlCon();
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    cn.Execute(sql);

                    sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            backupTablePrefix + GetTableName(),
                            GetInsertColumnsWithVersion()
                            , GetInsertColumnWithVersionParams());
                    // Dapper inserts once per snapshot row. Both statements share one connection
                    // inside one UnitOfWork, completed only after both return.
                    cn.Execute(sql, allRecords);
                }

                ut.Complete();
            }
        }

        /// <summary>
        /// Ids are set on the new entities before anything is deleted, so an exception in
        /// AutoSetupID leaves the pre_ table untouched.
        /// </summary>
        public void clearAddPrepares(List<T> entities)
        {
            foreach (var entity in entities)
            {
                // setup auto id entity here
                entity.AutoSetupID();
            }

            string sql = "DELETE FROM " + prepareTablePrefix + GetTableName() + " WHERE 1=1 " + GetMerSqlCon();
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // Clears the pre_ rows in the GetMerSqlCon scope before inserting the given
                    // list.
                    cn.Execute(sql);

                    sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            prepareTablePrefix + GetTableName(),
                            GetInsertColumnsWithVersion()
                            , GetInsertColumnWithVersionParams());
                    // The insert list is the entity and version columns, so DealMethod is not
                    // written for these rows.
                    cn.Execute(sql, entities);
                }

                ut.Complete();
            }
        }

        public void clearItems()
        {
            // Removes the live table's rows; on a multi-merchant server only those of the
            // request's merchant and branch, as the other deletes do.
            string sql = "DELETE FROM " + GetTableName();
            if (IsBranchData() && StaticConfig.Settings.SupportMultiMerchant)
            {
                sql += " WHERE TMerchantId=@TMerchantId AND TBranchId=@TBranchId";
            }
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    // The merchant and branch ids from RequestContext are passed through
                    // MerchantCodeConvert.ConvertToCode before binding. The parameter object is
                    // passed on every call, but only the WHERE form refers to it.
                    cn.Execute(sql, new { TMerchantId = Tools.MerchantCodeConvert.ConvertToCode(Entities.RequestContext.MerchantId), TBranchId = Tools.MerchantCodeConvert.ConvertToCode(Entities.RequestContext.BranchId) });
                }

                ut.Complete();
            }
        }

        /// <summary>
        /// Inserts into the live table with version columns, once per entity, without AutoSetupID.
        /// An empty list gives false.
        /// </summary>
        public bool BatchAddWithVersion(List<T> entities)
        {
            bool result = true;
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    var sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            GetTableName(),
                            GetInsertColumnsWithVersion()
                            , GetInsertColumnWithVersionParams());
                    result = cn.Execute(sql, entities) != 0;
                }

                ut.Complete();
            }

            return result;
        }

        /// <summary>
        /// 使用预备数据库部分替换正在使用中。
        /// </summary>
        public void replaceAllWithPrepares()
        {
            // Reads the pre_ rows first, on a separate buffered connection, before the live table
            // is touched.
            var allRecords = this.getPrepares();

            // Deletes live rows in the GetMerSqlCon scope, then inserts the prepare snapshot.
            string sql = "DELETE FROM " + GetTableName() + " WHERE 1=1 " + GetMerSqlCon();
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    cn.Execute(sql);

                    sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            GetTableName(),
                            GetInsertColumnsWithVersion()
                            , GetInsertColumnWithVersionParams());
                    // The prepare rows carry DealMethod, but the insert list leaves it out, so the
                    // live table receives only the entity and version columns.
                    cn.Execute(sql, allRecords);
                }

                ut.Complete();
            }
        }

        /// <summary>
        /// 使用备份数据替换正在使用中。
        /// </summary>
        public void replaceAllWithBackups()
        {
            // The backup snapshot is read before the live delete. If it is empty, the live scope
            // is left with no rows.
            var allRecords = this.getBackups();

            string sql = "DELETE FROM " + this.GetTableName() + " WHERE 1=1 " + GetMerSqlCon();
            using (var ut = new UnitOfWork())
            {
                using (var cn = GetDbConnection())
                {
                    cn.Execute(sql);

                    sql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                            GetTableName(),
                            GetInsertColumnsWithVersion()
                            , GetInsertColumnWithVersionParams());
                    // The backup rows are inserted with the entity and version columns. Complete
                    // is called only if both the delete and the insert return.
                    cn.Execute(sql, allRecords);
                }

                ut.Complete();
            }
        }

        #endregion IBaseRepository implementation
    }
}
