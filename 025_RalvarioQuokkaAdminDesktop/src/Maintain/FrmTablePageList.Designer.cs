namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    partial class FrmTablePageList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Size = new System.Drawing.Size(594, 303);
            // 
            // panelControl2
            // 
            this.panelControl2.Location = new System.Drawing.Point(0, 303);
            this.panelControl2.Size = new System.Drawing.Size(594, 64);
            // 
            // panelControl3
            // 
            this.panelControl3.Size = new System.Drawing.Size(594, 59);
            // 
            // FrmTablePageList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(594, 367);
            this.Name = "FrmTablePageList";
            this.Text = "Table Page Setup";
            this.panelControl2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
