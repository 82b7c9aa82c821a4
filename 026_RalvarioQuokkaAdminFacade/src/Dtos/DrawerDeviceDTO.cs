using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A cash drawer and the printer that kicks it open; the Desc properties are for list columns.
    /// </summary>
    public class DrawerDeviceDTO
    {
        public string DrawerNo { get; set; }

        public int ConnectToNo { get; set; }

        public int Speed { get; set; }

        public DrawerDevice.PinModelEnum PinModel { get; set; }

        public bool CheckStatus { get; set; }

        public int DrawerMode { get; set; }

        public bool Enabled { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Drawer connector pin the kick pulse goes to: pin 2 for the first drawer, pin 5 for the
        /// second.
        /// </summary>
        public string PinModelDesc
        {
            get { return PinModel == DrawerDevice.PinModelEnum.CASH_DRAWER_2 ? "Pin 5" : "Pin 2"; }
        }

        /// <summary>
        /// "Printer 3" for printer 3; empty when no printer is chosen.
        /// </summary>
        public string ConnectToNoDesc
        {
            get { return ConnectToNo > 0 ? "Printer " + ConnectToNo : ""; }
        }
    }
}
