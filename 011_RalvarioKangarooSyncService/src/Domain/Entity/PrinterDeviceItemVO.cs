/*
 * Holds one printer's number, thermal flag, model type, port type and port setting as plain
 * settable properties, with no validation or behaviour.
 */
using System;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    public class PrinterDeviceItemVO
    {
        public Int32 PrinterNo
        {
            get;
            set;
        }

        public bool Thermal
        {
            set;
            get;
        }
        public String ModelType
        {
            set;
            get;
        }

        public String PortType
        {
            set;
            get;
        }

        public String PortSetting
        {
            set;
            get;
        }
    }
}
