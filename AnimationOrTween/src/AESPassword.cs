/*
 * Encrypts and decrypts strings with AES (Rijndael) in CBC mode with PKCS7 padding, carrying the
 * ciphertext as Base64 text, and separately percent-encodes every UTF-8 byte of a string. Encrypt
 * and Decrypt share the same default key and IV strings, which match the two constants, so text
 * encrypted with the defaults decrypts only with those same defaults.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class AESPassword
{
	public const string keyt = "REPLACE_KEY_16CH";

	public const string iv = "1234567812345678";

	public static string Encrypt(string toEncrypt, string key = "REPLACE_KEY_16CH", string iv = "1234567812345678")
	{
		// Key and IV are the UTF-8 bytes of the strings, so the key must encode to 16, 24 or 32
		// bytes and the IV to 16 bytes, or setting them throws.
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
		byte[] plainBytes = Encoding.UTF8.GetBytes(toEncrypt);
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		rijndaelManaged.Key = keyBytes;
		rijndaelManaged.IV = ivBytes;
		rijndaelManaged.Mode = CipherMode.CBC;
		rijndaelManaged.Padding = PaddingMode.PKCS7;
		ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor();
		byte[] cipherBytes = cryptoTransform.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
		return Convert.ToBase64String(cipherBytes, 0, cipherBytes.Length);
	}

	public static string Decrypt(string toDecrypt, string key = "REPLACE_KEY_16CH", string iv = "1234567812345678")
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
		// Invalid Base64 throws FormatException here; a wrong key or IV usually shows up as a
		// padding error from TransformFinalBlock.
		byte[] cipherBytes = Convert.FromBase64String(toDecrypt);
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		rijndaelManaged.Key = keyBytes;
		rijndaelManaged.IV = ivBytes;
		rijndaelManaged.Mode = CipherMode.CBC;
		rijndaelManaged.Padding = PaddingMode.PKCS7;
		ICryptoTransform cryptoTransform = rijndaelManaged.CreateDecryptor();
		byte[] plainBytes = cryptoTransform.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
		return Encoding.UTF8.GetString(plainBytes);
	}

	public static string UrlEncode(string str)
	{
		StringBuilder stringBuilder = new StringBuilder();
		byte[] bytes = Encoding.UTF8.GetBytes(str);
		for (int i = 0; i < bytes.Length; i++)
		{
			// Escapes every byte, letters and digits included, as lowercase two-digit hex: "A"
			// gives "%41" and byte 10 gives "%0a".
			stringBuilder.Append("%" + Convert.ToString(bytes[i], 16).PadLeft(2, '0'));
		}
		return stringBuilder.ToString();
	}
}
