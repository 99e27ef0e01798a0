using System;
using System.IO;

// reads at most length bytes of the stream it wraps
public class BoundedStream : Stream
{
	private Stream inner;

	private long length;

	private long position;

	public BoundedStream(Stream inner, long length)
	{
		this.inner = inner;
		this.length = length;
	}

	public override bool CanRead { get { return true; } }

	public override bool CanSeek { get { return false; } }

	public override bool CanWrite { get { return false; } }

	public override long Length { get { return length; } }

	public override long Position { get { return position; } set { throw new NotSupportedException(); } }

	public override int Read(byte[] buffer, int offset, int count)
	{
		count = (int)Math.Min(count, length - position);
		if (count <= 0)
		{
			return 0;
		}
		int read = inner.Read(buffer, offset, count);
		position += read;
		return read;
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

	protected override void Dispose(bool disposing)
	{
		if (disposing && inner != null)
		{
			inner.Dispose();
		}
		base.Dispose(disposing);
	}
}
