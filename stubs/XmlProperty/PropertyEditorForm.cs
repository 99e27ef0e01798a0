// Stands in for the XmlProperty library's PropertyEditorForm (an outside WinForms editor, no package serves it):
// edits a settings element after a template (<Settings><Property name= type= default= values=/>...): one row per
// template property, its value read from the settings element's attribute of that name (else the default);
// OK writes the values back as attributes.
using System.Windows.Forms;
using System.Xml;

namespace XmlProperty
{
	public class PropertyEditorForm : Form
	{
		private readonly XmlElement template;
		private readonly XmlElement settings;
		private readonly DataGridView grid = new DataGridView();

		public PropertyEditorForm(XmlElement template, XmlElement settings)
		{
			this.template = template;
			this.settings = settings;
			grid.Dock = DockStyle.Fill;
			grid.AllowUserToAddRows = false;
			grid.Columns.Add("Name", "Name");
			grid.Columns.Add("Value", "Value");
			grid.Columns[0].ReadOnly = true;
			foreach (XmlElement property in template.SelectNodes("Property"))
			{
				string name = property.GetAttribute("name");
				string value = settings.HasAttribute(name) ? settings.GetAttribute(name) : property.GetAttribute("default");
				grid.Rows.Add(name, value);
			}
			Button ok = new Button();
			ok.Text = "OK";
			ok.Dock = DockStyle.Bottom;
			ok.DialogResult = DialogResult.OK;
			ok.Click += delegate { Apply(); };
			Controls.Add(grid);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		public void centerToScreen()
		{
			StartPosition = FormStartPosition.CenterScreen;
		}

		private void Apply()
		{
			foreach (DataGridViewRow row in grid.Rows)
			{
				settings.SetAttribute((string)row.Cells[0].Value, row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString());
			}
		}
	}
}
