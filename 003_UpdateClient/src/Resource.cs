// the texts DiagnosticLog.FormatVersion joins into "major.minor.build (Build n)"; the edition texts are not recoverable
public static class Resource
{
	public static readonly string aa = "0.0.0", ab = "";

	public static readonly string by = "{0}", bz = ".{0}", ca = ".{0}";

	public static readonly string br = "", bs = "", bu = "", bv = "", bt = "", bx = "";
}
