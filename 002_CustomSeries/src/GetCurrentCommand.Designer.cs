namespace CustomSeries
{
    partial class GetCurrentCommand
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
            this.btnGetDeviceBB = new System.Windows.Forms.Button();
            this.btnGetDevicePassword = new System.Windows.Forms.Button();
            this.btnGetTragetBB = new System.Windows.Forms.Button();
            this.labStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnGetDeviceBB
            // 
            this.btnGetDeviceBB.Location = new System.Drawing.Point(15, 12);
            this.btnGetDeviceBB.Name = "btnGetDeviceBB";
            this.btnGetDeviceBB.Size = new System.Drawing.Size(75, 23);
            this.btnGetDeviceBB.TabIndex = 0;
            this.btnGetDeviceBB.Text = "本设备BB号";
            this.btnGetDeviceBB.UseVisualStyleBackColor = true;
            this.btnGetDeviceBB.Click += new System.EventHandler(this.btnGetDeviceBB_Click);
            // 
            // btnGetDevicePassword
            // 
            this.btnGetDevicePassword.Location = new System.Drawing.Point(106, 12);
            this.btnGetDevicePassword.Name = "btnGetDevicePassword";
            this.btnGetDevicePassword.Size = new System.Drawing.Size(75, 23);
            this.btnGetDevicePassword.TabIndex = 1;
            this.btnGetDevicePassword.Text = "本设备密码";
            this.btnGetDevicePassword.UseVisualStyleBackColor = true;
            this.btnGetDevicePassword.Click += new System.EventHandler(this.btnGetDevicePassword_Click);
            // 
            // btnGetTragetBB
            // 
            this.btnGetTragetBB.Location = new System.Drawing.Point(199, 12);
            this.btnGetTragetBB.Name = "btnGetTragetBB";
            this.btnGetTragetBB.Size = new System.Drawing.Size(75, 23);
            this.btnGetTragetBB.TabIndex = 2;
            this.btnGetTragetBB.Text = "透传目标BB号";
            this.btnGetTragetBB.UseVisualStyleBackColor = true;
            this.btnGetTragetBB.Click += new System.EventHandler(this.btnGetTragetBB_Click);
            // 
            // labStatus
            // 
            this.labStatus.AutoSize = true;
            this.labStatus.Location = new System.Drawing.Point(16, 49);
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(41, 12);
            this.labStatus.TabIndex = 3;
            this.labStatus.Text = "......";
            // 
            // GetCurrentCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labStatus);
            this.Controls.Add(this.btnGetTragetBB);
            this.Controls.Add(this.btnGetDevicePassword);
            this.Controls.Add(this.btnGetDeviceBB);
            this.Name = "GetCurrentCommand";
            this.Size = new System.Drawing.Size(352, 77);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnGetDeviceBB;
        private System.Windows.Forms.Button btnGetDevicePassword;
        private System.Windows.Forms.Button btnGetTragetBB;
        private System.Windows.Forms.Label labStatus;
    }
}
