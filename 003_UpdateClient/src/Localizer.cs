public static class Localizer
{
	// the string decoder of this part: 002's Logger.Decode (each char's low and high byte XOR key++)
	public static string b(string text, int seed)
	{
		char[] chars = text.ToCharArray();
		int key = (int)((long)(51647221 + seed) + (long)(98 + 91 + 36) + 93L);
		for (int index = 0; index < chars.Length; index++)
		{
			chars[index] = (char)(((byte)((chars[index] & byte.MaxValue) ^ key++) << 8) | (byte)((chars[index] >> 8) ^ key++));
		}
		return string.Intern(new string(chars));
	}

	public static string b(int text, int seed)
	{
		return b(text.ToString(), seed);
	}

	// a text of the obfuscator's string pool by number: the pool is not recoverable, so it reads as the empty text
	public static string b(int id)
	{
		return b(string.Empty, id);
	}

	public static string GetString(string text, int seed)
	{
		return b(text, seed);
	}

	public static string Get(string text, int seed)
	{
		return b(text, seed);
	}

	public static string GetText(string text, int seed)
	{
		return b(text, seed);
	}

	public static string Decode(string text, int seed)
	{
		return b(text, seed);
	}

	public static string Assemble(string text, int seed)
	{
		return b(text, seed);
	}
}
