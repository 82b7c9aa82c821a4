/*
 * Produces and ships database backup scripts. GenerateDBScript reads a comma-separated table list
 * from the "backup_db_script_tables" parameter, collects each table's script lines from
 * IDBScriptService and writes them all to one .sql file named after the merchant, branch and day.
 * UploadScript sends every .sql file in that folder to S3 and deletes each file whose upload
 * returned a remote name. UploadScript builds its key from RequestContext, so the merchant and
 * branch must be set before it is called.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Text;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Service.core.Application;
using Ralvario.Infrastructure.Common.Entities;
using System.IO;
using Ralvario.Kangaroo.Sync.Service.Application;

namespace Ralvario.Kangaroo.sync.Facade.core.DBScript
{
    public class DBScriptFacade
    {
        [Inject]
        public IDBScriptService DBScriptService { get; set; }

        [Inject]
        public IFileUploadService FileUploadService { get; set; }

        [Inject]
        public ISysParameterService SysParameterService { get; set; }

        public void GenerateDBScript()
        {
            try
            {
                var scripts = new List<string>();
                var config = SysParameterService.GetById("backup_db_script_tables");
                // With no parameter, or an empty value, nothing is written and no file is created.
                if (config == null || string.IsNullOrEmpty(config.ParamValue))
                {
                    LogHelper.Info("未维护需要备份的表");
                    return;
                }
                // Table names are passed exactly as split, so a list like "a, b" sends " b" with
                // its leading space.
                foreach (var item in config.ParamValue.Split(','))
                {
                    var temp = DBScriptService.GenerateScript(item);
                    if (temp != null && temp.Count > 0)
                    {
                        scripts.AddRange(temp);
                    }
                }

                if (!Directory.Exists("C:\\local_server_script"))
                {
                    Directory.CreateDirectory("C:\\local_server_script");
                }

                // The name repeats within a day and the writer opens with append set to false, so
                // the noon run overwrites the midnight file of the same day unless that file was
                // uploaded and deleted in between.
                var path = $"C:\\local_server_script\\{GenerateScriptFileName()}";
                StreamWriter write = new StreamWriter(path, false, Encoding.Default);
                scripts.ForEach(p =>
                {
                    write.WriteLine(p);
                });
                write.Close();

                LogHelper.Info("生成insert脚本成功，路径：" + path);
               
            }
            catch (Exception ex)
            {
                LogHelper.Error("生成insert脚本失败", ex);               
            }           
        }

        /// <summary>
        /// Merchant 12 and branch 3 give "12_3_" followed by a two-digit year, month and day and
        /// ".sql". The invariant culture keeps the digits independent of the machine's locale.
        /// </summary>
        private string GenerateScriptFileName()
        {
            var date = DateTime.Now;
            var printDate = date.ToString("yyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            return $"{KangarooConfig.MerchantId}_{ KangarooConfig.BranchId}_{printDate}.sql";
        }

        public void UploadScript()
        {
            if (!Directory.Exists("C:\\local_server_script"))
            {
                return;
            }
            string key = $"dbscript/{StaticConfig.Environment.ToString()}/{RequestContext.MerchantId}/{RequestContext.BranchId}";
            DirectoryInfo directoryInfo = new DirectoryInfo("C:\\local_server_script");
            foreach (var item in directoryInfo.GetFiles())
            {
                if (!item.Name.EndsWith(".sql"))
                {
                    continue;
                }

                // A null or empty remote name leaves the file on disk, so it is tried again on the
                // next call.
                string remoteFileName = FileUploadService.SendFileToS3(item.FullName, key, item.Name);
                if (!string.IsNullOrEmpty(remoteFileName))
                {
                    item.Delete();
                }
            }
        }
    }
}
