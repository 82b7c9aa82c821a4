/*
 * Serves the pages and log downloads for payment-terminal (EFTPOS) operations such as setup,
 * purchase, MOTO purchase, refund and terminal logs. Most actions first set the merchant and
 * branch context, falling back to configured values, then fill ViewBag for the page.
 * GetEftViewName then picks the view folder from the terminal type in the cached profile. Seq
 * selects which of two configured terminal types applies. Log actions return raw bytes as text,
 * either from EftHandler or from a dated folder under the application's Log directory.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Handler;
using System.Net;
using Ralvario.Quokka.Common;
using Microsoft.Extensions.Configuration.UserSecrets;

namespace Ralvario.Quokka.Api.Controllers;

[AllowAnonymous]
[ApiExplorerSettings(IgnoreApi = true)]
public class EftuiController : Controller
{
    /// <summary>
    /// Resolved from the static Ninject kernel on every access rather than injected through the
    /// constructor, so each call asks the container again.
    /// </summary>
    public IProfileService ProfileService => StaticUtility.Kernel.Get<IProfileService>();
    EftHandler EftHandler => StaticUtility.Kernel.Get<EftHandler>();
    public ActionResult Index(string merchantId, string branchId, string machineId, int Seq)
    {
        // A missing or zero Seq becomes 1, the primary terminal. GetEftViewName treats every value
        // other than 2 as primary anyway.
        if (Seq == 0)
        {
            Seq = 1;
        }
        ViewBag.MerchantId = merchantId;
        ViewBag.BranchId = branchId;
        ViewBag.MachineID = machineId;
        ViewBag.Seq = Seq;
        return GetEftViewName("Index", Seq);
    }

    public ActionResult Configuaration(string merchantId, string branchId, string machineId, int Seq)
    {
        if (Seq == 0)
        {
            Seq = 1;
        }
        SetBranchContext(merchantId, branchId);
        ViewBag.MachineID = machineId;
        ViewBag.Today = DateUtils.LocalTime.ToString("yyyyMMdd");
        ViewBag.Yesterday = DateUtils.LocalTime.AddDays(-1).ToString("yyyyMMdd");
        ViewBag.Seq = Seq;
        return GetEftViewName("configuaration", Seq);
    }

    public ActionResult Purchase(string merchantId, string branchId
        , long transactionId, string machineId
        , int Seq, int amountCent
        , int surchargeCent, string sessionId
        , string linklyTxnRef, int isNew = 1    //新支付续轮巡1
        , int? tipCent = 0)
    {
        SetBranchContext(merchantId, branchId);
        ViewBag.PayAmount = amountCent;
        ViewBag.PaySurcharge = surchargeCent;
        ViewBag.TransactionId = transactionId.ToString();
        ViewBag.PayTip = tipCent;
        ViewBag.MachineID = machineId;
        ViewBag.IsMoto = "false";
        ViewBag.SessionId = sessionId;
        ViewBag.LinklyTxnRef = linklyTxnRef;
        ViewBag.Seq = Seq;
        ViewBag.SocketUri = BuildSocketUri();
        // The view receives a string flag. Only 1 gives "true", and any other value, including 0
        // or 2, gives "false".
        if (isNew == 1)
        {
            ViewBag.IsNew = "true";
        }
        else
        {
            ViewBag.IsNew = "false";
        }
        return GetEftViewName("purchase", Seq);
    }

    public ActionResult MotoPurchase(string merchantId, string branchId, long transactionId, string machineId, int Seq, int amountCent, int surchargeCent, int isNew = 1, int? tipCent = 0)
    {
        SetBranchContext(merchantId, branchId);
        ViewBag.PayAmount = amountCent;
        ViewBag.PaySurcharge = surchargeCent;
        ViewBag.TransactionId = transactionId.ToString();
        ViewBag.PayTip = tipCent;
        ViewBag.MachineID = machineId;
        ViewBag.IsMoto = "true";
        if (isNew == 1)
        {
            ViewBag.IsNew = "true";
        }
        else
        {
            ViewBag.IsNew = "false";
        }

        // MOTO purchase is refused with a MessageException when the primary terminal is Linkly.
        // That check always reads the primary type, even when Seq is 2.
        var profile = ProfileService.GetProfileRootCache();
        if (profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.Linkly)
        {
            throw new MessageException("Unsupported");
        }

        return GetEftViewName("purchase", Seq);
    }

    public ActionResult Refund(string merchantId, string branchId
        , string orderNo, string machineId
        , string opName, decimal refundAmount
        , int refundIDNo, string notes, decimal refundGst, int Seq)
    {
        SetBranchContext(merchantId, branchId);
        ViewBag.OrderNo = orderNo;
        // The machine id, operator name and notes arrive URL-encoded and are decoded before they
        // reach the view.
        ViewBag.MachineID = WebUtility.UrlDecode(machineId);
        ViewBag.OpName = WebUtility.UrlDecode(opName);
        // An explicit refund amount above zero is passed through as given. Otherwise the order's
        // EFTPOS-paid amount is multiplied by 100 and truncated by the int cast, so 12.345 becomes
        // 1234.
        ViewBag.PayAmountCent = refundAmount > 0 ? refundAmount : (int)(EftHandler.GetOrderEftPosPayAmount(orderNo) * 100);
        ViewBag.RefundIDNo = refundIDNo;
        ViewBag.Notes = WebUtility.UrlDecode(notes);
        ViewBag.RefundGstCent = refundGst;
        ViewBag.Seq = Seq;

        ViewBag.SocketUri = BuildSocketUri();
        var profile = ProfileService.GetProfileRootCache();
        // A refund always starts as a new transaction with id "0", unlike Purchase, which takes
        // both values from the caller.
        ViewBag.TransactionId = "0";
        ViewBag.IsNew = "true";

        return GetEftViewName("refund", Seq);
    }

    public ActionResult Downloadlog(string merchantId, string branchId, string date, string machineID, int Seq)
    {
        SetBranchContext(merchantId, branchId);
        ViewBag.Date = date;
        ViewBag.MachineID = machineID;
        ViewBag.Seq = Seq;
        return GetEftViewName("Downloadlog", Seq);
    }

    private void SetBranchContext(string merchantId, string branchId)
    {
        // If either id is blank, both fall back to the configured pair. The pair is written to
        // ViewBag and to RequestContext, so the handler calls that follow in the same request read
        // the same merchant and branch.
        if (string.IsNullOrWhiteSpace(merchantId) || string.IsNullOrWhiteSpace(branchId))
        {
            //set config value to session
            ViewBag.ZMerchantId = QuokkaStaticConfig.MerchantId;
            ViewBag.ZBranchId = QuokkaStaticConfig.BranchId;
            RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
        }
        else
        {
            //if query has merchant and branch,use it to set session
            ViewBag.ZMerchantId = merchantId;
            ViewBag.ZBranchId = branchId;
            RequestContext.SetValue(merchantId, branchId);
        }
        ViewBag.Today = DateUtils.LocalTime.ToString("yyyyMMdd");
        ViewBag.Yesterday = DateUtils.LocalTime.AddDays(-1).ToString("yyyyMMdd");
    }

    private ActionResult GetEftViewName(string viewName, int Seq)
    {
        var profile = ProfileService.GetProfileRootCache();

        var eftType = profile.GeneralInfo.LinkEFTPOSType;
        // Only Seq 2 switches to the second configured terminal type. For example, with Seq 2,
        // LinkEFTPOSType2 Tyro and viewName "purchase", the result is View("tyro/purchase").
        if (Seq == 2)
        {
            eftType = profile.GeneralInfo.LinkEFTPOSType2;
        }

        if (eftType == EFTPOSTypeEnum.Tyro)
        {
            return View("tyro/" + viewName);
        }

        if (eftType == EFTPOSTypeEnum.Westpac)
        {
            return View("westpac/" + viewName);
        }

        if (eftType == EFTPOSTypeEnum.Linkly)
        {
            return View("linkly/" + viewName);
        }

        if (eftType == EFTPOSTypeEnum.LinklyDesk)
        {
            return View("linklytcpip/" + viewName);
        }

        if (eftType == EFTPOSTypeEnum.Windcave)
        {
            return View("windcave/" + viewName);
        }

        if (eftType == EFTPOSTypeEnum.Worldline)
        {
            return View("worldline/" + viewName);
        }

        if (eftType == EFTPOSTypeEnum.Spi)
        {
            return View("spi/" + viewName);
        }

        // A terminal type with no matching view folder redirects to the Home Error action instead
        // of rendering a view.
        return RedirectToAction("Error", "Home");
    }

    public FileContentResult Logfile(string merchantId, string branchId, string logKey, string machineId, int Seq)
    {
        SetBranchContext(merchantId, branchId);

        // The Content-Disposition header makes the browser download the file, named from logKey,
        // rather than show it inline.
        HttpContext.Response.Headers.Add("Content-Disposition", "attachment;filename=eft" + logKey + ".txt");
        // The third argument here is 0, while Getlog passes 10 to the same handler call for its
        // inline text.
        var logData = EftHandler.GetLogBytes(logKey, machineId, 0, Seq);
        return File(logData, "text/plain");
    }

    public FileContentResult FileLog(string merchantId, string branchId, string logKey, string machineId)
    {
        SetBranchContext(merchantId, branchId);

        HttpContext.Response.Headers.Add("Content-Disposition", "attachment;filename=eft" + logKey + ".txt");
        var logDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "Log"));
        // logKey must hold at least eight characters, or Substring throws. Its first four, next
        // two and next two characters form a hyphenated folder name, so "abcdefgh" reads
        // Log/abcd-ef-gh/EftInfo.log.
        var filePath = Path.GetFullPath(Path.Combine(logDir, logKey.Substring(0, 4) + "-" + logKey.Substring(4, 2) + "-" + logKey.Substring(6, 2), "EftInfo.log"));
        var logDirPrefix = logDir.EndsWith(Path.DirectorySeparatorChar) ? logDir : logDir + Path.DirectorySeparatorChar;
        // The fully resolved path must still begin with the Log directory plus a separator and the
        // file must exist. Otherwise an empty text body is returned.
        if (filePath.StartsWith(logDirPrefix, StringComparison.Ordinal) && System.IO.File.Exists(filePath))
        {
            byte[] logData = System.IO.File.ReadAllBytes(filePath);
            return File(logData, "text/plain");
        }

        return new FileContentResult(new byte[0], "text/plain");
    }

    public FileContentResult Getlog(string merchantId, string branchId, string logKey, string machineId, int Seq)
    {
        SetBranchContext(merchantId, branchId);

        // The content type is set explicitly with UTF-8 and no attachment header is added, so the
        // log is meant to display in the browser.
        HttpContext.Response.Headers.Add("Content-Type", "text/plain;charset=utf-8");
        var logData = EftHandler.GetLogBytes(logKey, machineId, 10, Seq);
        return File(logData, "text/plain");
    }

    private string BuildSocketUri()
    {
        string address = QuokkaStaticConfig.HttplistenPrefixes;
        // A non-blank SocketPrefixes overrides HttplistenPrefixes as the base address for the
        // WebSocket URI.
        if (!string.IsNullOrWhiteSpace(QuokkaStaticConfig.SocketPrefixes))
        {
            address = QuokkaStaticConfig.SocketPrefixes;
        }

        string host = "ws" + address.Replace("http", "").TrimEnd('/');
        if (QuokkaStaticConfig.Settings.DeployType == DeployTypeEnum.Cloud || QuokkaStaticConfig.Settings.DeployType == DeployTypeEnum.Cloud)
        {
            if (QuokkaStaticConfig.Settings.Environment == "prod")
            {
                address = "https://socket-api.example";
            }
            else if (QuokkaStaticConfig.Settings.Environment == "gray")
            {
                address = "https://socket-api.gray.example";
            }
            else if (QuokkaStaticConfig.Settings.Environment == "qa")
            {
                address = "https://socket-api.qa.example";
            }

            // For cloud deployments with a recognised environment, the fixed https address loses
            // "https" and gains "wss", giving a secure WebSocket URI in place of the local one.
            host = "wss" + address.Replace("https", "").TrimEnd('/');
        }

        return host;
    }
}
