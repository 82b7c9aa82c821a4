/*
 * Serves the admin endpoints under admin/api/printer-device for printer configuration. They read
 * and save the whole device setup, and read, update or delete a single printer by its integer
 * number. They also print a test page, list the printers installed on the host OS and return a
 * fixed manifest. Two facades come from the static kernel: PrinterDeviceSetupFacade for stored
 * settings and PrintFacade for printing. The test page runs from a request DTO that is never
 * saved.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Print;

namespace Ralvario.Quokka.Api.core.Areas.Admin
{
    [Route("admin/api/printer-device")]
    [ApiController]
    [AllowAnonymous]
    public class PrinterDeviceController : AdminControllerBase
    {
        public PrinterDeviceSetupFacade PrinterDeviceSetupFacade => StaticUtility.Kernel.Get<PrinterDeviceSetupFacade>();

        public PrintFacade PrintFacade => StaticUtility.Kernel.Get<PrintFacade>();

        [HttpGet]
        public RespMessage<PrinterDeviceDTO> GetPrinterDevice()
        {
            var res = PrinterDeviceSetupFacade.GetPrinterDevice();
            return RespMessage<PrinterDeviceDTO>.Success(res);
        }

        [HttpPut]
        public ResponseMessage SavePrinterDevice([FromBody] PrinterDeviceDTO setupDTO)
        {
            PrinterDeviceSetupFacade.SavePrinterDevice(setupDTO);

            // SavePrinterDevice returns nothing here, so success is reported unconditionally and
            // any failure would have to throw.
            return ResponseMessage.BoolMessage(true);
        }

        [HttpGet("{printerNo}")]
        public RespMessage<PrinterDeviceItemReq> GetOne(int printerNo)
        {
            // Single-printer calls use the request shape PrinterDeviceItemReq, keyed by printerNo,
            // not the whole PrinterDeviceDTO.
            var one = PrinterDeviceSetupFacade.GetReq(printerNo);
            return RespMessage<PrinterDeviceItemReq>.Success(one);
        }

        [HttpPut("{printerNo}")]
        public ResponseMessage UpdateOne(int printerNo, [FromBody] PrinterDeviceItemReq setupDTO)
        {
            var res = PrinterDeviceSetupFacade.UpdateReq(setupDTO, printerNo);
            return ResponseMessage.BoolMessage(res);
        }

        [HttpDelete("{printerNo}")]
        public ResponseMessage DeleteOne(int printerNo)
        {
            // Delete takes a string key, so the printer number goes in as decimal text; for
            // example, 3 becomes "3".
            var res = PrinterDeviceSetupFacade.Delete(printerNo.ToString());
            return ResponseMessage.BoolMessage(res);
        }

        [HttpPost("print-test-page")]
        public ResponseMessage PrintTestPage([FromBody] PrinterDeviceItemReq setupDTO)
        {
            // Maps the request onto the PrinterDeviceItem entity type so PrintFacade can print
            // with settings that were never stored.
            var printer = setupDTO.Mapper<PrinterDeviceItemReq, PrinterDeviceItem>();
            // The test page is requested with the Synchronization invoke type, and the facade's
            // boolean becomes the response.
            var res = PrintFacade.PrintTestPage(printer, PrintInvokeTypeEnum.Synchronization);
            return ResponseMessage.BoolMessage(res);
        }

        [HttpGet("installed-printers")]
        public RespMessage<IEnumerable<PrinterInstalledDTO>> ListOSPrinters()
        {
            IList<PrinterInstalledDTO> one = new List<PrinterInstalledDTO>();
            // On other platforms the list stays empty and the action still returns success rather
            // than an error.
            if (QuokkaStaticConfig.IsWindowsPlatform()) //非windows开发在mac下会报错
            {
                var printerNames = PrinterSettings.InstalledPrinters;
                // InstalledPrinters yields the printer names, so each item's ToString() is the
                // name shown to the client.
                foreach (var printerName in printerNames)
                {
                    one.Add(new PrinterInstalledDTO() { PrinterName = printerName.ToString() });
                }
            }
            return RespMessage<IEnumerable<PrinterInstalledDTO>>.Success(one);
        }

        [HttpGet("printer-manifest")]
        public RespMessage<IEnumerable<PrinterManifestDTO>> Manifest()
        {
            // The manifest comes from a static method on the DTO type itself, not from either
            // facade or from stored settings.
            var manifest = PrinterManifestDTO.List();

            return RespMessage<IEnumerable<PrinterManifestDTO>>.Success(manifest);
        }
    }
}
