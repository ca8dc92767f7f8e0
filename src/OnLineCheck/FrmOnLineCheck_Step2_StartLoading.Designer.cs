namespace PingBossMain.OnLineCheck
{
    partial class FrmOnLineCheck_Step2_StartLoading
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new Nova.Control.CrystalButton();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblRefreshMessage = new System.Windows.Forms.Label();
            this.picFaile = new System.Windows.Forms.PictureBox();
            this.lblFaieMessage = new System.Windows.Forms.Label();
            this.seperatePanel3 = new Nova.Control.Panel.SeperatePanel();
            this.seperatePanel4 = new Nova.Control.Panel.SeperatePanel();
            this.btnTryAgain = new Nova.Control.CrystalButton();
            this.picRefresh = new System.Windows.Forms.PictureBox();
            this.picLoading = new ProgressControls.ProgressIndicator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPartInfo = new System.Windows.Forms.Label();
            this.lblPartProcess = new System.Windows.Forms.Label();
            this.lblPartWait = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picFaile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRefresh)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // btnClose
            //
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoEllipsis = true;
            this.btnClose.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnClose.BottonActivatedColor = System.Drawing.Color.DodgerBlue;
            this.btnClose.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.btnClose.ButtonClickColor = System.Drawing.Color.DodgerBlue;
            this.btnClose.ButtonCornorRadius = 3;
            this.btnClose.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.btnClose.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.IsButtonFoucs = false;
            this.btnClose.Location = new System.Drawing.Point(624, 416);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(125, 33);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "关闭";
            this.btnClose.Transparency = 50;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // lblStatus
            //
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblStatus.Location = new System.Drawing.Point(119, 16);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(89, 19);
            this.lblStatus.TabIndex = 27;
            this.lblStatus.Text = "正在诊断";
            //
            // lblRefreshMessage
            //
            this.lblRefreshMessage.AutoSize = true;
            this.lblRefreshMessage.Font = new System.Drawing.Font("宋体", 11F);
            this.lblRefreshMessage.Location = new System.Drawing.Point(56, 114);
            this.lblRefreshMessage.Name = "lblRefreshMessage";
            this.lblRefreshMessage.Size = new System.Drawing.Size(142, 15);
            this.lblRefreshMessage.TabIndex = 29;
            this.lblRefreshMessage.Text = "正在读取显示屏信息";
            //
            // picFaile
            //
            this.picFaile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picFaile.Image = global::PingBossMain.Properties.Resources.pb_warning;
            this.picFaile.Location = new System.Drawing.Point(355, 157);
            this.picFaile.Name = "picFaile";
            this.picFaile.Size = new System.Drawing.Size(80, 80);
            this.picFaile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picFaile.TabIndex = 30;
            this.picFaile.TabStop = false;
            //
            // lblFaieMessage
            //
            this.lblFaieMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFaieMessage.Font = new System.Drawing.Font("宋体", 11F);
            this.lblFaieMessage.Location = new System.Drawing.Point(169, 246);
            this.lblFaieMessage.Name = "lblFaieMessage";
            this.lblFaieMessage.Size = new System.Drawing.Size(467, 79);
            this.lblFaieMessage.TabIndex = 31;
            this.lblFaieMessage.Text = "读取屏体信息失败，请重试";
            this.lblFaieMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // seperatePanel3
            //
            this.seperatePanel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.seperatePanel3.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.GradualToBottom;
            this.seperatePanel3.GradualStartColor = System.Drawing.Color.SlateGray;
            this.seperatePanel3.GradualStopColor = System.Drawing.Color.LightBlue;
            this.seperatePanel3.Location = new System.Drawing.Point(-12, 86);
            this.seperatePanel3.Name = "seperatePanel3";
            this.seperatePanel3.SeperateLineHeight = 2;
            this.seperatePanel3.Size = new System.Drawing.Size(814, 19);
            this.seperatePanel3.TabIndex = 34;
            this.seperatePanel3.Text = " ";
            //
            // seperatePanel4
            //
            this.seperatePanel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.seperatePanel4.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.GradualToBottom;
            this.seperatePanel4.GradualStartColor = System.Drawing.Color.SlateGray;
            this.seperatePanel4.GradualStopColor = System.Drawing.Color.LightBlue;
            this.seperatePanel4.Location = new System.Drawing.Point(-12, 385);
            this.seperatePanel4.Name = "seperatePanel4";
            this.seperatePanel4.SeperateLineHeight = 2;
            this.seperatePanel4.Size = new System.Drawing.Size(814, 19);
            this.seperatePanel4.TabIndex = 35;
            this.seperatePanel4.Text = " ";
            //
            // btnTryAgain
            //
            this.btnTryAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTryAgain.AutoEllipsis = true;
            this.btnTryAgain.BackColor = System.Drawing.Color.Green;
            this.btnTryAgain.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.btnTryAgain.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.btnTryAgain.ButtonClickColor = System.Drawing.Color.Green;
            this.btnTryAgain.ButtonCornorRadius = 3;
            this.btnTryAgain.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.btnTryAgain.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.btnTryAgain.ForeColor = System.Drawing.Color.Black;
            this.btnTryAgain.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTryAgain.IsButtonFoucs = false;
            this.btnTryAgain.Location = new System.Drawing.Point(326, 328);
            this.btnTryAgain.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.btnTryAgain.Name = "btnTryAgain";
            this.btnTryAgain.Size = new System.Drawing.Size(147, 42);
            this.btnTryAgain.TabIndex = 36;
            this.btnTryAgain.Text = "再试一次";
            this.btnTryAgain.Transparency = 50;
            this.btnTryAgain.UseVisualStyleBackColor = false;
            this.btnTryAgain.Click += new System.EventHandler(this.btnTryAgain_Click);
            //
            // picRefresh
            //
            this.picRefresh.BackgroundImage = global::PingBossMain.Properties.Resources.pb_refresh;
            this.picRefresh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picRefresh.Location = new System.Drawing.Point(27, 110);
            this.picRefresh.Name = "picRefresh";
            this.picRefresh.Size = new System.Drawing.Size(24, 24);
            this.picRefresh.TabIndex = 37;
            this.picRefresh.TabStop = false;
            //
            // picLoading
            //
            this.picLoading.BackColor = System.Drawing.Color.AliceBlue;
            this.picLoading.CircleColor = System.Drawing.Color.Green;
            this.picLoading.Location = new System.Drawing.Point(20, 6);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(80, 80);
            this.picLoading.TabIndex = 50;
            this.picLoading.Text = "progressIndicator1";
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.Controls.Add(this.lblPartInfo);
            this.flowLayoutPanel1.Controls.Add(this.lblPartProcess);
            this.flowLayoutPanel1.Controls.Add(this.lblPartWait);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(102, 47);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(682, 41);
            this.flowLayoutPanel1.TabIndex = 51;
            //
            // lblPartInfo
            //
            this.lblPartInfo.Font = new System.Drawing.Font("宋体", 10F);
            this.lblPartInfo.Location = new System.Drawing.Point(3, 0);
            this.lblPartInfo.Name = "lblPartInfo";
            this.lblPartInfo.Size = new System.Drawing.Size(93, 35);
            this.lblPartInfo.TabIndex = 0;
            this.lblPartInfo.Text = "当前进度：";
            this.lblPartInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblPartProcess
            //
            this.lblPartProcess.Font = new System.Drawing.Font("宋体", 10F);
            this.lblPartProcess.Location = new System.Drawing.Point(102, 0);
            this.lblPartProcess.Name = "lblPartProcess";
            this.lblPartProcess.Size = new System.Drawing.Size(40, 35);
            this.lblPartProcess.TabIndex = 1;
            this.lblPartProcess.Text = "100%";
            this.lblPartProcess.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblPartWait
            //
            this.lblPartWait.Font = new System.Drawing.Font("宋体", 10F);
            this.lblPartWait.Location = new System.Drawing.Point(148, 0);
            this.lblPartWait.Name = "lblPartWait";
            this.lblPartWait.Size = new System.Drawing.Size(494, 35);
            this.lblPartWait.TabIndex = 2;
            this.lblPartWait.Text = "，请稍后......";
            this.lblPartWait.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // FrmOnLineCheck_Step2_StartLoading
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(780, 456);
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.picLoading);
            this.Controls.Add(this.picRefresh);
            this.Controls.Add(this.btnTryAgain);
            this.Controls.Add(this.seperatePanel4);
            this.Controls.Add(this.seperatePanel3);
            this.Controls.Add(this.lblFaieMessage);
            this.Controls.Add(this.picFaile);
            this.Controls.Add(this.lblRefreshMessage);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmOnLineCheck_Step2_StartLoading";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "故障诊断";
            this.Load += new System.EventHandler(this.FrmOnLineCheck_Step2_StartLoading_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picFaile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRefresh)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Nova.Control.CrystalButton btnClose;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblRefreshMessage;
        private System.Windows.Forms.PictureBox picFaile;
        private System.Windows.Forms.Label lblFaieMessage;
        private Nova.Control.Panel.SeperatePanel seperatePanel3;
        private Nova.Control.Panel.SeperatePanel seperatePanel4;
        private Nova.Control.CrystalButton btnTryAgain;
        private System.Windows.Forms.PictureBox picRefresh;
        private ProgressControls.ProgressIndicator picLoading;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblPartInfo;
        private System.Windows.Forms.Label lblPartProcess;
        private System.Windows.Forms.Label lblPartWait;
    }
}
