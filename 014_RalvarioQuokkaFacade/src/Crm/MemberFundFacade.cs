/*
 * Records a member balance (fund) activity. First it checks that every device-linked payment has
 * matching successful channel payment records. Then it sends the balance change to the member-card
 * service and, only if that succeeds, writes one local Deposit per payment item inside a unit of
 * work. After that it tries to open the cash drawer and queues a synchronous print of the created
 * deposits. It also fetches recharge strategies from the same member-card service. All
 * collaborators come from property injection and must be set before any method runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Crm;

public class MemberFundFacade
{
    #region Properties
    /// <summary>
    /// Ninject property injection fills these dependencies, so an instance built with plain new has
    /// every service null.
    /// </summary>
    [Inject] public IMemberCardService MemberCardService { get; set; }
    [Inject] public IDepositService DepositService { get; set; }
    [Inject] public IPaymentMethodService PaymentMethodService { get; set; }
    [Inject] public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }
    [Inject] public IProfileService ProfileService { get; set; }
    [Inject] public PrintFacade PrintFacade { get; set; }
    [Inject] public ISequenceRepository SequenceRepository { get; set; }
    #endregion

    #region Method

    public void AddMemberFundActivity(MemberFundActivityReq fundActivityReq)
    {
        // The payment methods are loaded once and looked up per item by exact Payment code.
        var payMethods = PaymentMethodService.ListAll();
        foreach (var payment in fundActivityReq.PaymentItems)
        {
            var amount = DigitHelper.MoneyCentToDollar(payment.Amount);
            var payMethod = payMethods.FirstOrDefault(x => x.Payment == payment.PaymentMethod);
            // Validation runs only when the method is known and linked to a device. Unknown
            // methods and methods with LinkToDevice none pass without any check.
            if (payMethod is { LinkToDevice: not LinkToDeviceEnum.none })
            {
                // validate payment is paid
                var validPayments =
                    ChannelPaymentRecordRepository.ListValidPaymentActivity(fundActivityReq.RelateBusinessId, "v1",
                        payment.PaymentMethod).Where(x => x.Status == PayActivityStatusEnum.Success);
                // With no successful record the whole activity stops here, before any balance
                // change or deposit is made.
                if (validPayments == null || validPayments.Count() == 0)
                {
                    throw new MessageException(QuokkaMessageType.DepositFailWithPaymentNotPaid, payMethod.Payment);
                }
                else
                {
                    // The successful amounts are summed and must equal the item amount exactly.
                    // For example, records of 5 and 7 accept an item amount of 12 and reject 10 or
                    // 15.
                    var validAmount = validPayments.Sum(x => x.Amount);
                    if (amount != validAmount)
                    {
                        throw new MessageException(QuokkaMessage.GetMessage(QuokkaMessageType.DepositFailWithPaymentAmountNotEqual, payMethod.Payment, validAmount));
                    }
                }
            }
        }
        // The request is mapped onto the command, and then the branch and activity time are
        // overwritten from server-side values.
        var cmd = EntityUtils.Mapper<MemberFundActivityReq, MemberBalanceActivityCommand>(fundActivityReq);
        cmd.branchId = RequestContext.BranchId;
        // The same local time is used for the command and for every DepositDate, so the remote
        // activity and the local deposits share one timestamp.
        var time = DateUtils.LocalTime;
        cmd.activityTime = DateUtils.ConvertDateTimeToLong(time);
        // The remote balance change happens before any deposit is written. A failure here is
        // logged and rethrown with the service message, so no deposit, drawer or print step
        // follows.
        var resp = MemberCardService.MemberBalanceActivity(RequestContext.MerchantId, fundActivityReq.CustomerId, cmd);
        if (!resp.isSuccess())
        {
            LogHelper.Info(
                $"Member fund activity fail.Error-code:{resp.Code},msg:{resp.Message}");
            throw new MessageException(resp.Message);
        }

        IList<Deposit> deposits = new List<Deposit>();
        // create deposit
        using (var uow = new UnitOfWork())
        {
            // One Deposit is created per payment item, with the same cent-to-dollar conversion for
            // Amount and Surcharge as the validation above.
            foreach (var payment in fundActivityReq.PaymentItems)
            {
                var amount = DigitHelper.MoneyCentToDollar(payment.Amount);
                var surcharge = DigitHelper.MoneyCentToDollar(payment.Surcharge);
                var deposit = new Deposit()
                {
                    ID = (int)SequenceRepository.GetNextLongSequence(QuokkaStaticConfig.DeployType, "DEPOSIT", "", 5),
                    MemberID = fundActivityReq.MemberCode,
                    DepositDate = time,
                    Notes = "type:" + fundActivityReq.ActivityType.ToString() +
                            ";relate:" + fundActivityReq.RelateBusinessId,
                    OpName = fundActivityReq.OperateBy,
                    CustomerName = fundActivityReq.CustomerName,
                    MachineID = fundActivityReq.MachineID,
                    Amount = amount,
                    Surcharge = surcharge,
                    EFTPOSNote = payment.EFTPOSNote,
                    PaymentMethod = payment.PaymentMethod
                };
                // The entity is marked new before DepositService.Add, so the unit of work treats
                // it as an insert.
                deposit.MarkNew();
                DepositService.Add(deposit);
                deposits.Add(deposit);
            }

            // Complete is reached only after every deposit has been added. An exception in the
            // loop leaves the using block without it.
            uow.Complete();
        }

        // open draw
        OpenDraw(fundActivityReq);
        // The print job is synchronous and receives the deposit IDs joined by commas, e.g.
        // "101,102" for two payment items.
        PrintFacade.AddPrintJob(PrintJobKindEnum.PrintDepositPayment, fundActivityReq.MemberCode,
            string.Join(",", deposits.Select(x => x.ID.ToString())), false, fundActivityReq.MachineID, PrintInvokeTypeEnum.Synchronization);
    }

    /// <summary>
    /// Opens the cash drawer for the activity. Any exception is logged and swallowed, so a drawer
    /// failure never undoes the balance change or the deposits already saved.
    /// </summary>
    private void OpenDraw(MemberFundActivityReq fundActivityReq)
    {
        try
        {
            if (fundActivityReq.PaymentItems != null)
            {
                // only cash
                if (ProfileService.GetProfileRootCache().GeneralInfo.OnlyOpenDrawerForCashPayment)
                {
                    if (fundActivityReq.PaymentItems.Any(x => x.PaymentMethod == "CASH"))
                    {
                        PrintFacade.OpenDrawerByConfig(new OpenDrawerReq()
                        {
                            MachineID = fundActivityReq.MachineID,
                            OpName = fundActivityReq.OperateBy,
                            BusinessNo = fundActivityReq.CustomerId.ToString(),
                            Reason = @"member activity"
                        });
                    }
                }
                else
                {
                    PrintFacade.OpenDrawerByConfig(new OpenDrawerReq()
                    {
                        MachineID = fundActivityReq.MachineID,
                        OpName = fundActivityReq.OperateBy,
                        BusinessNo = fundActivityReq.CustomerId.ToString(),
                        Reason = @"member activity"
                    });
                }
            }
        }
        catch (Exception e)
        {
            LogHelper.Error(e);
        }
    }

    /// <summary>
    /// Returns the merchant's recharge strategies mapped to DTOs. A failed response is logged and
    /// rethrown as a MessageException with the service message.
    /// </summary>
    public IList<RechargeStrategyDTO> GetRechargeStrategies()
    {
        var resp = MemberCardService.GetRecargeStrategy(RequestContext.MerchantId);
        if (!resp.isSuccess())
        {
            LogHelper.Info(
                $"Query member recharge strategies fail.Error-Code:{resp.Code},Error-Msg:{resp.Message}");
            throw new MessageException(resp.Message);
        }
        return EntityUtils.MapperList<RechargeStrategyResp, RechargeStrategyDTO>(resp.Data.RecordList);
    }

    #endregion
}
