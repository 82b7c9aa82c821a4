/*
 * Maps printer device item rows to the generic repository by listing their columns: port and model
 * settings, per-order-type job list titles, copies and message options; no queries are added.
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Repository
{
    public class PrinterDeviceItemRepository : BaseRepository<PrinterDeviceItem>, IPrinterDeviceItemRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "PrinterNo",
                "Thermal",
                "ModelType",
                "PrinterName",
                "PortType",
                "PortSetting",
                "TableOrderJobListTitle",
                "QuickServiceJobListTitle",
                "PhoneOrderJobListTitle",
                "JobListDuplicate",
                "JobListCopies",
                "GoWithMessage",
                "SupportGraphic"
            };
        }
    }
}
