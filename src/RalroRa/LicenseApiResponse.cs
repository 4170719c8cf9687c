/*
 * Keeps one license portal response per model in a file whose path comes from
 * LicenseConfiguration. SaveResponse writes the text as UTF-8, and Get reads it back and cuts it
 * down to a single token. The small internal helpers wrap the string and file calls that both
 * methods use.
 */
namespace RalroRa
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// The license API response.
    /// </summary>
    public static class LicenseApiResponse
    {
        /// <summary>
        /// The too many trials.
        /// </summary>
        public const string LI_TR_TOO_MANY_TRIALS = "LI-TR-TOO-MANY-TRIALS";

        /// <summary>
        /// The unknown hardware hash.
        /// </summary>
        public const string LI_CK_UNKNOWN_HARDWARE_HASH = "LI-CK-UNKNOWN-HARDWARE-HASH";

        /// <summary>
        /// The leading marker stripped from a stored response.
        /// </summary>
        private const string ResponsePrefix = "RESPONSE:";

        /// <summary>
        /// Saves the response content for the specified model.
        /// </summary>
        /// <param name="content">The response content.</param>
        /// <param name="model">The model.</param>
        internal static void SaveResponse(string content, string model)
        {
            // Null or empty content leaves any existing file untouched rather than overwriting it
            // with nothing.
            if (IsEmpty(content))
            {
                return;
            }

            DebugLogger.Debug(ConcatThree("Saving license response [", content, "]"));
            // File.WriteAllText replaces the whole file, so only the latest response for a model
            // is kept.
            WriteAllText(LicenseConfiguration.GetPortalResponseFilePath(model), content, Utf8Encoding());
        }

        /// <summary>
        /// Gets the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>System.String.</returns>
        public static string Get(string model)
        {
            // Stays empty when the file is missing, and that is what Get returns in that case.
            var result = string.Empty;

            try
            {
                var filePath = LicenseConfiguration.GetPortalResponseFilePath(model);

                if (FileExists(filePath))
                {
                    result = ReadAllText(filePath, Utf8Encoding());

                    if (!IsEmpty(result))
                    {
                        // The first nine characters (the prefix length) are removed without
                        // checking what they are. For example, "RESPONSE:LI-TR-TOO-MANY-TRIALS
                        // more" becomes "LI-TR-TOO-MANY-TRIALS more".
                        result = RemoveSpan(result, 0, GetLength(ResponsePrefix));
                        // Split always returns at least one element, so index 0 exists. The
                        // example above ends as "LI-TR-TOO-MANY-TRIALS".
                        result = SplitBy(result, new[] { ' ' })[0];
                    }
                }
            }
            catch (Exception ex)
            {
                // If the text is shorter than the prefix, Remove throws here, and Get then returns
                // the unstripped text read above.
                DebugLogger.Error("Can't read license message response", ex);
            }

            return result;
        }

        internal static bool IsEmpty(string content)
        {
            return string.IsNullOrEmpty(content);
        }

        internal static string ConcatThree(string first, string second, string third)
        {
            return first + second + third;
        }

        internal static Encoding Utf8Encoding()
        {
            return Encoding.UTF8;
        }

        internal static void WriteAllText(string filePath, string content, Encoding encoding)
        {
            File.WriteAllText(filePath, content, encoding);
        }

        internal static bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        internal static string ReadAllText(string filePath, Encoding encoding)
        {
            return File.ReadAllText(filePath, encoding);
        }

        internal static int GetLength(string content)
        {
            return content.Length;
        }

        internal static string RemoveSpan(string content, int start, int count)
        {
            return content.Remove(start, count);
        }

        internal static string[] SplitBy(string content, char[] separators)
        {
            return content.Split(separators);
        }
    }
}
