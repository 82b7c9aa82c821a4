/*
 * Carries hospitality ordering, payment and label-printing settings whose names and types match
 * properties on Profile. It has no mapping method and no initializers, so a new instance holds
 * false, null and zero enum values until a caller copies values in.
 */
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.DDD;


namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 3.8 参数-餐饮配置
    /// </summary>
    public class ProfileHospitalityConfig
    {
        //EFTPOS类型
        public EFTPOSTypeEnum LinkEFTPOSType { get; set; }
        public EFTPOSTypeEnum LinkEFTPOSType2 { get; set; }

        //启用自提功能
        public bool EnablePickUp { get; set; }
        //启用外卖功能
        public bool EnableDelivery { get; set; }
        //先选类型后选桌
        public bool OrderTypeFirstChoice { get; set; }
        
        //扫码支付类型
        public QRCodePayTypeEnum QRCodePayType { get; set; }
        //启用就餐账单生成二维码
        public bool PrintMembershipQrcodeOnBill { get; set; }
        //左表单右表单描述
        public string PrintMembershipDescriptionOnBill { get; set; }

        //打印预点订单组号
        public bool PrintOnlineNoOnJobList { get; set; }
        //打印订单号
        public bool PrintOrderNoOnLableJobList { get; set; }
        //提取顾客姓名
        public bool PrintCustNameInsteadOnLabelJobList { get; set; }
        //打印就餐号
        public bool PrintOnlineNoOnInvoiceBill { get; set; }
    }
}
