namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    partial class FrmPresetNoteGroupList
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Size = new System.Drawing.Size(598, 318);
            // 
            // FrmPresetNoteGroupList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(598, 428);
            this.Name = "FrmPresetNoteGroupList";
            this.Text = "Sublink Group Setup";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
