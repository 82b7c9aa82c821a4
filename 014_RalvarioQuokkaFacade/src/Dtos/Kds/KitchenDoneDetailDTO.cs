/*
 * One done row on a finished-item card. It keeps ID and IDNo as separate fields, and Qty and
 * DoneQty as separate decimals.
 */
using System;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 已完成卡片中的一行；BuzId 为完成记录的编号，重打时传回。
    /// </summary>
    public class KitchenDoneDetailDTO
    {
        public long BuzId { get; set; }

        public string OrderNo { get; set; }

        public int ID { get; set; }

        public int IDNo { get; set; }

        public string ItemCode { get; set; }

        public decimal Qty { get; set; }

        public decimal DoneQty { get; set; }

        public int PriceSelect { get; set; }

        public ItemConditionEnum Condition { get; set; }

        public string SpecialOrder { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        public string Description4 { get; set; }

        public string SubDescription { get; set; }

        public DateTime DoneDateTime { get; set; }

        public int PrintParentID { get; set; }

        public int TopLevelID { get; set; }

        /// <summary>
        /// Copies the done row fields by name; the caller picks the sub-description of the row's
        /// price choice.
        /// </summary>
        public static KitchenDoneDetailDTO Map(KitchenDoneItemVO entity)
        {
            // Hands the whole VO to EntityUtils.Mapper and returns the result unchanged, so what
            // is copied is decided there. Any field the caller must fill, such as SubDescription,
            // has to be set on the returned object.
            return EntityUtils.Mapper<KitchenDoneItemVO, KitchenDoneDetailDTO>(entity);
        }
    }
}
