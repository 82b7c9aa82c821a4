using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Payment.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain;
using Ninject;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Application
{
    #region interface
    /// <summary>QR
    /// 二维码支付服务相关服务
    /// </summary>
    public interface IQRPayService
    {
        /// <summary>
        /// QR Code Payment
        /// 二维码支付（被扫）
        /// </summary>
        /// <param name="paySetting">支付通道相关配置信息</param>
        /// <param name="command">交易信息</param>
        /// <param name="orderNo">订单编号</param>
        /// <param name="orderVersion">订单版本</param>
        /// <param name="linkToDevice">设备来源</param>
        /// <param name="idNo">idNo</param>
        /// <returns>调用结果</returns>
        QRCodeResp QRCodePay(QRCodePayBaseSetting paySetting, QRCodeReqCommand command, string orderNo, string orderVersion, LinkToDeviceEnum linkToDevice, int idNo);

        /// <summary>
        /// Scan payment
        /// 扫码支付（主扫）
        /// </summary>
        /// <param name="paySetting">支付通道相关配置信息</param>
        /// <param name="command">交易信息</param>
        /// <param name="orderNo">订单编号</param>
        /// <param name="orderVersion">订单版本</param>
        /// <param name="linkToDevice">设备来源</param>
        /// <param name="idNo">idNo</param>
        /// <returns>调用结果</returns>
        QRCodeResp ScanPay(QRCodePayBaseSetting paySetting, QRCodeReqCommand command, string orderNo, string orderVersion, LinkToDeviceEnum linkToDevice, int idNo);

        /// <summary>
        /// Payment status query
        /// 支付结果查询
        /// </summary>
        /// <param name="paySetting">支付通道相关配置信息</param>
        /// <param name="command">交易信息</param>
        /// <returns> 调用结果</returns>
        QRPayStatusResp PaymentStatusQuery(QRCodePayBaseSetting paySetting, QRPayStatusCommand command);

        /// <summary>
        /// Close payment order
        /// 关闭支付订单
        /// </summary>
        /// <param name="paySetting"> Configuration of payment channel</param>
        /// <param name="orderNo"> Order number</param>
        /// <param name="orderversion"> Order version</param>
        /// <param name="linkToDevice"> Source of equipment</param>
        /// <param name="idNo"> idno</param>
        /// <returns> Call result</returns>
        QRPayStatusResp ClosePamentOrder(QRCodePayBaseSetting paySetting, string orderNo, string orderversion, LinkToDeviceEnum linkToDevice, int idNo);
        /// <summary>
        /// Order refund
        /// 订单退款
        /// </summary>
        /// <param name="paySetting"> Configuration of payment channel</param>
        /// <param name="command"> Transaction information</param>
        /// <returns> Call result</returns>
        QRRefundResp OrderRefund(QRCodePayBaseSetting paySetting, QRCodeRefundCommand command);

        /// <summary>
        /// Refund status inquiry
        /// 退款状态查询
        /// </summary>
        /// <param name="paySetting"> Configuration of payment channel</param>
        /// <param name="command"> Transaction information</param>
        /// <returns> 调用结果</returns>
        QRRefundResp RefundStatusQuery(QRCodePayBaseSetting paySetting, QRRefundStatusCommand command);
    }
    #endregion
}
