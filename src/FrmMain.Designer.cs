namespace EdgeDetectUseDeltaFunction
{
    partial class FrmMain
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.CmdLoad = new System.Windows.Forms.Button();
            this.CmdCheck = new System.Windows.Forms.Button();
            this.LblInfo = new System.Windows.Forms.Label();
            this.PicSrc = new System.Windows.Forms.PictureBox();
            this.PicDest = new System.Windows.Forms.PictureBox();
            this.Coarse = new System.Windows.Forms.RadioButton();
            this.Detail = new System.Windows.Forms.RadioButton();
            this.CmdSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.PicSrc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicDest)).BeginInit();
            this.SuspendLayout();
            // 
            // CmdLoad
            // 
            this.CmdLoad.Location = new System.Drawing.Point(12, 12);
            this.CmdLoad.Name = "CmdLoad";
            this.CmdLoad.Size = new System.Drawing.Size(75, 23);
            this.CmdLoad.TabIndex = 4;
            this.CmdLoad.Text = "加载图像";
            this.CmdLoad.UseVisualStyleBackColor = true;
            this.CmdLoad.Click += new System.EventHandler(this.CmdLoad_Click);
            // 
            // CmdCheck
            // 
            this.CmdCheck.Location = new System.Drawing.Point(93, 12);
            this.CmdCheck.Name = "CmdCheck";
            this.CmdCheck.Size = new System.Drawing.Size(97, 23);
            this.CmdCheck.TabIndex = 7;
            this.CmdCheck.Text = "δ函数边缘检测";
            this.CmdCheck.UseVisualStyleBackColor = true;
            this.CmdCheck.Click += new System.EventHandler(this.CmdCheck_Click);
            // 
            // LblInfo
            // 
            this.LblInfo.AutoSize = true;
            this.LblInfo.Location = new System.Drawing.Point(447, 18);
            this.LblInfo.Name = "LblInfo";
            this.LblInfo.Size = new System.Drawing.Size(0, 12);
            this.LblInfo.TabIndex = 8;
            // 
            // PicSrc
            // 
            this.PicSrc.Image = global::EdgeDetectUseDeltaFunction.Properties.Resources._1;
            this.PicSrc.Location = new System.Drawing.Point(12, 56);
            this.PicSrc.Name = "PicSrc";
            this.PicSrc.Size = new System.Drawing.Size(500, 500);
            this.PicSrc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PicSrc.TabIndex = 5;
            this.PicSrc.TabStop = false;
            // 
            // PicDest
            // 
            this.PicDest.Image = global::EdgeDetectUseDeltaFunction.Properties.Resources._1;
            this.PicDest.Location = new System.Drawing.Point(530, 56);
            this.PicDest.Name = "PicDest";
            this.PicDest.Size = new System.Drawing.Size(500, 500);
            this.PicDest.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PicDest.TabIndex = 9;
            this.PicDest.TabStop = false;
            // 
            // Coarse
            // 
            this.Coarse.AutoSize = true;
            this.Coarse.Checked = true;
            this.Coarse.Location = new System.Drawing.Point(288, 15);
            this.Coarse.Name = "Coarse";
            this.Coarse.Size = new System.Drawing.Size(53, 16);
            this.Coarse.TabIndex = 10;
            this.Coarse.TabStop = true;
            this.Coarse.Text = "C算法";
            this.Coarse.UseVisualStyleBackColor = true;
            this.Coarse.CheckedChanged += new System.EventHandler(this.Coarse_CheckedChanged);
            // 
            // Detail
            // 
            this.Detail.AutoSize = true;
            this.Detail.Location = new System.Drawing.Point(356, 15);
            this.Detail.Name = "Detail";
            this.Detail.Size = new System.Drawing.Size(53, 16);
            this.Detail.TabIndex = 11;
            this.Detail.Text = "D算法";
            this.Detail.UseVisualStyleBackColor = true;
            this.Detail.CheckedChanged += new System.EventHandler(this.Detail_CheckedChanged);
            // 
            // CmdSave
            // 
            this.CmdSave.Location = new System.Drawing.Point(194, 12);
            this.CmdSave.Name = "CmdSave";
            this.CmdSave.Size = new System.Drawing.Size(75, 23);
            this.CmdSave.TabIndex = 12;
            this.CmdSave.Text = "保存图像";
            this.CmdSave.UseVisualStyleBackColor = true;
            this.CmdSave.Click += new System.EventHandler(this.CmdSave_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1068, 566);
            this.Controls.Add(this.CmdSave);
            this.Controls.Add(this.Detail);
            this.Controls.Add(this.Coarse);
            this.Controls.Add(this.PicDest);
            this.Controls.Add(this.LblInfo);
            this.Controls.Add(this.CmdCheck);
            this.Controls.Add(this.PicSrc);
            this.Controls.Add(this.CmdLoad);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "δ函数边缘检测";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PicSrc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicDest)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button CmdLoad;
        private System.Windows.Forms.PictureBox PicSrc;
        private System.Windows.Forms.Button CmdCheck;
        private System.Windows.Forms.Label LblInfo;
        private System.Windows.Forms.PictureBox PicDest;
        private System.Windows.Forms.RadioButton Coarse;
        private System.Windows.Forms.RadioButton Detail;
        private System.Windows.Forms.Button CmdSave;
    }
}
