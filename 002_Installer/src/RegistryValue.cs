using Microsoft.Win32;
using System;

public class RegistryValue
{
	private object Data { get; set; }

	private RegistryValueKind Kind { get; set; }

	private string ParsedInput { get; set; }

	[NonSerialized]
	internal string Label;

	private static readonly byte[] sampleBytes = new byte[1];
	private static readonly string[] sampleStrings = new string[1];

	private RegistryValue(object oValue, RegistryValueKind rkType, string strOriginalData)
	{
		Data = oValue;
		Kind = rkType;
		ParsedInput = strOriginalData;
		return;
	}

	public RegistryValueKind GetKind()
	{
		return Kind;
	}

	public object ReadTypedValue()
	{
		switch (Kind)
		{
			case RegistryValueKind.DWord:
			case RegistryValueKind.QWord:
			case RegistryValueKind.Binary:
			case RegistryValueKind.String:
			case RegistryValueKind.MultiString:
				return Data;
		}

		throw new Exception(Logger.Decode("", 13));
	}

	public int AsInt()
	{
		if (Kind != RegistryValueKind.DWord || Data == null)
		{
			throw new Exception(Logger.Decode("", 11));
		}

		long lngData;
		try
		{
			lngData = long.Parse(Data.ToString());
		}
		catch
		{
			throw new Exception(Logger.Decode("", 11));
		}

		if (lngData < (long)int.MinValue || lngData > (long)int.MaxValue)
		{
			throw new Exception(Logger.Decode("", 11));
		}

		return (int)lngData;
	}

	public long AsLong()
	{
		if (Kind != RegistryValueKind.QWord || Data == null)
		{
			throw new Exception(Logger.Decode("", 13));
		}

		try
		{
			return long.Parse(Data.ToString());
		}
		catch
		{
			throw new Exception(Logger.Decode("", 13));
		}
	}

	public byte[] AsBytes()
	{
		if (Kind != RegistryValueKind.Binary || Data == null)
		{
			throw new Exception(Logger.Decode("", 0));
		}

		try
		{
			return (byte[])Data;
		}
		catch
		{
			throw new Exception(Logger.Decode("", 0));
		}
	}

	public string AsString()
	{
		if (Kind != RegistryValueKind.String || Data == null)
		{
			throw new Exception(Logger.Decode("", 6));
		}

		return (string)Data;
	}

	public string[] AsStringArray()
	{
		if (Kind != RegistryValueKind.MultiString || Data == null)
		{
			throw new Exception(Logger.Decode("", 15));
		}

		string[] strValues = (string[])Data;
		if (StringArrays.IsEmpty(strValues))
		{
			throw new Exception(Logger.Decode("", 15));
		}

		return strValues;
	}

	public static RegistryValue Create(string strData, RegistryValueKind rkType, string strSplitString)
	{
		object oValue = ParseData(strData, rkType, strSplitString);
		if (string.IsNullOrEmpty(strSplitString))
		{
			if (rkType == RegistryValueKind.Binary)
			{
				strSplitString = ",";
			}
			else
			{
				strSplitString = "\n";
			}
		}

		return new RegistryValue(oValue, rkType, strSplitString);
	}

	public static RegistryValue FromObject(object oValue)
	{
		RegistryValueKind rkType = DetectKind(oValue);
		string strOriginalData = Logger.Decode("", 15);
		if (rkType == RegistryValueKind.Binary)
		{
			strOriginalData = Logger.Decode("", 15);
		}

		return new RegistryValue(oValue, rkType, strOriginalData);
	}

	public bool IsValid()
	{
		try
		{
			switch (Kind)
			{
				case RegistryValueKind.String:
					return ((string)this.Data != null);

				case RegistryValueKind.DWord:
					long lngData = long.Parse(this.Data.ToString());
					return ((lngData <= (long)int.MaxValue) && ((long)int.MinValue <= lngData));

				case RegistryValueKind.QWord:
					if (long.Parse(this.Data.ToString()) <= long.MaxValue) { return true; }
					return false;

				case RegistryValueKind.MultiString:
					if (this.Data == null || StringArrays.IsEmpty((string[])this.Data)) { return false; }
					return true;

				case RegistryValueKind.Binary:
					if (this.Data == null || ByteArrayHelpers.IsNullOrEmpty((byte[])this.Data)) { return false; }
					return true;
			}
		}
		catch { }
		return false;
	}

	public static bool AreEqual(RegistryValue rdOne, RegistryValue rdTwo, WriteMode CompOpt)
	{
		if (rdOne == null && rdTwo == null)
		{
			return true;
		}

		if (rdOne == null || rdTwo == null)
		{
			return false;
		}

		if (rdOne.Kind != rdTwo.Kind)
		{
			return false;
		}

		if (rdOne.IsValid() != rdTwo.IsValid())
		{
			return false;
		}

		if (!rdOne.IsValid())
		{
			return false;
		}

		switch (rdOne.Kind)
		{
			case RegistryValueKind.String:
				if (0 != string.Compare(rdOne.AsString(), rdTwo.AsString(), false))
				{
					return false;
				}

				break;

			case RegistryValueKind.DWord:
				if (rdOne.AsInt() != rdTwo.AsInt())
				{
					return false;
				}

				break;

			case RegistryValueKind.QWord:
				if (rdOne.AsLong() != rdTwo.AsLong()) { return false; }
				break;

			case RegistryValueKind.MultiString:
				if (CompOpt == WriteMode.Overwrite)
				{
					if (!StringArrays.SequenceEquals(rdOne.AsStringArray(), rdTwo.AsStringArray(), false))
					{
						return false;
					}
				}
				else
				{
					if (!StringArrays.ContainsAll(rdOne.AsStringArray(), rdTwo.AsStringArray(), false))
					{
						return false;
					}
				}

				break;

			case RegistryValueKind.Binary:
				if (0 != ByteArrayHelpers.CompareBytes(rdOne.AsBytes(), rdTwo.AsBytes()))
				{
					return false;
				}
				break;

			default:
				return false;
		}
		return true;
	}

	public bool WriteTo(RegistryKey rkToUpdate, string keyName, WriteMode CompOpt)
	{
		bool blnUpdate = false;

		try
		{
			if (rkToUpdate == null)
			{
				throw new Exception(Logger.Decode("", 7));
			}

			switch (Kind)
			{
				case RegistryValueKind.DWord:
					rkToUpdate.SetValue(keyName, this.ReadTypedValue(), this.Kind);
					blnUpdate = true;
					break;

				case RegistryValueKind.QWord:
					rkToUpdate.SetValue(keyName, this.ReadTypedValue(), this.Kind);
					blnUpdate = true;
					break;

				case RegistryValueKind.String:
					rkToUpdate.SetValue(keyName, this.ReadTypedValue(), this.Kind);
					blnUpdate = true;
					break;

				case RegistryValueKind.MultiString:
					if (CompOpt != WriteMode.Overwrite)
					{
						var strOldValue = rkToUpdate.GetValue(keyName) == null ? this.Kind : rkToUpdate.GetValueKind(keyName);
						if (strOldValue != this.Kind)
						{
							throw new Exception(Logger.Decode("", 7) + EnumTextExtensions.ToRegistryTypeName(this.Kind) + Logger.Decode("", 7));
						}

						string[] strValue = (string[])rkToUpdate.GetValue(keyName, null);
						bool blnVariant = false;
						string[] _strValue = StringArrays.Union(strValue, this.AsStringArray(), blnVariant);
						rkToUpdate.SetValue(keyName, _strValue, this.Kind);
						blnUpdate = true;
						break;
					}

					rkToUpdate.SetValue(keyName, ReadTypedValue(), this.Kind);
					blnUpdate = true;
					break;

				case RegistryValueKind.Binary:
					rkToUpdate.SetValue(keyName, this.ReadTypedValue(), this.Kind);
					blnUpdate = true;
					break;

				default:
					throw new Exception(EnumTextExtensions.ToRegistryTypeName(this.Kind) + Logger.Decode("", 7));
			}
		}
		catch (Exception e)
		{
			throw new Exception("Exception Occured in .Add\r\n" + e.Message);
		}

		return blnUpdate;
	}

	public bool ReadFrom(RegistryKey rkToUpdate, string keyName, WriteMode CompOpt)
	{
		bool blnUpdate = false;

		try
		{
			if (rkToUpdate == null)
			{
				return true;
			}

			var oDataObject = rkToUpdate.GetValue(keyName);
			if (oDataObject == null)
			{
				return true;
			}

			switch (Kind)
			{
				case RegistryValueKind.DWord:
					rkToUpdate.DeleteValue(keyName, false);
					blnUpdate = true;
					break;

				case RegistryValueKind.QWord:
					rkToUpdate.DeleteValue(keyName, false);
					blnUpdate = true;
					break;

				case RegistryValueKind.String:
					rkToUpdate.DeleteValue(keyName, false);
					blnUpdate = true;
					break;

				case RegistryValueKind.MultiString:
					var rdOldData = FromObject(oDataObject);

					string[] strValue = rdOldData.AsStringArray();
					if (StringArrays.IsEmpty(strValue))
					{
						rkToUpdate.DeleteValue(keyName, false);
						blnUpdate = true;
						break;
					}

					if (CompOpt == WriteMode.Overwrite)
					{
						rkToUpdate.DeleteValue(keyName, false);
						blnUpdate = true;
						break;
					}

					string[] strRemaining = StringArrays.RemoveMatching(strValue, this.AsStringArray(), true);
					if (StringArrays.IsEmpty(strRemaining))
					{
						rkToUpdate.DeleteValue(keyName, false);
						blnUpdate = true;
						break;
					}

					if (strValue.Length != strRemaining.Length)
					{
						rkToUpdate.SetValue(keyName, (object)strRemaining, this.Kind);
						break;
					}

					blnUpdate = true;
					break;

				case RegistryValueKind.Binary:
					rkToUpdate.DeleteValue(keyName, false);
					blnUpdate = true;
					break;
			}
		}
		catch { }
		return blnUpdate;
	}

	private static RegistryValueKind DetectKind(object oValue)
	{
		RegistryValueKind retVal = RegistryValueKind.Unknown;
		Type t = oValue.GetType();

		if (t == "".GetType())
		{
			retVal = RegistryValueKind.String; ;
		}
		else if (t == 1.GetType())
		{
			retVal = RegistryValueKind.DWord;
		}
		else if (t == 1L.GetType())
		{
			retVal = RegistryValueKind.QWord;
		}
		else if (t == sampleBytes.GetType())
		{
			retVal = RegistryValueKind.Binary;
		}
		else if (t == sampleStrings.GetType())
		{
			retVal = RegistryValueKind.MultiString;
		}
		else
		{
			retVal = RegistryValueKind.Unknown;
		}

		return retVal;
	}

	private static object ParseData(string strData, RegistryValueKind rkType, string strSplitString)
	{
		object objReturn = null;

		if (strData == null)
		{
			return null;
		}

		switch (rkType)
		{
			case RegistryValueKind.DWord:
				try
				{
					objReturn = int.Parse(strData);
				}
				catch { }
				break;

			case RegistryValueKind.QWord:
				try
				{
					objReturn = long.Parse(strData);
				}
				catch { }
				break;

			case RegistryValueKind.String:
				objReturn = strData;
				break;

			case RegistryValueKind.MultiString:
				if (string.IsNullOrEmpty(strSplitString))
				{
					strSplitString = "\n";
				}

				string[] strSeps = { strSplitString };
				objReturn = strData.Split(strSeps, StringSplitOptions.RemoveEmptyEntries);
				break;

			case RegistryValueKind.Binary:
				try
				{
					objReturn = ParseBytes(strData, ",");
				}
				catch { }
				break;

			default:
				objReturn = null;
				break;
		};
		return objReturn;
	}

	private static byte[] ParseBytes(string strData, string strSplit)
	{
		byte[] bytes;
		if (string.IsNullOrEmpty(strData)) { return null; }
		if (string.IsNullOrEmpty(strSplit)) { return null; }

		string[] strArray = strData.Split(new string[] { strSplit }, System.StringSplitOptions.RemoveEmptyEntries);
		if (StringArrays.IsEmpty(strArray)) { return null; }

		int intArrayLength = strArray.Length;
		bytes = new byte[intArrayLength];
		try
		{
			int convertSystem = 16; //HexAdecimal
			int intCount = 0;
			while (intCount < intArrayLength)
			{
				bytes[intCount] = Convert.ToByte(strArray[intCount], convertSystem);
				intCount++;
			}

			return bytes;
		}
		catch { return null; }
	}
}
