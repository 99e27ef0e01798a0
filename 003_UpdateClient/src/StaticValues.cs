// The certificate validator's messages and the enhanced key usage it accepts (server authentication).
public static class StaticValues
{
	public static readonly string exmsgcertificatemissing = "Certificate is missing.";
	public static readonly string exmsgissuenameismissing = "Certificate issuer name is missing or not accepted.";
	public static readonly string exmsgsubnameismissing = "Certificate subject name is missing or not accepted.";
	public static readonly string cert_enhanced_extension_oid_1 = "1.3.6.1.5.5.7.3.1";
}
