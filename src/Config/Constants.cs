/*
 * Central compile-time defaults for the settings file, VirtualDJ folder and file names and
 * extensions, and the text of status lines and message boxes.
 */
using System;
using System.IO;

namespace Summonizer.Config
{
    public class Constants
    {
        /// <summary>
        /// SummonizerSettings reads and writes this file in the application's base directory.
        /// </summary>
        public const string SettingsFileName = "SummonizerSettings.xml";
        public const string VirtualDJFolderName = "VirtualDJ";
        public const string DatabaseName = "database.xml";
        public const string PlaylistFolderName = "Playlists";

        /// <summary>
        /// Default for SearchAccuracy; SettingsDialog shows and edits it as Accuracy.
        /// </summary>
        public const int DefaultSearchAccuracy = 65;
        /// <summary>
        /// SettingsDialog only recognizes "Fast" and "Slow" here; any value other than "Fast"
        /// checks the Slow radio button.
        /// </summary>
        public const string SearchAlgo = "Fast";
        public const int Parallelism = -1;
        /// <summary>
        /// Must be "Yes" or "No" to match the SettingsDialog radio buttons; only "Yes" checks the
        /// Yes button.
        /// </summary>
        public const string RemoveRemix = "No";
        public const string CharsToFilter = "_/,#";
        /// <summary>
        /// Stored as DatabaseVersion and edited in SettingsDialog as VDJVersion.
        /// </summary>
        public const int DefaultDatabaseVersion = 8;

        public const string PlaylistExtension = ".m3u";
        public const string VFolderExtension = ".vdjfolder";
        public const string VirtualFoldersFolder = "folders";

        public const string TxtExtension = ".txt";
        /// <summary>
        /// Written in the file-dialog filter format: a description and a wildcard pattern separated
        /// by a pipe.
        /// </summary>
        public const string TxtFilterText = "Text documents (.txt)|*.txt";

        /// <summary>
        /// A static field rather than a const, because it is built at run time from the user's
        /// Personal folder plus the VirtualDJ folder name. SummonizerSettings uses it for UsersPath
        /// and appends Playlists to it for the default playlist folder.
        /// </summary>
        public static string DefaultUserPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                + Path.DirectorySeparatorChar + Constants.VirtualDJFolderName;

        public const string ReadingInputFile = "Reading input file...";
        public const string SearchingFiles = "Searching files in database...";


        public const string Text_Warning = "Warning";
        /// <summary>
        /// The embedded "\n\n" puts a blank line between the two sentences when the text is
        /// displayed.
        /// </summary>
        public const string Text_OperationStillRunning = "An operation is still running.\n\nDo you really want to exit?";
        public const string Text_UnableCreateSettings = "Unable to create default settings and therefore unable to launch the application properly.";
        public const string Text_UnableCreateSettingsCaption = "Not able to create default settings";
        public const string Text_ApplicationShutdown = "The application will now shut down.";

        public const string Text_Error = "Error";
        public const string Text_Playlist = "Playlist";
        public const string Text_PlaylistExists = "Playlist already exists.";
        public const string Text_OverrideIt = "Do you want to override it?";
        public const string Text_PlaylistCreated = "Playlist successfully created";
        public const string Text_Success = "Success";
        public const string Text_CantOverrideFile = "Can't override file.";
        public const string Text_ErrorWritePlaylist = "An error occured while trying to write the playlist.";
        public const string Text_ErrorWritePlaylistCaption = "Error while writing playlist";
        public const string Text_ErrorCreatePlaylistDir = "Playlist directory does not exist and I'm unable to create it.";
        public const string Text_CheckWritePermission = "Please make sure that you have write permission to the VirtualDJ folder";
        public const string Text_ErrorCreatePlaylistDirCaption = "Unable to create playlist folder";
        public const string Text_VirtualFolderCreated = "Virtual folder successfully created";
        public const string Text_ErrorCreateDefaultSettings = "Error while trying to create default settings.";
        public const string Text_InputFileNotExist = "Input file does not exist.";
        public const string Text_NoInputFileCaption = "No input file";
        public const string Text_ErrorReadingDatabase = "Error while reading the databases.";
        public const string Text_UnableToStartApp = "I'm not able to start the application properly.";
        public const string Text_ErrorReadingDatabaseCaption = "Error reading databases";
    }
}
