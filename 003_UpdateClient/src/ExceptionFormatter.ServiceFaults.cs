/*
 * Builds plain-text diagnostic reports for three WCF exception types: FaultException,
 * MessageSecurityException and SecurityNegotiationException. Each method starts a StringBuilder
 * with a header line and appends labelled lines for the message, target site and Data entries.
 * Under ReportDetail.Standard it also hands the stack trace to AppendInnerChain, then appends
 * FormatDetails of the inner exception. Anything thrown while building the report is caught, and
 * its message is appended, so callers get a partial report instead of an exception. The
 * two-argument overloads default to ReportDetail.Standard.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Security;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Besides the common lines, reports the fault's Action, its FaultCode and first SubCode, and
	/// the Reason when it differs from Message.
	/// </summary>
	public static string DescribeFault(FaultException exception, string context, ReportDetail detail)
	{
		// Passed with every Localizer.b call in this method; each Describe method uses its own
		// value.
		int stringKey = 5;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("ؑߞۡؒ؝Ԓ؝؏վҘૈࡏؐؐޡڒܟޢޟ", stringKey));
		try
		{
			// A null exception gets the header plus one line and returns early, skipping
			// everything below.
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("ڐڎ؝ࠚࠣ۟۝׋Ӛઍࡑ؎ߘݞٜܝٟڞٞޝӚ૎ࡏڐٛݟٕڐވ؜ܝމ٘ۡࡍ؟٘ܡ۔ؓޙݜ૎ࢍ؂ۂ࠘مࡍࢍۂࠅ؜܆؎׆ڃٙۂܡܞ؟࠘وޟڄ٘ԑڔޙٜ࠘ڎ؟ݒ؜ݠٌࠀࡅޚխ٘ߘ͐풕ь؇ࠋݑߞڞޝڄ؅ؚݙݝပ଄׌ܜݟܑނ઎૎", stringKey));
				return stringBuilder.ToString();
			}
			if (!string.IsNullOrEmpty(exception.Message))
			{
				stringBuilder.AppendLine(Localizer.b("ؑߞۡܐݢԔϞۡݡԗ߾߽", stringKey) + exception.Message);
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("ؑߞۡԒއؑޙଦӚݠ", stringKey));
			}
			if (exception.Action != null)
			{
				stringBuilder.AppendLine(Localizer.b("ؑߞۡڛނ଎૎", stringKey) + exception.Action);
			}
			// The receiver and sender flags are only read once Code is known to be non-null; Name
			// and Namespace are each checked separately.
			if (exception.Code != null)
			{
				stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈ଎૎", stringKey));
				stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈۇ࠙ඍࡏܑ؎ߘݞٜܝٟڞٞޝඏڑܞނॐݜ؜ݚքᇌዏޣבڙނ଎૎ڞܠܘආ", stringKey) + exception.Code.IsReceiverFault.ToString());
				stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈۇ࠙ඍࡏܑ؎ߘݞԜܝٟڞٞޝඏޕڞݕࡅݙڜؚ଎૎ڞܠܘආߘݞێঊआࠌ", stringKey) + exception.Code.IsSenderFault.ToString());
				if (exception.Code.Name != null)
				{
					stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈ଎૎", stringKey) + exception.Code.Name);
				}
				if (exception.Code.Namespace != null)
				{
					stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈۇ࠙ඍۂٛὍ࡞ٟט࡫ޞӚ૎ࡏܑ؎ߘݞޚݝޝݜٟڎݡ۔ػ߾ۇ଎૎", stringKey) + exception.Code.Namespace);
				}
				// Only one SubCode level is reported; deeper subcodes are ignored.
				if (exception.Code.SubCode != null)
				{
					stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈ଎૎", stringKey));
					stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈۇ࠙ඍޙݝڑۘ޾ده۝۔কݏڜޝ௓ፍრǪѨޓꌕቂ݋چऌఋೝۜھᆵɯܞۘ۞Ǽޞځ՘ܟϮ࢝ձ߆٪ײۆ۞׆गඋࡗݘіٜڞޕܜݛښքᇔᅜޣׂԙޔݞߞߞޒݚޕڞương૎ޤݏޢېި࠙ܟ᠀܀", stringKey) + exception.Code.SubCode.IsReceiverFault.ToString());
					stringBuilder.AppendLine(Localizer.b("ؑߞۡګޝ؅ࠛފވࠈۇ࠙ඍޙݝڑۘ޾ده۝۔কݏڞޕયڗޙ௓ፍრǪѨޓꌕቂ݋چऌఋೝۜھᆵɯܞۘ۞Ǽޞځ՘ܟϮ࢝ձ߆٪ײۆ۞׆गඋࡗݘіٜڞޕܜݛښքᇔᅜޣׂԙޔݞߞߞޒݚޕڞương૎ޤݏޢېި࠙ܟ᠀܀", stringKey) + exception.Code.SubCode.IsSenderFault.ToString());
					if (exception.Code.SubCode.Name != null)
					{
						stringBuilder.AppendLine(Localizer.b("ؑߞۡګߜۏԒ؅ࠛފވࠈ଎૎", stringKey) + exception.Code.SubCode.Name);
					}
				}
			}
			// Appended even when TargetSite is null, because concatenating null gives an empty
			// string, leaving the label alone.
			stringBuilder.AppendLine(Localizer.b("ؑߞۡڛۃؚఎ˘؟ۡۆ۟ԏԓ۟ڔծࡖޞલ଎૎", stringKey) + exception.TargetSite);
			if (exception.Data != null && exception.Data.Count > 0)
			{
				stringBuilder.AppendLine(Localizer.b("ؑߞۡګߜۖݘ۞ܝඌ଎૎", stringKey));
				foreach (DictionaryEntry dictionaryEntry in exception.Data)
				{
					// Each Data entry is formatted from its key and value, and AppendLine ends the
					// line, since AppendFormat adds no newline.
					stringBuilder.AppendFormat(Localizer.b("ؑߞۡۃࠄݝٚ࢓୦", stringKey), dictionaryEntry.Key, dictionaryEntry.Value);
					stringBuilder.AppendLine();
				}
			}
			// The comparison ignores case, so Message "Timeout" and Reason "timeout" give 0 and no
			// Reason line is written, while "Timeout" and "Channel closed" add it.
			if (exception.Message != null && exception.Reason != null && string.Compare(exception.Message, exception.Reason.ToString(), true) != 0)
			{
				stringBuilder.AppendLine(Localizer.b("ؑߞۡڕݝ۔ٜࡋݞڞޝࡏۗۜک൞ހڜۘቚ଎૎", stringKey) + exception.Reason);
			}
			// Only Standard detail includes the stack trace; the inner exception's details below
			// are appended at every detail level.
			if (detail == ReportDetail.Standard)
			{
				AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
			}
			stringBuilder.Append(FormatDetails(exception.InnerException));
		}
		catch (Exception ex)
		{
			// Also catches failures from AppendInnerChain and FormatDetails, so the text built so
			// far is kept and returned.
			stringBuilder.AppendLine(Localizer.b("ؑߞۡܐݢԔϞۡݡԗ߾߽", stringKey) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Defaults to ReportDetail.Standard, so the stack trace is included.
	/// </summary>
	public static string DescribeMessageSecurity(MessageSecurityException exception, string context)
	{
		return DescribeMessageSecurity(exception, context, ReportDetail.Standard);
	}

	public static string DescribeMessageSecurity(MessageSecurityException exception, string context, ReportDetail detail)
	{
		int stringKey = 15;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؑߝۚڞԑؐه٦࢓ৢڐܛݞ", stringKey));
		try
		{
			// Unlike DescribeFault, a null exception does not return early; it only skips the else
			// branch and reaches the common return.
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؔڤޜݞ", stringKey));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؔڀޛݝۜڝڑߜۖݘ۞൚", stringKey) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؔڤޜݞ", stringKey));
				}
				stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؔڤޜݞ", stringKey) + exception.TargetSite);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Localizer.b("", stringKey));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(Localizer.b("ؐڑܞߑޗܡڞϒ؟݄ࢊ୳", stringKey), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				// The same rule as for faults: the stack trace is added only under Standard
				// detail, while FormatDetails runs at every level.
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؔڣ޾޼", stringKey) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Defaults to ReportDetail.Standard, like the other two-argument overload.
	/// </summary>
	public static string DescribeNegotiation(SecurityNegotiationException exception, string context)
	{
		return DescribeNegotiation(exception, context, ReportDetail.Standard);
	}

	/// <summary>
	/// Follows the same steps as DescribeMessageSecurity for a SecurityNegotiationException, with
	/// its own stringKey.
	/// </summary>
	public static string DescribeNegotiation(SecurityNegotiationException exception, string context, ReportDetail detail)
	{
		int stringKey = 10;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؔڤޟݕ", stringKey));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؓ܋܏۝۝ඍ଎", stringKey));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؓܘݝڑߜۖݘ۞൚", stringKey) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؓ܋܏۝۝ඍ଎", stringKey));
				}
				stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؓ܋܏۝۝ඍ଎", stringKey) + exception.TargetSite);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Localizer.b("", stringKey));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(Localizer.b("ؐڑܞߑޗܡڞϒؓݝట", stringKey), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (detail == ReportDetail.Standard)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("ؐڑܞߑޗܡڞϒؓ܄ޒۖݝ", stringKey) + ex.Message);
		}
		return stringBuilder.ToString();
	}
}
