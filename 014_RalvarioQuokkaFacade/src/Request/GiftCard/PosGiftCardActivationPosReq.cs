/*
 * Carries a POS gift card sale and turns it into sales records. The request gives the card code,
 * sale amount, buyer phone, operator, machine, change and one or more payment lines.
 * AssmbleGiftCardSales combines it with card details from PosGiftCardInfoDTO and returns one
 * GiftCardSales row per payment line, each repeating the card value, dates and change.
 */
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.GiftCard.Service.Domain.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request.GiftCard
{
    public class PosGiftCardActivationPosReq
    {
        /// <summary>
        /// 礼品卡号
        /// </summary>
        [Required]
        public string CardCode { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal SaleAmount { get; set; }

        public string PhoneRegion { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        [Required]
        public string OperatedBy { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        [Required]
        public IList<PosPayByReq> PayByList { get; set; }

        /// <summary>
        /// POS机唯一识别码
        /// </summary>
        [Required]
        public string MachineID { get; set; }


        public decimal Change { get; set; }

        /// <summary>
        /// 组装礼品卡销售实体类
        /// </summary>
        public static List<GiftCardSales> AssmbleGiftCardSales(PosGiftCardInfoDTO onlineInfoDto,PosGiftCardActivationPosReq posReq)
        {
            List<GiftCardSales> listCardSales = new List<GiftCardSales>();
            // An empty PayByList returns an empty list, and a null one throws when foreach reads
            // it.
            foreach (PosPayByReq payby in posReq.PayByList)
            {
                GiftCardSales sales = new GiftCardSales();
                sales.GiftCardID = posReq.CardCode;
                sales.CardAmount = onlineInfoDto.CardValue;
                // Both dates are read through .Value, so the card info must have them set.
                sales.SalesDate = onlineInfoDto.ActivationDate.Value;
                sales.ExpireDate = onlineInfoDto.ExpireDate.Value;
                sales.OpName = posReq.OperatedBy;
                sales.Change = posReq.Change;

                sales.PaymentMethod = payby.PaymentMethod;
                sales.PaidAmount = payby.Amount;               
                sales.MachineID = posReq.MachineID;
                // Every row is marked uploaded with zero surcharge and an empty note, and the
                // payment line's Surcharge is not used.
                sales.Uploaded = 1;
                sales.Surcharge = 0;
                sales.EFTPOSNote = "";
                // Gives the fraction off face value, rounded to four places. Example: card value
                // 100 sold for 90 gives 1 - 0.9000 = 0.1. A card value of zero throws
                // DivideByZeroException.
                sales.Discount = 1 - Math.Round((onlineInfoDto.SalePrice/sales.CardAmount),4,MidpointRounding.AwayFromZero);
                listCardSales.Add(sales);
            }
            return listCardSales;

        }
    }
}
