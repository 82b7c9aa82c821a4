using System;

namespace Ralvario.Quokka.Facade.Print.JobList
{
  

  /// <summary>
  /// Order header fields as shown on a kitchen job list. Dates are already formatted strings.
  /// </summary>
  public class JobListHeadData
  {
    /// <summary>
    /// 单号(打印显示有#前缀)
    /// </summary>
    public string TableNo { get; set; }

    /// <summary>
    /// 台位描述
    /// </summary>
    public string TableDescription { get; set; }

    /// <summary>
    /// 订单编码
    /// </summary>
    public string OrderNo { get; set; }

    /// <summary>
    /// 订单日期
    /// </summary>
    public string OrderDate { get; set; }

    /// <summary>
    /// Copied from the order's ServicePerson.
    /// </summary>
    public string ServicePerson { get; set; }

    /// <summary>
    /// 录入人
    /// </summary>
    public string OpName { get; set; }

    /// <summary>
    /// 会员编号
    /// </summary>
    public string MemberID { get; set; }

    /// <summary>
    /// 客户名称
    /// </summary>
    public string CustomerName { get; set; }

    /// <summary>
    /// 客户地址
    /// </summary>
    public string CustomerAddress { get; set; }

    /// <summary>
    /// 客户电话
    /// </summary>
    public string CustomerTelephone { get; set; }


    /// <summary>
    /// 备注信息
    /// </summary>
    public string Notes { get; set; }
    /// <summary>
    /// 打印的单据时间
    /// </summary>
    public string OrderDateTime { get; set; }

    /// <summary>
    /// 会员号
    /// </summary>
    public int VIPNo { get; set; }

    /// <summary>
    /// 订单用餐人数
    /// </summary>
    public int Persons { get; set; }
    /// <summary>
    /// Number of children, copied from the order alongside Persons.
    /// </summary>
    public int Kids { get; set; }

    /// <summary>
    /// 业务来源
    /// </summary>
    public int SourceKind { get; set; }

    /// <summary>
    /// 订单类型
    /// </summary>
    public int OrderKind { get; set; }

    /// <summary>
    /// JobListDataBuilder sets this to 0 and never fills it.
    /// </summary>
    public int TotalItems { get; set; }


    /// <summary>
    /// 是否为外送
    /// </summary>
    public bool IsDelivery { get; set; }

    /// <summary>
    /// 新加菜
    /// </summary>
    public bool IsAddNewItem { get; set; }

    /// <summary>
    /// 外叫取单时间
    /// </summary>
    public DateTime? DueTime { get; set; }

    /// <summary>
    /// 订单类型
    /// </summary>
    public int OrderType { get; set; }

    /// <summary>
    /// 整张单折扣
    /// </summary>
    public decimal DollarDiscount { get; set; }


    /// <summary>
    /// Operator of the last order item, or the order's OpName when the order has no item list.
    /// </summary>
    public string BalanceOpName { get; set; }

    /// <summary>
    /// 机器编码
    /// </summary>
    public string MachineID { get; set; }

    /// <summary>
    /// 平台单号
    /// </summary>
    public string ChannelOrderDisplayId { get; set; }

    /// <summary>
    /// 渠道
    /// </summary>
    public string Channel { get; set; }
  }
}
