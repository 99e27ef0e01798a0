/*
 * Builds plain-text reports for file-load, invalid-data, serialization, SocketTools HTTP client
 * and WCF communication exceptions. Each formatter starts a StringBuilder with a header line from
 * Localizer.b under its own key. It then appends the message, the target site and fields specific
 * to that type. Stack-trace text is added only when detail equals ReportDetail.Standard, and the
 * text FormatDetails returns for the inner exception is appended as well. A null exception or a
 * null message gets one alternate line instead. The two-argument public overloads pass
 * ReportDetail.Standard to the detailed variants.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using SocketTools;

public static partial class ExceptionFormatter
{
	public static string FormatFileLoad(FileLoadException exception, string context, ReportDetail detail)
	{
		// Every Localizer.b call in this method receives this key, and each formatter uses its own
		// value.
		int key = 5;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("农", key));
		// The bare catch swallows any failure, so the caller gets whatever text was built before
		// it.
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("칁", key));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(Localizer.b("万", key));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("蚒", key) + exception.Message);
				if (exception.FileName != null)
				{
					stringBuilder.AppendLine(Localizer.b("蚓", key) + exception.FileName);
				}
				if (exception.FusionLog != null)
				{
					// Append followed by AppendLine keeps the fusion log's own line breaks and
					// still ends the section with one newline.
					stringBuilder.Append(Localizer.b("뢓", key) + exception.FusionLog);
					stringBuilder.AppendLine();
				}
				if (exception.TargetSite != null)
				{
					stringBuilder.AppendLine(Localizer.b("화", key) + exception.TargetSite.ToString());
				}
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				// The inner exception follows the stack trace, so the report reads from the outer
				// exception inward.
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	public static string FormatInvalidData(InvalidDataException exception, string context, ReportDetail detail)
	{
		int key = 2;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("❂", key));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("❂", key));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(Localizer.b("❂", key));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("❂", key) + exception.Message);
				if (exception.TargetSite != null)
				{
					stringBuilder.AppendLine(Localizer.b("❂", key) + exception.TargetSite.ToString());
				}
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	public static string FormatSerialization(SerializationException exception, string context)
	{
		return FormatSerializationDetailed(exception, context, ReportDetail.Standard);
	}

	/// <summary>
	/// Unlike the other formatters, this one places the inner-exception details before the target
	/// site and stack trace. The stack trace also requires IsReady() to return true.
	/// </summary>
	public static string FormatSerializationDetailed(SerializationException exception, string context, ReportDetail detail)
	{
		int key = 19;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("羃", key));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("羃", key));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("羃", key) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("羃", key));
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
				// This nested try lets a failure while reading TargetSite skip only that line, so
				// the stack-trace step still runs.
				try
				{
					if (exception.TargetSite != null)
					{
						// Append, not AppendLine, leaves no newline, so the next text continues on
						// the same line.
						stringBuilder.Append(Localizer.b("羃", key) + exception.TargetSite?.ToString());
					}
				}
				catch
				{
				}
				if (detail == ReportDetail.Standard && IsReady())
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
			}
		}
		catch (Exception ex)
		{
			// A formatting failure is recorded in the report instead of being hidden, and the
			// closing lines below are still written.
			stringBuilder.AppendLine(Localizer.b("羃", key) + ex.Message);
		}
		stringBuilder.AppendLine();
		// The trailing blank line, closing line and blank line are added on every path, including
		// a null exception.
		stringBuilder.AppendLine(Localizer.b("腃", key));
		stringBuilder.AppendLine();
		return stringBuilder.ToString();
	}

	public static string FormatHttpClient(HttpClientException exception, string context)
	{
		return FormatHttpClientDetailed(exception, context, ReportDetail.Standard);
	}

	private static string FormatHttpClientDetailed(HttpClientException exception, string context, ReportDetail detail)
	{
		int key = 6;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("", key));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("", key));
			}
			else
			{
				if (!string.IsNullOrEmpty(((Exception)exception).Message))
				{
					stringBuilder.AppendLine(Localizer.b("", key) + ((Exception)exception).Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("", key));
				}
				// This line is always written. When TargetSite is null, the ?. yields null and the
				// concatenation leaves just the Localizer.b prefix.
				stringBuilder.AppendLine(Localizer.b("", key) + ((Exception)exception).TargetSite?.ToString());
				// ErrorCode and Number are read from the SocketTools exception and formatted with
				// ToString.
				stringBuilder.AppendLine(Localizer.b("", key) + exception.ErrorCode.ToString());
				stringBuilder.AppendLine(Localizer.b("", key) + exception.Number.ToString());
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, ((Exception)exception).StackTrace, detail);
				}
				stringBuilder.Append(FormatDetails(((Exception)exception).InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("", key) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string FormatCommunication(CommunicationException exception, string context)
	{
		return FormatCommunicationDetailed(exception, context, ReportDetail.Standard);
	}

	private static string FormatCommunicationDetailed(CommunicationException exception, string context, ReportDetail detail)
	{
		int key = 10;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("妬", key));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("妬", key));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(Localizer.b("妬", key));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("妬", key) + exception.Message);
				stringBuilder.AppendLine(Localizer.b("妬", key) + exception.GetType()?.ToString());
				// The Data section appears only when the dictionary has at least one entry. Each
				// entry is formatted with the Localizer.b format string, taking the entry key and
				// value as its two arguments.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Localizer.b("妬", key));
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
							stringBuilder.AppendFormat(Localizer.b("妬", key), dictionaryEntry.Key, dictionaryEntry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						// This disposes the enumerator if it implements IDisposable, the same
						// cleanup a foreach loop would do.
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				if (detail == ReportDetail.Standard)
				{
					// This formatter calls AppendStackTrace, whereas the others use
					// AppendInnerChain for the same step.
					AppendStackTrace(ref stringBuilder, exception.StackTrace);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}
}
