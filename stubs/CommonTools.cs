// Stand-in for IXVEVO.CommonTools.CSI, a library of the same product that can't be had here:
// the logging, string lookup, localization and install option services that InstallConfig calls,
// each with one small working implementation, and the IsNull / IsNotNull extension methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using IXVEVO.CommonTypes.CSI;

namespace IXVEVO.CommonTools.CSI
{
    public enum LogCat
    {
        InstallerConfigXMLSerialization,
        InstallerConfigXML,
        DetailedDebug,
        InstallerAction
    }

    public interface ILogger
    {
        void LogInfo(string message, LogCat category);
        void LogWarning(string message, LogCat category);
        void LogWarning(Exception exception, LogCat category);
        void LogError(string message, LogCat category);
        void LogError(Exception exception, LogCat category);
    }

    public interface IStringLookup
    {
        string GetString(string key);
    }

    public interface ILocalizationInfo
    {
        string TwoLetterISOLanguageName { get; }
        List<HPLocalizationLanguageType> SupportedLanguages { get; set; }
        string GetLocalizedFileName(string path, string fileNameBase, string fileExtension, string fileNameDefault);
    }

    public interface IInstallOptions
    {
        bool IsInitialized { get; }
        void Initialize();
        string GetOption(string name);
    }

    public static class ObjectExtensions
    {
        public static bool IsNull(this object value)
        {
            return value == null;
        }

        public static bool IsNotNull(this object value)
        {
            return value != null;
        }
    }

    /// <summary>Writes each entry as one line: level, category and message.</summary>
    public class TextLogger : ILogger
    {
        private readonly TextWriter m_writer;

        public TextLogger(TextWriter writer)
        {
            m_writer = writer;
        }

        public void LogInfo(string message, LogCat category)
        {
            Write("Info", message, category);
        }

        public void LogWarning(string message, LogCat category)
        {
            Write("Warning", message, category);
        }

        public void LogWarning(Exception exception, LogCat category)
        {
            Write("Warning", exception.ToString(), category);
        }

        public void LogError(string message, LogCat category)
        {
            Write("Error", message, category);
        }

        public void LogError(Exception exception, LogCat category)
        {
            Write("Error", exception.ToString(), category);
        }

        private void Write(string level, string message, LogCat category)
        {
            m_writer.WriteLine("[" + level + "] " + category + ": " + message);
        }
    }

    /// <summary>Looks strings up in a key/value table; null for a key it doesn't hold.</summary>
    public class StringLookup : IStringLookup
    {
        private readonly IDictionary<string, string> m_strings;

        public StringLookup(IDictionary<string, string> strings)
        {
            m_strings = strings;
        }

        public string GetString(string key)
        {
            string value;
            return m_strings.TryGetValue(key, out value) ? value : null;
        }
    }

    /// <summary>
    /// Localization from the current UI culture: a localized file is named
    /// fileNameBase + "_" + two-letter language + fileExtension in the given path.
    /// </summary>
    public class LocalizationInfo : ILocalizationInfo
    {
        public string TwoLetterISOLanguageName
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        public List<HPLocalizationLanguageType> SupportedLanguages { get; set; }

        public string GetLocalizedFileName(string path, string fileNameBase, string fileExtension, string fileNameDefault)
        {
            string folder = path ?? string.Empty;
            string localizedFileName = Path.Combine(folder, fileNameBase + "_" + TwoLetterISOLanguageName + fileExtension);
            if (!string.IsNullOrEmpty(fileNameBase) && File.Exists(localizedFileName))
            {
                return localizedFileName;
            }

            return Path.Combine(folder, fileNameDefault);
        }
    }

    /// <summary>Reads "-Name value" pairs from the command line arguments it is given.</summary>
    public class InstallOptions : IInstallOptions
    {
        private readonly string[] m_args;
        private Dictionary<string, string> m_options;

        public InstallOptions(string[] args)
        {
            m_args = args;
        }

        public bool IsInitialized
        {
            get { return m_options != null; }
        }

        public void Initialize()
        {
            Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i + 1 < m_args.Length; i++)
            {
                if (m_args[i].StartsWith("-"))
                {
                    options[m_args[i].Substring(1)] = m_args[i + 1];
                    i++;
                }
            }

            m_options = options;
        }

        public string GetOption(string name)
        {
            string value;
            return m_options.TryGetValue(name, out value) ? value : null;
        }
    }
}
