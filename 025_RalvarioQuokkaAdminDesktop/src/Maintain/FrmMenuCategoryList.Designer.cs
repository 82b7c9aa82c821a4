namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    partial class FrmMenuCategoryList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Button btnRearrange;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.btnRearrange = new System.Windows.Forms.Button();
            this.panelControl2.SuspendLayout();
            this.panelControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.btnRearrange);
            this.panelControl3.Controls.SetChildIndex(this.btnRearrange, 0);
            // 
            // btnRearrange
            // 
            this.btnRearrange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRearrange.Location = new System.Drawing.Point(369, 11);
            this.btnRearrange.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.btnRearrange.Name = "btnRearrange";
            this.btnRearrange.Size = new System.Drawing.Size(102, 33);
            this.btnRearrange.TabIndex = 11;
            this.btnRearrange.Text = "Save";
            this.btnRearrange.Click += new System.EventHandler(this.btnRearrange_Click);
            // 
            // FrmMenuCategoryList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(821, 590);
            this.Name = "FrmMenuCategoryList";
            this.Text = "Menu Category Setup";
            this.panelControl2.ResumeLayout(false);
            this.panelControl3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
