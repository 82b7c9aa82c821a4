/*
 * Declares the columns of a submenu link head for the base repository. Each row holds an item's
 * sub-category, whether its submenu shows automatically, and the maximum and minimum number of
 * choices.
 */
using Dapper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Repository
{
    public class SubmenuLinkHeadRepository : BaseRepository<SubmenuLinkHead>, ISubmenuLinkHeadRepository
    {
        public override string[] ListColumns()
        {
            return new[]
            {
                "ItemCode",
                "SubCategory",
                "AutoShowSubMenu",
                "NumberOfChoice",
                "MinNumberOfChoice"
            };
        }
    }
}
