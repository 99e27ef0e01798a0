// the texts DiagnosticLog.FormatVersion joins into "major.minor.build (Build n)"; the edition texts are not recoverable
public static class Resource
{
	public static readonly string DefaultVersionText = "0.0.0", ab = "";

	public static readonly string MajorVersionFormat = "{0}", MinorVersionFormat = ".{0}", BuildNumberFormat = ".{0}";

	public static readonly string br = "", bs = "", bu = "", bv = "", bt = "", bx = "";
}
