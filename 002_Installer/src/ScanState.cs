using System;
using System.IO;

// The exception that stopped an extraction (003 calls it ZipExtractDetails: ioException, exception).
public class ScanState
{
	public IOException extractIOException;

	public SystemException extractSystemException;

	public ScanState()
	{
	}
}
