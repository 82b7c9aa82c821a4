/*
 * Implements the QR payment interface over HTTP against a partner gateway, covering order
 * creation, order status query, order close, refund and refund status query. Each operation builds
 * a URL from the configured base address, the partner code and an order or refund id, then appends
 * the signed query string from SignUrl. The gateway's JSON reply is deserialised into a
 * gateway-specific DTO, and its raw snake_case fields are copied into the shared response
 * properties. Inside each implemented operation, any exception is logged and rethrown as a
 * MessageException carrying only an error type.
 */
using System;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Service;

namespace Ralvario.Quokka.Payment.Service.Application
{
	/// <summary>
	/// Works only with RoyalPaySetting instances. Each method casts the base setting inside its try
	/// block, so a wrong setting type surfaces as the method's MessageException.
	/// </summary>
	public class RoyalPayService : IQRPayService
	{
		public QRCodeResp QRCodePay(QRCodePayBaseSetting qrPaySetting, QRCodeReqCommand command, string orderNo, string orderVersion, LinkToDeviceEnum linkToDevice, int idNo)
		{
			try
			{
				// The gateway order id joins the four parts with underscores, using the enum's
				// name as text. For example, order "A100", version "2", an enum value named Pos
				// and id 5 give "A100_2_Pos_5". ClosePamentOrder rebuilds the same string, so both
				// formats must stay identical.
				string orderid = orderNo + "_" + orderVersion + "_" + linkToDevice.ToString() + "_" + idNo.ToString();
				RoyalPaySetting paySetting = (RoyalPaySetting)qrPaySetting;
				string requestUrl = RoyalPayService.GetServerUrl() + "/{0}/orders/{1}?{2}";
				requestUrl = string.Format(requestUrl, paySetting.RoyalPayPartnerCode, orderid, this.SignUrl(paySetting));
				HttpHelper<RoyalPayQRCodeResp> http = new HttpHelper<RoyalPayQRCodeResp>();
				LogHelper.Info("RoyalPay QRCodePay, req:" + JsonHelper.SerializeObject(command, true), "QRCodePay", "D:\\work\\ralvario\\projects\\desktop.quokka.core\\Ralvario.Quokka.Payment.Service\\Application\\impl\\RoyalPayService.cs", 40);
				// A PUT to the order URL sends the command as the JSON body and creates the QR
				// order under the composed id.
				string result = http.CommonHttpResponseJson(command, requestUrl, "PUT", null);
				LogHelper.Info("RoyalPay QRCodePay, result:" + result, "QRCodePay", "D:\\work\\ralvario\\projects\\desktop.quokka.core\\Ralvario.Quokka.Payment.Service\\Application\\impl\\RoyalPayService.cs", 42);
				RoyalPayQRCodeResp resp = JsonHelper.DeserializeJsonToObject<RoyalPayQRCodeResp>(result);
				// These properties are set from local values and the gateway's raw fields, because
				// callers read the shared QRCodeResp properties rather than the snake_case ones.
				resp.linkToDevice = linkToDevice;
				resp.OrdeId = orderid;
				resp.CooperatorOrderId = resp.order_id;
				resp.CodeUrl = resp.code_url;
				resp.QRCodeImg = resp.qrcode_img;
				resp.PayUrl = resp.pay_url;
				return resp;
			}
			catch (Exception ex)
			{
				LogHelper.Error("QRCode pay error", ex, "QRCodePay", "D:\\work\\ralvario\\projects\\desktop.quokka.core\\Ralvario.Quokka.Payment.Service\\Application\\impl\\RoyalPayService.cs", 54);
				// The message text is empty, so the cause is available only in the log entry
				// written above.
				throw new MessageException(QuokkaMessageType.RALVARIO_QR_CODE_PAY_ERROR, "");
			}
		}

		public QRCodeResp ScanPay(QRCodePayBaseSetting paySetting, QRCodeReqCommand command, string orderNo, string orderVersion, LinkToDeviceEnum linkToDevice, int idNo)
		{
			// This gateway has no scan-to-pay path here, so callers must not route that mode to
			// this service.
			throw new NotSupportedException();
		}

		public QRPayStatusResp PaymentStatusQuery(QRCodePayBaseSetting qrPaySetting, QRPayStatusCommand command)
		{
			try
			{
				RoyalPaySetting paySetting = (RoyalPaySetting)qrPaySetting;
				// The URL has the same shape as the creation URL, but this is a GET. The order id
				// comes from the command, not from the composed parts.
				string orderquery = string.Format(RoyalPayService.GetServerUrl() + "/{0}/orders/{1}?{2}", paySetting.RoyalPayPartnerCode, command.GetOrderId(), this.SignUrl(paySetting));
				PaymentStatusResp resp = JsonHelper.DeserializeJsonToObject<PaymentStatusResp>(HttpHelper<PaymentStatusResp>.SimpleGet(orderquery));
				resp.OrdeId = resp.partner_order_id;
				resp.CooperatorOrderId = resp.order_id;
				// real_fee is a cent amount, and it is converted to a dollar amount for Amount.
				resp.Amount = DigitHelper.MoneyCentToDollar(resp.real_fee);
				resp.Rate = resp.rate;
				// The nested customer_info object is stored as a JSON string, not as an object.
				resp.CustomerInfo = JsonHelper.SerializeObject(resp.customer_info, true);
				resp.SuccessTime = resp.pay_time;
				resp.CooperatorStatus = resp.result_code;
				// The gateway's result_code is kept raw in CooperatorStatus and also mapped to the
				// internal status.
				resp.Status = ChannelPayResponseConverter.GetRoyalPayStatus(resp.result_code);
				return resp;
			}
			catch (Exception ex)
			{
				LogHelper.Error("PaymentStatusQuery error", ex, "PaymentStatusQuery", "D:\\work\\ralvario\\projects\\desktop.quokka.core\\Ralvario.Quokka.Payment.Service\\Application\\impl\\RoyalPayService.cs", 92);
				throw new MessageException(QuokkaMessageType.RALVARIO_QR_CODE_PAY_QUERY_ERROR, "");
			}
		}

		public QRPayStatusResp ClosePamentOrder(QRCodePayBaseSetting qrPaySetting, string orderNo, string orderVersion, LinkToDeviceEnum linkToDevice, int idNo)
		{
			try
			{
				RoyalPaySetting paySetting = (RoyalPaySetting)qrPaySetting;
				string closeOrderUrl = RoyalPayService.GetServerUrl() + "/{0}/orders/{1}?{2}";
				// This must match the id composed in QRCodePay, or the DELETE targets a different
				// order.
				closeOrderUrl = string.Format(closeOrderUrl, paySetting.RoyalPayPartnerCode, orderNo + "_" + orderVersion + "_" + linkToDevice.ToString() + "_" + idNo.ToString(), this.SignUrl(paySetting));
				HttpHelper<PaymentStatusResp> http = new HttpHelper<PaymentStatusResp>();
				// A DELETE with no body closes the order. Its reply has the same shape as a status
				// query and is mapped the same way.
				string result = http.CommonHttpResponseJson(null, closeOrderUrl, "DELETE", null);
				PaymentStatusResp resp = JsonHelper.DeserializeJsonToObject<PaymentStatusResp>(result);
				resp.OrdeId = resp.partner_order_id;
				resp.CooperatorOrderId = resp.order_id;
				resp.Amount = DigitHelper.MoneyCentToDollar(resp.real_fee);
				resp.Rate = resp.rate;
				resp.CustomerInfo = JsonHelper.SerializeObject(resp.customer_info, true);
				resp.SuccessTime = resp.pay_time;
				resp.CooperatorStatus = resp.result_code;
				resp.Status = ChannelPayResponseConverter.GetRoyalPayStatus(resp.result_code);
				return resp;
			}
			catch (Exception ex)
			{
				LogHelper.Error("Close pament order error", ex, "ClosePamentOrder", "D:\\work\\ralvario\\projects\\desktop.quokka.core\\Ralvario.Quokka.Payment.Service\\Application\\impl\\RoyalPayService.cs", 122);
				throw new MessageException(QuokkaMessageType.RALVARIO_QR_CODE_PAY_QUERY_ERROR, "");
			}
		}

		public QRRefundResp OrderRefund(QRCodePayBaseSetting qrPaySetting, QRCodeRefundCommand command)
		{
			try
			{
				RoyalPaySetting paySetting = (RoyalPaySetting)qrPaySetting;
				string orderrefund = RoyalPayService.GetServerUrl() + "/{0}/orders/{1}/refunds/{2}?{3}";
				orderrefund = string.Format(orderrefund, new object[]
				{
					paySetting.RoyalPayPartnerCode,
					command.getOrderId(),
					command.RefundId,
					this.SignUrl(paySetting)
				});
				// The refund amount is sent in cents, together with a fixed device identifier.
				RoyalPayRefundCommand refundCommand = new RoyalPayRefundCommand
				{
					fee = DigitHelper.MoneyToCent(command.RefundAmount),
					device_id = "ralvario-pos"
				};
				HttpHelper<RoyalRefundResp> http = new HttpHelper<RoyalRefundResp>();
				string result = http.CommonHttpResponseJson(refundCommand, orderrefund, "PUT", null);
				RoyalRefundResp resp = JsonHelper.DeserializeJsonToObject<RoyalRefundResp>(result);
				resp.RefundId = resp.partner_refund_id;
				resp.Amount = DigitHelper.MoneyCentToDollar(resp.amount);
				resp.CooperatorRefundId = resp.refund_id;
				// Accepted result codes, compared exactly as written, mark the refund as Paying
				// (in progress) rather than finished. Any other code, including null, marks it
				// Fail.
				if (resp.result_code == "SUCCESS" || resp.result_code == "WATING" || resp.result_code == "FINISHED")
				{
					resp.RefundStatus = PayActivityStatusEnum.Paying;
				}
				else
				{
					resp.RefundStatus = PayActivityStatusEnum.Fail;
				}
				// This is the local time at which the reply was handled, not a time reported by
				// the gateway.
				resp.SuccessTime = DateTime.Now.ToString();
				// The refund is flagged asynchronous. RefundStatusQuery reads its later state
				// through the same status converter used for payments.
				resp.AsyncRefund = true;
				return resp;
			}
			catch (Exception ex)
			{
				LogHelper.Error("Refund order error", ex, "OrderRefund", "D:\\work\\ralvario\\projects\\desktop.quokka.core\\Ralvario.Quokka.Payment.Service\\Application\\impl\\RoyalPayService.cs", 161);
				throw new MessageException(QuokkaMessageType.RALVARIO_QR_CODE_PAY_QUERY_ERROR, "");
			}
		}

		public QRRefundResp RefundStatusQuery(QRCodePayBaseSetting qrPaySetting, QRRefundStatusCommand command)
		{
			try
			{
				RoyalPaySetting paySetting = (RoyalPaySetting)qrPaySetting;
				string refundquery = string.Format(RoyalPayService.GetServerUrl() + "/{0}/orders/{1}/refunds/{2}?{3}", new object[]
				{
					paySetting.RoyalPayPartnerCode,
					command.getOrderId(),
					command.RefundId,
					this.SignUrl(paySetting)
				});
				// A GET to the same refund URL that OrderRefund used with PUT.
				RoyalRefundResp resp = JsonHelper.DeserializeJsonToObject<RoyalRefundResp>(HttpHelper<RoyalRefundResp>.SimpleGet(refundquery));
				resp.RefundId = resp.partner_refund_id;
				resp.CooperatorRefundId = resp.refund_id;
				resp.RefundStatus = ChannelPayResponseConverter.GetRoyalPayStatus(resp.result_code);
				// The settlement date from the gateway is used as the success time.
				resp.SuccessTime = resp.settlement_date;
				resp.Amount = DigitHelper.MoneyCentToDollar(resp.amount);
				return resp;
			}
			catch (Exception ex)
			{
				LogHelper.Error("RefundStatusQuery error", ex, "RefundStatusQuery", "D:\\work\\ralvario\\projects\\desktop.quokka.core\\Ralvario.Quokka.Payment.Service\\Application\\impl\\RoyalPayService.cs", 192);
				throw new MessageException(QuokkaMessageType.RALVARIO_QR_CODE_PAY_QUERY_ERROR, "");
			}
		}

		/// <summary>
		/// Both branches build the same address from the configured service URL plus the partners
		/// gateway path.
		/// </summary>
		private static string GetServerUrl()
		{
			if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
			{
				return Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings.RoyalPayServiceUrl + "/api/v1.0/gateway/partners";
			}
			return Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings.RoyalPayServiceUrl + "/api/v1.0/gateway/partners";
		}

		/// <summary>
		/// Every request gets a freshly computed signature, so a signed URL is not reused between
		/// calls.
		/// </summary>
		private string SignUrl(RoyalPaySetting paySetting)
		{
			// Milliseconds since the Unix epoch in UTC. For example, one second after the epoch
			// gives 1000.
			long timeStamp = (long)(DateTime.Now.ToUniversalTime() - RoyalPayService.timeStampStartTime).TotalMilliseconds;
			// A 15-character random nonce, so two requests in the same millisecond still sign
			// differently.
			string noncestr = StringUtils.GenerateRandomNumber(15);
			// The signature is the SHA-256 of partner code, timestamp, nonce and credential joined
			// by "&", lowercased. The credential itself is never placed in the URL.
			string requestSign = EncryptHelper.SHA256(paySetting.RoyalPayPartnerCode + "&" + timeStamp.ToString() + "&" + noncestr + "&" + paySetting.RoyalPayCredentialCode).ToLower();
			return string.Concat(new string[]
			{
				"time=",
				timeStamp.ToString(),
				"&nonce_str=",
				noncestr,
				"&sign=",
				requestSign
			});
		}

		/// <summary>
		/// This is the Unix epoch, fixed as UTC so the subtraction in SignUrl is not shifted by
		/// local time zones.
		/// </summary>
		private static DateTime timeStampStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}
}
