/*
 * Runs the login flow and tracks the current login state for the application. The public entry
 * points all funnel into Login, and a test-and-set flag lets only one attempt run at a time.
 * Credentials are checked by OnValidateCredentials, either online through Authenticate or offline
 * against SettingsStore. It stores its verdict in ValidatedLoginState, which Login reads
 * afterwards to choose between server and local login. State changes pass through
 * ChangeLoginState, which notifies loginStateChanged subscribers only when something differs.
 * Every log line becomes a LogEntry handed to errorOccurred subscribers, so output is dropped when
 * nobody subscribes.
 */
#pragma warning disable
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using LoginControls;

public static class AuthManager
{
    public delegate void LoginStateHandlerList(object sender, LoginStateHolder e);

    public delegate void ErrorHandlerList(object sender, LogEntry e);

    static string g_sCaption = Localizer.b("", 18);
    public static readonly UtilityCommon.eLoginRequired LoginRequirement = UtilityCommon.eLoginRequired.Optional;
    /// <summary>
    /// Current state; ChangeLoginState writes it and notifies listeners, while ApplyLoginState
    /// writes it silently.
    /// </summary>
    static UtilityCommon.eLoginState g_eLoginState = UtilityCommon.eLoginState.NotLoggedIn;
    /// <summary>
    /// Counts IsOnline failures logged in full; once it reaches 5, later failures log only a
    /// one-line message.
    /// </summary>
    public static int RetryCount = 0;
    static private Object thisLock = new Object();
    /// <summary>
    /// Set and cleared only under thisLock by ConnectLock and ConnectUnlock; true while a Login
    /// call owns the attempt.
    /// </summary>
    static private volatile bool g_bConnectingServer = false;
    /// <summary>
    /// Created on the first StartHeartbeat call and reused afterwards.
    /// </summary>
    static private ConfigLoader2 sodProgress = null;
    /// <summary>
    /// False only while OnValidateCredentials runs, so OnHeartbeat does not act on values that are
    /// half updated.
    /// </summary>
    private static bool g_bCredentialsValidated = true;
    /// <summary>
    /// This and g_sLastPassword cache the AppConfig.f() and AppConfig.e() values seen at the last
    /// state change, for change detection.
    /// </summary>
    private static string g_sLastUsername = "";
    private static string g_sLastPassword = "";
    /// <summary>
    /// Verdict of the most recent OnValidateCredentials call. Login reads it even on paths that
    /// skip validation, so it can carry over from an earlier call.
    /// </summary>
    public static UtilityCommon.eLoginState ValidatedLoginState = UtilityCommon.eLoginState.NotLoggedIn;
    private static string g_sLogPrefix = Localizer.b("", 18);

    private static event LoginStateHandlerList loginStateChanged;
    private static event ErrorHandlerList errorOccurred;

    public static UtilityCommon.eLoginState GetLoginState()
    {
        return g_eLoginState;
    }

    /// <summary>
    /// Unlike ApplyLoginState, this path caches the current values and raises loginStateChanged
    /// when anything differs.
    /// </summary>
    public static void SetLoginState(UtilityCommon.eLoginState state)
    {
        ChangeLoginState(state);
    }

    /// <summary>
    /// Writes the field directly: no listener is notified and the cached values in g_sLastUsername
    /// and g_sLastPassword are left as they were.
    /// </summary>
    public static void ApplyLoginState(UtilityCommon.eLoginState state)
    {
        g_eLoginState = state;
    }

    public static string GetLoginStateLabel()
    {
        switch (GetLoginState())
        {
            case UtilityCommon.eLoginState.LocalLogin:
                return Localizer.b("", 16);

            case UtilityCommon.eLoginState.ServerLogin:
                return Localizer.b("", 16);

            default:
                return Localizer.b("", 16);
        }
    }

    /// <summary>
    /// The default enum value is tested first; for local and server logins the AppConfig.f() value
    /// is appended to the localized text.
    /// </summary>
    public static string DescribeLoginState(UtilityCommon.eLoginState loginState)
    {
        if (loginState == default(UtilityCommon.eLoginState))
            return Localizer.b("", 14);

        if (loginState == UtilityCommon.eLoginState.LocalLogin)
            return Localizer.b("", 14) + AppConfig.f();

        if (loginState == UtilityCommon.eLoginState.ServerLogin)
            return Localizer.b("", 14) + AppConfig.f();

        return Localizer.b("", 14);
    }

    /// <summary>
    /// Returns true only when NetworkInterface reports an available network; any exception yields
    /// false. The first five exceptions log the prefix plus a full description and bump RetryCount;
    /// from then on a single line with ex.Message is logged.
    /// </summary>
    public static bool IsOnline()
    {
        bool bOnline = false;
        try
        {
            if (NetworkInterface.GetIsNetworkAvailable())
                bOnline = true;
            else
                LogWarning(g_sLogPrefix + Localizer.b("", 2));
        }
        catch (System.Exception ex)
        {
            if (RetryCount < 5)
            {
                LogError(g_sLogPrefix + Localizer.b("", 2));
                LogError(ExceptionFormatter.Describe(ex, null));
                RetryCount++;
            }
            else
            {
                LogError(g_sLogPrefix + Localizer.b("", 2) + ex.Message);
            }
        }

        return bOnline;
    }

    /// <summary>
    /// When AppConfig.a() is true, bShowDialog is false, so Login's condition !AppConfig.a() ||
    /// bShowDialog fails and the dialog is skipped, going straight to the key checks.
    /// </summary>
    public static void RunStartupCheck()
    {
        bool bShowDialog = true;
        string sTitle = Localizer.b("", 14);

        if (AppConfig.a())
        {
            bShowDialog = false;
            sTitle = Localizer.b("", 14);
        }

        Login(sTitle, bShowDialog, false, false);
    }

    /// <summary>
    /// Passing bShowDialog true forces the dialog even when AppConfig.a() is true.
    /// </summary>
    public static void RequestLogin()
    {
        Login(Localizer.b("", 3), true, false, false);
    }

    /// <summary>
    /// Uses ApplyLoginState, so loginStateChanged is not raised for the logout.
    /// </summary>
    public static void Logout()
    {
        LogInfo(Localizer.b("", 19));
        LogSeparator();
        AppConfig.d();
        ApplyLoginState(UtilityCommon.eLoginState.NotLoggedIn);
    }

    /// <summary>
    /// Does nothing unless a reconnect is requested and the state is not already ServerLogin. It
    /// runs silently, which suppresses only the invalid-key message box on the online path.
    /// </summary>
    public static void AttemptLogin(bool bReconnectServer)
    {
        if (bReconnectServer && GetLoginState() != UtilityCommon.eLoginState.ServerLogin)
            Login(Localizer.b("", 6), false, bReconnectServer, true);
    }

    /// <summary>
    /// bReconnectServer is true, so Login validates the stored AppConfig values and never
    /// constructs a LoginDialog.
    /// </summary>
    public static void ShowLoginDialog()
    {
        Login(Localizer.b("", 8), false, true, true);
    }

    /// <summary>
    /// Test-and-set under the lock: only the caller that flips the flag from false gets true, and
    /// any concurrent caller gets false.
    /// </summary>
    private static bool ConnectLock()
    {
        bool Result = false;

        lock (AuthManager.thisLock)
        {
            if (g_bConnectingServer == false)
            {
                Result = true;
                g_bConnectingServer = true;
            }
        }

        return Result;
    }

    static void ConnectUnlock()
    {
        lock (AuthManager.thisLock)
        {
            g_bConnectingServer = false;
        }
    }

    /// <summary>
    /// ets is committed in the inner finally, so early returns inside the inner try still pass
    /// through SetLoginState. If the lock is not acquired, the method returns before that try, and
    /// the state is left untouched.
    /// </summary>
    private static void Login(string sTitle, bool bShowDialog, bool bReconnectServer, bool bSilent)
    {
        UtilityCommon.eLoginState ets = UtilityCommon.eLoginState.NotLoggedIn;

        bool bLocked = ConnectLock();
        try
        {
            if (!bLocked)
                return;

            LogInfo(sTitle);
            LogSeparator();
            // Seeding ets with the current state makes the dialog-cancel and missing-runtime
            // returns re-commit the same state, which ChangeLoginState turns into a no-op unless
            // cached values differ.
            ets = GetLoginState();

            try
            {
                // The reconnect path builds the event args from three AppConfig values and calls
                // the validation handler directly. On success it falls through to the online and
                // offline checks below.
                if (bReconnectServer)
                {
                    // Validate the stored credentials without showing the dialog
                    ValidateCredentialsEventArgs upvc = new ValidateCredentialsEventArgs(AppConfig.f(), AppConfig.e(), AppConfig.b());
                    OnValidateCredentials(null, upvc);

                    if (!upvc.Valid)
                    {
                        LogWarning(g_sLogPrefix + Localizer.b("", 17));
                        if (!String.IsNullOrEmpty(upvc.ErrorMessage))
                            LogWarning(g_sLogPrefix + upvc.ErrorMessage);
                        ets = UtilityCommon.eLoginState.NotLoggedIn;
                        return;
                    }
                }
                else if (!AppConfig.a() || bShowDialog)
                {
                    LogInfo(g_sLogPrefix + Localizer.b("", 17));

                    // Checks for the x86 2022 VC runtime at AppStrings.MinimumVersion; the message
                    // shows that version with four components.
                    if (!VersionUtil.IsRedistPresent(UtilityCommon.eVCRedistVersion.eVCR2022x86, AppStrings.MinimumVersion))
                    {
                        string sMessage = String.Format(Localizer.b("", 17), VcRedistDetector.GetDisplayName(UtilityCommon.eVCRedistVersion.eVCR2022x86), AppStrings.MinimumVersion.ToString(4));
                        LogSeparator();
                        LogError(sMessage);
                        MessageBox.Show(sMessage, Localizer.b("", 17), MessageBoxButtons.OK);
                        return;
                    }

                    LoginDialog loginDialog = new LoginDialog();
                    loginDialog.bCheckServerConnection = MainForm.ViewModes.n();
                    loginDialog.Username = AppConfig.f();

                    // The dialog raises this event to validate input, and that is how
                    // ValidatedLoginState gets set before the checks below.
                    loginDialog.ValidateCredentials += new EventHandler<LoginControls.ValidateCredentialsEventArgs>(OnValidateCredentials);

                    if (loginDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        LogWarning(g_sLogPrefix + Localizer.b("", 17));
                        MessageBox.Show(Localizer.b("", 17), g_sCaption, MessageBoxButtons.OK);
                        return;
                    }
                }

                bool bOnline = IsOnline();
                bool bOffline = !bOnline;

                if (bOnline)
                {
                    // A validation that fell back to local users forces the offline branch even
                    // with a network present.
                    if (ValidatedLoginState == UtilityCommon.eLoginState.LocalLogin)
                    {
                        bOffline = true;
                    }
                    else if (SettingsStore.IsValidKey(AppConfig.f()))
                    {
                        SettingsStore.Update(AppConfig.f());
                        ets = UtilityCommon.eLoginState.ServerLogin;
                    }
                    else
                    {
                        ets = UtilityCommon.eLoginState.NotLoggedIn;
                        // On an invalid key bOffline stays false, so there is no local fallback on
                        // this path.
                        if (!bSilent)
                            MessageBox.Show(Localizer.b("", 17), g_sCaption, MessageBoxButtons.OK);
                    }
                }

                // Reached when there is no network or validation was local. The message box here
                // ignores bSilent.
                if (bOffline)
                {
                    if (SettingsStore.IsValidKey(AppConfig.f()))
                    {
                        SettingsStore.Update(AppConfig.f());
                        ets = UtilityCommon.eLoginState.LocalLogin;
                    }
                    else
                    {
                        MessageBox.Show(Localizer.b("", 17), Localizer.b("", 17));
                        ets = UtilityCommon.eLoginState.NotLoggedIn;
                    }
                }
            }
            catch (System.Exception axb)
            {
                LogError(g_sLogPrefix + Localizer.b("", 17));
                LogError(g_sLogPrefix + axb.Message);
                ets = UtilityCommon.eLoginState.NotLoggedIn;
            }
            finally
            {
                LogInfo(g_sLogPrefix + Localizer.b("", 17));
                SetLoginState(ets);
            }
        }
        catch
        {
        }
        finally
        {
            // Unlocking only when acquired keeps a rejected caller from clearing the flag of the
            // attempt that is still running.
            if (bLocked)
                ConnectUnlock();
        }
    }

    /// <summary>
    /// Input is rejected in order: empty username (fv), username containing the Localizer.b("", 10)
    /// text (fw), empty password (fx), password containing it (fy), then no network (cw). Only
    /// after these checks does XmlStore.LoadDataSet replace ginfo. Most catch blocks refresh
    /// NetworkMonitor, log the error and set Result via ExceptionFormatter.Classify.
    /// </summary>
    private static ItemRecord Authenticate(string username, string password)
    {
        ItemRecord ginfo = new ItemRecord();

        try
        {
            if (String.IsNullOrEmpty(username))
            {
                ginfo.Reset(ErrorCode2.fv);
                return ginfo;
            }

            if (username.Contains(Localizer.b("", 10)))
            {
                ginfo.Reset(ErrorCode2.fw);
                return ginfo;
            }

            if (String.IsNullOrEmpty(password))
            {
                ginfo.Reset(ErrorCode2.fx);
                return ginfo;
            }

            if (password.Contains(Localizer.b("", 10)))
            {
                ginfo.Reset(ErrorCode2.fy);
                return ginfo;
            }

            // Reports a ConnectFailure to NetworkMonitor so it reflects the outage, just as a
            // failed request would.
            if (NetworkInterface.GetIsNetworkAvailable() == false)
            {
                NetworkMonitor.HandleStatus(WebExceptionStatus.ConnectFailure);
                ginfo.Reset(ErrorCode2.cw);
                return ginfo;
            }

            LogInfo(Localizer.b("", 10));
            ginfo = XmlStore.LoadDataSet(username, password);
            NetworkMonitor.Refresh();
        }
        catch (UtilityCommon.CriticalMessageException axb)
        {
            NetworkMonitor.Refresh();
            LogError(null, ExceptionFormatter.FormatCriticalMessage(axb, null));

            if (!String.IsNullOrEmpty(axb.Message))
            {
                string caption = ExceptionFormatter.DefaultLabel;
                System.Windows.Forms.MessageBox.Show(ExceptionFormatter.NormalizeLines(axb.Message), caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        catch (System.Reflection.TargetInvocationException pd)
        {
            NetworkMonitor.Refresh();
            LogError(null, ExceptionFormatter.FormatTargetInvocationError(pd, null));
            ginfo.Result = ExceptionFormatter.Classify(pd);
        }
        catch (System.Runtime.Serialization.SerializationException axb)
        {
            NetworkMonitor.Refresh();
            LogError(null, ExceptionFormatter.FormatSerialization(axb, null));
        }
        catch (System.Net.WebException axb)
        {
            WebExceptionStatus wes = axb.Status;

            NetworkMonitor.HandleWebException(axb);
            LogError(null, ExceptionFormatter.GetWebExceptionReport(axb, null));
            ginfo.Result = ExceptionFormatter.Classify(axb);
        }
        catch (System.Runtime.Remoting.RemotingException pd)
        {
            NetworkMonitor.Refresh();
            LogError(null, ExceptionFormatter.Describe(pd, null));
            ginfo.Result = ExceptionFormatter.Classify(pd);
        }
        catch (System.Security.Cryptography.CryptographicException axc)
        {
            NetworkMonitor.Refresh();
            LogError(null, ExceptionFormatter.Describe(axc, null));
            ginfo.Result = ExceptionFormatter.Classify(axc);
        }
        catch (ArgumentNullException axb)
        {
            // The lower-cased target-site text is searched for "wes". On a match, a note about
            // addresses that begin with https is logged both before and after the formatted error.
            string strTargetSite = "";

            if (axb != null && axb.TargetSite != null)
            {
                if (axb.TargetSite != null)
                    strTargetSite = axb.TargetSite.ToString();
                else
                    strTargetSite = "";
            }
            if (strTargetSite != null)
                strTargetSite = strTargetSite.ToLower();

            if (strTargetSite.Contains("wes"))
            {
                LogSeparator();
                LogError("\r\nNETWORK EXCEPTION \".NET Framework can experience exceptions when the address being tested begins with \\\" https\\\".\" - c.e");
            }

            LogError(null, ExceptionFormatter.FormatArgumentNullError(axb, null));

            if (strTargetSite.Contains("wes"))
            {
                LogSeparator();
                LogNotice("\r\nNETWORK EXCEPTION \".NET Framework can experience exceptions when the address being tested begins with \\\"https\\\".\" - c.h");
                LogSeparator();
            }

            ginfo.Result = ExceptionFormatter.Classify(axb);
        }
        catch (System.NotSupportedException pd)
        {
            LogError(null, ExceptionFormatter.Describe(pd, null));
            ginfo.Result = ExceptionFormatter.Classify(pd);
        }
        catch (System.Exception axb)
        {
            LogError(null, ExceptionFormatter.Describe(axb, null));
            ginfo.Result = ExceptionFormatter.Classify(axb);
        }

        return ginfo;
    }

    /// <summary>
    /// The tick handler is attached only when the timer is created, so repeated calls just restart
    /// it rather than adding handlers. SetFireOnce with first argument 3000 sets up a single tick
    /// per restart.
    /// </summary>
    public static void StartHeartbeat()
    {
        LogInfo(Localizer.b("", 19));

        if (sodProgress == null)
        {
            sodProgress = new ConfigLoader2(3000, Localizer.b("", 19));
            sodProgress.SetFireOnce();
            sodProgress.AddTickHandler(new EventHandler(OnHeartbeat));
        }

        sodProgress.RestartTimer();
    }

    // Updates the login state when the stored credentials have changed
    private static void OnHeartbeat(object sender, EventArgs e)
    {
        string username = "";
        string password = "";

        // Skips the tick while OnValidateCredentials is mid-run.
        if (g_bCredentialsValidated == false)
            return;

        username = AppConfig.f();
        password = AppConfig.e();

        // Case-sensitive comparison against the cached values: no change means no action. After
        // ChangeLoginState caches the new values, the next tick with the same values returns here.
        if (String.Compare(g_sLastUsername, username, false) == 0
            && String.Compare(g_sLastPassword, password, false) == 0)
            return;

        // No network or key check is done here; any non-empty pair is treated as ServerLogin.
        if (String.IsNullOrEmpty(username) || String.IsNullOrEmpty(password))
            ChangeLoginState(UtilityCommon.eLoginState.NotLoggedIn);
        else
            ChangeLoginState(UtilityCommon.eLoginState.ServerLogin);
    }

    public static void AddLoginStateHandler(LoginStateHandlerList handler)
    {
        loginStateChanged += handler;
    }

    public static void RemoveLoginStateHandler(LoginStateHandlerList handler)
    {
        loginStateChanged -= handler;
    }

    /// <summary>
    /// Returns early only when the state and both cached AppConfig values all match. A changed
    /// AppConfig value with the same state still updates the cache and notifies listeners.
    /// </summary>
    private static void ChangeLoginState(UtilityCommon.eLoginState state)
    {
        if (g_eLoginState == state
            && String.Compare(g_sLastUsername, AppConfig.f(), false) == 0
            && String.Compare(g_sLastPassword, AppConfig.e(), false) == 0)
            return;

        g_eLoginState = state;
        g_sLastUsername = AppConfig.f();
        g_sLastPassword = AppConfig.e();
        LogInfo(g_sLogPrefix + Localizer.b("", 5) + DescribeLoginState(state));
        LogSeparator();

        LoginStateHolder holder = new LoginStateHolder(state);
        // Copying the event to a local first means a handler removed after the null check cannot
        // leave a null delegate to invoke.
        LoginStateHandlerList hqt = loginStateChanged;
        if (hqt != null)
        {
            hqt(null, holder);
        }
    }

    /// <summary>
    /// Resets ValidatedLoginState first, so any path that does not succeed leaves NotLoggedIn.
    /// Online, it accepts only when Result equals the enum default and Key matches the localized
    /// text. Result e2 switches to the local path. Any other failure sets ErrorMessage and does not
    /// fall back to local users.
    /// </summary>
    public static void OnValidateCredentials(object sender, LoginControls.ValidateCredentialsEventArgs e)
    {
        ItemRecord ginfo = null;
        StringBuilder sb = null;

        ValidatedLoginState = UtilityCommon.eLoginState.NotLoggedIn;
        string username = e.Username;
        g_bCredentialsValidated = false;
        bool bOnline = IsOnline();
        bool bLocalLogin = !bOnline;

        if (bOnline)
        {
            ginfo = Authenticate(e.Username, e.Password);
            // The username is normalized before it is logged or stored, so the server's casing is
            // kept.
            username = NormalizeUsername(ginfo, username);

            if (ginfo.Result == default(ErrorCode2)
                && String.Compare(ginfo.Key, Localizer.b("", 16)) == 0)
            {
                LogInfo(g_sLogPrefix + Localizer.b("", 16) + username);
                SettingsStore.Update(username);
                AppConfig.d(username);
                AppConfig.c(ginfo.Title);
                AppConfig.a(e.RememberMe);
                e.Valid = true;
                ValidatedLoginState = UtilityCommon.eLoginState.ServerLogin;
            }
            else if (ginfo.Result == ErrorCode2.e2)
            {
                // Server not reachable: fall back to the local users
                bLocalLogin = true;
            }
            else
            {
                // The message depends on Key: one key gets fixed text, two others format
                // ginfo.Offset, and anything else shows the formatted error code and its resolved
                // message.
                sb = new StringBuilder();

                if (String.Compare(ginfo.Key, Localizer.b("", 16)) == 0)
                    sb.Append(Localizer.b("", 16));
                else if (String.Compare(ginfo.Key, Localizer.b("", 16)) == 0
                    || String.Compare(ginfo.Key, Localizer.b("", 16)) == 0)
                    sb.AppendFormat(Localizer.b("", 16), ginfo.Offset);
                else
                    sb.AppendFormat(Localizer.b("", 16), ConfigStrings.FormatErrorCode(ginfo.Result), ConfigStrings.ResolveMessage(ginfo.Result));

                e.ErrorMessage = sb.ToString();
                e.Valid = false;
                AppConfig.c();
                LogError(g_sLogPrefix + sb.ToString());
                SettingsStore.Refresh();
            }
        }

        if (bLocalLogin)
        {
            // SettingsStore.IsValidKey decides local acceptance, and GetValue replaces username
            // before it is stored through AppConfig.d.
            if (SettingsStore.IsValidKey(username))
            {
                username = SettingsStore.GetValue(username);
                LogInfo(g_sLogPrefix + Localizer.b("", 16) + username);
                SettingsStore.Update(username);
                AppConfig.d(username);
                // On this path AppConfig.c receives e.Password, where the server path passes
                // ginfo.Title.
                AppConfig.c(e.Password);
                AppConfig.a(e.RememberMe);
                e.Valid = true;
                ValidatedLoginState = UtilityCommon.eLoginState.LocalLogin;
            }
            else
            {
                LogWarning(g_sLogPrefix + Localizer.b("", 16));
                SettingsStore.Refresh();
                StringBuilder sbError = new StringBuilder();
                sbError.Append(Localizer.b("", 16));
                e.ErrorMessage = sbError.ToString();
                e.Valid = false;
                AppConfig.c();
            }
        }

        // Set only at the end; an exception escaping above leaves it false, which keeps
        // OnHeartbeat returning early.
        g_bCredentialsValidated = true;
    }

    // Takes the server's spelling of the user name when it differs only in case
    private static string NormalizeUsername(ItemRecord sm, string s)
    {
        string userName = s;

        try
        {
            if (sm != null
                && !String.IsNullOrEmpty(s)
                && !String.IsNullOrEmpty(sm.Description)
                && String.Compare(s, sm.Description, true) == 0
                && String.Compare(s, sm.Description, false) != 0)
                userName = sm.Description;
        }
        catch
        {
        }

        return userName;
    }

    public static void AddErrorHandler(ErrorHandlerList handler)
    {
        errorOccurred += handler;
    }

    public static void RemoveErrorHandler(ErrorHandlerList handler)
    {
        errorOccurred -= handler;
    }

    /// <summary>
    /// Null entries and missing subscribers are skipped, and exceptions thrown by handlers are
    /// swallowed so logging cannot break the login flow.
    /// </summary>
    private static void DispatchLog(LogEntry entry)
    {
        try
        {
            ErrorHandlerList handler = errorOccurred;
            if (handler != null && entry != null)
                handler(null, entry);
        }
        catch
        {
        }
    }

    private static void RaiseLog(LogEntry entry)
    {
        DispatchLog(entry);
    }

    /// <summary>
    /// Separators are ordinary entries at LogLevel2.a carrying a localized string, the same level
    /// LogInfo uses.
    /// </summary>
    private static void LogSeparator()
    {
        RaiseLog(new LogEntry(LogLevel2.a, Localizer.b("", 6)));
    }

    private static void LogInfo(string message)
    {
        RaiseLog(new LogEntry(LogLevel2.a, message));
    }

    /// <summary>
    /// Same level as the two-argument overload, with a null source.
    /// </summary>
    private static void LogError(string message)
    {
        RaiseLog(new LogEntry(null, LogLevel2.h, message));
    }

    private static void LogError(object source, string message)
    {
        RaiseLog(new LogEntry(source, LogLevel2.h, message));
    }

    private static void LogWarning(string message)
    {
        RaiseLog(new LogEntry(LogLevel2.g, message));
    }

    private static void LogNotice(string message)
    {
        RaiseLog(new LogEntry(LogLevel2.d, message));
    }
}
