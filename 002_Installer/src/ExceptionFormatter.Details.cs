/*
 * Writes a multi-line text report of one exception into a StringBuilder, with every line prefixed
 * by a caller-supplied indent. It always starts with the message and type, then adds the declaring
 * type, source and target site where present. After that it adds fields specific to type-load,
 * type-init, COM, file-load, file-not-found, HTTP listener, WCF fault, socket and web exceptions.
 * It ends with the Data dictionary and the stack trace. Most format strings come from
 * Logger.Decode with one shared key, and the stack trace is handed to AppendWrappedLines.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Builds the report in a fixed order, so output from different exceptions lines up the same
	/// way. Each type-specific block is a separate check rather than an else-if chain, so every
	/// block whose type matches the exception runs.
	/// </summary>
	private static void AppendExceptionDetails(StringBuilder builder, string indent, Exception exception)
	{
		// The same key is passed to every Logger.Decode call in this method.
		const int key = 15;
		// With no builder or no exception the method returns silently and writes nothing, so
		// callers need no null checks of their own.
		if (builder == null || exception == null)
		{
			return;
		}
		// A null indent is treated as empty, so lines start at column zero and the indent prefixes
		// below are built from an empty base.
		if (indent == null)
		{
			indent = "";
		}
		// Indent for nested fields such as fault-code parts and Data entries. It is the caller's
		// indent plus a decoded suffix.
		string detailIndent = indent + Logger.Decode("\u0363\u036E\u0364\u0360\u036D\u0369\u036D", key);
		// Indent for the fault sub-code fields. It is built from the same encoded text and key as
		// detailIndent.
		string subDetailIndent = indent + Logger.Decode("\u0363\u036E\u0364\u0360\u036D\u0369\u036D", key);
		// The message line is written as-is when the message has text. Otherwise a decoded
		// fallback format that takes only the indent is used instead.
		if (!string.IsNullOrEmpty(exception.Message))
		{
			builder.AppendFormat("{0}{1}\r\n", indent, exception.Message);
		}
		else
		{
			builder.AppendFormat(Logger.Decode("\u0367\u0368\u0364\u0361\u0364\u036A\u0363\u0360\u0360\u0363\u0361\u0360\u0367\u0367\u0364\u0366\u0364\u0361\u0368\u0364\u0367\u0366\u0364\u0365\u0366\u0363\u0363\u0368\u0368\u0364\u0360\u0363\u0360\u0366\u0360\u0366\u0364\u0361\u0361", key), indent);
		}
		// Every entry below is followed by its own AppendLine call, on top of any line break the
		// format string itself may contain.
		builder.AppendLine();
		builder.AppendFormat(Logger.Decode("\u0361\u0368\u0364\u0361\u0367\u0363\u0368\u0364\u0366\u0368\u0366\u0363\u0364\u0368\u0366\u0361\u0363\u0364\u0366\u036A\u0364\u0361\u0364\u0360\u0364\u0360\u0368\u0366\u0363\u0368\u0368\u0364\u0362\u0363\u0366\u0366\u0361\u0363\u0364\u0367\u0367", key), indent, exception.GetType());
		builder.AppendLine();
		// Walks the chain TargetSite, then DeclaringType, then FullName, and writes the declaring
		// type only if all three are non-null. A missing link skips this line instead of throwing.
		if (exception.TargetSite != (MethodBase)null && exception.TargetSite.DeclaringType != (Type)null && exception.TargetSite.DeclaringType.FullName != null)
		{
			builder.AppendFormat(Logger.Decode("\u0362\u0366\u0364\u0368\u0366\u0367\u0363\u0368\u036E\u0366\u0362\u0364\u0366\u0364\u0360\u0367\u0360\u036B\u0363\u0361\u0365\u0367\u0363\u0363\u0366\u0360\u0367\u0366\u0362\u0366\u0367\u0369\u0364\u0369\u0360\u0361", key), indent, exception.TargetSite.DeclaringType.FullName);
			builder.AppendLine();
		}
		// Source is skipped when it is null or empty.
		if (!string.IsNullOrEmpty(exception.Source))
		{
			builder.AppendFormat(Logger.Decode("\u0366\u0369\u0363\u0364\u0364\u0368\u0361\u0368\u0364\u0364\u0360\u0364\u0369\u0363\u0364\u0361\u0362\u0360\u0368\u03B5\u0363", key), indent, exception.Source);
			builder.AppendLine();
		}
		// Reading or formatting the target site sits inside a try with an empty catch. Any
		// exception raised there is dropped, so the details after it are still written.
		try
		{
			// When there is no target site, a decoded fallback format that takes only the indent
			// is written in its place.
			if (exception.TargetSite != (MethodBase)null)
			{
				builder.AppendFormat(Logger.Decode("\u0367\u0363\u0361\u0368\u0366\u0363\u0361\u0360\u0367\u0367\u0363\u036F\u0368\u0367\u0360\u036B\u0367\u0363\u0369\u0361\u0368\u0366\u0368\u0363\u0361\u0360\u0364\u0366\u0366\u0368\u0366\u0363\u0360\u0366\u0360\u0367\u0369\u0363\u0360", key), indent, exception.TargetSite);
			}
			else
			{
				builder.AppendFormat(Logger.Decode("\u0366\u0364\u0361\u0362\u0366\u036F\u0363\u0361\u0368\u0367\u0363\u0366\u0362\u0364\u0368\u0367\u0361\u0368\u0369\u0360\u0368\u036A\u0363\u036A\u0363\u0363\u0364\u0364\u0366\u0368\u0363\u0367\u0361\u0367\u0368\u0363\u0364\u0368\u0363\u036F\u0367\u0363\u036F\u0363\u0367\u0363\u0364\u0366\u0362\u036E\u0366\u0360\u0368\u0364\u0368\u0367\u0360\u0366\u0364\u0367\u0363\u0363\u0360\u0363\u0364\u0366\u0366\u0362\u0364\u0366\u0363\u0366\u0368\u0367\u0363\u0367\u0364\u0368\u0366\u0360\u0366\u0363\u0367\u0361\u0363\u0366\u0368\u0369\u0362\u0362\u0364", key), indent);
			}
			builder.AppendLine();
		}
		catch (Exception)
		{
		}
		// Each of the following blocks uses an as-cast, which gives null for other exception
		// types, so only the matching block adds lines.
		TypeLoadException typeLoadException = exception as TypeLoadException;
		// The type name is written only when it is non-null.
		if (typeLoadException != null && typeLoadException.TypeName != null)
		{
			builder.AppendFormat(Logger.Decode("\u0367\u0363\u0361\u0368\u0366\u0363\u0361\u0360\u0367\u0367\u0363\u036F\u0368\u0367\u0360\u036B\u0367\u0363\u0369\u0361\u0368\u0366\u0368\u0363\u0361\u0360\u0364\u0366\u0366\u0368\u0366\u0363\u0360\u0366\u0360\u0367\u0369\u0363\u0360", key), indent, typeLoadException.TypeName);
			builder.AppendLine();
		}
		TypeInitializationException typeInitializationException = exception as TypeInitializationException;
		if (typeInitializationException != null && typeInitializationException.TypeName != null)
		{
			builder.AppendFormat(Logger.Decode("\u0367\u0363\u0361\u0368\u0366\u0363\u0361\u0360\u0367\u0367\u0363\u036F\u0368\u0367\u0360\u036B\u0367\u0363\u0369\u0361\u0368\u0366\u0368\u0363\u0361\u0360\u0364\u0366\u0366\u0368\u0366\u0363\u0360\u0366\u0360\u0367\u0369\u0363\u0360", key), indent, typeInitializationException.TypeName);
			builder.AppendLine();
		}
		COMException comException = exception as COMException;
		if (comException != null)
		{
			// ErrorCode is the HRESULT carried by the COM exception.
			builder.AppendFormat(Logger.Decode("\u0368\u0363\u0366\u0364\u0367\u0362\u0362\u0361\u036F\u036A\u0368\u0368\u0361\u036C\u0364\u0366\u0369\u0366\u0366\u0366\u0368\u0366\u0364\u0361\u0366\u0366\u0367\u0364\u0364\u0369\u0360\u0368\u0362\u0368\u0360\u0367", key), indent, comException.ErrorCode);
			builder.AppendLine();
		}
		FileLoadException fileLoadException = exception as FileLoadException;
		// FileName and FusionLog are each written only when non-null, so a file-load exception
		// with neither adds no lines.
		if (fileLoadException != null)
		{
			if (fileLoadException.FileName != null)
			{
				builder.AppendFormat(Logger.Decode("\u0367\u0363\u0361\u0368\u0366\u0363\u0361\u0360\u0367\u0367\u0363\u036F\u0368\u0367\u0360\u036B\u0367\u0363\u0369\u0361\u0368\u0366\u0368\u0363\u0361\u0360\u0364\u0366\u0366\u0368\u0366\u0363\u0360\u0366\u0360\u0367\u0369\u0363\u0360", key), indent, fileLoadException.FileName);
				builder.AppendLine();
			}
			if (fileLoadException.FusionLog != null)
			{
				builder.AppendFormat(Logger.Decode("\u0367\u0367\u036E\u0366\u0362\u0362\u0366\u0367\u0367\u0367\u0368\u0366\u0364\u0366\u0364\u0367\u0360\u036A\u0368\u0363\u0368\u0360\u0367\u0360\u0368\u0368\u0366\u0363\u0368\u0368\u0363\u0367\u0363\u0367\u0361\u0361\u0369", key), indent, fileLoadException.FusionLog);
				builder.AppendLine();
			}
		}
		FileNotFoundException fileNotFoundException = exception as FileNotFoundException;
		// Same pattern as the file-load block, but with its own decoded formats for the file name
		// and fusion log.
		if (fileNotFoundException != null)
		{
			if (fileNotFoundException.FileName != null)
			{
				builder.AppendFormat(Logger.Decode("\u0364\u0362\u0363\u0366\u0368\u0367\u036A\u0364\u0366\u0360\u0363\u0366\u0368\u0366\u0367\u0366\u0366\u036B\u0367\u0363\u0369\u0368\u0366\u0368\u0366\u0367\u0367\u0364\u0367\u0361\u0367\u0368\u0368\u0367\u0368\u0368\u0366\u0366\u0366", key), indent, fileNotFoundException.FileName);
				builder.AppendLine();
			}
			if (fileNotFoundException.FusionLog != null)
			{
				builder.AppendFormat(Logger.Decode("\u0363\u0366\u0364\u0366\u0365\u0366\u0364\u0366\u0364\u0360\u0366\u0364\u0360\u0366\u0367\u0368\u0368\u0363\u0364\u0363\u0360\u0368\u0369\u0366\u0364\u036E\u0366\u0364\u0368\u0360\u0368\u0367\u0366\u0361\u0366\u0366\u0367\u0364", key), indent, fileNotFoundException.FusionLog);
				builder.AppendLine();
			}
		}
		HttpListenerException listenerException = exception as HttpListenerException;
		if (listenerException != null)
		{
			// Writes both the listener's ErrorCode and its NativeErrorCode, each on its own line.
			builder.AppendFormat(Logger.Decode("\u0363\u0363\u0368\u0366\u0366\u0362\u0361\u0361\u0369\u0360\u0368\u0366\u0368\u0360\u0363\u0367\u0366\u0367\u0361\u0360\u0367\u0368\u0366\u036F\u0360\u0367\u0366\u0365\u0364\u0366\u036E\u0363\u0360\u0361\u0366\u0360\u0368\u0368\u0361", key), indent, listenerException.ErrorCode);
			builder.AppendLine();
			builder.AppendFormat(Logger.Decode("\u0368\u0368\u0368\u0367\u0363\u0364\u0366\u0363\u0363\u0362\u0368\u0367\u0367\u0369\u0364\u0364\u0363\u0368\u0360\u0366\u0364\u0366\u0364\u0368\u0367\u0367\u0369\u0368\u0367\u0368\u0366\u0363\u036E\u0366\u040F\u04A4\r\n", key), indent, listenerException.NativeErrorCode);
			builder.AppendLine();
		}
		FaultException faultException = exception as FaultException;
		if (faultException != null)
		{
			// The fault's Action is written with the same decoded format used for the declaring
			// type above.
			if (faultException.Action != null)
			{
				builder.AppendFormat(Logger.Decode("\u0362\u0366\u0364\u0368\u0366\u0367\u0363\u0368\u036E\u0366\u0362\u0364\u0366\u0364\u0360\u0367\u0360\u036B\u0363\u0361\u0365\u0367\u0363\u0363\u0366\u0360\u0367\u0366\u0362\u0366\u0367\u0369\u0364\u0369\u0360\u0361", key), indent, faultException.Action);
				builder.AppendLine();
			}
			// A fault code writes a header line at the base indent. It then writes the receiver
			// and sender flags, plus the name and namespace when non-null, all at detailIndent.
			if (faultException.Code != null)
			{
				builder.AppendFormat(Logger.Decode("\u0363\u036B\u0368\u0360\u0367\u0360\u0368\u0364\u0366\u0364\u0361\u0368\u0367\u0364\u0366\u0368\u0368\u0366\u0361\u0360\u0361\u0369\u0366\u0364\u0367\u0361\u0369\u0368\u0361\u0366\u0361\u040F\u04BF\u04B1\u04B0\u04B1\u04B1\u04BF\u04A0\u0692\u0692\u0360\u0367\u0360\u0360\u036A\u0363\u0361\u0363\u0361\u0362\u0363\u0363\u0360\u0367\u0360\u0364\u0361\u0367\u0361\u0367\u0360\u0361\u0368\u0361\u0364\u0365\u0368\u0367\u0369\u0368\u0368\u0362\u0362\u0364\u0360\u0369\u0368\u0366\u0364\u0361\u0361\u0360\u0364\u0369\u0364\u0366\u0369\u0363\u0368\u0364\u0361\u0364\u0360\u0368\u0361\u0364\u0362\u0364\u0361\u0360\u0368\u0362\u0363\u0364\u0368\u0366\u0360\u0366", key), indent);
				builder.AppendLine();
				builder.AppendFormat(Logger.Decode("\u0364\u0360\u0364\u0364\u0369\u0366\u0366\u0363\u0366\u0366\u0368\u0366\u0362\u0363\u0367\u0368\u0360\u0368\u0363\u0368\u0368\u0364\u0363\u0360\u0366\u0368\u0364\u0361\u0368\u0366\u0364\u0361\u0367\u0361\u0368\u0367\u0360\u0364", key), detailIndent, faultException.Code.IsReceiverFault);
				builder.AppendLine();
				builder.AppendFormat(Logger.Decode("\u0366\u0368\u0367\u0367\u0366\u0362\u0368\u0367\u0360\u0368\u0361\u0369\u0363\u0366\u0362\u0366\u0360\u0364\u0361\u0367\u0363\u0364\u0362\u0367\u0367\u0366\u0366\u0366\u0361\u0360\u0363\u0360\u0367\u0367\u0363\u0361\u0366\u0368\u0363", key), detailIndent, faultException.Code.IsSenderFault);
				builder.AppendLine();
				if (faultException.Code.Name != null)
				{
					builder.AppendFormat(Logger.Decode("\u0369\u0369\u0363\u0365\u0360\u036B\u0363\u0361\u0366\u0365\u0361\u0361\u0366\u0368\u036D\u036D\u036C\u0360\u0360\u0360\u0366\u0365\u0362\u0364\u0369\u0363\u0367\u0363\u0364\u0361\u0367\u0360\u0360\u0366\u0365\u0363\u0363\u0368\u0360\u0364\u0368\u0360\u0368\u0366\u0364\u0360\u0368\u0364\u0367\u0367\u0366\u0364\u0361\u0363\u0361\u0364", key), detailIndent, faultException.Code.Name);
					builder.AppendLine();
				}
				if (faultException.Code.Namespace != null)
				{
					builder.AppendFormat(Logger.Decode("\u0366\u0363\u0368\u0368\u0366\u0368\u0362\u0363\u0368\u0368\u0366\u0368\u0363\u0366\u0360\u0366\u0366\u0368\u0363\u0361\u0366\u0362\u0367\u0366\u0364\u0366\u0364\u0363\u0361\u0366\u0364\u0360\u0367\u0360\u0366\u0360\u0366\u0364\u0368\u0366\u0366\u0361\u0364\u0362\u0364\u0363\u0366\u0366\u0366\u0362\u0366\u0366\u0361\u0366\u0366\u0369\u0364\u0366", key), detailIndent, faultException.Code.Namespace);
					builder.AppendLine();
				}
				// Only one level of sub-code is written, at subDetailIndent. Any deeper sub-codes
				// are ignored.
				if (faultException.Code.SubCode != null)
				{
					builder.AppendFormat(Logger.Decode("\u0368\u0366\u0364\u0364\u0367\u036B\u0360\u0368\u0364\u0368\u0366\u0361\u0368\u0361\u0361\u0368\u0360\u0367\u0360\u0369\u0368\u0364\u0366\u0360\u0368\u0361\u0368\u0361\u0360\u0368\u0366\u0364\u0368\u0368\u0364\u0361\u0366\u0360\u0367\u0362\u0366", key), detailIndent);
					builder.AppendLine();
					builder.AppendFormat(Logger.Decode("\u0363\u0360\u0360\u0360\u0360\u0364\u0368\u0368\u0363\u0363\u0364\u0363\u036B\u0364\u0364\u0360\u0366\u0360\u0360\u0360\u0365\u0360\u0362\u0367\u0360\u0367\u0361\u0361\u0361\u0361\u0367\u0368\u0361\u0367\u0360\u0366\u0368\u0366\u0360", key), subDetailIndent, faultException.Code.SubCode.IsReceiverFault);
					builder.AppendLine();
					builder.AppendFormat(Logger.Decode("\u0368\u0366\u0362\u0363\u0363\u0364\u0362\u0360\u0362\u0360\u0367\u0366\u0364\u0363\u0367\u0363\u0368\u0368\u0362\u0364\u0364\u0362\u0360\u0361\u0361\u0364\u0364\u0361\u0367\u0367\u0363\u0362\u0364\u0366", key), subDetailIndent, faultException.Code.SubCode.IsSenderFault);
					builder.AppendLine();
					if (faultException.Code.SubCode.Name != null)
					{
						builder.AppendFormat(Logger.Decode("\u0361\u0368\u0361\u0361\u0363\u0368\u036B\u0363\u0361\u0368\u0364\u0360\u0362\u0363\u0367\u0366\u0366\u0366\u0366\u0360\u0365\u0366\u0360\u0366\u0364\u0361\u0364\u0368\u0363\u0364\u0364\u0364\u0366\u0360\u0367\u0360\u0366\u0361\u0362\u0361", key), subDetailIndent, faultException.Code.SubCode.Name);
						builder.AppendLine();
					}
				}
			}
		}
		SocketException socketException = exception as SocketException;
		if (socketException != null)
		{
			// Writes ErrorCode and SocketErrorCode, then NativeErrorCode with one of two formats.
			builder.AppendFormat(Logger.Decode("\u0368\u0363\u0367\u0367\u0363\u0368\u0364\u0369\u0366\u0368\u0362\u0366\u0364\u0368\u0362\u0364\u0363\u0368\u0364\u0360\u0367\u0366\u0364\u0361\u0363\u0366\u0366\u0366\u0364\u0364\u0362\u0366\u0366\u0364\u0362\u0363\u0367\u0366\u0367\u0367\u0366\u0364\u0367\u0366\u0368\u0362", key), indent, socketException.ErrorCode);
			builder.AppendLine();
			builder.AppendFormat(Logger.Decode("\u0368\u0364\u0361\u0362\u0363\u0361\u0361\u0366\u0364\u0363\u0369\u0364\u0361\u0360\u0366\u0367\u0361\u0368\u0331\u03B5", key), indent, socketException.SocketErrorCode);
			builder.AppendLine();
			// The test is strictly greater than 20000. For example, 20001 takes the first format,
			// while 20000 and anything below it take the second.
			if (socketException.NativeErrorCode > 20000)
			{
				builder.AppendFormat(Logger.Decode("\u0367\u0367\u0363\u0363\u0360\u0369\u0368\u0369\u0361\u0366\u0361\u0366\u0360\u0367\u0368\u0368\u0360\u036A\u0368\u0362\u0367\u036C\u0361\u0367\u0367\u0366\u0368\u0366\u0368\u0364\u0360\u0368\u0362\u0368\u0364\u0361\u0364\u0361\u0363\u0366\u0363\u0360", key), indent, socketException.NativeErrorCode);
			}
			else
			{
				builder.AppendFormat(Logger.Decode("\u0364\u0363\u0368\u0363\u0366\u0368\u0368\u0368\u0367\u0361\u0367\u0366\u0363\u0369\u0364\u0367\u0360\u0367\u036A\u0364\u0368\u0367\u0361\u0368\u0368\u0369\u0360\u0369\u0362\u0366\u0369\u0360\u0364\u0363\u0364\u0360", key), indent, socketException.NativeErrorCode);
			}
			builder.AppendLine();
		}
		WebException webException = exception as WebException;
		if (webException != null)
		{
			// The web block writes the exception's TargetSite again, then its Status.
			builder.AppendFormat(Logger.Decode("\u0361\u0369\u0364\u0368\u0364\u0366\u0366\u036E\u0364\u0367\u036A\u0361\u0368\u0367\u0366\u0360\u0367\u0366\u0362\u0364\u036A\u0360\u0367\u0363\u0366\u0368\u0361\u0367\u0368\u0368\u0368\u0367\u0367\u0368\u0367\u0365", key), indent, webException.TargetSite);
			builder.AppendLine();
			builder.AppendFormat(Logger.Decode("\u0363\u0367\u0361\u0366\u0366\u0364\u036D\u0366\u0364\u0360\u0360\u0363\u0361\u0368\u0367\u0363\u0368\u0363\u0364\u0360\u0364\u0360\u0363\u0366\u0360\u0367\u0367\u0368\u0368\u0364\u0363\u0366\u0360\u0361\u0368\u0367\u0366", key), indent, webException.Status);
			builder.AppendLine();
			// A null response ends the web block after the status line.
			if (webException.Response != null)
			{
				// The response is tested as HttpWebResponse first, then FtpWebResponse. A response
				// of any other type adds nothing further.
				HttpWebResponse httpResponse = webException.Response as HttpWebResponse;
				if (httpResponse != null)
				{
					// Server is passed without a null check. AppendFormat renders a null argument
					// as empty text.
					builder.AppendFormat(Logger.Decode("\u0366\u0363\u0368\u0369\u0360\u0368\u0360\u0366\u0361\u0366\u0368\u0361\u0366\u0366\u0367\u0367\u0366\u0367\u0368\u0362\u0360\u0360\u0366\u0364\u0360\u0366\u0364\u0367\u0360\u0360\u0367\u0368\u0361\u0366\u0361\u0368\u0368", key), indent, httpResponse.Server);
					builder.AppendLine();
					// The response URI is written only when both the Uri and its AbsoluteUri are
					// non-null.
					if (httpResponse.ResponseUri != (Uri)null && httpResponse.ResponseUri.AbsoluteUri != null)
					{
						builder.AppendFormat(Logger.Decode("\u0365\u0364\u0364\u0363\u0361\u0367\u0364\u0368\u0366\u0368\u0366\u0369\u0361\u0364\u0364\u0368\u0363\u036A\u036D\u036E\u036F\u0369\u0363\u0367\u0366\u036E\u0367\u0366\u0362\u0366\u0361\u0367\u0366\u0364\u0361\u0363\u0361\u0360\u0360\u0363", key), indent, httpResponse.ResponseUri.AbsoluteUri);
						builder.AppendLine();
					}
					// The status is cast to int, and both the enum value and the number are passed
					// to the format. For example, HttpStatusCode.NotFound is given along with 404.
					int httpStatusCode = (int)httpResponse.StatusCode;
					builder.AppendFormat(Logger.Decode("\u036B\u0363\u0361\u0367\u0362\u0361\u0362\u0364\u0364\u0368\u0367\u0364\u0361\u0368\u0364\u0369\u0368\u0364\u0361\u0364\u0369\u0361\u0361\u0368\u0364\u0368\u0366\u0361\u0367\u0364\u0364\u0366\u0364\u0366\u0366", key), indent, httpResponse.StatusCode, httpStatusCode);
					builder.AppendLine();
				}
				else
				{
					FtpWebResponse ftpResponse = webException.Response as FtpWebResponse;
					if (ftpResponse != null)
					{
						if (ftpResponse.ResponseUri != (Uri)null && ftpResponse.ResponseUri.AbsoluteUri != null)
						{
							builder.AppendFormat(Logger.Decode("\u0363\u0369\u0367\u0366\u036F\u0367\u0367\u0362\u0361\u0360\u0360\u0369\u0360\u0363\u0369\u0364\u0366\u0364\u0360\u0361\u0367\u0361\u0367\u0367\u0364\u0366\u0363\u0361\u0366\u0364\u0360\u0367\u0363\u0363\u0361\u0367", key), indent, ftpResponse.ResponseUri.AbsoluteUri);
							builder.AppendLine();
						}
						// The FTP status code is handled the same way as the HTTP one, so both its
						// name and its number are available to the format.
						int ftpStatusCode = (int)ftpResponse.StatusCode;
						builder.AppendFormat(Logger.Decode("\u0368\u0360\u0361\u0361\u0361\u0368\u0367\u0366\u0364\u0363\u0367\u0364\u0369\u0360\u0365\u0361\u0368\u0368\u0360\u0364\u0360\u0367\u0365\u0367\u0366\u0361\u0366\u0368\u0364\u0369\u0363\u0366\u0362\u0361\u0367", key), indent, ftpResponse.StatusCode, ftpStatusCode);
						builder.AppendLine();
					}
				}
			}
		}
		// The Data section is written only when the dictionary exists and holds at least one
		// entry. This avoids a header with nothing under it.
		if (exception.Data != null && exception.Data.Count > 0)
		{
			builder.AppendFormat(Logger.Decode("\u0363\u036D\u0363\u0365\u0361\u036C\u0366", key), indent);
			builder.AppendLine();
			// Uses a manual enumerator rather than foreach. The finally block keeps the foreach
			// guarantee of disposing the enumerator, if it is disposable, even when formatting an
			// entry throws.
			IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					DictionaryEntry current = (DictionaryEntry)enumerator.Current;
					// Each entry becomes "key: value" at detailIndent. A null key or value is
					// rendered as empty text.
					builder.AppendFormat("{0}{1}: {2}\r\n", detailIndent, current.Key, current.Value);
					builder.AppendLine();
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}
		// The stack trace goes last, at the base indent, and is formatted by AppendWrappedLines
		// rather than appended directly.
		AppendWrappedLines(builder, indent, exception.StackTrace);
	}
}
