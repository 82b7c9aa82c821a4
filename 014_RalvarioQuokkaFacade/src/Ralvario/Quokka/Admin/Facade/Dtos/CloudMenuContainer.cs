/*
 * Holds one menu version's data as a set of separate entity lists: groups, categories, times,
 * items, submenus, notes, courses, tags and ingredients. mapVersion copies the container's Version
 * onto the MenuVersion of every row in each of these lists. It also replaces any null list with an
 * empty one, so every list is non-null afterwards. Set Version and fill the lists before calling
 * mapVersion. Rows added afterwards are not stamped, and a later change to Version does not reach
 * rows already stamped.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// Menu header fields sit beside flat lists of rows. mapVersion writes the version onto the
    /// rows but does not check any links between the lists.
    /// </summary>
    public class CloudMenuContainer
    {
        /// <summary>
        /// mapVersion copies this value onto every row. If it is null when mapVersion runs, every
        /// row's MenuVersion becomes null.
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
        /// Works through the lists one at a time with the same two steps: replace null with an
        /// empty list, then overwrite each row's MenuVersion. A row's existing value is replaced
        /// even if it differs. For example, with Version "v2" and three menu items, all three end
        /// with MenuVersion "v2", and a null CourseList becomes an empty list with nothing stamped.
        /// </summary>
        public void mapVersion(){
            // Replacing null with an empty list lets the loop below, and any caller that reads the
            // lists after mapVersion, enumerate without null checks.
            if (MenuGroupList== null)
            {
                MenuGroupList = new List<MenuGroup>();
            }
            // Assigns rather than checks, so rows carrying an older version are moved to this one.
            foreach (var menuGroup in MenuGroupList)
            {
                menuGroup.MenuVersion = this.Version;
            }
            if (MenuGroupLinkCategoryList == null)
            {
                MenuGroupLinkCategoryList = new List<MenuGroupLinkCategory>();
            }
            foreach (var groupLinkCategory in MenuGroupLinkCategoryList)
            {
                groupLinkCategory.MenuVersion = this.Version;
            }
            if (CategoryList == null)
            {
                CategoryList = new List<MenuCategory>();
            }
            foreach (var category in CategoryList)
            {
                category.MenuVersion = this.Version;
            }
            if (MenuGroupTimesList == null)
            {
                MenuGroupTimesList = new List<MenuGroupTimes>();
            }
            foreach (var groupTimes in MenuGroupTimesList)
            {
                groupTimes.MenuVersion = this.Version;
            }
            if (CategoryMenuItemList == null)
            {
                CategoryMenuItemList = new List<CategoryMenuItem>();
            }
            foreach (var categoryMenuItem in CategoryMenuItemList)
            {
                categoryMenuItem.MenuVersion = this.Version;
            }

            // Menu items get the same string as the category-item links above, so both lists carry
            // one version after the call.
            if (MenuItemList == null)
            {
                MenuItemList = new List<MenuItem>();
            }
            foreach (var menuItem in MenuItemList)
            {
                menuItem.MenuVersion = this.Version;
            }
            // Head rows and detail rows are handled as two lists, each getting its own
            // null-to-empty step and stamp.
            if (SubMenuLinkHeadList == null)
            {
                SubMenuLinkHeadList = new List<SubmenuLinkHead>();  
            }
            foreach (var linkHead in SubMenuLinkHeadList)
            {
                linkHead.MenuVersion = this.Version;
            }
            if (SubMenuLinkDetailList == null)
            {
                SubMenuLinkDetailList = new List<SubmenuLinkDetail>();
            }
            foreach (var linkDetail in SubMenuLinkDetailList)
            {
                linkDetail.MenuVersion = this.Version;
            }
            if (SubItemGroupList == null)
            {
                SubItemGroupList = new List<SubItemGroup>();
            }
            foreach (var subItemGroup in SubItemGroupList)
            {
                subItemGroup.MenuVersion = this.Version;
            }

            // Instruction groups and their instruction links each get the container version.
            if (InstructionLinkGroupList == null)
            {
                InstructionLinkGroupList = new List<InstructionLinkGroup>();
            }
            foreach (var instructionLinkGroup in InstructionLinkGroupList)
            {
                instructionLinkGroup.MenuVersion = this.Version;
            }
            if (InstructionLinkList == null)
            {
                InstructionLinkList = new List<InstructionLink>();
            }
            foreach (var instructionLink in InstructionLinkList)
            {
                instructionLink.MenuVersion = this.Version;
            }
            if (MenuItemRelationList == null)
            {
                MenuItemRelationList = new List<MenuItemRelation>();
            }
            foreach (var relation in MenuItemRelationList)
            {
                relation.MenuVersion = this.Version;
            }
            // Courses, item groups and preset note lists follow the same null-to-empty and stamp
            // pattern.
            if (CourseList== null)
            {
                CourseList = new List<Course>();
            }
            foreach (var course in CourseList)
            {
                course.MenuVersion = this.Version;
            }
            if (ItemGroupList == null)
            {
                ItemGroupList = new List<ItemGroup>();
            }
            foreach (var itemGroup in ItemGroupList)
            {
                itemGroup.MenuVersion = this.Version;
            }
            if (PresetNoteGroupList == null)
            {
                PresetNoteGroupList = new List<PresetNoteGroup>();
            }
            foreach (var presetNoteGroup in PresetNoteGroupList)
            {
                presetNoteGroup.MenuVersion = this.Version;
            }
            if (PresetNotesList == null)
            {
                PresetNotesList = new List<PresetNotes>();
            }
            foreach (var presetNote in PresetNotesList)
            {
                presetNote.MenuVersion = this.Version;
            }
            if (ItemTagList == null)
            {
                ItemTagList = new List<ItemTag>();
            }
            foreach (var itemTag in ItemTagList)
            {
                // Uses the same Version property as the other loops. The "this." prefix is left
                // off, but the value is the same.
                itemTag.MenuVersion = Version;
            }
            if (MenuItemTagList == null)
            {
                MenuItemTagList = new List<MenuItemTag>();
            }
            foreach (var menuItemTag in MenuItemTagList)
            {
                menuItemTag.MenuVersion = this.Version;
            }
            // Ingredients come last even though the property is declared earlier. The order has no
            // effect because each list is handled on its own.
            if (IngredientsList == null)
            {
                IngredientsList = new List<IngredientsInfo>();
            }
            foreach (var ingredient in IngredientsList)
            {
                ingredient.MenuVersion = this.Version;
            }
        }
    }
}
