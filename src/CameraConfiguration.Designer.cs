using System;
using System.ComponentModel;
using System.Drawing;

namespace VAPIXProtocol
{
	public partial class CameraConfiguration
	{
		private System.Windows.Forms.Panel panel2;

		private System.Windows.Forms.TabControl tcConfig;

		private System.Windows.Forms.TabPage tpParams;

		private System.Windows.Forms.TabPage tpPTZ;

		private System.Windows.Forms.TreeView tvPTZ;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CameraConfiguration));
			this.pValues = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tcConfig = new System.Windows.Forms.TabControl();
			this.tpParams = new System.Windows.Forms.TabPage();
			this.tvParameters = new System.Windows.Forms.TreeView();
			this.tpPTZ = new System.Windows.Forms.TabPage();
			this.tvPTZ = new System.Windows.Forms.TreeView();
			this.panel2.SuspendLayout();
			this.tcConfig.SuspendLayout();
			this.tpParams.SuspendLayout();
			this.tpPTZ.SuspendLayout();
			base.SuspendLayout();
			this.pValues.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pValues.Location = new System.Drawing.Point(0, 453);
			this.pValues.Name = "pValues";
			this.pValues.Size = new System.Drawing.Size(504, 100);
			this.pValues.TabIndex = 0;
			this.panel2.Controls.Add(this.tcConfig);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(504, 453);
			this.panel2.TabIndex = 1;
			this.tcConfig.Controls.Add(this.tpParams);
			this.tcConfig.Controls.Add(this.tpPTZ);
			this.tcConfig.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcConfig.Location = new System.Drawing.Point(0, 0);
			this.tcConfig.Name = "tcConfig";
			this.tcConfig.SelectedIndex = 0;
			this.tcConfig.Size = new System.Drawing.Size(504, 453);
			this.tcConfig.TabIndex = 0;
			this.tcConfig.SelectedIndexChanged += new System.EventHandler(this.tcConfig_SelectedIndexChanged);
			this.tpParams.Controls.Add(this.tvParameters);
			this.tpParams.Location = new System.Drawing.Point(4, 22);
			this.tpParams.Name = "tpParams";
			this.tpParams.Padding = new System.Windows.Forms.Padding(3);
			this.tpParams.Size = new System.Drawing.Size(496, 427);
			this.tpParams.TabIndex = 0;
			this.tpParams.Text = "Parameters";
			this.tpParams.UseVisualStyleBackColor = true;
			this.tvParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvParameters.Location = new System.Drawing.Point(3, 3);
			this.tvParameters.Name = "tvParameters";
			this.tvParameters.Size = new System.Drawing.Size(490, 421);
			this.tvParameters.TabIndex = 1;
			this.tvParameters.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvParameters_AfterSelect);
			this.tpPTZ.Controls.Add(this.tvPTZ);
			this.tpPTZ.Location = new System.Drawing.Point(4, 22);
			this.tpPTZ.Name = "tpPTZ";
			this.tpPTZ.Padding = new System.Windows.Forms.Padding(3);
			this.tpPTZ.Size = new System.Drawing.Size(554, 430);
			this.tpPTZ.TabIndex = 1;
			this.tpPTZ.Text = "PTZ";
			this.tpPTZ.UseVisualStyleBackColor = true;
			this.tvPTZ.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvPTZ.Location = new System.Drawing.Point(3, 3);
			this.tvPTZ.Name = "tvPTZ";
			this.tvPTZ.Size = new System.Drawing.Size(548, 424);
			this.tvPTZ.TabIndex = 0;
			this.tvPTZ.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPTZ_AfterSelect);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(504, 553);
			base.Controls.Add(this.panel2);
			base.Controls.Add(this.pValues);
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			base.Name = "CameraConfiguration";
			this.Text = "CameraConfiguration";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CameraConfiguration_FormClosing);
			base.Load += new System.EventHandler(this.CameraConfiguration_Load);
			this.panel2.ResumeLayout(false);
			this.tcConfig.ResumeLayout(false);
			this.tpParams.ResumeLayout(false);
			this.tpPTZ.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
