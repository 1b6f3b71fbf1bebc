/*
 * Encrypts and decrypts strings with DES, carrying ciphertext as Base64 text. Both methods take
 * the key from the first eight characters of the key string and the IV from the shared Keys array,
 * so a string round-trips only when both calls use the same key prefix.
 */
using UnityEngine;

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
public class EncryptionManagement : MonoBehaviour
{
	public EncryptionManagement()
	{
	}
	/// <summary>
	/// Any exception is swallowed and the plaintext comes back unchanged, such as a key shorter
	/// than eight characters or one whose first eight characters encode to more than eight UTF-8
	/// bytes.
	/// </summary>
	public static string EncryptDES(string encryptString, string encryptKey)
	{
		try
		{
			byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
			byte[] rgbIV = Keys;
			byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
			DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			cStream.FlushFinalBlock();
			return Convert.ToBase64String(mStream.ToArray());
		}
		catch
		{
			return encryptString;
		}
	}
	//解密
	public static string DecryptDES(string decryptString, string decryptKey)
	{
		// Failures such as input that is not Base64 or a wrong key return the input text
		// unchanged.
		try
		{
			byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
			byte[] rgbIV = Keys;
			byte[] inputByteArray = Convert.FromBase64String(decryptString);
			DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			cStream.FlushFinalBlock();
			return Encoding.UTF8.GetString(mStream.ToArray());
		}
		catch
		{
			return decryptString;
		}
	}
	private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
}
