using System.Collections.Generic;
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
    }
}
