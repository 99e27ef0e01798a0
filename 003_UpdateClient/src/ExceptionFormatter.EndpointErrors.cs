/*
 * Builds multi-line text reports for listener, address-in-use and endpoint-not-found exceptions,
 * and forwards two short overloads to fuller versions. Each describer first appends a header line.
 * For a non-null exception it then appends the message, the target site and any Data entries, adds
 * the stack trace through AppendInnerChain only at Standard detail, and ends with the
 * FormatDetails text for the inner exception. All localized text comes from Localizer.b with a
 * per-method integer key. Any exception thrown while formatting is caught and its message
 * appended, so the caller still gets the partial report.
 */
using System;
using System.Collections;
using System.Net;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
	public static string DescribeListenerError(HttpListenerException exception, string basePath, ExceptionFormatter.ReportDetail detail)
	{
		// Every Localizer.b call in this method uses num as its key, while DescribeAddressInUse
		// uses 13.
		int num = 16;
		StringBuilder stringBuilder = new StringBuilder();
		// The header is appended before the try block, so a null exception or a failure during
		// formatting still yields text that starts with this line.
		stringBuilder.AppendLine(global::Localizer.b("", num));
		try
		{
			if (exception != null)
			{
				// A null or empty message gets a fixed localized line instead of a label with
				// nothing after it.
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(global::Localizer.b("", num) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(global::Localizer.b("", num));
				}
				// Only this describer reports ErrorCode and NativeErrorCode; the other two go
				// straight from the message to the target site.
				stringBuilder.AppendLine(global::Localizer.b("", num) + exception.ErrorCode.ToString());
				stringBuilder.AppendLine(global::Localizer.b("", num) + exception.NativeErrorCode.ToString());
				string targetSite;
				if (exception.TargetSite != null)
				{
					targetSite = exception.TargetSite.ToString();
				}
				else
				{
					targetSite = null;
				}
				// When TargetSite is null, concatenating null leaves just the label on the line.
				stringBuilder.AppendLine(global::Localizer.b("", num) + targetSite);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(global::Localizer.b("", num));
					// Each Data entry's Key and Value are passed as the two arguments to one
					// localized format string, and a line break follows each entry.
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(global::Localizer.b("", num), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				// AppendInnerChain gets the builder by ref along with the stack trace and runs
				// only at Standard detail. Other levels leave out the stack trace but still
				// include the inner exception below.
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				// InnerException is passed even when it is null, so the text for that case comes
				// from FormatDetails.
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(global::Localizer.b("", num));
			}
		}
		catch (Exception ex)
		{
			// Catching here stops a formatting failure from escaping, and the header and any lines
			// already appended stay in the result.
			stringBuilder.AppendLine(global::Localizer.b("", num) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string DescribeAddressInUse(AddressAlreadyInUseException exception, string basePath, ExceptionFormatter.ReportDetail detail)
	{
		int num = 13;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(global::Localizer.b("", num));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(global::Localizer.b("", num) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(global::Localizer.b("", num));
				}
				string targetSite;
				if (exception.TargetSite != null)
				{
					targetSite = exception.TargetSite.ToString();
				}
				else
				{
					targetSite = null;
				}
				stringBuilder.AppendLine(global::Localizer.b("", num) + targetSite);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(global::Localizer.b("", num));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(global::Localizer.b("", num), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(global::Localizer.b("", num));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(global::Localizer.b("", num) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string DescribeEndpointNotFound(EndpointNotFoundException exception, string basePath)
	{
		// Uses Standard detail, so the report includes the stack trace.
		return DescribeEndpointNotFoundDetailed(exception, basePath, ReportDetail.Standard);
	}

	/// <summary>
	/// Follows the same steps as DescribeAddressInUse but with key 16, the same key as the listener
	/// describer.
	/// </summary>
	public static string DescribeEndpointNotFoundDetailed(EndpointNotFoundException exception, string basePath, ExceptionFormatter.ReportDetail detail)
	{
		int num = 16;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(global::Localizer.b("", num));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(global::Localizer.b("", num) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(global::Localizer.b("", num));
				}
				string targetSite;
				if (exception.TargetSite != null)
				{
					targetSite = exception.TargetSite.ToString();
				}
				else
				{
					targetSite = null;
				}
				stringBuilder.AppendLine(global::Localizer.b("", num) + targetSite);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(global::Localizer.b("", num));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(global::Localizer.b("", num), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(global::Localizer.b("", num));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(global::Localizer.b("", num) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string DescribeFault(FaultException exception, string basePath)
	{
		// Forwards to the three-argument DescribeFault overload at Standard detail.
		return DescribeFault(exception, basePath, ReportDetail.Standard);
	}
}
