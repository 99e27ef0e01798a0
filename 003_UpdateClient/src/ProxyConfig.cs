/*
 * Wraps one XML settings node of proxy connection options and gives typed getters and setters for
 * each option. Getters read child elements or attributes, parse them and fall back to defaults
 * (port 80, timeout 30000, retries 1) when a value is missing or parsing throws. Most setters
 * normalize the input through ProxySettings, skip the write when the key exists and already holds
 * that value, and otherwise write it and raise the static Changed flag. Both password fields are
 * protected with DPAPI under the current user before storage and unprotected on read. Static
 * helpers bind instances to nodes, fill absent settings, copy, compare, diff and print them.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ComponentPro.Net;

public class ProxyConfig : XmlSettingsBase
{
	/// <summary>
	/// Static, so it is shared by every instance; any setter that actually writes a value sets it
	/// to true.
	/// </summary>
	private static bool changed;
	/// <summary>
	/// Passed as the optional entropy to ProtectedData; CopyBytes reads 16 bytes from it, and the
	/// static constructor fills it once before first use.
	/// </summary>
	private static byte[] entropy;
	[NonSerialized]
	internal string pendingValue;

	private static bool Changed
	{
		set { changed = value; }
	}

	/// <summary>
	/// Returns the node inherited from the base class; when it is null, the getters that check it
	/// return their defaults and SetProxyType, SetPort and SetAuthMethod write nothing.
	/// </summary>
	public XmlNode SettingsNode()
	{
		return currentNode;
	}

	private static string ProxyTypeToName(FtpProxyType value)
	{
		return RecordLookup.FindName((int)value, ProxySettings.FtpProxyTypes, 0);
	}

	private static string AuthMethodToName(ProxyHttpConnectAuthMethod value)
	{
		return RecordLookup.FindName((int)value, ProxySettings.HttpConnectAuthMethods, 0);
	}

	public string ProxyTypeName()
	{
		return ProxyTypeToName(ProxyType());
	}

	public FtpProxyType ProxyType()
	{
		// Stays -1 when there is no node, no element, or int.Parse throws (the empty catch
		// swallows it), and is then handed to FindOrDefault like any stored number.
		int value = -1;
		try
		{
			if (SettingsNode() != null)
			{
				XmlNode node = XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 12));
				if (node != null)
				{
					value = int.Parse(XmlHelper.ReadTrimmedValue(node));
				}
			}
		}
		catch
		{
		}
		// SetProxyType stores a table slot from FindSlot, not the raw enum value, so the stored
		// number goes back through the same FtpProxyTypes table here.
		return (FtpProxyType)RecordLookup.FindOrDefault(value, ProxySettings.FtpProxyTypes, 0);
	}

	public void SetProxyType(FtpProxyType value)
	{
		if (SettingsNode() != null)
		{
			int index = RecordLookup.FindSlot((int)value, ProxySettings.FtpProxyTypes, 0);
			XmlHelper.EnsureElement(SettingsNode(), Localizer.b("", 1), index.ToString());
		}
	}

	public string Host()
	{
		return ReadStringOr(Localizer.b("", 4), "");
	}

	public void SetHost(string value)
	{
		if (base.HasNode(Localizer.b("", 12)) && string.Compare(value, Host()) == 0)
		{
			return;
		}
		SetAttribute(Localizer.b("", 12), value);
		Changed = true;
	}

	/// <summary>
	/// Returns 80 for a missing node or element, null text, or any exception from reading or
	/// ParsePort.
	/// </summary>
	public int Port()
	{
		try
		{
			if (SettingsNode() != null)
			{
				XmlNode node = XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 18));
				if (node != null)
				{
					string text = XmlHelper.ReadTrimmedValue(node);
					if (text != null)
					{
						return ProxySettings.ParsePort(text);
					}
				}
			}
		}
		catch
		{
		}
		return 80;
	}

	public void SetPort(int value)
	{
		if (SettingsNode() != null)
		{
			// The port is validated before it is turned into text, so only the value returned by
			// ValidatePort is ever written.
			value = ProxySettings.ValidatePort(value);
			XmlHelper.EnsureElement(SettingsNode(), Localizer.b("", 19), value.ToString());
		}
	}

	public string AuthMethodName()
	{
		return AuthMethodToName(AuthMethod());
	}

	public ProxyHttpConnectAuthMethod AuthMethod()
	{
		// Same scheme as ProxyType, mapped through the HttpConnectAuthMethods table.
		int value = -1;
		try
		{
			if (SettingsNode() != null)
			{
				XmlNode node = XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 18));
				if (node != null)
				{
					value = int.Parse(XmlHelper.ReadTrimmedValue(node));
				}
			}
		}
		catch
		{
		}
		return (ProxyHttpConnectAuthMethod)RecordLookup.FindOrDefault(value, ProxySettings.HttpConnectAuthMethods, 0);
	}

	public void SetAuthMethod(ProxyHttpConnectAuthMethod value)
	{
		if (SettingsNode() != null)
		{
			int index = RecordLookup.FindSlot((int)value, ProxySettings.HttpConnectAuthMethods, 0);
			XmlHelper.EnsureElement(SettingsNode(), Localizer.b("", 0), index.ToString());
		}
	}

	public string User()
	{
		return ReadStringOr(Localizer.b("", 10), "");
	}

	/// <summary>
	/// The new modifier hides the base member of the same name; this one stores the user name and
	/// skips the write only if the key already exists and equals User() under a case-sensitive
	/// comparison.
	/// </summary>
	public new void SetText(string value)
	{
		if (base.HasNode(Localizer.b("", 11)) && string.Compare(value, User()) == 0)
		{
			return;
		}
		SetAttribute(Localizer.b("", 11), value);
		Changed = true;
	}

	public string Password()
	{
		// The stored text is unprotected by ReadValue; a missing value reads as "".
		return ReadValue(ReadValueOr(Localizer.b("", 19), ""));
	}

	/// <summary>
	/// Stores the main password. The comparison uses the plain text against the unprotected current
	/// value, because DPAPI gives different output on each call and comparing the protected strings
	/// would almost never match. Protection runs before the early return, even when nothing is
	/// written.
	/// </summary>
	public new void TrySelectNode(string value)
	{
		string plain = value;
		string protectedText = RemoveNode(plain);
		if (base.HasNode(Localizer.b("", 2)) && string.Compare(plain, Password(), false) == 0)
		{
			return;
		}
		SetElementText(Localizer.b("", 2), protectedText);
		Changed = true;
	}

	public string SecondaryPassword()
	{
		return ReadValue(ReadValueOr(Localizer.b("", 6), ""));
	}

	/// <summary>
	/// Stores the secondary password the same way. Because this method hides HasNode with a void
	/// signature, the presence check has to be written as base.HasNode to reach the boolean test.
	/// </summary>
	public new void HasNode(string value)
	{
		string plain = value;
		string protectedText = RemoveNode(plain);
		if (base.HasNode(Localizer.b("", 3)) && string.Compare(plain, SecondaryPassword(), false) == 0)
		{
			return;
		}
		SetElementText(Localizer.b("", 3), protectedText);
		Changed = true;
	}

	public bool UseProxy()
	{
		// Defaults to true when the setting is absent.
		return ReadBool(Localizer.b("", 17), true);
	}

	public void SetUseProxy(bool value)
	{
		if (base.HasNode(Localizer.b("", 1)) && value == UseProxy())
		{
			return;
		}
		SetAttribute(Localizer.b("", 1), value.ToString());
		Changed = true;
	}

	public int ConnectionMode()
	{
		// Default 0, passed through NormalizeTimeout; ToReport prints 0 with its own text.
		return ProxySettings.NormalizeTimeout(ReadInt(Localizer.b("", 14), 0));
	}

	public void SetConnectionMode(int value)
	{
		// Normalizing before the comparison means two inputs that normalize to the same mode do
		// not cause a second write.
		int mode = ProxySettings.NormalizeTimeout(value);
		if (base.HasNode(Localizer.b("", 4)) && mode == ConnectionMode())
		{
			return;
		}
		SetAttribute(Localizer.b("", 4), mode.ToString());
		Changed = true;
	}

	public int Timeout()
	{
		// Milliseconds, default 30000, clamped on every read so out-of-range stored text still
		// yields a clamped number.
		return ProxySettings.ClampValue(ReadInt(Localizer.b("", 17), 30000));
	}

	public void SetTimeout(int value)
	{
		value = ProxySettings.ClampValue(value);
		if (base.HasNode(Localizer.b("", 6)) && value == Timeout())
		{
			return;
		}
		SetAttribute(Localizer.b("", 6), value.ToString());
		Changed = true;
	}

	public int Retries()
	{
		// Default 1, clamped on read and on write by ClampRetries.
		return ProxySettings.ClampRetries(ReadInt(Localizer.b("", 19), 1));
	}

	public void SetRetries(int value)
	{
		value = ProxySettings.ClampRetries(value);
		if (base.HasNode(Localizer.b("", 11)) && value == Retries())
		{
			return;
		}
		SetAttribute(Localizer.b("", 11), value.ToString());
		Changed = true;
	}

	/// <summary>
	/// Private, so instances come only from FromXmlNode or from the fallback in Clone.
	/// </summary>
	private ProxyConfig()
	{
	}

	/// <summary>
	/// Deep-imports the current node into a new document built from a template, so edits to the
	/// clone leave the source document untouched. Any failure, or having no node, returns an
	/// unbound instance.
	/// </summary>
	public ProxyConfig Clone()
	{
		try
		{
			if (currentNode != null)
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(Localizer.b("", 5));
				XmlNode imported = document.ImportNode(currentNode, true);
				if (imported != null)
				{
					XmlNode appended = document.DocumentElement.AppendChild(imported);
					if (appended != null)
					{
						return FromXmlNode(appended);
					}
				}
			}
		}
		catch
		{
		}
		return new ProxyConfig();
	}

	public static ProxyConfig FromXmlNode(XmlNode node)
	{
		ProxyConfig config = new ProxyConfig();
		// Options and SetDocument bind the instance to the node's owner document, under the name
		// read from one of the node's attributes ("" when absent).
		config.Options = AccessSource.UseFile;
		string name = XmlHelper.ReadAttributeOr(node, Localizer.b("", 19), "");
		config.SetDocument(node.OwnerDocument, name);
		return config;
	}

	/// <summary>
	/// Returns true when it created the element or wrote any default. A node with 9 or more child
	/// elements is left as it is; a null parent or empty name returns false.
	/// </summary>
	public static bool HasSetting(XmlNode parent, string name)
	{
		bool result = false;
		if (parent == null || string.IsNullOrEmpty(name))
		{
			return result;
		}
		XmlNode node = XmlHelper.FindElement(parent, name);
		if (node == null)
		{
			node = XmlHelper.FindOrCreateElement(parent, name);
			result = true;
		}
		if (XmlHelper.CountChildElements(node) >= 9)
		{
			return result;
		}
		ProxyConfig config = FromXmlNode(node);
		if (config == null)
		{
			return result;
		}
		if (config.ResetToDefaults())
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// For each check that finds its child element absent, writes a default through the normal
	/// setter so the same normalization and Changed flag apply; returns true if any default was
	/// written.
	/// </summary>
	public bool ResetToDefaults()
	{
		bool result = false;
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetProxyType((FtpProxyType)0);
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetHost("");
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetPort(80);
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetAuthMethod((ProxyHttpConnectAuthMethod)0);
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetText("");
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			TrySelectNode("");
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			HasNode("");
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetUseProxy(true);
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetConnectionMode(0);
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetTimeout(30000);
			result = true;
		}
		if (XmlHelper.FindChildElement(SettingsNode(), Localizer.b("", 0)) == null)
		{
			SetRetries(1);
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Binds a second instance to the target node and pushes every setting through its setters.
	/// Passwords are read as plain text here and protected again by the target, and values already
	/// equal on the target are skipped by the setters' checks.
	/// </summary>
	public void CopyTo(XmlNode node)
	{
		if (node == null)
		{
			return;
		}
		ProxyConfig target = FromXmlNode(node);
		if (target == null)
		{
			return;
		}
		target.SetProxyType(ProxyType());
		target.SetHost(Host());
		target.SetPort(Port());
		target.SetAuthMethod(AuthMethod());
		target.SetText(User());
		target.TrySelectNode(Password());
		target.HasNode(SecondaryPassword());
		target.SetUseProxy(UseProxy());
		target.SetConnectionMode(ConnectionMode());
		target.SetTimeout(Timeout());
		target.SetRetries(Retries());
	}

	/// <summary>
	/// UTF-16 bytes are protected and Base64-encoded. Empty or null input gives "", and if
	/// protection throws, the plain text is returned unchanged.
	/// </summary>
	public static new string RemoveNode(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return "";
		}
		try
		{
			byte[] salt = new byte[16];
			CopyBytes(salt, entropy, 16);
			text = Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(text), salt, DataProtectionScope.CurrentUser));
		}
		catch
		{
		}
		return text;
	}

	/// <summary>
	/// Reverses RemoveNode. Text that is not Base64, or that the current user cannot unprotect,
	/// comes back unchanged, so a stored plain value reads as itself.
	/// </summary>
	public static new string ReadValue(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return "";
		}
		string result = text;
		try
		{
			byte[] salt = new byte[16];
			CopyBytes(salt, entropy, 16);
			byte[] plain = ProtectedData.Unprotect(Convert.FromBase64String(text), salt, DataProtectionScope.CurrentUser);
			result = Encoding.Unicode.GetString(plain);
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// No bounds checks: both arrays must hold at least count elements, or an
	/// IndexOutOfRangeException is thrown.
	/// </summary>
	private static void CopyBytes(byte[] target, byte[] source, int count)
	{
		for (int i = 0; i < count; i++)
		{
			target[i] = source[i];
		}
	}

	/// <summary>
	/// Two nulls are equal and one null is not. Host and user compare ignoring case, while both
	/// passwords compare case-sensitively on their unprotected values.
	/// </summary>
	public static bool AreEqual(ProxyConfig first, ProxyConfig second)
	{
		if (first == null)
		{
			return second == null;
		}
		if (second == null)
		{
			return false;
		}
		if (first.ProxyType() != second.ProxyType())
		{
			return false;
		}
		if (string.Compare(first.Host(), second.Host(), true) != 0)
		{
			return false;
		}
		if (first.Port() != second.Port())
		{
			return false;
		}
		if (first.AuthMethod() != second.AuthMethod())
		{
			return false;
		}
		if (string.Compare(first.User(), second.User(), true) != 0)
		{
			return false;
		}
		if (string.Compare(first.Password(), second.Password(), false) != 0)
		{
			return false;
		}
		if (string.Compare(first.SecondaryPassword(), second.SecondaryPassword(), false) != 0)
		{
			return false;
		}
		if (first.UseProxy() != second.UseProxy())
		{
			return false;
		}
		if (first.ConnectionMode() != second.ConnectionMode())
		{
			return false;
		}
		if (first.Timeout() != second.Timeout())
		{
			return false;
		}
		return first.Retries() == second.Retries();
	}

	/// <summary>
	/// Uses the same rules as AreEqual and adds one prefixed line for each setting that differs;
	/// returns "" when both are null or nothing differs.
	/// </summary>
	public static string DiffReport(ProxyConfig first, ProxyConfig second, string prefix)
	{
		StringBuilder builder = new StringBuilder();
		if (first == null)
		{
			if (second == null)
			{
				return builder.ToString();
			}
			builder.AppendLine(prefix + Localizer.b("", 1));
			return builder.ToString();
		}
		if (second == null)
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
			return builder.ToString();
		}
		if (first.ProxyType() != second.ProxyType())
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (string.Compare(first.Host(), second.Host(), true) != 0)
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (first.Port() != second.Port())
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (first.AuthMethod() != second.AuthMethod())
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (string.Compare(first.User(), second.User(), true) != 0)
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (string.Compare(first.Password(), second.Password(), false) != 0)
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (string.Compare(first.SecondaryPassword(), second.SecondaryPassword(), false) != 0)
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (first.UseProxy() != second.UseProxy())
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (first.ConnectionMode() != second.ConnectionMode())
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (first.Timeout() != second.Timeout())
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		if (first.Retries() != second.Retries())
		{
			builder.AppendLine(prefix + Localizer.b("", 1));
		}
		return builder.ToString();
	}

	/// <summary>
	/// Any exception stops the report, and the text built so far is returned. The password is
	/// passed through MaskPassword before printing.
	/// </summary>
	public string ToReport()
	{
		string indent = Localizer.b("", 11);
		StringBuilder builder = new StringBuilder();
		try
		{
			builder.AppendLine(indent);
			builder.AppendLine(Localizer.b("", 11));
			builder.AppendLine(indent + Localizer.b("", 11) + ProxyTypeName());
			builder.AppendLine(indent + Localizer.b("", 11) + Host());
			builder.AppendLine(indent + Localizer.b("", 11) + Port().ToString());
			builder.AppendLine(indent + Localizer.b("", 11) + AuthMethodName());
			builder.AppendLine(indent + Localizer.b("", 11) + User());
			builder.AppendLine(indent + Localizer.b("", 11) + ProxySettings.MaskPassword(Password()));
			builder.AppendLine(indent);
			builder.AppendLine(Localizer.b("", 11));
			builder.AppendLine(indent + Localizer.b("", 11) + ProxySettings.BoolToText(UseProxy()));
			string mode;
			if (ConnectionMode() == 0)
			{
				mode = Localizer.b("", 11);
			}
			else
			{
				mode = ConnectionMode().ToString() + Localizer.b("", 11);
			}
			builder.AppendLine(indent + Localizer.b("", 11) + mode);
			// Integer division: 45000 ms gives 45 seconds; anything below 1000 gives 0 and its own
			// line; 90000 gives 90, which is over 60, so it prints 1 minute, rounded down; 60000
			// stays in the seconds branch.
			int seconds = Timeout() / 1000;
			if (seconds == 0)
			{
				builder.AppendLine(indent + Localizer.b("", 11));
			}
			else if (seconds > 60)
			{
				int minutes = seconds / 60;
				builder.AppendLine(indent + Localizer.b("", 11) + minutes.ToString() + Localizer.b("", 11));
			}
			else
			{
				builder.AppendLine(indent + Localizer.b("", 11) + seconds.ToString() + Localizer.b("", 11));
			}
			string retries;
			// Zero retries get their own text instead of the number.
			if (Retries() == 0)
			{
				retries = Localizer.b("", 11);
			}
			else
			{
				retries = Retries().ToString();
			}
			builder.AppendLine(indent + Localizer.b("", 11) + retries);
		}
		catch
		{
		}
		return builder.ToString();
	}

	public void RefreshState()
	{
	}

	public new void GetText()
	{
	}

	/// <summary>
	/// Runs once before the first use of the type, so entropy is set before any protect or
	/// unprotect call.
	/// </summary>
	static ProxyConfig()
	{
		entropy = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
	}
}
