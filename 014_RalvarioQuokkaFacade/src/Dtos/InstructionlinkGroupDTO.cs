using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A group of instruction or link items. MinNumberOfChoice and MaxNumberOfChoice are plain ints
    /// with no check here, so a minimum above the maximum is not rejected. InstructionItems is null
    /// until it is set.
    /// </summary>
    public class InstructionlinkGroupDTO
    {
        /// <summary>
        /// 0=指示 1=关联
        /// </summary>
        public int Kind { get; set; }
        /// <summary>
        /// 指示菜组的代码
        /// </summary>
        public string SubGroupCode { get; set; }
        /// <summary>
        /// 指示菜组的名称
        /// </summary>
        [Obsolete("暂保留多语言兼容前端")]
        public string SubGroupName1 { get; set; }

        /// <summary>
        /// Obsolete members still serialize and bind. The attribute only raises compiler warnings
        /// where they are used in code.
        /// </summary>
        [Obsolete("暂保留多语言兼容前端")]
        public string SubGroupName2 { get; set; }
        /// <summary>
        /// 多语言分组名
        /// </summary>
        public string CultureSubGroupName { get; set; }

        /// <summary>
        /// 多选或者单选，2019.8.20 该属性已停用
        /// </summary>
        [Obsolete("已被MinNumberOfChoice和MaxNumberOfChoice替代，该属性停用")]
        public bool SingleChoice { get; set; }
        /// <summary>
        /// 最少可选数量
        /// </summary>
        public int MinNumberOfChoice { get; set; }
        /// <summary>
        /// 最多可选个数量
        /// </summary>
		public int MaxNumberOfChoice { get; set; }
        /// <summary>
        /// 支持菜品指示数量属性
        /// </summary>
        public bool PosSupportsQuantityLimit { get; set; }
        /// <summary>
        /// 支持菜品指示默认属性
        /// </summary>
        public bool PosSupportsDefaultSelection { get; set; }
        /// <summary>
        /// 指示菜单清单
        /// </summary>
        public IList<InstructionLinkDTO> InstructionItems { get; set; }
    }
}
