using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;


namespace Ralvario.Quokka.Order.Service.Domain.Dtos.PushCenter
{
    public class PushProcessDTO
    {



        /// <summary>
        /// OrderNo is the identity of the push record.
        /// </summary>
        [IdField]
        /// <summary>
        /// 单据号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 推送信息记录
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 最近一次推送时间
        /// </summary>
        public DateTime? XiPushDate { get; set; }

        /// <summary>
        /// 推送Xero开关状态  0 :关  1:开
        /// </summary>
        public bool XeroPushFlag { get; set; }

    }


    /// <summary>
    /// Groups push records under a single PushMode.
    /// </summary>
    public class PushProcessRecordDTO
    {


        /// <summary>
        /// 枚举值
        /// </summary>
        public PushModeEnum PushMode { get; set; }

        /// <summary>
        /// 记录
        /// </summary>
        public List<PushProcessDTO> PushProcesses { get; set; }
    }


}
