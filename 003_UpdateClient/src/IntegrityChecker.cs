/*
 * Checks that regions of loaded code still match expected SHA-1 digests. Region offsets and
 * digests arrive packed into strings, and GetBytes unpacks them. VerifyMemoryHashes hashes each
 * region relative to a base address, which GetModuleBaseAddress finds per platform, and compares
 * the result with ArraysEqual.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;

public sealed class IntegrityChecker
{
	/// <summary>
	/// Set once in the static constructor from the pointer size; AddOffset uses it to read the base
	/// address as 64- or 32-bit.
	/// </summary>
	private static readonly bool Is64Bit;
	[NonSerialized]
	internal string Tag;

	static IntegrityChecker()
	{
		Is64Bit = IntPtr.Size == 8;

	}

	public static bool VerifyMemoryHashes(IntPtr handle, string begin, string end, string hash)
	{
		byte[] beginBytes = GetBytes(begin);
		byte[] endBytes = GetBytes(end);
		byte[] hashBytes = GetBytes(hash);
		byte[] expected = new byte[20];

		// The begin offsets alone set the region count, at four chars (eight bytes) per region, so
		// a 16-char begin gives two regions. The end string needs as many offsets, and the hash
		// string needs ten chars per region. With no regions the method returns false.
		int count = beginBytes.Length / 8;
		bool result = count > 0;
		for (int i = 0; i < count; ++i)
		{
			long start = BitConverter.ToInt64(beginBytes, i * 8);
			long stop = BitConverter.ToInt64(endBytes, i * 8);
			Array.Copy(hashBytes, i * 20, expected, 0, 20);

			long length = stop - start;
			IntPtr address = AddOffset(handle, start);

			Stream stream = null;
			try
			{
				stream = new BoundedStream(new RawMemoryReader(address), length);
				byte[] actual = new SHA1CryptoServiceProvider().ComputeHash(stream);
				// Because of &=, every region is still hashed after a mismatch, but one mismatch
				// makes the result false.
				result &= ArraysEqual(expected, actual);
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}
		}

		return result;
	}

	public static bool ArraysEqual(byte[] expected, byte[] hash)
	{
		int length = expected.Length;
		int length2 = hash.Length;

		if (length != length2)
		{
			return false;
		}

		// Stops at the first differing byte.
		for (int i = 0; i < length; ++i)
		{
			if (expected[i] != hash[i])
				return false;
		}

		return true;
	}

	public static IntPtr GetModuleBaseAddress(System.Reflection.Assembly assembly)
	{
		Module[] modules = assembly.GetLoadedModules();
		IntPtr result = IntPtr.Zero;

		try
		{
			string platform = Environment.OSVersion.Platform.ToString();
			if (platform.IndexOf("Win32") != -1 || platform.IndexOf("Windows") != -1)
			{
				if (modules.Length != 0)
					result = Marshal.GetHINSTANCE(modules[0]);
			}
			else if (platform.IndexOf("Unix") != -1 || platform.IndexOf("Linux") != -1 || platform.IndexOf("MacOSX") != -1)
			{
				result = GetDotnetModuleAddress();
			}
			else
			{
				throw new PlatformNotSupportedException("Unsupported platform.");
			}
		}
		catch { }

		return result;
	}

	private static IntPtr GetDotnetModuleAddress()
	{
		const string name = "dotnet";
		Process process = Process.GetCurrentProcess();

		for (int i = 0; i < process.Modules.Count; ++i)
		{
			ProcessModule processModule = process.Modules[i];
			// The first module whose name contains dotnet wins.
			if (processModule.ModuleName.IndexOf(name) == -1) continue;
			return processModule.BaseAddress;
		}

		throw new InvalidOperationException("Module address not found.");
	}

	private static byte[] GetBytes(string text)
	{
		char[] chars = text.ToCharArray();
		byte[] result = new byte[chars.Length * 2];

		// Each char becomes two bytes in machine byte order.
		for (int i = 0; i < chars.Length; ++i)
			Array.Copy(BitConverter.GetBytes(chars[i]), 0, result, i * 2, 2);

		return result;
	}

	private static IntPtr AddOffset(IntPtr baseAddress, long offset)
	{
		long hInstance;
		if (Is64Bit)
			hInstance = baseAddress.ToInt64();
		else
			hInstance = baseAddress.ToInt32();

		object address = hInstance + offset;
		return Marshal.ReadIntPtr(address, 0);
	}
}
