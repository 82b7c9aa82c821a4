/*
 * Exercises data services through program kernels from TestDb.Program in three areas. Tables are
 * locked and released per machine. Language slots saved through the admin parameters change the
 * culture mapping in QuokkaStaticConfig.LanguageCondSettings. A client device id is bound to a
 * terminal of a given machine type. Each test checks its results both through the returned values
 * and by reading rows or caches back.
 */
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Data;
using Xunit;

namespace Ralvario.Tests.Data
{
    public class DataTests
    {
        [Fact]
        public void ATableIsHeldByOneMachineAtATime()
        {
            var locker = TestDb.Program().Get<TableSetLockerFacade>();
            var tables = TestDb.Program().Get<ITableSetService>();

            // POS-A takes table 1, and POS-B is refused while POS-A holds it.
            Assert.True(locker.LockTableSet("1", "POS-A").Result);
            Assert.False(locker.LockTableSet("1", "POS-B").Result);
            // A machine that locks another table lets go of the one it held.
            Assert.True(locker.LockTableSet("2", "POS-A").Result);
            // The locker's name is read back through ITableSetService; an empty or null name means
            // the table is free.
            Assert.True(string.IsNullOrEmpty(tables.GetById("1").TableLockerName));
            Assert.True(locker.LockTableSet("1", "POS-B").Result);

            // Another machine's release keeps the lock unless forced.
            locker.ReleaseTableSet("2", "POS-B", false);
            Assert.Equal("POS-A", tables.GetById("2").TableLockerName);
            // With force set, POS-B can release a lock that POS-A holds.
            Assert.True(locker.ReleaseTableSet("2", "POS-B", true).Result);
            Assert.True(string.IsNullOrEmpty(tables.GetById("2").TableLockerName));
            // Releasing by machine frees every table POS-B holds, here table 1.
            Assert.True(locker.ReleaseTableSetsByMachine("POS-B").Result);
            Assert.True(string.IsNullOrEmpty(tables.GetById("1").TableLockerName));
        }

        [Fact]
        public void LanguageSlotsSavedByTheAdminSetTheCultureMapping()
        {
            var kernel = TestDb.Program();
            var admin = kernel.Get<SysParameterSetupFacade>();
            admin.UpdateParams(new SysParameterTypeDTO
            {
                ParamType = SysParamTypeEnum.MultiLanguageCond,
                Parameters = new List<SysParameterDTO> { new SysParameterDTO { ParamCode = "MULTI_LANG_INDEX2", ParamValue = "zh" } }
            });
            // The cache shows the saved value at once, with no reload.
            Assert.Equal("zh", kernel.Get<ISysParameterService>().GetFromCache("MULTI_LANG_INDEX2", SysParamTypeEnum.MultiLanguageCond).ParamValue);
            // A culture of zh-TW resolves to the slot holding "zh". A culture that matches no
            // slot, such as "fr", falls back to First.
            Assert.Equal(LanguageIndexEnum.language2, QuokkaStaticConfig.LanguageCondSettings.GetLangIndex("zh-TW"));
            Assert.Equal(LanguageIndexEnum.First, QuokkaStaticConfig.LanguageCondSettings.GetLangIndex("fr"));

            // The language group is replaced whole: a slot left out is gone.
            admin.UpdateParams(new SysParameterTypeDTO { ParamType = SysParamTypeEnum.MultiLanguageCond, Parameters = new List<SysParameterDTO>() });
            // The empty list removes slot 2, and zh-TW falls back to First again.
            Assert.Null(kernel.Get<ISysParameterService>().GetFromCache("MULTI_LANG_INDEX2", SysParamTypeEnum.MultiLanguageCond));
            Assert.Equal(LanguageIndexEnum.First, QuokkaStaticConfig.LanguageCondSettings.GetLangIndex("zh-TW"));
        }

        [Fact]
        public void ATerminalBindsToOneDeviceOfItsOwnType()
        {
            var machines = TestDb.Program().Get<IMachineService>();
            machines.Add(new Machine { MachineID = "KDS-T1", MachineType = MachineTypeEnum.KDS });
            machines.Add(new Machine { MachineID = "KDS-T2", MachineType = MachineTypeEnum.KDS });
            // KDS-OFF exists but is disabled, so it can never be bound.
            machines.Add(new Machine { MachineID = "KDS-OFF", MachineType = MachineTypeEnum.KDS, Disabled = true });

            // DEV-1 binds to KDS-T1, after which a lookup by device id and type finds that
            // terminal.
            Assert.True(machines.BindAndValidateClientUniqueID("KDS-T1", "DEV-1", "127.0.0.5", MachineTypeEnum.KDS).Result);
            Assert.Equal("KDS-T1", machines.GetMachineByClientUinqueID("DEV-1", MachineTypeEnum.KDS).MachineID);
            // A second device on an already bound terminal throws, while the failures below return
            // false.
            Assert.Throws<MessageException>(() => machines.BindAndValidateClientUniqueID("KDS-T1", "DEV-2", null, MachineTypeEnum.KDS));
            // KDS-T2 is a KDS, so a POS-type request fails; a disabled or unknown terminal fails
            // the same way.
            Assert.False(machines.BindAndValidateClientUniqueID("KDS-T2", "DEV-1", null, MachineTypeEnum.POS).Result);
            Assert.False(machines.BindAndValidateClientUniqueID("KDS-OFF", "DEV-1", null, MachineTypeEnum.KDS).Result);
            Assert.False(machines.BindAndValidateClientUniqueID("NO-SUCH", "DEV-1", null, MachineTypeEnum.KDS).Result);

            // The device moves to the second terminal; the first one is dropped.
            Assert.True(machines.BindAndValidateClientUniqueID("KDS-T2", "DEV-1", null, MachineTypeEnum.KDS).Result);
            // Moving DEV-1 deletes the KDS-T1 row itself, not just its binding.
            Assert.Null(machines.GetById("KDS-T1"));
            Assert.Equal("KDS-T2", machines.GetMachineByClientUinqueID("DEV-1", MachineTypeEnum.KDS).MachineID);
        }
    }
}
