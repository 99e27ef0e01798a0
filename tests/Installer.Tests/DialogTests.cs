using System.Reflection;
using System.Windows.Forms;
using Xunit;

// the small dialogs: the install path prompt
public class DialogTests
{
    private static T Field<T>(Form form, string name)
    {
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    [Fact]
    public void PathPromptReturnsTheChosenFolderOnlyOnceOneIsGiven()
    {
        using (PathSettingsForm dialog = new PathSettingsForm())
        {
            dialog.DialogTitle = "Viewer";
            dialog.UpdateDisplay();
            dialog.Show();
            Button ok = Field<Button>(dialog, "okButton");
            Assert.False(ok.Enabled);

            Field<TextBox>(dialog, "installDirTextBox").Text = "  /opt/viewer ";
            Assert.True(ok.Enabled);
            ok.PerformClick();
            Assert.Equal("/opt/viewer", dialog.SelectedFolder);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }
    }
}
