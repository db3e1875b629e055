/*
 * Compresses bytes with raw Deflate and expands them back into a string. It also encrypts and
 * decrypts strings with Rijndael, using a key and IV that the caller supplies. Expand reverses
 * Compress only while the output fits its fixed buffer. Encrypt turns bytes into Base64 text
 * before encrypting, so DecryptStringFromBytes on its result returns that Base64 string, not the
 * original bytes.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// Encryption, decryption, compression and decompression helpers
	/// </summary>
	public static class EHelper
	{
		static private int _bufferSizeInBytes = 0x7D000; // 512,000 bytes (0.48MB)

		public static byte[] Compress(byte[] inBuffer)
		{
			using (MemoryStream outBuffer = new MemoryStream())
			{
				// The DeflateStream must be disposed before ToArray so its final block is flushed
				// into outBuffer. Reading the buffer inside this using block would lose trailing
				// data.
				using (DeflateStream gzip = new DeflateStream(outBuffer, CompressionMode.Compress))
				{
					gzip.Write(inBuffer, 0, inBuffer.Length);
				}
				return outBuffer.ToArray();
			}
		}

		public static byte[] Compress(string inputString, Encoding encoding)
		{
			// The same encoding must be passed to Expand to get the text back.
			return Compress(encoding.GetBytes(inputString));
		}

		/// <summary>
		/// Reads into a fixed buffer until it is full or the data ends. Output beyond 512,000
		/// bytes is not included in the result.
		/// </summary>
		public static string Expand(byte[] input, Encoding encoding)
		{
			using (MemoryStream inBuffer = new MemoryStream(input))
			using (DeflateStream sr = new DeflateStream(inBuffer, CompressionMode.Decompress))
			{

				byte[] buffer = new byte[_bufferSizeInBytes];
				int readBytes = 0;
				int n;
				// Read may return fewer bytes than requested, so the loop keeps filling from
				// readBytes until Read returns 0 or the buffer is full. For example, 600,000
				// decompressed bytes stop at 512,000.
				while (readBytes < buffer.Length && (n = sr.Read(buffer, readBytes, buffer.Length - readBytes)) > 0)
					readBytes += n;

				// Only the first readBytes bytes are decoded, so unused zero bytes at the end of
				// the buffer never appear in the string.
				return encoding.GetString(buffer, 0, readBytes);
			}
		}

		public static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
		{
			// Empty text is rejected as well as null, so an empty string cannot be encrypted.
			if (plainText == null || plainText.Length <= 0)
				throw new ArgumentException("Invalid plain text");
			if (Key == null || Key.Length == 0)
				throw new ArgumentException("Invalid key");
			if (IV == null || IV.Length == 0)
				throw new ArgumentException("Invalid IV");

			byte[] encrypted;

			using (RijndaelManaged rijAlg = new RijndaelManaged())
			{
				rijAlg.Key = Key;
				rijAlg.IV = IV;

				ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

				using (MemoryStream msEncrypt = new MemoryStream())
				{
					using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					{
						// Disposing the writer flushes it and closes the CryptoStream, which
						// writes the final padded block. That must happen before ToArray, and
						// ToArray still works on the closed MemoryStream.
						using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
						{
							swEncrypt.Write(plainText);
						}
						encrypted = msEncrypt.ToArray();
					}
				}

			}
			return encrypted;
		}

		public static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
		{
			if (cipherText == null || cipherText.Length == 0)
				throw new ArgumentException("Invalid cipherText");

			if (Key == null || Key.Length == 0)
				throw new ArgumentException("Invalid key");

			if (IV == null || IV.Length == 0)
				throw new ArgumentException("Invalid IV");

			string plaintext = null;

			using (RijndaelManaged rijAlg = new RijndaelManaged())
			{
				rijAlg.Key = Key;
				rijAlg.IV = IV;

				ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

				using (MemoryStream msDecrypt = new MemoryStream(cipherText))
				using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
				using (StreamReader srDecrypt = new StreamReader(csDecrypt))
				{
					// The StreamReader reads UTF-8 unless it finds a byte order mark, which
					// matches the StreamWriter default used in EncryptStringToBytes.
					plaintext = srDecrypt.ReadToEnd();
				}
			}
			return plaintext;
		}

		public static byte[] Encrypt(byte[] bytes, byte[] key, byte[] IV)
		{
			return EncryptStringToBytes(Convert.ToBase64String(bytes), key, IV);
		}
	}
}
