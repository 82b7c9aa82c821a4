using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// The drawer page: the default drawer (kept on the printer device), whether drawers open for
    /// cash payments only (kept on the profile), and the drawers themselves.
    /// </summary>
    public class DrawerSettingDTO
    {
        public string DefaultDrawerNo { get; set; }

        public bool OnlyOpenDrawerForCashPayment { get; set; }

        public IList<DrawerDeviceDTO> Items { get; set; }
    }
}
