/*
 * Encrypts strings to Base64 and back with TripleDES, deriving the key from a passphrase. Both
 * directions build the cipher through CreateCryptoProvider, which UTF-8 encodes the key, hashes it
 * with MD5 to 16 bytes, and sets a fixed IV, CBC mode and PKCS7 padding. Text encrypted here
 * therefore decrypts only with the same key string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class SaveLoadEncryption
{
	public SaveLoadEncryption()
	{
	}
	
	public static string Encrypt(string source, string key, bool useHashing)
	{
		string returnValue = string.Empty;
		string temp = string.Empty;
		
		TripleDESCryptoServiceProvider tdes = CreateCryptoProvider( key, true );

		ICryptoTransform cTransform = tdes.CreateEncryptor();
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(source);
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	public static string Decrypt(string source, string key, bool useHashing)
	{
		var tdes = (TripleDESCryptoServiceProvider) CreateCryptoProvider( key, true );
        
		ICryptoTransform cTransform = tdes.CreateDecryptor();
        // Input that is not valid Base64 throws FormatException before any decryption happens.
        byte[] toEncryptArray = Convert.FromBase64String(source);
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);
	}
	
	private static TripleDESCryptoServiceProvider CreateCryptoProvider( string key, bool useHashing )
	{		
  		var tdes = new TripleDESCryptoServiceProvider();
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        if (useHashing)
        {
            var hashmd5 = new MD5CryptoServiceProvider();
            keyArray = hashmd5.ComputeHash(keyArray);
        }
		tdes.IV = new byte[]{ 38, 50, 252, 117, 158, 189, 186, 140 };
		tdes.KeySize = 192;
        // The 16-byte MD5 digest is a valid TripleDES key length, and assigning it overrides the
        // 192 set on the line above.
        tdes.Key = keyArray;
		tdes.Mode = CipherMode.CBC;
 		tdes.Padding = PaddingMode.PKCS7;
		return tdes;
	}
}
