using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

/// <summary>
/// DES in CBC mode with an ASCII key and IV. The ciphertext is written as uppercase hex, two
/// characters per byte.
/// </summary>
public class DESTools
{
	/// <summary> 
	/// Encrypt DES
	/// </summary> 
	/// <param name="pToEncrypt">Plaintext to be encrypted</param> 
	/// <param name="sKey">Keywords encrypted using the key Provider 8-digit</param> 
	/// <returns> 
	/// Encrypted ciphertext
	/// </returns> 
	public static string DESEnCode2(string pToEncrypt,string sKey,string siv) 
	{ 
		DESCryptoServiceProvider des = new DESCryptoServiceProvider(); 
		byte[] inputByteArray = Encoding.GetEncoding("UTF-8").GetBytes(pToEncrypt); 
		des.Mode = System.Security.Cryptography.CipherMode.CBC;


		// DES takes exactly 8 bytes for both key and IV, so sKey and siv must be 8 ASCII
		// characters; other lengths throw.
		des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
		des.IV=ASCIIEncoding.ASCII.GetBytes(siv);
		

		System.IO.MemoryStream ms = new System.IO.MemoryStream();


		CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write); 
		cs.Write(inputByteArray, 0, inputByteArray.Length); 
		cs.FlushFinalBlock(); 
		StringBuilder ret = new StringBuilder(); 
		foreach (byte b in ms.ToArray()) 
		{ 
			// Example: byte 0x0A becomes "0A".
			ret.AppendFormat("{0:X2}", b); 
		} 
		return ret.ToString(); 
	} 
	/// <summary> 
	/// Decrypt DES
	/// </summary> 
	/// <param name="pToDecrypt">To be decrypted from the ciphertext</param> 
	/// <param name="sKey">Keywords decrypted using the key Provider 8-digit</param> 
	/// <returns> 
	/// Plaintext obtained from the decryption of ciphertext
	/// </returns> 
	public static string DESDeCode2(string pToDecrypt,string sKey,string siv) 
	{ 
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();


		des.Mode = System.Security.Cryptography.CipherMode.CBC;


		// Expects an even-length hex string. An odd trailing character is dropped by the integer
		// division, and a non-hex pair throws.
		byte[] inputByteArray = new byte[pToDecrypt.Length / 2]; 
		for (int x = 0; x < pToDecrypt.Length / 2; x++) 
		{ 
			int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16)); 
			inputByteArray[x] = (byte)i; 
		} 




		des.Key = ASCIIEncoding.ASCII.GetBytes(sKey); 
		des.IV = ASCIIEncoding.ASCII.GetBytes(siv); 
		System.IO.MemoryStream ms = new System.IO.MemoryStream(); 
		CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write); 
		cs.Write(inputByteArray, 0, inputByteArray.Length); 
		cs.FlushFinalBlock(); 
		return Encoding.Default.GetString(ms.ToArray());
	}
	//end inside class
}
