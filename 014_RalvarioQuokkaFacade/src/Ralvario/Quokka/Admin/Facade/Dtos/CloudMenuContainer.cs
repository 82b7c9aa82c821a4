using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// Carries one cloud menu version as a set of record lists, each of which gets stamped with
    /// Version by mapVersion.
    /// </summary>
    public class CloudMenuContainer
    {
        /// <summary>
        /// Version is copied onto the MenuVersion of every record by mapVersion, so set it before
        /// calling that method.
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 菜单ID
        /// </summary>
        public long MenuId { get; set; }
        /// <summary>
        /// 菜单名称
        /// </summary>   
        public string MenuDisplayName { get; set; }
        /// <summary>
        /// 菜单描述
        /// </summary>
        public string MenuDescription { get; set; }
        /// <summary>
        /// 生效时间
        /// </summary>
        public DateTime EffectiveTime { get; set; }

        /// <summary>
        /// 菜单数据整体大小
        /// </summary>
        public int TotalSize { get; set; }

        /// <summary>
        /// 菜单图组信息
        /// </summary>
        public List<MenuGroup> MenuGroupList { get; set; }
        /// <summary>
        /// 菜单图组对应菜类信息
        /// </summary>
        public List<MenuGroupLinkCategory> MenuGroupLinkCategoryList { get; set; }
        /// <summary>
        /// 菜类信息
        /// </summary>
        public List<MenuCategory> CategoryList { get; set; }
        /// <summary>
        /// 菜单图组对应时段
        /// </summary>
        public List<MenuGroupTimes> MenuGroupTimesList { get; set; }

        /// <summary>
        /// 菜类链接菜品信息
        /// </summary>
        public List<CategoryMenuItem> CategoryMenuItemList { get; set; }

        /// <summary>
        /// 菜品信息
        /// </summary>
        public List<MenuItem> MenuItemList { get; set; }
        /// <summary>
        /// 子项菜单头信息
        /// </summary>
        public List<SubmenuLinkHead> SubMenuLinkHeadList { get; set; }

        /// <summary>
        /// 子项菜单信息
        /// </summary>
        public List<SubmenuLinkDetail> SubMenuLinkDetailList { get; set; }

        /// <summary>
        /// 子项分组
        /// </summary>
        public List<SubItemGroup> SubItemGroupList { get; set; }
        /// <summary>
        /// 备注组
        /// </summary>
        public List<InstructionLinkGroup> InstructionLinkGroupList { get;set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        public List<InstructionLink> InstructionLinkList { get; set; }
        /// <summary>
        /// 菜品关系信息
        /// </summary>
        public List<MenuItemRelation> MenuItemRelationList { get; set; }
        /// <summary>
        /// 菜类
        /// </summary>
        public List<Course> CourseList { get; set; }
        /// <summary>
        /// 收银分类
        /// </summary>
        public List<ItemGroup> ItemGroupList { get; set; }
        /// <summary>
        /// 菜类备注组
        /// </summary>
        public List<PresetNoteGroup> PresetNoteGroupList { get; set; }
        /// <summary>
        /// 菜类备注
        /// </summary>
        public List<PresetNotes> PresetNotesList { get; set; }
        /// <summary>
        /// 菜图配料信息
        /// </summary>
        public List<IngredientsInfo> IngredientsList { get; set; }

        /// <summary>
        /// 菜品标签
        /// </summary>
        public List<ItemTag> ItemTagList { get; set; }

        /// <summary>
        /// 菜品标签关系表
        /// </summary>
        public List<MenuItemTag> MenuItemTagList { get; set; }

        /// <summary>
        /// Stamps Version onto the MenuVersion of every record in every list. Afterwards no list is
        /// null: a missing list becomes an empty one. Calling it again is harmless and just
        /// restamps the current Version. If Version is null, null is what gets stamped.
        /// </summary>
        public void mapVersion(){
            // Null lists are swapped for empty ones so the loop below never throws, and so callers
            // can use every list without null checks afterwards.
            if (MenuGroupList== null)
            {
                MenuGroupList = new List<MenuGroup>();
            }
            foreach (var bpg in MenuGroupList)
            {
                bpg.MenuVersion = this.Version;
            }
            if (MenuGroupLinkCategoryList == null)
            {
                MenuGroupLinkCategoryList = new List<MenuGroupLinkCategory>();
            }
            foreach (var bpf in MenuGroupLinkCategoryList)
            {
                bpf.MenuVersion = this.Version;
            }
            if (CategoryList == null)
            {
                CategoryList = new List<MenuCategory>();
            }
            foreach (var bd in CategoryList)
            {
                bd.MenuVersion = this.Version;
            }
            if (MenuGroupTimesList == null)
            {
                MenuGroupTimesList = new List<MenuGroupTimes>();
            }
            foreach (var bpe in MenuGroupTimesList)
            {
                bpe.MenuVersion = this.Version;
            }
            if (CategoryMenuItemList == null)
            {
                CategoryMenuItemList = new List<CategoryMenuItem>();
            }
            foreach (var bc in CategoryMenuItemList)
            {
                bc.MenuVersion = this.Version;
            }

            // Records are stamped one by one, so a record that appears in two lists (or twice in
            // one) simply gets the same value again.
            if (MenuItemList == null)
            {
                MenuItemList = new List<MenuItem>();
            }
            foreach (var ad in MenuItemList)
            {
                ad.MenuVersion = this.Version;
            }
            if (SubMenuLinkHeadList == null)
            {
                SubMenuLinkHeadList = new List<SubmenuLinkHead>();  
            }
            foreach (var be in SubMenuLinkHeadList)
            {
                be.MenuVersion = this.Version;
            }
            if (SubMenuLinkDetailList == null)
            {
                SubMenuLinkDetailList = new List<SubmenuLinkDetail>();
            }
            foreach (var bf in SubMenuLinkDetailList)
            {
                bf.MenuVersion = this.Version;
            }
            if (SubItemGroupList == null)
            {
                SubItemGroupList = new List<SubItemGroup>();
            }
            foreach (var bg in SubItemGroupList)
            {
                bg.MenuVersion = this.Version;
            }

            // The instruction groups and the instruction links are separate lists, and each needs
            // its own stamp.
            if (InstructionLinkGroupList == null)
            {
                InstructionLinkGroupList = new List<InstructionLinkGroup>();
            }
            foreach (var bf in InstructionLinkGroupList)
            {
                bf.MenuVersion = this.Version;
            }
            if (InstructionLinkList == null)
            {
                InstructionLinkList = new List<InstructionLink>();
            }
            foreach (var bf in InstructionLinkList)
            {
                bf.MenuVersion = this.Version;
            }
            if (MenuItemRelationList == null)
            {
                MenuItemRelationList = new List<MenuItemRelation>();
            }
            foreach (var bh in MenuItemRelationList)
            {
                bh.MenuVersion = this.Version;
            }
            if (CourseList== null)
            {
                CourseList = new List<Course>();
            }
            foreach (var be in CourseList)
            {
                be.MenuVersion = this.Version;
            }
            if (ItemGroupList == null)
            {
                ItemGroupList = new List<ItemGroup>();
            }
            foreach (var bi in ItemGroupList)
            {
                bi.MenuVersion = this.Version;
            }
            if (PresetNoteGroupList == null)
            {
                PresetNoteGroupList = new List<PresetNoteGroup>();
            }
            foreach (var bj in PresetNoteGroupList)
            {
                bj.MenuVersion = this.Version;
            }
            if (PresetNotesList == null)
            {
                PresetNotesList = new List<PresetNotes>();
            }
            foreach (var bp in PresetNotesList)
            {
                bp.MenuVersion = this.Version;
            }
            // Tags and tag links are stamped like the rest, so every record in the container
            // carries one and the same version.
            if (ItemTagList == null)
            {
                ItemTagList = new List<ItemTag>();
            }
            foreach (var bf in ItemTagList)
            {
                bf.MenuVersion = Version;
            }
            if (MenuItemTagList == null)
            {
                MenuItemTagList = new List<MenuItemTag>();
            }
            foreach (var bf in MenuItemTagList)
            {
                bf.MenuVersion = this.Version;
            }
            if (IngredientsList == null)
            {
                IngredientsList = new List<IngredientsInfo>();
            }
            foreach (var bk in IngredientsList)
            {
                bk.MenuVersion = this.Version;
            }
        }
    }
}
