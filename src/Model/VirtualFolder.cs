/*
 * Folder serialized to XML with each song as a direct, unwrapped song element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Summonizer.Model
{
    public class VirtualFolder
    {
        [XmlElement("song")]
        public List<VirtualFolderSong> song { get; set; } 
    }
}
