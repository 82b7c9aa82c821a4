/*
 * Shows payment methods in a grid through the shared data-list base form, which supplies the grid,
 * data loading and setup facade. After the base load, a drag helper is attached to the grid. The
 * Save button passes the grid's current list to the payment facade's RefreshArrange.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public partial class FrmPaymentMethodList : FrmDataListBase<PaymentMethodDTO, PaymentMethodSetupFacade, FrmPaymentMethodItem>
    {
        public FrmPaymentMethodList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each FieldName names the PaymentMethodDTO member its column shows; the four CheckBox
        /// columns display theirs as check boxes.
        /// </summary>
        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            List<GridColumnDef> columns = new List<GridColumnDef>
            {
                new GridColumnDef() {Caption = "Code", FieldName = "Code"},
                new GridColumnDef() {Caption = "Payments", FieldName = "Payment"},
                new GridColumnDef() {Caption = "SurchargeRate(%)", FieldName = "SurchargeRate"},
                new GridColumnDef() {Caption = "Link Device", FieldName = "LinkToDeviceDesc", MinWidth = 120},
                new GridColumnDef() {Caption = "Show On Panel", FieldName = "ShowOnList", ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox},
                new GridColumnDef() {Caption = "Counter Payment", FieldName = "CounterPayment", ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox},
                new GridColumnDef() {Caption = "Support SelfService", FieldName = "SupportSelfPad", ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox},
                new GridColumnDef() {Caption = "Support Cashier", FieldName = "SupportCasher", ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox},
            };

            return columns;
        }

        public override IEnumerable<PaymentMethodDTO> ListDataFromStore()
        {
            // ToList turns whatever the base returns into a List, which implements the
            // IList<PaymentMethodDTO> that the save handler expects from the grid's DataSource.
            return base.ListDataFromStore().ToList();
        }

        public override void OnLoadOperation()
        {
            base.OnLoadOperation();
            var dataGridView = GetGridControl();
            var dragHelper = new DragHelper<PaymentMethodDTO>();
            dragHelper.DragGridRow(dataGridView);
        }


        private void btnRearrange_Click(object sender, System.EventArgs e)
        {
            // If the base facade is not a PaymentMethodSetupFacade, the click does nothing and
            // shows no message.
            var paymentSetupFacade = this.GetSetupFacade() as PaymentMethodSetupFacade;
            if (paymentSetupFacade != null)
            {
                var grid = this.GetGridControl();
                // A DataSource of any other type makes this cast null, and that null is passed on
                // to RefreshArrange.
                var list = grid.DataSource as IList<PaymentMethodDTO>;
                paymentSetupFacade.RefreshArrange(list);

                System.Windows.Forms.MessageBox.Show("Save Success");
            }
        }
    }
}
