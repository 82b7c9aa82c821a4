/*
 * Finishes a card-terminal payment: the EFT transaction is marked complete, and the request is
 * then routed by its type code to order checkout, gift card activation or a member fund activity.
 * If the payment did not succeed, it stops early with PayResult set to false. The four facades are
 * set by Ninject property injection and must be filled before EFTPOSCheckout runs.
 */
using Ninject;
using Ralvario.Quokka.Facade.GiftCard;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Crm;

namespace Ralvario.Quokka.Facade.Order
{
	public class EFTPOSCheckOutFacade
	{
		[Inject]
		public EftActivityFacade EftActivityFacade { get; set; }

		[Inject]
		public GiftCardFacade GiftCardFacade { get; set; }

		[Inject]
		public MemberFundFacade MemberFundFacade { get; set; }

		[Inject]
		public CheckOutFacade CheckOutFacade { get; set; }

		public EFTPOSCheckOutResp EFTPOSCheckout(EFTPOSPayCommandReq command)
		{
			EftTransactionActiveReq eftTransactionActiveReq = command.EftTransactionActiveReq;
			// The transaction is recorded as complete before the status check, so a failed payment
			// still reaches EftActivityFacade.
			EftActivityFacade.TransactionComplete(eftTransactionActiveReq);
			bool result2 = true;
			EFTPOSCheckOutResp eFTPOSCheckOutResp = new EFTPOSCheckOutResp();
			eFTPOSCheckOutResp.Result = result2;
			eFTPOSCheckOutResp.PayResult = true;
			// Result stays true on failure; only PayResult reports it, and nothing is checked out
			// or activated.
			if (eftTransactionActiveReq.PayStatus != PayActivityStatusEnum.Success)
			{
				eFTPOSCheckOutResp.PayResult = false;
				return eFTPOSCheckOutResp;
			}
			// Codes other than 0 to 3 do nothing and still return a successful response; for codes
			// 2 and 3, CheckOutResp stays null.
			switch (command.type)
			{
			case 0:
			case 1:
			{
				SplitPayCommand splitPayCommand = MapToSplitPayCommand(command.PayCommand);
				if (command.SplitCheckout)
				{
					eFTPOSCheckOutResp.CheckOutResp = CheckOutFacade.SplitCheckOut(splitPayCommand);
				}
				else
				{
					eFTPOSCheckOutResp.CheckOutResp = CheckOutFacade.CheckOut(splitPayCommand, false);
				}
				break;
			}
			case 2:
				GiftCardFacade.GiftCardActivation(command.PosGiftCardActivationPosReq);
				break;
			case 3:
				MemberFundFacade.AddMemberFundActivity(command.MemberFundActivityReq);
				break;
			}
			return eFTPOSCheckOutResp;
		}

		/// <summary>
		/// Copies field by field, so any EFTPOSPayCommand field not listed here does not reach
		/// checkout.
		/// </summary>
		public SplitPayCommand MapToSplitPayCommand(EFTPOSPayCommand PayCommand)
		{
			return new SplitPayCommand
			{
				OrderNo = PayCommand.OrderNo,
				TableNo = PayCommand.TableNo,
				OpName = PayCommand.OpName,
				MachineID = PayCommand.MachineID,
				OrderVersion = PayCommand.OrderVersion,
				Tips = PayCommand.Tips,
				ChangeAmount = PayCommand.ChangeAmount,
				RoundingAmount = PayCommand.RoundingAmount,
				PledgeAmount = PayCommand.PledgeAmount,
				PayType = PayCommand.PayType,
				PaymentItems = PayCommand.PaymentItems,
				Channel = PayCommand.Channel,
				OpFrom = PayCommand.OpFrom,
				GuestId = PayCommand.GuestId,
				CustomerName = PayCommand.CustomerName,
				Items = PayCommand.Items
			};
		}
	}
}
