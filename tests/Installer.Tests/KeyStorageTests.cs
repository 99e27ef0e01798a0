using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// Keys for the configuration encryption: KeyStorage keeps them in named containers of the machine key store
// (Mono keeps that store in its own folder, not where the Windows key files are looked for).
public class KeyStorageTests
{
    private static RSACryptoServiceProvider Open(string name, CspProviderFlags flags)
    {
        CspParameters parameters = new CspParameters();
        parameters.KeyContainerName = name;
        parameters.Flags = CspProviderFlags.UseMachineKeyStore | flags;
        return new RSACryptoServiceProvider(parameters);
    }

    [Fact]
    public void SavedKeyIsStoredUnderItsContainerNameAndReadBack()
    {
        string name = "installer-tests-" + Guid.NewGuid().ToString("N");
        Assert.Throws<CryptographicException>(() => Open(name, CspProviderFlags.UseExistingKey));
        try
        {
            KeyStorage.SaveKeyFile(name);
            using (RSACryptoServiceProvider key = Open(name, CspProviderFlags.UseExistingKey))
            {
                byte[] secret = key.Encrypt(Encoding.UTF8.GetBytes("secret"), false);
                using (RSACryptoServiceProvider again = Open(name, CspProviderFlags.UseExistingKey))
                {
                    Assert.Equal("secret", Encoding.UTF8.GetString(again.Decrypt(secret, false)));
                }
            }
            Assert.Contains(name, KeyStorage.GetNamedKeyContainerName(name));

            StringBuilder log = new StringBuilder();
            Assert.True(KeyStorage.TryDeleteFileLogged("  ", name, log));
            Assert.Equal(2, log.ToString().Split('\n').Length - 1);
        }
        finally
        {
            using (RSACryptoServiceProvider key = Open(name, CspProviderFlags.NoFlags))
            {
                key.PersistKeyInCsp = false;
                key.Clear();
            }
        }
        Assert.Throws<CryptographicException>(() => Open(name, CspProviderFlags.UseExistingKey));
    }
}
