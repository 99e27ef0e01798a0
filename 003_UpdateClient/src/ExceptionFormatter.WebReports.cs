/*
 * Builds plain-text reports for an ActionNotSupportedException or a WebException and sets up the
 * class's static lookup tables. Each report method writes a header, then the message (or a
 * fallback line when it is empty), then the target site. It then adds type-specific details: Data
 * entries for the first type, and status plus HTTP or FTP response details for the second. The
 * stack trace is added only at Detailed level, and the inner exception's text from FormatDetails
 * comes last. An exception raised while building is caught and its message appended, so the text
 * gathered so far is still returned.
 */
using System;
using System.Collections;
using System.Net;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Standard shares Detailed's underlying value, so any check against Detailed also matches
	/// Standard.
	/// </summary>
	public enum ReportDetail
	{
		Summary,
		Detailed,
		Standard = Detailed
	}

	public static string BuildExceptionReport(ActionNotSupportedException exception, string context, ReportDetail detail)
	{
		// Declared before the try so the finally block below can reach it for disposal.
		IDictionaryEnumerator enumerator = default(IDictionaryEnumerator);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("", 5));
		try
		{
			// A null exception yields just the header plus one fallback line.
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("", 5) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("", 5));
				}
				// When TargetSite is null, null concatenates as empty, so only the prefix is
				// written.
				stringBuilder.AppendLine(Localizer.b("", 5) + ((exception.TargetSite == null) ? null : exception.TargetSite.ToString()));
				// The Data section, including its heading line, is written only when at least one
				// entry exists.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Localizer.b("", 5));
					enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
							// The localized string serves as a composite format, receiving the
							// entry's key as argument 0 and its value as argument 1.
							stringBuilder.AppendFormat(Localizer.b("", 5), dictionaryEntry.Key, dictionaryEntry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						// This disposes the enumerator if it implements IDisposable, matching what
						// foreach does.
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				// Summary skips the stack trace; Detailed and its alias Standard include it.
				if (detail == ReportDetail.Detailed)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("", 5));
			}
		}
		catch (Exception ex)
		{
			// Lines appended before the failure stay in the report, followed by this error line.
			stringBuilder.AppendLine(Localizer.b("", 5) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string GetWebExceptionReport(System.Net.WebException exception, string context)
	{
		// The public entry point fixes the level at Detailed, so web reports include the stack
		// trace.
		return BuildWebExceptionReport(exception, context, ReportDetail.Detailed);
	}

	private static string BuildWebExceptionReport(System.Net.WebException exception, string context, ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("", 6));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("", 6) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("", 6));
				}
				stringBuilder.AppendLine(Localizer.b("", 6) + ((exception.TargetSite == null) ? null : exception.TargetSite.ToString()));
				// This writes the WebExceptionStatus member name.
				stringBuilder.AppendLine(Localizer.b("", 6) + exception.Status.ToString());
				if (detail == ReportDetail.Detailed)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				if (exception.Response != null)
				{
					try
					{
						// If the response is not an HttpWebResponse, this cast throws and the
						// catch below retries as FtpWebResponse. If that cast also fails, no
						// response details are written.
						HttpWebResponse httpResponse = (HttpWebResponse)exception.Response;
						stringBuilder.AppendLine(Localizer.b("", 6) + httpResponse.Server);
						if (httpResponse.ResponseUri != null && httpResponse.ResponseUri.AbsoluteUri != null)
						{
							stringBuilder.AppendLine(Localizer.b("", 6) + httpResponse.ResponseUri.AbsoluteUri);
						}
						// The status code is written both as its name and its number; for example,
						// NotFound is written as "NotFound" and 404.
						int statusNumber = (int)httpResponse.StatusCode;
						stringBuilder.AppendLine(Localizer.b("", 6) + httpResponse.StatusCode.ToString() + Localizer.b("", 6) + statusNumber.ToString() + Localizer.b("", 6));
					}
					catch
					{
						try
						{
							FtpWebResponse ftpResponse = (FtpWebResponse)exception.Response;
							if (ftpResponse.ResponseUri != null && ftpResponse.ResponseUri.AbsoluteUri != null)
							{
								stringBuilder.AppendLine(Localizer.b("", 6) + ftpResponse.ResponseUri.AbsoluteUri);
							}
							int statusNumber = (int)ftpResponse.StatusCode;
							stringBuilder.AppendLine(Localizer.b("", 6) + ftpResponse.StatusCode.ToString() + Localizer.b("", 6) + statusNumber.ToString() + Localizer.b("", 6));
						}
						catch
						{
						}
					}
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("", 6));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("", 6) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	static ExceptionFormatter()
	{
		// The same key is passed to every lookup in this constructor.
		int key = 19;
		// The static constructor runs once before the type is first used, so these tables are
		// filled before any member reads them.
		DefaultRules = new UrlFilter[2]
		{
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key))
		};
		ExtendedRules = new UrlFilter[11]
		{
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key), Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key)),
			new UrlFilter(Localizer.b("", key))
		};
		DefaultLabel = Localizer.b("", key);
		HeaderNames = new string[5]
		{
			Localizer.b("", key),
			Localizer.b("", key),
			Localizer.b("", key),
			Localizer.b("", key),
			Localizer.b("", key)
		};
		KeywordList = new string[2]
		{
			Localizer.b("", key),
			Localizer.b("", key)
		};
		// This flag starts false here; nothing in this constructor sets it to true.
		IsInitialized = false;
		// Carriage return and line feed, used as separators for splitting text into lines.
		LineSeparators = new char[2]
		{
			'\r',
			'\n'
		};
	}
}
