using ICSharpCode.SharpZipLib.Zip;

// SharpZipLib's FastZip as ArchiveScanner drives it (003 calls it ZipHelper.FastZip_Fixed).
public class ZipExtractor : FastZip
{
	public ZipExtractor()
	{
	}

	public ZipExtractor(FastZipEvents events) : base(events)
	{
	}

	public void b(bool value)
	{
		CreateEmptyDirectories = value;
	}

	public void a(bool value)
	{
		RestoreDateTimeOnExtract = value;
	}

	public void a(string zipFileName, string targetDirectory, string fileFilter)
	{
		ExtractZip(zipFileName, targetDirectory, fileFilter);
	}
}
