/*
 * Maps hold-item columns and offers two flag setters that each write a single column through the
 * base partial update.
 */
using Dapper;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository
{
    public class HoldItemRepository : BaseRepository<HoldItem>, IHoldItemRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ID", "HoldNo", "Printed", "CheckListPrinted", "OriginalPrice", "VoidFlag", "RedeemItem", "ManuallyEnterWeight", "CategoryCode" };
        }

        /// <summary>
        /// Passes holdNo as the key for UpdatePartialById and writes only CheckListPrinted, setting
        /// it to 1. The result is whatever the base update reports.
        /// </summary>
        public bool UpdateCheckListPrinted(string holdNo)
        {
            return UpdatePartialById(holdNo, new List<string> { nameof(HoldItem.CheckListPrinted) }, new { CheckListPrinted = 1 });
        }

        /// <summary>
        /// Same pattern as above, but it sets Printed to 1.
        /// </summary>
        public bool UpdateItemPrinted(string holdNo)
        {
            return UpdatePartialById(holdNo, new List<string> { nameof(HoldItem.Printed) }, new { Printed = 1 });
        }
    }
}
