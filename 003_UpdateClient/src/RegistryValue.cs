using Microsoft.Win32;
using System;

public class RegistryValue
{
	private static readonly byte[] binaryTypeSample;
	private static readonly string[] multiStringTypeSample;
	private object data;
	private RegistryValueKind kind;
	private string separator;
	[NonSerialized]
	internal string note;

	private RegistryValue(
		object value,
		RegistryValueKind valueKind,
		string valueSeparator)
	{
		SetData(value);
		SetKind(valueKind);
		SetSeparator(valueSeparator);
	}
	public static RegistryValue Create(
		string text,
		RegistryValueKind valueKind,
		string valueSeparator)
	{
		const int stringKey = 13;
		object parsed = ParseData(text, valueKind, valueSeparator);
		RegistryValueKind resultKind = valueKind;
		string resultSeparator = valueSeparator;
		if (string.IsNullOrEmpty(resultSeparator))
		{
			if (resultKind == RegistryValueKind.Binary)
			{
				resultSeparator = Localizer.b("訵蘃舛n楜蓩s骻蓣u訵蘃舛n楜蓩s骻蓣u", stringKey);
			}
			else
			{
				resultSeparator = Localizer.b("鬆䗫屳屉䗚﨓龙鼴F気鬆䗫屳屉䗚﨓龙鼴F気", stringKey);
			}
		}
		return new RegistryValue(parsed, resultKind, resultSeparator);
	}
	public static RegistryValue FromObject(
		object value)
	{
		const int stringKey = 11;
		RegistryValueKind valueKind = DetectKind(value);
		string valueSeparator;
		switch (valueKind)
		{
			case RegistryValueKind.Binary:
				valueSeparator = Localizer.b("Ҟ磖㡛甖Ҟ磖㡛甖Ҟ磖㡛甖", stringKey);
				break;
			default:
				valueSeparator = Localizer.b("Ή齢跩庪̦Ή齢跩庪̦Ή齢跩庪̦", stringKey);
				break;
		}
		return new RegistryValue(value, valueKind, valueSeparator);
	}
	public RegistryValueKind Kind()
	{
		return kind;
	}
	private void SetKind(RegistryValueKind value)
	{
		kind = value;
	}
	private void SetSeparator(string value)
	{
		separator = value;
	}
	public bool HasContent()
	{
		try
		{
			switch (Kind())
			{
				case RegistryValueKind.DWord:
				{
					if (Data() == null)
					{
						return false;
					}
					string text = Data().ToString();
					if (text == null)
					{
						return false;
					}
					long number = long.Parse(text);
					return number >= int.MinValue && number <= int.MaxValue;
				}
				case RegistryValueKind.QWord:
				{
					if (Data() == null)
					{
						return false;
					}
					string text = Data().ToString();
					if (text == null)
					{
						return false;
					}
					long.Parse(text);
					return true;
				}
				case RegistryValueKind.Binary:
				{
					if (Data() == null)
					{
						return false;
					}
					return !ByteArrayUtil.IsNullOrEmpty((byte[])Data());
				}
				case RegistryValueKind.String:
				{
					if (Data() == null)
					{
						return false;
					}
					return (string)Data() != null;
				}
				case RegistryValueKind.MultiString:
				{
					if (Data() == null)
					{
						return false;
					}
					return !StringArrayOps.IsEmptyArray((string[])Data());
				}
			}
		}
		catch
		{
		}
		return false;
	}
	public object Messages()
	{
		const int stringKey = 19;
		switch (Kind())
		{
			case RegistryValueKind.String:
			case RegistryValueKind.Binary:
			case RegistryValueKind.DWord:
			case RegistryValueKind.MultiString:
			case RegistryValueKind.QWord:
				return Data();
		}
		throw new Exception(Localizer.b("作浡奢憐姗作浡奢憐姗作浡奢憐姗", stringKey));
	}
	public int AsInt32()
	{
		const int stringKey = 14;
		if (Kind() != RegistryValueKind.DWord)
		{
			throw new Exception(Localizer.b("穬齎羾扮䵉穬齎羾扮䵉穬齎羾扮䵉", stringKey));
		}
		if (Data() == null)
		{
			throw new Exception(Localizer.b("察酙瑄㚽察酙瑄㚽察酙瑄㚽察酙瑄㚽", stringKey));
		}
		try
		{
			string text = Data().ToString();
			if (text != null)
			{
				long number = long.Parse(text);
				if (number <= int.MaxValue && number >= int.MinValue)
				{
					return (int)number;
				}
			}
		}
		catch
		{
		}
		throw new Exception(Localizer.b("煮鱩灉贇㱮煮鱩灉贇㱮煮鱩灉贇㱮煮鱩灉贇㱮", stringKey));
	}
	public long AsInt64()
	{
		const int stringKey = 18;
		if (Kind() != RegistryValueKind.QWord)
		{
			throw new Exception(Localizer.b("牗庿詵◰牗庿詵◰牗庿詵◰", stringKey));
		}
		if (Data() == null)
		{
			throw new Exception(Localizer.b("槫觬蕟䒟槫觬蕟䒟槫觬蕟䒟", stringKey));
		}
		try
		{
			string text = Data().ToString();
			if (text != null)
			{
				return long.Parse(text);
			}
		}
		catch
		{
		}
		throw new Exception(Localizer.b("毂譩薄筹୭尃王୭尃王り庯科௱户há", stringKey));
	}
	public byte[] AsBytes()
	{
		const int stringKey = 12;
		if (Kind() != RegistryValueKind.Binary)
		{
			throw new Exception(Localizer.b("榍诙畜昋慽榍诙畜昋慽榍诙畜昋慽", stringKey));
		}
		if (Data() == null)
		{
			throw new Exception(Localizer.b("趞偮蓯離䶑趞偮蓯離䶑趞偮蓯離䶑", stringKey));
		}
		try
		{
			return (byte[])Data();
		}
		catch
		{
			throw new Exception(Localizer.b("滴絾谒辙∪滴絾谒辙∪滴絾谒辙∪", stringKey));
		}
	}
	public string AsString()
	{
		const int stringKey = 7;
		if (Kind() != RegistryValueKind.String)
		{
			throw new Exception(Localizer.b("賏躴䴦萳㠠賏躴䴦萳㠠賏躴䴦萳㠠", stringKey));
		}
		if (Data() == null)
		{
			throw new Exception(Localizer.b("全粟ᡵ压全粟ᡵ压全粟ᡵ压", stringKey));
		}
		return (string)Data();
	}
	public string[] AsStringArray()
	{
		const int stringKey = 17;
		if (Kind() != RegistryValueKind.MultiString)
		{
			throw new Exception(Localizer.b("犠聾狼怨〹犠聾狼怨〹犠聾狼怨〹", stringKey));
		}
		if (Data() == null)
		{
			throw new Exception(Localizer.b("謙绿䴐ࠕ謙绿䴐ࠕ謙绿䴐ࠕ", stringKey));
		}
		string[] values = (string[])Data();
		if (StringArrayOps.IsEmptyArray(values))
		{
			throw new Exception(Localizer.b("謙绿䴐ࠕ謙绿䴐ࠕ謙绿䴐ࠕ", stringKey));
		}
		return values;
	}
	public static bool AreEqual(
		RegistryValue left,
		RegistryValue right,
		CompareOptions options)
	{
		if (left == null && right == null)
		{
			return true;
		}
		if (left == null || right == null)
		{
			return false;
		}
		if (left.Kind() != right.Kind())
		{
			return false;
		}
		if (left.HasContent() != right.HasContent())
		{
			return false;
		}
		if (!left.HasContent())
		{
			return false;
		}
		switch (left.Kind())
		{
			case RegistryValueKind.DWord:
				return left.AsInt32() == right.AsInt32();
			case RegistryValueKind.QWord:
				return left.AsInt64() == right.AsInt64();
			case RegistryValueKind.Binary:
				return ByteArrayUtil.CompareBytes(left.AsBytes(), right.AsBytes()) == 0;
			case RegistryValueKind.String:
				return string.Compare(left.AsString(), right.AsString(), false) == 0;
			case RegistryValueKind.MultiString:
				if (options == CompareOptions.Exact)
				{
					return StringArrayOps.SequenceEqual(left.AsStringArray(), right.AsStringArray(), false);
				}
				return StringArrayOps.IsSubsetOf(left.AsStringArray(), right.AsStringArray(), false);
		}
		return false;
	}
	public bool SaveTo(RegistryKey key, string name, CompareOptions options)
	{
		const int stringKey = 9;
		try
		{
			if (key == null)
			{
				throw new Exception(Localizer.b("灤歡寅䫞ზ灤歡寅䫞ზ灤歡寅䫞ზ灤歡寅䫞ზ", stringKey));
			}
			switch (Kind())
			{
				case RegistryValueKind.DWord:
				case RegistryValueKind.QWord:
				case RegistryValueKind.Binary:
				case RegistryValueKind.String:
					key.SetValue(name, Messages(), Kind());
					return true;
				case RegistryValueKind.MultiString:
				{
					if (options == CompareOptions.Exact)
					{
						key.SetValue(name, Messages(), Kind());
						return true;
					}
					RegistryValueKind existingKind = key.GetValue(name) == null ? Kind() : key.GetValueKind(name);
					if (Kind() != existingKind)
					{
						throw new Exception(Localizer.b("箒庑ㅥ欉䐝", stringKey) + ConfigValueMapper.ToRegistryTypeName(Kind()) + Localizer.b("䞵廲镊Ꮜ", stringKey));
					}
					string[] existing = (string[])key.GetValue(name, null);
					bool ignoreCase = false;
					string[] merged = StringArrayOps.MergeDistinct(existing, AsStringArray(), ignoreCase);
					key.SetValue(name, merged, Kind());
					return true;
				}
			}
			throw new Exception(ConfigValueMapper.ToRegistryTypeName(Kind()) + Localizer.b("鶶齊", stringKey));
		}
		catch (Exception ex)
		{
			throw new Exception(Localizer.b("雰跓﹬梹쀳雰跓﹬梹쀳雰跓﹬梹쀳礊㈾ʙ", stringKey) + ex.Message);
		}
	}
	public bool Apply(RegistryKey key, string name, CompareOptions options)
	{
		try
		{
			if (key == null)
			{
				return true;
			}
			object current = key.GetValue(name);
			if (current == null)
			{
				return true;
			}
			switch (Kind())
			{
				case RegistryValueKind.DWord:
				case RegistryValueKind.QWord:
				case RegistryValueKind.Binary:
				case RegistryValueKind.String:
					key.DeleteValue(name, false);
					return true;
				case RegistryValueKind.MultiString:
				{
					RegistryValue existingValue = FromObject(current);
					string[] existing = existingValue.AsStringArray();
					if (StringArrayOps.IsEmptyArray(existing))
					{
						key.DeleteValue(name, false);
						return true;
					}
					if (options == CompareOptions.Exact)
					{
						key.DeleteValue(name, false);
						return true;
					}
					string[] remaining = StringArrayOps.Except(existing, AsStringArray(), true);
					if (StringArrayOps.IsEmptyArray(remaining))
					{
						key.DeleteValue(name, false);
						return true;
					}
					if (existing.Length != remaining.Length)
					{
						key.SetValue(name, remaining, Kind());
						return false;
					}
					return true;
				}
			}
		}
		catch
		{
		}
		return false;
	}
	private object Data()
	{
		return data;
	}
	private void SetData(object value)
	{
		data = value;
	}
	private static RegistryValueKind DetectKind(object value)
	{
		Type type = value.GetType();
		RegistryValueKind result;
		if (type == int.MaxValue.GetType())
		{
			result = RegistryValueKind.DWord;
		}
		else if (type == 9223372036854775807L.GetType())
		{
			result = RegistryValueKind.QWord;
		}
		else if (type == binaryTypeSample.GetType())
		{
			result = RegistryValueKind.Binary;
		}
		else if (type == "".GetType())
		{
			result = RegistryValueKind.String;
		}
		else if (type == multiStringTypeSample.GetType())
		{
			result = RegistryValueKind.MultiString;
		}
		else
		{
			result = RegistryValueKind.Unknown;
		}
		return result;
	}
	private static object ParseData(
		string text,
		RegistryValueKind valueKind,
		string valueSeparator)
	{
		const int stringKey = 6;
		object result = null;
		if (text == null)
		{
			return null;
		}
		else if (valueKind == RegistryValueKind.DWord)
		{
			try
			{
				result = int.Parse(text);
			}
			catch
			{
			}
		}
		else if (valueKind == RegistryValueKind.Binary)
		{
			try
			{
				result = ParseBytes(text, Localizer.b("搶縱", stringKey));
			}
			catch
			{
			}
		}
		else if (valueKind == RegistryValueKind.String)
		{
			result = text;
		}
		else if (valueKind == RegistryValueKind.MultiString)
		{
			result = new string[0];
			try
			{
				if (string.IsNullOrEmpty(valueSeparator))
				{
					valueSeparator = Localizer.b("牵𬬌猯", stringKey);
				}
				string[] separators = new string[1]
				{
					valueSeparator
				};
				result = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			}
			catch
			{
			}
		}
		else if (valueKind == RegistryValueKind.QWord)
		{
			try
			{
				result = long.Parse(text);
			}
			catch
			{
			}
		}
		else
		{
			result = null;
		}
		return result;
	}
	private static byte[] ParseBytes(
		string text,
		string byteSeparator)
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		if (string.IsNullOrEmpty(byteSeparator))
		{
			return null;
		}
		string[] parts = text.Split(new string[1]
		{
			byteSeparator
		}, StringSplitOptions.RemoveEmptyEntries);
		if (StringArrayOps.IsEmptyArray(parts))
		{
			return null;
		}
		int count = parts.Length;
		byte[] bytes = new byte[count];
		const int hexBase = 16;
		try
		{
			for (int index = 0; index < count; index++)
			{
				bytes[index] = Convert.ToByte(parts[index], hexBase);
			}
		}
		catch
		{
			return null;
		}
		return bytes;
	}

	static RegistryValue()
	{
		binaryTypeSample = new byte[1];
		multiStringTypeSample = new string[1];
	}
}
