/*
 * Builds plain-text reports describing exceptions, one method per exception kind, each returning a
 * string. Every formatter creates its own StringBuilder, writes an opening line, then inside a try
 * block appends the message, kind-specific properties and, at ReportDetail.Standard, stack
 * information. It finally appends the text that FormatDetails returns for the inner exception. If
 * reading any property throws, the catch appends that failure's message and the partial report is
 * still returned, so callers get text back rather than a second exception. The public entry points
 * pass ReportDetail.Standard to a private worker that takes the detail level.
 */
using System;
using System.Reflection;
using System.Security;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Forwards its arguments unchanged to BuildExceptionReport.
	/// </summary>
	private static string BuildReportChecked(Exception exception, string context, ExceptionFormatter.ReportDetail detail)
	{
		return ExceptionFormatter.BuildExceptionReport(exception, context, detail);
	}

	/// <summary>
	/// Lines are appended in a fixed order: context, message, type name, then at Standard detail
	/// the declaring type, target method and stack trace, and finally the inner exception's
	/// formatted text.
	/// </summary>
	public static string BuildExceptionReport(Exception exception, string context, ExceptionFormatter.ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("\u0001\u0007\u000eВєϰӜش؄\u0084޺ईর", 5));
		try
		{
			// Context is written only at Standard detail and only when non-null; an empty string
			// still produces the line.
			if (detail == ExceptionFormatter.ReportDetail.Standard && context != null)
			{
				stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖٸڮ\u07b0\u089e\u08bc\u086c\u08a0ঔਊੌ௎\u0c80\u0c82౾ೀእ᐀ᔆᘄᤆᨐ᭨᠚ᠤᡮᠦᱢ⑯⥨⪺\u2cac⭾ↄℐ\u24bcⅡ⭜\u2c9eⰤⰦ⸠Ɒ⠨╬⍰┼▞⑰⠴⑺⠸⑾⑞ⱸⱢަ᭢᠞ᾤ\u1712᜼᜾ᕠ", 5) + context);
			}
			// A null exception yields a single line after the opening one, and no type, stack or
			// inner-exception text.
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖ٨ܪ\u07b4\u089c\u08be\u086f\u08a5ঌਜ੤ௐు\u0c84౼ೞዀᐂᔄᘆᤈ᨜᭾᠘ᡢᠥᱦ⑨⥪⩬\u2cae⭰ↂ℔\u24b6Ⅴ⭘\u2ca0ⰢⰤ⸦Ɒ⠪╬⍮┰▲⑴⠶⑸⠺⑼└Ȿⱬަ᭨ᾢᜤᜦᕨ", 5));
			}
			else
			{
				// A null or empty Message still produces a line, without the message appended, so
				// the report keeps the same number of leading lines.
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖٸڮ\u07b0\u089e\u08bc\u086c\u08a0ঔਊੌ௎\u0c80\u0c82౾ೀእ᐀ᔆᘄᤆᨐ᭨᠚ᠤᡮᠦᱢ⑯⥨⪺\u2cac⭾ↄℐ\u24bcⅡ⭜\u2c9eⰤⰦ⸠Ɒ⠨╬⍰┼▞⑰⠴⑺⠸⑾⑞ⱸⱢަ᭢᠞ᾤ\u1712᜼᜾ᕠ", 5) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖ٬ڮ\u07b2\u089a\u08bc\u08a6\u08b8১ਬ௮ా\u0c90೶ཨᔎᘞᔬᤲᩢ᩼᠄ᡴᴦᯨ⭨☮ₐⱺⰐⰬѶ\u20fe≀╦⠚▌▞⍐▰⍰▆⍸⑂≼ⱚ⭘→ⅼЖॆଊ᳸ᰞ", 5));
				}
				stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖ٬ڮ\u07b2\u089a\u08bc\u08a6\u08b8১ਬ௮ా\u0c90೶ཨᔎᘞᔬᤲᩢ᩼᠄ᡴᴦᯨ⭨☮ₐⱺⰐⰬѶ\u20fe≀╦⠚▌▞⍐▰⍰▆⍸⑂≼ⱚ⭘→ⅼЖॆଊ᳸ᰞ", 5) + exception.GetType()?.ToString());
				// Below Standard detail, the report keeps the message, type and inner exception
				// but drops the target site and stack trace.
				if (detail == ExceptionFormatter.ReportDetail.Standard)
				{
					// TargetSite can be null, for example when the runtime cannot resolve the
					// throwing method; then neither the declaring-type line nor the method line is
					// written.
					if (exception.TargetSite != null)
					{
						// DeclaringType and its FullName are checked separately because either can
						// be null in reflection.
						if (exception.TargetSite.DeclaringType != null && exception.TargetSite.DeclaringType.FullName != null)
						{
							stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖٸڮ\u07b0\u089e\u08bc\u086c\u08a0ঔਊੌ௎\u0c80\u0c82౾ೀእ᐀ᔆᘄᤆᨐ᭨᠚ᠤᡮᠦᱢ⑯⥨⪺\u2cac⭾ↄℐ\u24bcⅡ⭜\u2c9eⰤⰦ⸠Ɒ⠨╬⍰┼▞⑰⠴⑺⠸⑾⑞ⱸⱢަ᭢᠞ᾤ\u1712᜼᜾ᕠ", 5) + exception.TargetSite.DeclaringType.FullName);
						}
						stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖ٨ܪ\u07b4\u089c\u08be\u086f\u08a5ঌਜ੤ௐు\u0c84౼ೞዀᐂᔄᘆᤈ᨜᭾᠘ᡢᠥᱦ⑨⥪⩬\u2cae⭰ↂ℔\u24b6Ⅴ⭘\u2ca0ⰢⰤ⸦Ɒ⠪╬⍮┰▲⑴⠶⑸⠺⑼└Ȿⱬަ᭨ᾢᜤᜦᕨ", 5) + exception.TargetSite?.ToString());
					}
					// The builder is passed by ref, so the callee appends to this same report and,
					// if it assigns a new builder, that builder is the one this method returns.
					ExceptionFormatter.AppendStackTrace(ref stringBuilder, exception.StackTrace);
				}
				// Append rather than AppendLine is used, so no line break is added after the inner
				// exception's text.
				stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			// Any exception thrown while building the report is absorbed here; its message is
			// appended after whatever lines were already written.
			stringBuilder.AppendLine(Localizer.b("\u000e\u0016\u000f\u0002ৌ৸З٬ƞ̠Ѣդؖ٬ڮ\u07b2\u089a\u08bc\u08a6\u08b8১ਬ௮ా\u0c90೶ཨᔎᘞᔬᤲᩢ᩼᠄ᡴᴦᯨ⭨☮ₐⱺⰐⰬѶ\u20fe≀╦⠚▌▞⍐▰⍰▆⍸⑂≼ⱚ⭘→ⅼЖॆଊ᳸ᰞ", 5) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Public entry point that always requests Standard detail.
	/// </summary>
	public static string FormatTargetInvocationError(TargetInvocationException targetInvocationException, string context)
	{
		return ExceptionFormatter.FormatTargetInvocationDetails(targetInvocationException, context, ExceptionFormatter.ReportDetail.Standard);
	}

	private static string FormatTargetInvocationDetails(TargetInvocationException targetInvocationException, string context, ExceptionFormatter.ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004イঠਞీ\u0c94ഄം", 19));
		try
		{
			if (targetInvocationException == null)
			{
				stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004イঠਞీ\u0c94ഄം", 19));
			}
			else
			{
				if (!string.IsNullOrEmpty(targetInvocationException.Message))
				{
					stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004イঠਞీ\u0c94ഄം", 19) + targetInvocationException.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004イঠਞీ\u0c94ഄം", 19));
				}
				// The target-site line is written only when the method is known.
				if (targetInvocationException.TargetSite != null)
				{
					StringBuilder targetLine = stringBuilder;
					string value = Localizer.b("\u0013\u0011\u0004イঠਞీ\u0c94ഄം", 19);
					MethodBase targetSite = targetInvocationException.TargetSite;
					string value2;
					if (targetSite != null)
					{
						value2 = targetSite.ToString();
					}
					else
					{
						value2 = null;
					}
					targetLine.AppendLine(value + value2);
				}
				if (detail == ExceptionFormatter.ReportDetail.Standard)
				{
					// At Standard detail, the exception's StackTrace string and the detail level
					// go to AppendInnerChain, which writes into the shared builder.
					ExceptionFormatter.AppendInnerChain(ref stringBuilder, targetInvocationException.StackTrace, detail);
				}
				stringBuilder.Append(ExceptionFormatter.FormatDetails(targetInvocationException.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004イঠਞీ\u0c94ഄം", 19) + ex.Message);
		}
		// The closing block sits after the try/catch, so it is written even when formatting failed
		// partway; blank lines separate it from neighbouring text.
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004イঠਞీ\u0c94ഄం", 19));
		stringBuilder.AppendLine();
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Demanded, Action, FirstPermissionThatFailed and Method are written at every detail level;
	/// only the stack chain depends on Standard.
	/// </summary>
	private static string FormatSecurityDetails(SecurityException securityException, string context, ExceptionFormatter.ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ാど", 19));
		try
		{
			// Unlike the other context lines, this one is followed by a blank line.
			if (detail == ExceptionFormatter.ReportDetail.Standard && context != null)
			{
				stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ાど", 19) + context);
				stringBuilder.AppendLine();
			}
			if (securityException == null)
			{
				stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ാど", 19));
				stringBuilder.AppendLine();
			}
			else
			{
				if (!string.IsNullOrEmpty(securityException.Message))
				{
					stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ാど", 19) + securityException.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ാど", 19));
				}
				StringBuilder demandedLine = stringBuilder;
				string value = Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ાど", 19);
				// When Demanded is null, only the prefix text is written on this line.
				object permission = securityException.Demanded;
				demandedLine.AppendLine(value + ((permission != null) ? permission.ToString() : null));
				StringBuilder actionLine = stringBuilder;
				string value2 = Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ાど", 19);
				// Action is an enum value, so this line always carries text, even when no
				// permission data is set.
				actionLine.AppendLine(value2 + securityException.Action.ToString());
				stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ാど", 19) + securityException.FirstPermissionThatFailed?.ToString());
				stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ാど", 19) + securityException.Method?.ToString());
				if (detail == ExceptionFormatter.ReportDetail.Standard)
				{
					ExceptionFormatter.AppendInnerChain(ref stringBuilder, securityException.StackTrace, detail);
				}
				stringBuilder.Append(ExceptionFormatter.FormatDetails(securityException.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("\u0013\u0011\u0004Ｘঞਞ\u0c94ാど", 19) + ex.Message);
		}
		// Ends the report with one blank line.
		stringBuilder.AppendLine();
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Public entry point that always requests Standard detail.
	/// </summary>
	public static string FormatArgumentNullError(ArgumentNullException argumentNullException, string context)
	{
		return ExceptionFormatter.FormatArgumentNullDetails(argumentNullException, context, ExceptionFormatter.ReportDetail.Standard);
	}

	/// <summary>
	/// Writes the message, target site and parameter name, then at Standard detail the stack chain,
	/// then the inner exception.
	/// </summary>
	private static string FormatArgumentNullDetails(ArgumentNullException argumentNullException, string context, ExceptionFormatter.ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13));
		try
		{
			if (argumentNullException == null)
			{
				stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13));
			}
			else
			{
				if (!string.IsNullOrEmpty(argumentNullException.Message))
				{
					stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13) + argumentNullException.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13));
				}
				// The TargetSite read has its own try, so a failure here writes a fallback line
				// and the report still goes on to ParamName instead of jumping to the outer catch.
				try
				{
					stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13) + argumentNullException.TargetSite?.ToString());
				}
				catch
				{
					stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13));
				}
				// A null or empty ParamName still produces a line, without a name appended.
				if (!string.IsNullOrEmpty(argumentNullException.ParamName))
				{
					stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13) + argumentNullException.ParamName);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13));
				}
				if (detail == ExceptionFormatter.ReportDetail.Standard)
				{
					ExceptionFormatter.AppendInnerChain(ref stringBuilder, argumentNullException.StackTrace, detail);
				}
				stringBuilder.Append(ExceptionFormatter.FormatDetails(argumentNullException.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("\u0002\u0019\b\u0019У ؛۽\u070dࢿু\u09c1ਯౠ౲\u0c87ඹයᒱᙳᠵᨷ᭹", 13) + ex.Message);
		}
		// No trailing blank line is added here, unlike the security and target-invocation reports.
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Delegates to Describe with Standard detail and returns its result unchanged.
	/// </summary>
	public static string FormatArgumentError(ArgumentException argumentException, string context)
	{
		return ExceptionFormatter.Describe(argumentException, context, ExceptionFormatter.ReportDetail.Standard);
	}
}
