/*
 * User settings that round-trip through an XML file in the application's base directory via
 * XmlSerializer. The constructor fills every property from Constants. Read returns a new instance
 * deserialized from the file and leaves the instance it is called on unchanged, so callers must
 * use the returned object. WriteSettings serializes a given instance over the file, and
 * CreateDefaultSettingsXML writes a freshly built default instance.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Threading;

namespace Summonizer.Config
{
    public class SummonizerSettings
    {
        public int DatabaseVersion { get; set; }
        public string UsersPath { get; set; }

        public int SearchAccuracy { get; set; }
        public string SearchAlgo { get; set; }
        public string PlaylistFolderPath { get; set; }
        public int Parallelism { get; set; }
        public string RemoveRemix { get; set; }
        public string CharsToFilter { get; set; }
        
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor and runs it before applying
        /// the XML values, so any element missing from the file keeps the default set here.
        /// </summary>
        public SummonizerSettings()
        {
            DatabaseVersion = Constants.DefaultDatabaseVersion;
            UsersPath = Constants.DefaultUserPath;
            SearchAccuracy = Constants.DefaultSearchAccuracy;
            SearchAlgo = Constants.SearchAlgo;
            PlaylistFolderPath = UsersPath + Path.DirectorySeparatorChar + Constants.PlaylistFolderName;
            Parallelism = Constants.Parallelism;
            RemoveRemix = Constants.RemoveRemix;
            CharsToFilter = Constants.CharsToFilter;
        }

        /// <summary>
        /// Private, so XmlSerializer skips it; it only carries the open stream from the first try
        /// block of Read to the finally that closes it.
        /// </summary>
        FileStream fs = null;

        public SummonizerSettings Read()
        {
            // Create an instance of the XmlSerializer.
            XmlSerializer reader = new XmlSerializer(typeof(SummonizerSettings));

            // Reading the XML document requires a FileStream.
            String assemblyPath = Thread.GetDomain().BaseDirectory;

            // The specific catches must come before IOException, from which both derive, or the
            // compiler rejects them. Each rethrow keeps the original as InnerException, which
            // SettingsDialog appends to its error text.
            try
            {
                fs = new FileStream(assemblyPath + Path.DirectorySeparatorChar + Constants.SettingsFileName,
                    FileMode.Open, FileAccess.Read);
            }
            catch (FileNotFoundException fnfe)
            {
                throw new FileNotFoundException(Constants.SettingsFileName + " not found", fnfe);
            }
            catch (DirectoryNotFoundException dnfe)
            {
                throw new DirectoryNotFoundException("Path of " + Constants.SettingsFileName + " not found", dnfe);
            }
            catch (IOException ioe)
            {
                throw new IOException("An error occured while trying to read the " + Constants.SettingsFileName, ioe);
            }
            catch (Exception ex)
            {
                throw new Exception("Unknown error while trying to read the " + Constants.SettingsFileName, ex);
            }

            try
            {
                // XmlSerializer reports malformed or mismatched XML as InvalidOperationException,
                // with the detail in its inner exception.
                return (SummonizerSettings)reader.Deserialize(fs);
            }
            catch (InvalidOperationException xmlException)
            {
                throw new InvalidOperationException("Error while deserializing " + Constants.SettingsFileName, xmlException);
            }
            finally
            {
                // Closes the stream whether deserialization succeeds or throws.
                if (fs != null)
                    fs.Close();
            }
        }

        public void WriteSettings(SummonizerSettings pSettings)
        {
            // Create an instance of the XmlSerializer.
            XmlSerializer writer = new XmlSerializer(typeof(SummonizerSettings));

            // set the stream writer
            String assemblyPath = Thread.GetDomain().BaseDirectory;

            // StreamWriter creates the file or overwrites it completely. It is opened before the
            // try, so a failure to open escapes without being wrapped.
            TextWriter sw = new StreamWriter(assemblyPath + Path.DirectorySeparatorChar + Constants.SettingsFileName);

            try
            {
                writer.Serialize(sw, pSettings);
            }
            catch(Exception e)
            {
                // The new exception carries only the message, so callers get no InnerException
                // from a serialization failure.
                throw new Exception(e.Message);
            }
            finally
            {
                sw.Close();
            }
        }
        public static void CreateDefaultSettingsXML()
        {
            SummonizerSettings temp = new SummonizerSettings();
            XmlSerializer writer = new XmlSerializer(typeof(SummonizerSettings));
            String assemblyPath = Thread.GetDomain().BaseDirectory;

            // The using block disposes the writer even when Serialize throws.
            using (TextWriter tw = new StreamWriter(assemblyPath + Constants.SettingsFileName))
            {
                temp.DatabaseVersion = Constants.DefaultDatabaseVersion;
                temp.SearchAccuracy = Constants.DefaultSearchAccuracy;
                temp.SearchAlgo = Constants.SearchAlgo;
                temp.Parallelism = Constants.Parallelism;
                temp.RemoveRemix = Constants.RemoveRemix;
                temp.CharsToFilter = Constants.CharsToFilter;

                temp.UsersPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                    Path.DirectorySeparatorChar + Constants.VirtualDJFolderName;

                temp.PlaylistFolderPath = temp.UsersPath + Path.DirectorySeparatorChar + Constants.PlaylistFolderName;
                try
                {
                    writer.Serialize(tw, temp);
                }
                catch (Exception fnfe)
                {
                    throw new Exception("Error while trying to create default settings.", fnfe);
                }
            }
        }
    }
}
