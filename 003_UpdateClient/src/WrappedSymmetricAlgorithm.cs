/*
 * Exposes an AES implementation through the SymmetricAlgorithm base type by forwarding its
 * properties, key and IV generation, transform factories and ToString to an inner instance created
 * in the constructor. Each forwarding member checks that instance for null first. When it is null,
 * getters fall back to zero, null, CBC or PaddingMode.None, setters and generation do nothing, and
 * the factories return null. Values set through the properties land on the inner object, so the
 * parameterless CreateEncryptor and CreateDecryptor use whatever Key, IV, Mode and Padding were
 * set beforehand. A static constructor fills two static strings once.
 */
using System.Security.Cryptography;
using System;

public sealed class WrappedSymmetricAlgorithm : SymmetricAlgorithm {

    private SymmetricAlgorithm inner;

    private static string firstText;

    private static string secondText;

    /// <summary>
    /// The AES provider starts with its own defaults, a 128-bit block and CBC mode, which the
    /// getters then report.
    /// </summary>
    public WrappedSymmetricAlgorithm() { this.inner = new AesCryptoServiceProvider(); }

    public override int BlockSize {
        get {
            if (this.inner != null) {
                return this.inner.BlockSize;
            }
            return 0;
        }
        set {
            if (this.inner != null) {
                // The inner provider rejects sizes outside LegalBlockSizes, and for AES that list
                // allows only 128 bits.
                this.inner.BlockSize = value;
            }
        }
    }

    public override int FeedbackSize {
        get {
            if (this.inner != null) {
                return this.inner.FeedbackSize;
            }
            return 0;
        }
        set {
            if (this.inner != null) {
                this.inner.FeedbackSize = value;
            }
        }
    }

    public override byte[] IV {
        get {
            if (this.inner != null) {
                return this.inner.IV;
            }
            return null;
        }
        set {
            if (this.inner != null) {
                this.inner.IV = value;
            }
        }
    }

    public override byte[] Key {
        get {
            if (this.inner != null) {
                return this.inner.Key;
            }
            return null;
        }
        set {
            if (this.inner != null) {
                // The inner provider holds the key and rejects lengths outside LegalKeySizes,
                // which for AES are 128, 192 or 256 bits.
                this.inner.Key = value;
            }
        }
    }

    public override int KeySize {
        get {
            if (this.inner != null) {
                return this.inner.KeySize;
            }
            return 0;
        }
        set {
            if (this.inner != null) {
                this.inner.KeySize = value;
            }
        }
    }

    public override KeySizes[] LegalBlockSizes {
        get {
            if (this.inner != null) {
                return this.inner.LegalBlockSizes;
            }
            return null;
        }
    }

    public override KeySizes[] LegalKeySizes {
        get {
            if (this.inner != null) {
                return this.inner.LegalKeySizes;
            }
            return null;
        }
    }

    public override CipherMode Mode {
        get {
            if (this.inner != null) {
                return this.inner.Mode;
            }
            // CBC matches the usual SymmetricAlgorithm default, while the Padding fallback below
            // is None rather than PKCS7.
            return System.Security.Cryptography.CipherMode.CBC;
        }
        set {
            if (this.inner != null) {
                this.inner.Mode = value;
            }
        }
    }

    public override PaddingMode Padding {
        get {
            if (this.inner != null) {
                return this.inner.Padding;
            }
            return System.Security.Cryptography.PaddingMode.None;
        }
        set {
            if (this.inner != null) {
                this.inner.Padding = value;
            }
        }
    }

    public override ICryptoTransform CreateDecryptor() {
        if (this.inner != null) {
            return this.inner.CreateDecryptor();
        }
        return null;
    }

    /// <summary>
    /// The key and IV given here are used for this transform only; the inner Key and IV properties
    /// keep their values.
    /// </summary>
    public override ICryptoTransform CreateDecryptor(byte[] bKey, byte[] bIV) {
        if (this.inner != null) {
            return this.inner.CreateDecryptor(bKey, bIV);
        }
        return null;
    }

    public override ICryptoTransform CreateEncryptor() {
        if (this.inner != null) {
            return this.inner.CreateEncryptor();
        }
        return null;
    }

    public override ICryptoTransform CreateEncryptor(byte[] bKey, byte[] bIV) {
        if (this.inner != null) {
            return this.inner.CreateEncryptor(bKey, bIV);
        }
        return null;
    }

    protected override void Dispose(bool disposing) {
    }

    public override void GenerateIV() {
        if (this.inner != null) {
            this.inner.GenerateIV();
        }
    }

    public override void GenerateKey() {
        if (this.inner != null) {
            this.inner.GenerateKey();
        }
    }

    /// <summary>
    /// Normally returns the inner provider's text; the Localizer.b fallback runs only when inner is
    /// null.
    /// </summary>
    public override String ToString() {
        int @if = 5;
        if (this.inner != null) {
            return this.inner.ToString();
        }
        return Localizer.b("", @if);
    }

    /// <summary>
    /// Runs once, before the first instance or static member is used; both fields take results of
    /// identical calls.
    /// </summary>
    static WrappedSymmetricAlgorithm() {
        int @if = 10;
        firstText = Localizer.b("", @if);
        secondText = Localizer.b("", @if);
    }
}
