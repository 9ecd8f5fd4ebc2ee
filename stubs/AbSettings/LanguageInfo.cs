// Stand-in for the maker's AbFlexTrans library, which is not to be had: only the members that
// MusicExtractor calls, doing the real work.
using System.Collections.Generic;
using System.IO;
using AbSettingsKeeper;

namespace AbFlexTrans
{
    /// <summary>
    /// One language file: UTF-8, one "key=value" a line. Its name is the file's name without
    /// extension, for example "Deutsch" for Deutsch.lang.
    /// </summary>
    public class LanguageInfo
    {
        private readonly Dictionary<string, string> m_texts;

        public string Name { get; }

        public LanguageInfo(string file)
        {
            Name = Path.GetFileNameWithoutExtension(file);
            m_texts = SettingsKeeper.Read(file);
        }

        /// <summary>
        /// The key's text; a key the file lacks gives the key itself.
        /// </summary>
        public string GetText(string key)
        {
            string text;
            return m_texts.TryGetValue(key, out text) ? text : key;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
