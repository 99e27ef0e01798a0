/*
 * Shows a fixed-size topmost dialog: InitializeComponent lays out labels all captioned with
 * AppName, then the constructor overwrites the title and two labels from MainForm.
 */
using System;
using System.Windows.Forms;

public class AboutDialog : Form
{
	private static readonly string AppName = "Miller's Guide";
	private System.ComponentModel.IContainer components;
	private Label lblInstallLocation;
	private Label lblInstallPath;
	private Label lblInstalledVersion;
	private Label lblVersion;
	private Button btnOK;
	private Label lblInstalledOn;
	private Label lblInstallDate;
	private Label lblInstallationID;
	[NonSerialized]
	internal string transientValue;

	public AboutDialog()
	{
		InitializeComponent();
		CenterToScreen();
		Text = "" + ResourceStrings.ErrorText + "";
		lblInstalledVersion.Text = MainForm.GetTitle();
		// Formats four version components, such as 1.2.0.5.
		string text = MainForm.GetProductVersion().ToString(4);
		if (string.IsNullOrEmpty(text))
		{
			text = "";
		}
		lblVersion.Text = text;
	}

	private void AboutDialog_Load(object sender, EventArgs e)
	{
	}

	private void btnOK_Click(object sender, EventArgs e)
	{
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The OK button is both AcceptButton and CancelButton, so Enter and Escape also close the
	/// dialog.
	/// </summary>
	private void InitializeComponent()
	{
		lblInstallLocation = new System.Windows.Forms.Label();
		lblInstallPath = new System.Windows.Forms.Label();
		lblInstalledVersion = new System.Windows.Forms.Label();
		lblVersion = new System.Windows.Forms.Label();
		btnOK = new System.Windows.Forms.Button();
		lblInstalledOn = new System.Windows.Forms.Label();
		lblInstallDate = new System.Windows.Forms.Label();
		lblInstallationID = new System.Windows.Forms.Label();
		SuspendLayout();
		lblInstallLocation.AutoSize = true;
		lblInstallLocation.Location = new System.Drawing.Point(33, 70);
		lblInstallLocation.Name = "" + AppName + "";
		lblInstallLocation.Size = new System.Drawing.Size(57, 13);
		lblInstallLocation.TabIndex = 1;
		lblInstallLocation.Text = "" + AppName + "";
		lblInstallPath.AutoSize = true;
		lblInstallPath.Location = new System.Drawing.Point(33, 94);
		lblInstallPath.Name = "" + AppName + "";
		lblInstallPath.Size = new System.Drawing.Size(99, 13);
		lblInstallPath.TabIndex = 2;
		lblInstallPath.Text = "" + AppName + "";
		lblInstalledVersion.AutoSize = true;
		lblInstalledVersion.Location = new System.Drawing.Point(132, 70);
		lblInstalledVersion.Name = "" + AppName + "";
		lblInstalledVersion.Size = new System.Drawing.Size(130, 13);
		lblInstalledVersion.TabIndex = 3;
		lblInstalledVersion.Text = "" + AppName + "";
		lblVersion.AutoSize = true;
		lblVersion.Location = new System.Drawing.Point(132, 94);
		lblVersion.Name = "" + AppName + "";
		lblVersion.Size = new System.Drawing.Size(130, 13);
		lblVersion.TabIndex = 4;
		lblVersion.Text = "" + AppName + "";
		btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		btnOK.Location = new System.Drawing.Point(135, 137);
		btnOK.Name = "" + AppName + "";
		btnOK.Size = new System.Drawing.Size(75, 23);
		btnOK.TabIndex = 16;
		btnOK.Text = "" + AppName + "";
		btnOK.UseVisualStyleBackColor = true;
		btnOK.Click += new System.EventHandler(btnOK_Click);
		lblInstalledOn.AutoSize = true;
		lblInstalledOn.Location = new System.Drawing.Point(33, 21);
		lblInstalledOn.Name = "" + AppName + "";
		lblInstalledOn.Size = new System.Drawing.Size(53, 13);
		lblInstalledOn.TabIndex = 19;
		lblInstalledOn.Text = "" + AppName + "";
		lblInstallDate.AutoSize = true;
		lblInstallDate.Location = new System.Drawing.Point(132, 21);
		lblInstallDate.Name = "" + AppName + "";
		lblInstallDate.Size = new System.Drawing.Size(141, 13);
		lblInstallDate.TabIndex = 20;
		lblInstallDate.Text = "" + AppName + "";
		lblInstallationID.AutoSize = true;
		lblInstallationID.Location = new System.Drawing.Point(132, 44);
		lblInstallationID.Name = "" + AppName + "";
		lblInstallationID.Size = new System.Drawing.Size(170, 13);
		lblInstallationID.TabIndex = 22;
		lblInstallationID.Text = "" + AppName + "";
		AcceptButton = btnOK;
		AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		CancelButton = btnOK;
		ClientSize = new System.Drawing.Size(334, 172);
		Controls.Add(lblInstallationID);
		Controls.Add(lblInstallDate);
		Controls.Add(lblInstalledOn);
		Controls.Add(btnOK);
		Controls.Add(lblVersion);
		Controls.Add(lblInstalledVersion);
		Controls.Add(lblInstallPath);
		Controls.Add(lblInstallLocation);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "" + AppName + "";
		ShowInTaskbar = false;
		SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		Text = "" + AppName + "";
		TopMost = true;
		Load += new System.EventHandler(AboutDialog_Load);
		ResumeLayout(false);
		PerformLayout();
	}
}
