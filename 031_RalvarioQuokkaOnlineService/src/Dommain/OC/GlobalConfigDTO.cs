using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Dommain.OC
{
    /// <summary>
    /// Global settings for kitchen order monitoring. They switch menu, order and item control on or
    /// off and hold the menu and alert templates.
    /// </summary>
    public class GlobalConfigDTO
    {
        /// <summary>
        /// 菜单功能启用标记
        /// </summary>
        public bool menuEnable { get; set; }
        /// <summary>
        /// 订单功能启用标记
        /// </summary>
        public bool orderEnable { get; set; }
        /// <summary>
        /// 商品控制启用标记
        /// </summary>
        public bool itemControlEnable { get; set; }
        /// <summary>
        /// 禁售商品
        /// </summary>
        public string preventItems { get; set; }
        /// <summary>
        /// 禁售商品描述
        /// </summary>
        public string preventItemsDesc { get; set; }


        /// <summary>
        /// 分类集合，Codes
        /// </summary>
        public List<Dictionary<string, string>> menuGroups { get; set; }

        /// <summary>
        /// 菜单模板
        /// </summary>
        public List<MenuConfigDTO> menuConfigItems { get; set; }

        /// <summary>
        /// 单据模板
        /// </summary>
        public OrderConfigDTO orderConfig { get; set; }
    }

    /// <summary>
    /// 菜单配置类
    /// </summary>
    public class MenuConfigDTO
    {
        /// <summary>
        /// 全局档位
        /// </summary>
        public int globalId { get; set; }
        /// <summary>
        /// 最小数量
        /// </summary>
        public int minNum { get; set; }
        /// <summary>
        /// 最大数量
        /// </summary>
        public int maxNum { get; set; }

        /// <summary>
        /// 许配置的商品分类
        /// </summary>
        public IList<string> menuGroups { get; set; }
    }

    /// <summary>
    /// 单据配置类
    /// 单据模板类型启用标志
    /// -- 出餐提醒
    /// </summary>
    public class OrderConfigDTO
    {
        /// <summary>
        /// 首次告警：提示提醒音类型
        /// </summary>
        public bool firstTimeNotifyFlag { get; set; }
        /// <summary>
        /// 首次告警：提意消息标题
        /// </summary>
        public string firstTimeTitle { get; set; }
        /// <summary>
        /// 结帐告警：提意消息内容
        /// </summary>
        public string firstTimeContent { get; set; }

        /// <summary>
        /// 结帐告警：提示提醒音类型
        /// </summary>
        public bool checkOutNotifyFlag { get; set; }
        /// <summary>
        /// 结帐告警：提意消息标题
        /// </summary>
        public string checkOutTitle { get; set; }
        /// <summary>
        /// 结帐告警：提意消息内容
        /// </summary>
        public string checkOutContent { get; set; }

        /// <summary>
        /// 商品数量过多告警：提示提醒音类型
        /// </summary>
        public bool itemMaxNotifyFlag { get; set; }
        /// <summary>
        /// 商品数量过多告警：提意消息标题
        /// </summary>
        public string itemMaxTitle { get; set; }
        /// <summary>
        /// 商品数量过多告警：提意消息内容
        /// </summary>
        public string itemMaxContent { get; set; }

        /// <summary>
        /// 自动确认完成单据： 为真 的话，就是店家自己确定完成的单据，都不实用该配置进行自动确认
        /// </summary>
        public bool autoConfirmFlag { get; set; }
        /// <summary>
        /// 自动确认完成单据： 单据自动确认完成的时间，分钟为单位
        /// </summary>
        public int? autoConfirmTime { get; set; }

        /// <summary>
        /// 浪费告警：提示提醒音类型
        /// </summary>
        public bool wasteFlag { get; set; }
        /// <summary>
        /// 浪费告警：配置时间系数
        /// </summary>
        public int? wasteFactor { get; set; }
        /// <summary>
        /// 浪费告警：自动确认标志
        /// </summary>
        public bool wasteStopFlag { get; set; }

        /// <summary>
        /// 浪费告警：配置每种 类型的 浪费的 下限 
        /// </summary>
        public int? wasteMinNum { get; set; }
        /// <summary>
        /// 浪费告警：配置每种 类型的 浪费的 上限
        /// </summary>
        public int? wasteMaxNum { get; set; }

        /// <summary>
        /// 浪费告警：提示提醒音类型
        /// </summary>
        public bool wasteNotifyFlag { get; set; }
        /// <summary>
        /// 浪费告警：提意消息标题
        /// </summary>
        public string wasteTitle { get; set; }
        /// <summary>
        /// 浪费告警：提意消息内容
        /// </summary>
        public string wasteContent { get; set; }

        /// <summary>
        /// 超高等级：单据达到
        /// </summary>
        public bool orderHighFlag { get; set; }
        /// <summary>
        /// 超高等级：单据达到阈值，单位-分钟
        /// orderHighFlag = true , orderHighTime 必须有值。
        /// </summary>
        public int? orderHighTime { get; set; }
        /// <summary>
        /// 超高等级：自动结束单据标志
        /// 8. 自动确认标志
        /// </summary>
        public bool orderHighStopFlag { get; set; }
        /// <summary>
        /// 超高等级：提示提醒音类型
        /// </summary>
        public bool orderHighNotifyFlag { get; set; }
        /// <summary>
        /// 超高等级：提意消息标题
        /// </summary>
        public string orderHighTitle { get; set; }
        /// <summary>
        /// 超高等级：提意消息内容
        /// </summary>
        public string orderHighContent { get; set; }
        /// <summary>
        /// 超高等级：菜品达到
        /// </summary>
        public bool itemHighFlag { get; set; }
        /// <summary>
        /// 超高等级：菜品达到阈值，单位-分钟
        /// itemHighFlag = true , itemHighTime 必须有值。
        /// </summary>
        public int? itemHighTime { get; set; }
        /// <summary>
        /// 超高等级：提示提醒音类型
        /// </summary>
        public bool itemHighNotifyFlag { get; set; }
        /// <summary>
        /// 超高等级：提意消息标题
        /// </summary>
        public string itemHighTitle { get; set; }
        /// <summary>
        /// 超高等级：提意消息内容
        /// </summary>
        public string itemHighContent { get; set; }

        /// <summary>
        /// 最后提醒告警：开关标志
        /// lastOrderTimeFlag = true , lastTime 必须有值。
        /// </summary>
        public bool lastOrderTimeFlag { get; set; }
        /// <summary>	
        /// 最后提醒告警：提醒单据出餐参数（比如HallDefine），这个时间点，系统触发 该风响告警。
        /// </summary>		
        public int? lastTime { get; set; }
        /// <summary>
        /// 最后提醒告警：提示提醒音类型
        /// </summary>
        public bool lastNotifyFlag { get; set; }
        /// <summary>
        /// 最后提醒告警：提意消息标题
        /// </summary>
        public string lastTitle { get; set; }
        /// <summary>
        /// 最后提醒告警：提意消息内容
        /// </summary>
        public string lastContent { get; set; }
    }
    /// <summary>
    /// Order header as shown on the kitchen monitor. OrderDate is a DateTime here, while the online
    /// order classes carry times as long values or strings.
    /// </summary>
    public class OrderOCDTO
    {
        /// <summary>
        /// trxSn
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 是否为暂弃
        /// </summary>
        public bool PendingOrder { get; set; }
        /// <summary>
        /// 台号
        /// </summary>
        public string TableNo { get; set; }
        /// <summary>
        /// 人数
        /// </summary>
        public int People { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public int QTY { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// 订单商品
        /// </summary>
        public IList<OrderOCItemDTO> OrderItems { get; set; }
    }
    /// <summary>
    /// One item line on a monitored order. PendingFlag takes its type from the order service enum,
    /// so this class depends on that assembly.
    /// </summary>
    public class OrderOCItemDTO
    {
        /// <summary>
        /// 出餐总数量
        /// </summary>
        public decimal PaidQty { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Description1 { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Description2 { get; set; }
        /// <summary>
        /// 暂弃原因
        /// </summary>
        public string Reason { get; set; }
        /// <summary>
        /// 暂弃标记
        /// </summary>
        public Ralvario.Quokka.Order.Service.Domain.Enums.ItemPendingStatus PendingFlag { get; set; }
    }
}
