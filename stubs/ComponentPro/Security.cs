// Stands in for the certificate types of the commercial ComponentPro Ultimate libraries (namespaces
// ComponentPro.Security and ComponentPro.Security.Certificates; no package is served).
using System;
using System.Security.Cryptography.X509Certificates;

namespace ComponentPro.Security
{
	// raised when the server asks for a client certificate: the handler sets the certificates to offer
	public class CertificateRequiredEventArgs : EventArgs
	{
		public X509Certificate2Collection Certificates { get; set; }
	}
}

namespace ComponentPro.Security.Certificates
{
	// a set of verification failure bits; the product reads it only as a number
	[Flags]
	public enum CertificateVerificationStatus : long
	{
	}
}
