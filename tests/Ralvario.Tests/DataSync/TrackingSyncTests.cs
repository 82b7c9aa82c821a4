using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using Dapper;
using Ninject;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Settings;
using Ralvario.Quokka.Facade.Sync;
using Xunit;

namespace Ralvario.Tests.DataSync
{
    public class TrackingSyncTests
    {
        [Fact]
        public void ABranchAndTheTrackingCentreExchangeRowsAndACommand()
        {
            // The centre: the built server started as a process with DeployType Cloud, on a free port
            // and a database of its own.
            using var centre = new BuiltServer(settings: shipped => shipped.Replace("\"DeployType\": \"Merchant\"", "\"DeployType\": \"Cloud\""));
            using var db = new SQLiteConnection($"Data Source={Path.Combine(centre.Dir, "quokka.db")}");

            // The branch: this process, its organisation setting holding the system token.
            var kernel = TestDb.Program();
            OrgSettingManager.AddOrgSetting("m1", "b1", "token-b1", SysDeployModelEnum.LocalServerNormal);
            OrgSettingManager.InitBranchContexts();
            var (merchant, branch, url) = (QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId, QuokkaStaticConfig.Settings.TrackingServerUrl);
            (QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId, QuokkaStaticConfig.Settings.TrackingServerUrl) = ("m1", "b1", centre.Url);
            try
            {
                // On the centre: the branch's setting with its token, and a command to send its table sets.
                db.Execute("INSERT INTO organizationsetting(MerId,BranId,EncryptSystemToken,Live,SysDeployModel,EnableServer) VALUES('m1','b1',@Token,1,1,1)", new { Token = DesHelper.DesEncrypt("token-b1") });
                db.Execute("INSERT INTO commandcontrol(BuzId,CommandType,Command,Version,Status,StopFlag,TMerchantId,TBranchId) VALUES(31,1,'tableset','1',0,0,'m1','b1')");

                var tables = kernel.Get<TableSetSetupFacade>();
                Assert.True(tables.Add(new TableSetDTO { TableNo = "T31", Description = "Terrace", PageFlag = 1 }).Result);
                // What the branch's tracking jobs do: the command, the table's rows recorded, the push.
                var init = kernel.Get<InitializeSyncFacade>();
                init.InitTable();
                Assert.Equal(1, db.QueryFirst<int>("SELECT Status FROM commandcontrol WHERE BuzId=31"));
                init.InitExcute();
                var tracking = kernel.Get<TrackingSyncFacade>();
                tracking.PushTrackSync();
                Assert.Contains("Terrace", db.QueryFirst<string>("SELECT RowsData FROM trackingsync WHERE DataId='T31' AND TBranchId='b1'"));

                // A row put on the centre for the branch is pulled and, five seconds on, written there.
                db.Execute("INSERT INTO tableset(TableNo,Description,PageFlag,TMerchantId,TBranchId) VALUES('T32','Garden',1,'m1','b1')");
                db.Execute("INSERT INTO trackingsource(BuzId,TableName,TableId,DataId,OperateType,OperateAt,SyncStatus,FailCount,TMerchantId,TBranchId) VALUES(32,'tableset','TableNo','T32',0,@Now,0,0,'m1','b1')", new { Now = DateTime.UtcNow });
                Assert.True(tracking.PullSyncData());
                Thread.Sleep(6000);
                tracking.CommitTrackingSync(2000);
                Assert.Equal("Garden", tables.GetTableSetDTO("T32").Description);
                Assert.Equal(1, db.QueryFirst<int>("SELECT SyncStatus FROM trackingsource WHERE BuzId=32"));
            }
            finally
            {
                (QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId, QuokkaStaticConfig.Settings.TrackingServerUrl) = (merchant, branch, url);
            }
        }
    }
}
