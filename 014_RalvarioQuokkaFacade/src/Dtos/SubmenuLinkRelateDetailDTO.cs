using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Recursive choice node. Items holds children of the same type, so choices can nest to any
    /// depth, and each level carries its own choice limits.
    /// </summary>
    public class SubmenuLinkRelateDetailDTO : MenuItemDTO
    {

        /// <summary>
        /// 幼儿套餐，true：可以选择 false：不能选择
        /// </summary>

        public bool ChoiceItem { get; set; }
        /// <summary>
        /// 是否是幼儿套餐的最大收费项目 true:是 false:不是
        /// </summary>

        public bool MaximunCharge { get; set; }
        /// <summary>
        /// 选中的数量
        /// </summary>

        public int NumberOfChoice { get; set; }

        /// <summary>
        /// 强制选择最小数量
        /// </summary>

        public int MinNumberOfChoice { get; set; }
        /// <summary>
        /// 自定义子描述1
        /// </summary>
        public string SubDescription1 { get; set; }
        /// <summary>
        /// 自定义子描述2
        /// </summary>
        public string SubDescription2 { get; set; }
        public IList<SubmenuLinkRelateDetailDTO> Items { get; set; }
        public IEnumerable<InstructionLinkDTO> InstructionList { get; set; }

    }
}
