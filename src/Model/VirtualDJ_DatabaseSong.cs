using System.Xml.Serialization;

namespace Summonizer.Model
{
    /// <summary>
    /// Maps one Song element: its FilePath attribute and each Tags child, null when none.
    /// </summary>
    public class VirtualDJ_DatabaseSong
    {
        [XmlAttribute("FilePath")]
        public string FilePath { get; set; }

        [XmlElement("Tags")]
        public VirtualDJ_DatabaseSongTags[] Tags { get; set; }
    }
}
