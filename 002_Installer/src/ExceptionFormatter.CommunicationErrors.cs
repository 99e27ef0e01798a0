/*
 * Builds multi-line text reports for invalid-data, communication, HTTP listener, address-in-use
 * and endpoint-not-found exceptions. Each formatter writes a header line, then the message, and
 * some or all of the runtime type, target site and entries of the exception's Data dictionary. At
 * Detailed level it adds the stack trace, then appends the inner exception's text from
 * FormatInnerException. The endpoint-not-found and communication entry points both run through
 * FormatCommunicationDetailed at Detailed level.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// A null exception or a null message each produce a single fallback line instead of details.
	/// Any exception thrown while formatting is discarded, and whatever text was built so far is
	/// returned.
	/// </summary>
	public static string FormatInvalidData(InvalidDataException exception, string source, DetailLevel level)
	{
		var stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Logger.Decode("", 17));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Logger.Decode("", 17));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(Logger.Decode("", 17));
			}
			else
			{
				stringBuilder.AppendLine(Logger.Decode("", 17) + exception.Message);
				// Target site is written only when known, unlike the HTTP listener formatter,
				// which writes it unconditionally.
				if (exception.TargetSite != null)
				{
					stringBuilder.AppendLine(Logger.Decode("", 17) + exception.TargetSite);
				}
				if (level == DetailLevel.Detailed)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Fixes the level at Detailed, so any exception with a non-null message gets its stack trace
	/// through AppendNote.
	/// </summary>
	public static string FormatCommunication(CommunicationException exception, string source)
	{
		return FormatCommunicationDetailed(exception, source, DetailLevel.Detailed);
	}

	private static string FormatCommunicationDetailed(CommunicationException exception, string source, DetailLevel level)
	{
		var stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Logger.Decode("\u0024\u176cĨ\u0b15\uaee6\u52b6\u18b2", 1));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Logger.Decode("", 1));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(Logger.Decode("\u0024\u176cĨ\u0b1f\uaee1\u52b1\u18ab", 1));
			}
			else
			{
				stringBuilder.AppendLine(Logger.Decode("", 1) + exception.Message);
				// Writes the runtime type, so a subclass such as EndpointNotFoundException,
				// arriving from FormatEndpointNotFound, reports its own type name.
				stringBuilder.AppendLine(Logger.Decode("\u0024\u176cĨ\u0b15\uaee0\u52b8\u18b2", 1) + exception.GetType());
				// The Data block, with its header line, appears only when the dictionary holds at
				// least one entry. Each entry is one formatted key/value line.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Logger.Decode("", 1));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(Logger.Decode("\u0027हЭӮڮ\uf263Ჴẛ\u20bcΰ೨", 1), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (level == DetailLevel.Detailed)
				{
					// This path passes the stack trace to AppendNote rather than AppendStackTrace,
					// and does not pass the level.
					AppendNote(ref stringBuilder, exception.StackTrace);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Treats an empty message the same as a missing one. If formatting throws, the failure's
	/// message is appended, so the output shows that the report is partial.
	/// </summary>
	public static string FormatHttpListener(HttpListenerException exception, string source, DetailLevel level)
	{
		var stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Logger.Decode("", 9));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Logger.Decode("", 9));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Logger.Decode("", 9) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Logger.Decode("", 9));
				}
				// HttpListenerException derives from Win32Exception, so both ErrorCode and
				// NativeErrorCode are available and are written.
				stringBuilder.AppendLine(Logger.Decode("", 9) + exception.ErrorCode.ToString());
				stringBuilder.AppendLine(Logger.Decode("", 9) + exception.NativeErrorCode.ToString());
				// Concatenating a null TargetSite yields only the label, so this line is always
				// written.
				stringBuilder.AppendLine(Logger.Decode("", 9) + exception.TargetSite);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Logger.Decode("", 9));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(Logger.Decode("", 9), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (level == DetailLevel.Detailed)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Logger.Decode("", 9) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Follows the same steps as FormatHttpListener, without the error codes.
	/// </summary>
	public static string FormatAddressInUse(AddressAlreadyInUseException exception, string source, DetailLevel level)
	{
		var stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Logger.Decode("", 13));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Logger.Decode("", 13));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Logger.Decode("\u0024\u176cī\u09e1\uaee4\u52b3\u18ac๿", 13) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Logger.Decode("", 13));
				}
				stringBuilder.AppendLine(Logger.Decode("", 13) + exception.TargetSite);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Logger.Decode("", 13));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(Logger.Decode("\u0027हЭӮڮ\uf263Ჴẛ\u20bcΰ೨", 13), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (level == DetailLevel.Detailed)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Logger.Decode("", 13) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// EndpointNotFoundException is a CommunicationException, so it reuses the communication
	/// formatter at Detailed level.
	/// </summary>
	public static string FormatEndpointNotFound(EndpointNotFoundException exception, string source)
	{
		return FormatCommunicationDetailed(exception, source, DetailLevel.Detailed);
	}
}
