extern alias Installer;
using LoginControls;
using Xunit;

// U6: the sign-in stays in force: credentials typed into the login dialog go to AuthManager's check, which the update
// server refuses; the dialog stays open and nobody is signed in, online or offline.
[Collection("Log")]
public class LoginTests
{
    [Fact]
    public void LoginIsRefusedAndLeavesNobodySignedIn()
    {
        using (LoginDialog dialog = new LoginDialog())
        {
            dialog.ValidateCredentials += AuthManager.OnValidateCredentials;
            dialog.Username = "admin";
            Assert.False(dialog.TryLogin());
            Assert.NotEqual(System.Windows.Forms.DialogResult.OK, dialog.DialogResult);
        }
        Assert.Equal(Installer::UtilityCommon.eLoginState.NotLoggedIn, AuthManager.ValidatedLoginState);
        Assert.True(SettingsStore.IsKeyEmpty());
        Assert.False(AppConfig.a());
    }
}
