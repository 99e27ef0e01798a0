/*
 * Validates an X.509 certificate by running the framework chain-trust check and then applying
 * fixed name and usage rules. The certificate's subject name must exactly equal one configured
 * string, and its issuer name must exactly equal one entry of a configured list. If any required
 * usage strings are configured, one extension with a specific OID must be present. The values that
 * GetUsagesInCertExtension pulls from that extension's formatted text must include every required
 * string. Any failure is reported as a SecurityTokenValidationException.
 */
using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.IdentityModel.Tokens;

using System.ServiceModel;


public class CertificateNameValidator : System.IdentityModel.Selectors.X509CertificateValidator
{
    public static bool IsInitialized = false;

    /// <summary>
    /// These messages are used for the rejections that are specific to this validator, while the
    /// missing-value messages come from StaticValues.
    /// </summary>
    private static readonly string cert_err_msg_enhkey_usage = "Certificate enhanced key usage is not supported.";
    private static readonly string cert_err_msg_subject_mismatch = "Certificate subject name is not accepted.";
    private static readonly string cert_err_msg_issuer_not_trusted = "Certificate issuer is not accepted.";
    /// <summary>
    /// Carriage return and line feed are used to split the multi-line text returned by
    /// X509Extension.Format(true) into separate lines.
    /// </summary>
    private static readonly char[] cert_char_readdle = new char[] { '\r', '\n' };

    /// <summary>
    /// psOU is the list of accepted issuer names, psDescription is the single accepted subject
    /// name, and psOID holds the required usage strings. They are set only in the constructors.
    /// </summary>
    private string[] psOU;
    private string psDescription;
    private string[] psOID;

    public CertificateNameValidator()
    {
        this.psOU = null;
        this.psDescription = null;
        this.psOID = null;
    }

    /// <summary>
    /// The constructor requires psOU to be non-null with at least one entry and psDescription to be
    /// non-empty, and otherwise throws ArgumentNullException. psOID is not checked and may be null
    /// or empty.
    /// </summary>
    public CertificateNameValidator(String[] psOU, String psDescription, String[] psOID)
    {
        this.psOU = psOU;
        this.psDescription = psDescription;
        this.psOID = psOID;

        if (this.psOU == null)
        {
            throw new ArgumentNullException(StaticValues.exmsgsubnameismissing);
        }
        else if (this.psOU.Length == 0)
        {
            throw new ArgumentNullException(StaticValues.exmsgsubnameismissing);
        }
        else if (string.IsNullOrEmpty(this.psDescription))
        {
            throw new ArgumentNullException(StaticValues.exmsgsubnameismissing);
        }
    }

    /// <summary>
    /// The checks run in a fixed order: null certificate, chain trust, issuer present, subject
    /// present, subject match, issuer match, then usages. The first failure throws, and the method
    /// returns normally only when the certificate is accepted.
    /// </summary>
    public override void Validate(X509Certificate2 certificate)
    {
        if (null == certificate)
        {
            throw new SecurityTokenValidationException(StaticValues.exmsgcertificatemissing);
        }

        // Chain validation runs before any name check, so an untrusted chain throws from the
        // framework validator before the configured names are consulted.
        System.IdentityModel.Selectors.X509CertificateValidator.ChainTrust.Validate(certificate);

        if (null != certificate.IssuerName)
        {
            if (string.IsNullOrEmpty(certificate.IssuerName.Name))
            {
                throw new SecurityTokenValidationException(StaticValues.exmsgissuenameismissing);
            }
        }
        else
        {
            throw new SecurityTokenValidationException(StaticValues.exmsgissuenameismissing);
        }

        if (null != certificate.SubjectName)
        {
            if (string.IsNullOrEmpty(certificate.SubjectName.Name))
            {
                throw new SecurityTokenValidationException(StaticValues.exmsgsubnameismissing);
            }
        }
        else
        {
            throw new SecurityTokenValidationException(StaticValues.exmsgsubnameismissing);
        }

        // The whole subject distinguished-name string is compared case-sensitively with
        // psDescription, so any difference in spacing, order or case rejects the certificate.
        if (string.Compare(certificate.SubjectName.Name, this.psDescription, false) != 0)
        {
            throw new SecurityTokenValidationException(cert_err_msg_subject_mismatch);
        }

        // This is a linear search for an exact, case-sensitive match. For example, with psOU
        // {"CN=A", "CN=B"} and issuer "CN=B", the match is found at index 1.
        bool b_issuer_found = false;
        int n_issuer_index = 0;
        while (n_issuer_index < this.psOU.Length)
        {
            if (string.Compare(certificate.IssuerName.Name, this.psOU[n_issuer_index], false) == 0)
            {
                b_issuer_found = true;
                break;
            }
            n_issuer_index++;
        }//end while(issuer not found)
        if (!b_issuer_found)
        {
            throw new SecurityTokenValidationException(cert_err_msg_issuer_not_trusted);
        }

        // When the count of required usages is zero or less, the certificate is accepted without
        // looking at its extensions.
        int n_supported_usage_cnt = StringArrayOps.CountItems(this.psOID);
        if (n_supported_usage_cnt <= 0)
        {
            return;
        }//no usages are required

        if (null != certificate.Extensions)
        {
            if (certificate.Extensions.Count > 0)
            {
                System.Security.Cryptography.X509Certificates.X509ExtensionEnumerator enumer = certificate.Extensions.GetEnumerator();
                while (enumer.MoveNext())
                {
                    System.Security.Cryptography.X509Certificates.X509Extension ext = enumer.Current;
                    // Only SecurityTokenValidationException escapes this block. Any other
                    // exception raised while handling an extension is swallowed, and the loop
                    // moves on to the next extension.
                    try
                    {
                        if (null != ext && null != ext.Oid)
                        {
                            // The extension OID is compared case-insensitively. The first matching
                            // extension decides the outcome: the method either returns or throws
                            // inside this branch.
                            if (!string.IsNullOrEmpty(ext.Oid.Value) && string.Compare(ext.Oid.Value, StaticValues.cert_enhanced_extension_oid_1, true) == 0)
                            {
                                ArrayList alUsages = GetUsagesInCertExtension(ext);
                                if (null == alUsages)
                                {
                                    throw new SecurityTokenValidationException(cert_err_msg_enhkey_usage);
                                }
                                else if (alUsages.Count == 0)
                                {
                                    throw new SecurityTokenValidationException(cert_err_msg_enhkey_usage);
                                }
                                else
                                {
                                    // Each non-empty entry of psOID found among the extracted
                                    // values adds one, and a duplicated entry is counted each
                                    // time. For example, psOID {"x", "", "y"} with extracted {"x",
                                    // "y"} gives 2, and the certificate is accepted only if that
                                    // reaches the count from CountItems.
                                    int n_found_usage_cnt = 0;
                                    int n_usage_index = 0;
                                    string s_current_usage = null;
                                    while (n_usage_index < this.psOID.Length)
                                    {
                                        s_current_usage = this.psOID[n_usage_index];
                                        if (!string.IsNullOrEmpty(s_current_usage))
                                        {
                                            if (alUsages.Contains(s_current_usage))
                                            {
                                                n_found_usage_cnt++;
                                            }
                                        }
                                        n_usage_index++;
                                    }//end while(required usages)
                                    if (n_found_usage_cnt >= n_supported_usage_cnt)
                                    {
                                        return;
                                    }//got all needed usages in cert
                                    throw new SecurityTokenValidationException(cert_err_msg_enhkey_usage);
                                }//usages were extracted
                            }//extension is the one we are searching for
                        }//oid is not null
                    }
                    catch (SecurityTokenValidationException x)
                    {
                        throw; //send exception up the handler
                    }
                    catch
                    {
                    }//some other exception that is not related to us, the next extension is checked
                }//for each extension in certificate
            }
        }

        // This is reached when the certificate has no extensions or none with the searched OID, or
        // when every matching extension raised a non-validation exception.
        throw new SecurityTokenValidationException(cert_err_msg_enhkey_usage);
    }//end validate - method responsible for certificate validation

    /// <summary>
    /// The extension is formatted as multi-line text and split into lines. On each line, the
    /// trimmed text after the first "Key ID" marker is collected. The returned list is never null,
    /// although it may be empty.
    /// </summary>
    private static ArrayList GetUsagesInCertExtension(System.Security.Cryptography.X509Certificates.X509Extension ext)
    {
        string format = null;
        string[] cert_lines = null;
        int n_cert_line = 0;
        string cert_line_str = null;
        const String STR_KEYID = "Key ID";
        int n_keyid_pos = -1;
        string str_current_client_keyid = null;

        ArrayList alUsages = new ArrayList(20);
        try
        {
            if (null != ext)
            {
                format = ext.Format(true);
                if (!string.IsNullOrEmpty(format))
                {
                    cert_lines = format.Split(cert_char_readdle, StringSplitOptions.RemoveEmptyEntries);
                    if (!StringArrayOps.IsEmptyArray(cert_lines))
                    {
                        n_cert_line = 0;
                        while (n_cert_line < cert_lines.Length)
                        {
                            cert_line_str = cert_lines[n_cert_line];

                            if (!string.IsNullOrEmpty(cert_line_str))
                            {
                                n_keyid_pos = cert_line_str.IndexOf(STR_KEYID);
                                if (n_keyid_pos >= 0)
                                {
                                    // Everything after the marker is kept, so a line such as "Key
                                    // ID abc " yields "abc" once trimmed.
                                    str_current_client_keyid = cert_line_str.Substring(n_keyid_pos + STR_KEYID.Length);
                                    str_current_client_keyid = str_current_client_keyid.Trim();
                                    if (!string.IsNullOrEmpty(str_current_client_keyid))
                                    {
                                        // Values are kept in first-seen order without duplicates,
                                        // so a repeated value does not change the caller's
                                        // Contains checks.
                                        if (!alUsages.Contains(str_current_client_keyid))
                                        {
                                            alUsages.Add(str_current_client_keyid);
                                        }
                                    }
                                }
                            }
                            n_cert_line++;
                        }//end while(line from certificate extensions)
                    }//has lines
                }//string returend from certificate extension is not empty
            }
        }
        catch
        {
        }

        // Any exception during formatting or parsing is swallowed, so the caller receives whatever
        // values were collected before the failure.
        return alUsages;
    }//end get usages from ext. keys

}
