/*
 * Serves the POS side of gift cards: looking up a card, activating and selling one, verifying a
 * card payment, listing card activity, and reporting and reprinting sales. A failed RespMessage
 * from the gift card service becomes a MessageException carrying the service message, so callers
 * see errors as exceptions rather than flags. Activation records the sale rows through the sales
 * service, may open the cash drawer, and then queues a receipt through PrintFacade. GiftCardSales
 * later reads those saved rows back and folds them into one entry per card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos.GiftCard;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request.GiftCard;
using Ralvario.Quokka.GiftCard.Service.Application;
using Ralvario.Quokka.GiftCard.Service.Domain.Entity;
using Ralvario.Quokka.Common;
namespace Ralvario.Quokka.Facade.GiftCard
{
    public class GiftCardFacade
    {
        [Ninject.Inject]
        public IGiftCardService GiftCardService { get; set; }

        [Ninject.Inject]
        public IGiftCardSalesService GiftCardSalesService { get; set; }

        [Ninject.Inject]
        public PrintFacade PrintFacade {get; set;}
        [Ninject.Inject]
        public Ralvario.Quokka.Data.Service.Application.Impl.ProfileService ProfileService { get; set; }

        /// <summary>
        /// Fails with the service message when the call fails, and with a fixed not-found message
        /// when the call succeeds but returns no card.
        /// </summary>
        public PosGiftCardInfoPosDTO GiftCardInfo(string CardCode)
        {
            RespMessage<PosGiftCardInfoDTO> res = GiftCardService.GiftCardInfo(CardCode);
            if (!res.isSuccess())
            {
                throw new Quokka.Common.MessageException(res.Message);
            }
            if (res.Data == null)
            {
                throw new Quokka.Common.MessageException("Not Found Card!");
            }

            PosGiftCardInfoPosDTO result = EntityUtils.Mapper<PosGiftCardInfoDTO, PosGiftCardInfoPosDTO>(res.Data);
            // The branch scope list is then set with the DTO's own copyTo, replacing whatever the
            // mapper put there.
            result.ScopeBranchList = PosGiftCardInfoPosDTO.copyTo(res.Data.ScopeBranchList);
            return result;
        }
        public void GiftCardActivation(PosGiftCardActivationPosReq req)
        {
            // The amount goes to the service in hundredths as an int; the cast drops any further
            // fraction, so 25.50 becomes 2550 and 10.005 becomes 1000.
            RespMessage<PosGiftCardInfoDTO> res =
                GiftCardService.GiftCardActivation(
                req.CardCode,
                (int)(req.SaleAmount * 100),
                req.PhoneRegion,
                req.PhoneNumber,
                req.OperatedBy);
            if (!res.isSuccess())
            {
                throw new Quokka.Common.MessageException(res.Message);
            }
            // Sales rows are saved only after activation succeeds and before the drawer and print
            // steps, so they exist even if those later steps fail.
            List<GiftCardSales> giftCardSalesList = PosGiftCardActivationPosReq.AssmbleGiftCardSales(res.Data, req);
            GiftCardSalesService.SaveBatchGiftCardSales(giftCardSalesList);
            // Drawer errors are caught and logged, so a drawer failure neither undoes the
            // activation nor stops the receipt below.
            try
            {
                //开钱箱
                Quokka.Data.Service.Domain.Entity.ProfileRoot prof = ProfileService.GetProfileRootCache();
                // The drawer opens only for a positive sale amount; with
                // OnlyOpenDrawerForCashPayment set it also needs at least one payment whose method
                // is exactly "CASH".
                if (req.SaleAmount > 0)
                {
                    if(prof.GeneralInfo.OnlyOpenDrawerForCashPayment)
                    {
                        if (req.PayByList.Select(o => o.PaymentMethod).Distinct().ToList().Contains("CASH"))
                        {
                            PrintFacade.OpenDrawerByConfig(new OpenDrawerReq()
                            {
                                MachineID = req.MachineID,
                                OpName = req.OperatedBy,
                                BusinessNo = req.CardCode,
                                Reason = "gift card"
                            });
                        }
                    }
                    else
                    {
                        PrintFacade.OpenDrawerByConfig(new OpenDrawerReq()
                        {
                            MachineID = req.MachineID,
                            OpName = req.OperatedBy,
                            BusinessNo = req.CardCode,
                            Reason = "gift card"
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
            // Queues the payment receipt synchronously with reprint off and "Online" in the
            // machine position, whereas reprintSales passes reprint on and the caller's machine
            // ID.
            PrintFacade.AddPrintJob(PrintJobKindEnum.PrintGiftCardPayment, req.CardCode, "", false, "Online", PrintInvokeTypeEnum.Synchronization);
        }
        public BooleanResult reprintSales(string cardId,string MachineId)
        {
            return PrintFacade.AddPrintJob(PrintJobKindEnum.PrintGiftCardPayment, cardId, "", true, MachineId, PrintInvokeTypeEnum.Synchronization);
        }

        /// <summary>
        /// POS的Gift Card Sale Report
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="machineId"></param>
        /// <returns></returns>
        public List<GiftCardSaleDTO> GiftCardSales(string cardId, string startDate, string endDate, string machineId)
        {
            // Sales rows are grouped by GiftCardID, giving one result entry per card.
            List<GiftCardSaleDTO> giftCardSaleDTOList = new List<GiftCardSaleDTO>();
            //分组查询出 gift card 售卖
            foreach (var gs in GiftCardSalesService.GetGiftCardSales(cardId, startDate, endDate, machineId).GroupBy(x => x.GiftCardID))
            {
                //cardcode 和 售卖结点直接相关
                string GiftCardID = gs.Key;
                // Card amount, change, dates, machine and operator are taken from the group's
                // first row.
                decimal CardAmount = gs.ElementAt(0).CardAmount;
                decimal Change = gs.ElementAt(0).Change;
                DateTime SalesDate = gs.ElementAt(0).SalesDate;
                DateTime ExpireDate = gs.ElementAt(0).ExpireDate;
                string MachineID = gs.ElementAt(0).MachineID;
                string OpName = gs.ElementAt(0).OpName;
                // Payment methods are joined in row order, e.g. "CASH,CARD".
                string PaymentMethod = string.Join(",", gs.Select(x => x.PaymentMethod).ToArray());
                // Paid amount is the sum of the rows' paid amounts plus the first row's change:
                // rows paying 30 and 20 with change 5 give 55.
                decimal PaidAmount = gs.Select(x => x.PaidAmount).Sum() + Change;

                var giftCardSaleDTO = new GiftCardSaleDTO { GiftCardID = GiftCardID, CardAmount = CardAmount, ExpireDate = ExpireDate, MachineID = MachineID, SalesDate = SalesDate, PaidAmount = PaidAmount, PaymentMethod = PaymentMethod ,OpName = OpName};

                giftCardSaleDTOList.Add(giftCardSaleDTO);
            }
            return giftCardSaleDTOList;
        }
        public PagerRecord<PosGiftCardActivityPosDTO> GiftCardActivity(string CardCode, string StartDate, string EndDate, int? Page, int? PageSize)
        {
            RespMessage<PagerRecord<PosGiftCardActivityDTO>> res = GiftCardService.GiftCardActivity(CardCode, StartDate, EndDate, Page, PageSize);
            if (!res.isSuccess())
            {
                throw new Quokka.Common.MessageException(res.Message);
            }
            PagerRecord<PosGiftCardActivityPosDTO> result = new PagerRecord<PosGiftCardActivityPosDTO>();
            // The records are converted with copyTo, while the paging fields are copied across one
            // by one.
            result.RecordList = PosGiftCardActivityPosDTO.copyTo(res.Data.RecordList);
            result.ItemCount = res.Data.ItemCount;
            result.CurrentPage = res.Data.CurrentPage;
            result.Pages = res.Data.Pages;
            return result;
        }
        public bool GiftCardPaymentVerification(PosGiftCardPaymentVerificationPosReq req)
        {
            // The payment amount is scaled to hundredths and cast to int, the same way as in
            // activation.
            RespMessage<string> res = GiftCardService.GiftCardPaymentVerification(req.CardCode, req.paymentPassword, (int)(req.paymentAmount * 100));

            if (!res.isSuccess())
            {
                throw new Quokka.Common.MessageException(res.Message);
            }
            // Reaching here means the call succeeded, so this returns true; failures leave through
            // the exception above.
            return res.isSuccess();

        }



    }
}
