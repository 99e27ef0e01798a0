/*
 * Builds plain-text reports for several runtime exception types, with one Describe overload per
 * type. Each public two-argument overload passes ReportDetail.Standard to a private three-argument
 * builder. Each builder writes a header line, then the message, the target site and any
 * type-specific fields into one StringBuilder. When the detail is Standard, it passes that builder
 * by reference to AppendInnerChain along with the stack trace, then appends whatever FormatDetails
 * returns for the inner exception. Every label comes from Localizer.b, and an outer catch turns
 * any failure during formatting into one extra line, so the caller still gets a string back.
 */
using System;
using System.Collections;
using System.Text;

public static partial class ExceptionFormatter
	{
		private static string Describe(ArgumentException exception, string context, ExceptionFormatter.ReportDetail detail)
		{
			// The header is appended before the try, so the result starts with it even when later
			// formatting fails. A null exception yields the header plus one more line instead of
			// throwing.
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11));
			try
			{
				if (exception == null)
				{
					stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11));
				}
				else
				{
					// Message and ParamName each get a labelled line when present and a fixed line
					// otherwise, so the report has the same number of lines either way.
					if (!string.IsNullOrEmpty(exception.Message))
					{
						stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11) + exception.Message);
					}
					else
					{
						stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11));
					}
					// Reading TargetSite can itself throw, so it has its own guard. A failure here
					// writes a fallback line, and the rest of the report still follows.
					try
					{
						stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11) + exception.TargetSite?.ToString());
					}
					catch
					{
						stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11));
					}
					if (!string.IsNullOrEmpty(exception.ParamName))
					{
						stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11) + exception.ParamName);
					}
					else
					{
						stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11));
					}
					// Data entries are written one per line through AppendFormat, with the key and
					// value as the two format arguments. An empty Data dictionary writes nothing,
					// not even its heading line.
					if (exception.Data != null && exception.Data.Count > 0)
					{
						stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11));
						foreach (DictionaryEntry entry in exception.Data)
						{
							stringBuilder.AppendFormat(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11), entry.Key, entry.Value);
							stringBuilder.AppendLine();
						}
					}
					// The builder is passed by ref, so AppendInnerChain may extend or replace it.
					// The inner exception text is then appended to whichever builder comes back.
					if (detail == ExceptionFormatter.ReportDetail.Standard)
					{
						ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
					}
					// FormatDetails receives InnerException, which is null when there is no inner
					// exception. Its output always goes after any inner-chain output.
					stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
				}
			}
			catch (Exception ex)
			{
				// The catch covers everything after the header, so lines already written stay and
				// the failure's message is added after them.
				stringBuilder.AppendLine(Localizer.b("㗉յ毨毎詗嵄淯䷪䳯탞놽", 11) + ex.Message);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Because this overload forwards with Standard, its callers always get the
		/// AppendInnerChain step.
		/// </summary>
		public static string Describe(NotSupportedException exception, string context)
		{
			return ExceptionFormatter.Describe(exception, context, ExceptionFormatter.ReportDetail.Standard);
		}

		private static string Describe(NotSupportedException exception, string context, ExceptionFormatter.ReportDetail detail)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(Localizer.b("㗩ந䥬敮Ṱ彲勴然庸牺뀼", 2));
			try
			{
				if (exception == null)
				{
					stringBuilder.AppendLine(Localizer.b("㗩ந䥬敮Ṱ彲勴然庸牺뀼", 2));
				}
				else
				{
					if (!string.IsNullOrEmpty(exception.Message))
					{
						stringBuilder.AppendLine(Localizer.b("㗩ந䥬敮Ṱ彲勴然庸牺뀼", 2) + exception.Message);
					}
					else
					{
						stringBuilder.AppendLine(Localizer.b("㗩ந䥬敮Ṱ彲勴然庸牺뀼", 2));
					}
					try
					{
						stringBuilder.AppendLine(Localizer.b("㗩ந䥬敮Ṱ彲勴然庸牺뀼", 2) + exception.TargetSite?.ToString());
					}
					catch
					{
						stringBuilder.AppendLine(Localizer.b("㗩ந䥬敮Ṱ彲勴然庸牺뀼", 2));
					}
					if (detail == ExceptionFormatter.ReportDetail.Standard)
					{
						ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
					}
					stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(Localizer.b("㗩ந䥬敮Ṱ彲勴然庸牺뀼", 2) + ex.Message);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Forwards with Standard, like the other public overloads, so the inner-chain step always
		/// runs for these callers.
		/// </summary>
		public static string Describe(InvalidOperationException exception, string context)
		{
			return ExceptionFormatter.Describe(exception, context, ExceptionFormatter.ReportDetail.Standard);
		}

		private static string Describe(InvalidOperationException exception, string context, ExceptionFormatter.ReportDetail detail)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(Localizer.b("㗔ா䥧敐ṛ彟勡焗库牍뀎媉楋두쎼紴ﾷﾻ쇞炏", 10));
			try
			{
				if (exception == null)
				{
					stringBuilder.AppendLine(Localizer.b("㗔ா䥧敐ṛ彟勡焗库牍뀎媉楋두쎼紴ﾷﾻ쇞炏", 10));
				}
				else
				{
					if (!string.IsNullOrEmpty(exception.Message))
					{
						stringBuilder.AppendLine(Localizer.b("㗔ா䥧敐ṛ彟勡焗库牍뀎媉楋두쎼紴ﾷﾻ쇞炏", 10) + exception.Message);
					}
					else
					{
						stringBuilder.AppendLine(Localizer.b("㗔ா䥧敐ṛ彟勡焗库牍뀎媉楋두쎼紴ﾷﾻ쇞炏", 10));
					}
					// Unlike the other builders, this one reads TargetSite without its own guard.
					// An exception from it skips the remaining steps and goes to the outer catch.
					stringBuilder.AppendLine(Localizer.b("㗔ா䥧敐ṛ彟勡焗库牍뀎媉楋두쎼紴ﾷﾻ쇞炏", 10) + exception.TargetSite?.ToString());
					if (detail == ExceptionFormatter.ReportDetail.Standard)
					{
						ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
					}
					stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(Localizer.b("㗔ா䥧敐ṛ彟勡焗库牍뀎媉楋두쎼紴ﾷﾻ쇞炏", 10) + ex.Message);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Forwards with Standard to the builder below, which also writes the stack trace itself.
		/// </summary>
		public static string Describe(MissingMethodException exception, string context)
		{
			return ExceptionFormatter.Describe(exception, context, ExceptionFormatter.ReportDetail.Standard);
		}

		private static string Describe(MissingMethodException exception, string context, ExceptionFormatter.ReportDetail detail)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11));
			try
			{
				if (exception == null)
				{
					stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11));
				}
				else
				{
					if (!string.IsNullOrEmpty(exception.Message))
					{
						stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11) + exception.Message);
					}
					else
					{
						stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11));
					}
					try
					{
						stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11) + exception.TargetSite?.ToString());
					}
					catch
					{
						stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11));
					}
					if (detail == ExceptionFormatter.ReportDetail.Standard)
					{
						ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
					}
					// After the inner-chain step, the raw stack trace is also appended under its
					// own label, ahead of the inner exception details.
					stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11) + exception.StackTrace);
					stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(Localizer.b("㗽ுፍ⛏敍ṙ彝勛焝庁牙", 11) + ex.Message);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Builds the member-access report in the same order as the others: header, message,
		/// guarded target site, the optional inner-chain step, then the inner exception details.
		/// </summary>
		private static string Describe(MemberAccessException exception, string context, ExceptionFormatter.ReportDetail detail)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(Localizer.b("㗒ந䥕敊Ṟ彜勞焛庇牗뀑媉楙두쎹紸ﾻﾽ쇂炇", 13));
			try
			{
				if (exception == null)
				{
					stringBuilder.AppendLine(Localizer.b("㗒ந䥕敊Ṟ彜勞焛庇牗뀑媉楙두쎹紸ﾻﾽ쇂炇", 13));
				}
				else
				{
					if (!string.IsNullOrEmpty(exception.Message))
					{
						stringBuilder.AppendLine(Localizer.b("㗒ந䥕敊Ṟ彜勞焛庇牗뀑媉楙두쎹紸ﾻﾽ쇂炇", 13) + exception.Message);
					}
					else
					{
						stringBuilder.AppendLine(Localizer.b("㗒ந䥕敊Ṟ彜勞焛庇牗뀑媉楙두쎹紸ﾻﾽ쇂炇", 13));
					}
					try
					{
						stringBuilder.AppendLine(Localizer.b("㗒ந䥕敊Ṟ彜勞焛庇牗뀑媉楙두쎹紸ﾻﾽ쇂炇", 13) + exception.TargetSite?.ToString());
					}
					catch
					{
						stringBuilder.AppendLine(Localizer.b("㗒ந䥕敊Ṟ彜勞焛庇牗뀑媉楙두쎹紸ﾻﾽ쇂炇", 13));
					}
					if (detail == ExceptionFormatter.ReportDetail.Standard)
					{
						ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
					}
					// For example, an exception with one inner exception gets that inner
					// exception's formatted text as the last part of this report.
					stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(Localizer.b("㗒ந䥕敊Ṟ彜勞焛庇牗뀑媉楙두쎹紸ﾻﾽ쇂炇", 13) + ex.Message);
			}
			return stringBuilder.ToString();
		}
	}
