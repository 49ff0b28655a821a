/*
 * Finds the songs listed in a text file inside the database.xml files on the connected drives, and
 * writes the matches the user keeps as an .m3u playlist or as one folder file per drive. On window
 * load the drives are enumerated and each database is deserialized into databaseCollection. Start
 * resets the result lists and runs a BackgroundWorker whose DoWork parses the input file into
 * InputListSongs and searches them in parallel, trying an exact tag match first and a scored
 * similarity search second. Search threads add hits to ThreadSongs under _threadSongsLock; on
 * completion Finished copies the hits at or above Settings.SearchAccuracy into Songs, which
 * CreateList writes out. _running gates the Start, Stop and close paths.
 */
using System;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Summonizer.Model;
using Microsoft.Win32;
using Summonizer.Dialog;
using System.Security;
using System.Text.RegularExpressions;
using Summonizer.Config;
using System.Text;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;

namespace Summonizer.ViewModel
{

    /// <summary>
    /// Bindable state and commands for the main window; its two window event handlers have to be
    /// wired to that window from outside, as nothing here subscribes them.
    /// </summary>
    class MainViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region member declaration

        /// <summary>
        /// Set true by OnStartExecuted and cleared by Finished, OnStopExecuted and by ReadInputFile
        /// when the input file is missing; it enables Start/Stop and decides whether closing asks
        /// for confirmation.
        /// </summary>
        private bool _running;
        private bool _progressBarVisible;
        private bool _searchingForVisible;
        private double _progressBarProgress;
        /// <summary>
        /// Written directly by the search threads without going through the Percentage setter;
        /// worker_ProgressChanged later reads it back through Percentage.
        /// </summary>
        private int _percentage;
        /// <summary>
        /// Count of input songs whose search has started; DoWork resets it to 0 and it is compared
        /// against ProgressBarMaximum, so with 20 input songs the bar runs from 0 to 20 rather than
        /// to 100.
        /// </summary>
        private int _currentProgressValue;

        private string _version;
        private string _inputFilePath;
        private string _outputTypeOption;
        private string _outputFileName;
        private string _searchingFor;
        /// <summary>
        /// Path of the database being deserialized, kept in a field so the catch block in
        /// ReadDatabases can retry that same file and name it in the error.
        /// </summary>
        private string _currentDbToRead;
        /// <summary>
        /// Filled by ReadingConnectedDrives and walked by CollectDatabases, so it must be read
        /// first.
        /// </summary>
        private DriveInfo[] _connectedDrives;
        /// <summary>
        /// Holds database.xml paths as untyped strings; ReadDatabases casts each entry back to
        /// string.
        /// </summary>
        private ArrayList _databaseFilePaths;

        /// <summary>
        /// Created and wired once in the constructor and reused for every search run.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// First created in OnWindowLoaded for the database loading phase; DoWork reuses it or
        /// makes a new one, and several paths close it.
        /// </summary>
        private StatusWindow statusWindow;

        /// <summary>
        /// Final result list shown to the user: the ThreadSongs entries that passed the accuracy
        /// threshold, copied by Finished.
        /// </summary>
        private ObservableCollection<Song> _songs;
        /// <summary>
        /// Raw hits collected from the parallel search; every add goes through _threadSongsLock.
        /// </summary>
        private ObservableCollection<Song> _threadSongs;
        /// <summary>
        /// Parsed lines of the input file; it is cleared in Finished so the next run rereads the
        /// file from scratch.
        /// </summary>
        private ObservableCollection<Song> _inputListSongs;

        /// <summary>
        /// Loaded once when the window loads; each input song is matched against every database it
        /// holds.
        /// </summary>
        private DatabaseCollection databaseCollection;
        /// <summary>
        /// Guards ThreadSongs.Add, which is called from several Parallel.ForEach threads at once.
        /// </summary>
        private readonly object _threadSongsLock = new object();

        public ICommand Close {get;private set;}
        public ICommand Start{ get; private set; }
        public ICommand Stop { get; private set; }
        public ICommand OpenSettings { get; private set; }
        public ICommand CreateList { get; private set; }
        public ICommand Help { get; private set; }
        public ICommand BuyBeer { get; private set; }
        public ICommand OpenInputFile{ get; private set; }

        /// <summary>
        /// Replaced wholesale by ReadSettings, so anything holding an older instance will not see
        /// reloaded values.
        /// </summary>
        private Config.SummonizerSettings _settings = null;

        /// <summary>
        /// Starts at 100 until DoWork sets it to the number of parsed input songs.
        /// </summary>
        private double _progressBarMaximum = 100;

        #endregion 

        #region ctor

        /// <summary>
        /// Wires the worker and the commands and then loads settings; if reading fails, default
        /// settings are written and read again, and if that throws the process is killed, because
        /// much of the class reads Settings.
        /// </summary>
        public MainViewModel()
        {
            // Shows the executing assembly's version number in the form "version x.y.z.w".
            _version = "version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            _running = false;
            // Creates empty Songs and ThreadSongs before the commands exist, since
            // OnCanCreateListExecute reads Songs.Count and would otherwise hit a null collection.
            Reset();
            _inputListSongs = new ObservableCollection<Song>();
            _settings = new SummonizerSettings ();
            databaseCollection = new DatabaseCollection ();

            worker = new BackgroundWorker ();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, and SearchFilesInDatabase reports once per song.
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            // CancelAsync throws InvalidOperationException unless cancellation is supported; Stop
            // and ReadInputFile both call it.
            worker.WorkerSupportsCancellation = true;

            Close = new RelayCommand(OnCloseExecuted, OnCanCloseExecute);
            Start = new RelayCommand(OnStartExecuted, OnCanStartExecute);
            Stop = new RelayCommand(OnStopExecuted, OnCanStopExecute);
            OpenSettings = new RelayCommand (OnOpenSettingsExecuted, OnCanOpenSettingsExecute);
            OpenInputFile = new RelayCommand (OnOpenInputFileExecuted, OnCanOpenInputFileExecute);
            CreateList = new RelayCommand(OnCreateListExecuted, OnCanCreateListExecute);
            // Help and BuyBeer are built without a can-execute predicate.
            Help = new RelayCommand(OnHelpExecuted);
            BuyBeer = new RelayCommand(OnBuyBeerExecuted);

            // Must exist before OnWindowLoaded runs CollectDatabases, which adds to it.
            _databaseFilePaths = new ArrayList ();

            // Read settings or create default settings
            if(!ReadSettings())
            {
                try
                {
                    CreateDefaultSettings();
                }
                catch(Exception)
                {
                    Errors.ErrorMessage("Unable to create default settings and therefore unable to launch the application properly.\r\rThe application will now shut down.", "Not able to create default settings");

                    // Kill ends the process at once, so OnWindowClosing does not run and no
                    // settings are written.
                    Process.GetCurrentProcess().Kill();
                }
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Its setter calls Changed; the search threads write _percentage directly instead, and
        /// Finished uses this setter to reset it to 0.
        /// </summary>
        public int Percentage 
        { 
            get 
            { 
                return _percentage; 
            }
            set 
            { 
                _percentage = value; 
                Changed("Percentage"); 
            } 
        }

        /// <summary>
        /// Set from the parallel search threads to the FileName of the song each one just started,
        /// so the shown text is whichever thread wrote last.
        /// </summary>
        public string SearchingFor
        {
            get
            {
                return _searchingFor;
            }
            set
            {
                _searchingFor = value;
                Changed("SearchingFor");
            }
        }

        /// <summary>
        /// Fixed lower bound; the bar counts songs from 0 up to ProgressBarMaximum.
        /// </summary>
        public double ProgressBarMinimum 
        { 
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// DoWork sets this to the number of parsed input songs, for example 22 for a file of 25
        /// lines with 3 blank ones.
        /// </summary>
        public double ProgressBarMaximum 
        { 
            get
            {
            return _progressBarMaximum; 
            }
            set 
            { 
                _progressBarMaximum = value; 
                Changed("ProgressBarMaximum"); 
            }
        }

        /// <summary>
        /// Turned on by DoWork and off by Finished and OnStopExecuted.
        /// </summary>
        public bool ProgressBarVisible 
        { 
            get
            {
                return _progressBarVisible; 
            }
            set 
            { 
                _progressBarVisible = value; 
                Changed("ProgressBarVisible"); 
            }
        }

        public bool SearchingForVisible
        {
            get
            {
                return _searchingForVisible; 
            }
            set 
            { 
                _searchingForVisible = value; 
                Changed("SearchingForVisible"); 
            }
        }

        /// <summary>
        /// Updated only by worker_ProgressChanged, which copies the latest counter value into it.
        /// </summary>
        public double ProgressBarProgress 
        { 
            get
            {
                return _progressBarProgress; 
            }
            set 
            { 
                _progressBarProgress = value; 
                Changed("ProgressBarProgress"); 
            }
        }

        /// <summary>
        /// Base name for both outputs: "&lt;name&gt;.m3u" in the playlist folder, or
        /// "&lt;name&gt;.vdjfolder" in each drive's folders directory; Start stays disabled while
        /// it is blank.
        /// </summary>
        public string OutputFileName 
        { 
            get
            {
                return _outputFileName; 
            }
            set 
            { 
                _outputFileName = value; 
                Changed("OutputFileName"); 
            }
        }

        /// <summary>
        /// Set by RadioButtonCommand; the exact, case-sensitive value "Playlist" selects the m3u
        /// output and any other value selects the folder file.
        /// </summary>
        public string OutputTypeOption 
        { 
            get
            {
                return _outputTypeOption; 
            }
            set 
            { 
                _outputTypeOption = value; 
                Changed("OutputTypeOption"); 
            }
        }

        public SummonizerSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
                Changed("Settings");
            }
        }

        /// <summary>
        /// CreateList is enabled only while this holds at least one song; only songs with Keep set
        /// are written out.
        /// </summary>
        public ObservableCollection<Song> Songs
        {
            get
            {
                return _songs;
            }
            set
            {
                _songs = value;
                Changed("Songs");
            }
        }

        /// <summary>
        /// The setter replaces the instance; Reset uses it to start each run with an empty list.
        /// </summary>
        public ObservableCollection<Song> ThreadSongs 
        { 
            get
            {
                return _threadSongs;
            }
            set
            {
                _threadSongs = value;
                Changed ("ThreadSongs");
            }
        }

        public ObservableCollection<Song> InputListSongs
        {
            get
            {
                return _inputListSongs;
            }
            set
            {
                _inputListSongs = value;
                Changed("InputListSongs");
            }
        }

        /// <summary>
        /// Set by the open-file dialog; Start stays disabled while it is blank, and ReadInputFile
        /// checks that the file exists.
        /// </summary>
        public string InputFilePath
        {
            get
            {
                return _inputFilePath;
            }
            set
            {
                _inputFilePath = value;
                Changed("InputFilePath");
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                Changed("Version");
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs on the thread that called RunWorkerAsync, the UI thread when Start is clicked, and
        /// reads the shared counter instead of e.ProgressPercentage, so it shows the latest count
        /// even if other threads have advanced it since the report.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressBarProgress = Percentage;
        }

        /// <summary>
        /// Raised after DoWork returns, also after cancellation or an exception, so Finished runs
        /// at the end of every search run.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Finished ();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so everything DoWork touches happens off the UI thread.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            DoWork(e);
        }

        private void CreateVirtualList()
        {
            try
            {
                // Exceptions that CreateVirtualFolder rethrows land in the catch below; the inner
                // exception is shown when there is one.
                if(OutputTypeOption == "Playlist")
                    CreatePlaylist ();
                else
                    CreateVirtualFolder();
            }
            catch(Exception ex)
            {
                Errors.ErrorMessage((ex.InnerException ?? ex).ToString(), "Error");
            }
        }

        /// <summary>
        /// Creates a playlist file
        /// </summary>
        private void CreatePlaylist()
        {
            // When the folder is missing, the else branch creates it and calls this method again,
            // and that second call takes this branch.
            if(Directory.Exists(Settings.PlaylistFolderPath))
            {
                // For example, PlaylistFolderPath "C:\Lists" and OutputFileName "party" give
                // "C:\Lists\party.m3u".
                string playlistPath = Settings.PlaylistFolderPath + Path.DirectorySeparatorChar + OutputFileName + ".m3u";

                if(File.Exists(playlistPath))
                {
                    // Answering No leaves the existing file untouched and shows nothing further.
                    if(MessageBoxResult.Yes == MessageBox.Show("Playlist already exists.\n\nDo you want to override it?", "Playlist already exists.", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                    {
                        try
                        {
                            // The writer below opens in append mode, so without this delete the
                            // new paths would be added after the old playlist's lines.
                            File.Delete(playlistPath);

                            using(TextWriter tw = new StreamWriter(playlistPath, true))
                            {
                                // One file path per line, in Songs order; songs the user unticked
                                // (Keep false) are left out.
                                foreach(var song in Songs)
                                {
                                    if(song.Keep)
                                    {
                                        tw.WriteLine(song.Path);
                                    }
                                }
                            }

                            MessageBox.Show("Playlist successfully created", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        catch(Exception ex)
                        {
                            Errors.ErrorMessage("Can't override file.\n\n" + ex.Message, "Can't override file.");
                        }
                    }
                }
                else
                {
                    try 
                    {
                        // Append mode on a file that does not exist creates it.
                        using(TextWriter tw = new StreamWriter(playlistPath, true))
                        {
                            foreach(var song in Songs)
                            {
                                if(song.Keep)
                                {
                                    tw.WriteLine(song.Path);
                                }
                            }
                        }

                        MessageBox.Show("Playlist successfully created", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    }
                    catch(Exception ex)
                    {
                        Errors.ErrorMessage("An error occured while trying to write the playlist.\n\n" + ex.Message, "Error while writing playlist");
                    }
                }
            }
            else
            {
                try
                {
                    // Errors in the recursive call are mostly caught inside it, so this message
                    // mainly covers a failed CreateDirectory.
                    Directory.CreateDirectory(Settings.PlaylistFolderPath);
                    CreatePlaylist();
                }
                catch(Exception)
                {
                    Errors.ErrorMessage("Playlist directory does not exist and I'm unable to create it.\nPlease make sure that you have write permission to the VirtualDJ folder", "Unable to create playlist folder");
                }

            }

        }

        /// <summary>
        /// Creates a virtual folder with the songs found in the user defined input file
        /// </summary>
        private void CreateVirtualFolder()
        {
            try
            {
                // Each kept song is written into a folder file on the drive it lives on, so one
                // list can produce one file per drive.
                foreach(var song in Songs)
                {
                    if(song.Keep)
                    {
                        // Root of the song's path, for example "D:\Music\a.mp3" gives "D:\".
                        var drive = Path.GetPathRoot(song.Path);

                        // Songs whose drive is not present are skipped without a message.
                        if(Directory.Exists(drive))
                        {
                            string vFolderPath = "";

                            // The system drive stores folder files under Settings.UsersPath; other
                            // drives use a fixed folders directory under their root.
                            if(drive == Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)))
                            {
                                vFolderPath = Settings.UsersPath + Path.DirectorySeparatorChar + "folders";
                            }
                            else
                            {
                                vFolderPath = drive + "VirtualDJ" + Path.DirectorySeparatorChar + "folders";
                            }

                            string vFolderFilePath = vFolderPath + Path.DirectorySeparatorChar + _outputFileName + ".vdjfolder";
                            // A no-op when the directory exists; it keeps the GetFiles call below
                            // from throwing DirectoryNotFoundException.
                            Directory.CreateDirectory(vFolderPath);
                            string[] files = Directory.GetFiles(vFolderPath, _outputFileName + ".vdjfolder", SearchOption.AllDirectories);
                            
                            // If the file exists, the song is merged into it; otherwise a new file
                            // holding just this song is written, so the first song on a drive
                            // creates the file and later ones extend it.
                            if(files.Count() > 0)
                            {
                                AddFileToVFolder(song, vFolderFilePath);
                            }
                            else
                            {
                                CreateVirtualFolder(song, vFolderFilePath);
                            }
                        }
                    }
                }

                // Shown once after the loop, however many songs were actually written.
                MessageBox.Show("Virtual folder successfully created", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch(Exception ex)
            {
                // Passes the failure up to CreateVirtualList, which shows it.
                throw ex;
            }
        }

        /// <summary>
        /// Builds a one-song folder object from the song's path and size and writes it;
        /// XmlWriter.Create replaces any file already at that path.
        /// </summary>
        private void CreateVirtualFolder(Song song, string vFolderPath)
        {
            try
            {
                var vFolder = new VirtualFolder();
                vFolder.song = new List<VirtualFolderSong>();
                var vFolderSong = new VirtualFolderSong ();
                vFolderSong.FilePath = song.Path;
                vFolderSong.FileSize = song.Size;
                vFolder.song.Add(vFolderSong);
                WriteVirtualFolder (vFolder, vFolderPath);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Serializes the folder object as indented XML to the given path, replacing the file's
        /// previous content.
        /// </summary>
        private void WriteVirtualFolder(VirtualFolder vFolder, string vFolderPath)
        {
            XmlWriter writer = null;
            
            try
            {
                XmlSerializer serializer = new XmlSerializer (typeof(VirtualFolder));
                var ns = new XmlSerializerNamespaces ();
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // xsi and xsd namespace declarations to the root element.
                ns.Add (string.Empty, string.Empty);
                
                XmlWriterSettings settings = new XmlWriterSettings ();
                settings.Indent = true;
                settings.IndentChars = " ";
                // Lets disposing the writer also close the file stream it opened.
                settings.CloseOutput = true;
                
                writer = XmlWriter.Create (vFolderPath, settings);
                
                using(writer)
                {
                    serializer.Serialize (writer, vFolder, ns);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                if(writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Reads the existing folder file, adds the song unless its path is already listed, and
        /// rewrites the whole file only when something was added.
        /// </summary>
        private void AddFileToVFolder(Song song, string vFolderPath)
        {
            XmlReaderSettings rs = new XmlReaderSettings ();
            // Turns off the reader's check for characters outside the XML character range, so such
            // characters in stored titles or paths do not stop deserialization.
            rs.CheckCharacters = false;
            XmlSerializer serializer = new XmlSerializer (typeof(VirtualFolder));
            
            VirtualFolder vFolder;
            
            using(XmlReader reader = XmlReader.Create(vFolderPath, rs))
            {
                vFolder = (VirtualFolder)serializer.Deserialize(reader);
            }
            
            // Duplicates are found by exact, case-sensitive path equality, so "D:\a.mp3" and
            // "d:\a.mp3" count as different entries.
            bool exists = vFolder.song.Any(x => x.FilePath == song.Path);
            
            if(!exists)
            {
                var vFolderSong = new VirtualFolderSong ();
                vFolderSong.FilePath = song.Path;
                vFolderSong.FileSize = song.Size;
                vFolder.song.Add(vFolderSong);
                WriteVirtualFolder (vFolder, vFolderPath);
            }
        }

        /// <summary>
        /// Read is called on the existing instance, which is why one is created first when
        /// _settings is null; on any exception _settings keeps its previous value and false is
        /// returned.
        /// </summary>
        private bool ReadSettings()
        {
            if(_settings == null)
                _settings = new SummonizerSettings ();
            
            try
            {
                _settings = Settings.Read();
                return true;
            }
            catch
            {}
            
            return false;
        }

        /// <summary>
        /// Writes the default settings file and reads it back; a failure is rethrown wrapped, with
        /// the original as its inner exception.
        /// </summary>
        private bool CreateDefaultSettings()
        {
            try
            {
                SummonizerSettings.CreateDefaultSettingsXML();
                return ReadSettings();
            }
            catch(Exception ex)
            {
                throw new Exception("Error while trying to create default settings.", ex);
            }
        }

        private void CreateDummyStuff()
        {
        }

        /// <summary>
        /// Single-file picker limited to .txt; cancelling leaves InputFilePath unchanged.
        /// </summary>
        private void OpenInputFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Text documents (.txt)|*.txt";
            dlg.Multiselect = false;
            
            bool? result = dlg.ShowDialog();
            
            if(result == true)
            {
                InputFilePath = dlg.FileName;
            }
        }

        /// <summary>
        /// Runs on the worker thread and appends one Song per non-blank line to InputListSongs.
        /// </summary>
        private void ReadInputFile()
        {
            if(!File.Exists(InputFilePath))
            {
                // Requests cancellation and clears _running; InputListSongs stays empty, so the
                // search that follows has nothing to process.
                worker.CancelAsync();
               _running = false;
               MessageBox.Show("Input file does not exist.", "No input file", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                try
                {
                    // ReadLines streams the file lazily, so errors while opening or reading
                    // surface inside the foreach and are caught below.
                    var lines = File.ReadLines(InputFilePath, Encoding.Default);
                    
                    foreach(var line in lines)
                    {
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            Song song = new Song();
                            
                            // Cleanup rules come from Settings and are applied before splitting,
                            // so they also shape Artist, Title and FileName.
                            var lineClean = Functions.CleanInputSongText(line, this.Settings);
                            
                            // "Artist - Title" splits into Artist "Artist" and Title "Title"; with
                            // more hyphens, "A - B - C" gives Artist "A" and Title "B", while the
                            // full text stays in FileName.
                            var lineSplit = lineClean.Split('-');
                            if (lineSplit.Count() >= 2)
                            {
                                song.Artist = lineSplit[0].Trim();
                                song.Title = lineSplit[1].Trim();
                            }
                            else
                            {
                                var lineSplitEnDash = lineClean.Split('–'); // this is a different char than the normal minus char
                                // Used only when no plain hyphen gave two parts, for lines such as
                                // "Artist – Title".
                                if (lineSplitEnDash.Count() >= 2)
                                {
                                    song.Artist = lineSplitEnDash[0].Trim();
                                    song.Title = lineSplitEnDash[1].Trim();
                                }
                            }
                            // FileName keeps the whole cleaned line; a line with neither separator
                            // leaves Artist and Title unset, which sends it down the file-name
                            // branch of FindSimilarDatabaseMatch.
                            song.FileName = lineClean.Trim();
                            InputListSongs.Add(song);
                        }
                    }
                }
                catch (ArgumentNullException e)
                {
                    Errors.ErrorMessage(e.Message); 
                }
                catch (ArgumentException e)
                {
                    Errors.ErrorMessage(e.Message);
                }
                catch (DirectoryNotFoundException e)
                {
                    Errors.ErrorMessage(e.Message);
                }
                catch (FileNotFoundException e)
                {
                    Errors.ErrorMessage(e.Message);           
                }
                catch (IOException e)
                {
                    Errors.ErrorMessage(e.Message);
                }
                catch (SecurityException e)
                {
                    Errors.ErrorMessage(e.Message);
                }
                catch (UnauthorizedAccessException e)
                {
                    Errors.ErrorMessage(e.Message);
                }
                catch (Exception e)
                {
                    Errors.ErrorMessage(e.Message);
                }
            }
        }

        /// <summary>
        /// Searches each input song against all loaded databases on up to Settings.Parallelism
        /// threads; cancellation goes through cts, which makes Parallel.ForEach stop starting new
        /// songs and throw OperationCanceledException, caught in DoWork.
        /// </summary>
        private void SearchFilesInDatabase(DoWorkEventArgs args)
        {
            var cts = new CancellationTokenSource();

            ParallelOptions po = new ParallelOptions();
            po.CancellationToken = cts.Token;
            // -1 means no limit, while 0 makes Parallel.ForEach throw ArgumentOutOfRangeException,
            // so the setting needs to be -1 or positive.
            po.MaxDegreeOfParallelism = Settings.Parallelism;

            Parallel.ForEach(
                InputListSongs, po, song =>
                {
                    if(worker.CancellationPending)
                    {
                        args.Cancel = true;
                        // The body already in progress keeps going through its databases; the
                        // inner check below is what cuts it short.
                        cts.Cancel(); //This will cancel the loop     
                    }

                    // Counts started songs; the value doubles as the progress bar position.
                    _currentProgressValue = _currentProgressValue + 1;

                    SearchingFor = song.FileName;
                    _percentage = _currentProgressValue;
                    // Queues worker_ProgressChanged on the UI thread with the new count.
                    worker.ReportProgress(_percentage);
                
                    // Each database is tried with the exact match first and the scored search
                    // second, so one input song can collect hits from several databases.
                    foreach(VirtualDJ_Database database in databaseCollection)
                    {
                        if(worker.CancellationPending)
                        {
                            args.Cancel = true;   
                            // Leaves only this song's database loop; the outer Parallel.ForEach
                            // stops through cts.
                            break;
                        }
                        
                        if(!FindExactDatabaseMatch(song, database))
                        {
                            FindSimilarDatabaseMatch(song, database);
                        }
                        
                    }
                }
            );
        }

        /// <summary>
        /// Builds two search strings for SearchTrack, a whitespace-collapsed "artist - title" and a
        /// space-free form, then scores either every track or a prefiltered subset depending on
        /// Settings.SearchAlgo.
        /// </summary>
        private void FindSimilarDatabaseMatch(Song song, VirtualDJ_Database database)
        {
            string songConcated;
            string songConcatedNoBlank = "";
            
            if(song.Artist == null || song.Title == null)
            {
                // For a file-name line like "daft punk  around", songConcated becomes "daft punk
                // around" and songConcatedNoBlank becomes "daftpunkaround", with hyphens removed
                // as well.
                songConcated = Regex.Replace(song.FileName, @"\s+"," ");
// edited this to remove th - when we search for them should be removed
                songConcatedNoBlank = songConcated.Replace(" ","").Replace("-","");
            }
            else
            {
                // For Artist "Daft  Punk" and Title "Around", songConcated is "Daft Punk - Around"
                // and songConcatedNoBlank is "DaftPunk-Around", with the hyphen kept.
                songConcated = song.Artist + " - " + song.Title;
                songConcated = Regex.Replace(songConcated, @"\s+", " ");
                songConcatedNoBlank = songConcated.Replace(" ","");
            }
            
            // Any exception in the whole search is swallowed, so this database then yields no
            // further similar matches for the song.
            try
            {
                IEnumerable<VirtualDJ_DatabaseSong> trackList = database.Song;
                IEnumerable<VirtualDJ_DatabaseSong> results;

                // "Slow" scores every track in the database; any other value filters candidates
                // first.
                if(Settings.SearchAlgo == "Slow")
                {
                    if (trackList != null)
                    {
                        foreach(var track in trackList)
                        {
                            SearchTrack(track,songConcated, songConcatedNoBlank);
                        }
                    }
                }
                else
                {
                    string artistPart = "";
                    string titlePart = "";
                    
                    // FileName is split on single spaces without collapsing runs, so empty parts
                    // can appear, and Contains with an empty string is true.
                    string[] filenamePart = song.FileName.Split(' ');
                    
                    // Prefix of up to three characters, for example "Daft Punk" gives "Daf" and
                    // "U2" gives "U2".
                    if(song.Artist != null)
                        artistPart = song.Artist.Substring(0, Math.Min(3, song.Artist.Length));
                    if(song.Title != null)
                        titlePart = song.Title.Substring(0, Math.Min(3, song.Title.Length));
                    
                    // Candidates are tracks whose author or title contains either prefix, in
                    // either field.
                    if(song.Artist != null || song.Title != null)
                        {
                            results = database.Song.Where(t => t.Tags != null && t.Tags[0].Author != null &&
                                                           t.Tags[0].Title != null &&
                                                           (t.Tags[0].Author.Contains(artistPart) ||
                                                            t.Tags[0].Title.Contains(titlePart) ||
                                                            t.Tags[0].Author.Contains(titlePart) ||
                                                            t.Tags[0].Title.Contains(artistPart)));
                        }
                    else
                    {
                        // With no artist or title, the word count decides how much of the file
                        // name the track's path must contain: for 1 to 5 words it must contain
                        // every word, for more only the first and the last; "one two three" takes
                        // case 3.
                        switch(filenamePart.Count())
                        {
                            case 1:
                            results = database.Song.Where(t => t.Tags != null &&
                                                          t.Tags[0].Author != null &&
                                                          t.Tags[0].Title != null &&
                                                          (t.Tags[0].Author.Contains(artistPart) ||
                                                           t.Tags[0].Title.Contains(titlePart) ||
                                                           t.Tags[0].Author.Contains(titlePart) ||
                                                           t.Tags[0].Title.Contains(artistPart) ||
                                                           t.FilePath.Contains(filenamePart[0])));
                            break;
                                
                            case 2:
                            results = database.Song.Where(t => t.Tags != null &&
                                                          t.Tags[0].Author != null &&
                                                          t.Tags[0].Title != null &&
                                                          (t.Tags[0].Author.Contains(artistPart) ||
                                                           t.Tags[0].Title.Contains(titlePart) ||
                                                           t.Tags[0].Author.Contains(titlePart) ||
                                                           t.Tags[0].Title.Contains(artistPart) ||
                                                           (t.FilePath.Contains(filenamePart[0]) &&
                                                            t.FilePath.Contains(filenamePart[1]))));
                            break;

                            case 3:
                            results = database.Song.Where(t => t.Tags != null &&
                                                          t.Tags[0].Author != null &&
                                                          t.Tags[0].Title != null &&
                                                          (t.Tags[0].Author.Contains(artistPart) ||
                                                           t.Tags[0].Title.Contains(titlePart) ||
                                                           t.Tags[0].Author.Contains(titlePart) ||
                                                           t.Tags[0].Title.Contains(artistPart) ||
                                                           (t.FilePath.Contains(filenamePart[0]) &&
                                                            t.FilePath.Contains(filenamePart[1]) &&
                                                            t.FilePath.Contains(filenamePart[2]))));
                            break;

                            case 4:
                            results = database.Song.Where(t => t.Tags != null &&
                                                          t.Tags[0].Author != null &&
                                                          t.Tags[0].Title != null &&
                                                          (t.Tags[0].Author.Contains(artistPart) ||
                                                           t.Tags[0].Title.Contains(titlePart) ||
                                                           t.Tags[0].Author.Contains(titlePart) ||
                                                           t.Tags[0].Title.Contains(artistPart) ||
                                                           (t.FilePath.Contains(filenamePart[0]) &&
                                                            t.FilePath.Contains(filenamePart[1]) &&
                                                            t.FilePath.Contains(filenamePart[2]) &&
                                                            t.FilePath.Contains(filenamePart[3]))));
                            break;

                            case 5:
                            results = database.Song.Where(t => t.Tags != null &&
                                                          t.Tags[0].Author != null &&
                                                          t.Tags[0].Title != null &&
                                                          (t.Tags[0].Author.Contains(artistPart) ||
                                                           t.Tags[0].Title.Contains(titlePart) ||
                                                           t.Tags[0].Author.Contains(titlePart) ||
                                                           t.Tags[0].Title.Contains(artistPart) ||
                                                           (t.FilePath.Contains(filenamePart[0]) &&
                                                            t.FilePath.Contains(filenamePart[1]) &&
                                                            t.FilePath.Contains(filenamePart[2]) &&
                                                            t.FilePath.Contains(filenamePart[3]) &&
                                                            t.FilePath.Contains(filenamePart[4]))));
                            break;

                            default:
                            results = database.Song.Where(t => t.Tags != null &&
                                                          t.Tags[0].Author != null &&
                                                          t.Tags[0].Title != null &&
                                                          (t.Tags[0].Author.Contains(artistPart) ||
                                                           t.Tags[0].Title.Contains(titlePart) ||
                                                           t.Tags[0].Author.Contains(titlePart) ||
                                                           t.Tags[0].Title.Contains(artistPart) ||
                                                           (t.FilePath.Contains(filenamePart[0]) &&
                                                            t.FilePath.Contains(filenamePart[filenamePart.Count() - 1]))));
                            break;
                        }
                    }

                    // Where is lazy, so the filter runs during this loop, and an exception thrown
                    // by it is caught by the catch below.
                    if(results != null)
                    {
                        foreach(var result in results)
                        {
                            SearchTrack(result, songConcated, songConcatedNoBlank);
                        }
                    }
                }

            } 
            catch(Exception)
            {
                 
            }
        }

        /// <summary>
        /// Scores a track against the search strings in five ways: against "artist - title",
        /// against the artist alone, against the title alone, against the file name without
        /// extension, and against artist+title with no spaces. The best score wins. The track is
        /// added only when that score reaches Settings.SearchAccuracy. A track whose file is gone
        /// gets size 0.
        /// </summary>
        private void SearchTrack(VirtualDJ_DatabaseSong track, string artistTitleString, string artistTitleConcated)
        {
            // Five scores are computed below and the highest one is kept in _bestMatch.
            int _bestMatch = 0;
            int _artistCompare = 0;
            int _titleCompare = 0;
            int _filepathCompare = 0;
            int _artistTitleCompareNoBlank = 0;

            string _title = "";
            string _artist = "";

            // Callers filter out tracks without Tags; a missing title or author becomes an empty
            // string so the concatenations and comparisons below work on non-null text.
            if(track.Tags[0].Title != null)
                _title = track.Tags[0].Title;
            if(track.Tags[0].Author != null)
                _artist = track.Tags[0].Author;


            // Remix stripping applies to the scoring only; the stored hit uses the original tag
            // values.
            if(Settings.RemoveRemix == "Yes")
            {
                _title = Functions.RemoveRemix(_title);
                _artist = Functions.RemoveRemix(_artist);
            }
           
            // Same "artist - title" layout that FindSimilarDatabaseMatch uses to build the search
            // string.
            _bestMatch = CompareString.Compare(artistTitleString, _artist + " - " + _title);
           
            _artistCompare = CompareString.Compare(artistTitleString, _artist);
            _titleCompare = CompareString.Compare(artistTitleString, _title);
           
            if(track.FilePath != null)
                _filepathCompare = CompareString.Compare(artistTitleString, Path.GetFileNameWithoutExtension(track.FilePath));

            // Author "Daft Punk" and Title "One More Time" give "DaftPunkOneMoreTime", compared
            // with the caller's space-free string.
            _artistTitleCompareNoBlank = CompareString.Compare(artistTitleConcated, _artist.Replace(" ", "") + _title.Replace(" ", ""));
            
            if(_artistCompare > _bestMatch)
                _bestMatch = _artistCompare;
            if(_titleCompare > _bestMatch)
                _bestMatch = _titleCompare;
            if(_filepathCompare > _bestMatch)
                _bestMatch = _filepathCompare;
            if( _artistTitleCompareNoBlank > _bestMatch)
                _bestMatch = _artistTitleCompareNoBlank;
                    
            // Finished checks Match against SearchAccuracy again before copying into Songs.
            if(_bestMatch >= Settings.SearchAccuracy)
            {
                Song similarSong = new Song();
                similarSong.Artist = track.Tags[0].Author;
                similarSong.Title = track.Tags[0].Title;
                similarSong.Path = track.FilePath;
                // This size is what a folder file later stores as the song's FileSize.
                similarSong.Size = GetFileSize(track.FilePath);
                similarSong.SearchString = artistTitleString;
                similarSong.Match = _bestMatch;
                similarSong.Keep = true;
                // Adds to the shared result list from parallel threads, one at a time.
                lock(_threadSongsLock)
                    ThreadSongs.Add(similarSong);
            }
        }

        /// <summary>
        /// Returns the file's length in bytes, or 0 when no file is at the path.
        /// </summary>
        private long GetFileSize(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            return fi.Exists ? fi.Length : 0;
        }

        private bool FindExactDatabaseMatch(Song inputSong, VirtualDJ_Database database)
        {
            try
            {
                // Get songs from database where artist or title matches.
                // An exact match is the case that either artist OR title have the same value in 
                // the database and the song into the search box
                
                VirtualDJ_DatabaseSong dbSong = database.Song.Where(t => t.Tags != null && t.Tags[0].Author != null && t.Tags[0].Title != null && (t.Tags[0].Author.Equals(inputSong.Artist) || t.Tags[0].Title.Equals(inputSong.Title) || t.Tags[0].Author.Equals(inputSong.Title) || t.Tags[0].Title.Equals(inputSong.Artist))).Single();
                
                Song newSong = new Song();
                newSong.Artist = dbSong.Tags[0].Author;
                newSong.Title = dbSong.Tags[0].Title;
                newSong.Path = dbSong.FilePath;
                newSong.SearchString = inputSong.FileName;                       
                // Scored against the whole input line, so Finished drops an exact hit whose score
                // falls below SearchAccuracy.
                newSong.Match = CompareString.Compare(newSong.SearchString, newSong.Artist + " - " + newSong.Title);
                newSong.Keep = true;    
                
                lock(_threadSongsLock)
                    ThreadSongs.Add(newSong);
                
                return true;
            }
            catch (Exception)
            {
                // False makes SearchFilesInDatabase fall back to FindSimilarDatabaseMatch for this
                // database.
                return false;
            }
        }

        /// <summary>
        /// Deserializes every collected database.xml into databaseCollection. When a file fails,
        /// the failing path is retried once through CreateTempDatabaseToRead; if the retry fails
        /// too, an error names that database and the next one is read.
        /// </summary>
        private void ReadDatabases()
        {
            foreach(var file in _databaseFilePaths)
            {
                try
                {
                    // The status line shows the root of the drive each database comes from.
                    statusWindow.Status = "Reading database: " + Directory.GetDirectoryRoot((string)file);
                    _currentDbToRead = (string)file;
                    
                    XmlSerializer serializer = new XmlSerializer (typeof(VirtualDJ_Database));
                    VirtualDJ_Database db;
                    // Default reader settings reject characters outside the XML range; that
                    // failure leads to the cleaned retry in the catch.
                    using(XmlReader reader = XmlReader.Create(_currentDbToRead))
                    {
                        db = (VirtualDJ_Database)serializer.Deserialize(reader);
                        databaseCollection.Add(db);
                    }
                }
                catch(Exception)
                {
                    try
                    {
                        CreateTempDatabaseToRead(_currentDbToRead);
                    }
                    catch (Exception ex)
                    {
                        Errors.ErrorMessage("Unable to read the database " + _currentDbToRead + ".\n\n" + ex.Message, "Error reading database");
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a string in a MemoryStream positioned at the start; the StreamWriter is not
        /// disposed, because disposing it would also close the stream the reader needs.
        /// </summary>
        private Stream GenerateStreamFromString(string inputString)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(inputString);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Retry path for a database the plain reader rejected: the whole file is read as text,
        /// invalid XML characters are stripped, and the cleaned text is parsed from memory; nothing
        /// is written back to disk.
        /// </summary>
        private void CreateTempDatabaseToRead(string databasePath)
        {
            string _databaseString = "";
            
            try
            {
                _databaseString = File.ReadAllText(databasePath, Encoding.Default);
                
                _databaseString = Functions.CleanInvalidXmlChars(_databaseString);
                
                Stream st = GenerateStreamFromString(_databaseString);
                
                XmlReaderSettings rs = new XmlReaderSettings ();
                // Also disables the character check, for anything the cleanup leaves behind.
                rs.CheckCharacters = false;
                XmlSerializer serializer = new XmlSerializer (typeof(VirtualDJ_Database));
                
                VirtualDJ_Database db;
                using(XmlReader reader = XmlReader.Create(st, rs))
                {
                    db = (VirtualDJ_Database)serializer.Deserialize(reader);
                    databaseCollection.Add(db);
                }
                
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Drops the reference to the possibly large file text once parsing is done.
                _databaseString = null;
            }
        }

        private void ReadingConnectedDrives()
        {
            // Lists all drives, including ones that are not ready; File.Exists is false on those,
            // so CollectDatabases skips them.
            _connectedDrives = DriveInfo.GetDrives();
        }

        /// <summary>
        /// Gathers one database path per drive and then loads them all; errors on individual
        /// databases are reported inside ReadDatabases and do not stop the loading.
        /// </summary>
        private void CollectDatabases()
        {
            foreach(DriveInfo drive in _connectedDrives)
            {
                // Drive names look like "C:\", the same form GetPathRoot returns for the System
                // folder, so this picks out the system drive.
                if(drive.Name == Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)))
                {
                    // The system drive's database is looked up under Settings.UsersPath instead of
                    // the drive root.
                    string databasePath = Settings.UsersPath + Path.DirectorySeparatorChar + "database.xml";
                    
                    if(File.Exists(databasePath))
                    {
                        _databaseFilePaths.Add(databasePath);
                    }
                }
                else
                {
                    string databasePath = Path.DirectorySeparatorChar + "VirtualDJ"+ Path.DirectorySeparatorChar + "database.xml";
                    if(File.Exists(drive.Name + databasePath))
                    {
                        _databaseFilePaths.Add(drive.RootDirectory + databasePath);
                    }
                }
            }
            
            try
            {
                ReadDatabases();
            }
            catch(Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// When nothing is running, this closes the main window, whose Closing handler saves the
        /// settings and shuts down. When something is running, it kills the process if the user
        /// answers Yes.
        /// </summary>
        private void Closing()
        {
            // The status window is closed first so it does not stay open behind the confirmation
            // box or after the main window closes.
            if(statusWindow != null)
            {
                statusWindow.Close();
            }

            if(_running)
            {
                // No and Cancel both leave the application running.
                if(MessageBoxResult.Yes == MessageBox.Show("An operation is still running.\n\nDo you really want to exit?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning))
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
            else
                Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// Replaces both lists with new empty instances through the setters, so bound views are
        /// notified.
        /// </summary>
        private void Reset()
        {
            ThreadSongs = new ObservableCollection<Song>();
            Songs = new ObservableCollection<Song>();
        }

        private void BuyMeABeer()
        {
            DonationDialog donationDialog = new DonationDialog();
            donationDialog.ShowDialog();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Will be called inside the worker_DoWork method.
        /// </summary>
        /// <param name="e"></param>
        public void DoWork(DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread and fills InputListSongs before the search reads it.
                ReadInputFile();

                // Reuses the status window when it is initialized; otherwise a new one is created
                // and shown.
                if(!statusWindow.IsInitialized)
                {
                    statusWindow = new StatusWindow();
                    statusWindow.Show();
                }
                statusWindow.Status = "Searching files in database...";

                ProgressBarVisible = true;
                SearchingForVisible = true;

                // The bar's maximum is the number of parsed songs, so each started song advances
                // it by one.
                ProgressBarMaximum = Convert.ToDouble(InputListSongs.Count());
                // Reset before each run so the bar restarts at 0.
                _currentProgressValue = 0;

                SearchFilesInDatabase(e);
            }
            catch(OperationCanceledException)
            {
                //do not write exception to command line.
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Runs through worker_RunWorkerCompleted after every run; with SearchAccuracy 80 and hits
        /// scored 92 and 75, only the 92 reaches Songs; it then hides the progress UI and clears
        /// the input list.
        /// </summary>
        private object Finished()
        {
            if(statusWindow != null)
            {
                statusWindow.Close();
            }

            foreach(var song in ThreadSongs)
            {
                if(song != null)
                {
                    if(song.Match >= Settings.SearchAccuracy)
                        Songs.Add(song);
                }
            }
        
            ProgressBarVisible = false;
            SearchingForVisible = false;
            Percentage = 0;
            InputListSongs.Clear();
            _running = false;
            return true;
        }

        #endregion

        #region commands

        /// <summary>
        /// A new command is built on every read; the command parameter must be a string, such as
        /// "Playlist", or the cast throws InvalidCastException.
        /// </summary>
        public RelayCommand RadioButtonCommand
        {
            get
            {
                return new RelayCommand(p => OutputTypeOption = (string)p);
            }
        }

        private bool OnCanCreateListExecute(object obj)
        {
            return Songs.Count > 0;
        }

        private void OnCreateListExecuted(object obj)
        {
            CreateVirtualList ();
        }

        private bool OnCanOpenSettingsExecute(object obj)
        {
            return true;
        }

        /// <summary>
        /// Settings are reloaded only when the dialog result is true; cancelling or closing the
        /// dialog keeps the current Settings.
        /// </summary>
        private void OnOpenSettingsExecuted(object obj)
        {
            SettingsDialog settings = new SettingsDialog();
            settings.ShowDialog();

            if (settings.DialogResult ?? false)
            {
                ReadSettings ();
            }
        }

        private bool OnCanCloseExecute(object obj)
        {
            return true;
        }

        /// <summary>
        /// Write errors are ignored so closing still goes ahead; OnWindowClosing writes the
        /// settings again when the main window actually closes.
        /// </summary>
        private void OnCloseExecuted(object obj)
        {
            try
            {
                Settings.WriteSettings(Settings);
            }
            catch{}

            Closing();
        }

        private bool OnCanStartExecute(object obj)
        {
            // All four conditions must hold: input file, output type, output name, and no run in
            // progress.
            return !string.IsNullOrWhiteSpace(InputFilePath) && !string.IsNullOrWhiteSpace(_outputTypeOption) && !string.IsNullOrWhiteSpace(_outputFileName) && !_running;
        }

        private void OnStartExecuted(object obj)
        {
            // Previous results are cleared before the new run starts.
            Reset();
            // RunWorkerAsync throws InvalidOperationException on a busy worker; this can happen
            // after Stop, which clears _running while the worker is still finishing.
            if(!worker.IsBusy)
            {
                _running = true;
                worker.RunWorkerAsync();
            }
        }

        private bool OnCanStopExecute(object obj)
        {
            return _running && worker.IsBusy;
        }

        private void OnStopExecuted(object obj)
        {
            if(worker.IsBusy)
            {
                // Only sets CancellationPending, which the search threads poll; Finished still
                // runs later through RunWorkerCompleted.
                worker.CancelAsync();
                _running = false;
                ProgressBarVisible = false;
                Reset();
            }
        }

        private bool OnCanOpenInputFileExecute(object obj)
        {
            return true;
        }

        private void OnOpenInputFileExecuted(object obj)
        {
            OpenInputFileDialog();
        }
        #endregion
        
        #region WindowEvents

        /// <summary>
        /// While a run is in progress, anything but Yes cancels the close, and Yes lets it go ahead
        /// without writing settings; otherwise settings are written, the status window is closed
        /// and the application shuts down.
        /// </summary>
        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if(_running)
            {
                if(MessageBoxResult.Yes != MessageBox.Show("An operation is still running.\n\nDo you really want to exit?", "Warning", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                try
                {
                    Settings.WriteSettings(Settings);
                }
                catch{}

                if(statusWindow != null)
                {
                    statusWindow.Close();
                }
                
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Drives have to be listed before CollectDatabases walks them; the databases load
        /// synchronously while the status window is shown.
        /// </summary>
        internal void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            ReadingConnectedDrives();                
            statusWindow = new StatusWindow("Reading databases....");
            statusWindow.Show();
            
            try
            {
                CollectDatabases();
            }
            catch(Exception ex)
            {
                Errors.ErrorMessage("Error while reading the databases.\n\n" + ex.Message + "\n\nI'm not able to start the application properly.\nThe application will now shut down.", "Error reading databases");
                
                if(statusWindow != null)
                {
                    statusWindow.Close();
                }
                
                // The application cannot work without its databases, so it stops here instead of
                // continuing with an empty collection.
                Process.GetCurrentProcess().Kill();
            }
            
            statusWindow.Close();
        }

        #endregion

        #region HelpDialog


        /// <summary>
        /// Modal, so the main window waits until the help dialog closes.
        /// </summary>
        private void OnHelpExecuted(object o)
        {
            HelpDialog help = new HelpDialog();
            help.ShowDialog();
        }

        private void OnBuyBeerExecuted(object o)
        {
            // Opens the donation dialog modally.
            BuyMeABeer();
        }

        #endregion

    }
}
