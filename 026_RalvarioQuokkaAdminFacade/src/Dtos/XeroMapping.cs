using System;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Enums.Xero;

namespace Ralvario.Quokka.Admin.Facade.Dtos;

/// <summary>
/// Maps one sales name and payment code pair to a Xero account; the Id must be sent back on update
/// requests.
/// </summary>
public class XeroMapping
{

    /// <summary>
    /// xero账户code
    /// </summary>
    public string XeroAccountCode { get; set; }

    /// <summary>
    /// 销售类型，24小时、堂食、外卖等
    /// </summary>
    public string SalesName { get; set; }

    /// <summary>
    /// 支付类型，现金、刷卡、在线支付
    /// </summary>
    public string PaymentCode { get; set; }

    /// <summary>
    /// paymentCode对应的name，如果有配置则需要填写
    /// eg. taptap
    /// </summary>
    public string PaymentName { get; set; }

    /// <summary>
    /// Both enums are nullable, so a mapping may be saved before it is classified.
    /// </summary>
    public XeroBaseAccountTypeEnum? XeroBaseAccountType { get; set; }

    public XeroMappingCategoryEnum?
        XeroMappingCategory { get; set; } //分类（收入，支付，折扣，采购，开支，损赠，运营成本）

    public string AccountName { get; set; } //xero账户名称
    /// <summary>
    /// Nullable, so a missing value is neither enabled (1) nor disabled (0).
    /// </summary>
    public int? Status { get; set; } //是否启用 1启用，0不启用
    public string Remark { get; set; } //备注

    public string CreatedBy { get; set; } //创建人

    /// <summary>
    /// Timestamps are kept as strings, so no date format is enforced here.
    /// </summary>
    public string CreatedAt { get; set; } //创建时间

    public string UpdatedBy { get; set; } //修改人

    public string UpdatedAt { get; set; } //修改时间

    /// <summary>
    /// 请求时需要这个Id，用于更新，和xero交互用
    /// </summary>
    public Guid Id { get; set; }
}
