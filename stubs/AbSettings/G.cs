// Stand-in for the maker's AbSettings library, which is not to be had: only the members that
// MusicExtractor calls, doing the real work.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using AbFlexTrans;
using AbSettingsKeeper;

namespace AbSettings
{
    /// <summary>
    /// Name, version and year of the running program, read from its own assembly; the year is
    /// the assembly metadata "Year" that its project sets.
    /// </summary>
    public class ProgramInfo
    {
        public string AppName { get; }
        public string AppVersion { get; }
        public string Year { get; }

        public ProgramInfo(Assembly assembly)
        {
            AppName = assembly.GetName().Name;
            AppVersion = assembly.GetName().Version.ToString();
            Year = assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Where(a => a.Key == "Year").Select(a => a.Value).FirstOrDefault();
        }
    }

    /// <summary>
    /// The program's settings, log, trial start and languages. Files go to
    /// %AppData%\Obrotia\&lt;AppName&gt;\, languages come from the lang folders.
    /// </summary>
    public static class G
    {
        private static readonly object m_logLock = new object();
        private static readonly Dictionary<string, LanguageInfo> m_languages = new Dictionary<string, LanguageInfo>();
        private static LanguageInfo m_language;

        public static ProgramInfo S { get; } = new ProgramInfo(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly());

        public static SettingsKeeper Sk { get; } = new SettingsKeeper(Path.Combine(DataPath, "settings.txt"));

        private static string DataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obrotia", S.AppName); }
        }

        public static void log(string message)
        {
            log(message, new string[0]);
        }

        /// <summary>
        /// Appends one time-stamped line, with the details behind the message, to log.txt.
        /// </summary>
        public static void log(string message, string[] details)
        {
            lock (m_logLock)
            {
                Directory.CreateDirectory(DataPath);
                File.AppendAllText(Path.Combine(DataPath, "log.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + message
                    + string.Concat(details.Select(d => " | " + d)) + Environment.NewLine);
            }
        }

        /// <summary>
        /// When the trial began: the first read records the current time, every later read gives
        /// that recorded time back.
        /// </summary>
        public static DateTime FirstInstallDateTime
        {
            get
            {
                string recorded = Sk.GetEntry("FirstInstallDateTime");
                if (recorded == null)
                {
                    recorded = DateTime.Now.ToString("o", CultureInfo.InvariantCulture);
                    Sk.SetEntry("FirstInstallDateTime", recorded);
                }
                return DateTime.Parse(recorded, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
        }

        public static string GetAppDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetLocalAppDataLangPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Obrotia", S.AppName, "lang") + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// One LanguageInfo for each .lang file in the program's lang folder and the local one;
        /// a file gives the same instance on every call.
        /// </summary>
        public static List<LanguageInfo> GetLanguages()
        {
            var languages = new List<LanguageInfo>();
            foreach (string folder in new[] { Path.Combine(GetAppDirectory(), "lang"), GetLocalAppDataLangPath() })
            {
                if (!Directory.Exists(folder))
                    continue;
                foreach (string file in Directory.GetFiles(folder, "*.lang"))
                {
                    if (!m_languages.ContainsKey(file))
                        m_languages[file] = new LanguageInfo(file);
                    languages.Add(m_languages[file]);
                }
            }
            return languages;
        }

        /// <summary>
        /// The chosen language, kept through Sk; English until one is chosen.
        /// </summary>
        public static LanguageInfo Language
        {
            get
            {
                if (m_language == null)
                {
                    string chosen = Sk.GetEntry("Language") ?? "English";
                    var languages = GetLanguages();
                    m_language = languages.FirstOrDefault(l => l.Name == chosen) ?? languages.FirstOrDefault(l => l.Name == "English");
                }
                return m_language;
            }
            set
            {
                m_language = value;
                Sk.SetEntry("Language", value.Name);
            }
        }
    }
}
