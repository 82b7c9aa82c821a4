/*
 * Defines the migration at version 100.1107, and GetSqlServerSql returns one SQL Server script.
 * The script widens PicturePath and adds PictureCloudAddr on MenuItem and PictureMeta. It also
 * resizes three drawer-number columns to nvarchar(4). For TyroReconcilTransaction, TyroReport,
 * EftMachinePair and TyroReconciliation, it copies each MerchantID value into a new int column,
 * MerID.
 */
using System.Collections.Generic;


namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_11_07Basic : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // As a decimal it sorts after 100.1106 and before 100.1108.
            return 100.1107m;
        }

        public IList<string> GetSqlServerSql()
        {
            // One entry holds the whole script, so every block in it is sent in a single string.
            return new List<string>
            {
                Initial1011SQL(),
            };
        }

        /// <summary>
        /// The drawer-number ALTERs have no guard and run every time, so they can fail if existing
        /// values are longer than 4 characters. MerID is added and filled from MerchantID before
        /// MerchantID is dropped.
        /// </summary>
        private string Initial1011SQL()
        {
            // The PicturePath widening sits inside the PictureCloudAddr guard, so it runs only on
            // the run that adds that column. Each copy UPDATE goes through EXEC so that it is
            // compiled only when it runs, after MerID has been added. Written directly, the script
            // would fail to compile on a database whose table still lacks MerID. WHERE MerID IS
            // NULL keeps any MerID already set, so a row with MerchantID 42 and no MerID ends with
            // MerID 42. Once MerchantID is gone, its IF EXISTS block is skipped on later runs.
            return @" 
	IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'MenuItem' AND[COLUMN_NAME] = 'PictureCloudAddr')
BEGIN
	Alter table MenuItem alter column PicturePath nvarchar(1000) null
	Alter table MenuItem add PictureCloudAddr nvarchar(1000) null
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'PictureMeta' AND[COLUMN_NAME] = 'PictureCloudAddr')
BEGIN
	Alter table PictureMeta alter column PicturePath nvarchar(1000) null
	Alter table PictureMeta add PictureCloudAddr nvarchar(1000) null
END

alter table DrawerDevice alter column DrawerNo nvarchar(4) NOT NULL
alter table PrinterDevice alter column DefaultDrawerNo nvarchar(4)
alter table MachineID alter column DefaultDrawerNo nvarchar(4)

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'TyroReconcilTransaction' AND[COLUMN_NAME] = 'MerID')
BEGIN
	Alter table TyroReconcilTransaction add MerID int null
END

IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'TyroReconcilTransaction' AND[COLUMN_NAME] = 'MerchantID')
BEGIN
	EXEC('UPDATE TyroReconcilTransaction SET MerID = MerchantID WHERE MerID IS NULL')
	Alter table TyroReconcilTransaction drop column MerchantID
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'TyroReport' AND[COLUMN_NAME] = 'MerID')
BEGIN
	Alter table TyroReport add MerID int null
END


IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'TyroReport' AND[COLUMN_NAME] = 'MerchantID')
BEGIN
	EXEC('UPDATE TyroReport SET MerID = MerchantID WHERE MerID IS NULL')
	Alter table TyroReport drop column MerchantID
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'EftMachinePair' AND[COLUMN_NAME] = 'MerID')
BEGIN
	Alter table EftMachinePair add MerID int null
END

IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'EftMachinePair' AND[COLUMN_NAME] = 'MerchantID')
BEGIN
	EXEC('UPDATE EftMachinePair SET MerID = MerchantID WHERE MerID IS NULL')
	Alter table EftMachinePair drop column MerchantID
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'TyroReconciliation' AND[COLUMN_NAME] = 'MerID')
BEGIN
	Alter table TyroReconciliation add MerID int null
END


IF EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'TyroReconciliation' AND[COLUMN_NAME] = 'MerchantID')
BEGIN
	EXEC('UPDATE TyroReconciliation SET MerID = MerchantID WHERE MerID IS NULL')
	Alter table TyroReconciliation drop column MerchantID
END
";
        }
    }
}
