using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

// Encrypts an element of the application's configuration file: the element under a session key, the session
// key under the RSA key of the key file, named after its container.
public class XmlElementEncryptor
{
	private readonly KeyFile keyFile;

	public XmlElementEncryptor(KeyFile keyFile)
	{
		this.keyFile = keyFile;
	}

	public bool Encrypt(string elementName)
	{
		RSA key = keyFile.Key();
		string path = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			return false;
		}
		XmlDocument document = new XmlDocument();
		document.PreserveWhitespace = true;
		document.Load(path);
		XmlElement element = document.GetElementsByTagName(elementName)[0] as XmlElement;
		if (element == null)
		{
			return false;
		}
		using (Aes session = Aes.Create())
		{
			EncryptedKey sessionKey = new EncryptedKey();
			sessionKey.CipherData = new CipherData(EncryptedXml.EncryptKey(session.Key, key, false));
			sessionKey.EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSA15Url);
			sessionKey.KeyInfo.AddClause(new KeyInfoName(keyFile.Name()));
			EncryptedData data = new EncryptedData();
			data.Type = EncryptedXml.XmlEncElementUrl;
			data.EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url);
			data.KeyInfo.AddClause(new KeyInfoEncryptedKey(sessionKey));
			data.CipherData.CipherValue = new EncryptedXml().EncryptData(element, session, false);
			EncryptedXml.ReplaceElement(element, data, false);
		}
		document.Save(path);
		return true;
	}
}
