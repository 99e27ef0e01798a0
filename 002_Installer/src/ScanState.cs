using System;
using System.IO;

// The exception that stopped an extraction (003 calls it ZipExtractDetails: ioException, exception).
public class ScanState
{
	public IOException a;

	public SystemException b;

	public ScanState()
	{
	}
}
