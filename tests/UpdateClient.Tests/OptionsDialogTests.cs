using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// U20: the two options dialogs take their values through their own OK and Cancel handlers; a port out of
// 21..65534 is refused with a message and the dialog stays open.
// in the Log collection with the diagnosis tests: both answer the open forms' message boxes
[Collection("Log")]
public class OptionsDialogTests
{
    private static T Field<T>(Form form, string name)
    {
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    // clicks OK while a timer closes the message box the handler may open; returns whether one was shown
    private static bool ClickOk(Form dialog, Button ok)
    {
        bool shown = false;
        Timer timer = new Timer() { Interval = 200 };
        timer.Tick += delegate
        {
            foreach (Form open in Application.OpenForms)
            {
                if (open != dialog)
                {
                    shown = true;
                    open.Close();
                    return;
                }
            }
        };
        timer.Start();
        ok.PerformClick();
        timer.Stop();
        timer.Dispose();
        return shown;
    }

    [Fact]
    public void UpdateServerOptionsTakeTheHostWithItsPortAndTrimTheRest()
    {
        using (InputDialog dialog = new InputDialog())
        {
            dialog.TitlePrefix = "Client";
            dialog.FirstValue = "ftp.example.com";
            dialog.Submit();
            dialog.Show();
            Assert.Equal("Client - BriroVik Options", dialog.Text);
            Assert.Equal("ftp.example.com", Field<TextBox>(dialog, "updatehost").Text);

            Field<TextBox>(dialog, "updatehost").Text = " ftp://updates.example.com:2121/ ";
            Field<TextBox>(dialog, "updateuser").Text = "  ";
            Field<TextBox>(dialog, "updatefolder").Text = " releases ";
            Assert.False(ClickOk(dialog, Field<Button>(dialog, "buttonOK")));

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal("ftp://updates.example.com:2121/", dialog.FirstValue);
            Assert.Null(dialog.SecondValue);
            Assert.Equal("releases", dialog.ThirdValue);
        }
    }

    [Fact]
    public void UpdateServerOptionsRefuseAPortOutOfRange()
    {
        using (InputDialog dialog = new InputDialog())
        {
            dialog.FirstValue = "old.example.com";
            dialog.Submit();
            dialog.Show();
            Field<TextBox>(dialog, "updatehost").Text = "updates.example.com:65535";

            Assert.True(ClickOk(dialog, Field<Button>(dialog, "buttonOK")));
            Assert.True(dialog.Visible);
            Assert.Equal("old.example.com", dialog.FirstValue);

            Field<Button>(dialog, "buttonCancel").PerformClick();
            Assert.Null(dialog.FirstValue);
            Assert.False(dialog.Visible);
        }
    }

    [Fact]
    public void ServerSettingsTakeTheirValuesAndRefuseABadPort()
    {
        using (SettingsForm dialog = new SettingsForm())
        {
            dialog.ServerName = "db.example.com";
            dialog.Port = 70000;
            dialog.BindControls();
            dialog.Show();
            TextBox port = Field<TextBox>(dialog, "portTextBox");
            Button ok = Field<Button>(dialog, "okButton");
            Assert.Equal("db.example.com", Field<TextBox>(dialog, "serverTextBox").Text);
            Assert.Equal("", port.Text);

            foreach (string bad in new[] { "20", "65535", "port" })
            {
                port.Text = bad;
                Assert.True(ClickOk(dialog, ok));
                Assert.True(dialog.Visible);
            }
            Assert.Equal("db.example.com", dialog.ServerName);

            port.Text = "1433";
            Field<TextBox>(dialog, "userNameTextBox").Text = " sa ";
            Field<TextBox>(dialog, "passwordTextBox").Text = "secret";
            Field<TextBox>(dialog, "databaseTextBox").Text = "";
            Assert.False(ClickOk(dialog, ok));
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal(1433, dialog.Port);
            Assert.Equal("sa", dialog.UserName);
            Assert.Equal("secret", dialog.Password);
            Assert.Null(dialog.DatabaseName);
        }
    }

    [Fact]
    public void ServerSettingsCancelledLeaveTheDefaultPort()
    {
        using (SettingsForm dialog = new SettingsForm())
        {
            dialog.ServerName = "db.example.com";
            dialog.Port = 1433;
            dialog.BindControls();
            dialog.Show();
            Assert.Equal("1433", Field<TextBox>(dialog, "portTextBox").Text);

            Field<Button>(dialog, "cancelButton").PerformClick();
            Assert.Null(dialog.ServerName);
            Assert.Equal(21, dialog.Port);
        }
    }
}
