/*
 * Tests that XmlSerializer reads a sample database.xml into VirtualDJ_Database, and that a control
 * character in it fails the read until Functions.CleanInvalidXmlChars removes it. Unmapped parts
 * such as the Infos element and FileSize attribute are in the sample to show they are skipped.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Summonizer.Model;
using Xunit;

namespace Summonizer.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Each test fills the {0} slot inside the second title through string.Format; each doubled
        /// backslash is one path separator in the XML text.
        /// </summary>
        const string Database =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
            "<VirtualDJ_Database Version=\"8.2\">\n" +
            " <Song FilePath=\"C:\\Music\\Daft Punk - One More Time.mp3\" FileSize=\"8123456\">\n" +
            "  <Tags Author=\"Daft Punk\" Title=\"One More Time\" />\n" +
            "  <Infos SongLength=\"320.5\" />\n" +
            " </Song>\n" +
            " <Song FilePath=\"D:\\Music\\Queen - Bohemian Rhapsody.mp3\">\n" +
            "  <Tags Author=\"Queen\" Title=\"Bohemian{0}Rhapsody\" />\n" +
            " </Song>\n" +
            " <Song FilePath=\"C:\\Music\\untagged.mp3\" FileSize=\"1000\" />\n" +
            "</VirtualDJ_Database>\n";

        // Reads as MainViewModel.ReadDatabases does, or with character checks off as
        // CreateTempDatabaseToRead does.
        static VirtualDJ_Database Read(string xml, XmlReaderSettings settings = null)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(VirtualDJ_Database));
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings ?? new XmlReaderSettings()))
            {
                return (VirtualDJ_Database)serializer.Deserialize(reader);
            }
        }

        [Fact]
        public void Read_GivesFilePathAuthorAndTitleOfEachSong()
        {
            VirtualDJ_Database db = Read(string.Format(Database, " "));

            Assert.Equal(3, db.Song.Count);
            Assert.Equal("C:\\Music\\Daft Punk - One More Time.mp3", db.Song[0].FilePath);
            Assert.Equal("Daft Punk", db.Song[0].Tags[0].Author);
            Assert.Equal("One More Time", db.Song[0].Tags[0].Title);
            Assert.Equal("D:\\Music\\Queen - Bohemian Rhapsody.mp3", db.Song[1].FilePath);
            Assert.Equal("Queen", db.Song[1].Tags[0].Author);
            Assert.Equal("Bohemian Rhapsody", db.Song[1].Tags[0].Title);
            Assert.Equal("C:\\Music\\untagged.mp3", db.Song[2].FilePath);
            // The third song has no Tags element, so its array stays null rather than empty.
            Assert.Null(db.Song[2].Tags);
        }

        [Fact]
        public void ControlCharacter_FailsTheRead_ButReadsAfterCleaning()
        {
            string xml = string.Format(Database, " \u0001");

            // Default reader settings check characters, and Deserialize wraps the resulting
            // XmlException in an InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Read(xml));

            VirtualDJ_Database db = Read(Functions.CleanInvalidXmlChars(xml), new XmlReaderSettings { CheckCharacters = false });
            Assert.Equal("Bohemian Rhapsody", db.Song[1].Tags[0].Title);
        }
    }
}
