/*
 * Shows picture metadata records in the grid of the generic list form, which is typed with the
 * picture-meta setup facade and FrmPictureMetaItem. This class supplies the three grid columns and
 * loads rows from the facade, ordered by SortCode.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public partial class FrmPictureMetaList : FrmDataListBase<PictureMetaDTO, PictureMetaSetupFacade,FrmPictureMetaItem>
    {
        public FrmPictureMetaList()
        {
            InitializeComponent();
        }

        #region Override Methods

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            List<GridColumnDef> list = new List<GridColumnDef>();
            list.Add(new GridColumnDef() { Caption = "Type", FieldName = "MetaTypeDesc" });
            list.Add(new GridColumnDef() { Caption = "Id", FieldName = "MetaId" });
            // Only this column sets ColumnType; the other two keep its default.
            list.Add(new GridColumnDef() { Caption = "Disabled", FieldName = "Disabled", ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox });
            return list;
        }

        public override IEnumerable<PictureMetaDTO> ListDataFromStore()
        {
            // ToList runs the deferred OrderBy once, so enumerating the result again does not
            // re-sort.
            return GetSetupFacade().List().OrderBy(x => x.SortCode).ToList();
        }
        #endregion
    }
}
