// Stands in for the LoginControls library's LoginDialog (an outside WinForms control library, no package serves it):
// a plain user name / password form. OK hands the credentials to ValidateCredentials; the dialog closes only when a
// handler sets Valid, otherwise it shows the handler's ErrorMessage and stays open. It checks nothing itself.
using System;
using System.Windows.Forms;

namespace LoginControls
{
	public class LoginDialog : Form
	{
		public bool bCheckServerConnection;
		public event EventHandler<ValidateCredentialsEventArgs> ValidateCredentials;
		private readonly TextBox userBox = new TextBox();
		private readonly TextBox passwordBox = new TextBox();
		private readonly CheckBox rememberBox = new CheckBox();
		private readonly Label errorLabel = new Label();

		public LoginDialog()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			passwordBox.UseSystemPasswordChar = true;
			rememberBox.Text = "Remember me";
			errorLabel.AutoSize = true;
			Button ok = new Button();
			ok.Text = "OK";
			ok.Click += delegate { TryLogin(); };
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			panel.Controls.AddRange(new Control[] { userBox, passwordBox, rememberBox, errorLabel, ok, cancel });
			Controls.Add(panel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Username
		{
			get { return userBox.Text; }
			set { userBox.Text = value; }
		}

		public bool TryLogin()
		{
			ValidateCredentialsEventArgs e = new ValidateCredentialsEventArgs(userBox.Text, passwordBox.Text, rememberBox.Checked);
			if (ValidateCredentials != null)
				ValidateCredentials(this, e);
			errorLabel.Text = e.Valid ? "" : e.ErrorMessage;
			if (e.Valid)
				DialogResult = DialogResult.OK;
			return e.Valid;
		}
	}
}
