using System;
using System.Diagnostics;
using System.Windows.Forms;

// Shows the notice a package carries before it is installed: a message or its lines, and a link;
// OK goes on with the install, Cancel stops it.
public class AboutForm : Form
{
	public string Title;
	public string Message;
	public string[] Details;
	public string LinkUrl;

	private TextBox text;
	private LinkLabel link;
	private Button confirmButton;
	private Button cancel;

	public AboutForm()
	{
		text = new TextBox();
		text.Multiline = true;
		text.ReadOnly = true;
		text.ScrollBars = ScrollBars.Vertical;
		text.SetBounds(12, 12, 460, 200);
		link = new LinkLabel();
		link.SetBounds(12, 220, 460, 20);
		link.LinkClicked += OnLinkClicked;
		confirmButton = new Button();
		confirmButton.Text = "OK";
		confirmButton.DialogResult = DialogResult.OK;
		confirmButton.SetBounds(316, 250, 75, 23);
		cancel = new Button();
		cancel.Text = "Cancel";
		cancel.DialogResult = DialogResult.Cancel;
		cancel.SetBounds(397, 250, 75, 23);
		Controls.AddRange(new Control[] { text, link, confirmButton, cancel });
		AcceptButton = confirmButton;
		CancelButton = cancel;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		ClientSize = new System.Drawing.Size(484, 285);
	}

	public void LoadContent()
	{
		Text = Title;
		text.Text = Details != null ? string.Join(Environment.NewLine, Details) : Message;
		link.Text = LinkUrl;
		link.Visible = !string.IsNullOrEmpty(LinkUrl);
	}

	private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			Process.Start(LinkUrl);
		}
		catch (Exception)
		{
		}
	}
}
