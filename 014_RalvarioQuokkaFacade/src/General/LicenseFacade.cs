/*
 * Decides whether a client device may use a licensed product by comparing the enabled machines of
 * that type against the license count in the local license setting. ValidateClientUniqueID reads
 * the cached setting first. It asks OrganizationSettingService to refresh the setting from the
 * server when it is blank, when it shows zero seats, or when the device falls outside the licensed
 * seats, and after that last refresh it runs the seat check once more. RefreshLicenseInfo exposes
 * the same refresh on its own.
 */
using System;
using System.Linq;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Service;
using Ralvario.Infrastructure.Platform.Remote.License;

namespace Ralvario.Quokka.Facade.General
{
    public class LicenseFacade
    {
        [Ninject.Inject]
        public IMachineService MachineService { get; set; }
        [Ninject.Inject]
        public ILicenseService LicenseService { get; set; }
        [Ninject.Inject]
        public IOrganizationSettingService OrganizationSettingService { get; set; }

        public BooleanResult ValidateClientUniqueID(string clientUniqueID, MachineTypeEnum machineType)
        {
            var productCode = MachineProductConvert.ToLicenseProductCode(machineType);

            //if configed no product license required
            if (string.IsNullOrWhiteSpace(productCode)) return BooleanResult.Value(true);

            var localLicense = OrganizationSettingService.GetLocalLicenseSetting();
            // Checked after the product lookup, so a machine type needing no license passes even
            // with a blank client ID.
            if (string.IsNullOrWhiteSpace(clientUniqueID))
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.F_IsRequired, "ClientUniqueID"));
            }

            if (string.IsNullOrWhiteSpace(localLicense.LicenseCode))
            {
                localLicense = OrganizationSettingService.RefreshLocalLicenseInfo();
            }

            // Only enabled machines of the same type that already have a client ID count toward
            // the seats.
            var machineList =
                MachineService.ListAll(true)
                    .Where(x => !x.Disabled && !string.IsNullOrWhiteSpace(x.ClientUniqueID) && x.MachineType == machineType);

            if (machineList == null || machineList.Count() == 0)
            {
                return BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.M_ClientUniqueIDIsRequired));
            }

            // A count of zero or less triggers one refresh; if it stays that way the request fails
            // with SERVER_MAINTAINING rather than returning false.
            if (localLicense.GetLicenseCount(productCode) <= 0)
            {
                //update local license
                localLicense = OrganizationSettingService.RefreshLocalLicenseInfo();

                if (localLicense.GetLicenseCount(productCode) <= 0)
                {
                    LogHelper.Info($"product { productCode} check license <=0 ");
                    throw new Quokka.Common.MessageException(QuokkaMessageType.SERVER_MAINTAINING);
                }
            }

            // When bound machines do not outnumber seats, the request passes without looking at
            // the client ID.
            if (machineList.Count() <= localLicense.GetLicenseCount(productCode))
            {
                return BooleanResult.Value(true);
            }

            // Otherwise seats go to the earliest-bound machines: with 3 seats and 5 machines, only
            // the three with the oldest BindAt pass.
            var rtn = machineList.OrderBy(x => x.BindAt).Take(localLicense.GetLicenseCount(productCode)).Any(x => x.ClientUniqueID == clientUniqueID);
            if (rtn)
            {
                return BooleanResult.Value(true);
            }

            LogHelper.Debug(string.Format("ClientUniqueID:{0},LicenseCount:{1}, MatchineCount:{2}", clientUniqueID,
                localLicense.GetLicenseCount(productCode), machineList.Count()));

            //update local license and check again
            localLicense = OrganizationSettingService.RefreshLocalLicenseInfo();

            // After the refresh the same count checks run once more, and a second miss returns
            // M_LicenseCountExceed.
            if (localLicense.GetLicenseCount(productCode) <= 0)
            {
                throw new Quokka.Common.MessageException(QuokkaMessageType.SERVER_MAINTAINING);
            }

            if (machineList.Count() <= localLicense.GetLicenseCount(productCode))
            {
                return BooleanResult.Value(true);
            }


            rtn = machineList.OrderBy(x => x.BindAt).Take(localLicense.GetLicenseCount(productCode)).Any(x => x.ClientUniqueID == clientUniqueID);
            return rtn ? BooleanResult.Value(true) : BooleanResult.Value(false, QuokkaMessage.GetMessage(QuokkaMessageType.M_LicenseCountExceed));
        }

        /// <summary>
        /// license重新从服务器跟新信息，有Facade的层进行调用
        /// </summary>
         public void RefreshLicenseInfo()
        {
           this.OrganizationSettingService.RefreshLocalLicenseInfo();
        }

    }
}
