/*
 * Serves the admin screens for printer setup: one printer device record with its numbered printer
 * items, plus three job-list text fields per printer. Those fields are stored not on the item but
 * in numbered slots of the first profile record. GetPrinterDevice reads the device and pads its
 * items to a fixed set of printers, and SavePrinterDevice writes the device record back. GetReq
 * joins an item with its profile slot for editing. UpdateReq writes that slot through
 * UpdateProfile before saving the item, so no item change is saved when the profile step fails.
 */
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Admin.Facade
{
    /// <summary>
    /// PrinterDevice management facade - handles printer device configuration and setup
    /// </summary>
    public class PrinterDeviceSetupFacade : BaseSetupFacade<IPrinterDeviceItemService, PrinterDeviceItemDTO, PrinterDeviceItem>, ISetupFacade<PrinterDeviceItemDTO>
    {
        /// <summary>
        /// Gets or sets the printer device service
        /// </summary>
        [Inject]
        public IPrinterDeviceService PrinterDeviceService { get; set; }

        /// <summary>
        /// Gets or sets the profile service
        /// </summary>
        [Inject]
        public IProfileService ProfileService { get; set; }

        /// <summary>
        /// Get printer device
        /// </summary>
        /// <returns>PrinterDeviceDTO</returns>
        public PrinterDeviceDTO GetPrinterDevice()
        {

            // Reads the device together with its printer items; null means no device has been
            // saved yet, which the else branch covers with defaults.
            PrinterDevice pd = PrinterDeviceService.GetPrinterDeviceFull();
            PrinterDeviceDTO printerDevice;
            List<PrinterDeviceItemDTO> list;

            if (pd != null)
            {
                printerDevice = pd.Mapper<PrinterDevice, PrinterDeviceDTO>();
                list = pd.PrinterItems.MapperList<PrinterDeviceItem, PrinterDeviceItemDTO>().ToList();
            }
            else
            {
                // With no stored device the screen still gets a usable record: business id 1,
                // default printer 1 and five feed lines for both feed settings. Nothing is saved
                // here; if this record is later passed to SavePrinterDevice while none exists, it
                // takes the Add branch.
                printerDevice = new PrinterDeviceDTO
                {
                    BuzId = 1,
                    DefaultPrinterIDNo = 1,
                    FeedLinesBeforeCut = 5,
                    FeedLinesBeforePringJob = 5,
                };

                list = new List<PrinterDeviceItemDTO>();
            }

            // Pads the list so printers 1 to 14 always appear. Only missing numbers get a blank
            // entry; existing items stay as they are, including any numbered outside 1..14 or
            // duplicated. Example: stored items 2 and 5 give 12 added blanks and 14 entries in
            // all.
            for (int index = 1; index <= 14; index++)
            {
                if (!list.Any(x => x.PrinterNo == index))
                {
                    var item = new PrinterDeviceItemDTO
                    {
                        PrinterNo = index,
                        PrinterName = "",
                    };
                    list.Add(item);
                }
            }

            // Sorted by printer number so the screen sees them in order, whatever order storage
            // and padding produced.
            printerDevice.Items = list.OrderBy(x => x.PrinterNo).ToList();
            return printerDevice;
        }

        /// <summary>
        /// Update setup
        /// </summary>
        /// <param name="setupDTO">setup DTO</param>
        /// <param name="entityKey">primary key string</param>
        /// <param name="parentId">parent id</param>
        /// <returns>Whether success</returns>
        public override BooleanResult Update(PrinterDeviceItemDTO setupDTO, string entityKey, string parentId = null)
        {

            // The flag is forced off on every update whatever the caller sent. The parent id is
            // always passed as null, so the parentId argument has no effect.
            setupDTO.JobListDuplicate = false;
            return base.Update(setupDTO, entityKey, null);

        }


        /// <summary>
        /// Save printer device (add request if not exists, update if exists)
        /// </summary>
        /// <param name="printerDevice">PrinterDeviceDTO</param>
        public void SavePrinterDevice(PrinterDeviceDTO printerDevice)
        {
            // Only the first stored device is used; the device is handled as a single record.
            var entity = PrinterDeviceService.ListAll(false).FirstOrDefault();
            if (entity != null)
            {
                // The stored key is captured before the copy and put back after it. This way the
                // update targets the existing row even if the DTO carries a different or default
                // BuzId.
                var buzId = entity.BuzId;
                var pd = printerDevice.CopySimplePropeties<PrinterDeviceDTO, PrinterDevice>(entity);
                pd.BuzId = buzId;
                PrinterDeviceService.UpdateById(pd, pd.BuzId.ToString());
            }
            else
            {
                // No device yet: the DTO is mapped to a new entity and added, keeping whatever
                // BuzId it holds.
                var pd = printerDevice.Mapper<PrinterDeviceDTO, PrinterDevice>();
                PrinterDeviceService.Add(pd);
            }

        }

        /// <summary>
        /// Get printer item
        /// </summary>
        /// <param name="printerNo">printer No</param>
        /// <returns>PrinterDeviceItemReq</returns>
        public PrinterDeviceItemReq GetReq(int printerNo)
        {

            // The item key is the printer number as a string. An item not yet saved gives a blank
            // DTO carrying only that number, so the screen can still edit it.
            var dto = Get(printerNo.ToString(), null);
            if (dto == null)
            {
                dto = new PrinterDeviceItemDTO { PrinterNo = printerNo };
            }

            var ret = dto.Mapper<PrinterDeviceItemDTO, PrinterDeviceItemReq>();
            // Adds the three job-list fields from the profile slot matching the printer number,
            // since they are not part of the stored item.
            SetPrintFormartInfo(ref ret);

            return ret;

        }



        /// <summary>
        /// Update printer item
        /// </summary>
        /// <param name="setupDTO">setup DTO</param>
        /// <param name="printerNo">printer No</param>
        public BooleanResult UpdateReq(PrinterDeviceItemReq setupDTO, int printerNo)
        {

            // Forced off the same way as in Update, before either the profile or the item is
            // written.
            setupDTO.JobListDuplicate = false;

            // The profile slot is written first. On failure (no profile, or a printer number
            // outside 1..14) that result is returned and the item is left untouched. The slot is
            // chosen by setupDTO.PrinterNo, while the item key below comes from the printerNo
            // argument.
            var result = UpdateProfile(setupDTO);

            if (result.Result == true)
            {
                // Upsert: an existing item for this number is updated, otherwise the request is
                // added as a new item.
                if (Get(printerNo.ToString(), null) != null)
                {
                    result = base.Update(setupDTO, printerNo.ToString(), null);
                }
                else
                {
                    result = Add(setupDTO);
                }
            }

            return result;

        }

        /// <summary>
        /// Copies the job-list format, description and second description for printers 1 to 12 from
        /// the first profile into the request. For 13, 14 or any other number, or when no profile
        /// exists, the request keeps the values it got from mapping.
        /// </summary>
        private void SetPrintFormartInfo(ref PrinterDeviceItemReq req)
        {
            var profile = ProfileService.ListAll(false).FirstOrDefault();
            if (profile != null)
            {
                switch (req.PrinterNo)
                {
                    case 1:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter1;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter1;
                        req.JobListSecondDescription = profile.JobListSecondDescription1;

                        break;

                    case 2:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter2;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter2;
                        req.JobListSecondDescription = profile.JobListSecondDescription2;

                        break;


                    case 3:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter3;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter3;
                        req.JobListSecondDescription = profile.JobListSecondDescription3;

                        break;

                    case 4:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter4;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter4;
                        req.JobListSecondDescription = profile.JobListSecondDescription4;

                        break;

                    case 5:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter5;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter5;
                        req.JobListSecondDescription = profile.JobListSecondDescription5;

                        break;

                    case 6:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter6;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter6;
                        req.JobListSecondDescription = profile.JobListSecondDescription6;

                        break;

                    case 7:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter7;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter7;
                        req.JobListSecondDescription = profile.JobListSecondDescription7;

                        break;

                    case 8:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter8;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter8;
                        req.JobListSecondDescription = profile.JobListSecondDescription8;

                        break;

                    case 9:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter9;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter9;
                        req.JobListSecondDescription = profile.JobListSecondDescription9;

                        break;

                    case 10:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter10;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter10;
                        req.JobListSecondDescription = profile.JobListSecondDescription10;

                        break;

                    case 11:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter11;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter11;
                        req.JobListSecondDescription = profile.JobListSecondDescription11;

                        break;

                    case 12:

                        req.JobListFormatForPrinter = profile.JobListFormatForPrinter12;
                        req.JobListDescriptionforPrinter = profile.JobListDescriptionforPrinter12;
                        req.JobListSecondDescription = profile.JobListSecondDescription12;

                        break;


                    // Printers without a profile slot end up here and the request is left
                    // unchanged.
                    default:

                        break;

                }
            }
        }

        /// <summary>
        /// Update profile
        /// </summary>
        /// <param name="setupDTO">setup DTO</param>
        /// <returns>Whether success</returns>
        public BooleanResult UpdateProfile(PrinterDeviceItemReq setupDTO)
        {

            // The job-list settings live in the first profile, so one must exist before any
            // printer item can be saved through UpdateReq.
            var list = ProfileService.ListAll(false);
            if (list == null || list.Count() == 0)
            {
                return BooleanResult.Value(false, "Config profile first.");
            }

            var profile = list.First();

            // Printers 1 to 12 write their slot. Printers 13 and 14 have no slot but count as
            // valid, so the profile is still saved unchanged and success depends on that save. Any
            // other number fails before saving. Example: PrinterNo 7 writes the three fields
            // ending in 7; PrinterNo 15 returns the out-of-range message.
            switch (setupDTO.PrinterNo)
            {
                case 1:

                    profile.JobListFormatForPrinter1 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter1 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription1 = setupDTO.JobListSecondDescription;

                    break;

                case 2:

                    profile.JobListFormatForPrinter2 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter2 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription2 = setupDTO.JobListSecondDescription;

                    break;

                case 3:

                    profile.JobListFormatForPrinter3 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter3 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription3 = setupDTO.JobListSecondDescription;

                    break;

                case 4:

                    profile.JobListFormatForPrinter4 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter4 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription4 = setupDTO.JobListSecondDescription;

                    break;

                case 5:

                    profile.JobListFormatForPrinter5 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter5 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription5 = setupDTO.JobListSecondDescription;

                    break;

                case 6:

                    profile.JobListFormatForPrinter6 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter6 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription6 = setupDTO.JobListSecondDescription;

                    break;

                case 7:

                    profile.JobListFormatForPrinter7 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter7 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription7 = setupDTO.JobListSecondDescription;

                    break;

                case 8:

                    profile.JobListFormatForPrinter8 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter8 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription8 = setupDTO.JobListSecondDescription;

                    break;

                case 9:

                    profile.JobListFormatForPrinter9 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter9 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription9 = setupDTO.JobListSecondDescription;

                    break;

                case 10:

                    profile.JobListFormatForPrinter10 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter10 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription10 = setupDTO.JobListSecondDescription;

                    break;

                case 11:

                    profile.JobListFormatForPrinter11 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter11 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription11 = setupDTO.JobListSecondDescription;

                    break;

                case 12:

                    profile.JobListFormatForPrinter12 = setupDTO.JobListFormatForPrinter;
                    profile.JobListDescriptionforPrinter12 = setupDTO.JobListDescriptionforPrinter;
                    profile.JobListSecondDescription12 = setupDTO.JobListSecondDescription;

                    break;

                case 13:
                case 14:

                    break;

                default:

                    return BooleanResult.Value(false, QuokkaMessage.GetMessage(Common.QuokkaMessageType.ValueOutofRangeType, "PrinterNo"));

            }

            // The profile is saved under its own BuzId; this result becomes the result of
            // UpdateReq.
            var ret = ProfileService.UpdateById(profile, profile.BuzId.ToString());
            return ret;


        }





    }
}
