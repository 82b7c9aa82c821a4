/*
 * Holds the names of menu sync steps as string constants, each value being a readable form of its
 * constant name. The class has no other members, so steps are referenced through MenuConstants
 * without creating an instance.
 */
namespace Ralvario.Quokka.Facade.MenuSync
{
    /// <summary>
    /// The only members are the compile-time constants below.
    /// </summary>
    public class MenuConstants
    {
        #region 步骤
        /// <summary>
        /// The constant is referenced as STEP_ROOLBACK, while its string value is RollbackMenu.
        /// </summary>
        public const string STEP_ROOLBACK = "RollbackMenu";
        /// <summary>
        /// Like STEP_ROOLBACK, this constant has no summary. Its value names the step that changes
        /// effective time.
        /// </summary>
        public const string STEP_CHANGE_EFFECTIVE_TIME = "ChangeEffectiveTime";
        /// <summary>
        /// 初始化
        /// </summary>
        public const string STEP_INIT = "Init";
        /// <summary>
        /// 下载菜谱
        /// </summary>
        public const string STEP_DOWNLOADJSON = "DownloadJson";
        /// <summary>
        /// 准备本地附加数据
        /// </summary>
        public const string STEP_PREPARE_LOCAL_EXTRA_DATA = "PrepareLocalExtraData";
        /// <summary>
        /// 处理菜谱数据
        /// </summary>
        public const string STEP_HANDLE_DEAL_METHOD = "HandleDealMethod";
        /// <summary>
        /// 确认菜谱更新
        /// </summary>
        public const string STEP_CONFIRM_MENU_UPDATE = "ConfirmMenuUpdate";
        /// <summary>
        /// 备份老菜谱
        /// </summary>
        public const string STEP_BACKUP_MENUS = "BackupMenus";
        /// <summary>
        /// 准备新菜谱
        /// </summary>
        public const string STEP_ADDPREPARE_MENUS = "AddPrepareMenus";
        /// <summary>
        /// 下载菜谱图片
        /// </summary>
        public const string STEP_PIC_DOWNLOAD_COMPLETE = "PicDownloadComplete";
        #endregion 步骤

    }
}
