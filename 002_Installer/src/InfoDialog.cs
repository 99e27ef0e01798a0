using System;
using System.IO;
using System.Windows.Forms;

// Shows a package's notes (a text, or its lines) and the file they point to, with OK and Cancel.
public class InfoDialog : Form
{
	private readonly TextBox textBox = new TextBox();

	private readonly Label fileLabel = new Label();

	public string Title;

	public string Body;

	public string[] BodyLines;

	public string FilePath;

	public InfoDialog()
	{
		Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
		Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
		textBox.Multiline = true;
		textBox.ReadOnly = true;
		textBox.ScrollBars = ScrollBars.Vertical;
		textBox.Dock = DockStyle.Fill;
		fileLabel.Dock = DockStyle.Top;
		Controls.Add(textBox);
		Controls.Add(fileLabel);
		Controls.Add(ok);
		Controls.Add(cancel);
		AcceptButton = ok;
		CancelButton = cancel;
	}

	public void RefreshContent()
	{
		Text = Title;
		textBox.Lines = BodyLines ?? new string[] { Body ?? "" };
		fileLabel.Text = FilePath;
		fileLabel.Visible = !string.IsNullOrEmpty(FilePath) && File.Exists(FilePath);
	}
}
