/*
 * Builds multi-line text reports for WCF security negotiation, security token validation and
 * protocol exceptions, and sends socket exceptions to FormatSocketException. Each of the three
 * report methods fills one StringBuilder in a fixed order: a header, the message or a fallback
 * line, the target site, any Data entries, the stack trace at DetailLevel.Detailed only, and then
 * the text from FormatInnerException. The two-argument overloads pass DetailLevel.Detailed. An
 * error raised while the report is being built is caught and added as a last line, so the caller
 * still gets the text built up to that point.
 */
using System;
using System.Collections;
using System.IdentityModel.Tokens;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Passes DetailLevel.Detailed, so the report includes the stack trace section.
	/// </summary>
	public static string Describe(SecurityNegotiationException exception, string source)
	{
		return Describe(exception, source, DetailLevel.Detailed);
	}

	public static string Describe(SecurityNegotiationException exception, string source, DetailLevel detailLevel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// The header is appended before the try block, so it is still present when a later step
		// fails.
		stringBuilder.AppendLine(Logger.Decode("๩̏", 16));
		try
		{
			// A null exception gives only the header and one placeholder line, and no exception is
			// thrown.
			if (exception == null)
			{
				stringBuilder.AppendLine(Logger.Decode("๧̏", 16));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Logger.Decode("๨̏", 16) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Logger.Decode("๪̏", 16));
				}
				// arg stays null when TargetSite is null, and concatenating null adds nothing, so
				// the label line is still written with an empty value.
				string arg = null;
				if (exception.TargetSite != null)
				{
					arg = exception.TargetSite.ToString();
				}
				stringBuilder.AppendLine(Logger.Decode("๩̏", 16) + arg);
				// The Data section and its heading line are written only when there is at least
				// one entry. With two entries the output is the heading plus two lines, each
				// formatted with the key as argument 0 and the value as argument 1.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Logger.Decode("๩̏", 16));
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
							stringBuilder.AppendFormat(Logger.Decode("๯̏", 16), dictionaryEntry.Key, dictionaryEntry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						// This does what foreach does on exit: the enumerator is disposed only if
						// it implements IDisposable, and the cleanup still runs when formatting an
						// entry throws.
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				if (detailLevel == DetailLevel.Detailed)
				{
					// The builder is passed by ref, so AppendStackTrace writes into this same
					// report.
					AppendStackTrace(ref stringBuilder, exception.StackTrace, detailLevel);
				}
				// The inner exception's text comes last, after the stack trace.
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			// A failure during formatting ends the report with this line plus the failure's
			// message, and the text already appended is kept.
			stringBuilder.AppendLine(Logger.Decode("๬̏", 16) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Follows the same steps as the negotiation report but uses its own decoded strings.
	/// </summary>
	public static string Describe(SecurityTokenValidationException exception, string source, DetailLevel detailLevel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Logger.Decode("ࡼ̴", 5));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Logger.Decode("ࡺ̴", 5));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Logger.Decode("ࡽ̴", 5) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Logger.Decode("ࡻ̴", 5));
				}
				string arg = null;
				if (exception.TargetSite != null)
				{
					arg = exception.TargetSite.ToString();
				}
				stringBuilder.AppendLine(Logger.Decode("ࡼ̴", 5) + arg);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Logger.Decode("ࡼ̴", 5));
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
							stringBuilder.AppendFormat(Logger.Decode("ࡦ̴", 5), dictionaryEntry.Key, dictionaryEntry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				if (detailLevel == DetailLevel.Detailed)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, detailLevel);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Logger.Decode("ࡹ̴", 5) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Passes DetailLevel.Detailed, so the protocol report includes its stack trace.
	/// </summary>
	public static string Describe(ProtocolException exception, string source)
	{
		return Describe(exception, source, DetailLevel.Detailed);
	}

	public static string Describe(ProtocolException exception, string source, DetailLevel detailLevel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Logger.Decode("ࠩ̎", 14));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Logger.Decode("࠭̎", 14));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Logger.Decode("ࠧ̎", 14) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Logger.Decode("ࠫ̎", 14));
				}
				string arg = null;
				if (exception.TargetSite != null)
				{
					arg = exception.TargetSite.ToString();
				}
				stringBuilder.AppendLine(Logger.Decode("࠭̎", 14) + arg);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Logger.Decode("࠭̎", 14));
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
							stringBuilder.AppendFormat(Logger.Decode("࠳̎", 14), dictionaryEntry.Key, dictionaryEntry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				if (detailLevel == DetailLevel.Detailed)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, detailLevel);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Logger.Decode("ࠪ̎", 14) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Socket exceptions use FormatSocketException instead of the shared layout above, and always
	/// at DetailLevel.Detailed.
	/// </summary>
	public static string Describe(SocketException exception, string source)
	{
		return FormatSocketException(exception, source, DetailLevel.Detailed);
	}
}
