/*
 * Checks an X509 certificate against a fixed subject, a list of accepted issuers and, optionally,
 * names that must appear in one certificate extension. The constructors store these expectations
 * and reject a missing issuer list or subject. Validate then tests subject, issuer and extension
 * names in that order, throwing SecurityTokenValidationException on the first failure.
 * ExtractNames turns the extension's formatted text into a de-duplicated list for Validate to
 * match. The static constructor fills the shared message, OID and separator fields that both
 * methods read.
 */
using System;
using System.Collections;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;

public class ExpectedCertificateValidator : X509CertificateValidator
{
	public static bool IsInitialized;

	private static readonly string FirstText;

	private static readonly string SecondText;

	private static readonly string AlternativeNameOid;

	private static readonly string ThirdText;

	private static readonly string NameMismatchMessage;

	private static readonly char[] LineSeparators;

	/// <summary>
	/// Any one entry may match the certificate's issuer name, and the constructors require at least
	/// one entry.
	/// </summary>
	private string[] allowedIssuers;

	private string expectedSubject;

	/// <summary>
	/// Left null by the two-argument constructor and read by Validate only after the subject and
	/// issuer checks pass.
	/// </summary>
	private string[] requiredNames;

	protected static string CertificateNameKey;

	protected static string ExtensionOidKey;

	protected static string FallbackKey;

	[NonSerialized]
	internal string CachedValue;

	/// <summary>
	/// Both failures throw ArgumentNullException with the same message.
	/// </summary>
	public ExpectedCertificateValidator(string[] issuers, string subject)
	{
		int key = 11;
		allowedIssuers = issuers;
		expectedSubject = subject;
		if (allowedIssuers == null || allowedIssuers.Length == 0)
		{
			throw new ArgumentNullException(Logger.Decode("f!bmUuaxdw{omav7u|dep}/p}6f{, }nW{|er]usrqYK", key));
		}
		if (string.IsNullOrEmpty(expectedSubject))
		{
			throw new ArgumentNullException(Logger.Decode("f!bmUuaxdw{omav7u|dep}/p}6f{, }nW{|er]usrqYK", key));
		}
	}

	/// <summary>
	/// Runs the same checks as the two-argument form and stores names without checking them.
	/// </summary>
	public ExpectedCertificateValidator(string[] issuers, string subject, string[] names)
	{
		int key = 0;
		allowedIssuers = issuers;
		expectedSubject = subject;
		requiredNames = names;
		if (allowedIssuers == null || allowedIssuers.Length == 0)
		{
			throw new ArgumentNullException(Logger.Decode("f!bmUuaxdw{omav7u|dep}/p}6f{, }nW{|er]usrqYK", key));
		}
		if (string.IsNullOrEmpty(expectedSubject))
		{
			throw new ArgumentNullException(Logger.Decode("f!bmUuaxdw{omav7u|dep}/p}6f{, }nW{|er]usrqYK", key));
		}
	}

	public override void Validate(X509Certificate2 certificate)
	{
		int key = 2;
		InspectCertificate(certificate);
		if (certificate == null)
		{
			throw new SecurityTokenValidationException(Logger.Decode("", key));
		}
		if (certificate.IssuerName == null || string.IsNullOrEmpty(certificate.IssuerName.Name))
		{
			throw new SecurityTokenValidationException(Logger.Decode("", key));
		}
		if (certificate.SubjectName == null || string.IsNullOrEmpty(certificate.SubjectName.Name))
		{
			throw new SecurityTokenValidationException(Logger.Decode("", key));
		}
		// The comparison is case-sensitive on the full distinguished name, so "CN=a" and "CN=A"
		// are different.
		if (string.Compare(certificate.SubjectName.Name, expectedSubject, false) != 0)
		{
			throw new SecurityTokenValidationException(Logger.Decode("", key));
		}
		bool issuerAllowed = false;
		// Stops at the first issuer that matches under the same case-sensitive rule.
		foreach (string issuer in allowedIssuers)
		{
			if (string.Compare(certificate.IssuerName.Name, issuer, false) == 0)
			{
				issuerAllowed = true;
				break;
			}
		}
		if (!issuerAllowed)
		{
			throw new SecurityTokenValidationException(Logger.Decode("", key));
		}
		int requiredCount = StringArrays.Count(requiredNames);
		// With no required names, the subject and issuer checks alone decide the result.
		if (requiredCount <= 0)
		{
			return;
		}
		// A certificate with no extensions passes even when names are required.
		if (certificate.Extensions == null || certificate.Extensions.Count <= 0)
		{
			return;
		}
		X509ExtensionEnumerator enumerator = certificate.Extensions.GetEnumerator();
		while (enumerator.MoveNext())
		{
			X509Extension extension = enumerator.Current;
			try
			{
				if (extension == null || extension.Oid == null || string.IsNullOrEmpty(extension.Oid.Value))
				{
					continue;
				}
				// Only extensions whose OID equals AlternativeNameOid, ignoring case, are
				// examined. If none matches, the loop ends and the certificate is accepted.
				if (string.Compare(extension.Oid.Value, AlternativeNameOid, true) != 0)
				{
					continue;
				}
				ArrayList names = ExtractNames(extension);
				if (names == null || names.Count == 0)
				{
					throw new SecurityTokenValidationException(NameMismatchMessage);
				}
				// Counts the required names that are non-empty and appear among the extracted
				// names. For example, if requiredCount is 3 and only two are found, the check
				// throws.
				int matched = 0;
				foreach (string name in requiredNames)
				{
					if (!string.IsNullOrEmpty(name) && names.Contains(name))
					{
						matched++;
					}
				}
				if (matched >= requiredCount)
				{
					return;
				}
				throw new SecurityTokenValidationException(NameMismatchMessage);
			}
			catch (SecurityTokenValidationException)
			{
				throw;
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// Returns an empty list rather than null for null input or empty text. If an exception occurs,
	/// the names gathered before it are kept.
	/// </summary>
	private static ArrayList ExtractNames(X509Extension extension)
	{
		int key = 2;
		ArrayList result = new ArrayList(20);
		try
		{
			if (extension == null)
			{
				return result;
			}
			// Format(true) gives multi-line text, which the split on LineSeparators breaks into
			// lines with blank lines dropped.
			string text = extension.Format(true);
			if (string.IsNullOrEmpty(text))
			{
				return result;
			}
			string[] lines = text.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (StringArrays.IsEmpty(lines))
			{
				return result;
			}
			foreach (string line in lines)
			{
				if (string.IsNullOrEmpty(line))
				{
					continue;
				}
				int index = line.IndexOf(Logger.Decode("", key));
				if (index < 0)
				{
					continue;
				}
				// Takes the text one character past the start of the separator match. For example,
				// a match at index 3 yields the trimmed text from index 4 on.
				string name = line.Substring(index + 1);
				name = name.Trim();
				if (string.IsNullOrEmpty(name))
				{
					continue;
				}
				// Duplicates are dropped so that a name repeated in the extension is counted only
				// once.
				if (!result.Contains(name))
				{
					result.Add(name);
				}
			}
		}
		catch
		{
		}
		return result;
	}

	public static void InspectCertificate(X509Certificate2 certificate)
	{
	}

	static ExpectedCertificateValidator()
	{
		int key = 17;
		IsInitialized = false;
		FirstText = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
		SecondText = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
		AlternativeNameOid = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
		ThirdText = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
		NameMismatchMessage = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
		// Splitting on both CR and LF with empty entries removed handles CRLF and LF line endings
		// alike.
		LineSeparators = new char[2] { '\r', '\n' };
		CertificateNameKey = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
		ExtensionOidKey = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
		FallbackKey = Logger.Decode("|kyq+\u007fp~f\u007ff;kd%}$r;{|p`dca7", key);
	}
}
