/*
 * Raw RSA on byte arrays with System.Numerics.BigInteger. The key is either imported or, on first
 * use, created with the set key size. Each transform reads the key with EnsureKey, turns the
 * big-endian input into a non-negative number, and checks that it is below the modulus. It then
 * runs ModPow with e or d and returns big-endian bytes without leading zeros. Keys are copied on
 * import and export, so callers never share the internal arrays.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;

namespace Mono.Security.Cryptography
{
    /// <summary>
    /// RSA in verwaltetem Code mit den rohen Operationen, die CryptingHelpers für die signierten
    /// Datenpakete braucht: Verschlüsseln/Entschlüsseln mit dem öffentlichen wie mit dem privaten
    /// Schlüssel (value^e bzw. value^d mod n). Werte sind Big-Endian; Ergebnisse tragen keine
    /// führenden Nullen (RSATransform füllt die Blöcke selbst auf).
    /// </summary>
    public sealed class RSAManaged : RSA
    {
        /// <summary>
        /// Holds private copies of the key arrays. Dispose clears the D, P and Q arrays.
        /// </summary>
        private RSAParameters Parameters;
        private bool HasKey;
        private bool HasPrivateKey;

        public RSAManaged() : this(1024)
        {
        }

        public RSAManaged(int KeySize)
        {
            // The legal key sizes run from 384 to 16384 bits in steps of 8. The given size is
            // stored directly and only takes effect when a key is created.
            LegalKeySizesValue = new[] { new KeySizes(384, 16384, 8) };
            KeySizeValue = KeySize;
        }

        public override string KeyExchangeAlgorithm => "RSA-PKCS1-KeyEx";
        public override string SignatureAlgorithm => "http://www.w3.org/2000/09/xmldsig#rsa-sha1";

        /// <summary>
        /// Ohne importierten Schlüssel wird beim ersten Gebrauch einer der eingestellten Länge erzeugt.
        /// </summary>
        private void EnsureKey()
        {
            // An imported key, or one made earlier, is used as it is.
            if (HasKey)
                return;
            // The key is made by RSACryptoServiceProvider and imported with its private part, so
            // both public and private operations work afterwards.
            using (var Generator = new RSACryptoServiceProvider(KeySizeValue))
                ImportParameters(Generator.ExportParameters(true));
        }

        public override RSAParameters ExportParameters(bool includePrivateParameters)
        {
            EnsureKey();
            // Asking for private parameters of a public-only key fails, instead of returning
            // nulls.
            if (includePrivateParameters && !HasPrivateKey)
                throw new CryptographicException("Der private Schlüssel fehlt.");
            var Result = new RSAParameters
            {
                Exponent = (byte[])Parameters.Exponent.Clone(),
                Modulus = (byte[])Parameters.Modulus.Clone(),
            };
            if (includePrivateParameters)
            {
                Result.D = Copy(Parameters.D);
                Result.P = Copy(Parameters.P);
                Result.Q = Copy(Parameters.Q);
                Result.DP = Copy(Parameters.DP);
                Result.DQ = Copy(Parameters.DQ);
                Result.InverseQ = Copy(Parameters.InverseQ);
            }
            return Result;
        }

        public override void ImportParameters(RSAParameters parameters)
        {
            if (parameters.Exponent == null || parameters.Modulus == null)
                throw new CryptographicException("Exponent und Modulus werden benötigt.");
            Parameters = new RSAParameters
            {
                Exponent = (byte[])parameters.Exponent.Clone(),
                Modulus = (byte[])parameters.Modulus.Clone(),
                D = Copy(parameters.D),
                P = Copy(parameters.P),
                Q = Copy(parameters.Q),
                DP = Copy(parameters.DP),
                DQ = Copy(parameters.DQ),
                InverseQ = Copy(parameters.InverseQ),
            };
            HasKey = true;
            // The key counts as private only when D is present. P, Q and the CRT values are kept
            // but not used by Transform.
            HasPrivateKey = parameters.D != null;
            // The key size comes from the modulus length without leading zero bytes. For example,
            // 129 bytes starting with 0x00 give 128 × 8 = 1024 bits.
            KeySizeValue = Parameters.Modulus.SkipWhile(b => b == 0).Count() * 8;
        }

        /// <summary>value^e mod n.</summary>
        public override byte[] EncryptValue(byte[] rgb) => Transform(rgb, false);

        /// <summary>value^d mod n.</summary>
        public override byte[] DecryptValue(byte[] rgb) => Transform(rgb, true);

        /// <summary>value^d mod n: mit dem privaten Schlüssel verschlüsseln (signieren).</summary>
        public byte[] PrivateKeyEncryptValue(byte[] rgb) => Transform(rgb, true);

        /// <summary>value^e mod n: mit dem öffentlichen Schlüssel entschlüsseln (prüfen).</summary>
        public byte[] PublicKeyDecryptValue(byte[] rgb) => Transform(rgb, false);

        /// <summary>
        /// Private selects d (sign or decrypt), otherwise e (encrypt or verify). An empty input
        /// array is read as 0, and 0 is returned as the single byte 0x00.
        /// </summary>
        private byte[] Transform(byte[] Input, bool Private)
        {
            if (Input == null)
                throw new ArgumentNullException(nameof(Input));
            EnsureKey();
            if (Private && !HasPrivateKey)
                throw new CryptographicException("Der private Schlüssel fehlt.");
            BigInteger n = FromBigEndian(Parameters.Modulus);
            BigInteger Value = FromBigEndian(Input);
            // Inputs equal to or greater than n are rejected, because ModPow would reduce them and
            // the result would no longer match the input.
            if (Value >= n)
                throw new CryptographicException("Der Wert ist größer als der Modulus.");
            BigInteger Exponent = FromBigEndian(Private ? Parameters.D : Parameters.Exponent);
            return ToBigEndian(BigInteger.ModPow(Value, Exponent, n));
        }

        /// <summary>
        /// The bytes are reversed into little-endian order, as BigInteger expects. One extra zero
        /// byte keeps the number non-negative: {0x80} becomes {0x80, 0x00}, which reads as 128, not
        /// -128.
        /// </summary>
        private static BigInteger FromBigEndian(byte[] Bytes)
        {
            var Little = new byte[Bytes.Length + 1];
            for (int i = 0; i < Bytes.Length; i++)
                Little[i] = Bytes[Bytes.Length - 1 - i];
            return new BigInteger(Little);
        }

        /// <summary>
        /// ToByteArray may add a zero sign byte, and the loop removes it along with any leading
        /// zeros. For example, 128 gives {0x80, 0x00}, which is trimmed to a length of 1 and
        /// returned as {0x80}. At least one byte always remains.
        /// </summary>
        private static byte[] ToBigEndian(BigInteger Value)
        {
            byte[] Little = Value.ToByteArray();
            int Length = Little.Length;
            while (Length > 1 && Little[Length - 1] == 0)
                Length--;
            var Big = new byte[Length];
            for (int i = 0; i < Length; i++)
                Big[i] = Little[Length - 1 - i];
            return Big;
        }

        private static byte[] Copy(byte[] Bytes) => Bytes == null ? null : (byte[])Bytes.Clone();

        protected override void Dispose(bool disposing)
        {
            // The private key arrays are zeroed, and both flags are reset.
            if (Parameters.D != null) Array.Clear(Parameters.D, 0, Parameters.D.Length);
            if (Parameters.P != null) Array.Clear(Parameters.P, 0, Parameters.P.Length);
            if (Parameters.Q != null) Array.Clear(Parameters.Q, 0, Parameters.Q.Length);
            HasKey = HasPrivateKey = false;
            base.Dispose(disposing);
        }
    }
}
