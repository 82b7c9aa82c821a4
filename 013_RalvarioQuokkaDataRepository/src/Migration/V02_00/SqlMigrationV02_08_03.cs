/*
 * Adds nine columns to each of the MenuItem, back_MenuItem and pre_MenuItem tables: a Recommended
 * flag that defaults to 0 and four numbered pairs of PricePictureN and PricePictureCloudAddrN text
 * columns. The class implements ISqlMigration through three methods: a fixed version tag, a list
 * of T-SQL batches for SQL Server, and a list of UpdateDbScript objects for SQLite. Both lists
 * walk the tables and columns in the same order. Adding a column therefore means adding it to both
 * methods, once per table, to keep the two databases matching.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// 增加价格牌图片字段
    /// </summary>
    public class SqlMigrationV02_08_03 : ISqlMigration
    {
        /// <summary>
        /// Returns this migration's fixed decimal version tag. The tags of the migrations in this
        /// folder rise in file order, from 208.12 here to 208.55 in SqlMigrationV02_09_04.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 208.12M;
        }

        /// <summary>
        /// Returns 27 T-SQL batches, nine per table, each adding one column. Every batch first
        /// looks the column up in INFORMATION_SCHEMA.COLUMNS by table and column name, and runs its
        /// ALTER TABLE only when no row is found. Running the list against a database that already
        /// has some of these columns therefore adds just the rest instead of failing.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            // Each entry is a complete IF ... BEGIN ... END batch on its own, and the list order
            // fixes the order in which the columns are added to each table.
            var sqlList = new List<string>();


            // Recommended is NOT NULL with Default 0. When SQL Server adds a NOT NULL column that
            // has a default, it fills existing rows with that default, so every row already in the
            // table ends up with 0. Without the default, the ALTER would fail on any non-empty
            // table.
            var _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'Recommended'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [Recommended] bit NOT NULL Default 0;
END;
";
            sqlList.Add(_sql);


            // Picture columns are nullable nvarchar(1000) with no default, so existing rows get
            // NULL and the column can be added to a populated table without supplying a value.
            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePicture1'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePicture1] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            // Each PricePictureCloudAddrN column follows its PricePictureN column with the same
            // type, forming one numbered pair; the pattern repeats for numbers 1 to 4.
            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr1'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePictureCloudAddr1] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePicture2'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePicture2] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr2'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePictureCloudAddr2] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);





            // Pairs 3 and 4 are built exactly like pairs 1 and 2, differing only in the number
            // suffix.
            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePicture3'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePicture3] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr3'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePictureCloudAddr3] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);



            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePicture4'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePicture4] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr4'  ) 
BEGIN 
ALTER TABLE [dbo].[MenuItem] ADD [PricePictureCloudAddr4] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);



            // back_MenuItem receives the same nine columns, with the same types and in the same
            // order as MenuItem. Its guard filters on the back_MenuItem name, so each table's
            // columns are checked independently, and one table being up to date does not skip
            // another.
            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'Recommended'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [Recommended] bit NOT NULL Default 0;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePicture1'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePicture1] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr1'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePictureCloudAddr1] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePicture2'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePicture2] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr2'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePictureCloudAddr2] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);





            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePicture3'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePicture3] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr3'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePictureCloudAddr3] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);



            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePicture4'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePicture4] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr4'  ) 
BEGIN 
ALTER TABLE [dbo].[back_MenuItem] ADD [PricePictureCloudAddr4] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);








            // pre_MenuItem is the third copy of the same nine batches, again checked only against
            // its own table name.
            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'Recommended'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [Recommended] bit NOT NULL Default 0;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePicture1'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePicture1] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr1'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePictureCloudAddr1] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePicture2'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePicture2] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr2'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePictureCloudAddr2] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);





            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePicture3'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePicture3] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr3'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePictureCloudAddr3] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);



            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePicture4'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePicture4] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            _sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_MenuItem' AND [COLUMN_NAME] = 'PricePictureCloudAddr4'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_MenuItem] ADD [PricePictureCloudAddr4] nvarchar(1000) NULL;
END;
";
            sqlList.Add(_sql);


            // The returned list holds the MenuItem, back_MenuItem and pre_MenuItem batches in that
            // order.
            return sqlList;
        }

        /// <summary>
        /// Returns 27 UpdateDbScript objects mirroring the SQL Server list. The constructor records
        /// the script kind (AddColumn) together with the table and column names, and the SQL text
        /// is set afterwards through the script field. Unlike the SQL Server batches, these ALTER
        /// statements carry no existence check of their own. The names stored on each object are
        /// the only place outside the SQL text where the target column appears.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql()
        {
            var sqls = new List<UpdateDbScript>();




            // SQLite refuses to add a NOT NULL column unless it has a non-null default, so DEFAULT
            // 0 is required here; it also sets existing rows to 0. SQLite has no boolean type, so
            // the flag that is bit on SQL Server is stored as INTEGER.
            var _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "Recommended");
            _sql.script = @"
ALTER table MenuItem add COLUMN Recommended INTEGER DEFAULT 0 NOT NULL;
";
            sqls.Add(_sql);


            // TEXT takes the place of nvarchar(1000). SQLite stores text of any length, so the
            // 1000-character limit of the SQL Server column does not exist on this side.
            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePicture1");

            _sql.script = @"
ALTER table MenuItem add COLUMN PricePicture1 TEXT NULL;
";
            sqls.Add(_sql);



            // The cloud-address column of each pair follows its picture column, matching the SQL
            // Server order.
            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePictureCloudAddr1");
            _sql.script = @"
ALTER table MenuItem add COLUMN PricePictureCloudAddr1 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePicture2");
            _sql.script = @"
ALTER table MenuItem add COLUMN PricePicture2 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePictureCloudAddr2");
            _sql.script = @"
ALTER table MenuItem add COLUMN PricePictureCloudAddr2 TEXT NULL;
";
            sqls.Add(_sql);




            // Pairs 3 and 4 repeat the same two-statement pattern.
            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePicture3");
            _sql.script = @"
ALTER table MenuItem add COLUMN PricePicture3 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePictureCloudAddr3");
            _sql.script = @"
ALTER table MenuItem add COLUMN PricePictureCloudAddr3 TEXT NULL;
";
            sqls.Add(_sql);


            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePicture4");
            _sql.script = @"
ALTER table MenuItem add COLUMN PricePicture4 TEXT NULL;
";
            sqls.Add(_sql);


            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "MenuItem", "PricePictureCloudAddr4");
            _sql.script = @"
ALTER table MenuItem add COLUMN PricePictureCloudAddr4 TEXT NULL;
";
            sqls.Add(_sql);








            // Here Recommended is declared as bit rather than INTEGER. SQLite accepts any type
            // name, and by its affinity rules bit gets NUMERIC affinity, so the default 0 is
            // stored as the integer 0, just as in MenuItem's INTEGER column. NOT NULL with DEFAULT
            // 0 again lets the column be added to a table that already has rows.
            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "Recommended");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN Recommended bit NOT NULL DEFAULT 0;
";
            sqls.Add(_sql);


            // The back_MenuItem picture pairs use the same TEXT NULL definitions as MenuItem's.
            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePicture1");

            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePicture1 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePictureCloudAddr1");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePictureCloudAddr1 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePicture2");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePicture2 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePictureCloudAddr2");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePictureCloudAddr2 TEXT NULL;
";
            sqls.Add(_sql);




            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePicture3");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePicture3 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePictureCloudAddr3");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePictureCloudAddr3 TEXT NULL;
";
            sqls.Add(_sql);


            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePicture4");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePicture4 TEXT NULL;
";
            sqls.Add(_sql);


            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "back_MenuItem", "PricePictureCloudAddr4");
            _sql.script = @"
ALTER table back_MenuItem add COLUMN PricePictureCloudAddr4 TEXT NULL;
";
            sqls.Add(_sql);








            // pre_MenuItem repeats the back_MenuItem definitions, including the bit declaration
            // for Recommended.
            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "Recommended");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN Recommended bit NOT NULL DEFAULT 0;
";
            sqls.Add(_sql);


            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePicture1");

            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePicture1 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePictureCloudAddr1");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePictureCloudAddr1 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePicture2");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePicture2 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePictureCloudAddr2");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePictureCloudAddr2 TEXT NULL;
";
            sqls.Add(_sql);




            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePicture3");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePicture3 TEXT NULL;
";
            sqls.Add(_sql);



            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePictureCloudAddr3");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePictureCloudAddr3 TEXT NULL;
";
            sqls.Add(_sql);


            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePicture4");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePicture4 TEXT NULL;
";
            sqls.Add(_sql);


            _sql = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "pre_MenuItem", "PricePictureCloudAddr4");
            _sql.script = @"
ALTER table pre_MenuItem add COLUMN PricePictureCloudAddr4 TEXT NULL;
";
            sqls.Add(_sql);

            // The list ends up in the same table and column order that GetSqlServerSql returns,
            // with nine scripts per table.
            return sqls;
        }
    }
}
