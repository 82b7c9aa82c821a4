/*
 * Edits the single print-condition record, which holds the texts for bills, invoices and booking
 * forms in three multiline boxes. When the form opens in NEW state, FormOnLoad looks up the stored
 * records first. If one exists, the form switches to UPDATE on the first record before the base
 * load runs. SetUIState then records that record's BuzId as the old key.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Linq;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// The conditions printed on bills, invoices and booking forms; one record, opened from the
    /// desk in NEW state and switched to editing the stored record when there is one.
    /// </summary>
    public class FrmPrintConditionItem : FrmDataBase<PrintConditionDTO, PrintConditionSetupFacade>
    {
        public FrmPrintConditionItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            // An empty list gives null, so the form stays in NEW. When several records exist, only
            // the first is used.
            var stored = GetSetupFacade().List().FirstOrDefault();
            if (OpState == OpState.NEW && stored != null)
            {
                Entity = stored;
                OpState = OpState.UPDATE;
            }
            // Must come after the Entity and OpState swap so the base load sees UPDATE and the
            // stored record.
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                // Runs after base.SetUIState and only in UPDATE, so a new record never gets a key.
                OldEntityKey = Entity.BuzId.ToString();
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBillCondition;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtInvoiceCondition;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtBookingFormCondition;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtBillCondition = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtInvoiceCondition = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBookingFormCondition = new System.Windows.Forms.TextBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtBillCondition);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtInvoiceCondition);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtBookingFormCondition);
            this.panelControl1.Size = new System.Drawing.Size(420, 230);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bill:";
            // 
            // txtBillCondition
            // 
            this.txtBillCondition.Location = new System.Drawing.Point(140, 15);
            this.txtBillCondition.Name = "txtBillCondition";
            this.txtBillCondition.Multiline = true;
            this.txtBillCondition.Size = new System.Drawing.Size(240, 60);
            this.txtBillCondition.TabIndex = 1;
            this.txtBillCondition.Tag = "BillCondition";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Invoice:";
            // 
            // txtInvoiceCondition
            // 
            this.txtInvoiceCondition.Location = new System.Drawing.Point(140, 84);
            this.txtInvoiceCondition.Name = "txtInvoiceCondition";
            this.txtInvoiceCondition.Multiline = true;
            this.txtInvoiceCondition.Size = new System.Drawing.Size(240, 60);
            this.txtInvoiceCondition.TabIndex = 3;
            this.txtInvoiceCondition.Tag = "InvoiceCondition";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 157);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Booking Form:";
            // 
            // txtBookingFormCondition
            // 
            this.txtBookingFormCondition.Location = new System.Drawing.Point(140, 153);
            this.txtBookingFormCondition.Name = "txtBookingFormCondition";
            this.txtBookingFormCondition.Multiline = true;
            this.txtBookingFormCondition.Size = new System.Drawing.Size(240, 60);
            this.txtBookingFormCondition.TabIndex = 5;
            this.txtBookingFormCondition.Tag = "BookingFormCondition";
            // 
            // FrmPrintConditionItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 287);
            this.Name = "FrmPrintConditionItem";
            this.Text = "Print Condition Setup";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
