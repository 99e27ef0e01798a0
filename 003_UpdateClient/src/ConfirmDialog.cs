using System.Drawing;
using System.Windows.Forms;

// a message with a "don't ask again"-style check box: set Title, Body, CheckLabel, IsChecked and Buttons, call
// ApplyContent, show it; IsChecked then tells whether the user ticked the box
public class ConfirmDialog : Form
{
	private readonly Label bodyLabel = new Label();

	private readonly CheckBox checkBox = new CheckBox();

	private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

	public string Title;

	public string Body;

	public string CheckLabel;

	public MessageBoxButtons Buttons = MessageBoxButtons.OK;

	public bool IsChecked
	{
		get { return checkBox.Checked; }
		set { checkBox.Checked = value; }
	}

	public ConfirmDialog()
	{
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MinimizeBox = false;
		MaximizeBox = false;
		ClientSize = new Size(420, 200);
		bodyLabel.SetBounds(12, 12, 396, 110);
		checkBox.SetBounds(12, 128, 396, 24);
		buttonPanel.SetBounds(12, 160, 396, 32);
		buttonPanel.FlowDirection = FlowDirection.RightToLeft;
		Controls.Add(bodyLabel);
		Controls.Add(checkBox);
		Controls.Add(buttonPanel);
	}

	public void ApplyContent()
	{
		Text = Title;
		bodyLabel.Text = Body;
		checkBox.Text = CheckLabel;
		buttonPanel.Controls.Clear();
		if (Buttons == MessageBoxButtons.OKCancel)
		{
			AddButton("Cancel", DialogResult.Cancel);
		}
		AddButton("OK", DialogResult.OK);
	}

	private void AddButton(string text, DialogResult result)
	{
		Button button = new Button();
		button.Text = text;
		button.DialogResult = result;
		buttonPanel.Controls.Add(button);
		if (result == DialogResult.OK)
		{
			AcceptButton = button;
		}
		else
		{
			CancelButton = button;
		}
	}
}
