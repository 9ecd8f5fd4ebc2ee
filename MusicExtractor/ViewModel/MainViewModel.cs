using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using AbSettings;
using MusicExtractor.Controls;
using MusicExtractor.Controls.Forms;
using MusicExtractor.Handler;
using MusicExtractor.Utils;

namespace MusicExtractor.ViewModel
{
    //view model class for the main gui
    internal class MainViewModel : ViewModelBase
    {
        //saves the ffmpeg error out put for later analysis
        private List<string> ErrorOutput;

        /// <summary>
        /// Raw "hh:mm:ss" text taken from the ffmpeg output.
        /// </summary>
        private String _duration;

        //used to randomize the file names, so ffmpeg wont be stuck
        private static readonly Random RandomGen = new Random();

        //saves the video duration to count the duration
        private float _videoLength;

        //saves the time that is already reached / or done extracting
        private float _reachedTime;

        //saves the exit code of the ffmpeg process
        private int _exitCode;

        private string _pathToPlay;

        //the background worker for the extraction
        public static BackgroundWorker Bgw;

        //the ffmpeg process that is called
        public static Process Ffmpeg;

        //command for the button that starts the extraction process
        private ICommand _extractMp3Command;

        //command for the button that opens a new file
        private ICommand _addVideoCommand;

        //model view class to control the GUI
        public MainViewModel()
        {
        }

        private string _version = string.Format("{0} {1} {2}", "Version: ", G.S.AppVersion, G.S.Year);

        public String Version
        {
            get { return _version; }
        }
        //execute your command here when the button is clicked.
        public System.Windows.Input.ICommand ExtractMp3Command
        {
            get
            {
                // Created on first access and reused afterwards.
                return _extractMp3Command ?? (_extractMp3Command = new RelayCommand(ExtractMp3, CanExtractMp3));
            }
        }

        private bool CanExtractMp3(object o)
        {
            return !C.IsExtracting;
        }

        public void ExtractMp3(object o)
        {
            var formatString = " libmp3lame -f mp3 ";
            var fileExtension = ".mp3";
            var videoName = Path.GetFileNameWithoutExtension(new FileInfo(C.FilePath).Name);
            try
            {
                if (!C.HasAudioTrace)
                {
                    MessageBox.Show(Language.Instance.NoAudioTraceAvailable, Language.Instance.NoAudioTraceAvailableHint);
                    return;
                }

                // The first enabled format wins; MP3 is used when none is enabled.
                if(C.Instance.Mp3FormatEnabled)
                {
                    formatString = " libmp3lame -f mp3 ";
                    fileExtension = ".mp3"; 
                }
                else if(C.Instance.OggFormatEnabled)
                {
                    formatString = " libvorbis ";
                    fileExtension = ".ogg"; 
                }
                else if (C.Instance.AacFormatEnabled)
                {
                    formatString = " aac -strict experimental ";
                    fileExtension = ".m4a"; 
                }
                else
                {
                    formatString = " libmp3lame -f mp3 ";
                    fileExtension = ".mp3"; 
                }
                //generate new path etc.
                var connectedPath = Path.Combine(C.Mp3Folder, videoName + fileExtension);
                if (File.Exists(connectedPath))
                {
                    // Keeps the existing file. ffmpeg is started without -y and would otherwise
                    // wait for an overwrite answer on its redirected input.
                    connectedPath = Path.Combine(C.Mp3Folder,
                        videoName + RandomGen.Next(0, 100000) + "_" + DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + fileExtension);
                }
                // The completion handler reads this path to check, tag and offer the new file.
                _pathToPlay = connectedPath;
                //create ffmpeg
                var wholeArguments = " -i \"" + C.FilePath + "\" -b:a " + "192k" + " -vn " +
                                     "-vol " + "256" + " -ac 2 -ar 44100 -acodec " + formatString + "\"" + connectedPath +
                                     "\"";
                //initalize background worker and the Ffmpeg process
                Bgw = new BackgroundWorker();
                Bgw.WorkerSupportsCancellation = true;
                Bgw.WorkerReportsProgress = true;
                Bgw.RunWorkerCompleted += worker_RunWorkerCompleted;
                Bgw.DoWork += worker_DoWork;
                Bgw.ProgressChanged += worker_ProgressChanged;

                Ffmpeg = new Process();
                //share the default file location of ffmpeg
                var processFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ffmpeg.exe";
                var start = new ProcessStartInfo(processFile,
                    wholeArguments)
                {
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true
                };
                Ffmpeg.EnableRaisingEvents = true;
                Ffmpeg.ErrorDataReceived += process_ErrorDataReceived;
                Ffmpeg.OutputDataReceived += process_OutputDataReceived;
                Ffmpeg.StartInfo = start;

                // Collected anew for each run by the error handler and logged when the extraction
                // fails.
                ErrorOutput = new List<string>();
                //if the file was found, start the progress
                if (File.Exists(processFile))
                {
                    try
                    {
                        // IsExtracting is set here and cleared only in the completion handler, so
                        // CanExtractMp3 blocks a second start while ffmpeg runs.
                        Bgw.RunWorkerAsync();
                        if (VideoPanel.ProgressViewBar.Value > 0)
                        {
                            VideoPanel.ProgressViewBar.Value = 0;
                        }
                        VideoPanel.ProgressViewPanel.Visibility = Visibility.Visible;
                        C.IsExtracting = true;
                    }
                    catch (Exception)
                    {
                        G.log(processFile + " was either not found or " + VideoPanel.ProgressViewBar.Value +
                              " makes trouble. At: " + DateTime.Now);
                    }
                }
                else
                {
                    MessageBox.Show(Language.Instance.ProcessNotFound, Language.Instance.ProcessNotFoundHint);
                }
            }
            catch (Exception exception)
            {
                G.log("Extraction could not be started for: " + C.FilePath + " " + exception);
                MessageBox.Show(Language.Instance.ExtractionUnsuccessfull, Language.Instance.ExtractionUnsuccessfullHint);
                return;
            }
            G.log(C.FilePath + " was played successfully on the video player at: " + DateTime.Now);
        }

        //execute your command here when the button is clicked.
        public System.Windows.Input.ICommand AddVideoCommand
        {
            get
            {
                return _addVideoCommand ?? (_addVideoCommand = new RelayCommand(Add, CanExecuteAdd));
            }
        }

        public void Add(object o)
        {
            MainHandler.AddNewVideo();
        }

        //Has to be true to invoke the add command
        private bool CanExecuteAdd(object o)
        {
            return true;
        }

        /// <summary>
        /// This function is invoked when the process throws an output data / gives some processed information
        /// </summary>
        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            Bgw.ReportProgress(0, e.Data);
        }

        /// <summary>
        /// This function is invoked when the process throws an error data / gives unprocessed information out
        /// </summary>
        private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            var str = e.Data;
            ErrorOutput.Add(str);
          
                // ffmpeg prints the input length once, as "Duration: hh:mm:ss.xx", on the error
                // stream; it becomes the divisor for the percentage.
                if (str != null && str.Contains("Duration: "))
                {
                    // Takes the eight characters after "Duration: ", so "Duration: 00:03:25.40"
                    // gives "00:03:25" and the fractional seconds are dropped.
                    _duration = str.Substring(str.IndexOf("Duration: ", StringComparison.Ordinal) + "Duration: ".Length, "00:00:00".Length);
                    _videoLength = DurationToSeconds(_duration);
                    
                }
                
                // ffmpeg writes its progress lines to the error stream, with "size=" and then
                // "time=hh:mm:ss", so progress is parsed here and not from standard output.
                if (str != null && str.Contains("size="))
                {
                    try
                    {
                        _reachedTime =DurationToSeconds(str.Substring(str.IndexOf("time=", StringComparison.Ordinal) + "time=".Length,
                            "00:00:00".Length));
                        // Example: time 00:01:30 against a length of 00:03:00 gives 90 / 180 * 100
                        // = 50.
                        var percentage = _reachedTime / _videoLength * 100;
                        // Reports at most once per progress line; a value above 100 is not
                        // reported at all.
                        while (percentage <= 100)
                        {
                            Bgw.ReportProgress((int)percentage);
                            // This blocks the thread that reads the error stream, so further
                            // ffmpeg lines wait half a second after each progress report.
                            Thread.Sleep(500); //sleep 500 ms / half a second for the progress bar
                            if (Math.Abs(percentage - 100) >= 0) break;
                            return;
                        }
                        if (Math.Abs(percentage - 100) >= 0) return;
                    }
                    catch (FormatException exception)
                    {
                        G.log("This string caused an exception: " + str + " exception string: " + exception);
                    }
                }
                
            
        }

        /// <summary>
        /// ffmpeg gives output information if the progress status has changed.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            VideoPanel.ProgressViewBar.Value = e.ProgressPercentage;
            VideoPanel.OutputProgressText.Text = e.ProgressPercentage + " %";
        }

        /// <summary>
        /// starts on the second thread to start the ffmpeg process 
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Ffmpeg.Start();
                // The priority can only be set once the process is running; below normal keeps the
                // GUI responsive during encoding.
                Ffmpeg.PriorityClass = ProcessPriorityClass.BelowNormal;
                // Both redirected streams are read asynchronously after Start, so neither pipe can
                // fill up and stall ffmpeg.
                Ffmpeg.BeginOutputReadLine();
                Ffmpeg.BeginErrorReadLine();
                Ffmpeg.WaitForExit();
                // ExitCode has to be read before Close, which releases the process handle.
                _exitCode = Ffmpeg.ExitCode;
                Ffmpeg.Close();
            }
            catch (Exception exception)
            {
                G.log("Do work event args: " + e + " ffmpeg exitcode is: " + _exitCode + exception);
            }
        }

        //set the tags for the extracted mp3 files
        private void SetMp3Tags(string filepath)
        {
            try
            {
                FileInfo thisVideoFile = new FileInfo(filepath);
                var videoName = Path.GetFileNameWithoutExtension(thisVideoFile.Name);

                // No tags are written unless both the thumbnail image and the extracted file
                // exist.
                if (!File.Exists(C.ThumbnailImage) || !thisVideoFile.Exists)
                    return;
                //create the tagging target.
                var file = TagLib.File.Create(filepath);
                TagLib.IPicture pic = new TagLib.Picture(C.ThumbnailImage);
                file.Tag.Pictures = new TagLib.IPicture[] { pic };
                file.Tag.Album = videoName;
                file.Tag.Title = videoName;
                file.Tag.Comment = Language.Instance.CommentTag;
                file.Tag.Year = Convert.ToUInt32(G.S.Year);

                file.Save();
            }
            catch (Exception exception)
            {
                G.log("Could not set tags! " + exception);
            }
        }

        /// <summary>
        /// When the ffmpeg process is finished executing.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //calculate finished process
            FileInfo myFile = new FileInfo(_pathToPlay);
            VideoPanel.ProgressViewPanel.Visibility = Visibility.Collapsed;


            //set the id3 tags
            SetMp3Tags(_pathToPlay);
            //extraction has finished:
            C.IsExtracting = false;
            // An exit code of -1 is only logged; otherwise success needs exit code 0 and the output
            // file existing with a non-zero length.
            if (_exitCode != -1)
            {
                if (_exitCode == 0 && myFile.Exists && myFile.Length != 0)
                {
                    //Successfull / check if the file plays
                    var endExtractionWindow = new EndExtractionWindow(_pathToPlay);
                    // Modal; the completion handler stays blocked until the window is closed.
                    endExtractionWindow.ShowDialog();
                }
                else
                {
                    MessageBox.Show(Language.Instance.ExtractionUnsuccessfull, Language.Instance.ExtractionUnsuccessfullHint);
                    G.log("Error output for the file: " + _pathToPlay + " is: " + string.Join(Environment.NewLine, ErrorOutput));
                }
            }
            else
            {
                G.log("Error output for file: " + _pathToPlay + " is: " + string.Join(Environment.NewLine, ErrorOutput));
            }
        }

        /// <summary>
        /// Gives a bool if the window is open or not
        /// </summary>
        /// <param name="windowName">
        /// just the name of the window. No suffix or prefix.
        /// </param>
        public static bool IsWindowOpen(string windowName)
        {
            bool windowOpen = false;
            var windows = Application.Current.Windows;
            foreach (var win in windows)
            {
                // Compares the type name without namespace; the result is true if any open window
                // matches.
                if (win.GetType().Name.Equals(windowName))
                {
                    windowOpen = true;
                }
            }
            return windowOpen;
        }

        /// <summary>
        /// Gives the float of the current progress
        /// </summary>
        /// <param name="wholeDuration"></param>
        /// <returns></returns>
        public static float DurationToSeconds(String wholeDuration)
        {
            int seconds = 0;
            // Null, empty or whitespace input, and input without a colon, returns 0.
            if (!String.IsNullOrEmpty(wholeDuration) && !String.IsNullOrWhiteSpace(wholeDuration))
            {
                int hours = 0;
                int minutes = 0;
                int durationInSeconds = 0;
                if (wholeDuration.Contains(":"))
                {
                    string[] splitTimes = wholeDuration.Split(':');
                    try
                    {
                        hours = Convert.ToInt32(splitTimes[0]);
                        minutes = Convert.ToInt32(splitTimes[1]);
                        durationInSeconds = Convert.ToInt32(splitTimes[2]);
                    }
                    catch (FormatException exception)
                    {
                        G.log("Those strings caused the exception: " + splitTimes[0] + splitTimes[1] + splitTimes[2] + "exception string: " + exception);
                    }
                    // Example: "00:03:25" gives 25 + 3 * 60 + 0 * 3600 = 205 whole seconds.
                    seconds += durationInSeconds + minutes * 60 + hours * 3600;
                }
                else
                {
                    seconds = 0;
                }
            }
            return seconds;
        }
    }
}
