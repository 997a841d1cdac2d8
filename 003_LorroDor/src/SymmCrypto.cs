/*
 * Wraps one .NET symmetric algorithm, either chosen by enum or passed in, and converts strings to
 * Base64 ciphertext and back. Encrypt URL-encodes the text, takes its ASCII bytes and writes them
 * through a CryptoStream into memory. Decrypt reverses each step in the opposite order and ends
 * with a URL decode. Key and IV are supplied on every call and set on the shared algorithm object,
 * so one instance can serve different keys.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web; 
using System.IO;

namespace LorroDor
{
	/// <summary>
	/// Symmetric cryptography machinery.  Supports the algorithms
	///    DES, RC2, Rijndael, TripleDES
	/// </summary>
	public class SymmCrypto
	{
		/// <summary>
		/// This is set once by a constructor and reused by every Encrypt and Decrypt call.
		/// </summary>
		private SymmetricAlgorithm mobjCryptoService;

		public enum SymmProvEnum : int
		{
			DES = 0,
			RC2 = 1,
			Rijndael = 2,
			TripleDES = 3
		}

		/// <summary>
		/// class constructor.  Instantiate a new cryptography provider.  In this 
		/// case, you MUST specify an algorithm to use.
		/// </summary>
		/// <param name="NetSelected">
		/// Type of encryption to use
		/// </param>
		public SymmCrypto(SymmProvEnum NetSelected)
		{
			// A value outside the four named cases matches no branch and leaves mobjCryptoService
			// null.
			switch (NetSelected)
			{
				case SymmProvEnum.DES:
					mobjCryptoService = new DESCryptoServiceProvider();
					break;
				case SymmProvEnum.RC2:
					mobjCryptoService = new RC2CryptoServiceProvider();
					break;
				case SymmProvEnum.Rijndael:
					mobjCryptoService = new RijndaelManaged();
					break;
				case SymmProvEnum.TripleDES:
					mobjCryptoService = new TripleDESCryptoServiceProvider();
					break;
			}
		}

		/// <summary>
		/// class constructor.  Instantiate a new cryptography provider.  In this 
		/// case, you MUST specify an algorithm to use.
		/// </summary>
		/// <param name="ServiceProvider">
		/// Your own Service Provider
		/// </param>
		public SymmCrypto(SymmetricAlgorithm ServiceProvider)
		{
			// The caller's algorithm object is kept as given, so its mode and padding settings
			// apply to both directions.
			mobjCryptoService = ServiceProvider;
		}

		// ''' <summary>
		// ''' Encrypt the given string using the specified key.
		// ''' </summary>
		// ''' <param name="Source">The text string to be encrpyted</param>
		// ''' <param name="key">The secret key to use to encrypt</param>
		// ''' <returns>The encrypted string formatted as a base64 encoded string</returns>
		public string Encrypt
			(string Source, byte[] key, byte[] IV) {
			// Get some encoding ready
			byte[] Buffer = ASCIIEncoding.ASCII.GetBytes (HttpUtility.UrlEncode(Source));
			MemoryStream ms = new MemoryStream ();
			// Key and IV must be sizes the algorithm accepts, for example a 16- or 24-byte key and
			// an 8-byte IV for TripleDES; otherwise the setters throw CryptographicException.
			mobjCryptoService.Key = key;
			mobjCryptoService.IV = IV;
			// create a Crypto Stream that transforms a stream using the encryption
			ICryptoTransform transform = mobjCryptoService.CreateEncryptor ();
			CryptoStream cs = new CryptoStream (ms, transform, CryptoStreamMode.Write);
			// write out encrypted content into MemoryStream
			cs.Write (Buffer, 0, Buffer.Length);
			// Writes the padded final block; without this call the last partial block would never
			// reach ms.
			cs.FlushFinalBlock ();
			// Get the buffer and return it as a base64 string
			byte[] buf = ms.GetBuffer ();
			// Only the written part of the buffer holds encrypted data
			int i = (int)ms.Length;
			return Convert.ToBase64String (buf, 0, i);
		}

		// ''' <summary>
		// ''' Decrypt the given string using the specified key.
		// ''' </summary>
		// ''' <param name="Source">The text string to be decrpyted</param>
		// ''' <param name="Key">The secret key to use to decrypt</param>
		// ''' <returns>The decrypted string.</returns>		
		public string Decrypt
			(string Source, byte[] Key, byte[] IV) {
			// Get some encoding ready
			byte[] Buffer = Convert.FromBase64String (Source);
			// should not dispose a memory stream because we need to return a string
			// after the memory stream would have been disposed
			MemoryStream ms = new MemoryStream (Buffer, 0, Buffer.Length);
			// These must be the same key and IV that Encrypt used; a mismatch usually fails with a
			// CryptographicException on padding or yields garbled text.
			mobjCryptoService.Key = Key;
			mobjCryptoService.IV = IV;
			// create a Crypto Stream that transforms a stream using the encryption
			ICryptoTransform transform = mobjCryptoService.CreateDecryptor ();
			CryptoStream cs = new CryptoStream (ms, transform, CryptoStreamMode.Read);
			// create a stream reader to query the stream
			StreamReader sr = new StreamReader (cs);
			// und retrieve the decrypted string
			string returnValue = sr.ReadToEnd ();
			// The plaintext was URL-encoded ASCII, so decoding it restores characters outside
			// ASCII and turns the "+" that encoding made from each space back into a space.
			return HttpUtility.UrlDecode(returnValue);
		}
	}
}
