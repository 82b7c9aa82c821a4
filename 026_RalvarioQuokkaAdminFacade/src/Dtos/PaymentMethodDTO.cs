/*
 * Holds one payment method's editable settings, with validation attributes, and turns its
 * LinkToDevice enum value into display text. LinkToDeviceDesc looks that value up in a shared list
 * of value/text pairs. LinkToDeviceList builds that list on its first call and returns the same
 * list on every later call. The constructor turns on the SelfPad, Casher and OrderingTerminal
 * support flags, so a new method is offered on all three unless a caller clears them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Common.Enums;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
	public class PaymentMethodDTO
	{
		/// <summary>
		/// Cache of anonymous Value/Text pairs shared by all instances; it stays null until the
		/// first LinkToDeviceList call fills it.
		/// </summary>
		private static List<object> linkToDeviceList;

		public PaymentMethodDTO()
		{
			SupportSelfPad = true;
			SupportCasher = true;
			SupportOrderingTerminal = true;
		}

		[Required]
		[MaxLength(3)]
		public string Code { get; set; }

		[Required]
		public string Payment { get; set; }

		public bool ShowOnList { get; set; }

		[Required]
		public decimal SurchargeRate { get; set; }

		public bool EFTPOSPayment { get; set; }

		public LinkToDeviceEnum LinkToDevice { get; set; }

		public bool CounterPayment { get; set; }

		public bool SupportSelfPad { get; set; }

		public bool SupportCasher { get; set; }

		public bool SupportOrderingTerminal { get; set; }

		public int OrderIndex { get; set; }

		public string LinkToDeviceDesc
		{
			get
			{
				// The entries are anonymous objects, so dynamic is used to read Value and Text.
				// DoNotLink is excluded on purpose, so it gives "" just as an unlisted value does:
				// Eftpos gives "EFTPOS", DoNotLink gives "".
				dynamic obj = Enumerable.FirstOrDefault<object>(LinkToDeviceList(), (dynamic x) => x.Value == LinkToDevice && x.Value != LinkToDeviceEnum.DoNotLink);
				return (obj != null) ? ((string)obj.Text) : "";
			}
		}

		[Required]
		public decimal SpecialChargeRate { get; set; }

		public string XeroAccountCode { get; set; }

		public string XeroAccountId { get; set; }

		/// <summary>
		/// Adds six entries once, in display order, and then returns the same list instance, so a
		/// change one caller makes to it is seen by every later caller.
		/// </summary>
		public static List<object> LinkToDeviceList()
		{
			if (linkToDeviceList == null)
			{
				linkToDeviceList = new List<object>();
				// Each later object has the same property names and types, so it is the same
				// anonymous type and can be assigned back to this one variable.
				var anon = new
				{
					Value = LinkToDeviceEnum.DoNotLink,
					Text = "Do not link to any"
				};
				linkToDeviceList.Add(anon);
				anon = new
				{
					Value = LinkToDeviceEnum.Eftpos,
					Text = "EFTPOS"
				};
				linkToDeviceList.Add(anon);
				anon = new
				{
					Value = LinkToDeviceEnum.Giftcard,
					Text = "Giftcard"
				};
				linkToDeviceList.Add(anon);
				anon = new
				{
					Value = LinkToDeviceEnum.WechatPay,
					Text = "WechatPay"
				};
				linkToDeviceList.Add(anon);
				anon = new
				{
					Value = LinkToDeviceEnum.Alipay,
					Text = "Alipay"
				};
				linkToDeviceList.Add(anon);
				anon = new
				{
					Value = LinkToDeviceEnum.Shopback,
					Text = "Shopback"
				};
				linkToDeviceList.Add(anon);
			}
			return linkToDeviceList;
		}
	}
}
