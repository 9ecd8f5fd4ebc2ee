using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using AbSettings;

namespace MusicExtractor.ViewModel
{
    /// <summary>
    /// What a VideoPanel shows of an added video: its name, its thumbnail and its size.
    /// </summary>
    public class VideopanelViewmodel : ViewModelBase
    {
        public string Name { get; }

        public string Thumbnail { get; }

        /// <summary>
        /// The video's size in MB, for example "12.5 MB".
        /// </summary>
        public string Size { get; }

        /// <summary>
        /// Makes the video the one to extract and writes its thumbnail at imagepath.
        /// </summary>
        public VideopanelViewmodel(string filename, string filepath, string imagepath)
        {
            Name = filename;
            Thumbnail = imagepath;
            Size = string.Format(CultureInfo.CurrentCulture, "{0:0.0} MB", new FileInfo(filepath).Length / 1024d / 1024d);
            C.FilePath = filepath;
            WriteThumbnail(filepath, imagepath);
        }

        /// <summary>
        /// One frame that ffmpeg.exe in the program's folder picks as typical for the video, as a
        /// JPEG. Without ffmpeg.exe no thumbnail is written.
        /// </summary>
        private static void WriteThumbnail(string filepath, string imagepath)
        {
            var ffmpegCommand = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ffmpeg.exe");
            if (!File.Exists(ffmpegCommand))
                return;
            try
            {
                var start = new ProcessStartInfo(ffmpegCommand, " -i \"" + filepath + "\" -vf thumbnail -frames:v 1 \"" + imagepath + "\"")
                {
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (var ffmpeg = Process.Start(start))
                {
                    // The error stream is read to its end first, so a long output cannot fill the pipe.
                    ffmpeg.StandardError.ReadToEnd();
                    ffmpeg.WaitForExit();
                }
            }
            catch (Exception exception)
            {
                G.log("Cannot write the thumbnail of: " + filepath + exception);
            }
        }
    }
}
