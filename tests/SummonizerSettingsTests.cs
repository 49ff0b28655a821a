/*
 * Tests that SummonizerSettings writes either the defaults or given values to the settings file
 * and reads them back, and that reading with no file throws FileNotFoundException. All three tests
 * act on the same file, so each begins by writing or deleting it instead of relying on what an
 * earlier test left.
 */
using System;
using System.IO;
using Summonizer.Config;
using Xunit;

namespace Summonizer.Tests
{
    // The tests share SummonizerSettings.xml beside the test assembly, so they stay in one class,
    // which xunit runs one test after another.
    public class SummonizerSettingsTests
    {
        /// <summary>
        /// The settings file in the test assembly's folder, the one the last test deletes.
        /// </summary>
        static readonly string SettingsPath = Path.Combine(AppContext.BaseDirectory, Constants.SettingsFileName);

        [Fact]
        public void CreateDefaultSettingsXML_ThenRead_GivesTheDefaults()
        {
            SummonizerSettings.CreateDefaultSettingsXML();

            SummonizerSettings read = new SummonizerSettings().Read();

            Assert.Equal(Constants.DefaultDatabaseVersion, read.DatabaseVersion);
            Assert.Equal(Constants.DefaultUserPath, read.UsersPath);
            Assert.Equal(Constants.DefaultSearchAccuracy, read.SearchAccuracy);
            Assert.Equal(Constants.SearchAlgo, read.SearchAlgo);
            // The default playlist folder is the user path, a directory separator, then the
            // playlist folder name.
            Assert.Equal(Constants.DefaultUserPath + Path.DirectorySeparatorChar + Constants.PlaylistFolderName, read.PlaylistFolderPath);
            Assert.Equal(Constants.Parallelism, read.Parallelism);
            Assert.Equal(Constants.RemoveRemix, read.RemoveRemix);
            Assert.Equal(Constants.CharsToFilter, read.CharsToFilter);
        }

        [Fact]
        public void WriteSettings_ThenRead_GivesTheWrittenValues()
        {
            SummonizerSettings written = new SummonizerSettings
            {
                DatabaseVersion = 7,
                UsersPath = "/music/VirtualDJ",
                SearchAccuracy = 80,
                SearchAlgo = "Slow",
                PlaylistFolderPath = "/music/lists",
                Parallelism = 2,
                RemoveRemix = "Yes",
                CharsToFilter = "_"
            };
            // WriteSettings takes the settings to save as its argument, here the same instance it
            // is called on.
            written.WriteSettings(written);

            // Reading through a new instance means the asserts check what Read returns, not the
            // fields of written.
            SummonizerSettings read = new SummonizerSettings().Read();

            Assert.Equal(7, read.DatabaseVersion);
            Assert.Equal("/music/VirtualDJ", read.UsersPath);
            Assert.Equal(80, read.SearchAccuracy);
            Assert.Equal("Slow", read.SearchAlgo);
            Assert.Equal("/music/lists", read.PlaylistFolderPath);
            Assert.Equal(2, read.Parallelism);
            Assert.Equal("Yes", read.RemoveRemix);
            Assert.Equal("_", read.CharsToFilter);
        }

        [Fact]
        public void Read_WithoutFile_ThrowsFileNotFoundNamingTheFile()
        {
            // File.Delete does nothing when the file is already absent, so this test passes
            // whichever test ran before it.
            File.Delete(SettingsPath);

            FileNotFoundException e = Assert.Throws<FileNotFoundException>(() => new SummonizerSettings().Read());

            // The exception message must name the settings file.
            Assert.Contains(Constants.SettingsFileName, e.Message);
        }
    }
}
