using System;
using System.Collections.Generic;
using System.IO;
using AbSettings;
using MusicExtractor.Controls;
using MusicExtractor.Utils;

namespace MusicExtractor
{
    /// <summary>
    /// The program's state, shared by its windows, view models and handlers. Instance carries the
    /// output formats for the settings window's bindings.
    /// </summary>
    public class C
    {
        public static C Instance { get; } = new C();

        public static Language L
        {
            get { return Language.Instance; }
        }

        /// <summary>
        /// The "ProgramDefaultDirectory" entry of the settings, else a MusicExtractor folder in
        /// the user's Music folder.
        /// </summary>
        public static string ProgramDefaultDirectory { get; set; } = G.Sk.GetEntry("ProgramDefaultDirectory")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "MusicExtractor");

        public static List<string> AddedVideos { get; } = new List<string>();
        public static List<VideoPanel> AddedVideoViews { get; } = new List<VideoPanel>();
        public static VideoPanel ActivVideoPanel { get; set; }
        public static string Mp3Folder { get; set; }
        public static string ThumbnailImage { get; set; }
        public static string FilePath { get; set; }
        public static bool HasAudioTrace { get; set; }
        public static bool IsExtracting { get; set; }

        /// <summary>
        /// The extensions of MainHandler's open-file filter, lower case and without dot.
        /// </summary>
        public static readonly string[] VideoExtensions =
        {
            "wmv", "avi", "flv", "fla", "swf", "mp4", "mov", "m4v", "f4v", "rm", "mpg", "mkv", "3gp", "mpeg", "ogg", "ogv", "mts",
            "qt", "wmx", "asf", "asx", "m1s", "mp2v", "m2v", "3gpp", "ts", "mvp", "vob", "mks", "vlc", "desc", "ts4", "vcp", "srf"
        };

        public bool Mp3FormatEnabled { get; set; } = true;
        public bool OggFormatEnabled { get; set; }
        public bool AacFormatEnabled { get; set; }
    }
}
