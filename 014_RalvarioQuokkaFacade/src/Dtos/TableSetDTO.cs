using System;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Layout and live state of one table button on a table page. TableTimeUntil starts at a fixed
    /// past time, not DateTime.MinValue, so a check for an unset time must compare with that value.
    /// </summary>
    public class TableSetDTO
    {
        public string TableNo { get; set; }

        public int Seats { get; set; }

        public int PageFlag { get; set; }

        public ButtonShapeEnum ButtonShape { get; set; }

        /// <summary>
        /// ButtonWidth, ButtonHeight, ButtonX and ButtonY together place the button on its page.
        /// </summary>
        public int ButtonWidth { get; set; }

        public int ButtonHeight { get; set; }

        public int ButtonX { get; set; }

        public int ButtonY { get; set; }

        public bool PropertyFlag { get; set; }

        public bool ReserveFlag { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// 最低消费
        /// </summary>
        public decimal MinimumChargePerTable { get; set; }

        /// <summary>
        /// Status and ServiceStatus are tracked separately. BackColor carries a status letter, not
        /// a colour value.
        /// </summary>
        public TableStatusEnum Status { get; set; }

        public TableServiceStatusEnum ServiceStatus { get; set; }
        /// <summary>
        /// 自助点餐：桌码归属会话；已扫码未点菜为 true，有获取菜单记录则为 false
        /// </summary>
        public bool SelfOrderStatus { get; set; }

        public string TableLockerName { get; set; }
        /// <summary>
        /// 是否被zii TO 独立板锁台
        /// true:被锁  false 没被锁
        /// </summary>
        public bool RalvarioTOTableLocked { get; set; } = false;

        /// <summary>
        /// 团体编号
        /// </summary>
        public string TeamNo { get; set; }
        /// <summary>
        /// 台位对应订单号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 识别桌号的状态颜色 "N"是绿色  "P"是黄色  "M"是蓝色  "A"是蓝色  "S"是蓝色 
        /// </summary>
        public string BackColor { get; set; }

        /// <summary>
        /// 预约到期时间
        /// </summary>
        public DateTime TableTimeUntil { get; set; } = DateTime.Parse("1970-12-30 00:00:00");
       
        /// <summary>
        /// 自定义子描述
        /// </summary>
        public string DisplayDesc { get; set; }

        /// <summary>
        /// 如果本桌是子桌，表示对应的主桌号,如果本桌是主桌，值为本桌号
        /// </summary>

        public string MainTableNo { get; set; }

        /// <summary>
        /// 是否允许多单 true可以开多单 false不可以开多单
        /// </summary>

        public bool MultiOrderForTable { get; set; }

        /// <summary>
        /// 是否有未打印的打印项
        /// </summary>

        public bool HasUnprintedItems { get; set; }
    }
}
