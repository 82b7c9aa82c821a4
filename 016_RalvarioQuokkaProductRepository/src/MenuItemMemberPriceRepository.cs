/*
 * Reads member-grade prices for menu items with Dapper, filtering by item code, by grade, or by
 * both. Each query opens and disposes its own connection from the base repository. It builds a
 * select from GetColumns and GetTableName and binds filter values as named parameters.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Repository
{
    /// <summary>
    /// 菜单项会员价仓储实现
    /// </summary>
    public class MenuItemMemberPriceRepository
        : Ralvario.Infrastructure.Common.DDD.BaseRepository<MenuItemMemberPrice>,
          IMenuItemMemberPriceRepository
    {
        /// <summary>can query columns</summary>
        public override string[] ListColumns()
        {
            // MemberPrice through MemberPrice3 are separate columns, and every one of them is
            // returned with each row.
            return new[] { "Id", "MenuItemCode", "MemberGradeId", "MemberPrice", "MemberPrice1", "MemberPrice2", "MemberPrice3" };
        }

        /// <summary>
        /// 按菜单项编码与会员等级查询会员价
        /// </summary>
        /// <param name="itemCode">菜单项编码</param>
        /// <param name="memberGradeId">会员等级ID</param>
        /// <returns>会员价实体；不存在返回 null</returns>
        public MenuItemMemberPrice GetByItemCodeAndGrade(string itemCode, long memberGradeId)
        {
            using (IDbConnection conn = this.GetDbConnection())
            {
                // Only the column list and the table name are interpolated into the SQL text. The
                // anonymous object's itemCode and memberGradeId properties bind to @itemCode and
                // @memberGradeId.
                string sql = $"select {this.GetColumns()} from {GetTableName()} where MenuItemCode = @itemCode and MemberGradeId = @memberGradeId";
                // QueryFirstOrDefault returns null when no row matches. If the same item and grade
                // pair appears more than once, it takes the first row.
                return conn.QueryFirstOrDefault<MenuItemMemberPrice>(sql, new { itemCode, memberGradeId });
            }
        }

        /// <summary>
        /// 按菜单项编码查询全部会员等级的会员价
        /// </summary>
        /// <param name="itemCode">菜单项编码</param>
        /// <returns>会员价集合</returns>
        public IEnumerable<MenuItemMemberPrice> ListByItemCode(string itemCode)
        {
            using (IDbConnection conn = this.GetDbConnection())
            {
                string sql = $"select {this.GetColumns()} from {GetTableName()} where MenuItemCode = @itemCode";
                // Dapper's Query buffers rows by default, so the sequence is filled before the
                // using block disposes the connection. An unknown code gives an empty sequence,
                // not null.
                return conn.Query<MenuItemMemberPrice>(sql, new { itemCode });
            }
        }

        /// <summary>
        /// 按会员等级查询全部菜单项会员价
        /// </summary>
        /// <param name="memberGradeId">会员等级ID</param>
        /// <returns>会员价集合</returns>
        public IEnumerable<MenuItemMemberPrice> ListByGrade(long memberGradeId)
        {
            using (IDbConnection conn = this.GetDbConnection())
            {
                string sql = $"select {this.GetColumns()} from {GetTableName()} where MemberGradeId = @memberGradeId";
                // The same buffering applies here, so a grade with no priced items yields an empty
                // sequence.
                return conn.Query<MenuItemMemberPrice>(sql, new { memberGradeId });
            }
        }
    }
}
