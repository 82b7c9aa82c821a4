/*
 * Gathers what is attached to one menu item: instruction groups, relations between instruction
 * levels and notes. ExistRelateRule tells whether relation rules exist.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuItemRelateDTO
    {
        public MenuItemRelateDTO()
        {
            // Instruction groups and notes start as empty lists, while InstructionRelations is not
            // initialized and stays null until a caller assigns it.
            InstructionGroupList = new List<InstructionlinkGroupDTO>();
            MenuNoteList = new List<MenuItemNoteDTO>();
        }

        public string ItemCode { get; set; }

        /// <summary>
        /// 是否存在说明关联规则
        /// </summary>
        public bool ExistRelateRule { get; set; }

        /// <summary>
        /// 进入菜品的书参列表
        /// </summary>
        public IList<InstructionlinkGroupDTO> InstructionGroupList { get; set; }

        /// <summary>
        /// 子级参数的关联表
        /// </summary>
        public IList<InstructionRelationDTO> InstructionRelations { get; set; }

        /// <summary>
        /// 菜品说明
        /// </summary>
        public IList<MenuItemNoteDTO> MenuNoteList { get; set; }
    }
}
