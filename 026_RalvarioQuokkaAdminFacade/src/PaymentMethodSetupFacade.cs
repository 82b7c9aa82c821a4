/*
 * Sets the display order of payment methods through the payment method service and keeps one
 * "special charge name" as a system parameter. The order can be set from list position or from
 * explicit indexes. The name is read and written through the injected system parameter service
 * under the fixed key "SpecialChargeName".
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Facade
{
    public class PaymentMethodSetupFacade : BaseSetupFacade<IPaymentMethodService, PaymentMethodDTO, PaymentMethod>, ISetupFacade<PaymentMethodDTO>
    {
        [Inject]
        public ISysParameterService sysParameterService { get; set; }

        /// <summary>
        /// Order comes from enumeration position, so methods X, Y, Z get 0, 1, 2. Each index is
        /// also written back onto the DTO passed in.
        /// </summary>
        public void RefreshArrange(IEnumerable<PaymentMethodDTO> paymentMethods)
        {
            var service = GetService();
            var i = 0;
            foreach (var paymentMethod in paymentMethods)
            {
                paymentMethod.OrderIndex = i;
                service.UpdateOrderIndex(paymentMethod.Code, i);
                i++;
            }
        }

        /// <summary>
        /// Uses the OrderIndex values the caller supplies, as they are, with no renumbering.
        /// </summary>
        public void RefreshArrange(IEnumerable<ArrangeItemDTO> paymentMethods)
        {
            var service = GetService();
            foreach (var paymentMethod in paymentMethods)
            {
                service.UpdateOrderIndex(paymentMethod.KeyCode, paymentMethod.OrderIndex);
            }
        }

        public string GetSpecialChargeName()
        {
            var specialChargeName = sysParameterService.GetById("SpecialChargeName");
            if (specialChargeName != null)
            {
                return specialChargeName.ParamValue;
            }

            // When the parameter has never been stored, the key text itself is returned as the
            // name.
            return "SpecialChargeName";
        }

        /// <summary>
        /// Updates the parameter if it exists and creates it otherwise. The result is true on both
        /// paths.
        /// </summary>
        public BooleanResult UpdateSpecialChargeName(string specialChargeName)
        {
            var specialChargeNameEntity = sysParameterService.GetById("SpecialChargeName");
            if (specialChargeNameEntity != null)
            {
                specialChargeNameEntity.ParamValue = specialChargeName;
                sysParameterService.UpdateById(specialChargeNameEntity, specialChargeNameEntity.ParamCode);
            }
            else
            {
                // A new parameter is created as a System-type entry with a fixed order index.
                specialChargeNameEntity = new SysParameter()
                {
                    ParamCode = "SpecialChargeName",
                    ParamValue = specialChargeName,
                    ParamType = Quokka.DataModel.Data.SysParamTypeEnum.System,
                    OrderIndex = 49,
                };
                sysParameterService.Add(specialChargeNameEntity);
            }
            return BooleanResult.Value(true);
        }
    }
}
