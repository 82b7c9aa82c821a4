/*
 * Records cash pay-outs and cash float movements at a till. It opens the cash drawer first and
 * queues a receipt afterwards. Both methods follow the same order: open the drawer (which can
 * abort the call), map the DTO, assign a sequence-generated ID, call the service Add, then queue a
 * synchronous print job keyed by that ID. If the drawer fails to open, the method returns false
 * with the printer message and nothing is stored.
 */
using System.Data.Common;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Service;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.DataSync.Repository;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Hardware.Service;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Order
{
    public class PayOutFacade
    {
        [Inject]
        public IPayOutService PayOutService { get; set; }

        [Inject]
        public ICashFloatService CashFloatService { get; set; }

        [Inject]
        public PrintFacade PrintFacade { get; set; }

        [Inject]
        public ISequenceRepository SequenceRepository { get; set; }

        public BooleanResult AddPayOut(PayOutDTO payOutDTO)
        {
            // The server opens the drawer only when printing is not done on the client; otherwise
            // the drawer step is skipped and the pay-out is saved directly.
            if (!QuokkaStaticConfig.Settings.ClientPrint)
            {
                var resp = PrintFacade.OpenDrawerSync(new OpenDrawerReq
                {
                    OpName = payOutDTO.OpName,
                    MachineID = payOutDTO.MachineID,
                    Reason = "Cash Pay Out",
                });
                if (resp.Result != PrintProcessResultEnum.SUCCESS)
                {
                    return BooleanResult.Value(false, resp.PrintMessage);
                }
            }

            var payOut = EntityUtils.Mapper<PayOutDTO, PayOut>(payOutDTO);
            // The ID comes from the PAY_OUT sequence and must be assigned before Add, because the
            // print job below is keyed on this ID's string form.
            payOut.ID = (int)SequenceRepository.GetNextLongSequence(QuokkaStaticConfig.DeployType, "PAY_OUT", "", 5);
            PayOutService.Add(payOut);
            PrintFacade.AddPrintJob(PrintJobKindEnum.PayOut, payOut.ID.ToString(), "", false, payOut.MachineID, PrintInvokeTypeEnum.Synchronization);
            return BooleanResult.Value(true);
        }

        public BooleanResult AddCashFloat(CashFloatDTO cashFloatDTO)
        {
            // The caller can suppress the drawer through NotOpenDrawer; unlike AddPayOut, this
            // method does not consult the ClientPrint setting.
            if (!cashFloatDTO.NotOpenDrawer)
            {
                var resp = PrintFacade.OpenDrawerSync(new OpenDrawerReq
                {
                    OpName = cashFloatDTO.OpName,
                    MachineID = cashFloatDTO.MachineID,
                    Reason = "Cash Flow",
                });
                if (resp.Result != PrintProcessResultEnum.SUCCESS)
                {
                    return BooleanResult.Value(false, resp.PrintMessage);
                }
            }

            var cashFloat = EntityUtils.Mapper<CashFloatDTO, CashFloat>(cashFloatDTO);
            // A value of -1 in CashIn or CashOut marks the unused side. For CashIn=-1 and
            // CashOut=50 the record gets OpType 2, CashIn 0 and CashOut 50. If neither is -1,
            // OpType keeps whatever the mapper copied from the DTO.
            if (cashFloatDTO.CashIn == -1)
            {
                // 减少现金
                cashFloat.OpType = 2;
                cashFloat.CashIn = 0;
            }
            else if (cashFloatDTO.CashOut == -1)
            {
                // 增加现金
                cashFloat.OpType = 1;
                cashFloat.CashOut = 0;
            }
            cashFloat.ID = (int)SequenceRepository.GetNextLongSequence(QuokkaStaticConfig.DeployType, "CASH_FLOAT", "", 5);
            CashFloatService.Add(cashFloat);
            PrintFacade.AddPrintJob(PrintJobKindEnum.CashFloat, cashFloat.ID.ToString(), "", false, cashFloat.MachineID, PrintInvokeTypeEnum.Synchronization);
            return BooleanResult.Value(true);
        }
    }
}
