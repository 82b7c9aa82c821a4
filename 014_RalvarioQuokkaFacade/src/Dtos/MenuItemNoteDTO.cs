/*
 * Carries one item note: CultureNotes holds the text for the current culture, next to an active
 * flag and two obsolete per-language fields.
 */
using System;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuItemNoteDTO
    {
        [Obsolete("暂保留多语言兼容前端")]
        public string Notes1 { get; set; }

        [Obsolete("暂保留多语言兼容前端")]
        public string Notes2 { get; set; }

        /// <summary>
        /// 状态启用
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// 当前Culture的菜品说明
        /// </summary>
        public string CultureNotes { get; set; }
    }
}
