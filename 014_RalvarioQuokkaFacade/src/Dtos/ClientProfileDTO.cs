using System.Collections.Generic;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Profile flags sent to a client on top of ProfileSystemDTO. ConfigType is a raw int.
    /// SpecialDays is not initialised and stays null until it is set.
    /// </summary>
    public class ClientProfileDTO : ProfileSystemDTO
    {
        public string DefaultLanguage { get; set; }
        public bool EnableSpecialDay { get; set; }
        public IList<SpecialDayDTO> SpecialDays { get; set; }

        public bool EnableQuickCheckOut { get; set; }

        /// <summary>
        /// 菜单是否开启云菜单功能
        /// </summary>
        public bool EnableCloudMenu { get; set; }
        
        /// <summary>
        /// 菜单是否允许手动修改云菜单
        /// </summary>
        public bool CanModifyCloudMenu { get; set; }
        public bool HideVoid { get; set; }
        /// <summary>
        /// 0 云数据， 1 Host数据
        /// </summary>
        public int ConfigType { get; set; }

        /// <summary>
        /// Merchant, branch and system token of the request; set only when a merchant is known.
        /// </summary>
        public string MerchantId { get; set; }

        public string BranchId { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// Currency code and country codes of the branch's organization setting, and the
        /// currency sign used for printing.
        /// </summary>
        public string Currency { get; set; }

        public string Iso2 { get; set; }

        public string Iso3 { get; set; }

        public string CurrencySign { get; set; }
    }
}
