/*
 * Serves admin pages for maintaining menu data: clearing the memory cache, refreshing license and
 * branch info, exporting menu data to an Excel workbook, importing one, and clearing chosen data
 * categories. Export, clean and import requests first pass ValidateBranchInfo, which sets
 * RequestContext before any importer or facade runs. Export writes a timestamped workbook under
 * the "menubatch" folder of the app base directory, then redirects to Download and hands over the
 * path through TempData. Import saves the upload into the same folder and reads sheets by the same
 * fixed names that export writes. Outcomes reach the next page through TempData["Message"] across
 * the redirect.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Caching;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Utilities;

using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.DataAssistant.Importer;

using Npoi.Mapper;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataAssistant.Models;
using Ralvario.Quokka.Data.Repository;
using Ralvario.Quokka.Facade.Crm;
using Microsoft.AspNetCore.Http;

namespace Ralvario.Quokka.Api.Controllers
{
    /// <summary>
    /// Keeps these view actions out of API explorer output, so generated API descriptions do not
    /// list them.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.ApiExplorerSettings(IgnoreApi =true)]
    public class AssistantController : Controller
    {
        /// <summary>
        /// Each of these properties asks the static Ninject kernel for the service on every access
        /// rather than holding one; whether repeated reads give the same instance depends on the
        /// kernel's bindings.
        /// </summary>
        public LicenseFacade LicenseFacade => StaticUtility.Kernel.Get<LicenseFacade>();
        private IMemoryCacheManager MemoryCacheManager => StaticUtility.Kernel.Get<IMemoryCacheManager>();
        public MenuGroupImporter MenuGroupImporter => StaticUtility.Kernel.Get<MenuGroupImporter>();
        public ItemGroupImporter ItemGroupImporter => StaticUtility.Kernel.Get<ItemGroupImporter>();
        public MenuCategoryImporter MenuCategoryImporter => StaticUtility.Kernel.Get<MenuCategoryImporter>();
        public MenuItemImporter MenuItemImporter => StaticUtility.Kernel.Get<MenuItemImporter>();
        public PresetNoteGroupImporter PresetNoteGroupImporter => StaticUtility.Kernel.Get<PresetNoteGroupImporter>();
        public SubItemGroupImporter SubItemGroupImporter => StaticUtility.Kernel.Get<SubItemGroupImporter>();
        public SubMenuLinkImporter SubMenuLinkImporter => StaticUtility.Kernel.Get<SubMenuLinkImporter>();
        public InstructionLinkImporter InstructionLinkImporter => StaticUtility.Kernel.Get<InstructionLinkImporter>();
        public CourseImporter CourseImporter => StaticUtility.Kernel.Get<CourseImporter>();

        public UpgradeFacade UpgradeFacade => StaticUtility.Kernel.Get<UpgradeFacade>();
        public MerchantFacade MerchantFacade => StaticUtility.Kernel.Get<MerchantFacade>();
        public CloudMenuSyncRepository CloudMenuSyncRepository => StaticUtility.Kernel.Get<CloudMenuSyncRepository>();


        /// <summary>
        /// Collects the HTML message fragments built by AddMessage during one import; ImportExcel
        /// copies it into TempData when it finishes or fails.
        /// </summary>
        private string _msg = "";
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// Blocks on the async clear, so the message is set only once clearing has completed; a
        /// failure in the clear surfaces here wrapped in an AggregateException.
        /// </summary>
        public ActionResult CleanCache()
        {
            MemoryCacheManager.ClearAsync().Wait();
            TempData["Message"] = "The cache has been cleaned up.";
            return RedirectToAction("Index");
        }

        /// <summary>
        /// Refreshes license info first, then branch basic info with the flag set to true, and
        /// returns to Index, where the TempData message is shown.
        /// </summary>
        public ActionResult RefreshLicense()
        {
            LicenseFacade.RefreshLicenseInfo();
            TempData["Message"] = "The license has been refreshed.";
            MerchantFacade.RefreshBranchBasicInfo(true);
            return RedirectToAction("Index");
        }

        /// <summary>
        /// In single-merchant mode all checks are skipped, so a null branchValidate is accepted and
        /// fixed context values are set. Otherwise the checks run in order (null object,
        /// MerchantId, BranchId, token), and the first failure fills validateMsg and returns false
        /// without touching RequestContext.
        /// </summary>
        private bool ValidateBranchInfo(BranchValidate branchValidate, out string validateMsg)
        {
            validateMsg = "";
            if (!StaticConfig.Settings.SupportMultiMerchant)
            {
                RequestContext.SetValue("MerchantID", "BranchId");
                return true;
            }

            if (branchValidate == null)
            {
                validateMsg = "Please input branch information.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(branchValidate.MerchantId))
            {
                validateMsg = "MerchantId cannot be empty.";
                return false;
            }
            if (string.IsNullOrWhiteSpace(branchValidate.BranchId))
            {
                validateMsg = "BranchId cannot be empty.";
                return false;
            }

            // The submitted token must equal the token BranchContext gives for this merchant and
            // branch pair; string != compares ordinally, so case or whitespace differences fail.
            string systemToken = BranchContext.GetSystemToken(branchValidate.MerchantId, branchValidate.BranchId);
            if (systemToken != branchValidate.Token)
            {
                validateMsg = "token error.";
                return false;
            }
            // RequestContext receives the submitted ids only after the token has matched.
            RequestContext.SetValue(branchValidate.MerchantId, branchValidate.BranchId);
            return true;
        }

        #region export
        [HttpGet]
        public ActionResult Export()
        {
            return View(new BranchValidate());
        }
        /// <summary>
        /// When validation fails the user goes back to Index with the message. An empty path means
        /// ExportToExcel already stored its error message, so only the redirect is needed here.
        /// </summary>
        [HttpPost]
        public ActionResult DoExport(BranchValidate branchValidate)
        {
            if (!ValidateBranchInfo(branchValidate, out string validateMsg))
            {
                TempData["Message"] = validateMsg;
                return RedirectToAction("Index");
            }
            var filePath = ExportToExcel();
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return RedirectToAction("Index");
            }

            // The path goes both into TempData and into the query string, and Download serves the
            // file only when the two agree.
            TempData["ExportFile"] = filePath;
            return RedirectToAction("Download", new { filePath });
        }

        /// <summary>
        /// Every rejection returns the same empty xlsx-typed result: no path, a path that differs
        /// from TempData, a path outside menubatch, or a missing file. The caller cannot tell these
        /// cases apart.
        /// </summary>
        [HttpGet]
        public FileContentResult Download(string filePath)
        {
            string fileMIMEType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            // Reading TempData marks the entry for removal after this request, so a second request
            // for the same path gets the empty result.
            if (string.IsNullOrWhiteSpace(filePath) || !string.Equals(TempData["ExportFile"] as string, filePath, StringComparison.Ordinal))
            {
                return new FileContentResult(new byte[] { }, fileMIMEType);
            }
            // A trailing separator is added so that the prefix test matches whole folder names:
            // with base "/app/menubatch/", the path "/app/menubatch2/x.xlsx" fails while
            // "/app/menubatch/x.xlsx" passes.
            string basePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "menubatch"));
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            // GetFullPath resolves ".." segments and relative paths before the prefix comparison,
            // so "menubatch/../x" is checked as its resolved location.
            string fullPath = Path.GetFullPath(filePath);
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                return new FileContentResult(new byte[] { }, fileMIMEType);
            }
            FileInfo fileInfo = new FileInfo(fullPath);
            if (!fileInfo.Exists)
            {
                return new FileContentResult(new byte[] { }, fileMIMEType);
            }
            // The whole file is read into one buffer sized to its length; Convert.ToInt32 throws
            // OverflowException for files longer than int.MaxValue bytes.
            FileStream instream = fileInfo.OpenRead();
            byte[] buffer = new byte[fileInfo.Length];

            instream.Read(buffer, 0, Convert.ToInt32(fileInfo.Length));
            FileContentResult result = File(buffer, fileMIMEType);
            // The download name is the file's own name, for example "menuexport" followed by the
            // 17-digit timestamp and ".xlsx".
            result.FileDownloadName = fileInfo.Name;
            instream.Close();
            return result;
        }

        /// <summary>
        /// Returns the written path on success, or an empty string after storing the exception text
        /// in TempData. The name carries a timestamp down to milliseconds, so two exports in the
        /// same millisecond would share a file.
        /// </summary>
        private string ExportToExcel()
        {
            string basePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "menubatch");
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }
            string fileName = "menuexport" + DateUtils.LocalTime.ToString("yyyyMMddHHmmssfff") + ".xlsx";
            var filePath = Path.Combine(basePath, fileName);

            if (!StaticConfig.Settings.SupportMultiMerchant)
            {
                RequestContext.SetValue("MerchantID", "BranchId");
            }
            try
            {
                // The Overview sheet is saved first with overwrite enabled, which creates the
                // workbook; each importer then receives the same path plus its sheet name and,
                // where given, a second companion sheet name.
                var overViews = new List<ExportOverview>();
                overViews.Add(new ExportOverview { ExportTime = DateUtils.LocalTime.ToString("yyyy-MM-dd HH:mm") });
                Mapper mapper = new Mapper();
                mapper.Save(filePath, overViews, "Overview", overwrite: true, xlsx: true);

                // Each ExportData returns a row count and the counts are summed for the message:
                // for example, 12 menu groups plus 4 item groups give 16 before the later sheets
                // are added.
                int rowCount = MenuGroupImporter.ExportData(filePath, "MenuGroupTable", null);
                rowCount += ItemGroupImporter.ExportData(filePath, "ItemGroupTable", null);
                rowCount += CourseImporter.ExportData(filePath, "Course", null);
                rowCount += MenuCategoryImporter.ExportData(filePath, "Category", null);
                rowCount += PresetNoteGroupImporter.ExportData(filePath, "PresetNoteGroup", null);
                rowCount += MenuItemImporter.ExportData(filePath, "MenuItem", "MenuItemRelation");
                rowCount += SubMenuLinkImporter.ExportData(filePath, "SubMenuLinkHead", "SubMenuLinkDetail");
                rowCount += SubItemGroupImporter.ExportData(filePath, "SubItemGroup", null);
                rowCount += InstructionLinkImporter.ExportData(filePath, "InstructionLinkGroup", "InstructionLink");
                // These sheet names match the ones ImportExcel looks for, so an exported workbook
                // can be fed back into Import.
                TempData["Message"] = "Export finished: " + DateUtils.LocalTime.ToString() + ",Effect rows:" + rowCount;
                return filePath;
            }
            catch (Exception ex)
            {
                // An exception in any step skips the remaining sheets and leaves whatever was
                // already written in the file; DoExport then redirects to Index with no download.
                TempData["Message"] = "Export exception:" + ex.Message;
                return "";
            }


        }
        #endregion

        #region clean data
        [HttpGet]
        public ActionResult CleanData()
        {
            return View(new CleanDataType());
        }
        /// <summary>
        /// CleanDataType is passed where a BranchValidate is expected, so the same merchant, branch
        /// and token checks apply before anything is cleared.
        /// </summary>
        [HttpPost]
        public ActionResult DoCleanData(CleanDataType cleanDataType)
        {
            if (!ValidateBranchInfo(cleanDataType, out string validateMsg))
            {
                TempData["Message"] = validateMsg;
                return RedirectToAction("CleanData");
            }
            // Each checked flag clears its data type on its own, in this fixed order; with no
            // flags checked nothing is cleared, yet the success message is still set. ClearData
            // exceptions are not caught here.
            if (cleanDataType.Log)
                UpgradeFacade.ClearData(DataTypeEnum.Log);
            if (cleanDataType.Category)
                UpgradeFacade.ClearData(DataTypeEnum.Category);
            if (cleanDataType.ItemGroup)
                UpgradeFacade.ClearData(DataTypeEnum.ItemGroup);
            if (cleanDataType.InstructionLink)
                UpgradeFacade.ClearData(DataTypeEnum.InstructionLink);
            if (cleanDataType.MenuGroup)
                UpgradeFacade.ClearData(DataTypeEnum.MenuGroup);
            if (cleanDataType.MenuItem)
                UpgradeFacade.ClearData(DataTypeEnum.MenuItem);
            if (cleanDataType.PresetNote)
                UpgradeFacade.ClearData(DataTypeEnum.PresetNote);
            if (cleanDataType.SubItemGroup)
                UpgradeFacade.ClearData(DataTypeEnum.SubItemGroup);
            if (cleanDataType.SubMenuLink)
                UpgradeFacade.ClearData(DataTypeEnum.SubMenuLink);
            if (cleanDataType.PreAndBack)
                UpgradeFacade.ClearData(DataTypeEnum.PreAndBack);
            TempData["Message"] = "Clean data successful.";
            return RedirectToAction("CleanData");
        }
        #endregion

        #region import
        [HttpGet]
        public ActionResult Import()
        {
            return View(new BranchValidate());
        }
        /// <summary>
        /// With no file the action redirects straight back, with no validation and no message;
        /// validation runs only once a file is present.
        /// </summary>
        [HttpPost]
        public ActionResult DoImport([FromForm] BranchValidate branchValidate, [FromForm(Name = "file")] IFormFile file)
        {
            if (file != null)
            {
                if (!ValidateBranchInfo(branchValidate, out string validateMsg))
                {
                    TempData["Message"] = validateMsg;
                    return RedirectToAction("Import");
                }

                string basePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "menubatch");
                if (!Directory.Exists(basePath))
                {
                    Directory.CreateDirectory(basePath);
                }
                // The stored name comes from the server timestamp, not from the uploaded file's
                // name.
                string fileName = "menuimport" + DateUtils.LocalTime.ToString("yyyyMMddHHmmssfff") + ".xlsx";
                var filePath = Path.Combine(basePath, fileName);
                // The using block closes the saved file before ImportExcel opens it.
                using (FileStream fs = System.IO.File.Create(filePath))
                {
                    file.CopyTo(fs);
                    fs.Flush();
                }

                // The returned bool is not used here; success or failure reaches the user only
                // through the TempData message.
                ImportExcel(filePath);
            }
            return RedirectToAction("Import");
        }

        /// <summary>
        /// Sheet names are collected first, and each section below runs only if its sheet exists,
        /// in the same order export writes them. Sections for companion sheets pass null as the
        /// second argument when that sheet is absent.
        /// </summary>
        private bool ImportExcel(string fileName)
        {
            try
            {
                Npoi.Mapper.Mapper mapper = new Npoi.Mapper.Mapper(fileName);
                IList<string> sheets = new List<string>();
                // Names are matched below with ==, so they must match exactly, including case.
                for (int i = 0; i < mapper.Workbook.NumberOfSheets; i++)
                {
                    NPOI.SS.UserModel.ISheet sheet = mapper.Workbook.GetSheetAt(i);
                    sheets.Add(sheet.SheetName);
                }
                // Holds only the latest section's result; each result is turned into text right
                // away before the next section reuses the variable.
                ImportResult result = null;


                if (sheets.Any(x => x == "MenuGroupTable"))
                {
                    AddMessage("Import MenuGroup:<br />");
                    var menuGroups = mapper.Take("MenuGroupTable").ToList();

                    result = MenuGroupImporter.ImportData(menuGroups, null);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "ItemGroupTable"))
                {
                    AddMessage("Import ItemGroup:<br />");
                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var itemGroups = mapper.Take("ItemGroupTable").ToList();
                    result = ItemGroupImporter.ImportData(itemGroups, null);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "Course"))
                {
                    AddMessage("Import Course:<br />");
                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var itemGroups = mapper.Take("Course").ToList();
                    result = CourseImporter.ImportData(itemGroups, null);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "Category"))
                {
                    AddMessage("Import Category:<br />");
                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var categories = mapper.Take("Category").ToList();
                    result = MenuCategoryImporter.ImportData(categories, null);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "PresetNoteGroup"))
                {
                    AddMessage("Import PresetNoteGroup:<br />");
                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var preSetGroups = mapper.Take("PresetNoteGroup").ToList();
                    result = PresetNoteGroupImporter.ImportData(preSetGroups, null);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "MenuItem"))
                {
                    AddMessage("Import MenuItem:<br />");
                    // MenuItemRelation rows are mapped straight to DTOs through the typed Take,
                    // and Value extracts each mapped object.
                    IList<MenuItemRelationDTO> menuItemRelations = null;
                    if (sheets.Any(x => x == "MenuItemRelation"))
                    {
                        mapper = new Npoi.Mapper.Mapper(fileName);
                        menuItemRelations = mapper.Take<MenuItemRelationDTO>("MenuItemRelation").Select(x => x.Value).ToList();
                    }

                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var Items = mapper.Take("MenuItem").ToList();
                    result = MenuItemImporter.ImportData(Items, menuItemRelations);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "SubMenuLinkHead"))
                {
                    AddMessage("Import SubMenuLink:<br />");
                    IList<SubmenuLinkDetailDTO> subLinkDetails = null;
                    if (sheets.Any(x => x == "SubMenuLinkDetail"))
                    {
                        mapper = new Npoi.Mapper.Mapper(fileName);
                        subLinkDetails = mapper.Take<SubmenuLinkDetailDTO>("SubMenuLinkDetail").Select(x => x.Value).ToList();
                    }

                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var subLinkHeads = mapper.Take("SubMenuLinkHead").ToList();
                    result = SubMenuLinkImporter.ImportData(subLinkHeads, subLinkDetails);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "SubItemGroup"))
                {
                    AddMessage("Import SubItemGroup:<br />");
                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var subItemGroups = mapper.Take("SubItemGroup").ToList();
                    result = SubItemGroupImporter.ImportData(subItemGroups, null);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                if (sheets.Any(x => x == "InstructionLinkGroup"))
                {
                    AddMessage("Import InstructionLink:<br />");
                    IList<InstructionLinkDTO> instructionLinks = null;
                    if (sheets.Any(x => x == "InstructionLink"))
                    {
                        mapper = new Npoi.Mapper.Mapper(fileName);
                        // InstructionLink rows are read untyped, then copied property by property
                        // into new DTOs through EntityUtils.CopyDynamicPropeties, unlike the other
                        // companion sheets, which use typed Take.
                        var objects = mapper.Take("InstructionLink").Select(x => x.Value).ToList();

                        instructionLinks = new List<InstructionLinkDTO>();
                        foreach (var item in objects)
                        {
                            var instructionLinkDTO = new InstructionLinkDTO();
                            instructionLinks.Add(EntityUtils.CopyDynamicPropeties<InstructionLinkDTO>(item, instructionLinkDTO));
                        }
                    }

                    mapper = new Npoi.Mapper.Mapper(fileName);
                    var instructionLinkGroups = mapper.Take("InstructionLinkGroup").ToList();
                    result = InstructionLinkImporter.ImportData(instructionLinkGroups, instructionLinks);
                    AddMessage(result.ToMessage() + "<br /><br />");
                }

                // The message is HTML text built from <br /> and <b> fragments; this closing line
                // stamps the local finish time.
                AddMessage("<br /><b>import finished at: " + DateUtils.LocalTime.ToString() + "</b><br /><br />");

                TempData["Message"] = _msg;
                return true;
            }

            catch (Exception ex)
            {
                // Messages from sections that already finished are kept and the error is appended
                // after them; sections after the failing one do not run, and this method rolls
                // nothing back.
                TempData["Message"] = _msg + "<br />Import error:" + ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Appends to _msg without a separator, so callers include their own &lt;br /&gt; breaks.
        /// </summary>
        private void AddMessage(string msg)
        {
            _msg += msg;
        }
        #endregion
    }
}
