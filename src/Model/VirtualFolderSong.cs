/*
 * One song entry, serialized as path and size attributes on its XML element.
 */
using System.Xml.Serialization;

namespace Summonizer.Model
{
    public class VirtualFolderSong
    {
        [XmlAttribute("path")]
        public string FilePath { get; set; }

        [XmlAttribute("size")]
        public long FileSize { get; set; }
    }
}
