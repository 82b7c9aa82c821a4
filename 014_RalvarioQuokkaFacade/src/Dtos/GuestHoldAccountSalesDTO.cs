using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Groups one guest's on-account sales under GuestId. Items is not initialised and is null
    /// until it is set.
    /// </summary>
    public class GuestHoldAccountSalesDTO
    {
        /// <summary>
        /// 用餐人ID
        /// </summary>
        public long GuestId { get; set; }

        /// <summary>
        /// 用餐人名称
        /// </summary>
		public string GuestName { get; set; }

        /// <summary>
        /// 挂账记录列表
        /// </summary>
		public IList<AccountSalesDTO> Items { get; set; }
    }
}
