using System.Windows.Forms;

// The program's about window: its name and version, and OK.
public class AboutForm2 : Form
{
	public AboutForm2()
	{
		Label text = new Label();
		text.Text = Application.ProductName + " " + Application.ProductVersion;
		text.Dock = DockStyle.Fill;
		Button ok = new Button();
		ok.Text = "OK";
		ok.Dock = DockStyle.Bottom;
		ok.DialogResult = DialogResult.OK;
		Controls.Add(text);
		Controls.Add(ok);
		AcceptButton = ok;
		StartPosition = FormStartPosition.CenterParent;
	}
}
