using System;
using System.Windows.Forms;

public class LinkNoticeDialog : Form
{
	public string TargetUrl;

	public static bool VerboseLogging;

	private static Listener listeners;

	private System.ComponentModel.IContainer components;

	private Button okButton;

	private TextBox messageTextBox;

	private LinkLabel linkLabel;

	private GroupBox groupBox;

	public delegate void Listener(object sender, LogEntry entry);

	public LinkNoticeDialog()
	{
		InitializeComponent();
		CenterToScreen();
	}

	private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		OpenUrl(TargetUrl);
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		Close();
	}

	public static bool TryOpenUrl(string url)
	{
		string text = "";
		try
		{
			int num = 150;
			int num2 = 150;
			text = Localizer.b("", 7);
			WebBrowser webBrowser = new WebBrowser();
			text = Localizer.b("", 7);
			webBrowser.Visible = false;
			text = Localizer.b("", 7);
			webBrowser.MinimumSize = new global::System.Drawing.Size(num, num2);
			text = Localizer.b("", 7);
			webBrowser.Navigate(url, newWindow: true);
			return true;
		}
		catch (InvalidCastException pd)
		{
			LogNavigationError(url, text, pd);
			MessageBox.Show(Localizer.b("", 7) + url, Localizer.b("", 7));
			return false;
		}
		catch (Exception ex)
		{
			LogNavigationError(url, text, ex);
			MessageBox.Show(Localizer.b("", 7) + url + Localizer.b("", 7) + text + Localizer.b("", 7) + ex.Message, Localizer.b("", 7));
			return false;
		}
	}

	public static void OpenUrl(string url)
	{
		string text = "";
		try
		{
			int num = 150;
			int num2 = 150;
			text = Localizer.b("", 19);
			WebBrowser webBrowser = new WebBrowser();
			text = Localizer.b("", 19);
			webBrowser.Visible = false;
			text = Localizer.b("", 19);
			webBrowser.MinimumSize = new global::System.Drawing.Size(num, num2);
			text = Localizer.b("", 19);
			webBrowser.Navigate(url, newWindow: true);
		}
		catch (InvalidCastException pd)
		{
			LogNavigationError(url, text, pd);
			MessageBox.Show(Localizer.b("", 19) + url, Localizer.b("", 19));
		}
		catch (Exception ex)
		{
			LogNavigationError(url, text, ex);
			MessageBox.Show(Localizer.b("", 19) + url + Localizer.b("", 19) + text + Localizer.b("", 19) + ex.Message, Localizer.b("", 19));
		}
	}

	private static void LogNavigationError(string url, string step, Exception exception)
	{
		try
		{
			if (!VerboseLogging)
			{
				return;
			}
			global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
			stringBuilder.AppendLine(Localizer.b("", 12) + url);
			stringBuilder.AppendLine(Localizer.b("", 12) + step);
			stringBuilder.AppendLine("");
			stringBuilder.AppendLine("");
			Exception ex = exception;
			while (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Type type = exception.GetType();
				if (type != null && type.FullName != null)
				{
					stringBuilder.AppendLine(Localizer.b("", 12) + type.FullName);
				}
				stringBuilder.AppendLine(Localizer.b("", 12));
				stringBuilder.Append(ex.Message);
				ex = ex.InnerException;
			}
			LogError(stringBuilder.ToString());
			LogFooter();
		}
		catch
		{
		}
	}

	public static void AddListener(Listener listener)
	{
		Listener current = listeners;
		Listener previous;
		do
		{
			previous = current;
			Listener value = (Listener)Delegate.Combine(previous, listener);
			current = global::System.Threading.Interlocked.CompareExchange(ref listeners, value, previous);
		}
		while (current != previous);
	}

	public static void RemoveListener(Listener listener)
	{
		Listener current = listeners;
		Listener previous;
		do
		{
			previous = current;
			Listener value = (Listener)Delegate.Remove(previous, listener);
			current = global::System.Threading.Interlocked.CompareExchange(ref listeners, value, previous);
		}
		while (current != previous);
	}

	private static void Publish(LogEntry entry)
	{
		try
		{
			Listener handler = listeners;
			if (handler != null && entry != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}

	private static void Log(LogEntry entry)
	{
		Publish(entry);
	}

	private static void LogFooter()
	{
		Log(new LogEntry(LogLevel2.Info, Localizer.b("", 1)));
	}

	private static void LogError(string message)
	{
		Log(new LogEntry(LogLevel2.Error, message));
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		okButton = new System.Windows.Forms.Button();
		messageTextBox = new System.Windows.Forms.TextBox();
		linkLabel = new System.Windows.Forms.LinkLabel();
		groupBox = new System.Windows.Forms.GroupBox();
		groupBox.SuspendLayout();
		SuspendLayout();
		okButton.Location = new global::System.Drawing.Point(387, 133);
		okButton.Name = Localizer.b("", 0);
		okButton.Size = new global::System.Drawing.Size(75, 23);
		okButton.TabIndex = 0;
		okButton.Text = Localizer.b("", 0);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += new global::System.EventHandler(okButton_Click);
		messageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		messageTextBox.Location = new global::System.Drawing.Point(15, 25);
		messageTextBox.Multiline = true;
		messageTextBox.Name = Localizer.b("", 0);
		messageTextBox.ReadOnly = true;
		messageTextBox.Size = new global::System.Drawing.Size(419, 33);
		messageTextBox.TabIndex = 2;
		messageTextBox.Text = Localizer.b("", 0);
		linkLabel.AutoSize = true;
		linkLabel.Location = new global::System.Drawing.Point(12, 73);
		linkLabel.Name = Localizer.b("", 0);
		linkLabel.Size = new global::System.Drawing.Size(146, 13);
		linkLabel.TabIndex = 3;
		linkLabel.TabStop = true;
		linkLabel.Text = Localizer.b("", 0);
		linkLabel.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
		groupBox.Controls.Add(linkLabel);
		groupBox.Controls.Add(messageTextBox);
		groupBox.Location = new global::System.Drawing.Point(13, 14);
		groupBox.Name = Localizer.b("", 0);
		groupBox.Size = new global::System.Drawing.Size(449, 102);
		groupBox.TabIndex = 4;
		groupBox.TabStop = false;
		groupBox.Text = Localizer.b("", 0);
		base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new global::System.Drawing.Size(474, 171);
		base.Controls.Add(groupBox);
		base.Controls.Add(okButton);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = Localizer.b("", 0);
		base.Text = Localizer.b("", 0);
		groupBox.ResumeLayout(performLayout: false);
		groupBox.PerformLayout();
		ResumeLayout(performLayout: false);
	}
}
