/*
 * Loads one INI file as UTF-8 when constructed and answers lookups against the parsed data
 * afterwards. The constructor rejects a null or empty file name, then reads the file through
 * IniParser's FileIniDataParser and keeps the result in myData. The instance methods route each
 * query through small static helpers that wrap single IniParser calls (section indexer, key
 * indexer, section and key presence checks).
 */
using System;
using System.Text;

using IniParser;

using runtime = System.Runtime.CompilerServices;

internal class IniSettings
{
    /// <summary>
    /// Set once in the constructor and shared by every lookup; no method reloads or changes it.
    /// </summary>
    private readonly IniParser.Model.IniData myData;

    [runtime::MethodImpl(runtime::MethodImplOptions.NoInlining)]
    internal IniSettings(string argFileName)
    {
        // Null and "" are both rejected here, before the parser is built; the exception message is
        // just the parameter name.
        if (IsBlank(argFileName))
        {
            throw CreateArgumentException("argFileName");
        }

        var parser = CreateParser();
        myData = ReadIniFile(parser, argFileName, Utf8Encoding());
    }

    internal string GetValue(string argSection, string argKey)
    {
        // Indexes the section and then the key directly, with no presence check.
        return GetKeyValue(GetSection(myData, argSection), argKey);
    }

    internal bool HasKeyInSection(string argSection, string argKey)
    {
        // The section is tested first so that a missing section gives false rather than indexing a
        // section that does not exist.
        if (HasSection(GetSections(myData), argSection))
        {
            return HasKey(GetSection(myData, argSection), argKey);
        }

        return false;
    }

    internal static bool IsBlank(string argString)
    {
        return string.IsNullOrEmpty(argString);
    }
    internal static ArgumentException CreateArgumentException(string argMessage)
    {
        return new ArgumentException(argMessage);
    }
    internal static FileIniDataParser CreateParser()
    {
        return new FileIniDataParser();
    }
    internal static Encoding Utf8Encoding()
    {
        return System.Text.Encoding.UTF8;
    }
    internal static IniParser.Model.IniData ReadIniFile(FileIniDataParser self, string argFile, Encoding enc)
    {
        return self.ReadFile(argFile, enc);
    }
    internal static IniParser.Model.KeyDataCollection GetSection(IniParser.Model.IniData argData, string argSection)
    {
        return argData[argSection];
    }
    internal static string GetKeyValue(IniParser.Model.KeyDataCollection self, string argKey)
    {
        return self[argKey];
    }
    internal static IniParser.Model.SectionDataCollection GetSections(IniParser.Model.IniData argData)
    {
        return argData.Sections;
    }
    internal static bool HasSection(IniParser.Model.SectionDataCollection self, string argName)
    {
        return self.ContainsSection(argName);
    }
    internal static bool HasKey(IniParser.Model.KeyDataCollection self, string argName)
    {
        return self.ContainsKey(argName);
    }
}
