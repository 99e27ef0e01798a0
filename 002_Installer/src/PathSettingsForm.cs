/*
 * A modal folder-picker dialog. The caller sets DialogTitle and SelectedFolder, then calls
 * UpdateDisplay to copy them into the text boxes. Browse opens a folder browser starting at the
 * current path. OK is enabled only while the path box has text, and it stores the trimmed path
 * back into SelectedFolder. Cancel or Escape closes the form with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;

public class PathSettingsForm : Form
{
	/// <summary>
	/// Read by UpdateDisplay and the Browse handler; SelectedFolder is also the output, overwritten
	/// when OK is clicked.
	/// </summary>
	public string DialogTitle, SelectedFolder;

	private IContainer components;
	private Button browseButton;
	private GroupBox locationGroupBox;
	private TextBox installDirTextBox;
	private TextBox robotFileTextBox;

	private TextBox calFileTextBox;

	private Button cancelButton;

	private Button okButton;

	private GroupBox separatorGroupBox;

	public PathSettingsForm()
	{
		InitializeComponent();
		CenterToScreen();
		// Setting CancelButton makes Escape close the dialog as Cancel.
		cancelButton.DialogResult = DialogResult.Cancel;
		CancelButton = cancelButton;
		okButton.DialogResult = DialogResult.OK;
	}
	public void UpdateDisplay()
	{
		if (!string.IsNullOrEmpty(DialogTitle))
		{
			robotFileTextBox.Text = "                                                                                                                                              " + DialogTitle + "                                                                                                                                              ";
		}
		else
		{
			robotFileTextBox.Text = "                                                                                                                                                    ";
		}
		calFileTextBox.Text = "                                                                                                                                                                                                     ";
		if (string.IsNullOrEmpty(SelectedFolder))
		{
			installDirTextBox.Text = "";
			// This is set directly because assigning an empty string to an already empty box
			// raises no TextChanged.
			okButton.Enabled = false;
		}
		else
		{
			// If this changes the text, installDirTextBox_TextChanged fires and enables OK.
			installDirTextBox.Text = SelectedFolder;
		}
	}

	private void PathSettingsForm_Load(object sender, EventArgs e)
	{
	}

	private void locationGroupBox_Enter(object sender, EventArgs e)
	{
	}

	private void robotFileTextBox_TextChanged(object sender, EventArgs e)
	{
	}

	private void calFileTextBox_TextChanged(object sender, EventArgs e)
	{
	}

	private void browseButton_Click(object sender, EventArgs e)
	{
		// Any exception from building or showing the browser is swallowed, and the path stays
		// unchanged.
		try
		{
			var folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.ShowNewFolderButton = true;
			folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
			folderBrowserDialog.SelectedPath = installDirTextBox.Text;
			if (!string.IsNullOrEmpty(DialogTitle))
			{
				folderBrowserDialog.Description = "                                                                                                                                              " + DialogTitle + "                                                                                                                                              ";
			}
			else
			{
				folderBrowserDialog.Description = "                                                                                                                                                    ";
			}
			// Only an OK result replaces the path; cancelling the browser keeps the previous text.
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				installDirTextBox.Text = folderBrowserDialog.SelectedPath;
			}
		}
		catch (Exception)
		{
		}
	}

	private void installDirTextBox_TextChanged(object sender, EventArgs e)
	{
		// Text made only of spaces still enables OK, even though okButton_Click trims it to an
		// empty string.
		if (string.IsNullOrEmpty(installDirTextBox.Text))
		{
			okButton.Enabled = false;
		}
		else
		{
			okButton.Enabled = true;
		}
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		// For example, "  C:\Robot " is stored as "C:\Robot".
		this.SelectedFolder = installDirTextBox.Text.Trim();
		base.DialogResult = DialogResult.OK;
		Close();
	}

	private void cancelButton_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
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
	/// The path box and Browse sit inside the location group, with OK and Cancel below a thin
	/// separator group.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = new ComponentResourceManager(typeof(PathSettingsForm));
		browseButton = new Button();
		locationGroupBox = new GroupBox();
		installDirTextBox = new TextBox();
		robotFileTextBox = new TextBox();
		calFileTextBox = new TextBox();
		cancelButton = new Button();
		okButton = new Button();
		
		separatorGroupBox = new GroupBox();
		
		locationGroupBox.SuspendLayout();
		
		SuspendLayout();
		browseButton.Location = new Point(274, 19);
		browseButton.Name = "button1";
		browseButton.Size = new Size(106, 27);
		browseButton.TabIndex = 0;
		browseButton.Text = "Brow&se";
		browseButton.UseVisualStyleBackColor = true;
		browseButton.Click += browseButton_Click;
		locationGroupBox.Controls.Add(installDirTextBox);
		locationGroupBox.Controls.Add(browseButton);
		locationGroupBox.Location = new Point(12, 158);
		locationGroupBox.Name = "groupBox1";
		locationGroupBox.Size = new Size(412, 59);
		locationGroupBox.TabIndex = 3;
		locationGroupBox.TabStop = false;
		locationGroupBox.Text = "Robot Location:";
		locationGroupBox.Enter += locationGroupBox_Enter;
		installDirTextBox.BackColor = SystemColors.Control;
		installDirTextBox.BorderStyle = BorderStyle.None;
		installDirTextBox.Location = new Point(6, 28);
		installDirTextBox.Name = "txt_installdir";
		installDirTextBox.Size = new Size(252, 13);
		installDirTextBox.TabIndex = 1;
		installDirTextBox.TextChanged += installDirTextBox_TextChanged;
		robotFileTextBox.BackColor = SystemColors.Control;
		robotFileTextBox.BorderStyle = BorderStyle.None;
		robotFileTextBox.Location = new Point(26, 12);
		robotFileTextBox.Name = "txt_Robot_File";
		robotFileTextBox.Size = new Size(377, 13);
		robotFileTextBox.TabIndex = 4;
		robotFileTextBox.TextChanged += robotFileTextBox_TextChanged;
		calFileTextBox.BackColor = SystemColors.Control;
		calFileTextBox.BorderStyle = BorderStyle.None;
		calFileTextBox.Location = new Point(26, 40);
		calFileTextBox.Multiline = true;
		calFileTextBox.Name = "txt_Cal_File";
		calFileTextBox.Size = new Size(377, 91);
		calFileTextBox.TabIndex = 5;
		calFileTextBox.TextChanged += calFileTextBox_TextChanged;
		cancelButton.Location = new Point(327, 252);
		cancelButton.Name = "button3";
		cancelButton.Size = new Size(76, 24);
		cancelButton.TabIndex = 1;
		cancelButton.Text = "Cancel";
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += cancelButton_Click;
	

		okButton.Location = new Point(217, 252);
		okButton.Name = "button4";
		okButton.Size = new Size(76, 24);
		okButton.TabIndex = 2;
		okButton.Text = "Ok";
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += okButton_Click;
		
		
		separatorGroupBox.Location = new Point(0, 227);
		separatorGroupBox.Name = "groupBox2";
		separatorGroupBox.Size = new Size(439, 10);
		separatorGroupBox.TabIndex = 6;
		separatorGroupBox.TabStop = false;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(436, 289);
		Controls.Add(separatorGroupBox);
		Controls.Add(calFileTextBox);
		Controls.Add(robotFileTextBox);
		Controls.Add(locationGroupBox);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		Icon = (Icon)resources.GetObject("$this.Icon");
		Name = "i";
		Text = "ROBOT BACKUP";
		Load += PathSettingsForm_Load;
		locationGroupBox.ResumeLayout(false);
		locationGroupBox.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
