using System.Xml.Serialization;

namespace Summonizer.Model
{
    /// <summary>
    /// Maps the Author and Title attributes of a Tags element; the serializer skips other
    /// attributes.
    /// </summary>
    public class VirtualDJ_DatabaseSongTags
    {
        [XmlAttribute("Author")]
        public string Author { get; set; }

        [XmlAttribute("Title")]
        public string Title { get; set; }
    }
}
