/*
 * Shows the user a summary of one pending registry write (hive, view, subkey path, value name and
 * value, with optional description and details) in an OK/Cancel box and, only on OK, opens the
 * base key for that hive and view, creates or opens the subkey and sets the value. WriteValue
 * drives the whole flow, and HiveName and ViewName turn enum values into display text for the
 * summary and the error messages. The base type's cancelled flag is cleared at the start of each
 * call and set only when the user declines. Failures are reported in message boxes rather than
 * thrown, and the return value tells whether a value was set.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

public class RegistryValueWriter : IFileSink
{
	private string description;
	private string details;
	private RegistryHive hive;
	private RegistryView view;
	private RegistryValueKind valueKind;
	private string subKeyPath;
	private string valueName;
	/// <summary>
	/// Holds a boxed long when built by the constructor shown, which the numeric branches rely on
	/// when they cast it back to long.
	/// </summary>
	private object value;
	[NonSerialized]
	internal string Note;
	public RegistryValueWriter(string description, string details, RegistryHive hive, RegistryView view, string subKeyPath, string valueName, long value)
	{
		this.description = description;
		this.details = details;
		this.hive = hive;
		this.view = view;
		// With this constructor the kind is always DWord, so WriteValue takes the numeric
		// formatting and DWord write branches.
		this.valueKind = RegistryValueKind.DWord;
		this.subKeyPath = subKeyPath;
		this.valueName = valueName;
		this.value = value;
		// Starts the writer in the not-cancelled state.
		base.SetCancelled(false);
	}
	public override bool WriteValue()
	{
		// Key passed to every Logger.Decode call in this method, while the two helpers pass their
		// own.
		int num2 = 15;
		// Clears any cancel left from an earlier call so a rerun starts fresh.
		base.SetCancelled(false);
		// Stays false on cancel, on any exception before SetValue returns, and when the kind is
		// neither String nor DWord.
		bool result = false;
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (!string.IsNullOrEmpty(this.description))
			{
				stringBuilder.AppendLine(this.description);
			}
			stringBuilder.AppendLine(Logger.Decode("ꁮ", num2));
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(Logger.Decode("", num2), (object)HiveName(this.hive), (object)ViewName(this.view));
			stringBuilder.AppendFormat(Logger.Decode("", num2), (object)this.subKeyPath);
			stringBuilder.AppendFormat(Logger.Decode("", num2), (object)this.valueName);
			// A String kind casts the value to string; otherwise it is cast to long, and a value
			// of another type throws InvalidCastException, which the outer catch reports.
			if (this.valueKind == RegistryValueKind.String)
			{
				string text = (string)this.value;
				stringBuilder.AppendFormat(Logger.Decode("ꃮ", num2), text);
			}
			else
			{
				long num = (long)this.value;
				stringBuilder.AppendFormat(Logger.Decode("", num2), num.ToString());
			}
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			// Uses fixed text when no details were given.
			if (string.IsNullOrEmpty(this.details))
			{
				stringBuilder.AppendLine(Logger.Decode("", num2));
			}
			else
			{
				stringBuilder.AppendLine(this.details);
			}
			stringBuilder.AppendLine(Logger.Decode("ꀮ", num2));
			// Any result other than OK, including closing the box, marks the writer cancelled and
			// returns before the registry is touched.
			if (MessageBox.Show(stringBuilder.ToString(), Logger.Decode("ꂮ", num2), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				base.SetCancelled(true);
				return false;
			}
			RegistryKey registryKey = null;
			RegistryKey subKey = null;
			try
			{
				registryKey = RegistryKey.OpenBaseKey(this.hive, this.view);
				if (registryKey == null)
				{
					throw new Exception(Logger.Decode("", num2) + HiveName(this.hive) + Logger.Decode("", num2) + ViewName(this.view) + Logger.Decode("", num2));
				}
				// CreateSubKey opens the path if it exists, creates any missing keys along it, and
				// returns it writable.
				subKey = registryKey.CreateSubKey(this.subKeyPath);
				if (subKey == null)
				{
					throw new Exception(Logger.Decode("", num2) + this.subKeyPath);
				}
				// Set only when a supported kind was written, which picks between the success box
				// and the unsupported-kind report.
				bool flag = false;
				if (this.valueKind == RegistryValueKind.String)
				{
					subKey.SetValue(this.valueName, this.value, RegistryValueKind.String);
					flag = true;
					result = true;
				}
				else if (this.valueKind == RegistryValueKind.DWord)
				{
					subKey.SetValue(this.valueName, this.value, RegistryValueKind.DWord);
					flag = true;
					result = true;
				}
				if (flag)
				{
					MessageBox.Show(Logger.Decode("", num2), Logger.Decode("", num2));
				}
				else
				{
					// A null value stays null here, and string.Concat treats the null element as
					// empty.
					string text2 = null;
					object obj2 = this.value;
					if (obj2 != null)
					{
						text2 = obj2.ToString();
					}
					string[] array = new string[9]
					{
						Logger.Decode("ꌮ", num2),
						ViewName(this.view),
						Logger.Decode("ꊮ", num2),
						this.subKeyPath,
						Logger.Decode("ꄮ", num2),
						this.valueName,
						Logger.Decode("ꆮ", num2),
						text2,
						Logger.Decode("ꐮ", num2)
					};
					MessageBox.Show(string.Concat(array), Logger.Decode("", num2), MessageBoxButtons.OK);
				}
			}
			catch (Exception ex)
			{
				// Reports failures from opening, creating or writing with the key details and the
				// exception message.
				MessageBox.Show(Logger.Decode("", num2) + ViewName(this.view) + Logger.Decode("", num2) + this.subKeyPath + Logger.Decode("", num2) + this.valueName + Logger.Decode("", num2) + this.value?.ToString() + Logger.Decode("", num2) + ex.Message, Logger.Decode("", num2), MessageBoxButtons.OK);
			}
			finally
			{
				// The subkey is closed whether the write succeeded or threw.
				if (subKey != null)
				{
					subKey.Close();
				}
			}
		}
		catch (Exception ex2)
		{
			// Reports failures raised while building the summary or showing the confirmation box.
			MessageBox.Show(Logger.Decode("", num2) + ViewName(this.view) + Logger.Decode("", num2) + this.subKeyPath + Logger.Decode("", num2) + this.valueName + Logger.Decode("", num2) + this.value?.ToString() + Logger.Decode("", num2) + ex2.Message, Logger.Decode("", num2), MessageBoxButtons.OK);
		}
		return result;
	}

	/// <summary>
	/// Maps each view to display text, with fallback text for values not in the switch.
	/// </summary>
	private static string ViewName(RegistryView registryView)
	{
		switch (registryView)
		{
		case RegistryView.Default:
			return Logger.Decode("ꉮ", 3);
		case RegistryView.Registry32:
			return Logger.Decode("ꋮ", 3);
		case RegistryView.Registry64:
			return Logger.Decode("ꇮ", 3);
		default:
			return Logger.Decode("", 3);
		}
	}

	private static string HiveName(RegistryHive registryHive)
	{
		int num2 = 16;
		// Fallback text for hive values not listed in the switch.
		string result = Logger.Decode("", num2);
		switch (registryHive)
		{
		case RegistryHive.ClassesRoot:
			result = Logger.Decode("", num2);
			break;
		case RegistryHive.CurrentUser:
			result = Logger.Decode("", num2);
			break;
		case RegistryHive.LocalMachine:
			result = Logger.Decode("", num2);
			break;
		case RegistryHive.Users:
			result = Logger.Decode("", num2);
			break;
		case RegistryHive.PerformanceData:
			result = Logger.Decode("", num2);
			break;
		case RegistryHive.CurrentConfig:
			result = Logger.Decode("", num2);
			break;
		case RegistryHive.DynData:
			result = Logger.Decode("", num2);
			break;
		}
		return result;
	}
}
