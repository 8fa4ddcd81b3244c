/*
 * Shows a fixed-size dialog whose two labels are filled from the running assembly's name and
 * version when it is built. The OK button is also the accept button and closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace AutoOperation2 {
	/// <summary>
	/// バージョン情報ダイアログ。名前とバージョンはアセンブリから取得する
	/// </summary>
	public class About:Form {
		// ここからデザイナー変数
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Button okButton;
		// ここまでデザイナー変数

		// 初期化
		public About() {
			// Must run first, because the labels assigned below are created here and are still
			// null before it.
			InitializeComponent();
			AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
			nameLabel.Text = assemblyName.Name;
			versionLabel.Text = "バージョン " + assemblyName.Version.ToString();
		}

		// 使用中のリソースを破棄する
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// デザイナーによる画面構成
		private void InitializeComponent() {
			this.nameLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(12, 12);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.TabIndex = 0;
			// 
			// versionLabel
			// 
			this.versionLabel.AutoSize = true;
			this.versionLabel.Location = new System.Drawing.Point(12, 36);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.TabIndex = 1;
			// 
			// okButton
			// 
			// OKでダイアログを閉じる
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(177, 64);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(264, 99);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
