/*
 * A modal dialog for editing a list of password strings. The constructor localizes the captions
 * through the Translator and fills the list box from the caller's list. Add appends the typed text
 * unless it is already listed, and Delete removes the selected row. Clicking OK copies the rows
 * into the list that Passwords returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
namespace UpdateVICalls
{
	public class ConfigVIPasswordsDlg : System.Windows.Forms.Form
	{
		private NationalInstruments.TestStand.Interop.API.Engine mEngine;
		/// <summary>
		/// Stays empty until OK is clicked and is still empty after Cancel, so callers should read
		/// it only when the dialog returns OK.
		/// </summary>
		public List<string> Passwords {
			get { return mPasswords;}
		}

		List<string> mPasswords = new List<string>();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ListBox mPasswordsListBox;
		private System.Windows.Forms.Button mHelpBtn;
		private System.Windows.Forms.Button mCancelBtn;
		private System.Windows.Forms.Button mOKBtn;
		private System.Windows.Forms.Button mAddBtn;
		private System.Windows.Forms.Button mDeleteBtn;
		private System.Windows.Forms.Label mPasswordLabel;
		private System.Windows.Forms.TextBox mPasswordText;

		public ConfigVIPasswordsDlg(Translator translator, List<string> initialPasswords)
		{
			InitializeComponent();

			mEngine = translator.Engine;

			Text = translator.Translate("CONFIGURATION_VI_PASSWORD_TITLE");
			mAddBtn.Text = translator.Translate("ADD_PASSWORD");
			mDeleteBtn.Text = translator.Translate("DELETE_PASSWORD");
			mPasswordLabel.Text = translator.Translate("PASSWORD_LABEL");
			mHelpBtn.Text = translator.Translate("HELP_BTN_LABEL", "COMMON_DLG");
			mOKBtn.Text = translator.Translate("OK_BTN_LABEL", "COMMON_DLG");
			mCancelBtn.Text = translator.Translate("CANCEL_BTN_LABEL", "COMMON_DLG");
			// Both buttons start disabled. The TextChanged and SelectedIndexChanged handlers
			// enable them once text is typed or a row is selected.
			mDeleteBtn.Enabled = false;
			mAddBtn.Enabled = false;
			// Add initial passwords to list box
			foreach(string password in initialPasswords){
				mPasswordsListBox.Items.Add(password);
			}
		}

		/// <summary>
		/// Runs before the form closes, because the OK button's DialogResult closes the dialog only
		/// after Click. Rows are copied in display order.
		/// </summary>
		private void mOKBtn_Click(object sender, System.EventArgs e)
		{
			// Save the Passwords
			foreach(string password in mPasswordsListBox.Items){
				mPasswords.Add(password);
			}
		}

		private void mAddBtn_Click(object sender, System.EventArgs e)
		{
			string password = mPasswordText.Text;
			// Uses exact string equality, so "abc" and "ABC" are both kept. A duplicate is skipped
			// silently, and the text box is not cleared.
			if(!mPasswordsListBox.Items.Contains(password)){
				mPasswordsListBox.Items.Add(password);
			}
		}

		private void mDeleteBtn_Click(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when no row is selected.
			if(mPasswordsListBox.SelectedIndex >= 0){
				mPasswordsListBox.Items.RemoveAt(mPasswordsListBox.SelectedIndex);
			}
		}

		private void mHelpBtn_Click(object sender, System.EventArgs e)
		{
			TSHelpManager.DisplayHelpTopic(mEngine, 9901);
		}

		private void mPasswordText_TextChanged(object sender, System.EventArgs e)
		{
			mAddBtn.Enabled = !string.IsNullOrEmpty(mPasswordText.Text);
		}

		private void mPasswordsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			mDeleteBtn.Enabled = mPasswordsListBox.SelectedIndex >= 0;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			// The base call runs whether disposing is true or false.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mPasswordsListBox = new System.Windows.Forms.ListBox();
			this.mHelpBtn = new System.Windows.Forms.Button();
			this.mCancelBtn = new System.Windows.Forms.Button();
			this.mOKBtn = new System.Windows.Forms.Button();
			this.mAddBtn = new System.Windows.Forms.Button();
			this.mDeleteBtn = new System.Windows.Forms.Button();
			this.mPasswordLabel = new System.Windows.Forms.Label();
			this.mPasswordText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mPasswordsListBox
			// 
			this.mPasswordsListBox.FormattingEnabled = true;
			this.mPasswordsListBox.Location = new System.Drawing.Point(12, 12);
			this.mPasswordsListBox.Name = "mPasswordsListBox";
			this.mPasswordsListBox.Size = new System.Drawing.Size(362, 147);
			this.mPasswordsListBox.TabIndex = 1;
			this.mPasswordsListBox.SelectedIndexChanged += new System.EventHandler(this.mPasswordsListBox_SelectedIndexChanged);
			// 
			// mHelpBtn
			// 
			this.mHelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mHelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mHelpBtn.Location = new System.Drawing.Point(12, 194);
			this.mHelpBtn.Name = "mHelpBtn";
			this.mHelpBtn.Size = new System.Drawing.Size(75, 23);
			this.mHelpBtn.TabIndex = 7;
			this.mHelpBtn.Text = "HELP";
			this.mHelpBtn.Click += new System.EventHandler(this.mHelpBtn_Click);
			// 
			// mCancelBtn
			// 
			this.mCancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mCancelBtn.Location = new System.Drawing.Point(380, 194);
			this.mCancelBtn.Name = "mCancelBtn";
			this.mCancelBtn.Size = new System.Drawing.Size(75, 23);
			this.mCancelBtn.TabIndex = 6;
			this.mCancelBtn.Text = "CANCEL";
			// 
			// mOKBtn
			// 
			this.mOKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mOKBtn.Location = new System.Drawing.Point(299, 194);
			this.mOKBtn.Name = "mOKBtn";
			this.mOKBtn.Size = new System.Drawing.Size(75, 23);
			this.mOKBtn.TabIndex = 5;
			this.mOKBtn.Text = "OK";
			this.mOKBtn.Click += new System.EventHandler(this.mOKBtn_Click);
			// 
			// mAddBtn
			// 
			this.mAddBtn.Location = new System.Drawing.Point(380, 13);
			this.mAddBtn.Name = "mAddBtn";
			this.mAddBtn.Size = new System.Drawing.Size(75, 23);
			this.mAddBtn.TabIndex = 3;
			this.mAddBtn.Text = "ADD";
			this.mAddBtn.UseVisualStyleBackColor = true;
			this.mAddBtn.Click += new System.EventHandler(this.mAddBtn_Click);
			// 
			// mDeleteBtn
			// 
			this.mDeleteBtn.Location = new System.Drawing.Point(380, 42);
			this.mDeleteBtn.Name = "mDeleteBtn";
			this.mDeleteBtn.Size = new System.Drawing.Size(75, 23);
			this.mDeleteBtn.TabIndex = 4;
			this.mDeleteBtn.Text = "DELETE";
			this.mDeleteBtn.UseVisualStyleBackColor = true;
			this.mDeleteBtn.Click += new System.EventHandler(this.mDeleteBtn_Click);
			// 
			// mPasswordLabel
			// 
			this.mPasswordLabel.AutoSize = true;
			this.mPasswordLabel.Location = new System.Drawing.Point(12, 166);
			this.mPasswordLabel.Name = "mPasswordLabel";
			this.mPasswordLabel.Size = new System.Drawing.Size(73, 13);
			this.mPasswordLabel.TabIndex = 20;
			this.mPasswordLabel.Text = "PASSWORD:";
			// 
			// mPasswordText
			// 
			this.mPasswordText.Location = new System.Drawing.Point(131, 166);
			this.mPasswordText.Name = "mPasswordText";
			this.mPasswordText.Size = new System.Drawing.Size(243, 20);
			this.mPasswordText.TabIndex = 2;
			this.mPasswordText.TextChanged += new System.EventHandler(this.mPasswordText_TextChanged);
			// 
			// ConfigVIPasswordsDlg
			// 
			this.AcceptButton = this.mOKBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.mCancelBtn;
			this.ClientSize = new System.Drawing.Size(467, 229);
			this.ControlBox = false;
			this.Controls.Add(this.mPasswordText);
			this.Controls.Add(this.mPasswordLabel);
			this.Controls.Add(this.mDeleteBtn);
			this.Controls.Add(this.mAddBtn);
			this.Controls.Add(this.mHelpBtn);
			this.Controls.Add(this.mCancelBtn);
			this.Controls.Add(this.mOKBtn);
			this.Controls.Add(this.mPasswordsListBox);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigVIPasswordsDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CONFIGURATION VI PASSWORDS";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	#endregion
	}
}
