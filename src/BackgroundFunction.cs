using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helpers for the calls to the game's server: the nonce, timestamp and signature that sign a request
/// (the server hashes the same three strings and compares), and the AES encryption of the login
/// credentials (the server holds the same key and IV) and of the password kept for logging in again.
/// </summary>
public static class BackgroundFunction {
	const string aesKey = "Nl7sPorTs#Key016";
	const string aesIV = "Nl7sPorTs#Iv0016";

	public static string CreateRandomString() {
		return Guid.NewGuid().ToString("N");
	}

	//Unix time in seconds
	public static long CreateTimestamp() {
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	//SHA1 of the three strings sorted and joined, lower-case hex
	public static string CreateSignature(string token, string nonce, string timestamp) {
		string[] parts = { token, nonce, timestamp };
		Array.Sort(parts, string.CompareOrdinal);
		byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(string.Concat(parts)));
		return BitConverter.ToString(hash).Replace("-", "").ToLower();
	}

	//AES-128-CBC, PKCS7, Base64
	public static string EncryptAES(string text) {
		using (Aes aes = Aes.Create()) {
			byte[] data = Encoding.UTF8.GetBytes(text);
			ICryptoTransform encryptor = aes.CreateEncryptor(Encoding.UTF8.GetBytes(aesKey), Encoding.UTF8.GetBytes(aesIV));
			return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
		}
	}

	//the text EncryptAES was given; an empty string stays empty, and one an older build kept in plain text comes back as it is
	public static string DecryptAES(string text) {
		using (Aes aes = Aes.Create()) {
			try {
				byte[] data = Convert.FromBase64String(text);
				ICryptoTransform decryptor = aes.CreateDecryptor(Encoding.UTF8.GetBytes(aesKey), Encoding.UTF8.GetBytes(aesIV));
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
			} catch (FormatException) {
				return text;
			} catch (CryptographicException) {
				return text;
			}
		}
	}
}
