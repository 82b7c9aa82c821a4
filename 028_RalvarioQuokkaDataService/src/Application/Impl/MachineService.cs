/*
 * Manages machine records: binding a client's unique id to a registered machine, finding a machine
 * by that id, seeding defaults, renumbering drawers and querying a remote license service. Writes
 * that change data call DataChanged after the repository update. Lookups across machines go
 * through ListAll(true) and filter in memory by client id, machine type and enabled state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Dtos;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class MachineService : BaseService<Machine, IMachineRepository>, IMachineService
    {
        /// <summary>
        /// Returns true to the base service's caching hook.
        /// </summary>
        public override bool EnableCache()
        {
            return true;
        }

        public void UpdateDrawerNo(string drawerNo, string newDrawerNo)
        {
            var list = GetRepository().ListByDrawerNo(drawerNo);
            // With no machine on the old drawer number, it returns early, so neither the
            // repository update nor DataChanged runs.
            if (list.Count() == 0)
            {
                return;
            }
            GetRepository().UpdateDrawerNo(list, newDrawerNo);
            DataChanged();
        }

        /// <summary>
        /// Returns false with a message for blank ids, an unknown or disabled machine, or a type
        /// mismatch. It throws when the machine is already bound to a different client id.
        /// </summary>
        public Infrastructure.Common.Entities.BooleanResult BindAndValidateClientUniqueID(string machineID, string clientUniqueID, string ipAddress,MachineTypeEnum machineType)
        {
            if (string.IsNullOrWhiteSpace(machineID))
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.Required, "MachineID"));
            }
            if (string.IsNullOrWhiteSpace(clientUniqueID))
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.Required, "ClientUniqueID"));
            }
            var repository = GetRepository();
            var value = repository.GetById(machineID);
            if (value == null)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.MachineRegister));
            }
            if (value.Disabled == false)
            {
                if (value.MachineType != machineType)
                {
                    return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.MachineRegister));
                }
                // Looks for another enabled machine of the same type that already holds this
                // client id.
                var element = ListAll(true).Where(x => x.ClientUniqueID == clientUniqueID && x.MachineType == machineType && x.MachineID != machineID && x.Disabled == false).FirstOrDefault();
                // That other machine is removed only when this one is unbound or already holds the
                // same id, so one client id stays on one machine. Example: M1 unbound and M2
                // holding "C": M2 is removed and M1 takes "C".
                if (element != null && (string.IsNullOrWhiteSpace(value.ClientUniqueID) || value.ClientUniqueID == clientUniqueID))
                {
                    RemoveById(element.MachineID);
                }
                // First binding sets the client id, bind time and type; a null ipAddress keeps the
                // stored address.
                if (string.IsNullOrWhiteSpace(value.ClientUniqueID))
                {
                    value.ClientUniqueID = clientUniqueID;
                    value.BindAt = DateUtils.LocalTime;
                    value.MachineType = machineType;
                    value.IpAddress = ipAddress == null ? value.IpAddress : ipAddress;
                    repository.UpdateById(value, value.MachineID);
                    DataChanged();
                }
                else
                {
                    // Already bound: a different id throws, and the same id only refreshes the IP
                    // when a non-blank, changed address is given.
                    if (value.ClientUniqueID != clientUniqueID)
                    {
                        throw new MessageException(QuokkaMessageType.MachineClientRepeat, machineID);
                    }
                    else if (!string.IsNullOrWhiteSpace(ipAddress) && value.IpAddress != ipAddress)
                    {
                        value.IpAddress = ipAddress;
                        repository.UpdateIpAddress(value.MachineID, ipAddress);
                        DataChanged();
                    }
                }
            }
            else if (value.Disabled)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.MachineRegister));
            }
            return BooleanResult.Value(true);
        }

        public Machine GetMachineByClientUinqueID(string clientUniqueID, MachineTypeEnum machineType)
        {
            if (string.IsNullOrWhiteSpace(clientUniqueID))
            {
                throw new MessageException(QuokkaMessageType.Required, "ClientUniqueID");
            }
            // Only enabled machines of the requested type match; with several matches the first
            // one is returned.
            var list = ListAll(true).Where(x => x.ClientUniqueID == clientUniqueID && x.MachineType == machineType && x.Disabled == false);
            if(list == null || list.Count() == 0)
            {
                throw new MessageException(QuokkaMessageType.DataNotFound,"");
            }
            return list.FirstOrDefault();
        }

        /// <summary>
        /// Seeds Machine.InitDefaultList only when ListAll(false) returns nothing, and returns true
        /// just in that case.
        /// </summary>
        public bool CheckInitialData()
        {
            var list = ListAll(false);
            if (list == null || list.Count() == 0)
            {
                foreach (var item in Machine.InitDefaultList())
                {
                    Add(item);
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Builds the URL from the configured service URL and the request's merchant and branch
        /// ids.
        /// </summary>
        public RespMessage<CheckPayFailProductResponse> GetCheckPayFailLicense()
        {
            CheckPayFailProductResponse rsp = new CheckPayFailProductResponse();
            rsp.Count = 0;
            rsp.Entities = new List<CheckPayFailProductEntity>();

            try
            {
                string url = string.Format("{0}/api/vs/license/{1}/{2}/license-pay-fail-notify2", StaticConfig.Settings.ServiceUrl, RequestContext.MerchantId, RequestContext.BranchId);
                var obj = new HttpHelper<CheckPayFailProductResponse>();
                var result = obj.HTTPGet(url, null, null);
                // A non-success reply becomes a success carrying an empty list with Count 0; a
                // null result is returned as is.
                if (result!=null&&!result.isSuccess())
                {
                    return RespMessage<CheckPayFailProductResponse>.Success(rsp);
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "GetCheckPayFailLicense");
                return RespMessage<CheckPayFailProductResponse>.Success(rsp);
            }
        }
    }
}
