using System;


namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One order on a table. Balance is the total minus the shared portion minus the amount
    /// received, e.g. 100 - 30 - 50 = 20.
    /// </summary>
    public class TableOrderDTO
    {

        /// <summary>
        /// 帐单号码
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        ///帐单日期
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// 桌台号码
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        ///是否打印全单
        /// </summary>
        public bool OrderPrinted { get; set; }

        /// <summary>
        /// 台位余额， 总额-分摊-已收
        /// </summary>
        public decimal Balance { get; set; }

        /// <summary>
        /// 团体编号
        /// </summary>
        public string TeamNo { get; set; }

    }
}
