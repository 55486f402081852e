namespace Zennenex.Device.Euresys
{
    partial class EuresysDeviceUI
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        this.tabctlDevice = new System.Windows.Forms.TabControl();
        this.tabParameter = new System.Windows.Forms.TabPage();
        this.numDeviceIndex = new System.Windows.Forms.NumericUpDown();
        this.txtFileName = new System.Windows.Forms.TextBox();
        this.cbCardType = new System.Windows.Forms.ComboBox();
        this.cbChannel = new System.Windows.Forms.ComboBox();
        this.lbDeviceIndex = new System.Windows.Forms.Label();
        this.lbFile = new System.Windows.Forms.Label();
        this.lbCardT = new System.Windows.Forms.Label();
        this.lbChannel = new System.Windows.Forms.Label();
        this.tabctlDevice.SuspendLayout();
        this.tabParameter.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numDeviceIndex)).BeginInit();
        this.SuspendLayout();
        // 
        // tabctlDevice
        // 
        this.tabctlDevice.Controls.Add(this.tabParameter);
        this.tabctlDevice.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabctlDevice.Location = new System.Drawing.Point(0, 0);
        this.tabctlDevice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.tabctlDevice.Name = "tabctlDevice";
        this.tabctlDevice.SelectedIndex = 0;
        this.tabctlDevice.Size = new System.Drawing.Size(723, 395);
        this.tabctlDevice.TabIndex = 0;
        // 
        // tabParameter
        // 
        this.tabParameter.Controls.Add(this.numDeviceIndex);
        this.tabParameter.Controls.Add(this.txtFileName);
        this.tabParameter.Controls.Add(this.cbCardType);
        this.tabParameter.Controls.Add(this.cbChannel);
        this.tabParameter.Controls.Add(this.lbDeviceIndex);
        this.tabParameter.Controls.Add(this.lbFile);
        this.tabParameter.Controls.Add(this.lbCardT);
        this.tabParameter.Controls.Add(this.lbChannel);
        this.tabParameter.Location = new System.Drawing.Point(4, 24);
        this.tabParameter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.tabParameter.Name = "tabParameter";
        this.tabParameter.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.tabParameter.Size = new System.Drawing.Size(715, 367);
        this.tabParameter.TabIndex = 0;
        this.tabParameter.Text = "基本参数";
        this.tabParameter.UseVisualStyleBackColor = true;
        // 
        // numDeviceIndex
        // 
        this.numDeviceIndex.Location = new System.Drawing.Point(134, 40);
        this.numDeviceIndex.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
        this.numDeviceIndex.Name = "numDeviceIndex";
        this.numDeviceIndex.Size = new System.Drawing.Size(120, 23);
        this.numDeviceIndex.TabIndex = 7;
        this.numDeviceIndex.Tag = "DeviceIndex";
        // 
        // txtFileName
        // 
        this.txtFileName.Location = new System.Drawing.Point(134, 223);
        this.txtFileName.Name = "txtFileName";
        this.txtFileName.Size = new System.Drawing.Size(401, 23);
        this.txtFileName.TabIndex = 5;
        this.txtFileName.Tag = "FileName";
        // 
        // cbCardType
        // 
        this.cbCardType.FormattingEnabled = true;
        this.cbCardType.Items.AddRange(new object[] {
            "Unknown",
            "Full",
            "DualBase"});
        this.cbCardType.Location = new System.Drawing.Point(134, 162);
        this.cbCardType.Name = "cbCardType";
        this.cbCardType.Size = new System.Drawing.Size(121, 23);
        this.cbCardType.TabIndex = 4;
        this.cbCardType.Tag = "CardType";
        // 
        // cbChannel
        // 
        this.cbChannel.FormattingEnabled = true;
        this.cbChannel.Items.AddRange(new object[] {
            "Unknown",
            "M",
            "A",
            "B"});
        this.cbChannel.Location = new System.Drawing.Point(134, 101);
        this.cbChannel.Name = "cbChannel";
        this.cbChannel.Size = new System.Drawing.Size(121, 23);
        this.cbChannel.TabIndex = 3;
        this.cbChannel.Tag = "Channel";
        // 
        // lbDeviceIndex
        // 
        this.lbDeviceIndex.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbDeviceIndex.Location = new System.Drawing.Point(23, 40);
        this.lbDeviceIndex.Name = "lbDeviceIndex";
        this.lbDeviceIndex.Size = new System.Drawing.Size(94, 19);
        this.lbDeviceIndex.TabIndex = 6;
        this.lbDeviceIndex.Text = "DeviceIndex:";
        // 
        // lbFile
        // 
        this.lbFile.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbFile.Location = new System.Drawing.Point(24, 223);
        this.lbFile.Name = "lbFile";
        this.lbFile.Size = new System.Drawing.Size(94, 19);
        this.lbFile.TabIndex = 2;
        this.lbFile.Text = "FileName:";
        // 
        // lbCardT
        // 
        this.lbCardT.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbCardT.Location = new System.Drawing.Point(23, 162);
        this.lbCardT.Name = "lbCardT";
        this.lbCardT.Size = new System.Drawing.Size(94, 19);
        this.lbCardT.TabIndex = 1;
        this.lbCardT.Text = "CardType:";
        // 
        // lbChannel
        // 
        this.lbChannel.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbChannel.Location = new System.Drawing.Point(23, 101);
        this.lbChannel.Name = "lbChannel";
        this.lbChannel.Size = new System.Drawing.Size(94, 19);
        this.lbChannel.TabIndex = 0;
        this.lbChannel.Text = "Channel:";
        // 
        // EuresysDeviceUI
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabctlDevice);
        this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.Name = "EuresysDeviceUI";
        this.Size = new System.Drawing.Size(723, 395);
        this.tabctlDevice.ResumeLayout(false);
        this.tabParameter.ResumeLayout(false);
        this.tabParameter.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numDeviceIndex)).EndInit();
        this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabctlDevice;
        private System.Windows.Forms.TabPage tabParameter;
        private System.Windows.Forms.Label lbFile;
        private System.Windows.Forms.Label lbCardT;
        private System.Windows.Forms.Label lbChannel;
        private System.Windows.Forms.Label lbDeviceIndex;
        private System.Windows.Forms.ComboBox cbCardType;
        private System.Windows.Forms.ComboBox cbChannel;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.NumericUpDown numDeviceIndex;
    }
}
