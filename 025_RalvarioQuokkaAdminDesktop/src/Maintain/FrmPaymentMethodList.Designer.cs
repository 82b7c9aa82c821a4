namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    partial class FrmPaymentMethodList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnRearrange;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPaymentMethodList));
            this.btnRearrange = new System.Windows.Forms.Button();
            this.panelControl2.SuspendLayout();
            this.panelControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Size = new System.Drawing.Size(718, 359);
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.btnRearrange);
            this.panelControl3.Controls.SetChildIndex(this.btnRearrange, 0);
            // 
            // btnRearrange
            // 
            this.btnRearrange.Location = new System.Drawing.Point(423, 12);
            this.btnRearrange.Name = "btnRearrange";
            this.btnRearrange.Size = new System.Drawing.Size(83, 38);
            this.btnRearrange.TabIndex = 2;
            this.btnRearrange.Text = "Save";
            this.btnRearrange.Click += new System.EventHandler(this.btnRearrange_Click);
            // 
            // FrmPaymentMethodList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(718, 468);
            this.Name = "FrmPaymentMethodList";
            this.Text = "Payments Setup";
            this.panelControl2.ResumeLayout(false);
            this.panelControl3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
