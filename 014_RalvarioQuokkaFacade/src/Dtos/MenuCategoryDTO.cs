/*
 * Describes one menu category for a client: its code, parent group, sort position, border colour,
 * time windows, localized name and choice limits.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
	public class MenuCategoryDTO
    {
        public string Code { get; set; }

        public List<MenuGroupTimeSampleDTO> MenuGroupTimeList { get; set; }

        public string MenuGroupCode { get; set; }

        public int OrderIndex { get; set; }

        public string BorderColor { get; set; }

        /// <summary>
        /// Obsolete only raises compiler warnings where these are used in code. JSON serialization
        /// still reads and writes them.
        /// </summary>
        [Obsolete("暂保留兼容客户端")]
        public string Category { get; set; }
        [Obsolete("暂保留兼容客户端")]
        public string Category1 { get; set; }
        [Obsolete("暂保留兼容客户端")]
        public string Category2 { get; set; }
        [Obsolete("暂保留兼容客户端")]
        public string Category3 { get; set; }

        public string CultureCategory { get; set; }
        /// <summary>
        /// Plain ints that default to 0 when absent. This class does not enforce that the minimum
        /// is at most the maximum.
        /// </summary>
        public int MinimumChoiceQty { get; set; }
        public int MaximumChoiceQty { get; set; }
    }
}
