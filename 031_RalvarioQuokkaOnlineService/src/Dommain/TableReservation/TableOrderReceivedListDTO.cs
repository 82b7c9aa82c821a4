/*
 * Reports the state and last update time of one reservation, keyed by ddaBusinessId.
 * GetLatestDDAUpdateTime converts the optional timestamp into a DateTime.
 */
using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableOrderReceivedListDTO
    {
        public string ddaBusinessId { get; set; }
        /// <summary>
        /// dda更新时间转时间戳
        /// </summary>
        public long? latestDdaUpdateTime { get; set; }
        public int state { get; set; }

        /// <summary>
        /// 转化最新的DDA的更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetLatestDDAUpdateTime()
        {
            // A null timestamp falls back to DateUtils.LocalTime, the same rule
            // TableOrderDetailDTO applies.
            return !latestDdaUpdateTime.HasValue ? DateUtils.LocalTime : DateUtils.ConvertLongToDateTime(latestDdaUpdateTime.Value);
        }
    }
}
