using System;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 是否有新送厨的菜品；ServerTime 供客户端下次查询时作为 lastNotifyTime 传回。
    /// </summary>
    public class KDSNewAddNotifyDTO
    {
        public bool NotifyFlag { get; set; }

        public DateTime ServerTime { get; set; }
    }
}
