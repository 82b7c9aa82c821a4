namespace Ralvario.Kangaroo.Sync.Common.Config
{
    /// <summary>
    /// Fixed values of the sync tool: table lists, batch size and the script-backup bucket.
    /// </summary>
    public class KangarooConstant
    {
        /// <summary>
        /// Credentials and bucket of the database-script backup upload.
        /// </summary>
        public static string ACCESS_KEY = "YOUR_AWS_ACCESS_KEY";
        public static string SECRET_KEY = "YOUR_AWS_SECRET_KEY";
        public static string BUCKET_NAME = "res.assets.example";

        /// <summary>
        /// 脚本备份表 (default of the backup_db_script_tables parameter)
        /// </summary>
        public const string BACKUP_TABLES = "course,drawerdevice,itemgrouptable,machineid,payment,picturemeta,presetnote,printcondition,printerdevice,printerdeviceitem,profile,holidaytable,sysparameter,tablepage,tableset,accessmenu,menu,usergrouptable,ingredientstable,instructionlink,instructionlinkgroup,category,menugrouptable,menuitem,menuItemrelation,presetnotegroup,subitemgroup,submenulinkdetail,submenulinkhead,CategoryMenuItem,MenuGroupLinkCategory";

        /// <summary>
        /// Tables the online menu is built from; their changes are synced first.
        /// </summary>
        public const string ONLINE_MENU_SYNC_TABLES = "Category,CategoryMenuItem,MenuGroupTable,MenuGroupLinkCategory,MenuGroupTimes,MenuItem,MenuItemRelation,MenuItemTag,ItemTag,InstructionLink,InstructionLinkGroup,SubItemGroup,SubMenuLinkHead,SubMenuLinkDetail,PresetNote,PresetNoteGroup,PriceTableConfig,menu,course";

        /// <summary>
        /// Tables of the online table plan.
        /// </summary>
        public const string ONLINE_TABLE_SYNC_TABLES = "tablepage,tableset";

        /// <summary>
        /// Most change logs read in one sync pass.
        /// </summary>
        public const int SyncItemCount_Pertime = 500;

        /// <summary>
        /// Local print-queue tables whose rows live minutes only: they get no sync trigger, and
        /// any trigger or log left from before is removed.
        /// </summary>
        public static readonly string[] SyncTriggerExcludeTables = { "printjob", "printertask" };
    }
}
