/*
 * Carries one row of a kitchen display card, either a main item or a note under it, as a plain set
 * of properties that Map fills from a KitchenScreenItemDataVO by matching property names, with no
 * logic of its own.
 */
using System;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 单菜卡片中的一行（主菜或其备注）。
    /// </summary>
    public class KDSEachItemDTO
    {
        public string OrderNo { get; set; }

        /// <summary>
        /// 厨房屏记录 ID
        /// </summary>
        public int ID { get; set; }

        public int IDNo { get; set; }

        public string ItemCode { get; set; }

        public decimal Qty { get; set; }

        public decimal DoneQty { get; set; }

        public int PriceSelect { get; set; }

        /// <summary>
        /// Uses the same int values as OrderItem.Condition, so 0 (priced item) and 9 (set item)
        /// mark a sales row and any other value an instruction row.
        /// </summary>
        public ItemConditionEnum Condition { get; set; }

        public string SpecialOrder { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        public string Description4 { get; set; }

        public string SubDescription { get; set; }

        public bool TimeConsumingItem { get; set; }

        public bool Finished { get; set; }

        public DateTime SentDateTime { get; set; }

        public int ItemColor { get; set; }

        public string CourseCode { get; set; }

        public bool OnCall { get; set; }

        public int PrintParentID { get; set; }

        public int TopLevelID { get; set; }

        /// <summary>
        /// Copies the screen row fields by name; SubDescription is the base one, and the caller
        /// picks the one of the row's price choice.
        /// </summary>
        public static KDSEachItemDTO Map(KitchenScreenItemDataVO entity)
        {
            return EntityUtils.Mapper<KitchenScreenItemDataVO, KDSEachItemDTO>(entity);
        }
    }
}
