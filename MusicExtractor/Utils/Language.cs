/*
 * Gives the user-facing texts, reading G.Language at every access, so choosing another language
 * changes every text at once without a new instance. A property's own name reaches Text through
 * CallerMemberName and serves as the key, so renaming a property changes which line of the .lang
 * files it reads.
 */
using System.Runtime.CompilerServices;
using AbSettings;

namespace MusicExtractor.Utils
{
    /// <summary>
    /// The program's texts in the current language, G.Language. Each property gives the text of
    /// the key that has its name.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// C.L returns this instance; it keeps no state of its own.
        /// </summary>
        public static Language Instance { get; } = new Language();

        /// <summary>
        /// Keys must match the file's keys in case too, since the lookup is a plain dictionary.
        /// </summary>
        public string ExtractedfileNotfound { get { return Text(); } }
        public string CompressedfileNotfoundHint { get { return Text(); } }
        public string DefaultDirHint { get { return Text(); } }
        public string RebootApplication { get { return Text(); } }
        public string RootFolderChanged { get { return Text(); } }
        public string RootFolderChangedHint { get { return Text(); } }
        public string VersionExpiredHint { get { return Text(); } }
        public string FileExists { get { return Text(); } }
        public string FileExistsHint { get { return Text(); } }
        public string NoVideo { get { return Text(); } }
        public string NoVideoHint { get { return Text(); } }
        public string NoAudioTraceAvailable { get { return Text(); } }
        public string NoAudioTraceAvailableHint { get { return Text(); } }
        public string ProcessNotFound { get { return Text(); } }
        public string ProcessNotFoundHint { get { return Text(); } }
        public string CommentTag { get { return Text(); } }
        public string ExtractionUnsuccessfull { get { return Text(); } }
        public string ExtractionUnsuccessfullHint { get { return Text(); } }
        public string SettingsView_Title { get { return Text(); } }
        public string UpdateCheckTitle { get { return Text(); } }
        /// <summary>
        /// {0} stands for the newer version's number.
        /// </summary>
        public string UpdateAvailable { get { return Text(); } }
        public string NoUpdateAvailable { get { return Text(); } }
        public string UpdateCheckFailed { get { return Text(); } }

        /// <summary>
        /// Without any language file the key itself is shown.
        /// </summary>
        private static string Text([CallerMemberName] string key = null)
        {
            // G.Language is null when neither lang folder holds the chosen language or an
            // English.lang; a key missing from a file also comes back as itself, so NoVideo then
            // shows "NoVideo".
            return G.Language != null ? G.Language.GetText(key) : key;
        }
    }
}
