using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 备注分组，主键 NoteGroupCode，名称有四种语言
    /// </summary>
    [TableName("PresetNoteGroup")]
    public class PresetNoteGroup : AbstractBaseEntity
    {
        /// <summary>
        /// 分组编码
        /// </summary>
        [IdField]
        public string NoteGroupCode { get; set; }

        /// <summary>
        /// 名称（第一语言）
        /// </summary>
        public string NoteGroupName1 { get; set; }

        public string NoteGroupName2 { get; set; }

        public string NoteGroupName3 { get; set; }

        public string NoteGroupName4 { get; set; }

        /// <summary>
        /// 处理方式
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本
        /// </summary>
        public string MenuVersion { get; set; }

        /// <summary>
        /// 当前请求语言的名称，空时回退到 NoteGroupName1
        /// </summary>
        public string CultureNoteGroupName
        {
            get { return CultureText.Pick(NoteGroupName1, NoteGroupName2, NoteGroupName3, NoteGroupName4); }
        }
    }
}
