using System;
using System.IO;
using System.Runtime.InteropServices;

// reads the process memory from an address onwards
public class RawMemoryReader : Stream
{
	private IntPtr address;

	private long position;

	public RawMemoryReader(IntPtr address)
	{
		this.address = address;
	}

	public override bool CanRead { get { return true; } }

	public override bool CanSeek { get { return false; } }

	public override bool CanWrite { get { return false; } }

	public override long Length { get { throw new NotSupportedException(); } }

	public override long Position { get { return position; } set { throw new NotSupportedException(); } }

	public override int Read(byte[] buffer, int offset, int count)
	{
		Marshal.Copy(new IntPtr(address.ToInt64() + position), buffer, offset, count);
		position += count;
		return count;
	}

	public override void Flush()
	{
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}
}
