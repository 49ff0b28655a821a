/*
 * A WPF settings window that is its own DataContext and view model. The constructor reads the
 * saved settings, copies them into bindable properties and checks the matching radio buttons.
 * Every property setter raises PropertyChanged and marks the dialog as changed, which is what
 * enables the Apply command. Apply copies the properties back into the settings object, writes the
 * XML file and closes with DialogResult true; Cancel closes with false and writes nothing. The
 * folder commands and radio button handlers feed user choices through the same setters.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using Summonizer.Config;
using System.Windows.Forms;

namespace Summonizer.Dialog
{
    public partial class SettingsDialog : INotifyPropertyChanged
    {
        #region Membervariables
        /// <summary>
        /// Set by every property setter except Settings and cleared once at the end of loading;
        /// Apply is enabled only while it is true.
        /// </summary>
        bool _changesMade = false;
        int _vdjVersion;
        string _usersPath;
        /// <summary>
        /// Holds the settings object returned by Read; WriteSettings copies the edited values into
        /// it before saving.
        /// </summary>
        SummonizerSettings _summonizerSettings;

        int _accuracy;
        string _searchAlgo;

        string _playlistFolderPath;
        int _parallelism;
        string _removeRemix;

        string _charsToFilter;

        #endregion

        #region Viewmodel

        public ICommand Apply { get; private set; }
        public ICommand Cancel { get; private set; }
        public ICommand OpenUsersPath { get; private set; }
        public ICommand OpenPlaylistPath { get; private set; }

        public SettingsDialog()
        {
            InitializeComponent();

            this.DataContext = this;

            try
            {
                _summonizerSettings = new SummonizerSettings();
                // If Read throws, the field keeps the default instance created on the line above
                // and no property is assigned. The error is shown and the window still opens.
                _summonizerSettings = _summonizerSettings.Read();

                //Set the settings in the properties    
                VDJVersion = _summonizerSettings.DatabaseVersion;
                UsersPath = _summonizerSettings.UsersPath;             
                Accuracy = _summonizerSettings.SearchAccuracy;
                SearchAlgo = _summonizerSettings.SearchAlgo;
                PlaylistFolderPath = _summonizerSettings.PlaylistFolderPath;
                Parallelism = _summonizerSettings.Parallelism;
                RemoveRemix = _summonizerSettings.RemoveRemix;
                CharsToFilter = _summonizerSettings.CharsToFilter;

                // Checking a radio button raises its Checked handler, which sets SearchAlgo again;
                // the changed flag is cleared after these, so Apply waits for an edit.
                if (SearchAlgo == "Fast")
                {
                    rbFast.IsChecked = true;
                }
                else
                {
                    rbSlow.IsChecked = true;
                }

                if (RemoveRemix == "Yes")
                {
                    rbYes.IsChecked = true;
                }
                else
                {
                    rbNo.IsChecked = true;
                }
                _changesMade = false;

            }
            catch (Exception e)
            {
                // Read wraps its file and XML errors, so the inner exception appended here carries
                // the underlying cause.
                Errors.ErrorMessage(e.Message + "\r\n\n" + e.InnerException, "Error while reading settings");
            }

            //Initialize viewmodel handlers
            Apply = new RelayCommand(OnApplyExecuted, OnCanApplyExecute);
            // These commands, like Apply above, are built after the try block, so they exist even
            // when reading the settings failed.
            Cancel = new RelayCommand(OnCancelExecuted, OnCanCancelExecute);
            OpenUsersPath = new RelayCommand(OnOpenUsersPathExecuted, OnCanOpenUsersPathExecute);
            OpenPlaylistPath = new RelayCommand(OnOpenPlaylistPathExecuted, OnCanOpenPlaylistPathExecute);

        }
        #endregion

        #region Getter/Setter
        /// <summary>
        /// Unlike the other setters, replacing Settings neither marks a change nor reloads the
        /// bound properties.
        /// </summary>
        public SummonizerSettings Settings 
        {
            get { return _summonizerSettings; }
            set { _summonizerSettings = value; Changed("Settings"); }
        }

        public string PlaylistFolderPath
        {
            get { return _playlistFolderPath; }
            set { _playlistFolderPath = value; Changed("PlaylistFolderPath"); _changesMade = true; }
        }
        public string SearchAlgo
        {
            get { return _searchAlgo; }
            set { _searchAlgo = value; Changed("SearchAlgo"); _changesMade = true; }
        }

        public string RemoveRemix
        {
            get { return _removeRemix; }
            set { _removeRemix = value; Changed("RemoveRemix"); _changesMade = true; }
        }
        public int Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; Changed("Accuracy"); _changesMade = true; }
        }
        public int VDJVersion
        {
            get { return _vdjVersion; }
            set { _vdjVersion = value; Changed("VDJVersion"); _changesMade = true; }
        }

        public string UsersPath
        {
            get { return _usersPath; }
            set { _usersPath = value; Changed("UsersPath"); _changesMade = true; }
        }

        public int Parallelism
        {
            get { return _parallelism; }
            set { _parallelism = value; Changed("Parallelism"); _changesMade = true; }
        }
        public string CharsToFilter
        {
            get { return _charsToFilter; }
            set { _charsToFilter = value; Changed("CharsToFilter"); _changesMade = true; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies all eight bound properties into the settings object and saves it through
        /// SummonizerSettings.WriteSettings; any failure propagates to OnApplyExecuted.
        /// </summary>
        private void WriteSettings()
        {
            // Write
            try
            {
                _summonizerSettings.DatabaseVersion = VDJVersion;
                _summonizerSettings.UsersPath = UsersPath;
                _summonizerSettings.SearchAccuracy = Accuracy;
                _summonizerSettings.SearchAlgo = SearchAlgo;
                _summonizerSettings.PlaylistFolderPath = PlaylistFolderPath;
                _summonizerSettings.Parallelism = Parallelism;
                _summonizerSettings.RemoveRemix = RemoveRemix;
                _summonizerSettings.CharsToFilter = CharsToFilter;

                // Settings returns the same object as _summonizerSettings, so the object is passed
                // to its own WriteSettings method.
                Settings.WriteSettings(_summonizerSettings);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        #endregion

        #region RelayCommands

        private bool OnCanOpenPlaylistPathExecute(object obj)
        {
            return true;
        }

        /// <summary>
        /// Presets the browser to the user's Personal folder and stores the choice only on OK, so
        /// cancelling leaves PlaylistFolderPath and the change flag untouched.
        /// </summary>
        private void OnOpenPlaylistPathExecuted(object obj)
        {
            FolderBrowserDialogEx fb = new FolderBrowserDialogEx();
            fb.Description = "Path to VirtualDJ playlist folder in My Documents";
            fb.ShowNewFolderButton = true;
            fb.ShowEditBox = true;
            fb.NewStyle = true;
            fb.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            fb.ShowFullPathInEditBox = false;
            fb.RootFolder = Environment.SpecialFolder.MyComputer;

            DialogResult result = fb.ShowDialog();
            // Fully qualified because, inside this window, the name DialogResult in an expression
            // refers to the window's own bool? property.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                PlaylistFolderPath = fb.SelectedPath;
            }
        }

        private bool OnCanOpenUsersPathExecute(object obj)
        {
            return true;
        }

        /// <summary>
        /// Same flow as the playlist browser, but the choice goes to UsersPath; the playlist path
        /// is not updated to follow it.
        /// </summary>
        private void OnOpenUsersPathExecuted(object obj)
        {
            FolderBrowserDialogEx fb = new FolderBrowserDialogEx();
            fb.Description = "Path to VirtualDJ folder in My Documents";
            fb.ShowNewFolderButton = true;
            fb.ShowEditBox = true;
            fb.NewStyle = true;
            fb.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            fb.ShowFullPathInEditBox = false;
            fb.RootFolder = Environment.SpecialFolder.MyComputer;

            DialogResult result = fb.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                UsersPath = fb.SelectedPath;
            }
        }


		private bool OnCanCancelExecute(object obj)
		{
			return true;
		}

		private void OnCancelExecuted(object obj)
		{
            // When the window was shown with ShowDialog, this value becomes its return value;
            // false tells the caller that nothing was saved.
            DialogResult = false;
			Close();
		}

        private bool OnCanApplyExecute(object obj)
        {
            // The settings file is only rewritten after at least one edit.
            return _changesMade;
        }

        private void OnApplyExecuted(object obj)
        {
            try
            {
                // If writing fails, the dialog stays open with its edits, so the user can correct
                // a path and apply again.
                WriteSettings();
                DialogResult = true;
                Close();
            }
            catch (Exception e)
            {
                Errors.ErrorMessage(e.Message + "\r\n\n" + e.InnerException, "Error while trying to write the settings");
            }
        }
        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name passed must match a property name exactly, or bindings to that property will
        /// not refresh.
        /// </summary>
        protected void Changed(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// The radio button handlers map the checked button to the strings stored in the settings
        /// file: "Yes" or "No" here and "Fast" or "Slow" below. Going through the setters marks the
        /// dialog as changed.
        /// </summary>
        private void RbRemRemixYesChecked(object sender, RoutedEventArgs e)
        {
            RemoveRemix = "Yes";
        }

        private void RbRemRemixNoChecked(object sender, RoutedEventArgs e)
        {
            RemoveRemix = "No";
        }
        private void RbFastChecked(object sender, RoutedEventArgs e)
        {
            SearchAlgo = "Fast";
        }

        private void RbSlowChecked(object sender, RoutedEventArgs e)
        {
            SearchAlgo = "Slow";
        }


    }
}
