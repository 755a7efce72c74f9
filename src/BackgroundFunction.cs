using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helpers for the calls to the game's server: the nonce, timestamp and signature that sign a request
/// (the server hashes the same three strings and compares), and the AES encryption of the login
/// credentials (the server holds the same key and IV).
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
		return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(string.Concat(parts))));
	}

	//AES-128-CBC, PKCS7, Base64
	public static string EncryptAES(string text) {
		using (Aes aes = Aes.Create()) {
			aes.Key = Encoding.UTF8.GetBytes(aesKey);
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(aesIV)));
		}
	}
}
