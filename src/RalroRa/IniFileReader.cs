/*
 * Loads a whole INI file as UTF-8 when it is constructed and then answers lookups by section and
 * key. IsDefined lets callers check optional entries before they call Get.
 */
using IniParser;
using IniParser.Model;
using System;
using System.Text;

namespace RalroRa
{
    internal class IniFileReader
    {
        private readonly IniData data;

        internal IniFileReader(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty");
            }

            FileIniDataParser parser = new FileIniDataParser();

            data = parser.ReadFile(fileName, Encoding.UTF8);
        }

        internal string Get(string section, string key)
        {
            return data[section][key];
        }

        internal bool IsDefined(string section, string key)
        {
            // The section is checked first, so the key lookup never indexes a section that is not
            // there.
            return data.Sections.ContainsSection(section) && data[section].ContainsKey(key);
        }
    }
}
