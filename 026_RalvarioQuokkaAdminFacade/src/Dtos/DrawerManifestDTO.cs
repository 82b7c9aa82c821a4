using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A connector pin a cash drawer can be kicked on, for the admin drawer form.
    /// </summary>
    public class DrawerManifestDTO
    {
        public DrawerDevice.PinModelEnum PinModel { get; set; }

        public string PinModelDesc { get; set; }

        /// <summary>
        /// One row per pin model, described as the drawer list shows it.
        /// </summary>
        public static IList<DrawerManifestDTO> List()
        {
            return Enum.GetValues(typeof(DrawerDevice.PinModelEnum)).Cast<DrawerDevice.PinModelEnum>()
                .Select(x => new DrawerManifestDTO { PinModel = x, PinModelDesc = new DrawerDeviceDTO { PinModel = x }.PinModelDesc })
                .ToList();
        }
    }
}
