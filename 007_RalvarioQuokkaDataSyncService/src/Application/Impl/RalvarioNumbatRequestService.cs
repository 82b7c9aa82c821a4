/*
 * Client for the Numbat push-center HTTP API. Each method builds a URL from
 * QuokkaStaticConfig.Settings.NumbatServiceUrl plus a push-center path, creates a new HttpHelper
 * typed to the expected payload, and returns that helper's RespMessage as is. The four push
 * methods take the merchant id from the caller. The last four methods first set RequestContext
 * from the static merchant and branch ids, and three of them read it back to fill the URL or body.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.DataSync.Service.Domain.Dtos;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.DataSync.Service.Application.Impl
{
    public class RalvarioNumbatRequestService : IRalvarioNumbatRequestService
    {
        /// <summary>
        /// Sent as sourceType in the invoice and credit-note bodies, and as the first numeric path
        /// segment of the channel-config and records URLs.
        /// </summary>
        static int PUSH_SOURCE_TYPE = 1;
        /// <summary>
        /// Sent as pushType only in the credit-note body, and as the second numeric segment of the
        /// channel-config and records paths.
        /// </summary>
        static int PUSH_TYPE = 1;

        /// <summary>
        /// Posts the request DTO unchanged as JSON, and the reply is only a BooleanResult.
        /// </summary>
        public RespMessage<BooleanResult> PushCustomers(string merchantId, PushContactMainReq param)
        {
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/{merchantId}/push-customer";
            return new HttpHelper<BooleanResult>().HTTPJsonPost(url, param);
        }

        /// <summary>
        /// Takes the same request type and returns the same reply type as PushMenuItemAccount; the
        /// two differ only in the final path segment, xero/push-paytype versus xero/push-account.
        /// </summary>
        public RespMessage<List<XeroAccountDTO>> PushPayTypes(string merchantId, XeroAccountMainReq param)
        {
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/{merchantId}/xero/push-paytype";
            return new HttpHelper<List<XeroAccountDTO>>().HTTPJsonPost(url, param);
        }

        public RespMessage<List<XeroAccountDTO>> PushMenuItemAccount(string merchantId, XeroAccountMainReq param)
        {
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/{merchantId}/xero/push-account";
            return new HttpHelper<List<XeroAccountDTO>>().HTTPJsonPost(url, param);
        }

        public RespMessage<List<XeroInvoiceDTO>> PushInvoices(string merchantId, string branchId, List<InvoiceMainDTO> invoices)
        {
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/{merchantId}/push-invoices";
            // The invoice list is wrapped in a keyed body together with branchId and sourceType,
            // so the list itself is not the JSON root.
            var paramBody = new Dictionary<string, object>
            {
                { "branchId", branchId },
                { "sourceType", PUSH_SOURCE_TYPE },
                { "invoices", invoices }
            };

            return new HttpHelper<List<XeroInvoiceDTO>>().HTTPJsonPost(url, paramBody);
        }

        public RespMessage<BooleanResult> PushCreditNotes(string merchantId, string branchId, List<CreditNoteDTO> creditNotes)
        {
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/{merchantId}/push-credit-note";
            // Uses the same wrapping as PushInvoices with pushType added, but the reply is only a
            // BooleanResult rather than a list.
            var paramBody = new Dictionary<string, object>
            {
                { "branchId", branchId },
                { "sourceType", PUSH_SOURCE_TYPE },
                { "pushType", PUSH_TYPE },
                { "creditNotes", creditNotes }
            };

            return new HttpHelper<BooleanResult>().HTTPJsonPost(url, paramBody);
        }

        public RespMessage<ItemListRecord<PushRecordDTO>> GetInvoiceInfo(List<long> recordIds)
        {
            // The context is set from static config before RequestContext.MerchantId is read, so
            // the body carries the configured merchant rather than one passed in by the caller.
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/xero-resp";
            var param = new Dictionary<string, object>
            {
                { "merchantId", RequestContext.MerchantId },
                { "ids", recordIds }
            };
            return new HttpHelper<ItemListRecord<PushRecordDTO>>().HTTPJsonPost(url, param);
        }

        public RespMessage<PushInvoiceChannalDTO> GetChannelConfig()
        {
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            // With merchant M and branch B, the path becomes push-center/M/B/1/1/channel-config,
            // because both constants are 1; this is a GET with no body.
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/{RequestContext.MerchantId}/{RequestContext.BranchId}/{PUSH_SOURCE_TYPE}/{PUSH_TYPE}/channel-config";
            return new HttpHelper<PushInvoiceChannalDTO>().HTTPGet(url);
        }

        public RespMessage<List<PushRecordDTO>> ListRecords(Domain.Enums.PushModeEnum pushMode, int? pageNo, int? pageSize)
        {
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/{RequestContext.MerchantId}/{RequestContext.BranchId}/{PUSH_SOURCE_TYPE}/{PUSH_TYPE}/records";
            // pageNo and pageSize are nullable and are added to the dictionary even when null,
            // then passed to HTTPGet alongside pushMode.
            var param = new Dictionary<string, object>
            {
                { "pushMode", pushMode },
                { "pageNo", pageNo },
                { "pageSize", pageSize }
            };
            return new HttpHelper<List<PushRecordDTO>>().HTTPGet(url, param);
        }

        public RespMessage<List<PushRecordDTO>> RepushRecord(List<long> records)
        {
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            // Posts only the record ids to reset-record, a path with no merchant or branch
            // segment.
            var url = $"{QuokkaStaticConfig.Settings.NumbatServiceUrl}/api/vs/push-center/reset-record";
            var param = new Dictionary<string, object>
            {
                { "ids", records }
            };
            return new HttpHelper<List<PushRecordDTO>>().HTTPJsonPost(url, param);
        }
    }
}
