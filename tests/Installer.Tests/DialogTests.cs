using System.Reflection;
using System.Windows.Forms;
using Xunit;

// the small dialogs: about, the install path prompt
public class DialogTests
{
    private static T Field<T>(Form form, string name)
    {
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    [Fact]
    public void AboutShowsTheProgramsTitleAndVersion()
    {
        using (AboutDialog dialog = new AboutDialog())
        {
            dialog.Show();
            Assert.Equal(StateFlags.PrimaryLabel, Field<Label>(dialog, "lblInstalledVersion").Text);
            Assert.Equal(StateFlags.SecondaryLabel, Field<Label>(dialog, "lblVersion").Text);
            Field<Button>(dialog, "btnOK").PerformClick();
            Assert.False(dialog.Visible);
        }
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
