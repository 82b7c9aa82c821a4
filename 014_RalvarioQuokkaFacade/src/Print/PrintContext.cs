/*
 * Gathers everything one print pass needs (profile sections, the printer device with its items,
 * the machines, the current print job, system options and a receipt logo) and resolves which
 * printer to use for a machine. Each printer lookup first reads a printer number from the matching
 * machine record. The default and check-list lookups then fall back to device-level numbers, while
 * the fixed job-list lookup has no fallback. Only printer items whose configuration is complete
 * are ever returned.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print
{
    public class PrintContext
    {
        public ProfilePrintFormat ProfilePrintFormat { get; set; }

        public ProfilePrintOption ProfilePrintOption { get; set; }

        public ProfilePrinter ProfilePrinter { get; set; }

        public ProfileGeneral ProfileGeneral { get; set; }

        public ProfileBranch ProfileBranch { get; set; }

        public PrinterDevice PrinterDevice { get; set; }

        public PrintJob PrintJob { get; set; }

        public IPrintExecutor PrintExecutor { get; set; }

        public IEnumerable<Machine> Machines { get; set; }

        public SysPrintOption SysPrintOptions { get; set; }

        public SysPaymentOption SysPaymentOption { get; set; }

        public SysPrintFormat SysPrintFormat { get; set; }

        public PictureMeta ReceiptLogo { get; set; }

        /// <summary>
        /// Returns null when Machines is null, the ID is null or empty, or no machine has that
        /// exact ID.
        /// </summary>
        public Machine getMachine(string machineID)
        {
            if(Machines != null && !string.IsNullOrEmpty(machineID))
            {
                var machine = Machines.FirstOrDefault(x=>x.MachineID == machineID);

                if(machine != null)
                {
                    return machine;
                }
            }

            return null;
        }

        /// <summary>
        /// An empty machineID falls back to the current job's machine. A missing or non-positive
        /// machine default is replaced by the device default; for example, a machine with
        /// DefaultPrinter 0 on a device whose DefaultPrinterIDNo is 2 yields printer 2, if that
        /// item's configuration is complete, and null otherwise.
        /// </summary>
        public PrinterDeviceItem GetDefaultPrinter(string machineID)
        {
            if(PrintJob != null && string.IsNullOrEmpty(machineID))
            {
                machineID = PrintJob.MachineID;
            }

            int? defaultPrinter = null;
            if (Machines != null && !string.IsNullOrEmpty(machineID))
            {
                var machine = Machines.FirstOrDefault(x => x.MachineID == machineID);
                if (machine != null)
                {
                    defaultPrinter = machine.DefaultPrinter;
                }
            }

            if (!defaultPrinter.HasValue || defaultPrinter.Value <= 0)
            {
                defaultPrinter = PrinterDevice.DefaultPrinterIDNo;
            }

            if (PrinterDevice.PrinterItems != null)
            {
                return PrinterDevice.PrinterItems.FirstOrDefault(x => x.PrinterNo == defaultPrinter.Value && x.IsConfigCompelete());
            }

            return null;
        }

        /// <summary>
        /// Takes no machine argument and uses only the current job's machine; without a job the
        /// machine step is skipped and the device's CheckListPrinterIDNo is used directly.
        /// </summary>
        public PrinterDeviceItem GetDefaultCheckListPrinter()
        {
            string machineID = "";
            if (PrintJob != null)
            {
                machineID = PrintJob.MachineID;
            }

            int? defaultPrinter = null;
            if (Machines != null && !string.IsNullOrEmpty(machineID))
            {
                var machine = Machines.FirstOrDefault(x => x.MachineID == machineID);
                if (machine != null)
                {
                    defaultPrinter = machine.DefaultCheckListPrinter;
                }
            }

            if (!defaultPrinter.HasValue || defaultPrinter.Value <= 0)
            {
                defaultPrinter = PrinterDevice.CheckListPrinterIDNo;
            }

            if (PrinterDevice.PrinterItems != null)
            {
                return PrinterDevice.PrinterItems.FirstOrDefault(x => x.PrinterNo == defaultPrinter.Value && x.IsConfigCompelete());
            }

            return null;
        }

        /// <summary>
        /// Returns null unless the machine record names a positive fixed job-list printer; unlike
        /// the other lookups, there is no device-level fallback.
        /// </summary>
        public PrinterDeviceItem GetMachineFixedJobListPrinter(string machineID)
        { 
            if(PrintJob != null && string.IsNullOrEmpty(machineID))
            {
                machineID = PrintJob.MachineID;
            }

            int? fixedJobListPrinter = null;
            if(Machines != null && !string.IsNullOrEmpty(machineID))
            {
                var machine = Machines.FirstOrDefault(x => x.MachineID == machineID);
                if(machine != null) {
                    fixedJobListPrinter = machine.FixedJobListPrinter;
                }
            }

            if(PrinterDevice.PrinterItems != null && fixedJobListPrinter.HasValue && fixedJobListPrinter.Value > 0)
            {
                return PrinterDevice.PrinterItems.FirstOrDefault(x => x.PrinterNo == fixedJobListPrinter.Value && x.IsConfigCompelete());
            }

            return null;    
        }
    }
}
