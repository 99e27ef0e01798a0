/*
 * Builds diagnostic text reports and sends them out through this handler. OnCertificateRequired
 * lists every certificate in the current user's personal store, passes the text to handle.AddLine
 * when handle is set, and then fills e.Certificates. GetCertificateName supplies the display name
 * for each listed certificate. DumpEntries publishes a heading and then one formatted line for
 * each non-null item in the static entries collection. WriteLog publishes two headed sections of
 * static settings, and every value line starts with RemotePrefix.
 */
using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;

public partial class CertificateReportHandler
{
    private void OnCertificateRequired(object sender, ComponentPro.Security.CertificateRequiredEventArgs e)
    {
        // All report text goes into one builder, so the handle gets a single AddLine call, and
        // that text includes the error line if something fails.
        StringBuilder stringBuilder = new StringBuilder();
        X509Certificate2 x509Certificate = null;
        try
        {
            stringBuilder.AppendLine(Localizer.b("", 13));
            stringBuilder.AppendLine(Localizer.b("", 13));
            // StoreName.My under CurrentUser is the current user's personal store; it is opened
            // ReadOnly because the code only enumerates it.
            X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection x509Certificate2Collection = x509Store.Certificates;
            // A null collection is treated as empty, so the loop is skipped and the count == 0
            // branch below writes its message.
            int count = x509Certificate2Collection != null ? x509Certificate2Collection.Count : 0;
            int num = 0;
            while (num < count)
            {
                // GetCertificateName falls back to the Localizer.b text when a certificate has
                // neither a subject name nor an issuer name.
                string text = CertificateReportHandler.GetCertificateName(x509Certificate2Collection[num], Localizer.b("", 13));
                stringBuilder.AppendLine(string.Concat(new string[]
                {
                    Localizer.b("", 13),
                    x509Certificate2Collection[num].Thumbprint,
                    Localizer.b("", 13),
                    text
                }));
                num++;
            }
            stringBuilder.AppendLine(Localizer.b("", 13));
            // Picks one of three closing lines: the store is empty, a chosen certificate's
            // thumbprint and name, or the line written when no certificate was chosen.
            if (count == 0)
            {
                stringBuilder.AppendLine(Localizer.b("", 13));
            }
            else if (x509Certificate != null)
            {
                stringBuilder.AppendLine(string.Concat(new string[]
                {
                    Localizer.b("", 13),
                    x509Certificate.Thumbprint,
                    Localizer.b("", 13),
                    CertificateReportHandler.GetCertificateName(x509Certificate, Localizer.b("", 13))
                }));
            }
            else
            {
                stringBuilder.AppendLine(Localizer.b("", 13));
            }
            stringBuilder.AppendLine(Localizer.b("", 13));
        }
        catch (Exception ex)
        {
            // An exception from opening the store or reading certificates stops the listing at
            // that point; the message is appended, so the lines gathered so far are still
            // delivered.
            stringBuilder.AppendLine(Localizer.b("", 13) + ex.Message);
        }
        // The report is delivered whether or not an exception occurred, and it is silently dropped
        // when handle is null.
        if (this.handle != null)
        {
            this.handle.AddLine(stringBuilder.ToString());
        }
        // A null e means the call only produces the report, and there is no event result to set.
        if (e == null)
        {
            return;
        }
        // e.Certificates is given either a one-element collection or null.
        if (x509Certificate != null)
        {
            e.Certificates = new X509Certificate2Collection(x509Certificate);
        }
        else
        {
            e.Certificates = null;
        }
    }

    /// <summary>
    /// Tries the subject name first, then the issuer name, then the fallback. A null or empty
    /// fallback is replaced with "", so the result is never null. For example, a certificate with
    /// an empty subject and issuer "CN=Root" returns "CN=Root", and a null certificate with a null
    /// fallback returns "".
    /// </summary>
    private static string GetCertificateName(X509Certificate2 certificate, string fallback)
    {
        if (string.IsNullOrEmpty(fallback))
        {
            fallback = "";
        }
        string result = null;
        if (certificate != null)
        {
            if (certificate.SubjectName != null && certificate.SubjectName.Name != null)
            {
                result = certificate.SubjectName.Name;
            }
            if (string.IsNullOrEmpty(result) && certificate.IssuerName != null && certificate.IssuerName.Name != null)
            {
                result = certificate.IssuerName.Name;
            }
        }
        if (string.IsNullOrEmpty(result))
        {
            result = fallback;
        }
        return result;
    }

    /// <summary>
    /// The heading is a titled Publish(…, true) call with a blank Publish before and after it, the
    /// same layout WriteLog uses.
    /// </summary>
    public void DumpEntries()
    {
        this.Publish();
        this.Publish(Localizer.b("", 4), true);
        this.Publish();
        int ruleCount = this.RuleCount();
        int num = 0;
        StringBuilder stringBuilder;
        foreach (FileEntry current in CertificateReportHandler.entries)
        {
            // num is incremented before the null check, so null items still use up a position. If
            // the second item is null, the third is still shown as number 3.
            num++;
            if (current == null)
            {
                continue;
            }
            stringBuilder = new StringBuilder();
            // The comparison ignores case. When the protocol keyword differs from the Localizer.b
            // text, eight values are formatted. When they match, ten values are formatted, adding
            // the normalized keyword and the proxy domain.
            if (string.Compare(current.GetProtocolKeyword(), Localizer.b("", 4), true) != 0)
            {
                stringBuilder.AppendFormat(Localizer.b("", 4), new object[]
                {
                    num,
                    ruleCount,
                    current.GetRuleName(),
                    current.GetProxyType().ToString(),
                    CertificateReportHandler.BuildCacheKey(current.GetProxyUri(), current.GetProxyHost(), current.GetProxyPort()),
                    CertificateReportHandler.FirstNonEmpty(current.GetProtocolKeyword()),
                    CertificateReportHandler.MaskSecret(current.GetRuleUser()),
                    CertificateReportHandler.MaskPassword(current.GetRulePassword())
                });
            }
            else
            {
                stringBuilder.AppendFormat(Localizer.b("", 4), new object[]
                {
                    num,
                    ruleCount,
                    current.GetRuleName(),
                    current.GetProxyType().ToString(),
                    CertificateReportHandler.BuildCacheKey(current.GetProxyUri(), current.GetProxyHost(), current.GetProxyPort()),
                    CertificateReportHandler.FirstNonEmpty(current.GetProtocolKeyword()),
                    CertificateReportHandler.NormalizeKeyword(current.GetKeyword()),
                    CertificateReportHandler.SelectNonEmpty(current.GetProxyDomain()),
                    CertificateReportHandler.MaskSecret(current.GetRuleUser()),
                    CertificateReportHandler.MaskPassword(current.GetRulePassword())
                });
            }
            // Each entry is published as its own chunk, ending with a line break.
            stringBuilder.AppendLine();
            this.Publish(stringBuilder.ToString());
        }
    }

    /// <summary>
    /// For each setting, a null or empty value (or a zero Port) is published as a separate
    /// Localizer.b line in place of the value line.
    /// </summary>
    public void WriteLog()
    {
        this.Publish();
        this.Publish(Localizer.b("", 16), true);
        this.Publish();
        if (!string.IsNullOrEmpty(CertificateReportHandler.configPath))
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16) + CertificateReportHandler.configPath + Localizer.b("", 16));
        }
        else
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16));
        }
        this.Publish();
        this.Publish(Localizer.b("", 16), true);
        this.Publish();
        if (!string.IsNullOrEmpty(CertificateReportHandler.ProxyAddress))
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16) + CertificateReportHandler.ProxyAddress + Localizer.b("", 16));
        }
        else
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16));
        }
        // A Port of 0 is treated as not set.
        if (CertificateReportHandler.Port != 0)
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16) + CertificateReportHandler.Port.ToString() + Localizer.b("", 16));
        }
        else
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16));
        }
        if (!string.IsNullOrEmpty(CertificateReportHandler.ProxyDomain))
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16) + CertificateReportHandler.ProxyDomain + Localizer.b("", 16));
        }
        else
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16));
        }
        if (!string.IsNullOrEmpty(CertificateReportHandler.Account))
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16) + CertificateReportHandler.Account + Localizer.b("", 16));
        }
        else
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16));
        }
        if (!string.IsNullOrEmpty(CertificateReportHandler.Password))
        {
            // The password is shown as asterisks of the same length, so "secret" becomes "******";
            // the characters never reach the output.
            string arg = new string('*', CertificateReportHandler.Password.Length);
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16) + arg + Localizer.b("", 16));
        }
        else
        {
            this.Publish(CertificateReportHandler.RemotePrefix + Localizer.b("", 16));
        }
    }
}
