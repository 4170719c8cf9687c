/*
 * Verifies RSA signatures over UTF-8 text with SHA-256 against an embedded public key, hashes
 * strings with SHA-256 into lowercase hex, and checks a file's MD5 digest against an expected hex
 * string. The static constructor decodes the key once into shared RSA parameters, and each Verify
 * call imports them into a new provider that it disposes afterwards. GetHash and CalculateMD5 both
 * produce lowercase hex with no separators, so their results compare directly with strings built
 * the same way.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RalroRa
{
    internal static class Cryptography
    {
        private const string Exponent = "AQAB";
        private const string Modulus = "o+CzzYSviy2bhzcsN3nvrNkW6WPGoSxvNsmfp5+Ydf6UkCWvay1j+fzSrG3JnyIOG5ELpPU2mmNyq5exqvaSfIfGucn+j1x90hOMCjwDm7skeh6403viigb4Vt89jyBAr5GHeUdeMp9liFYgXJzVeL6dMkBMd/gIJD5I9UsQJ+TkG022xnhYeiiM954v1YiU4luuhr1F7StAW0DeaFLX0ZeMBlXG2xa32SvkS1U2X1c5lNGbDwXjSokKA9KWDdGsnX37Osjw9IjfNvbdK3LC5P+9s8Hilu0heaDrvLXcbiPzY/DeLXR4JbabFcWIXaZakSYhxvBlKudSyYVdL5XKqQ==";
        /// <summary>
        /// Built once by the static constructor and reused by every Verify call; it holds only a
        /// modulus and an exponent, which is enough to verify but not to sign.
        /// </summary>
        private static RSAParameters rsaParameters;

        static Cryptography()
        {
            rsaParameters = new RSAParameters
            {
                Modulus = Convert.FromBase64String(Modulus),
                Exponent = Convert.FromBase64String(Exponent)
            };
        }

        /// <summary>
        /// Returns true only when the base64 signature matches the UTF-8 bytes of message. Empty
        /// inputs throw, but bad base64 or a failure inside the provider is logged and gives false.
        /// </summary>
        internal static bool Verify(string signature, string message)
        {
            if (string.IsNullOrEmpty(signature))
            {
                throw new ArgumentNullException("signature is null or empty");
            }

            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message is null or empty");
            }

            try
            {
                byte[] protocolSignature = Convert.FromBase64String(signature);
                byte[] protocol = Encoding.UTF8.GetBytes(message);

                using (RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider())
                {
                    rsaCryptoServiceProvider.ImportParameters(rsaParameters);

                    // The OID that MapNameToOID returns for "SHA256" selects the hash that
                    // VerifyData uses.
                    return rsaCryptoServiceProvider.VerifyData(protocol, CryptoConfig.MapNameToOID("SHA256"), protocolSignature);
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("An error occurred while verifying message", ex);
            }

            return false;
        }

        internal static string GetHash(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                throw new ArgumentNullException("inputString");
            }

            HashAlgorithm algorithm = SHA256.Create();

            byte[] sourceBytes = Encoding.UTF8.GetBytes(inputString);

            // The digest is always 32 bytes, so the result is 64 lowercase hex characters.
            return GetStringFromHash(algorithm.ComputeHash(sourceBytes));
        }

        internal static bool IsFileHashValid(string filename, string hash)
        {
            try
            {
                // The comparison is case-sensitive against lowercase hex, so an uppercase expected
                // hash fails. Any exception, such as a missing file or a null hash, gives false
                // instead of propagating.
                return hash.Equals(CalculateMD5(filename));
            }
            catch
            {
                return false;
            }
        }

        internal static string GetStringFromHash(byte[] hash)
        {
            StringBuilder result = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                // "x2" pads each byte to two lowercase digits, so the bytes 0x0A and 0xFF become
                // "0aff" and the string is twice the array length.
                result.Append(hash[i].ToString("x2"));
            }

            return result.ToString();
        }

        private static string CalculateMD5(string filename)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (FileStream stream = File.OpenRead(filename))
                {
                    // BitConverter gives uppercase pairs joined by dashes; removing the dashes and
                    // lowering the case gives the same form as GetStringFromHash.
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                }
            }
        }
    }
}
