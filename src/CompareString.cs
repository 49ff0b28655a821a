/*
 * Scores how alike two titles are from 0 to 100, ignoring punctuation and word order. Both strings
 * are cleaned, split into words, sorted and rejoined without spaces, and the edit distance is
 * scaled by the longer result.
 */
using System;
using System.Text.RegularExpressions;

namespace Summonizer
{
    public static class CompareString
    {
        /// <summary>
        /// The score is round((L - d) / L * 100), where L is the longer cleaned length and d is the
        /// distance; with L = 10 and d = 2 that gives 80. Both arguments must be non-null, because
        /// Trim is called on them.
        /// </summary>
        public static int Compare(string inputString, string dbValue)
        {
            string cleanInputString = CleanInput(inputString.Trim());
            string cleanDBString = CleanInput(dbValue.Trim());

            string[] inputWords = cleanInputString.Split(' ');
            string[] dbWords = cleanDBString.Split(' ');

            Array.Sort(inputWords);
            Array.Sort(dbWords);

            cleanInputString = string.Join("", inputWords);
            cleanDBString = string.Join("", dbWords);

            double levenshteinDistance = LevenshteinDistance.Compute(cleanDBString, cleanInputString);

            // Two empty cleaned strings would divide 0/0, so they score 0.
            if (cleanDBString.Length == 0 && cleanInputString.Length == 0)
                return 0;
            if (cleanDBString.Length > cleanInputString.Length)
                return (int)Math.Round(((cleanDBString.Length - levenshteinDistance) / cleanDBString.Length) * 100);
            else
                return (int)Math.Round(((cleanInputString.Length - levenshteinDistance) / cleanInputString.Length) * 100);
        }
        static string CleanInput(string inputVal)
        {
            string tmp = new Regex("[^a-zA-Z0-9 ]").Replace(inputVal, " ");

            // Each Replace pass shortens runs of spaces but does not remove them all, so it loops
            // until none remain: three spaces become two, then one.
            while (tmp.Length > (tmp.Replace("  ", " ")).Length)
            {
                tmp = tmp.Replace("  ", " ");
            }
            return tmp;
        }
    }
}
