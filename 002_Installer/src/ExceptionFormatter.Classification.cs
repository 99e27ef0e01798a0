/*
 * Builds diagnostic text and maps exceptions to ErrorCode2 values. AppendWrappedLines writes a
 * titled block of text into a StringBuilder, one prefixed line at a time. ClassifyErrorAs
 * classifies both the outer exception and its base exception through ClassifyTypedError, then
 * reconciles the two codes with ordered rules, and ClassifyException calls it with Code23000 as
 * the fallback. ClassifySocketError and ClassifyWin32Error turn a socket error number into a code,
 * passing listed numbers through unchanged and using a fallback for the rest.
 */
using System;
using System.Net.Sockets;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// A null builder or empty text writes nothing, and a null title becomes empty. The text is
	/// split on LineBreakChars with empty pieces dropped, a header is written from the title, and
	/// each remaining line is written with the title-based prefix. Any exception is swallowed, so
	/// the builder may keep a partial block.
	/// </summary>
	private static void AppendWrappedLines (StringBuilder builder, string title, string text)
	{
		string[] lines = default;
		string prefix = default;
		int index = default;
		string line = default;
		string part = default;
		int position = default;

		try
		{
			if(builder == null)
			{
				return;
			}
			if (title == null) { title = ""; }
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			lines = text.Split(LineBreakChars, StringSplitOptions.RemoveEmptyEntries);
			if (StringArrays.IsEmpty(lines))
			{
				return;
			}
			builder.AppendFormat(Logger.Decode("-.k⍅⎰㚆㲼懤笎½᝺ꅉ髷졧黵ﳆˤyÖàüýÏ|Ãµ¬Â", 15), title);
			builder.AppendLine();
			prefix = title + Logger.Decode("-.k⍅⎰㚆㲼懤笎½᝺ꅉ髷졧黵ﳆˤyÖàüýÏ|Ãµ¬Â", 15);
			index = 0;
			for (; index < lines.Length; index++)
			{
				line = lines[index];
				if (!string.IsNullOrEmpty(line))
				{
					part = line;
					// The line is cut to start at the marker only when the marker is found after
					// the first character; a position of 0 or -1 keeps the whole line.
					position = part.IndexOf(Logger.Decode("-.k⍅⎰㚆㲼懤笎½᝺ꅉ髷졧黵ﳆˤyÖàüýÏ|Ãµ¬Â", 15));
					if (position > 0)
					{
						part = line.Substring(position);
					}
					builder.AppendFormat(Logger.Decode("-.k⍅⎰㚆㲼懤笎½᝺ꅉ髷졧黵ﳆˤyÖàüýÏ|Ãµ¬Â", 15), prefix, part);
					builder.AppendLine();
				}
			}
		}catch { }
	}

	public static ErrorCode2 ClassifyException (Exception exception)
	{
		return ClassifyErrorAs(exception, ErrorCode2.Code23000);
	}

	/// <summary>
	/// Returns Code0 for null. The rules run in order and the first match wins, and Code23000 from
	/// ClassifyTypedError means the exception was not classified.
	/// </summary>
	public static ErrorCode2 ClassifyErrorAs (Exception exception, ErrorCode2 fallback)
	{
		if (exception == null)
		{
			return ErrorCode2.Code0;
		}
		Type type = exception.GetType();
		// With no inner exception, the base is the exception itself, so both codes below are the
		// same.
		Exception baseException = exception.GetBaseException();
		Type baseType = null;
		if (baseException != null)
		{
			baseType = baseException.GetType();
		}
		ErrorCode2 baseCode = ClassifyTypedError(baseException, baseType);
		ErrorCode2 code = ClassifyTypedError(exception, type);
		if (baseCode == ErrorCode2.Code10061)
		{
			if (code == ErrorCode2.Code12003)
			{
				return baseCode;
			}
			if (code != ErrorCode2.Code23000)
			{
				return code;
			}
		}
		if (baseCode == ErrorCode2.Code21006)
		{
			if (code == ErrorCode2.Code21007)
			{
				return ErrorCode2.Code24001;
			}
			if (code == ErrorCode2.Code21010)
			{
				return code;
			}
		}
		// For example, if both sides are Code23000 the caller's fallback is returned, while an
		// unclassified base with a classified outer exception returns the outer code.
		if (baseCode == ErrorCode2.Code23000)
		{
			if (code == ErrorCode2.Code23000)
			{
				return fallback;
			}
			return code;
		}
		if (code == ErrorCode2.Code21005)
		{
			if (baseCode == ErrorCode2.Code21024)
			{
				// Short chains return Code21024 directly. Longer ones return the immediate inner
				// exception's code only when that code is Code21020.
				if (CountInnerExceptions(exception) <= 2)
				{
					return ErrorCode2.Code21024;
				}
				Exception innerException = exception.InnerException;
				if (innerException == null)
				{
					return ErrorCode2.Code21024;
				}
				ErrorCode2 innerCode = ClassifyTypedError(innerException, innerException.GetType());
				if (innerCode == ErrorCode2.Code21020)
				{
					return innerCode;
				}
				return ErrorCode2.Code21024;
			}
			if (baseCode == ErrorCode2.Code12013 || baseCode == ErrorCode2.Code26404 || baseCode == ErrorCode2.Code27404)
			{
				return code;
			}
		}
		if (code == ErrorCode2.Code21000 && baseCode == ErrorCode2.Code12018)
		{
			return ErrorCode2.Code21025;
		}
		if (code == ErrorCode2.Code21029 || baseCode == ErrorCode2.Code21029)
		{
			return ErrorCode2.Code21029;
		}
		// When no rule matched, the code of the base exception is returned.
		return baseCode;
	}

	/// <summary>
	/// Any exception thrown while classifying yields Code23000, which ClassifyErrorAs treats as
	/// unclassified.
	/// </summary>
	private static ErrorCode2 ClassifyTypedError (Exception exception, Type type)
	{
		ErrorCode2 result;
		try
		{
			result = ClassifyException(exception, type);
		}
		catch (Exception)
		{
			return ErrorCode2.Code23000;
		}
		return result;
	}

	/// <summary>
	/// A null exception and any unlisted error number both give Code21013.
	/// </summary>
	private static ErrorCode2 ClassifySocketError (SocketException exception)
	{
		if (exception == null)
		{
			return ErrorCode2.Code21013;
		}
		ErrorCode2 code = ClassifyWin32Error(exception.ErrorCode, ErrorCode2.Code21013);
		if (code == ErrorCode2.Code10060 && IsSpecialEnvironmentError(exception))
		{
			code = ErrorCode2.Code21029;
		}
		return code;
	}

	/// <summary>
	/// For example, 10061 returns (ErrorCode2)10061, 10059 returns the fallback, 11001 passes
	/// through, and a number outside every list, such as 0, returns the fallback. A number that
	/// passes through keeps its integer value.
	/// </summary>
	private static ErrorCode2 ClassifyWin32Error (int code, ErrorCode2 fallback)
	{
		switch (code)
		{
		case 10004: case 10013: case 10014: case 10022: case 10024: case 10035: case 10036: case 10037: case 10038: case 10039: case 10040: case 10041: case 10042: case 10043: case 10044: case 10045: case 10046: case 10047: case 10048: case 10049: case 10050: case 10051: case 10052: case 10053: case 10054: case 10055: case 10056: case 10057: case 10058: case 10060: case 10061: case 10064: case 10065: case 10067:
		return (ErrorCode2) code;
		case 10005: case 10006: case 10007: case 10008: case 10009: case 10010: case 10011: case 10012: case 10015: case 10016: case 10017: case 10018: case 10019: case 10020: case 10021: case 10023: case 10025: case 10026: case 10027: case 10028: case 10029: case 10030: case 10031: case 10032: case 10033: case 10034: case 10059: case 10062: case 10063: case 10066:
		return fallback;
		}
		if (code == 10101 || code == 10109)
		{
			return (ErrorCode2) code;
		}
		switch (code)
		{
		case 10091:
		case 10092:
		case 10093:
		case 11001:
		case 11002:
		case 11003:
		case 11004:
		return (ErrorCode2) code;
		default:
		return fallback;
		}
	}
}
