/*
 * Stores mapped EFT log requests, deletes logs up to a cut-off date, and joins the stored log text
 * for one key and machine into a single byte array. All data access goes through the injected
 * EftLogService, which must be set before any method runs.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Infrastructure.Common.Utilities;
using Ninject;

namespace Ralvario.Quokka.Facade.Payment
{
    public class EftLogFacade
    {
        [Inject]
        public IEftLogService EftLogService { get; set; }

        public void SaveLog(EftLogReq req)
        {
            var eftLog = req.Mapper<EftLogReq, EftLog>();
            EftLogService.Add(eftLog);
        }

        public byte[] GetLogBytes(string logKey, string machineID, int take, int Seq)
        {
            var logs = EftLogService.ListEftLogByKey(logKey, machineID, Seq);
            if (take > 0)
            {
                // Keeps only the last take entries: with 10 logs and take 3 it skips 7, and when
                // take exceeds the count it skips 0. A take of zero or less keeps every log.
                logs = logs.Skip(Math.Max(0, logs.Count() - take));
            }

            // Stays null when no log has non-blank text, so callers get null rather than an empty
            // array.
            byte[] resultData = null;
            foreach (var log in logs)
            {
                if (!string.IsNullOrWhiteSpace(log.LogText))
                {
                    // Removes escaped line breaks, backslashes and spaces, and puts two newlines
                    // before each [INFO] marker before converting the text to bytes.
                    var bData = ByteUtils.StringToBytes(log.LogText.Replace("\\n", "").Replace("\\r", "").Replace("\\", "").Replace(" ", "").Replace("[INFO]", "\n\n[INFO]"));
                    if (resultData == null)
                    {
                        resultData = bData;
                    }
                    else
                    {
                        resultData = EscCommandUtil.byteMerger(resultData, bData);
                    }
                }

            }
            return resultData;
        }

        public void CleanLog(DateTime endDate)
        {
            EftLogService.RemoveExpiredLogs(endDate);
        }
    }
}
