/*
 * Schema step for version 100.0801 that returns one guarded script adding two integer columns to
 * MachineID and two to Profile. All four are NOT NULL with default 0, so existing rows read 0
 * after the upgrade. Each ALTER is skipped when INFORMATION_SCHEMA.COLUMNS already lists the
 * column, so a re-run changes nothing.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration;

public class SqlMigrationV01_00_08_01KDS : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        // The four decimal places put 100.0801 after 100.08 and before 100.09.
        return 100.0801m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>
        {
            InitialKDSSQL()
        };
    }

    private string InitialKDSSQL()
    {
        var sql = @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'MachineID' AND[COLUMN_NAME] = 'DefaultKitchenScreen')
BEGIN
	ALTER TABLE[MachineID] add DefaultKitchenScreen int not null default(0)
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'AutoSendJobListToScreen')
BEGIN
	ALTER TABLE[Profile] add AutoSendJobListToScreen int not null default(0)
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'Profile' AND[COLUMN_NAME] = 'KitchenScreenReminderTime')
BEGIN
	ALTER TABLE[Profile] add KitchenScreenReminderTime int not null default(0)
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'MachineID' AND[COLUMN_NAME] = 'MachineType')
BEGIN
	ALTER TABLE[MachineID] add MachineType int not null default(0)
END
";
        return sql;
    }
}
