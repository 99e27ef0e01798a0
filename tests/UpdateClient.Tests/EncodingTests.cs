using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class EncodingTests
{
    [Fact]
    public void Base64AndUnicodeKeepNullAndEmptyApart()
    {
        Assert.Null(Base64Encoder.EncodeBase64(null));
        Assert.Equal("", Base64Encoder.EncodeBase64(new byte[0]));
        Assert.Equal("AQID/w==", Base64Encoder.EncodeBase64(new byte[] { 1, 2, 3, 255 }));

        Assert.Null(UnicodeEncoder.GetUnicodeBytes(null));
        Assert.Empty(UnicodeEncoder.GetUnicodeBytes(""));
        Assert.Equal(new byte[] { 0x41, 0, 0xE9, 0 }, UnicodeEncoder.GetUnicodeBytes("A\u00e9"));
    }

    [Fact]
    public void WrappedAlgorithmEncryptsAndDecryptsWithAes()
    {
        WrappedSymmetricAlgorithm algorithm = new WrappedSymmetricAlgorithm();
        algorithm.GenerateKey();
        algorithm.GenerateIV();
        byte[] plain = Encoding.UTF8.GetBytes("update package 1.0.6.8");

        byte[] cipher = Transform(algorithm.CreateEncryptor(), plain);
        byte[] back = Transform(algorithm.CreateDecryptor(algorithm.Key, algorithm.IV), cipher);

        Assert.Equal(128, algorithm.BlockSize);
        Assert.NotEqual(plain, cipher);
        Assert.Equal(plain, back);
    }

    private static byte[] Transform(ICryptoTransform transform, byte[] data)
    {
        MemoryStream output = new MemoryStream();
        using (CryptoStream stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
        {
            stream.Write(data, 0, data.Length);
        }
        return output.ToArray();
    }
}
