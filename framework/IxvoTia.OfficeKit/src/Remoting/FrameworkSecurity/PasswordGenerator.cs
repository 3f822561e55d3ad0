/*
 * Generates random passwords and converts security codes between a base-32 character form and
 * big-endian byte arrays. GeneratePassword draws the required count of distinct characters from
 * each character group, fills the remainder from the combined set, then reorders them by
 * repeatedly picking and removing a random element. Every random choice goes through NextIndex,
 * which reads the one shared RandomNumberGenerator. SecurityCodeNumbers fills its
 * character-to-value table in the static constructor before any conversion runs. ToBytes takes its
 * output length from CalculateMinArraySize, and ToString reverses the packing by taking five bits
 * per character from the last byte backward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IxvoTia.OfficeKit.Remoting.FrameworkSecurity {
    /// <summary>
    /// Wird zur Generierung von Passwörtern verwendet, empfiehlt sich auch für andere Ereugnisse
    /// </summary>
    public static class PasswordGenerator {
        // Define supported password characters divided into groups.
        private const string digits = "1234567890";
        private const string LettersUpperCase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string LettersLowerCase = "abcdefghijklmnopqrstuvwxyz";
        private const string Special = "!?.,;:§$%&@#/|\\(){}[]<>+-*=_";
        /// <summary>
        /// The combined set supplies the characters beyond the per-group counts; it holds the same
        /// characters as the four groups, so a character drawn once from a group can appear again
        /// from here.
        /// </summary>
        private const string all = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!?.,;:§$%&@#/|\\(){}[]<>+-*=_";

        /// <summary>
        /// Shared by every random choice through NextIndex.
        /// </summary>
        private static readonly RandomNumberGenerator rnd = RandomNumberGenerator.Create();

        public static string GeneratePassword(int Length, int cntDigits, int cntUpper, int cntLower, int cntSpecial) {
            // Make sure that input parameters are valid.
            int all = Length - (cntDigits + cntUpper + cntLower + cntSpecial);
            // The remainder after the per-group counts: for example, Length 12 with counts 2, 2,
            // 2, 2 leaves 4 characters for the combined set, and a negative remainder means the
            // counts exceed Length.
            if (all < 0)
                throw new ArgumentException($"Length must be equal or bigger than the sum of all other counts");


            List<char> pass = new List<char>(Length);
            // Each group contributes exactly its count of distinct characters, so a count above
            // the group size (10 digits, 26 letters per case, 28 specials) throws from
            // GetRandomFromSource.
            pass.AddRange(GetRandomFromSource(cntDigits, PasswordGenerator.digits));
            pass.AddRange(GetRandomFromSource(cntUpper, PasswordGenerator.LettersUpperCase));
            pass.AddRange(GetRandomFromSource(cntLower, PasswordGenerator.LettersLowerCase));
            pass.AddRange(GetRandomFromSource(cntSpecial, PasswordGenerator.Special));


            // The remainder is also drawn without repeats, so it cannot exceed the 90 characters
            // of the combined set.
            pass.AddRange(GetRandomFromSource(all, PasswordGenerator.all));



            StringBuilder res = new StringBuilder();

            // Shuffles the group-ordered list by picking a random element and removing it; Remove
            // drops the first equal character, which is interchangeable with the one picked.
            while (pass.Count > 0) {
                char c = GetRandomFromSource(pass);
                pass.Remove(c);
                res.Append(c);
            }

            return res.ToString();
        }

        /// <summary>
        /// Picks count distinct characters by redrawing whenever a character is already taken; i
        /// only advances on a new character, so a count equal to Source.Length ends only after
        /// every character has been drawn.
        /// </summary>
        private static char[] GetRandomFromSource(int count, string Source) {
            if (count > Source.Length)
                throw new ArgumentException($"count muss kleiner sein als {nameof(Source)}.{nameof(Source.Length)}");
            char[] src = Source.ToCharArray();
            List<char> res = new List<char>();

            char c;

            for (int i = 0; i < count;) {
                c = GetRandomFromSource(src);
                if (res.Contains(c))
                    continue;
                res.Add(c);
                i++;
            }
            return res.ToArray();
        }

        private static char GetRandomFromSource(System.Collections.Generic.IList<char> Source) {
            int idx = NextIndex(Source.Count);
            return Source[idx];
        }

        /// <summary>
        /// Returns a uniform index in [0, maxExclusive) by rejection sampling: limit is the largest
        /// multiple of maxExclusive not above uint.MaxValue (4294967290 for 10), and raw values at
        /// or above it are redrawn so that the final modulo favours no index.
        /// </summary>
        private static int NextIndex(int maxExclusive) {
            byte[] buffer = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxExclusive);
            uint value;
            do {
                rnd.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)maxExclusive);
        }
    }

    /// <summary>
    /// Diese Zahlenweise wird aus dem Kindergarteneintritt verwendet, bei dem eine diese Nummer für die öffentlichen Informationen des Kindes vorhanden ist
    /// </summary>
    /// <remarks>
    /// [Historisch gewachsen - nicht veränderbar]
    /// 
    /// besonders von interesse Oktober 2017
    /// </remarks>
    public static class SecurityCodeNumbers {
        private static Dictionary<char, byte> Char2Value = new Dictionary<char, byte>(32);
        /// <summary>
        /// The 32 output characters, indexed by 5-bit value; I, O, Y and Z are not among them.
        /// </summary>
        private static char[] Value2Char = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X' };

        public static bool IsValid(char Digit) => Char2Value.ContainsKey(Digit);

        static SecurityCodeNumbers() {
            for (byte i = 0; i < Value2Char.Length; i++) {
                Char2Value.Add(Value2Char[i], i);
            }
            //ambigous chars
            Char2Value.Add('I', 1);//equal to 0x01
            Char2Value.Add('O', 0);//equal to 0x00
        }

        /// <summary>
        /// Berechnet, wieviele Bytes benötigt werden um das Array darzustellen
        /// </summary>
        /// <param name="SecurityCodeString"></param>
        /// <param name="ResultSize">Minimale Anzahl von Bytes, die für die Darstellung der <see cref="SecurityCodeString"/> in Bytes erforderlich ist</param>
        /// <param name="BitOverlap">Anzahl der führenden Nullen des <see cref="ResultSize"/> Ergebnisses</param>
        public static void CalculateMinArraySize(string SecurityCodeString, out int ResultSize, out int BitOverlap, out bool OverlapIsZero) {

            // Empty input needs no bytes. Otherwise each character holds 5 bits, and an unknown
            // first character, lowercase included, throws KeyNotFoundException at the dictionary
            // lookup.
            if (string.IsNullOrEmpty(SecurityCodeString)) {
                ResultSize = 0;
                BitOverlap = 0;
                OverlapIsZero = false;
                return;
            }
            //First Char
            byte FirstValue = Char2Value[SecurityCodeString[0]];
            //Bits needed
            long BitsNeeded = SecurityCodeString.Length * 5;
            //Wieviele Bits werden überlappen benötigt
            BitOverlap = (int)(BitsNeeded % 8);
            ResultSize = 0;

            // A leading '0' or 'O' is rejected here; ToBytes strips leading '0' characters before
            // calling.
            if (FirstValue == 0) {
                throw new ArgumentException("Führende Nullen sind nicht erlaubt");
            }
            // BitOverlap is how many bits of the top byte the packed characters use. If those bits
            // lie inside the first character and are zero, one byte fewer suffices: "10" has 10
            // bits, overlap 2 and 1 >> 3 is 0, giving 1 byte, while "W0" (W is 30) has 30 >> 3
            // equal to 3, giving 2 bytes.
            if (BitOverlap > 5) {
                OverlapIsZero = false;
            } else {
                if ((FirstValue >> (5 - BitOverlap)) == 0) {
                    OverlapIsZero = true;
                } else {
                    OverlapIsZero = false;
                }
            }

            if (OverlapIsZero) {
                ResultSize = (int)Math.Floor((float)BitsNeeded / 8);
            } else {
                ResultSize = (int)Math.Ceiling((float)BitsNeeded / 8);
            }
        }

        /// <summary>
        /// Erstellt ein Byte array mit der kürzestmöglichen Länge
        /// </summary>
        public static byte[] ToShortestByteArray(string SecurityCodeString) => ToBytes(SecurityCodeString, -1);

        /// <summary>
        /// Wandelt die Zeichenkette <see cref="SecurityCodeString"/> in ein byte array um
        /// </summary>
        /// <param name="SecurityCodeString"></param>
        /// <param name="ExpectedLength">-1 wenn kürzest möglich</param>
        /// <returns></returns>
        public static byte[] ToBytes(string SecurityCodeString, int ExpectedLength) {
            //Null entfernen
            SecurityCodeString = RemoveLeadingZeros(SecurityCodeString);

            // Input that was empty or all '0' becomes a zero-filled array of ExpectedLength, or an
            // empty array for -1.
            if (string.IsNullOrEmpty(SecurityCodeString)) {
                return new byte[ExpectedLength == -1 ? 0 : ExpectedLength];
            }

            int resultSize, bitoverlap;
            bool overlapIsZero;

            CalculateMinArraySize(SecurityCodeString, out resultSize, out bitoverlap, out overlapIsZero);

            // When the top partial byte is dropped, its bits are known to be zero, so the final
            // flush below skips them.
            int NullToFill = overlapIsZero ? bitoverlap : 0;

            if (ExpectedLength != -1 && ExpectedLength < resultSize) {
                throw new ArgumentException("SecurityCodeString does not fit into ByteArray of ExpectedLength");
            }

            // Zero bytes placed before the value so that a shorter result is right-aligned in an
            // array of ExpectedLength.
            int FillToExpectedSize = (ExpectedLength == -1 ? 0 : ExpectedLength - resultSize);

            byte[] Result = new byte[ExpectedLength == -1 ? resultSize : ExpectedLength];
            if (Result.Length == 0) return Result;
            for (int i = 0; i < FillToExpectedSize; i++) {
                Result[i] = 0;
            }

            ushort current = 0;
            ushort added = 0;
            int ResultIndex = resultSize - 1;

            int CharIndex = SecurityCodeString.Length;
            //Groß little endian
            while (CharIndex-- > 0) {
                // Packs from the last character backward: each value is shifted above the pending
                // bits, and each full byte is written from the end of the result, so the output is
                // big-endian. For "W0", '0' leaves 5 pending bits; 'W' then makes current 960 with
                // 10 bits, 0xC0 goes to the last slot, and 3 stays pending.
                current |= (ushort)((Char2Value[SecurityCodeString[CharIndex]] << added) & 0xffff);
                added += 5;
                if (added >= 8) {
                    Result[FillToExpectedSize + ResultIndex] = (byte)(current & 0xff);
                    added = (ushort)(added % 8);
                    ResultIndex--;
                    current >>= 8;
                }
            }


            // Writes leftover bits only when they exceed the known-zero overlap. For "W0" the
            // pending 3 becomes the first byte, giving {0x03, 0xC0}; for "10" the 2 leftover bits
            // equal NullToFill, so the single byte 0x20 stands.
            if (added > NullToFill && ResultIndex >= 0) {
                Result[FillToExpectedSize] = (byte)(current & 0xff);
            }

            return Result;
        }

        /// <inheritdoc cref="ToString(byte[])"/>
        /// <param name="ExpectedLength">The Expected Length of the string without leading null after the security code conversion</param>
        public static string ToString(byte[] SecurityCodeBytes, int ExpectedLength) {
            // Pads the shortest form on the left with '0'; since '0' has value 0 and ToBytes
            // strips leading zeros, the padded string decodes to the same bytes.
            string ShortestResult = ToString(SecurityCodeBytes);
            if (ExpectedLength < ShortestResult.Length) throw new ArgumentException("ExpectedLength ist zu kurz für das Ergebnis der Operation");
            return ShortestResult.PadLeft(ExpectedLength, '0');
        }

        /// <summary>
        /// Wandelt ein Byte array in einen String um
        /// </summary>
        public static string ToString(byte[] SecurityCodeBytes) {
            // Null or empty input gives an empty string.
            if (SecurityCodeBytes == null || SecurityCodeBytes.Length == 0) {
                return string.Empty;
            }

            //Berechne wieviele Zeichen man ausgeben muss
            long BitsNeeded = SecurityCodeBytes.Length * 8;

            //Wieviele Bits werden überlappen benötigt
            int bitoverlap = (int)(BitsNeeded % 5);

            //Gibt es am Anfang Nullen?
            byte FirstValue = SecurityCodeBytes[0];
            int CharSize = 0;
            // Chooses between the floor and the ceiling of bits/5 from the first byte: for {0x20}
            // there are 8 bits, overlap 3 and 0x20 >> 2 is 8, so 2 characters.
            if ((FirstValue >> (5 - bitoverlap)) == 0) {
                CharSize = (int)Math.Floor((float)BitsNeeded / 5);
            } else {
                CharSize = (int)Math.Ceiling((float)BitsNeeded / 5);
            }

            char[] Result = new char[CharSize];
            if (Result.Length == 0) return string.Empty;
            ushort current = 0;
            ushort added = 0;
            int CharIndex = Result.Length - 1;
            int ByteIndex = SecurityCodeBytes.Length;
            //Groß little endian
            while (ByteIndex-- > 0) {
                // Takes bytes from the last one backward and emits a character for every 5
                // accumulated bits, filling Result from its end. For {0x20} this writes '0' and
                // keeps 3 bits of value 1, which the step below writes as '1', giving "10".
                current |= (ushort)(SecurityCodeBytes[ByteIndex] << added);
                added += 8;
                while (added >= 5) {
                    Result[CharIndex--] = Value2Char[current & 0x1f];
                    added -= 5;
                    current >>= 5;
                }
            }
            // The output can still start with '0': {0x03, 0xC0} fills all 3 slots as "0W0" and
            // leaves CharIndex at -1, so the leftover zero bit is not written.
            if (added != 0 && CharIndex >= 0) {
                Result[CharIndex] = Value2Char[current & 0x1f];
            }

            return new string(Result);
        }

        /// <summary>
        /// Entfernt alle führenden Nullen
        /// </summary>
        /// <param name="SecurityCodeString"></param>
        /// <returns></returns>
        public static string RemoveLeadingZeros(string SecurityCodeString) {
            // Null and empty come back unchanged. Only '0' counts as a zero here, not its alias
            // 'O', and a string made only of zeros becomes empty.
            if (string.IsNullOrEmpty(SecurityCodeString)) {
                return SecurityCodeString;
            }

            int idx = 0;
            while (idx < SecurityCodeString.Length && SecurityCodeString[idx] == '0') {
                idx++;
            }

            if (idx < SecurityCodeString.Length) {
                return SecurityCodeString.Substring(idx);
            } else {
                return string.Empty;
            }
        }


    }//SecurityCodeNumbers
}
