using System.Windows.Forms;

namespace Zennenex.Device.Euresys
{
    partial class DeviceStatus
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCardName = new System.Windows.Forms.TextBox();
            this.contectLamp = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.workLamp = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.TrgLamp = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Euresys卡 ：";
            // 
            // txtCardName
            // 
            this.txtCardName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCardName.Location = new System.Drawing.Point(86, 6);
            this.txtCardName.Name = "txtCardName";
            this.txtCardName.ReadOnly = true;
            this.txtCardName.Size = new System.Drawing.Size(296, 21);
            this.txtCardName.TabIndex = 1;
            this.txtCardName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // contectLamp
            // 
            this.contectLamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.contectLamp.Location = new System.Drawing.Point(432, 9);
            this.contectLamp.Name = "contectLamp";
            this.contectLamp.Size = new System.Drawing.Size(12, 12);
            this.contectLamp.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(397, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "连接";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(455, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "工作";
            // 
            // workLamp
            // 
            this.workLamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.workLamp.Location = new System.Drawing.Point(488, 10);
            this.workLamp.Name = "workLamp";
            this.workLamp.Size = new System.Drawing.Size(12, 12);
            this.workLamp.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(509, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "外触发";
            // 
            // TrgLamp
            // 
            this.TrgLamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TrgLamp.Location = new System.Drawing.Point(552, 10);
            this.TrgLamp.Name = "TrgLamp";
            this.TrgLamp.Size = new System.Drawing.Size(12, 12);
            this.TrgLamp.TabIndex = 3;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // DeviceStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.TrgLamp);
            this.Controls.Add(this.workLamp);
            this.Controls.Add(this.contectLamp);
            this.Controls.Add(this.txtCardName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Name = "DeviceStatus";
            this.Size = new System.Drawing.Size(575, 35);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private EuresysCamera _camera;
        private Label label1;
        private TextBox txtCardName;
        private Label contectLamp;
        private Label label3;
        private Label label4;
        private Label workLamp;
        private Label label6;
        private Label TrgLamp;
        private Timer timer1;
    }
}
