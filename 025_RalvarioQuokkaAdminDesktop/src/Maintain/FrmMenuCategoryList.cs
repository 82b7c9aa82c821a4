/*
 * Loads menu groups from MenuGroupService into the static
 * MenuCategoryDTO.MenuGroupComboBoxDataList, then lets the base list form load and show menu
 * categories in a grid that has a DragHelper attached. OnLoadOperation always rebuilds that static
 * list; RefreshOperation rebuilds it only when it is null. The Save button passes the grid's
 * current data source to MenuCategorySetupFacade.RefreshArrange.
 */
namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Linq;
    using System.Collections.Generic;
    using Ralvario.Infrastructure.Common.Entities;
    using Ralvario.Quokka.Product.Service.Domain.Entity;
    using Ralvario.Quokka.Admin.Facade.Dtos;
    using Ralvario.Quokka.Admin.Facade;
    using Ralvario.Quokka.Product.Service.Application;
    using Ralvario.Infrastructure.Common.DDD;

    public partial class FrmMenuCategoryList : FrmDataListBase<MenuCategoryDTO, MenuCategorySetupFacade, FrmMenuCategoryItem>
    {
        /// <summary>
        /// Injected and used without a null check, so it must be set before the form loads or
        /// refreshes.
        /// </summary>
        [Ninject.Inject]
        public IMenuGroupService MenuGroupService { get; set; }

        public FrmMenuCategoryList() {
            InitializeComponent();
        }

        public override void OnLoadOperation()
        {
            var menuGroups = MenuGroupService.ListAll(false).OrderBy(x => x.Code);
            var comboMenuGroups = new List<ComboBoxData>();
            int index = 0;
            foreach (var menuGroup in menuGroups) {
                // Index is the position after sorting by Code: groups with codes B and A give A
                // index 0 and B index 1.
                ComboBoxData data = new ComboBoxData() { Value = menuGroup.Code, Index = index, Text = menuGroup.Description };
                comboMenuGroups.Add(data);
                index++;
            }
            // The list is static, so every form instance shares it. It is set before
            // base.OnLoadOperation runs.
            MenuCategoryDTO.MenuGroupComboBoxDataList = comboMenuGroups;
            base.OnLoadOperation();
            var gridControl = GetGridControl();
            DragHelper<MenuCategoryDTO> dragHelper = new DragHelper<MenuCategoryDTO>();
            dragHelper.DragGridRow(gridControl);
        }

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            var columnDefs = new List<GridColumnDef>();
            columnDefs.Add(new GridColumnDef { Caption = "Code", FieldName = "Code" });
            // FieldName values name MenuCategoryDTO members, while the captions differ from them.
            columnDefs.Add(new GridColumnDef { Caption = "Description1", FieldName = "Category", MinWidth = 120 });
            columnDefs.Add(new GridColumnDef { Caption = "Description2", FieldName = "Category1", MinWidth = 120 });
            columnDefs.Add(new GridColumnDef { Caption = "Active", FieldName = "Enable", ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox  });
            columnDefs.Add(new GridColumnDef { Caption = "Group", FieldName = "MenuGroupDesc", MinWidth = 120 });
            return columnDefs;
        }

        public override IEnumerable<MenuCategoryDTO> ListDataFromStore()
        {
            // Sorts by OrderIndex, with Code breaking ties between equal OrderIndex values.
            return base.ListDataFromStore().OrderBy(x => x.OrderIndex).ThenBy(x => x.Code).ToList();
        }

        public override void RefreshOperation()
        {
            // A list left by an earlier load is reused, so group changes appear only after
            // OnLoadOperation rebuilds it.
            if (MenuCategoryDTO.MenuGroupComboBoxDataList == null)
            {
                var menuGroups = MenuGroupService.ListAll(false).OrderBy(x => x.Code);
                var comboMenuGroups = new List<ComboBoxData>();
                int index = 0;
                foreach (var menuGroup in menuGroups)
                {
                    ComboBoxData data = new ComboBoxData() { Value = menuGroup.Code, Index = index, Text = menuGroup.Description };
                    comboMenuGroups.Add(data);
                    index++;
                }
                MenuCategoryDTO.MenuGroupComboBoxDataList = comboMenuGroups;
            }
            base.RefreshOperation();
        }

        private void btnRearrange_Click(object sender, EventArgs e)
        {
            // If the facade is not a MenuCategorySetupFacade, the click does nothing.
            var facade = GetSetupFacade() as MenuCategorySetupFacade;
            if (facade != null) {
                // dataList is null when the data source is not an IList<MenuCategoryDTO>, and it
                // is passed on unchanged.
                var dataList = this.GetGridControl().DataSource as IList<MenuCategoryDTO>;
                facade.RefreshArrange(dataList);
                // Shown only when RefreshArrange returns without throwing.
                MessageBox.Show("Save Success");
            }
        }
    }
}
