using System;
using System.Security.Cryptography;

// An RSA key pair in a named container of the machine key store; the container is made on first use.
public class KeyFile
{
	private readonly string containerName;

	private KeyFile(string containerName)
	{
		this.containerName = containerName;
	}

	public static KeyFile ForDefaultContainer()
	{
		return ForContainer(KeyStorage.DefaultContainerName);
	}

	public static KeyFile ForContainer(string containerName)
	{
		return new KeyFile(containerName);
	}

	public string Name()
	{
		return containerName;
	}

	public RSA Key()
	{
		CspParameters parameters = new CspParameters();
		parameters.KeyContainerName = containerName;
		parameters.Flags = CspProviderFlags.UseMachineKeyStore;
		RSACryptoServiceProvider key = new RSACryptoServiceProvider(parameters);
		key.PersistKeyInCsp = true;
		return key;
	}
}
