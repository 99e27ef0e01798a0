/*
 * Downloads a file from a server in fixed-size pages over a WCF channel and reports progress and
 * log text through static events. Open checks the arguments, network and channel options, builds
 * an XML request, and tries each configured server address until one returns an acceptable page
 * size; that client and page size are kept in fields. ReadRange depends on that state: it fetches
 * each page by index into a fresh payload buffer and can verify a hash. Close shuts the channel
 * and clears the client and payload, so Open must run again before further reads.
 */
using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public class DataPageReader
{
	/// <summary>
	/// Set only from a successful ConnectToServer; null means ReadRange returns NotConnected.
	/// </summary>
	private CertifiedChannelClient client;
	/// <summary>
	/// Written by QueryPageSize, which resets it to zero first, so a failed query leaves zero.
	/// </summary>
	private int pageSize;
	/// <summary>
	/// Backing store for Payload; ReadRange hands out this same array through its out parameter, so
	/// later changes by Close are visible to the caller.
	/// </summary>
	private byte[] buffer;

	public static event ProgressHandler Progress;

	public static event LogHandler MessageLogged;

	public static event LogHandler WarningLogged;

	public byte[] Payload
	{
		get
		{
			return this.buffer;
		}
		private set
		{
			this.buffer = value;
		}
	}

	public DataPageReader()
	{
		this.client = null;
		this.pageSize = 0;
		this.Payload = null;
	}

	public ErrorCode2 Open(string name, string path, string checksum, int fileSize, ChannelOptions options)
	{
		string label = Localizer.GetString("", 11);
		DataPageReader.LogInfo(label);
		ErrorCode2 status = DataPageReader.ValidateArguments(name, path);
		if (status != ErrorCode2.Success)
		{
			return status;
		}
		if (!NetworkInterface.GetIsNetworkAvailable())
		{
			return ErrorCode2.NetworkUnavailable;
		}
		StringBuilder errors = new StringBuilder();
		status = ChannelOptions.Validate(options, false, false, errors);
		if (status != ErrorCode2.Success)
		{
			if (errors != null && errors.Length > 0)
			{
				DataPageReader.LogError(errors.ToString());
			}
			return status;
		}
		// The transfer buffer is sized from the expected file size; see GetBufferSize for the
		// tiers.
		options.SetBufferSize(DataPageReader.GetBufferSize(fileSize));
		XmlSettings settings = XmlSettings.CreateDefault();
		settings.Save();
		settings.SetNameValue(name);
		settings.SetPathValue(path);
		settings.SetKindValue(AppStrings.CurrentLabel);
		settings.SetEntryValue(label);
		settings.WriteEntry(Localizer.GetString("", 11), checksum);
		settings.SetEntryNumber(Localizer.GetString("", 11), fileSize);
		string request = settings.ToXmlString();
		// On success the returned client has already answered QueryPageSize, so pageSize is valid
		// once client is set.
		LoadResult result = this.ConnectToServer(null, options, request, fileSize, true);
		this.client = (CertifiedChannelClient)result.GetClient();
		return result.GetStatus();
	}

	private ErrorCode2 QueryPageSize(WcfClientBase channel, string request)
	{
		ErrorCode2 status = ErrorCode2.GeneralFailure;
		this.pageSize = 0;
		try
		{
			// The reply must carry a success kind before its metadata is read; a null reply leaves
			// the status at GeneralFailure.
			XmlSettings reply = XmlSettings.FromXml((channel as CertifiedChannelClient).LogMessage(request));
			if (reply != null)
			{
				status = reply.ReadKind();
				if (status == ErrorCode2.Success)
				{
					XmlDataSetReader xmlReader = new XmlDataSetReader(reply.MetaNode());
					int size = xmlReader.ReadInt("fileStreamSize");
					// The page size must be a multiple of 1024 between 4 KiB and 1 MiB; 65536
					// passes, while 5000 is rejected because 5000 % 1024 is 904.
					if (size < 4096 || size > 1048576 || size % 1024 != 0)
					{
						return ErrorCode2.InvalidPageSize;
					}
					this.pageSize = size;
				}
			}
		}
		catch (NullReferenceException ex)
		{
			DataPageReader.LogError(null, new StringBuilder("NullReferenceException:").ToString());
			DataPageReader.LogError(null, ExceptionFormatter.Describe(ex, null));
			status = ErrorCode2.NullReference;
		}
		catch (ProtocolException ex2)
		{
			DataPageReader.LogError(null, ExceptionFormatter.FormatProtocolException(ex2, null));
			status = ExceptionFormatter.Classify(ex2);
		}
		catch (TimeoutException ex3)
		{
			DataPageReader.LogError(null, ExceptionFormatter.FormatTimeoutWithContext(ex3, null));
			status = ExceptionFormatter.Classify(ex3);
		}
		catch (MessageSecurityException ex4)
		{
			DataPageReader.LogError(null, ExceptionFormatter.DescribeMessageSecurity(ex4, null));
			status = ExceptionFormatter.Classify(ex4);
		}
		catch (SecurityNegotiationException ex5)
		{
			DataPageReader.LogError(null, ExceptionFormatter.DescribeNegotiation(ex5, null));
			status = ExceptionFormatter.Classify(ex5);
		}
		catch (Exception ex6)
		{
			DataPageReader.LogError(null, ExceptionFormatter.Describe(ex6, null));
			status = ExceptionFormatter.Classify(ex6);
		}
		return status;
	}

	public ErrorCode2 ReadRange(string name, int length, string checksum, out byte[] data)
	{
		DataPageReader.LogStatus(string.Format(Localizer.GetString("", 18), name));
		this.Flush();
		data = null;
		if (this.client == null)
		{
			return ErrorCode2.NotConnected;
		}
		if (string.IsNullOrEmpty(name))
		{
			return ErrorCode2.MissingFileName;
		}
		if (length <= 0)
		{
			return ErrorCode2.InvalidArgument;
		}
		DataPageReader.LogStatus(Localizer.GetString("", 18));
		this.Payload = new byte[length];
		ByteArrayUtil.ZeroFill(this.Payload);
		data = this.Payload;
		// With length 10000 and pageSize 4096 there are 2 full pages and a rest of 1808, giving 3
		// pages; an exact multiple adds no partial page.
		int fullPages = length / this.pageSize;
		int rest = length % this.pageSize;
		int extra = (rest != 0) ? 1 : 0;
		int pageCount = fullPages + extra;
		try
		{
			this.Write(pageCount);
			for (int page = 0; page < pageCount; page++)
			{
				// Only the last page may be short; it must hold exactly the rest, e.g. 1808 bytes
				// copied at offset 8192.
				int expected = (page < fullPages) ? this.pageSize : rest;
				ErrorCode2 status = ErrorCode2.GeneralFailure;
				int attempt = 0;
				// Each page gets at most two attempts, and progress is reported on every attempt;
				// an exception is not retried and aborts the whole read.
				while (attempt < 2)
				{
					DataPageReader.LogStatus(string.Format(Localizer.GetString("", 18), page + 1, pageCount));
					byte[] block = this.client.ReadFileBlock(name, page);
					this.WriteProgress(page + 1, pageCount);
					if (ByteArrayUtil.IsNullOrEmpty(block))
					{
						status = ErrorCode2.EmptyBlock;
					}
					else if (block.Length != expected)
					{
						status = ErrorCode2.BlockSizeMismatch;
					}
					else
					{
						status = DataPageReader.CopyBlock(this.Payload, page * this.pageSize, block);
					}
					if (status == ErrorCode2.Success)
					{
						break;
					}
					attempt++;
				}
				if (status != ErrorCode2.Success)
				{
					// On failure the payload keeps whatever pages were already copied.
					return status;
				}
			}
		}
		catch (Exception ex)
		{
			DataPageReader.LogStatus(Localizer.GetString("", 18) + ex.Message);
			DataPageReader.LogError(Localizer.GetString("", 18) + ex.Message);
			return ErrorCode2.ReadFailed;
		}
		// A null or empty checksum skips verification.
		if (string.IsNullOrEmpty(checksum))
		{
			return ErrorCode2.Success;
		}
		string actual = HashHelper.ComputeHash(this.Payload);
		// The third argument false makes the comparison case-sensitive, so the hash strings must
		// match in letter case too.
		if (string.Compare(checksum, actual, false) == 0)
		{
			return ErrorCode2.Success;
		}
		return ErrorCode2.ChecksumMismatch;
	}

	public ErrorCode2 Close()
	{
		ErrorCode2 result = ErrorCode2.Success;
		string text = Localizer.GetString("", 8);
		try
		{
			// Errors from this client call are classified into the return value instead of being
			// thrown.
			if (this.client != null)
			{
				this.client.CreateTcpBinding();
			}
		}
		catch (ProtocolException ex)
		{
			DataPageReader.LogError(null, ExceptionFormatter.FormatProtocolException(ex, text));
			result = ExceptionFormatter.Classify(ex);
		}
		catch (TimeoutException ex2)
		{
			DataPageReader.LogError(null, ExceptionFormatter.FormatTimeoutWithContext(ex2, text));
			result = ExceptionFormatter.Classify(ex2);
		}
		catch (MessageSecurityException ex3)
		{
			DataPageReader.LogError(null, ExceptionFormatter.DescribeMessageSecurity(ex3, text));
			result = ExceptionFormatter.Classify(ex3);
		}
		catch (SecurityNegotiationException ex4)
		{
			DataPageReader.LogError(null, ExceptionFormatter.DescribeNegotiation(ex4, text));
			result = ExceptionFormatter.Classify(ex4);
		}
		catch (Exception ex5)
		{
			DataPageReader.LogError(null, ExceptionFormatter.Describe(ex5, text));
			result = ExceptionFormatter.Classify(ex5);
		}
		finally
		{
			// Runs even after an exception, so the channel is always closed and the field cleared;
			// a repeated Close skips both client calls.
			if (this.client != null)
			{
				this.client.TryCloseChannel();
			}
			this.client = null;
		}
		ByteArrayUtil.ZeroFill(this.Payload);
		this.Payload = null;
		return result;
	}

	private static ErrorCode2 CopyBlock(byte[] target, int offset, byte[] block)
	{
		if (target == null || block == null)
		{
			return ErrorCode2.InvalidArgument;
		}
		// For a 10000-byte target, offset 8192 with an 1808-byte block ends at exactly 10000 and
		// is accepted.
		if (offset > target.Length || offset + block.Length > target.Length)
		{
			return ErrorCode2.BlockOutOfRange;
		}
		ByteArrayUtil.CopyBytes(target, offset, block, 0, block.Length);
		return ErrorCode2.Success;
	}

	private static ErrorCode2 ValidateArguments(string name, string path)
	{
		if (string.IsNullOrEmpty(name))
		{
			return ErrorCode2.MissingName;
		}
		if (string.IsNullOrEmpty(path))
		{
			return ErrorCode2.MissingPath;
		}
		return ErrorCode2.Success;
	}

	private static int GetBufferSize(int fileSize)
	{
		int size;
		// Tiers step by powers of two; the result is raised to at least 65536, so every file up to
		// 32768 bytes gets 65536 (10000 maps to 35840, then 65536), while 100000 gets 239616.
		if (fileSize <= 4096)
		{
			size = 14336;
		}
		else if (fileSize <= 8192)
		{
			size = 21504;
		}
		else if (fileSize <= 16384)
		{
			size = 35840;
		}
		else if (fileSize <= 32768)
		{
			size = 64512;
		}
		else if (fileSize <= 65536)
		{
			size = 122880;
		}
		else if (fileSize <= 131072)
		{
			size = 239616;
		}
		else if (fileSize <= 262144)
		{
			size = 473088;
		}
		else if (fileSize <= 524288)
		{
			size = 939008;
		}
		else if (fileSize <= 1048576)
		{
			size = 1870848;
		}
		else
		{
			size = 2097152;
		}
		return Math.Max(size, 65536);
	}

	private LoadResult ConnectToServer(string context, ChannelOptions options, string request, int fileSize, bool verbose)
	{
		ErrorCode2 item = ErrorCode2.Success;
		try
		{
			if (options == null)
			{
				return LoadResult.FromStatus(ErrorCode2.MissingOptions);
			}
			// Up to four addresses, tried in this order.
			string[] array = new string[]
			{
				options.GetPrimaryAddress(),
				options.GetSecondaryAddress(),
				options.GetBackupAddress(),
				options.GetFallbackAddress()
			};
			ArrayList arrayList = new ArrayList(4);
			for (int i = 0; i < array.Length; i++)
			{
				string candidate = array[i];
				// Skips empty strings, strings of four characters or fewer, and duplicates,
				// keeping the first occurrence.
				if (!string.IsNullOrEmpty(candidate) && candidate.Length > 4 && !arrayList.Contains(candidate))
				{
					arrayList.Add(candidate);
				}
			}
			if (arrayList.Count == 0)
			{
				return LoadResult.FromStatus(ErrorCode2.NoServerAddress);
			}
			int num = 0;
			foreach (string text in arrayList)
			{
				ErrorCode2 status = ErrorCode2.Success;
				WcfClientBase channel = null;
				bool errorLogged = false;
				try
				{
					if (verbose)
					{
						DataPageReader.LogInfo(string.Format(Localizer.GetString("", 12), DataPageReader.GetDisplayAddress(text)));
					}
					// Addresses whose marker is not recognised are skipped without creating a
					// channel.
					ChunkKind kind = PrefixCodec.ParseMarker(text);
					if (kind == ChunkKind.None)
					{
						status = ErrorCode2.UnsupportedAddress;
						DataPageReader.LogInfo(Localizer.GetString("", 12));
					}
					else
					{
						string key = PrefixCodec.NormalizeKey(text);
						DataPageReader.LogInfo(Localizer.GetString("", 12) + key + Localizer.GetString("", 12));
						channel = new CertifiedChannelClient(kind, options, text);
						// Allows arrays 1024 bytes larger than the file size.
						channel.SetMaxArrayLength(fileSize + 1024);
						status = channel.GetDefaultStatus();
						if (status == ErrorCode2.Success)
						{
							status = this.QueryPageSize(channel, request);
						}
						if (status == ErrorCode2.Success)
						{
							DataPageReader.LogInfo(Localizer.GetString("", 12));
							return new LoadResult(ErrorCode2.Success, text, true, channel);
						}
						if (verbose)
						{
							int code = (int)status;
							DataPageReader.LogError(null, Localizer.GetString("", 12) + code.ToString());
						}
						// A channel that connected but failed the checks is closed before the next
						// address is tried.
						channel.CloseChannel();
						channel = null;
					}
				}
				catch (Exception ex)
				{
					if (verbose)
					{
						DataPageReader.LogError(null, Localizer.GetString("", 12));
						DataPageReader.LogError(null, Localizer.GetString("", 12) + ex.Message);
						errorLogged = true;
					}
					if (channel != null)
					{
						// TryCloseChannel is used here because the channel may be in a faulted
						// state after an exception.
						channel.TryCloseChannel();
						channel = null;
					}
					status = ExceptionFormatter.Classify(ex);
				}
				if (verbose && !errorLogged)
				{
					DataPageReader.LogError(null, Localizer.GetString("", 12));
					DataPageReader.LogError(null, Localizer.GetString("", 12) + ConfigStrings.GetStatusText(status));
				}
				// If every address fails, the reported status is the first address's, not the
				// last; e.g. a timeout on the primary is reported even when the secondary failed
				// with InvalidPageSize.
				if (num == 0)
				{
					item = status;
				}
				num++;
			}
		}
		catch (Exception ex2)
		{
			if (verbose)
			{
				DataPageReader.LogError(null, Localizer.GetString("", 12));
				DataPageReader.LogError(null, ExceptionFormatter.Describe(ex2, null));
			}
			item = ExceptionFormatter.ResolveCode(ex2, ErrorCode2.GeneralFailure);
		}
		return LoadResult.FromStatus(item);
	}

	private static string GetDisplayAddress(string address)
	{
		string text = address;
		if (text == null)
		{
			return text;
		}
		int index = text.IndexOf(Localizer.GetString("", 9), StringComparison.InvariantCultureIgnoreCase);
		// Truncates at the first case-insensitive match of the localized marker; a match at index
		// 0 or no match returns the address unchanged.
		if (index > 0)
		{
			text = text.Substring(0, index);
		}
		return text;
	}

	public void Flush()
	{
		// Resets the progress display before a new read.
		DataPageReader.OnProgress(LimitChangedArgs.Zero());
	}

	public void Write(int count)
	{
		// Announces the number of pages about to be fetched.
		DataPageReader.OnProgress(LimitChangedArgs.CreateRemaining(count));
	}

	public void WriteProgress(long current, long total)
	{
		DataPageReader.OnProgress(LimitChangedArgs.Create(0L, current, total, 0.0));
	}

	protected static void OnProgress(LimitChangedArgs args)
	{
		try
		{
			// Copying the event to a local keeps the null check and the call on the same delegate;
			// handler exceptions are swallowed so a faulty subscriber cannot abort a transfer.
			ProgressHandler handler = DataPageReader.Progress;
			if (handler != null && args != null)
			{
				handler(null, args);
			}
		}
		catch
		{
		}
	}

	private static void LogStatus(string message)
	{
		if (string.IsNullOrEmpty(message))
		{
			return;
		}
		// Status messages go to MessageLogged, while LogInfo and LogError both go to WarningLogged
		// with their level set in the entry.
		DataPageReader.OnMessageLogged(new LogEntry(LogLevel2.Information, message));
	}

	private static void OnMessageLogged(LogEntry entry)
	{
		try
		{
			LogHandler handler = DataPageReader.MessageLogged;
			if (handler != null && entry != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}

	private static void OnWarningLogged(LogEntry entry)
	{
		try
		{
			LogHandler handler = DataPageReader.WarningLogged;
			if (handler != null && entry != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}

	private static void RaiseLogEntry(LogEntry entry)
	{
		DataPageReader.OnWarningLogged(entry);
	}

	private static void LogInfo(string message)
	{
		DataPageReader.RaiseLogEntry(new LogEntry(LogLevel2.Information, message));
	}

	/// <summary>
	/// The sender argument is ignored; every event is raised with a null sender.
	/// </summary>
	private static void LogError(object sender, string message)
	{
		DataPageReader.RaiseLogEntry(new LogEntry(LogLevel2.Error, message));
	}

	private static void LogError(string message)
	{
		DataPageReader.RaiseLogEntry(new LogEntry(LogLevel2.Error, message));
	}

	public delegate void ProgressHandler(object sender, LimitChangedArgs args);

	public delegate void LogHandler(object sender, LogEntry args);
}
