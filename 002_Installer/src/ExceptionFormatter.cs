/*
 * Writes an exception and each of its inner exceptions into a StringBuilder, outermost first, with
 * each deeper level indented further. If formatting throws, the failure's message and stack trace
 * are appended instead.
 */
using System;
using System.Text;

public static partial class ExceptionFormatter
{
	private static readonly char[] LineBreakChars;
	private static PatternFilter[] PrimaryRules;
	private static PatternFilter[] FullRules;
	public static readonly string DefaultLabel;
	private static string[] Labels;
	private static string[] Fallbacks;
	private static bool Initialized;

	public static void AppendException(StringBuilder builder, Exception exception)
	{
		// Key shared by every Logger.Decode call below.
		int decodeKey = 19;
		try
		{
			if (exception == null)
			{
				return;
			}
			string indent = "";
			while (exception != null)
			{
				AppendExceptionDetails(builder, indent, exception);
				exception = exception.InnerException;
				// A separator line goes only between entries, never after the last one.
				if (exception != null)
				{
					builder.AppendLine();
				}
				indent += Logger.Decode("", decodeKey);
			}
		}
		catch (Exception ex)
		{
			// The failure report is written only when there is a builder to write into.
			if (builder != null)
			{
				builder.AppendLine();
				builder.AppendFormat(Logger.Decode("", decodeKey), Logger.Decode("", decodeKey), ex.Message);
				builder.AppendLine();
				AppendWrappedLines(builder, Logger.Decode("", decodeKey), ex.StackTrace);
			}
		}
	}
}
