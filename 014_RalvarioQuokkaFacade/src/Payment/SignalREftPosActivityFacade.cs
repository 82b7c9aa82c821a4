/*
 * Routes EFTPOS terminal commands that arrive over SignalR to the terminal service chosen by the
 * profile's configured EFTPOS type, and sends replies back to the calling connection.
 * HandleSingalRMessage sets the request context from the command's merchant and branch. It then
 * loads the machine's stored pair record for the given sequence and passes it to the service
 * returned by GetEftPosService, which also registers this facade as an observer of that service.
 * All replies sent from here go through SendMessageToClient to the static PayNotifyResponse
 * delegate, which is shared by every instance. Refund commands first ask the QR payment facade to
 * reuse or create a refund record, and only then call the terminal.
 */
using Ninject;
using System;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Payment.EftSignalr;
using Ralvario.Quokka.Facade.Payment.LinklyTCPIP;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Facade.Payment.Windcave;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;
using Ralvario.Quokka.Payment.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Payment
{
    /// <summary>
    /// Handles terminal commands and acts as the result observer that GetEftPosService registers on
    /// each terminal service it resolves.
    /// </summary>
    public class SignalREftPosActivityFacade : EftActivityFacade, IResultObserver
    {
        /// <summary>
        /// Used only by the REFUND branch, to find or create the refund record before the terminal
        /// is asked to refund.
        /// </summary>
        [Inject]
        public QRPaymentFacade RoyalPaymentFacade { get; set; }

        /// <summary>
        /// Set by Ninject property injection; GetTransactionData reads through it.
        /// </summary>
        [Inject]
        public EftTransactionActiveService eftTransactionActiveService { get; set; }

        /// <summary>
        /// Picks the terminal integration for a sequence: the primary LinkEFTPOSType applies unless
        /// Seq equals POS2, in which case LinkEFTPOSType2 is used. Each call resolves a service
        /// from the kernel and adds this facade as an observer again. Types without a case, such as
        /// LINKLY, return null.
        /// </summary>
        public IEftPosService GetEftPosService(int Seq)
        {
            ProfileRoot profileRoot = ProfileService.GetProfileRootCache();
            EFTPOSTypeEnum eftPosType = profileRoot.GeneralInfo.LinkEFTPOSType;
            if(Seq == (int) SeqEnum.POS2)
            {
                eftPosType = profileRoot.GeneralInfo.LinkEFTPOSType2;
            }
            switch (eftPosType)
            {
                case EFTPOSTypeEnum.MX51:
                    LinklyEftPosService linklyService = Ralvario.Infrastructure.Common.Utilities.StaticUtility.Kernel.Get<LinklyEftPosService>();
                    linklyService.AddObserver(this);
                    return linklyService;

                case EFTPOSTypeEnum.MX51_TCPIP:
                    EftPosLinklyTCPIPService linklyTCPPIPService = Ralvario.Infrastructure.Common.Utilities.StaticUtility.Kernel.Get<EftPosLinklyTCPIPService>();
                    linklyTCPPIPService.AddObserver(this);
                    return linklyTCPPIPService;

                case EFTPOSTypeEnum.WINDCAVE:
                    EftPosWindcaveService windcaveService = Ralvario.Infrastructure.Common.Utilities.StaticUtility.Kernel.Get<EftPosWindcaveService>();
                    windcaveService.AddObserver(this);
                    return windcaveService;
            }

            return null;
        }

        /// <summary>
        /// Static, so one delegate receives outbound messages for every instance; while it is
        /// unassigned, SendMessageToClient does nothing.
        /// </summary>
        public static EftPayNotifyResponse PayNotifyResponse { get; set; }

        /// <summary>
        /// Dispatches one client command by commandCode on the thread pool, and the returned task
        /// completes when that work ends. The attribute lets the catch block below see
        /// corrupted-state exceptions on .NET Framework.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public async Task HandleSingalRMessage(EftCommandRequest command)
        {
            LogHelper.Debug("HandleSingalRMessage:" + Newtonsoft.Json.JsonConvert.SerializeObject(command));
            var merchantId = command.merchantId;
            var branchId = command.branchId;
            var Seq = command.Seq;
            // The payload is turned into a string once so each branch can deserialize it into its
            // own request type. This runs outside the try block, so an exception here reaches the
            // caller instead of the log.
            var message = command.message.ToString();
            await Task.Run(() =>
            {
                try
                {
                    // The request context is set only when a merchant ID is supplied; otherwise it
                    // is left as it is.
                    if (!string.IsNullOrEmpty(merchantId))
                    {
                        RequestContext.SetValue(merchantId, branchId);
                    }
                    // MACHINE sends the pair status at once. If the machine is not yet Paired, it
                    // also asks the terminal service for live status as a follow-up.
                    if (command.commandCode == "MACHINE")
                    {
                        MachinePairBaseResp machinePairResp = GetMachinePairResp(command.machineId,command.Seq);
                        RespMessage<MachinePairBaseResp> respMessage = RespMessage<MachinePairBaseResp>.Success(machinePairResp);
                        SendMessageToClient(command.connectionId, "GET_MACHINE_SUCCESS", JsonHelper.SerializeObject(respMessage,true));
                        if (machinePairResp.PairStatus != (int)MachinePairStatusEnum.Paired)
                        {
                            EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                            GetEftPosService(Seq).GetTerminalStatus(command.connectionId, eftMachinePair);
                        }
                    }
                    else if (command.commandCode == "PROFILE")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        GetEftPosService(Seq).GetTerminalConfiguration(command.connectionId, eftMachinePair);
                    }
                    else if (command.commandCode == "SAVE")
                    {
                        // SAVE stores pairing settings without contacting the terminal. The record
                        // is created if absent, stamped with this sequence's EFTPOS type,
                        // overwritten with the request fields, then persisted.
                        EFTPOSTypeEnum eftPosType = Seq == (int)SeqEnum.POS2 ? ProfileService.GetProfileRootCache().GeneralInfo.LinkEFTPOSType2 : ProfileService.GetProfileRootCache().GeneralInfo.LinkEFTPOSType;
                        EftPairReq eftPosPair = JsonHelper.DeserializeJsonToObject<Ralvario.Quokka.Facade.Request.EftPairReq>(message);
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        if (eftMachinePair == null)
                        {
                            eftMachinePair = new EftMachinePair();
                          }
                        eftMachinePair.EFTPOSType = eftPosType;
                        eftPosPair.CopyTo(eftMachinePair);
                        EftMachinePairService.SavePairInfo(eftMachinePair);
                        //上送成功响应
                        ResponseMessage responseMessage = ResponseMessage.BoolMessage(true, "Save Success");
                        SendMessageToClient(command.connectionId, "COMMON_INFO", JsonHelper.SerializeObject(responseMessage,true));
                    }
                    else if (command.commandCode == "PAIR")
                    {
                        // Unlike SAVE, a new record is first filled by a simple property copy and
                        // given the request's MachineID, and then CopyTo applies the request
                        // again. The record is not saved here; it goes to the terminal service's
                        // Paired call.
                        EFTPOSTypeEnum eftPosType = Seq == (int)SeqEnum.POS2 ? ProfileService.GetProfileRootCache().GeneralInfo.LinkEFTPOSType2 : ProfileService.GetProfileRootCache().GeneralInfo.LinkEFTPOSType;
                        EftPairReq eftPosPair = JsonHelper.DeserializeJsonToObject<EftPairReq>(message);
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        if (eftMachinePair == null)
                        {
                            eftMachinePair = new EftMachinePair();
                            Ralvario.Infrastructure.Common.Utilities.EntityUtils.CopySimplePropeties(eftPosPair, eftMachinePair, false);
                            eftMachinePair.MachineID = eftPosPair.MachineID;
                        }
                        eftMachinePair.EFTPOSType = eftPosType;
                        
                        eftPosPair.CopyTo(eftMachinePair);
                        GetEftPosService(Seq).Paired(command.connectionId, eftMachinePair);
                    }
                    else if (command.commandCode == "PAIRING_CONFIRM_CODE")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        GetEftPosService(Seq).PairingConfirmCode(command.connectionId, eftMachinePair);
                    }
                    else if (command.commandCode == "PAIRINT_CANCEL")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        GetEftPosService(Seq).PairingCancel(command.connectionId, eftMachinePair);
                    }
                    else if (command.commandCode == "UNPAIR")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        GetEftPosService(Seq).Unpair(command.connectionId, eftMachinePair);
                    }
                    else if (command.commandCode == "PURCHASE")
                    {
                        // Merchant, branch and machine type are set on the loaded pair record
                        // before the purchase; they are not persisted here.
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        
                        Ralvario.Quokka.Data.Service.Domain.Entity.Machine machine = MachineService.GetById(command.machineId);
                        eftMachinePair.MerchantId = merchantId;
                        eftMachinePair.BranchId = branchId;
                        eftMachinePair.MachineType = machine.MachineType;
                        
                        EftPurchaseRequest eftPosPurchase = JsonHelper.DeserializeJsonToObject<Ralvario.Quokka.Facade.Payment.Mx51.EftPurchaseRequest>(message);
                        GetEftPosService(Seq).DoPurchase(command.connectionId, eftPosPurchase, eftMachinePair);
                    }
                    else if (command.commandCode == "REFUND")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        eftMachinePair.MerchantId = merchantId;
                        eftMachinePair.BranchId = branchId;

                        EftRefundReq eftRefund = JsonHelper.DeserializeJsonToObject<EftRefundReq>(message);
                        EftRefundResp eftRefundResp = null;
                        // A TransactionId that is neither blank nor "0" refers to an earlier
                        // transaction. A refund already processing for it is reused and marked as
                        // not new; otherwise TryRefund creates one. For example, "0" skips the
                        // lookup and goes straight to TryRefund.
                        if (!string.IsNullOrWhiteSpace(eftRefund.TransactionId) && eftRefund.TransactionId != "0")
                        {
                            eftRefundResp = RoyalPaymentFacade.GetExistProcessingRefund(eftRefund.TransactionId);
                            if (eftRefundResp == null)
                            {
                                eftRefundResp = RoyalPaymentFacade.TryRefund(eftRefund);
                            }
                            else
                            {
                                eftRefund.IsNewRequest = false;
                            }
                        }
                        else
                        {
                            eftRefundResp = RoyalPaymentFacade.TryRefund(eftRefund);
                        }
                        // Whether reused or new, the refund record supplies the POS order number
                        // and the transaction ID that the terminal service receives.
                        eftRefund.PosRefOrderNo = eftRefundResp.PosRefOrderNo;
                        GetEftPosService(Seq).DoRefund(command.connectionId, eftRefundResp.TransactionId.ToString(), eftRefund, eftMachinePair);
                    }
                    else if (command.commandCode == "SIGN_ACCEPT")
                    {
                        // SIGN_ACCEPT and SIGN_DECLINE make the same AcceptSignature call and
                        // differ only in the final flag.
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        EftSignReq eftPosSign = JsonHelper.DeserializeJsonToObject<EftSignReq>(message);
                        GetEftPosService(Seq).AcceptSignature(command.connectionId, eftMachinePair, eftPosSign, true);
                    }
                    else if (command.commandCode == "SIGN_DECLINE")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        EftSignReq eftPosSign = JsonHelper.DeserializeJsonToObject<EftSignReq>(message);
                        GetEftPosService(Seq).AcceptSignature(command.connectionId, eftMachinePair, eftPosSign, false);

                    }
                    else if (command.commandCode == "BUTTON_REQUEST")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        EftButtonReq btnRequest = JsonHelper.DeserializeJsonToObject<EftButtonReq>(message);
                        GetEftPosService(Seq).ButtonRequest(command.connectionId, eftMachinePair, btnRequest);
                    }
                    else if (command.commandCode == "CANCEL_TRANSACTION")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        GetEftPosService(Seq).CancelTransaction(command.connectionId, eftMachinePair);
                    }
                    else if (command.commandCode == "REPRINT")
                    {
                        EftMachinePair eftMachinePair = EftMachinePairService.GetPairByMachineIDAndSeq(command.machineId,command.Seq);
                        eftMachinePair.MerchantId = merchantId;
                        eftMachinePair.BranchId = branchId;
                        Ralvario.Quokka.Payment.Service.Domain.EftReprintReceiptRequest eftReprintReceiptRequest = JsonHelper.DeserializeJsonToObject<Ralvario.Quokka.Payment.Service.Domain.EftReprintReceiptRequest>(message);
                        GetEftPosService(Seq).DoReprintReceipt(command.connectionId, eftReprintReceiptRequest, eftMachinePair);
                    }
                    else
                    {
                        // Any code not matched above gets a COMMON_ERROR reply naming the code.
                        ResponseMessage responseMessage = ResponseMessage.BoolMessage(false, "not support,commandCode:" + command.commandCode);
                        SendMessageToClient(command.connectionId, "COMMON_ERROR", JsonHelper.SerializeObject(responseMessage,true));
                    }



                }
                catch (Exception ex)
                {
                    // Any exception raised in a branch, including one from a null pair record,
                    // machine or service, is logged here. The client then gets no reply, and the
                    // task still completes normally.
                    Ralvario.Infrastructure.Common.Helper.LogHelper.Error("eftpos失败",ex);
                }
            });


        }

        /// <summary>
        /// Builds the pair view for a machine, and shows the save button in every environment
        /// except Production. Only the primary LinkEFTPOSType is read: LINKLY and MX51 share the
        /// Linkly response shape, MX51_TCPIP and WINDCAVE have their own, and any other type
        /// returns null. For a matched type the machine must exist, because its MachineType is
        /// read.
        /// </summary>
        public MachinePairBaseResp GetMachinePairResp(string machineID)
        {
            EftMachinePair pairInfo = EftMachinePairService.GetPairByMachineID(machineID);
            bool needShowSaveButton = true;
            if (Ralvario.Infrastructure.Common.Config.StaticConfig.Environment == Ralvario.Infrastructure.Common.Config.RunEnvironmentTypeEnum.Production)
            {
                needShowSaveButton = false;
            }
            ProfileRoot profileRoot = ProfileService.GetProfileRootCache();
            Ralvario.Quokka.Data.Service.Domain.Entity.Machine machine = MachineService.GetById(machineID);
            EFTPOSTypeEnum eftPOSTypeEnum = profileRoot.GeneralInfo.LinkEFTPOSType;
            if (eftPOSTypeEnum == EFTPOSTypeEnum.LINKLY)
            {
                return new EftMachineRespAssembler<LinklyMachinePairResp>().Convert(machineID, needShowSaveButton, eftPOSTypeEnum, pairInfo, machine.MachineType);
            }
            else if (eftPOSTypeEnum== EFTPOSTypeEnum.MX51)
            {
                return new EftMachineRespAssembler<LinklyMachinePairResp>().Convert(machineID,needShowSaveButton, eftPOSTypeEnum, pairInfo, machine.MachineType);
               
            }
            else if (eftPOSTypeEnum == EFTPOSTypeEnum.MX51_TCPIP)
            {
                return new EftMachineRespAssembler<LinklyTCPIPMachinePairResp>().Convert(machineID, needShowSaveButton, eftPOSTypeEnum,pairInfo, machine.MachineType);
                
            }
            else if (eftPOSTypeEnum == EFTPOSTypeEnum.WINDCAVE)
            {
                return new EftMachineRespAssembler<WindcaveMachinePairResp>().Convert(machineID, needShowSaveButton, eftPOSTypeEnum, pairInfo, machine.MachineType);
            }
            return null;
        }

        /// <summary>
        /// Forwards the connection ID, the message type (such as COMMON_INFO or COMMON_ERROR) and
        /// the serialized body to the static delegate.
        /// </summary>
        public void SendMessageToClient(string connectionId,string msgType, string message)
        {
            PayNotifyResponse?.Invoke(connectionId,msgType,  message);
        }

        /// <summary>
        /// Looks up the active transaction record by ID through the injected service.
        /// </summary>
        public EftTransactionActive GetTransactionData(string transactionId)
        {
            return eftTransactionActiveService.GetTransactionData(transactionId);
        }
    }
}
