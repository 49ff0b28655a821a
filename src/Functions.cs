using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Summonizer.Config;

namespace Summonizer
{
    public static class Functions
    {
        /// <summary>
        /// Each character of settings.CharsToFilter becomes a space. Example: with "_/,#",
        /// "Daft_Punk - One_More_Time" gives "Daft Punk - One More Time".
        /// </summary>
        public static string CleanInputSongText(string line, SummonizerSettings settings)
        {
            foreach (char c in settings.CharsToFilter)
            {
                line = line.Replace(c, ' ');
            }
            return line;
        }

        /// <summary>
        /// Drops a part in round or square brackets that names a remix or a mix, and trims.
        /// Example: "One More Time (Club Remix)" gives "One More Time"; other brackets stay.
        /// </summary>
        public static string RemoveRemix(string text)
        {
            return Regex.Replace(text, @"\([^()]*\b(re)?mix\b[^()]*\)|\[[^\[\]]*\b(re)?mix\b[^\[\]]*\]", "", RegexOptions.IgnoreCase).Trim();
        }

        /// <summary>
        /// Drops the characters that XML 1.0 does not allow, such as control characters other than
        /// tab, line feed and carriage return, and keeps everything else.
        /// </summary>
        public static string CleanInvalidXmlChars(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (XmlConvert.IsXmlChar(text[i]))
                {
                    sb.Append(text[i]);
                }
                else if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i]))
                {
                    sb.Append(text[i]).Append(text[i + 1]);
                    i++;
                }
            }
            return sb.ToString();
        }
    }
}
