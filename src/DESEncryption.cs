using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES (CBC, PKCS7) with the key and IV derived from the password by PBKDF2; UTF-8 text in, Base64 out.
/// </summary>
public class DESEncryption : IEncryption
{
	static readonly byte[] Salt = Encoding.UTF8.GetBytes ("DESEncryption.Salt");
	const int Iterations = 1000;

	public string Encrypt(string plainText, string password)
	{
		byte[] iv;
		using (DES des = Create (password, out iv))
		{
			byte[] data = Encoding.UTF8.GetBytes (plainText ?? string.Empty);
			return Convert.ToBase64String (des.EncryptCbc (data, iv));
		}
	}

	public bool TryDecrypt(string cipherText, string password, out string plainText)
	{
		plainText = string.Empty;
		try
		{
			byte[] iv;
			using (DES des = Create (password, out iv))
			{
				byte[] data = des.DecryptCbc (Convert.FromBase64String (cipherText), iv);
				// A wrong key that happens to pass the padding check rarely gives valid UTF-8.
				plainText = new UTF8Encoding (false, true).GetString (data);
				return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
		{
			return false;
		}
	}

	static DES Create(string password, out byte[] iv)
	{
		byte[] bytes = Rfc2898DeriveBytes.Pbkdf2 (Encoding.UTF8.GetBytes (password ?? string.Empty),
			Salt, Iterations, HashAlgorithmName.SHA256, 16);
		DES des = DES.Create ();
		des.Key = bytes.AsSpan (0, 8).ToArray ();
		iv = bytes.AsSpan (8, 8).ToArray ();
		return des;
	}
}
