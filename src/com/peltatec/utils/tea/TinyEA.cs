/*
 * Encrypts and decrypts byte data with the TEA block cipher, using a 128-bit key held as four
 * big-endian 32-bit words. encode zero-pads the input to a multiple of 8 bytes, runs each 8-byte
 * block through encipher and returns the ciphertext as uint words. decode turns those words, or
 * their bytes, back into plaintext through decipher. binToHex, hexToBin and getHex move ciphertext
 * between uint words and hex text. The padding count from the latest encode is kept in the
 * instance so the caller can trim decoded output.
 */
using System;
using System.Text;

namespace com.peltatec.utils.tea
{
    /// <summary>
    /// Tiny Encryption Algorithm (TEA) block cipher with a 128-bit key.
    /// </summary>
    public class TinyEA
    {
        public static void main (string[] args)
        {
        }

        /// <summary>
        /// Packs the 16 key bytes into four words, big-endian, so bytes 01 02 03 04 become
        /// 0x01020304 in _key[0]; the raw bytes are also kept for ToString.
        /// </summary>
        public TinyEA(byte[] key)
        {
            int kLen = key.Length;
            _key = new uint[4];
            if (kLen != 16)
                throw new ArgumentOutOfRangeException ("key", "TinyEA: Key is not 16 bytes: " + kLen);
            int ind = 0;
            for (int ii = 0; ii < kLen; ii += 4, ind++) {
                _key[ind] = ( (uint) key[ii] << 24)
                            | ( (key[ii + 1] & 0xFFu) << 16)
                            | ( (key[ii + 2] & 0xFFu) << 8)
                            |  (key[ii + 3] & 0xFFu);
            }
            _keyBytes = key;
        }

        /// <summary>
        /// Keeps the caller's array itself, not a copy, and leaves _keyBytes null, so ToString
        /// shows no key; encipher and decipher read _key[0] through _key[3], so it needs at least
        /// four words.
        /// </summary>
        public TinyEA (uint[] key)
        {
            _key = key;
        }

        public override string ToString()
        {
            return GetType().FullName + ": Tiny Encryption Algorithm (TEA)  key: " + (_keyBytes != null ? getHex(_keyBytes) : "");
        }

        /// <summary>
        /// Runs 32 rounds on one 64-bit block held as two words and writes the result back into v;
        /// encode depends on this in-place update and ignores the return value.
        /// </summary>
        private uint[] encipher(uint[] v)
        {
            uint y = v[0], z = v[1], sum = 0, delta = 0x9e3779b9;
            uint a = _key[0], b = _key[1], c = _key[2], d = _key[3];
            int n = 32;
            // Each round adds the delta to the running sum and then mixes z into y and y into z,
            // with key words a,b for y and c,d for z; uint arithmetic wraps mod 2^32.
            while (n-- > 0) {
                sum += delta;
                y += ( (z << 4) + a) ^ (z + sum) ^ ( (z >> 5) + b);
                z += ( (y << 4) + c) ^ (y + sum) ^ ( (y >> 5) + d);
            }
            v[0] = y;
            v[1] = z;
            return v;
        }

        /// <summary>
        /// Reverses encipher: the sum starts at 0xC6EF3720, which is the delta times 32 wrapped to
        /// 32 bits, the value encipher's sum ends on.
        /// </summary>
        private uint[] decipher(uint[] v)
        {
            uint y = v[0], z = v[1], sum = 0xC6EF3720, delta = 0x9e3779b9;
            uint a = _key[0], b = _key[1], c = _key[2], d = _key[3];
            int n = 32;
            // The steps run in the reverse order of encipher, z before y and the sum reduced last,
            // so each round undoes exactly one encipher round.
            while (n-- > 0) {
                z -= ( (y << 4) + c) ^ (y + sum) ^ ( (y >> 5) + d);
                y -= ( (z << 4) + a) ^ (z + sum) ^ ( (z >> 5) + b);
                sum -= delta;
            }
            v[0] = y;
            v[1] = z;
            return v;
        }

        /// <summary>
        /// Only the first count bytes of b are read. For count 13, 13 % 8 = 5, so _padding becomes
        /// 3 and a new 16-byte buffer is used whose last 3 bytes are zero; this gives 4 words, or 2
        /// blocks.
        /// </summary>
        public uint[] encode(byte[] b, int count)
        {
            int jj, ii;
            int bCt = count;
            byte[] bte = b;
            _padding = bCt % 8;  // 64-bit boundaries
            // When count is already a multiple of 8, _padding stays 0 and b is read in place
            // without a copy.
            if (_padding != 0) {
                _padding = (8 - (bCt % 8));  // 64-bit boundaries
                bte = new byte[bCt + _padding];
                Array.Copy (b, 0, bte, 0, bCt);
                bCt = bte.Length;
            }

            int int4Count = bCt / 4;     // 32-bit boundaries
            uint[] v = new uint[2];
            uint[] result = new uint[int4Count];
            // Each 8-byte block is read big-endian into two words, enciphered, and stored at the
            // next two result slots.
            for (ii = 0, jj = 0; ii < bCt; ii += 8, jj += 2) {
                v[0] = ( (uint) bte[ii] << 24) | ( (bte[ii + 1] & 0xFFu) << 16) | ( (bte[ii + 2] & 0xFFu) << 8)
                       | (bte[ii + 3] & 0xFFu);
                v[1] = ( (uint) bte[ii + 4] << 24) | ( (bte[ii + 5] & 0xFFu) << 16) | ( (bte[ii + 6] & 0xFFu) << 8)
                       | (bte[ii + 7] & 0xFFu);
                encipher(v);
                result[jj] = v[0];
                result[jj+1] = v[1];
            }
            return result;
        }

        /// <summary>
        /// Returns the pad length from the most recent encode on this instance; every encode
        /// overwrites it, and decode does not use it.
        /// </summary>
        public int padding()
        {
            return _padding;
        }

        /// <summary>
        /// Rebuilds count / 4 big-endian words from the bytes, two words per 8-byte block, then
        /// deciphers them through decode(uint[]).
        /// </summary>
        public byte[] decode(byte[] b, int count)
        {
            int ii, jj;
            int int4Count = count / 4;
            uint[] a = new uint[int4Count];

            for (ii = 0, jj = 0; ii < int4Count; ii += 2, jj += 8) {
                a[ii] = ( (uint) b[jj] << 24) | ( (b[jj + 1] & 0xFFu) << 16) | ( (b[jj + 2] & 0xFFu) << 8)
                        | (b[jj + 3] & 0xFFu);
                a[ii + 1] = ( (uint) b[jj + 4] << 24) | ( (b[jj + 5] & 0xFFu) << 16) |
                            ( (b[jj + 6] & 0xFFu) << 8)
                            | (b[jj + 7] & 0xFFu);
            }
            return decode(a);
        }

        /// <summary>
        /// Produces 4 bytes per word, including any zero bytes that encode added, so the caller
        /// strips padding() bytes from the end; blocks are taken two words at a time.
        /// </summary>
        public byte[] decode(uint[] b)
        {
            int len = b.Length;
            byte[] a = new byte[len * 4]; // length of result
            uint[] v = new uint[2];
            for (int ii = 0, jj = 0; ii < len; ii += 2, jj += 8) {
                v[0] = b[ii];
                v[1] = b[ii + 1];
                decipher(v);
                // The byte casts keep only the low 8 bits of each shift, which writes every word
                // back big-endian, the reverse of how encode packed it.
                a[jj + 0] = (byte) (v[0] >> 24);
                a[jj + 1] = (byte) (v[0] >> 16);
                a[jj + 2] = (byte) (v[0] >> 8);
                a[jj + 3] = (byte) (v[0]);

                a[jj + 4] = (byte) (v[1] >> 24);
                a[jj + 5] = (byte) (v[1] >> 16);
                a[jj + 6] = (byte) (v[1] >> 8);
                a[jj + 7] = (byte) (v[1]);
            }
            return a;
        }

        /// <summary>
        /// Needs whole 64-bit blocks, so an odd word count is rejected; each pair of words becomes
        /// 16 uppercase hex characters in big-endian order.
        /// </summary>
        public string binToHex(uint[] enc)
        {
            if (enc.Length % 2 == 1) {
                throw new ArgumentOutOfRangeException ("Odd number of ints found: " + enc.Length);
            }
            StringBuilder sb = new StringBuilder();
            byte[] b = new byte[8];
            for (int ii = 0; ii < enc.Length; ii += 2) {
                b[0] = (byte) (enc[ii] >> 24);
                b[1] = (byte) (enc[ii] >> 16);
                b[2] = (byte) (enc[ii] >> 8);
                b[3] = (byte) (enc[ii]);
                b[4] = (byte) (enc[ii + 1] >> 24);
                b[5] = (byte) (enc[ii + 1] >> 16);
                b[6] = (byte) (enc[ii + 1] >> 8);
                b[7] = (byte) (enc[ii + 1]);
                sb.Append (getHex(b));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads 8 hex characters per word and 2 per byte, high nibble first, so "0000000A" gives
        /// 10; upper- and lower-case letters map to the same values.
        /// </summary>
        public uint[] hexToBin(string hexStr)
        {
            int hLen = hexStr.Length;
            if (hLen %8 != 0)
                throw new ArgumentOutOfRangeException ("hexStr", "Hex string has incorrect length, required to be divisible by eight: "+ hLen);
            int ct = hLen / 8;   // number of 32 bit ints req
            uint[] result = new uint[ct];
            byte[] twobit = new byte[2];
            byte[] bits32 = new byte[4];

            int hi = 0;
            for (int ii = 0; ii < ct; ii++) {
                for (int kk = 0; kk < 4; kk++) {
                    for (int jj = 0; jj < 2; jj++) {
                        switch (hexStr[hi++]) {
                        case ':': break;
                        case ';': break;
                        case '<': break;
                        case '=': break;
                        case '>': break;
                        case '?': break;
                        case '@': break;
                        case '0':
                            twobit[jj] = 0;
                            break;
                        case '1':
                            twobit[jj] = 1;
                            break;
                        case '2':
                            twobit[jj] = 2;
                            break;
                        case '3':
                            twobit[jj] = 3;
                            break;
                        case '4':
                            twobit[jj] = 4;
                            break;
                        case '5':
                            twobit[jj] = 5;
                            break;
                        case '6':
                            twobit[jj] = 6;
                            break;
                        case '7':
                            twobit[jj] = 7;
                            break;
                        case '8':
                            twobit[jj] = 8;
                            break;
                        case '9':
                            twobit[jj] = 9;
                            break;
                        case 'A':
                            twobit[jj] = 10;
                            break;
                        case 'B':
                            twobit[jj] = 11;
                            break;
                        case 'C':
                            twobit[jj] = 12;
                            break;
                        case 'D':
                            twobit[jj] = 13;
                            break;
                        case 'E':
                            twobit[jj] = 14;
                            break;
                        case 'F':
                            twobit[jj] = 15;
                            break;
                        case 'a':
                            twobit[jj] = 10;
                            break;
                        case 'b':
                            twobit[jj] = 11;
                            break;
                        case 'c':
                            twobit[jj] = 12;
                            break;
                        case 'd':
                            twobit[jj] = 13;
                            break;
                        case 'e':
                            twobit[jj] = 14;
                            break;
                        case 'f':
                            twobit[jj] = 15;
                            break;
                        default: break;
                        }
                    }
                    // Combines the two nibbles into one byte, for example 3 and 12 give 0x3C.
                    bits32[kk] = (byte) ( (twobit[0] << 4) | twobit[1]);
                }
                result[ii] = ( (uint) bits32[0] << 24) |
                             ( (bits32[1] & 0xFFu) << 16) |
                             ( (bits32[2] & 0xFFu) << 8) |
                             (bits32[3] & 0xFFu);
            }
            return result;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits, high nibble first, so 0x3C becomes "3C";
        /// binToHex and ToString both depend on this format.
        /// </summary>
        public string getHex(byte[] b)
        {
            StringBuilder sb = new StringBuilder();
            for (int ii = 0; ii < b.Length; ii++) {
                int jm = (b[ii] >> 4) & 0xf;
                sb.Append (m_hex[jm]);
                jm = (b[ii] & 0xf);
                sb.Append (m_hex[jm]);
            }
            return sb.ToString();
        }

        private static readonly char[] m_hex = {
						'0','1','2','3','4','5','6','7',
                       '8','9','A','B','C','D','E','F'};

        private string padPlaintext (string str, char pc)
        {
            StringBuilder sb = new StringBuilder (str);
            int extraChars = sb.Length % 8;
            for (int ii = 0; ii < extraChars; ii++)
                sb.Append (pc);
            return sb.ToString();
        }

        private string padPlaintext (string str)
        {
            return padPlaintext (str, ' ');
        }

        /// <summary>
        /// Set by one of the two constructors and only read after that, by encipher and decipher.
        /// </summary>
        private uint[] _key;
        private byte[] _keyBytes;
        private int _padding;
    }

}
