// Stand-in for the maker's AbSettingsKeeper library, which is not to be had: only the members
// that MusicExtractor calls, doing the real work.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AbSettingsKeeper
{
    /// <summary>
    /// Keeps entries in a UTF-8 file, one "key=value" a line, so that they outlive the program.
    /// </summary>
    public class SettingsKeeper
    {
        private readonly string m_file;

        public SettingsKeeper(string file)
        {
            m_file = file;
        }

        /// <summary>
        /// The entry's value, or null when it was never set.
        /// </summary>
        public string GetEntry(string key)
        {
            string value;
            return Read(m_file).TryGetValue(key, out value) ? value : null;
        }

        public void SetEntry(string key, string value)
        {
            var entries = Read(m_file);
            entries[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(m_file));
            File.WriteAllLines(m_file, entries.Select(e => e.Key + "=" + e.Value), Encoding.UTF8);
        }

        /// <summary>
        /// The "key=value" lines of a file; the value runs from the first '=' to the line's end.
        /// A missing file gives no entries.
        /// </summary>
        internal static Dictionary<string, string> Read(string file)
        {
            var entries = new Dictionary<string, string>();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        entries[line.Substring(0, i)] = line.Substring(i + 1);
                }
            }
            return entries;
        }
    }
}
