/*
 * Reads and writes a single self-service settings record. GetOne returns the first stored record
 * mapped to a DTO, or a mapped blank record when none exist. UpdateOne adds the record when none
 * exist; otherwise it edits the first one and updates it by its BuzId. After either write, the
 * saved entity is mapped to a cloud request, stamped with merchant and branch ids, and passed to
 * the service's change monitor.
 */
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Admin.Facade
{
    public class SelfServiceFacade : BaseSetupFacade<ISelfService,SelfSettingDTO, SelfSetting>, ISetupFacade<SelfSettingDTO>
    {
        public SelfSettingDTO GetOne()
        {
            IEnumerable<SelfSetting> selfs = this.GetService().ListAll();

            // An empty store still yields a DTO, built from a default-constructed SelfSetting, so
            // callers see default values.
            if (selfs == null || selfs.Count() == 0)
            {
                return EntityUtils.Mapper<SelfSetting, SelfSettingDTO>(new SelfSetting());
            }
            else
                return EntityUtils.Mapper<SelfSetting, SelfSettingDTO>(selfs.First());
        }


        public BooleanResult UpdateOne(SelfSettingReq selfReq)
        {
            BooleanResult result;
            IEnumerable<SelfSetting> selfs = this.GetService().ListAll(false);
            SelfSetting self = new SelfSetting();
            if (selfs == null || selfs.Count() == 0)
            {
                self = EntityUtils.Mapper<SelfSettingReq, SelfSetting>(selfReq);
                result = this.GetService().Add(self);
            }
            else
            {
                self = selfs.First();
                // When the request carries EnableBeginMessage, only that flag changes and the rest
                // of the request is ignored; otherwise its simple properties are copied onto the
                // stored record.
                if (selfReq.EnableBeginMessage.HasValue)
                {
                    self.EnableBeginMessage = selfReq.EnableBeginMessage.Value;
                }
                else
                {
                    self = EntityUtils.CopySimplePropeties(selfReq, self);
                }
                result = this.GetService().UpdateById(self, self.BuzId.ToString());
            }
            // This runs whatever result Add or UpdateById returned, so the monitor is notified
            // even when the write reports failure.
            this.SelfServiceChangeMonitor(self);
            return result;
        }

        public void SelfServiceChangeMonitor(SelfSetting self)
        {
            // The request context is set from the static config first, and MerchantId and BranchId
            // are then read back from it.
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
            string merchantId = RequestContext.MerchantId;
            string branchId = RequestContext.BranchId;

            SelfSettingCloudReq selfCloudReq = EntityUtils.Mapper<SelfSetting, SelfSettingCloudReq>(self);
            selfCloudReq.MerchantId = merchantId;
            selfCloudReq.BranchId = branchId;

            this.GetService().SelfServiceChangeMonitor(selfCloudReq);
        }
    }
}
