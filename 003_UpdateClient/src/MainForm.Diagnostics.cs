using System;
using System.Globalization;
using System.Net;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private void CollectReport()
    {
        string section = null;
        bool result;
        int key = 14;

        NotifyEmptyInfo();
        LogInfo(Localizer.b("", key));
        LogInfo(logPrefix + Localizer.b("", key) + Environment.UserName);
        try
        {
            NotifyEmptyInfo();
            if (ConfigGate.IsUacEnabled())
            {
                LogInfo(logPrefix + Localizer.b("", key));
            }
            else
            {
                LogInfo(logPrefix + Localizer.b("", key));
            }
            section = Localizer.b("", key);

            try
            {
                if (ConfigGate.IsRunningElevated())
                {
                    section += Localizer.b("", key);
                }
                else
                {
                    section += Localizer.b("", key);
                }
                LogInfo(logPrefix + section);
            }
            catch (Exception err)
            {
                if (ConfigGate.IsVerboseReporting())
                {
                    LogWarning(logPrefix + section + Localizer.b("", key) + err.Message + Localizer.b("", key));
                }
                else
                {
                    LogInfo(logPrefix + section + Localizer.b("", key));
                }
            }

            section = Localizer.b("", key);
            try
            {
                var state = ConfigGate.GetCurrentUserType();
                LogInfo(logPrefix + section + ConfigGate.GetUserTypeName(state));
            }
            catch (Exception err)
            {
                if (ConfigGate.IsVerboseReporting())
                {
                    LogWarning(logPrefix + section + Localizer.b("", key) + err.Message + Localizer.b("", key));
                }
                else
                {
                    LogInfo(logPrefix + section + Localizer.b("", key));
                }
            }
        }
        catch
        {
        }

        AccessControl2.LoadUserRoles();
        NotifyEmptyInfo();
        result = AccessControl2.IsInAdminRole();
        LogInfo(logPrefix + Localizer.b("", key) + result.ToString());
        result = AccessControl2.IsInPowerUserRole();
        LogInfo(logPrefix + Localizer.b("", key) + result.ToString());
        result = AccessControl2.IsInUserRole();
        LogInfo(logPrefix + Localizer.b("", key) + result.ToString());
        result = AccessControl2.IsInGuestRole();
        LogInfo(logPrefix + Localizer.b("", key) + result.ToString());

        if (AccessControl2.IsProcessElevated())
        {
            LogInfo(logPrefix + Localizer.b("", key));
        }
        LogInfo(logPrefix + Localizer.b("", key) + AccessControl2.CurrentRoleName());
        if (!string.IsNullOrEmpty(AccessControl2.RoleCheckError()))
        {
            LogInfo(logPrefix + Localizer.b("", key) + AccessControl2.RoleCheckError());
        }
    }

    private void CheckProxy()
    {
        int key = 12;
        string httpAddress = Localizer.b("", key);
        string ftpAddress = Localizer.b("", key);
        string httpDefaultProxy = null;
        ICredentials httpDefaultCredentials = null;
        string ftpDefaultProxy = null;
        ICredentials ftpDefaultCredentials = null;
        string httpSystemProxy = null;
        ICredentials httpSystemCredentials = null;
        string ftpSystemProxy = null;
        ICredentials ftpSystemCredentials = null;
        bool? httpExpect100 = null;
        bool? ftpExpect100 = null;

        try
        {
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            Uri target = new Uri(httpAddress);
            Uri proxyUri = proxy.GetProxy(target);
            if (proxyUri == target)
            {
                httpSystemProxy = null;
            }
            else
            {
                httpSystemProxy = proxyUri.AbsoluteUri;
                httpSystemCredentials = proxy.Credentials;
            }
        }
        catch (Exception)
        {
        }

        try
        {
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            Uri target = new Uri(ftpAddress);
            Uri proxyUri = proxy.GetProxy(target);
            if (proxyUri == target)
            {
                ftpSystemProxy = null;
            }
            else
            {
                ftpSystemProxy = proxyUri.AbsoluteUri;
                ftpSystemCredentials = proxy.Credentials;
            }
        }
        catch (Exception)
        {
        }

        try
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            Uri target = new Uri(httpAddress);
            Uri proxyUri = proxy.GetProxy(target);
            if (proxyUri == target)
            {
                httpDefaultProxy = null;
            }
            else
            {
                httpDefaultProxy = proxyUri.AbsoluteUri;
                httpDefaultCredentials = proxy.Credentials;
            }
        }
        catch (Exception)
        {
        }

        try
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            Uri target = new Uri(ftpAddress);
            Uri proxyUri = proxy.GetProxy(target);
            if (proxyUri == target)
            {
                ftpDefaultProxy = null;
            }
            else
            {
                ftpDefaultProxy = proxyUri.AbsoluteUri;
                ftpDefaultCredentials = proxy.Credentials;
            }
        }
        catch (Exception)
        {
        }

        try
        {
            var httpRequest = (HttpWebRequest)WebRequest.Create(new Uri(httpAddress));
            httpExpect100 = httpRequest.ServicePoint.Expect100Continue;
        }
        catch
        {
        }

        try
        {
            var ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(ftpAddress));
            ftpExpect100 = ftpRequest.ServicePoint.Expect100Continue;
        }
        catch
        {
        }

        NotifyEmptyInfo();
        LogInfo(logPrefix + Localizer.b("", key));
        ReportCredentials(httpSystemProxy, httpSystemCredentials);
        NotifyEmptyInfo();
        LogInfo(logPrefix + Localizer.b("", key));
        ReportCredentials(httpDefaultProxy, httpDefaultCredentials);
        NotifyEmptyInfo();

        if (httpExpect100.HasValue)
        {
            LogInfo(logPrefix + Localizer.b("", key) + httpExpect100.Value.ToString());
        }
        else
        {
            LogInfo(logPrefix + Localizer.b("", key));
        }

        NotifyEmptyInfo();
        LogInfo(logPrefix + Localizer.b("", key));
        ReportCredentials(ftpSystemProxy, ftpSystemCredentials);
        NotifyEmptyInfo();
        LogInfo(logPrefix + Localizer.b("", key));
        ReportCredentials(ftpDefaultProxy, ftpDefaultCredentials);
        NotifyEmptyInfo();

        if (ftpExpect100.HasValue)
        {
            LogInfo(logPrefix + Localizer.b("", key) + ftpExpect100.Value.ToString());
        }
        else
        {
            LogInfo(logPrefix + Localizer.b("", key));
        }
    }

    private void ReportCredentials(string A_0, ICredentials A_1)
    {
        int key = 10;
        if (A_0 == null)
        {
            LogInfo(WarningPrefix + Localizer.b("", key));
            return;
        }

        LogInfo(WarningPrefix + Localizer.b("", key) + A_0);
        if (A_1 == null)
        {
            LogInfo(WarningPrefix + Localizer.b("", key));
            return;
        }
        if ((object)A_1 == (object)CredentialCache.DefaultCredentials)
        {
            LogInfo(WarningPrefix + Localizer.b("", key));
            return;
        }
        if ((object)A_1 == (object)CredentialCache.DefaultNetworkCredentials)
        {
            LogInfo(WarningPrefix + Localizer.b("", key));
            return;
        }
        LogInfo(WarningPrefix + Localizer.b("", key));
    }

    private static void ReportTimeZone()
    {
        int key = 5;
        string format = Localizer.b("", key);
        try
        {
            DateTime localNow = DateTime.Now;
            DateTime utcNow = DateTime.UtcNow;
            NotifyEmptyInfo();
            LogInfo(Localizer.b("", key));
            LogInfo(logPrefix + Localizer.b("", key) + localNow.ToString(format, DateTimeFormatInfo.InvariantInfo));
            LogInfo(logPrefix + Localizer.b("", key) + utcNow.ToString(format, DateTimeFormatInfo.InvariantInfo));

            try
            {
                TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(Localizer.b("", key));
                DateTime converted = TimeZoneInfo.ConvertTime(utcNow, zone);
                LogInfo(logPrefix + Localizer.b("", key) + converted.ToString(format, DateTimeFormatInfo.InvariantInfo));
            }
            catch
            {
            }

            try
            {
                TimeZone current = TimeZone.CurrentTimeZone;
                NotifyEmptyInfo();
                LogInfo(logPrefix + Localizer.b("", key));
                LogInfo(WarningPrefix + Localizer.b("", key) + current.StandardName);
                LogInfo(WarningPrefix + Localizer.b("", key) + current.DaylightName);
                TimeSpan offset = current.GetUtcOffset(DateTime.Now);
                string offsetText = offset.ToString();
                if (!offsetText.StartsWith(Localizer.b("", key)) && !offsetText.StartsWith(Localizer.b("", key)))
                {
                    offsetText = Localizer.b("", key) + offsetText;
                }
                LogInfo(WarningPrefix + Localizer.b("", key) + offsetText);
            }
            catch
            {
            }
        }
        catch
        {
        }
    }

    private void OnConfirmClick(object A_0, EventArgs A_1)
    {
        if (MessageBox.Show(Localizer.b("", 12), AppStrings.HostLabel, MessageBoxButtons.OKCancel) == DialogResult.OK)
        {
            PublishProgress(LogLevel.b);
        }
    }

    private void OnEnableClick(object A_0, EventArgs A_1)
    {
        this.OpenDataFolder(true);
    }

    private void OnRefreshClick(object A_0, EventArgs A_1)
    {
        this.BrowseForFolder();
    }
}
