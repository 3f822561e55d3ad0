/*
 * Encrypts data with an RSA public key entirely in managed code. Encrypt reads the modulus length,
 * pads the message either with OAEP (SHA-1, empty label) or with PKCS#1 v1.5, applies the raw RSA
 * operation and left-pads the result with zeros to the modulus length. The OAEP path builds its
 * masks with Mgf1 and applies them with Xor. ImportParameters sets the key that both the length
 * check and the encryption use.
 */
using System;
using System.Security.Cryptography;

namespace IxvoTia.OfficeKit.Security
{
    /// <summary>
    /// Verschlüsseln mit einem öffentlichen RSA-Schlüssel wie RSACryptoServiceProvider.Encrypt, aber
    /// ganz in verwaltetem Code (Mono.Security.Cryptography.RSAManaged): Auffüllen nach PKCS#1,
    /// wahlweise OAEP mit SHA-1 oder v1.5. Das Ergebnis ist so lang wie der Modulus.
    /// </summary>
    public sealed class RSACryptoServiceProviderManaged : IDisposable
    {
        private readonly Mono.Security.Cryptography.RSAManaged RSA;

        public RSACryptoServiceProviderManaged(int dwKeySize)
        {
            RSA = new Mono.Security.Cryptography.RSAManaged(dwKeySize);
        }

        public void ImportParameters(RSAParameters parameters)
        {
            RSA.ImportParameters(parameters);
        }

        /// <summary>
        /// Leading zero bytes are skipped but at least one byte is kept, so a 129-byte modulus
        /// starting with 0x00 gives 128.
        /// </summary>
        private int ModulusLength
        {
            get
            {
                var Modulus = RSA.ExportParameters(false).Modulus;
                int i = 0;
                while (i < Modulus.Length - 1 && Modulus[i] == 0)
                    i++;
                return Modulus.Length - i;
            }
        }

        public byte[] Encrypt(byte[] rgb, bool fOAEP)
        {
            if (rgb == null)
                throw new ArgumentNullException(nameof(rgb));
            int k = ModulusLength;
            byte[] EM = fOAEP ? EncodeOaep(rgb, k) : EncodePkcs1(rgb, k);
            byte[] C = RSA.EncryptValue(EM);
            var Result = new byte[k];
            // EncryptValue can return fewer than k bytes when the value has leading zeros, so the
            // copy right-aligns it to keep the output exactly k bytes long.
            Buffer.BlockCopy(C, 0, Result, k - C.Length, C.Length);
            return Result;
        }

        private static byte[] EncodePkcs1(byte[] M, int k)
        {
            // The 11 bytes are the two header bytes, the zero separator and at least eight padding
            // bytes.
            if (M.Length > k - 11)
                throw new CryptographicException("Die Daten sind für den Schlüssel zu lang.");
            var EM = new byte[k];
            EM[1] = 0x02;
            // With k = 128 and a 20-byte message, PS is 105 nonzero bytes at positions 2 to 106.
            // Byte 107 stays zero as the separator, and the message fills 108 to 127.
            var PS = new byte[k - M.Length - 3];
            using (var Rng = RandomNumberGenerator.Create())
                Rng.GetNonZeroBytes(PS);
            Buffer.BlockCopy(PS, 0, EM, 2, PS.Length);
            Buffer.BlockCopy(M, 0, EM, k - M.Length, M.Length);
            return EM;
        }

        private static byte[] EncodeOaep(byte[] M, int k)
        {
            using (var Sha1 = SHA1.Create())
            {
                int hLen = Sha1.HashSize / 8;
                // With SHA-1 hLen is 20, so a 128-byte key accepts at most 128 - 42 = 86 bytes.
                if (M.Length > k - 2 * hLen - 2)
                    throw new CryptographicException("Die Daten sind für den Schlüssel zu lang.");
                byte[] lHash = Sha1.ComputeHash(new byte[0]);
                var DB = new byte[k - hLen - 1];
                Buffer.BlockCopy(lHash, 0, DB, 0, hLen);
                // The zero bytes between lHash and this 0x01 are the OAEP padding string.
                DB[DB.Length - M.Length - 1] = 0x01;
                Buffer.BlockCopy(M, 0, DB, DB.Length - M.Length, M.Length);
                var Seed = new byte[hLen];
                using (var Rng = RandomNumberGenerator.Create())
                    Rng.GetBytes(Seed);
                Xor(DB, Mgf1(Sha1, Seed, DB.Length));
                Xor(Seed, Mgf1(Sha1, DB, hLen));
                var EM = new byte[k];
                Buffer.BlockCopy(Seed, 0, EM, 1, hLen);
                Buffer.BlockCopy(DB, 0, EM, 1 + hLen, DB.Length);
                return EM;
            }
        }

        private static byte[] Mgf1(HashAlgorithm Hash, byte[] Seed, int Length)
        {
            var Mask = new byte[Length];
            var Input = new byte[Seed.Length + 4];
            Buffer.BlockCopy(Seed, 0, Input, 0, Seed.Length);
            int Pos = 0;
            // The counter is appended big-endian and the hashes are concatenated. For Length 107
            // this takes six SHA-1 hashes, with only 7 bytes of the last one used.
            for (uint Counter = 0; Pos < Length; Counter++)
            {
                Input[Seed.Length] = (byte)(Counter >> 24);
                Input[Seed.Length + 1] = (byte)(Counter >> 16);
                Input[Seed.Length + 2] = (byte)(Counter >> 8);
                Input[Seed.Length + 3] = (byte)Counter;
                byte[] H = Hash.ComputeHash(Input);
                int n = Math.Min(H.Length, Length - Pos);
                Buffer.BlockCopy(H, 0, Mask, Pos, n);
                Pos += n;
            }
            return Mask;
        }

        /// <summary>
        /// Mask must be at least as long as Target; both callers request masks of exactly that
        /// length.
        /// </summary>
        private static void Xor(byte[] Target, byte[] Mask)
        {
            for (int i = 0; i < Target.Length; i++)
                Target[i] ^= Mask[i];
        }

        public void Dispose()
        {
            RSA.Dispose();
        }
    }
}
