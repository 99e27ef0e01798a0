// Stands in for the XmlProperty library's ItemEditorForm (an outside WinForms editor, no package serves it):
// shows an object in a property grid; the grid edits the object in place, OK closes the dialog.
using System.Windows.Forms;

namespace XmlProperty
{
	public class ItemEditorForm : Form
	{
		public ItemEditorForm(object item)
		{
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = item;
			Button ok = new Button();
			ok.Text = "OK";
			ok.Dock = DockStyle.Bottom;
			ok.DialogResult = DialogResult.OK;
			Controls.Add(grid);
			Controls.Add(ok);
			AcceptButton = ok;
		}
	}
}
