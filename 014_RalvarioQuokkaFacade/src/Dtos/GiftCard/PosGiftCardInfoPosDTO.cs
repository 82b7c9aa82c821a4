/*
 * Holds gift card details returned to the POS when a card is looked up: value, balance, sale
 * price, validity, state and the branches where the card can be used. The static copyTo converts
 * the service layer's ScopeBranchDTO list into ScopeBranchPosDTO items. It only returns the new
 * list, so a caller assigns the result to ScopeBranchList.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Facade.Dtos.GiftCard
{
    public class PosGiftCardInfoPosDTO
    {
        /// <summary>
        /// pos使用的查询礼品卡信息的dto
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// 礼品卡号码
        /// </summary>
        public string CardCode { get; set; }

        /// <summary>
        /// 礼品卡面值
        /// </summary>
        public decimal CardValue { get; set; }

        /// <summary>
        /// 礼品卡余额
        /// </summary>
        public decimal CardBalance { get; set; }
        /// <summary>
        /// 礼品卡售卖价格
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 礼品卡激活时间
        /// </summary>
        public System.DateTime? ActivationDate { get; set; }

        /// <summary>
        /// （去除审批流程状态，自然月份）卡有效期是指从2024-12-08到2025-12-08或者2025-12-09之类的未激活前的自然月份循环
        /// </summary>
        public System.DateTime? ExpireDate { get; set; }

        /// <summary>
        /// 电话区号和电话号码
        /// </summary>
        public string PhoneRegion { get; set; }
        /// <summary>
        /// Holds the number part of the phone. The summary above PhoneRegion covers both fields,
        /// but they are stored separately.
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// 有效期限
        /// </summary>
        public int ValidityTerm { get; set; }

        /// <summary>
        /// 有效类型
        /// </summary>
        public int ValidityTermType { get; set; }

        /// <summary>
        /// 状态，-1撤卡，0待激活，1激活,2 刷卡消费,3退卡
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 状态描述
        /// </summary>
        public string StateDesc { get; set; }

        
        /// <summary>
        /// 本系统使用的范围
        /// </summary>
        public List<ScopeBranchPosDTO> ScopeBranchList { get; set; }

        /// <summary>
        /// Maps each ScopeBranchDTO through EntityUtils.Mapper and keeps the input order. An empty
        /// input gives an empty list, and a null input throws when enumeration begins.
        /// </summary>
        public static List<ScopeBranchPosDTO>  copyTo(List<ScopeBranchDTO>lists)
        {
            List<ScopeBranchPosDTO> scopeBranchDTOs = new List<ScopeBranchPosDTO>();
            foreach (var scopeBranchDTO in lists)
            {
                var branchDTO = EntityUtils.Mapper<ScopeBranchDTO, ScopeBranchPosDTO>(scopeBranchDTO);
                scopeBranchDTOs.Add(branchDTO);
            }

            return scopeBranchDTOs;
        }
    }
}
