/*
 * Loads menu item promotion definitions with Dapper, either every row flagged active or a single
 * row by its promotion ID. Each method opens and disposes its own connection. It selects the
 * columns given by GetColumns from the table named by GetTableName.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Repository
{
    /// <summary>
    /// 菜单项促销定义仓储实现
    /// </summary>
    public class MenuItemPromotionRepository
        : Ralvario.Infrastructure.Common.DDD.BaseRepository<MenuItemPromotion>,
          IMenuItemPromotionRepository
    {
        /// <summary>can query columns</summary>
        public override string[] ListColumns()
        {
            return new[] { "Id", "PromotionId", "Name", "Channels", "Priority", "PromotionVersion", "Active", "RulesetEtag", "DefinitionJson" };
        }

        /// <summary>
        /// 查询全部已启用的促销定义
        /// </summary>
        /// <returns>已启用促销集合</returns>
        public IEnumerable<MenuItemPromotion> ListActive()
        {
            using (IDbConnection conn = this.GetDbConnection())
            {
                // The active filter is the literal 1 rather than a parameter, so the query call
                // passes no parameter object.
                string sql = $"select {this.GetColumns()} from {GetTableName()} where Active = 1";
                // The rows are buffered by default before the connection closes. If no promotion
                // is active, the result is an empty sequence.
                return conn.Query<MenuItemPromotion>(sql);
            }
        }

        /// <summary>
        /// 按促销ID查询促销定义
        /// </summary>
        /// <param name="promotionId">促销ID</param>
        /// <returns>促销定义实体；不存在返回 null</returns>
        public MenuItemPromotion GetByPromotionId(string promotionId)
        {
            using (IDbConnection conn = this.GetDbConnection())
            {
                string sql = $"select {this.GetColumns()} from {GetTableName()} where PromotionId = @promotionId";
                // A missing promotion ID returns null. If an ID is duplicated, the first row is
                // returned.
                return conn.QueryFirstOrDefault<MenuItemPromotion>(sql, new { promotionId });
            }
        }
    }
}
