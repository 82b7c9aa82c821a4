/*
 * Declares the columns of a submenu link detail row for the base repository. Each row ties an item
 * code to a submenu code and carries its price, quantity, charge limit, order index and default
 * settings. Only the column list is overridden.
 */
using Dapper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Repository
{
    public class SubmenuLinkDetailRepository : BaseRepository<SubmenuLinkDetail>, ISubmenuLinkDetailRepository
    {
        public override string[] ListColumns()
        {
            return new[]
            {
                "ItemCode",
                "SubMenuCode",
                "ChoiceItem",
                "SalesPrice",
                "Instruction",
                "MaximunCharge",
                "SalesQty",
                "OrderIndex",
                "MultiPrice",
                "IsDefault",
                "DefaultPriceKind"
            };
        }
    }
}
