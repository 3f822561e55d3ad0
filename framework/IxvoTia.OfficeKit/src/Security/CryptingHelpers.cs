using Mono.Security.Cryptography;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text;
using System.Threading.Tasks;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Security
{
	public static class CryptingHelpers
	{
		/// <summary>
		/// One SHA-1 instance shared by every hash call; CreateSHAHash(byte[]) locks on it because
		/// a single HashAlgorithm instance cannot serve several threads at once.
		/// </summary>
		private static SHA1Managed Hasher = new SHA1Managed();
		/// <summary>
		/// Hashed in place of an assembly name when CreateSHAHash(Assembly, …) finds no strong name
		/// and Source is null.
		/// </summary>
		private static string StandardName = "WinOfficePro5, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
		/// <summary>
		/// Plaintext chunk size for RSATransform; FinishAsymTransform also pads every decrypted
		/// block except the last back up to this size.
		/// </summary>
		private const int RSABlockSize = 64;

		/// <summary>
		/// Fills Length bytes by repeating Hash from its start. Example: a 20-byte digest and
		/// Length 32 give the digest followed by its first 12 bytes; a Length below Hash.Length
		/// just truncates. Each pass advances by at most Hash.Length, so Hash must be non-empty
		/// when Length is positive.
		/// </summary>
		public static byte[] CreateCryptoArray(byte[] Hash, int Length)
		{
			byte[] result = new byte[Length];
			int pos = 0;
			int thisLength = Math.Min(Length, Hash.Length);
			while (pos < Length)
			{
				Array.Copy(Hash, 0, result, pos, thisLength);
				pos += thisLength;
				thisLength = Math.Min(Length - pos, Hash.Length);
			}
			return result;
		}

		public static byte[] CreateCryptoArray(Assembly Source, int Length, bool IncludeVersion)
		{
			return CreateCryptoArray(CreateSHAHash(Source, IncludeVersion), Length);
		}

		public static byte[] CreateCryptoArray(String Source, int Length)
		{
			return CreateCryptoArray(CreateSHAHash(Source), Length);
		}

		/// <summary>
		/// Without a strong name the assembly's FullName (or StandardName for null) is hashed, and
		/// Salt is not applied. With one, IncludeVersion hashes the full StrongName text; otherwise
		/// only the name in parentheses plus the public key text is hashed, so the digest does not
		/// depend on the version.
		/// </summary>
		public static byte[] CreateSHAHash(Assembly Source, bool IncludeVersion, byte[] Salt)
		{
			AssemblyName tmp;

			StrongName name = FrameworkSecurityHelper.GetStrongName(Source, out tmp);

			if (name == null)
			{
				return CreateSHAHash(Source != null ? Source.FullName : StandardName);
			}
			else if (IncludeVersion)
			{
				return CreateSHAHash(name.ToString(), Salt);
			}
			else
			{
				return CreateSHAHash("(" + name.Name + ")" + name.PublicKey.ToString(), Salt);
			}
		}

		public static byte[] CreateSHAHash(Assembly Source, bool IncludeVersion)
		{
			return CreateSHAHash(Source, IncludeVersion, new byte[0]);
		}

		/// <summary>
		/// Strings are hashed as UTF-16 little-endian bytes (Encoding.Unicode) unless an encoding
		/// is passed in.
		/// </summary>
		public static byte[] CreateSHAHash(string Source, byte[] Salt)
		{
			return CreateSHAHash(Encoding.Unicode.GetBytes(Source), Salt);
		}

		public static byte[] CreateSHAHash(this string Source)
		{
			return CreateSHAHash(Encoding.Unicode.GetBytes(Source));
		}

		public static byte[] CreateSHAHash(string Source, Encoding StringEncoding, byte[] Salt)
		{
			return CreateSHAHash(StringEncoding.GetBytes(Source), Salt);
		}

		public static byte[] CreateSHAHash(string Source, Encoding StringEncoding)
		{
			return CreateSHAHash(StringEncoding.GetBytes(Source));
		}

		/// <summary>
		/// Salt is XORed into the leading bytes before hashing rather than appended; see AddSalt.
		/// </summary>
		public static byte[] CreateSHAHash(byte[] Source, byte[] Salt)
		{
			return CreateSHAHash(AddSalt(Source, Salt));
		}

		public static byte[] CreateSHAHash(this byte[] Source)
		{
			try
			{
				lock (Hasher)
				{
					return Hasher.ComputeHash(Source);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns a copy of Source whose first min(Source.Length, Salt.Length) bytes are XORed
		/// with Salt; surplus Salt bytes are ignored and the length always equals Source.Length.
		/// Example: {1,2,3} with salt {0xFF} gives {0xFE,2,3}.
		/// </summary>
		public static byte[] AddSalt(byte[] Source, byte[] Salt)
		{
			byte[] microResult = new byte[Source.Length];
			int length = Math.Min(Source.Length, Salt.Length);
			for (int i = 0; i < length; i++)
			{
				microResult[i] = (byte)(Source[i] ^ Salt[i]);
			}
			for (int i = length; i < Source.Length; i++)
			{
				microResult[i] = Source[i];
			}
			return microResult;
		}

		/// <summary>
		/// Output length rule for XOR: keep Source's length, or take the longer of the two inputs.
		/// </summary>
		public enum xor_mode
		{
			sourcelength,
			longerlength
		}
		/// <summary>
		/// Both inputs are indexed modulo their lengths, so an empty array paired with a non-empty
		/// one divides by zero; two empty arrays give an empty result.
		/// </summary>
		public static byte[] XOR(byte[] Source, byte[] XORValue, xor_mode mode)
		{
			int source_length = Source.Length;
			int xor_length = XORValue.Length;
			int length = Math.Max(source_length, xor_length);
			switch (mode)
			{
				// Result keeps Source's length and a longer XORValue wraps back onto it. Example:
				// 3-byte Source and 5-byte XORValue give s0^x0^x3, s1^x1^x4, s2^x2.
				case xor_mode.sourcelength:
					byte[] microResult = new byte[source_length];
					Source.CopyTo(microResult, 0);
					for (int i = 0; i < length; i++)
					{
						microResult[i % source_length] = (byte)(microResult[i % source_length] ^ XORValue[i % xor_length]);
					}
					return microResult;
				// Both inputs repeat cyclically up to the longer length. Example: 2-byte Source
				// and 5-byte XORValue give s0^x0, s1^x1, s0^x2, s1^x3, s0^x4.
				case xor_mode.longerlength:
					byte[] newResult = new byte[length];
					for (int i = 0; i < length; i++)
					{
						newResult[i] = (byte)(Source[i % source_length] ^ XORValue[i % xor_length]);
					}
					return newResult;
				default:
					throw new ArgumentException("Mode not supported!");
			}
		}

		/// <summary>
		/// Defaults to RNGCryptoServiceProvider; the generic overload accepts any
		/// RandomNumberGenerator with a parameterless constructor and creates a new instance per
		/// call.
		/// </summary>
		public static byte[] CreateRandomArray(int Length)
		{
			return CreateRandomArray<RNGCryptoServiceProvider>(Length);
		}

		public static byte[] CreateRandomArray<Generator>(int Length)
			where Generator : RandomNumberGenerator, new()
		{
			var Result = new byte[Length];
			new Generator().GetBytes(Result);
			return Result;
		}

		/// <summary>
		/// Random key of KeyLengthInBits, checked against Rijndael's legal sizes (128, 192 or 256),
		/// plus a random 16-byte IV matching the default 128-bit block.
		/// </summary>
		public static RijndaelManaged CreateAES(int KeyLengthInBits)
		{
			var result = new RijndaelManaged();
			if (!result.ValidKeySize(KeyLengthInBits))
			{
				throw new ArgumentException("Invalid Key Length");
			}
			var Key = CreateRandomArray(KeyLengthInBits / 8);
			var IV = CreateRandomArray(16);
			result.Padding = PaddingMode.PKCS7;
			result.Mode = CipherMode.CBC;
			// KeySize is set before Key because assigning KeySize discards the current key.
			result.KeySize = KeyLengthInBits;
			result.Key = Key;
			result.IV = IV;
			return result;
		}

		/// <summary>
		/// Rebuilds the cipher from the Key-then-IV serialization written by
		/// GetSymmetricKey(RijndaelManaged); the key size comes from the stored key's length and
		/// must be a legal Rijndael size.
		/// </summary>
		public static RijndaelManaged CreateAES(byte[] SymmetricKeyInfos)
		{
			int KeyLengthInBits;
			byte[] Key;
			byte[] IV;
			GetSymmetricKey(SymmetricKeyInfos, out KeyLengthInBits, out Key, out IV);
			var result = new RijndaelManaged();
			if (!result.ValidKeySize(KeyLengthInBits) || Key == null || IV == null || KeyLengthInBits != Key.Length * 8)
			{
				throw new ArgumentException("Invalid Key Length");
			}
			result.Padding = PaddingMode.PKCS7;
			result.Mode = CipherMode.CBC;
			result.KeySize = KeyLengthInBits;
			result.Key = Key;
			result.IV = IV;
			return result;
		}

		/// <summary>
		/// The whole input goes through the transform in one pass. FlushFinalBlock adds padding
		/// when encrypting and checks and strips it when decrypting. The buffer is read only
		/// afterwards, so the final block is included. A CryptographicException, such as bad
		/// padding from a wrong key, is traced and yields null; other exceptions propagate.
		/// </summary>
		public static byte[] Crypt(byte[] bInput, ICryptoTransform Crypter)
		{
			try
			{
				byte[] bytes;
				using (var csMemoryStream = new MemoryStream())
				{
					using (var csCryptoStream = new CryptoStream(csMemoryStream, Crypter, CryptoStreamMode.Write))
					{
						csCryptoStream.Write(bInput, 0, bInput.Length);
						csCryptoStream.FlushFinalBlock();
						bytes = csMemoryStream.ToArray();
						csCryptoStream.Close();
					}
					csMemoryStream.Close();
				}

				return bytes;
			}
			#region Exceptions
			catch (CryptographicException ex)
			{
				if (Loader.PublicTrace.TraceInfo)
					{ Trace.WriteLine(string.Format("A Cryptographic error occurred: {0}", ex.Message), "Crypting"); }
			}  // ignore encryption exceptions
			#endregion
			return null;
		}

		/// <summary>
		/// Null equals only null; otherwise lengths must match and bytes are compared in order,
		/// stopping at the first difference.
		/// </summary>
		public static bool ByteArraysEqual(this byte[] p1, byte[] p2)
		{
			if (p1 == null)
			{
				return p2 == null;
			}
			if (p2 == null)
			{
				return false;
			}
			if (p1.Length != p2.Length)
			{
				return false;
			}
			for (int i = 0; i < p1.Length; i++)
			{
				if (p1[i] != p2[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Inverse of GetPublicBytes for a public key only. A freshly generated RSAManaged key
		/// supplies arrays of the right sizes, then Exponent and Modulus are overwritten from
		/// PublicKeyBytes in that order. PublicKeyBytes must therefore match that key's exponent
		/// and modulus lengths; p = true throws.
		/// </summary>
		public static RSAParameters CreateRSAParameters(byte[] PublicKeyBytes, bool p)
		{
			if (p)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			var result = new Mono.Security.Cryptography.RSAManaged().ExportParameters(p);
			int pos = 0;
			Array.Copy(PublicKeyBytes, pos, result.Exponent, 0, result.Exponent.Length);
			Array.Copy(PublicKeyBytes, pos + result.Exponent.Length, result.Modulus, 0, result.Modulus.Length);
			return result;
		}

		/// <summary>
		/// Null or empty input returns null. The key is the SHA-1 of the UTF-16 password repeated
		/// to the key size: 32 bytes for RijndaelManaged's default 256-bit key, i.e. the 20-byte
		/// digest plus its first 12 bytes.
		/// </summary>
		public static string DeCryptString(string crypted, string password)
		{
			if (string.IsNullOrEmpty(crypted))
			{
				return null;
			}
			return DeCryptString(
				crypted,
				(aes) => { return CreateCryptoArray(password, aes.KeySize / 8); }
				);
		}
		/// <summary>
		/// Without an IV callback, the last IV-length bytes of the decoded Base64 (16 with the
		/// default block) are the IV and the rest is ciphertext, the layout CryptString writes.
		/// With a callback the whole blob is ciphertext. Returns null when decryption fails.
		/// </summary>
		public static string DeCryptString(string crypted, Func<SymmetricAlgorithm, byte[]> GetKeyCallback,
			Func<SymmetricAlgorithm, byte[]> GetIVCallback = null)
		{
			byte[] bytes = Convert.FromBase64String(crypted);
			using (var aes = new RijndaelManaged())
			{
				if (GetIVCallback != null) { aes.IV = GetIVCallback(aes); }
				else
				{
					var IV = bytes.Skip(bytes.Length - aes.IV.Length).ToArray();
					aes.IV = IV;
					var result = new byte[bytes.Length - IV.Length];
					Array.Copy(bytes, result, result.Length);
					bytes = result;
				}
				aes.Key = GetKeyCallback(aes);

				using (ICryptoTransform crypter = aes.CreateDecryptor())
				{
					var result = Crypt(bytes, crypter);
					return (result != null ? Encoding.Unicode.GetString(result) : null);
				}
			}
		}

		/// <summary>
		/// Same password-derived key as DeCryptString(string, string), so the two round-trip; null
		/// or empty input returns null.
		/// </summary>
		public static string CryptString(string input, string password)
		{
			if (string.IsNullOrEmpty(input))
			{
				return null;
			}
			return CryptString(
				input,
				(aes) => { return CreateCryptoArray(password, aes.KeySize / 8); }
				);
		}
		/// <summary>
		/// Without an IV callback the cipher's own random IV is used and appended after the
		/// ciphertext before Base64 encoding. With a callback nothing is appended, so the reader
		/// must supply the same IV callback.
		/// </summary>
		public static string CryptString(string input, Func<SymmetricAlgorithm, byte[]> GetKeyCallback,
			Func<SymmetricAlgorithm, byte[]> GetIVCallback = null)
		{
			bool appendIV = false;
			byte[] bytes = Encoding.Unicode.GetBytes(input);
			using (var aes = new RijndaelManaged())
			{
				if (GetIVCallback != null) { aes.IV = GetIVCallback(aes); }
				else{ appendIV = true; }
				aes.Key = GetKeyCallback(aes);

				using (ICryptoTransform crypter = aes.CreateEncryptor())
				{
					var result = Crypt(bytes, crypter);
					if (appendIV)
					{
						var tmpResult = new byte[result.Length + aes.IV.Length];
						result.CopyTo(tmpResult, 0);
						aes.IV.CopyTo(tmpResult, result.Length);
						result = tmpResult;
					}
					return Convert.ToBase64String(result);
				}
			}
		}

		/// <summary>
		/// Key material is companyKey XORed with salt, keeping companyKey's length, then repeated
		/// to the key size; e.g. a 16-byte companyKey is repeated twice to form 32 bytes. The IV is
		/// the first 16 bytes of SHA-1(salt). Because the IV comes from a callback, the blob holds
		/// only ciphertext.
		/// </summary>
		public static string GetConnectionStringFromBlob(string connectionStringBlob, byte[] companyKey, byte[] salt)
		{
			byte[] key = CryptingHelpers.XOR(companyKey, salt, CryptingHelpers.xor_mode.sourcelength);
			byte[] IVSource = CryptingHelpers.CreateSHAHash(salt);
			return CryptingHelpers.DeCryptString(connectionStringBlob,
				(aes) => { return CryptingHelpers.CreateCryptoArray(key, aes.KeySize / 8); },
				(aes) => { return CryptingHelpers.CreateCryptoArray(IVSource, aes.IV.Length); }
				);
		}

		public static string GetConnectionString(DataRow ConnectionRow, byte[] CompanyKey)
		{
			return GetConnectionString(ConnectionRow, ConnectionRow, CompanyKey);
		}

		/// <summary>
		/// Decrypts only when the ConStrEncrypted value is a boolean true; DBNull, false or any
		/// other value returns the ConnectionString column as stored. The salt is the byte[] in
		/// SaltRow's Helper column, and SaltRow may belong to a different table.
		/// </summary>
		public static string GetConnectionString(DataRow ConnectionRow, DataRow SaltRow, byte[] CompanyKey)
		{
			var table = ConnectionRow.Table;
			var connectionStringColumn = table.Columns["ConnectionString"];
			var connectionIsCryptedColumn = table.Columns["ConStrEncrypted"];
			string connectionStringBlob = ConnectionRow[connectionStringColumn] as string;
			object connectionIsCryptedValue = ConnectionRow[connectionIsCryptedColumn];
			if ((connectionIsCryptedValue is bool) && (bool)connectionIsCryptedValue)
			{
				var saltColumn = SaltRow.Table.Columns["Helper"];
				byte[] salt = SaltRow[saltColumn] as byte[];
				return CryptingHelpers.GetConnectionStringFromBlob(connectionStringBlob, CompanyKey, salt);
			}
			else
			{
				return connectionStringBlob;
			}
		}

		/// <summary>
		/// Inverse of GetConnectionStringFromBlob; the key and IV derivation must stay identical in
		/// both.
		/// </summary>
		public static string CreateConnectionStringBlob(string connectionString, byte[] companyKey, byte[] salt)
		{
			byte[] key = CryptingHelpers.XOR(companyKey, salt, CryptingHelpers.xor_mode.sourcelength);
			byte[] IVSource = CryptingHelpers.CreateSHAHash(salt);
			return CryptingHelpers.CryptString(connectionString,
				(aes) => { return CryptingHelpers.CreateCryptoArray(key, aes.KeySize / 8); },
				(aes) => { return CryptingHelpers.CreateCryptoArray(IVSource, aes.IV.Length); });
		}

		/// <summary>
		/// Exponent immediately followed by Modulus, with no length prefix; CreateRSAParameters and
		/// RSA2PHP split the bytes on that basis.
		/// </summary>
		public static byte[] GetPublicBytes(RSAParameters Params)
		{
			byte[] result = new byte[Params.Exponent.Length + Params.Modulus.Length];
			Array.Copy(Params.Exponent, result, Params.Exponent.Length);
			Array.Copy(Params.Modulus, 0, result, Params.Exponent.Length, Params.Modulus.Length);
			return result;
		}


		public enum AssymCryptDirection
		{
			decrypt,
			encrypt
		}

		private delegate byte[] TransformBlockHandler(byte[] data);
		/// <summary>
		/// Matches RSACryptoServiceProvider.Encrypt(byte[], bool), whose flag selects OAEP padding.
		/// </summary>
		public delegate byte[] TransformBytes(byte[] input, bool b);

		/// <summary>
		/// Private-key side: decrypt calls DecryptValue and encrypt calls PrivateKeyEncryptValue.
		/// The full parameters are exported once and re-imported before each block; RSATransform
		/// supplies the block framing.
		/// </summary>
		public static byte[] PrivateKeyTransform(Mono.Security.Cryptography.RSAManaged RSA, byte[] data, AssymCryptDirection direction)
		{
			var Params = RSA.ExportParameters(true);
			TransformBlockHandler Transform = null;
			if (direction == AssymCryptDirection.decrypt)
				Transform = (input) => { RSA.ImportParameters(Params); return RSA.DecryptValue(input); };
			else
				Transform = (input) => { RSA.ImportParameters(Params); return RSA.PrivateKeyEncryptValue(input); };
			return RSATransform(data, Transform, direction);
		}

		public static byte[] PublicKeyTransform(Mono.Security.Cryptography.RSAManaged RSA, byte[] data, AssymCryptDirection direction)
		{
			var Params = RSA.ExportParameters(false);
			TransformBlockHandler Transform = null;
			if (direction == AssymCryptDirection.decrypt)
				Transform = (input) => { RSA.ImportParameters(Params); return RSA.PublicKeyDecryptValue(input); };
			else
				Transform = (input) => { RSA.ImportParameters(Params); return RSA.EncryptValue(input); };
			return RSATransform(data, Transform, direction);
		}

		/// <summary>
		/// Encrypt layout: a 4-byte little-endian block count, then one length byte (low 8 bits)
		/// and the block bytes for each part. Size is the sum of block lengths, so the result has
		/// Size + count + 4 bytes. Each part is zeroed after copying.
		/// </summary>
		private static byte[] FinishAsymTransform(byte[][] Parts, int Size, AssymCryptDirection direction)
		{
			int pos = 0;
			if (direction == AssymCryptDirection.encrypt)
			{
				int i3 = Parts.Length;
				var Result = new byte[Size + i3 + 4];
				Result[0] = (byte)(i3 & 0xff);
				Result[1] = (byte)((i3 >> 8) & 0xff);
				Result[2] = (byte)((i3 >> 16) & 0xff);
				Result[3] = (byte)((i3 >> 24) & 0xff);
				pos = 4;
				foreach (var item in Parts)
				{
					Result[pos] = (byte)(item.Length & 0xff);
					Array.Copy(item, 0, Result, ++pos, item.Length);
					pos += item.Length;
					Array.Clear(item, 0, item.Length);
				}
				return Result;
			}
			else
			{
				// Every block except the last gets leading zeros up to RSABlockSize. The last
				// block's trailing byte holds the original chunk length and is not copied.
				var Result = new byte[Size];
				pos = 0;
				for (int i = 0; i < Parts.Length; i++)
				{
					var item = Parts[i];
					int i2 = RSABlockSize;
					int i3 = item.Length;
					if (i == Parts.Length - 1)
					{
						i2 = (int)item[item.Length - 1];
						i3 = item.Length - 1;
					}
					for (int i4 = 0; i4 < i2 - item.Length; i4++)
					{
						Result[pos++] = 0;
					}
					Array.Copy(item, 0, Result, pos, i3);
					pos += i3;
					Array.Clear(item, 0, item.Length);
				}
				return Result;
			}
		}

		/// <summary>
		/// Encrypt splits data into ceil(n/64) chunks: full 64-byte chunks, then the remaining
		/// bytes plus one byte holding their count. Example: 150 bytes give chunks of 64, 64 and 23
		/// (22 data bytes plus the value 22); 128 bytes give 64 and 65, the last ending in 64.
		/// Decrypt reads the count from the 4-byte header and walks length-prefixed blocks.
		/// </summary>
		private static byte[] RSATransform(byte[] data, TransformBlockHandler Transform, AssymCryptDirection direction)
		{
			int length = data.Length;
			int result_parts = 0;
			int start = 0;
			if (direction == AssymCryptDirection.encrypt)
			{
				result_parts = (int)Math.Ceiling((double)((float)data.Length / 64f));
			}
			else
			{
				if (data.Length < 4) { return new byte[0]; }
				result_parts |= ((byte)data[0]);
				result_parts |= ((byte)data[1] << 8);
				result_parts |= ((byte)data[2] << 16);
				result_parts |= ((byte)data[3] << 24);
				start = 4;
			}
			// The ratio between input length and part count must stay within 1000 either way.
			// Example: 300 bytes claiming 1,000,000 parts gives |2.48 − 6| > 3 and throws. A zero
			// or negative count, or empty input, produces infinity or NaN and is rejected too.
			double b = Math.Abs(Math.Log10(data.Length) - Math.Log10(result_parts));
			if (b > 3 || double.IsNaN(b)) { throw new InvalidDataException("Ergebnisdatenlänge konnte nicht ermittelt werden. Eingangsdaten ungültig!"); }
			var Result = new byte[result_parts][];
			int resultLen = 0;
			if (direction == AssymCryptDirection.decrypt)
			{
				int index = 0;
				int usedBlockSize = RSABlockSize;
				while (start < length)
				{
					byte part = data[start++];
					usedBlockSize = (int)part;
					var Part = new byte[(int)part];
					Array.Copy(data, start, Part, 0, Part.Length);
					Result[index] = Transform(Part);
					if (index < Result.Length - 1)
					{
						resultLen += RSABlockSize;
					}
					else
					{
						// Expected plaintext size counts 64 for each earlier part and, for the
						// last part, its trailing length byte.
						resultLen += Result[index][Result[index].Length - 1];
					}
					Array.Clear(Part, 0, Part.Length);
					index++;
					start += usedBlockSize;
				}
			}
			else
			{
				int index = 0;
				int usedBlockSize = RSABlockSize;
				while (start < length)
				{
					byte[] Part;
					if (index < Result.Length - 1)
					{
						Part = new byte[RSABlockSize];
						Array.Copy(data, start, Part, 0, Part.Length);
					}
					else
					{
						int bytesLeft = length - start;
						Part = new byte[bytesLeft + 1];
						Array.Copy(data, start, Part, 0, bytesLeft);
						Part[bytesLeft] = (byte)(bytesLeft & 0xff);
					}
					Result[index] = Transform(Part);
					resultLen += Result[index].Length;
					Array.Clear(Part, 0, Part.Length);
					index++;
					start += usedBlockSize;
				}
			}
			var result = FinishAsymTransform(Result, resultLen, direction);
			// Clears the jagged array's references; the block contents were already zeroed in
			// FinishAsymTransform.
			Array.Clear(Result, 0, Result.Length);
			return result;
		}

		/// <summary>
		/// Single-block encryption with the certificate's public key using PKCS#1 v1.5 padding
		/// (fOAEP false); the key must be an RSACryptoServiceProvider for the cast.
		/// </summary>
		public static byte[] RSA2PHP(int dwKeySize, X509Certificate2 Certificate, byte[] bytes)
		{
			var provider = (RSACryptoServiceProvider)Certificate.PublicKey.Key;
			return provider.Encrypt(bytes, false);
		}

		public static byte[] RSA2PHP(int dwKeySize, X509Certificate2 Certificate, ICryptoTransform Encrypter, string inputString)
		{
			byte[] inputBytes = Encoding.ASCII.GetBytes(inputString);
			byte[] encrypted = RSA2PHP(dwKeySize, Certificate, inputBytes);
			return encrypted;
		}

		/// <summary>
		/// The string is encoded as ASCII before encryption.
		/// </summary>
		public static byte[] RSA2PHP(int dwKeySize, string publickey, string inputString)
		{
			byte[] inputBytes = Encoding.ASCII.GetBytes(inputString);
			byte[] encrypted = RSA2PHP(dwKeySize, publickey, inputBytes);
			return encrypted;
		}

		public static byte[] RSA2PHP(int dwKeySize, string publickey, byte[] bytes)
		{
			using (var rsa1 = new RSACryptoServiceProviderManaged(dwKeySize))
			{
				using (var rsa2 = new RSACryptoServiceProvider(dwKeySize))
				{
					byte[] result = RSA2PHP(dwKeySize, publickey, bytes, rsa1.ImportParameters, rsa1.Encrypt);
					RSA2PHP(dwKeySize, publickey, bytes, rsa2.ImportParameters, rsa2.Encrypt);
					return result;
				}
			}
		}

		/// <summary>
		/// publickey is Base64 of the exponent followed by a dwKeySize/8-byte modulus, the
		/// GetPublicBytes layout. Everything before the last keysize bytes is the exponent.
		/// Example: 1024 bits and a 131-byte blob give a 3-byte exponent and a 128-byte modulus.
		/// </summary>
		public static byte[] RSA2PHP(int dwKeySize, string publickey, byte[] bytes,
			Action<RSAParameters> ImportParameters, TransformBytes Encrypt)
		{
			RSAParameters desParams = new RSAParameters();
			var keybytes = Convert.FromBase64String(publickey);
			var keysize = dwKeySize / 8;
			desParams.Exponent = new byte[keybytes.Length - keysize];
			Array.Copy(keybytes, desParams.Exponent, desParams.Exponent.Length);
			desParams.Modulus = new byte[keysize];
			Array.Copy(keybytes, desParams.Exponent.Length, desParams.Modulus, 0, keysize);
			ImportParameters(desParams);
			// The hash serves only to get SHA-1's digest size, 20. nLength is the OAEP-SHA1
			// plaintext limit, keysize − 2 − 40, e.g. 86 for a 1024-bit key.
			int hLength = System.Security.Cryptography.SHA1.Create().ComputeHash(bytes).Length;
			int nLength = keysize - 2 - 2 * hLength;
			int incount = bytes.Length;
			int partlen = incount / nLength;
			using (var ms = new MemoryStream())
			{
				// Runs incount / nLength + 1 passes. Example: 200 bytes at 86 give chunks of 86,
				// 86 and 28; 172 bytes give 86, 86 and an empty final chunk that is still
				// encrypted into a block.
				for (int i = 0; i <= partlen; i++)
				{
					var length = incount - nLength * i > nLength ? nLength : incount - nLength * i;
					byte[] tmp = new byte[length];
					Buffer.BlockCopy(bytes, nLength * i, tmp, 0, tmp.Length);
					byte[] encryptedData = Encrypt(tmp, true);
					// Each ciphertext block is byte-reversed before being appended.
					Array.Reverse(encryptedData);
					ms.Write(encryptedData, 0, encryptedData.Length);
				}
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Writes Key, then IV; the private overload reads them back in that order for
		/// CreateAES(byte[]).
		/// </summary>
		public static byte[] GetSymmetricKey(RijndaelManaged AES)
		{
			using (var SW = new SerializationWriter())
			{
				SW.Write(AES.Key);
				SW.Write(AES.IV);
				return SW.ToArray();
			}
		}

		private static void GetSymmetricKey(byte[] SymmetricKeyInfos, out int KeyLengthInBits, out byte[] Key, out byte[] IV)
		{
			using (var SR = new SerializationReader(SymmetricKeyInfos))
			{
				Key = SR.ReadByteArray();
				IV = SR.ReadByteArray();
				KeyLengthInBits = Key.Length * 8;
			}
		}

		/// <summary>
		/// Masks data with the 8 bytes of Date.ToBinary(), lowest byte first. ToBinary also encodes
		/// the DateTime Kind, so a mask matches only a date with equal ticks and Kind. Applying it
		/// twice with the same date restores the data.
		/// </summary>
		public static byte[] DateXOrBytes(this byte[] data, DateTime Date, xor_mode mode = xor_mode.sourcelength)
		{
			var code = Date.ToBinary();
			var pwd = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				pwd[i] = (byte)(code & 0xff);
				code >>= 8;
			}
			return XOR(data, pwd, mode);
		}

		/// <summary>
		/// Encrypts data with a fresh AES-256 key. That key's serialized Key and IV are
		/// RSA-encrypted with the private part of RSAParameters, then masked once per ValidDates
		/// entry. Output is an optimized count, each masked key, the ciphertext, then the optimized
		/// sum of those array lengths as a check value.
		/// </summary>
		public static byte[] CreateObfuscatedSignedArray(byte[] data, RSAParameters RSAParameters, DateTime[] ValidDates)
		{
			if (ValidDates == null || ValidDates.Length == 0)
			{
				throw new ArgumentException("ValidDates");
			}
			byte[] encData = null;
			byte[] encSymmetricKey = null;

			byte[][] encSymmetricKeys = new byte[ValidDates.Length][];
			byte[] symmetricKey;
			using (var AES = CryptingHelpers.CreateAES(256))
			{
				symmetricKey = GetSymmetricKey(AES);
				// Key wrapping and data encryption run in parallel; the per-date masking starts
				// only after encSymmetricKey is set. Both actions finish before AES is disposed.
				Parallel.Invoke(
					() =>
					{
						using (var RSA = new Mono.Security.Cryptography.RSAManaged())
						{
							RSA.ImportParameters(RSAParameters);
							encSymmetricKey = PrivateKeyTransform(
								RSA, symmetricKey, AssymCryptDirection.encrypt);
						}
						Parallel.For(0, ValidDates.Length, (i) =>
						{
							var Date = ValidDates[i];
							encSymmetricKeys[i] = encSymmetricKey.DateXOrBytes(Date);
						});
					}
					,
					() =>
					{
						using (ICryptoTransform Encrypter = AES.CreateEncryptor())
							encData = Crypt(data, Encrypter);
					}
					);
			}
			// encData is null when Crypt hit a CryptographicException.
			if (encData == null || encSymmetricKey == null || encSymmetricKeys == null || encSymmetricKeys.Length == 0)
			{
				throw new InvalidOperationException("Daten konnten nicht erstellt werden!");
			}
			int length = encData.Length;
			foreach (var item in encSymmetricKeys)
			{ length += item.Length; }
			byte[] res;
			using (var SW = new SerializationWriter())
			{
				SW.WriteOptimized(encSymmetricKeys.Length);
				for (int i = 0; i < encSymmetricKeys.Length; i++)
				{
					SW.Write(encSymmetricKeys[i]);
				}
				SW.Write(encData);
				SW.WriteOptimized(length);
				res = SW.ToArray();
			}
			return res;
		}

		public static byte[] ReadObfuscatedSignedArray(byte[] data, RSAParameters RSAParameters)
		{
			byte[] encData;
			byte[][] encSymmetricKeys;
			byte[] encDataObj;
			try
			{
				using (var SR = new SerializationReader(data))
				{
					int length = 0;
					int count = SR.ReadOptimizedInt32();
					encSymmetricKeys = new byte[count][];
					for (int i = 0; i < count; i++)
					{
						encSymmetricKeys[i] = SR.ReadByteArray();
						length += encSymmetricKeys[i].Length;
					}
					encData = SR.ReadByteArray();
					length += encData.Length;
					if (SR.ReadOptimizedInt32() != length)
					{
						throw new InvalidDataException("Gesamtlänge ist nicht korrekt!");
					}
				}
			}
			catch
			{
				throw new NoObfuscatedSignedArrayFormat();
			}
			encDataObj = null;
			try
			{
				for(int i = 0; i < encSymmetricKeys.Length; i++)
				{
					var res = DecodeObfuscatedDataWithencSymmetricKey(
						encData, encSymmetricKeys[i], RSAParameters);
					if(res != null)
					{
						encDataObj = res;
						break;
					}
				}
			}
			catch
			{
				throw new TimeoutException();
			}
			return encDataObj;
		}

		/// <summary>
		/// Unmasks with DateTime.Today, recovers the serialized AES key through the public key and
		/// decrypts data. Any exception or failed Crypt returns null, letting the caller try the
		/// next entry. A stopped loopState ends the work early.
		/// </summary>
		private static byte[] DecodeObfuscatedDataWithencSymmetricKey(byte[] data, 
			byte[] encSymmetricKey,
			RSAParameters RSAParameters,
			ParallelLoopState loopState = null)
		{
			if (loopState != null && loopState.IsStopped)
			{
				return null;
			}
			try
			{
				byte[] keyBytes;
				using (var RSA = new RSAManaged())
				{
					RSA.ImportParameters(RSAParameters);
					var xoredKey = encSymmetricKey.DateXOrBytes(DateTime.Today);
					keyBytes = PublicKeyTransform(RSA, xoredKey, AssymCryptDirection.decrypt);
				}
				if (loopState != null && loopState.IsStopped)
				{
					return null;
				}
				byte[] dataBytes;

				using (var AES = CryptingHelpers.CreateAES(keyBytes))
				{
					using (var Decrypter = AES.CreateDecryptor())
					{
						dataBytes = CryptingHelpers.Crypt(data, Decrypter);
					}
				}
				return dataBytes;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes all eight components in a fixed order, including the private fields D, DP, DQ,
		/// InverseQ, P and Q; CreateRSAParametersExt must read the same order.
		/// </summary>
		public static byte[] Serialize(this RSAParameters RSAParameters)
		{
			using (var SW = new SerializationWriter())
			{
				SW.Write(RSAParameters.D);
				SW.Write(RSAParameters.DP);
				SW.Write(RSAParameters.DQ);
				SW.Write(RSAParameters.Exponent);
				SW.Write(RSAParameters.InverseQ);
				SW.Write(RSAParameters.Modulus);
				SW.Write(RSAParameters.P);
				SW.Write(RSAParameters.Q);
				return SW.ToArray();
			}
		}

		public static RSAParameters CreateRSAParametersExt(byte[] serialization)
		{
			RSAParameters result = new RSAParameters();
			using (var SR = new SerializationReader(serialization))
			{
				result.D = SR.ReadByteArray();
				result.DP = SR.ReadByteArray();
				result.DQ = SR.ReadByteArray();
				result.Exponent = SR.ReadByteArray();
				result.InverseQ = SR.ReadByteArray();
				result.Modulus = SR.ReadByteArray();
				result.P = SR.ReadByteArray();
				result.Q = SR.ReadByteArray();
			}
			return result;
		}
	}
}
