using System.Collections.Generic;
using System.Xml.Serialization;

namespace Summonizer.Model
{
    /// <summary>
    /// The root of a database.xml; elements and attributes without a property here are skipped by
    /// the serializer.
    /// </summary>
    public class VirtualDJ_Database
    {
        [XmlElement("Song")]
        public List<VirtualDJ_DatabaseSong> Song { get; set; }
    }
}
