/*
 * Adds a video to the program, either from a file dialog (AddNewVideo) or from a name and path
 * that the caller passes in (AddVideo). AddVideo checks the name and then creates a working
 * subfolder under C.ProgramDefaultDirectory. It then records that folder and a thumbnail path in
 * C, runs ffmpeg once to probe the file, and puts a new VideoPanel into MainView's stack. All
 * members are static and share state through C, the static Ffmpeg process and MainView's static
 * controls. A MainView must therefore be built before AddVideo is called, or its control fields
 * are still null.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using AbSettings;
using AbSettingsKeeper;
using Microsoft.Win32;
using MusicExtractor.Controls;
using MusicExtractor.ViewModel;
using File = System.IO.File;
using Image = System.Drawing.Image;
using Path = System.IO.Path;
using System.Text;
using MusicExtractor.Utils;


namespace MusicExtractor.Handler
{
    class MainHandler
    {
        /// <summary>
        /// Same folder as in MainView, read from C.ProgramDefaultDirectory at each use; both create it if missing.
        /// </summary>
        private static string _programDir => C.ProgramDefaultDirectory;
        /// <summary>
        /// Holds the process of the most recent ffmpeg probe; each call to GetVideoDuration
        /// disposes the previous one and replaces it.
        /// </summary>
        public static Process Ffmpeg;
        /// <summary>
        /// A single shared instance, so folder suffixes drawn in quick succession come from one
        /// random sequence.
        /// </summary>
        private readonly static Random RandomGen = new Random();
        public MainHandler()
        {
           
        }

        /// <summary>
        /// Gets the path of the selected file, if all pre-conditions match
        /// </summary>
        public static void AddNewVideo()
        {
            try
            {
                if (!Directory.Exists(_programDir))
                {
                    Directory.CreateDirectory(_programDir);
                }
                // The "All Files" entry lets any file be picked; a file with a non-video extension
                // is turned away later by AddVideo with the NoVideo message.
                var opfile = new System.Windows.Forms.OpenFileDialog
                {
                    Filter = @"Video files (*.wmv, *.avi, *.flv, *.fla, *.swf, *.mp4, *.mov, *.m4v, *.f4v, *.rm, *.mpg, *.mkv, *.3gp, *.mpeg, *.ogg, *.ogv, *.mts, *.qt, *.wmx, *.asf, *.asx, *.m1s, *.mp2v, *.m2v, *.3gpp, *.ts, *.mvp, *.vob, *.mks, *.vlc, *.desc, *.ts4, *.vcp, *.srf) |*.wmv; *.avi; *.flv; *.fla; *.swf; *.mp4; *.mov; *.m4v; *.f4v; *.rm; *.mpg; *.mkv; *.3gp; *.mpeg; *.ogg; *.ogv; *.mts; *.qt; *.wmx; *.asf;*.asx; *.m1s; *.mp2v; *.m2v; *.3gpp; *.ts; *.mvp; *.vob; *.mks; *.vlc; *.desc; *.ts4; *.vcp; *.srf|All Files (*.*)|*.*"
                };

                var result = opfile.ShowDialog();

                // SafeFileName is the bare name without folders; AddVideo uses it as the duplicate
                // key and for the thumbnail name, and uses the full path for the folder name and
                // the probe.
                var filename = opfile.SafeFileName;
                var filepath = opfile.FileName;

                // Cancelling the dialog adds nothing and shows no message.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    AddVideo(filename, filepath);
                }
            }
            catch (FileNotFoundException exception)
            {
                // Only a missing file is caught here; other exceptions reach the caller.
                G.log("Add video failed!", new [] { "Video path not found", exception.ToString() });
            }
        }

        /// <summary>
        /// Adds the viedo to the list and shows the videoview 
        /// </summary>
        public static void AddVideo(string filename, string filepath)
        {
            try
            {
                // There are three outcomes for a name that is not blank: a new video is added, a
                // name that is already listed gets the FileExists message, and a non-video
                // extension gets the NoVideo message. A blank name does nothing. The duplicate
                // test looks only at the file name, so two "clip.mp4" files from different folders
                // count as the same video.
                if (!(string.IsNullOrWhiteSpace(filename) || string.IsNullOrEmpty(filename)) && IsVideoPath(filename) && !Exists(filename))
                {
                    //Adding catched video to the list
                    C.AddedVideos.Add(filename);

                    // The folder is named after the file without its extension; for example,
                    // "D:\v\clip.mp4" becomes "<program dir>\clip".
                    var Foldername = Path.Combine(_programDir, Path.GetFileNameWithoutExtension(filepath));

                    if (Directory.Exists(Foldername) == false)
                    {
                        Directory.CreateDirectory(Foldername);
                        C.Mp3Folder = Foldername;
                    }
                    else
                    {
                        // If that folder already exists, a random number from 0 to 99999 and the
                        // current millisecond are appended, for example "clip4821_37", so that an
                        // earlier working folder is not reused.
                        Foldername = Path.Combine(_programDir, Path.GetFileNameWithoutExtension(filepath) + RandomGen.Next(0, 100000) + "_" + 
                            DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture));
                        Directory.CreateDirectory(Foldername);
                        C.Mp3Folder = Foldername;
                    }

                    // Only the path is set here, as "clip.jpg" inside the working folder; no image
                    // is written by this method.
                    var imagepath = Path.Combine(Foldername, RenameFileToJpg(filename));

                    C.ThumbnailImage = imagepath;

                    // The probe is run before the panel is built, so C.HasAudioTrace already
                    // describes this file; the duration string it returns is not kept here.
                    GetVideoDuration(filepath);

                    var viewmodel = new VideopanelViewmodel(filename, filepath, imagepath);
                    // The VideoPanel constructor points VideoPanel's static progress fields at
                    // this new panel.
                    var panel = new VideoPanel {DataContext = viewmodel};

                    //Adding catched video and the corresponding panel to the list and the view
                    C.AddedVideoViews.Add(panel);

                    C.ActivVideoPanel = panel;

                    // With a video present, the add controls are hidden and extraction is offered;
                    // VideoPanel.OnRemoveVideo undoes these three steps.
                    MainView.AddButton.Visibility = Visibility.Hidden;
                    MainView.AddButtonText.Visibility = Visibility.Hidden;
                    MainView.CompressButton.Visibility = Visibility.Visible;

                    MainView.VideoPanelCont.Children.Add(panel);
                    G.log(filepath + " was succesfully added to the videoviewpanel! at: " + DateTime.Now);
                }

                else if (!(string.IsNullOrWhiteSpace(filename) || string.IsNullOrEmpty(filename)) && IsVideoPath(filename) && Exists(filename))
                {
                    System.Windows.Forms.MessageBox.Show(Language.Instance.FileExists, Language.Instance.FileExistsHint, System.Windows.Forms.MessageBoxButtons.OK);
                }
                else if (!(string.IsNullOrEmpty(filename) || string.IsNullOrWhiteSpace(filename)) && !IsVideoPath(filename))
                {
                    System.Windows.Forms.MessageBox.Show(Language.Instance.NoVideo, Language.Instance.NoVideoHint, System.Windows.Forms.MessageBoxButtons.OK);
                }
            }
            catch (Exception exception)
            {
                G.log(filepath + " could not be added to the videoviewpanel! " + exception);
            }
        }


        /// <summary>
        /// Checks wether the video exists already in the list or not
        /// </summary>
        /// <param name="videoName"></param>
        /// <returns></returns>
        private static bool Exists(string videoName)
        {
            // The result is true when C.AddedVideos already holds this exact name.
            var exits = false;
            if (!C.AddedVideos.Capacity.Equals(null) && C.AddedVideos.Contains(videoName))
            {
                exits = true;
            }
            return exits;
        }


        /// <summary>
        /// Gets the duration for the current Video
        /// </summary>
        private static string GetVideoDuration(string filePath)
        {
            // The default "00:00:00" is returned when the file is missing or empty, when
            // ffmpeg.exe is absent, when the output has no duration, or when the probe throws.
            string res = "00:00:00";
            // Exists is checked before Length, which would throw for a missing file.
            var fi = new FileInfo(filePath);
            var strB = new StringBuilder();
            // The previous probe's process is released before a new one takes the field.
            Ffmpeg?.Dispose();
            Ffmpeg = new Process();
            if (fi.Exists && fi.Length != 0 && filePath != null)
            {
                try
                {
                    // Given only an input and no output, ffmpeg prints the stream information to
                    // stderr and exits, which is the text parsed below.
                    strB.Append(" -i \"" + filePath + "\"");
                    // ffmpeg.exe is expected in the same folder as the running assembly.
                    var ffmpegWorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    Ffmpeg.StartInfo.WorkingDirectory = ffmpegWorkingDirectory;
                    string ffmpegCommand = Path.Combine(ffmpegWorkingDirectory, "ffmpeg.exe");
                    ProcessStartInfo ffmpegInfo = new ProcessStartInfo(ffmpegCommand, strB.ToString())
                    {
                        RedirectStandardError = true,
                        RedirectStandardOutput = true,
                        RedirectStandardInput = true,
                        UseShellExecute = false,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true
                    };
                    
                    Ffmpeg.StartInfo = ffmpegInfo;

                    // The program is started only if ffmpeg.exe exists there; otherwise the
                    // default is returned and C.HasAudioTrace keeps its previous value.
                    if (File.Exists(Path.Combine(ffmpegWorkingDirectory, "ffmpeg.exe")))
                    {
                        Ffmpeg.Start();

                        Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;
                        // stderr is read to its end before the wait, so a large output cannot fill
                        // the pipe buffer and stall ffmpeg.
                        var outputreader = Ffmpeg.StandardError;
                        var output = outputreader.ReadToEnd();
                        // The process has already closed stderr by this point; the loop waits in
                        // 50 ms steps until it has fully exited.
                        while (!Ffmpeg.HasExited)
                        {
                            Ffmpeg.WaitForExit(50);
                        }
                        if (output.Contains("Duration:"))
                        {
                            //Duration: 00:03:35.25, start: 0.000000, bitrate: 249 kb/s
                            res = output.Substring(output.IndexOf("Duration: ", System.StringComparison.Ordinal) + ("Duration: ".Length), ("00:00:00".Length));
                        }
                        else
                        {
                            res = "00:00:00";
                        }
                        // The value is true when any stream line contains "Audio:", that is, when
                        // the video has at least one audio stream.
                        C.HasAudioTrace = output.Contains("Audio:");
                    }
                }
                catch (Exception exception)
                {
                    G.log("Cannot get duration of file: " + filePath + exception);
                }
            }
            return res;
        }

        /// <summary>
        /// Thumbnail picture will always safe as jpg wiht the same name as the videofile
        /// </summary>
        /// <param name="videoName"></param>
        /// <returns></returns>
        private static string RenameFileToJpg(string videoName)
        {
            // Only the last extension is replaced; for example, "clip.final.mp4" becomes
            // "clip.final.jpg".
            var pictureNameEx = Path.GetFileNameWithoutExtension(videoName);
            var renamedPictureNameEx = pictureNameEx + ".jpg";
            return renamedPictureNameEx;
        }

        /// <summary>
        /// Checks if the path belongs to a video or no
        /// </summary>
        /// <param name="shortPath"></param>
        /// <returns></returns>
        private static bool IsVideoPath(string shortPath)
        {
            var isVideo = false;
            try
            {
                if (!string.IsNullOrEmpty(shortPath) && !string.IsNullOrWhiteSpace(shortPath))
                {
                    // GetExtension returns ".MP4", which is split into "" and "MP4", and index 1
                    // gives "MP4". It is then lowercased, so entries in C.VideoExtensions must be
                    // lowercase and have no dot. A name without an extension gives "", so index 1
                    // throws; the catch below then returns false.
                    var ext = Path.GetExtension(shortPath).Split(new[] { '.' })[1];
                    foreach (var extention in C.VideoExtensions)
                    {
                        if (ext.ToLower() == extention)
                        {
                            isVideo = true;
                        }
                    }
                }


            }
            catch (Exception exception)
            {
                // After an exception, isVideo is still false, so the name is treated as not a
                // video.
                G.log(shortPath + " was not found or is incorrect"+ exception);
            }
            return isVideo;
        }

      
    }
}
