/*
 * Lists menu items for one category, chosen through a group combo and a category combo, and
 * narrowed by two checkboxes for inactive and instruction items. ListDataFromStore loads and
 * caches the category and group lists on its first call, then reads the current filter controls to
 * ask the item facade for that category's items. OnLoadOperation binds the group combo, which
 * cascades into the category combo, and only then attaches the category and checkbox handlers.
 * Grid rows can be dragged into a new order, and Save sends that order to the facade.
 */
using Ninject;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
	public partial class FrmMenuItemList : FrmDataListBase<MenuItemDTO, MenuItemSetupFacade, FrmMenuItemItem>
	{
		[Inject]
		public MenuCategorySetupFacade MenuCategorySetupFacade { get; set; }
		[Inject]
		public MenuGroupSetupFacade MenuGroupSetupFacade { get; set; }
		[Inject]
		public IMenuCategoryService MenuCategoryService { get; set; }
		/// <summary>
		/// Null until ListDataFromStore fills it, and never reloaded after that; BindGroupList and
		/// BindCategoryList read these fields without null checks, so that first load must happen
		/// before they run.
		/// </summary>
		IEnumerable<MenuCategoryDTO> MenuCategoryList;
		IEnumerable<MenuGroupDTO> MenuGroupList;
		public FrmMenuItemList()
		{
			InitializeComponent();
		}

		public override IEnumerable<GridColumnDef> InitColumnDefs()
		{
			IList<GridColumnDef> list = new List<GridColumnDef>
			{
				new GridColumnDef { Caption = "Item Code", FieldName = "ItemCode" },
				new GridColumnDef { Caption = "Description1", FieldName = "Description1", MinWidth = 200 },
				new GridColumnDef { Caption = "Price1", FieldName = "Price" },
				new GridColumnDef { Caption = "Instruction", FieldName = "Instruction",
					ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox },
				new GridColumnDef { Caption = "Active", FieldName = "Active",
					ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox },
				new GridColumnDef { Caption = "ForeColor", FieldName = "ForeColor" },
			};
			return list;
		}

		/// <summary>
		/// Rebinds the category combo to the categories whose MenuGroupCode equals the selected
		/// group's Code, or to all categories when no group is selected, and then selects the first
		/// entry if there is one.
		/// </summary>
		void BindCategoryList()
		{
			MenuGroupDTO groupData;
			IList<MenuCategoryDTO> categoryList;
			groupData = cmbGroup.SelectedItem as MenuGroupDTO;
			if (groupData != null)
			{
				categoryList = MenuCategoryList.Where(x => x.MenuGroupCode == groupData.Code).ToList();
			}
			else
			{
				categoryList = MenuCategoryList.ToList();
			}
			var focuseIndex = cmbCategory.SelectedIndex;
			cmbCategory.Text = "";
			cmbCategory.DisplayMember = "Category";
			cmbCategory.ValueMember = "Code";
			cmbCategory.DataSource = categoryList.ToList();
			if (categoryList.Count() > 0)
			{
				cmbCategory.SelectedIndex = 0;
			}
			// The index is taken before the rebind: if it was already 0, the list is refreshed
			// here directly, and other prior indexes are left to the category combo's own handler.
			if (focuseIndex == 0)
			{
				RefreshOperation();
			}
		}

		void BindGroupList()
		{
			cmbGroup.Items.Clear();
			cmbGroup.DisplayMember = "Description";
			cmbGroup.ValueMember = "Code";
			cmbGroup.DataSource = MenuGroupList;
			// Setting SelectedIndex here can raise CmbGroup_SelectedIndexChanged from the designer
			// wiring, and the category combo is then bound again directly below.
			if (MenuGroupList.Count() > 0)
			{
				cmbGroup.SelectedIndex = 0;
			}
			BindCategoryList();
		}

		public override void NewOperation()
		{
			var form = GetDetailForm() as FrmMenuItemItem;
			form.OpState = OpState.NEW;
			form.Category = cmbCategory.Text;
			// The group is found by matching its Description to the combo's displayed text; when
			// nothing matches, GroupCode stays unset on the new-item form.
			var groupData = MenuGroupList.FirstOrDefault(x => x.Description == cmbGroup.Text);
			if (groupData != null)
			{
				form.GroupCode = groupData.Code;
			}
			if (DialogResult.OK == form.ShowDialog())
			{

				RefreshOperation();
			}

		}

		public override IEnumerable<MenuItemDTO> ListDataFromStore()
		{
			if (MenuCategoryList == null)
			{
				var list = MenuCategoryService.ListAllWithGroupCode().MapperList<MenuCategory, MenuCategoryDTO>();
				MenuCategoryList = list.OrderBy(x => x.OrderIndex).ThenBy(x => x.Code);
			}

			if (MenuGroupList == null)
			{
				MenuGroupList = MenuGroupSetupFacade.List();
			}

			// An empty category text, as when the selected group has no categories, skips the
			// facade and returns an empty list.
			string categroyCode = cmbCategory.Text;
			if (!string.IsNullOrEmpty(categroyCode))
			{
				var setupFacade = GetSetupFacade() as MenuItemSetupFacade;
				if (setupFacade != null)
				{
					var list = setupFacade.ListCategoryMenuItems(categroyCode);
					// With both boxes unchecked, only items that are active and not instructions
					// remain; checking a box drops that filter.
					if (!chkIncludeInactive.Checked)
					{
						list = list.Where(x => x.Active);
					}
					if (!chkIncludeInstruction.Checked)
					{
						list = list.Where(x => !x.Instruction);
					}
					return list.OrderBy(x => x.Category).ThenBy(x => x.MainPosition).ToList();

				}
			}
			return new List<MenuItemDTO>();
		}

		public override void RefreshOperation()
		{
			base.RefreshOperation();
		}

		public override void OnLoadOperation()
		{
			base.OnLoadOperation();
			BindGroupList();
			// These handlers are attached after BindGroupList, so the first binding of the combos
			// does not trigger extra refreshes through them.
			cmbCategory.SelectedIndexChanged += CmbCategory_SelectedIndexChanged;
			chkIncludeInactive.CheckedChanged += ChkIncludeInactive_CheckedChanged;
			this.chkIncludeInstruction.CheckedChanged += ChkIncludeInstruction_CheckedChanged;
			var grid = GetGridControl();
			var drag = new DragHelper<MenuItemDTO>();
			drag.DragGridRow(grid);
		}


		public override void FocuseEntityChanged(MenuItemDTO focusedEntity)
		{
			base.FocuseEntityChanged(focusedEntity);
			if (focusedEntity == null)
			{
				this.Text = "Menu Item Setup";
			}
			else
			{

				this.Text = "Menu Item Setup -- " + focusedEntity.ItemCode;
			}
		}

		public override void DeleteOperation()
		{
			// Deletion is always refused here, with a message and no store call.
			MessageBox.Show("This item can not be deleted.");
		}

		private void ChkIncludeInstruction_CheckedChanged(object sender, System.EventArgs e)
		{
			RefreshOperation();
		}

		private void ChkIncludeInactive_CheckedChanged(object sender, System.EventArgs e)
		{
			RefreshOperation();
		}

		private void CmbGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindCategoryList();
			RefreshOperation();
		}

		void CmbCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshOperation();
		}

		void btnInstructionLink_Click(object sender, System.EventArgs e)
		{
			// Nothing opens unless a grid row is focused; the linked form receives that row's
			// item.
			var focuseItem = GetFocusedEntity();
			if (focuseItem != null)
			{
				var frmInstructionList = StaticUtility.Kernel.Get<FrmInstructionLinkList>();
				frmInstructionList.MenuItem = focuseItem;
				frmInstructionList.ShowDialog();
			}
		}

		void btnSubmenuLink_Click(object sender, System.EventArgs e)
		{

			var focuseItem = GetFocusedEntity();
			if (focuseItem != null)
			{
				var frmInstructionList = StaticUtility.Kernel.Get<FrmSubmenuLinkList>();
				frmInstructionList.MenuItem = focuseItem;
				frmInstructionList.ShowDialog();
			}

		}

		void btnRearrange_Click(object sender, System.EventArgs e)
		{
			var facade = GetSetupFacade() as MenuItemSetupFacade;
			if (facade != null)
			{
				// The item codes are sent in the grid's current row order, which dragging may have
				// changed, so the saved arrangement follows what the user sees.
				var gridData = GetGridControl().DataSource as IList<MenuItemDTO>;
				facade.RefreshArrange(gridData.Select(x => x.ItemCode));
				MessageBox.Show("Save Success");
			}

		}
	}
}
