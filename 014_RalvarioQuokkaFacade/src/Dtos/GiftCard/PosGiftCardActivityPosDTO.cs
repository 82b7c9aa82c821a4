/*
 * Carries one gift card activation or spending record in the form the POS receives, with its card,
 * type, validity and amount. The static copyTo converts a list of service-side
 * PosGiftCardActivityDTO records into this form one element at a time.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Facade.Dtos.GiftCard
{
    public class PosGiftCardActivityPosDTO
    {
        /// <summary>
        /// 礼品卡激活和消费记录
        /// </summary>
        public string MerchantId { get; set; }
        public string BranchId { get; set; }
        public string CardCode { get; set; }
        public int ActivityType { get; set; }
        public string ActivityTypeName { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public int validityTerm { get; set; }

        /// <summary>
        /// 0:因为岛内，1因为地内
        /// </summary>
        public int validityTermType { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public System.DateTime BuzTime { get; set; }

        /// <summary>
        /// 交易金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// Builds a new list in the same order as the input, with one mapped object per element. An
        /// empty input gives an empty list, and a null input throws once the foreach starts.
        /// </summary>
        public static List<PosGiftCardActivityPosDTO> copyTo(List<PosGiftCardActivityDTO> lists)
        {
            List<PosGiftCardActivityPosDTO> posGiftCardActivityDTOs = new List<PosGiftCardActivityPosDTO>();
            foreach (var o in lists)
            {
                var posGiftCardActivityDTO = EntityUtils.Mapper<PosGiftCardActivityDTO, PosGiftCardActivityPosDTO>(o);
                posGiftCardActivityDTOs.Add(posGiftCardActivityDTO);
            }

            return posGiftCardActivityDTOs;
        }
    }
}
