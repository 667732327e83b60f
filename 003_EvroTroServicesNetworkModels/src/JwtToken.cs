/*
 * Splits a dot-separated JWT string into header and payload dictionaries and keeps the signature
 * text without checking it. It also makes random URL-safe strings for nonce and state values.
 * Decode uses UrlBase64Decode to restore standard Base64 before Newtonsoft.Json parses the JSON.
 * The random helpers use UrlBase64Encode, which applies that character mapping in reverse.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace EvroTro.Services.Network.Models
{
    public class JwtToken
    {
        public string Raw { get; set; }
        public string Signature { get; set; }

        public Dictionary<string, object> Header { get; set; }

        public Dictionary<string, object> Payload { get; set; }

        /// <summary>
        /// Returns null for null or empty input, or for input with no dot. With a dot but fewer
        /// than three parts, as in "a.b", it returns a token with only Raw set, and Header, Payload
        /// and Signature stay null.
        /// </summary>
        public static JwtToken Decode(string encodedJwt)
        {
            JwtToken result = null;

            if (!string.IsNullOrEmpty(encodedJwt))
            {
                if (encodedJwt.Contains("."))
                {
                    result = new JwtToken();
                    result.Raw = encodedJwt;
                    // The limit of 3 keeps any further dots inside the signature part.
                    var parts = encodedJwt.Split(new char[] { '.' }, 3);
                    if (parts.Length == 3)
                    {
                        var headerJson = Encoding.UTF8.GetString(UrlBase64Decode(parts[0]));
                        // A JSON null body deserializes to null, so an empty dictionary is stored
                        // instead.
                        result.Header = JsonConvert.DeserializeObject<Dictionary<string, object>>(headerJson) ?? new Dictionary<string, object>();

                        var payloadJson = Encoding.UTF8.GetString(UrlBase64Decode(parts[1]));
                        result.Payload = JsonConvert.DeserializeObject<Dictionary<string, object>>(payloadJson) ?? new Dictionary<string, object>();

                        result.Signature = parts[2];
                    }
                }
            }

            return result;
        }

        public static string GenerateNonce()
        {
            return RandomNonce(32);
        }

        public static string GenerateState()
        {
            return RandomNonce(12);
        }

        private static string RandomNonce(int length)
        {
            // The bytes come from a cryptographic generator. With padding dropped, 32 bytes encode
            // to 43 characters and 12 bytes encode to 16.
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            byte[] bytes = new byte[length];
            rng.GetBytes(bytes);
            return UrlBase64Encode(bytes);
        }

        internal static byte[] UrlBase64Decode(string data)
        {
            var value = data;
            value = value.Replace('_', '/');
            value = value.Replace('-', '+');

            // Restores the padding that UrlBase64Encode strips: a remainder of 2 gets two '=' and
            // a remainder of 3 gets one. A remainder of 1 is left unchanged, and FromBase64String
            // then throws.
            switch (value.Length % 4)
            {
                case 2: value += "=="; break;
                case 3: value += "="; break;
                default: break;
            }
            return Convert.FromBase64String(value.ToString());
        }

        internal static string UrlBase64Encode(byte[] data)
        {
            return UrlBase64Encode(data, 0, data.Length);
        }

        internal static string UrlBase64Encode(byte[] data, int offset, int length)
        {
            var base64 = Convert.ToBase64String(data, offset, length);
            var result = new StringBuilder();
            foreach (var character in base64)
            {
                switch (character)
                {
                    case '+': result.Append('-'); break;
                    case '/': result.Append('_'); break;
                    case '=': break;
                    default: result.Append(character); break;
                }
            };
            return result.ToString();
        }
    }
}
