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

	public void SetCreateEmptyDirectories(bool value)
	{
		CreateEmptyDirectories = value;
	}

	public void SetRestoreDateTimeOnExtract(bool value)
	{
		RestoreDateTimeOnExtract = value;
	}

	public void ExtractArchive(string zipFileName, string targetDirectory, string fileFilter)
	{
		ExtractZip(zipFileName, targetDirectory, fileFilter);
	}
}
