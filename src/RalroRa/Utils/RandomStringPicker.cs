/*
 * Returns a random subset of a string list by ordering a copy with keys from one shared Random and
 * taking the first count items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalroRa.Utils
{
    /// <summary>
    /// Provides methods to select random strings from a list.
    /// </summary>
    internal static class RandomStringPicker
    {
    	private static readonly Random random = new Random();
        
        internal static List<string> GetRandomStrings(List<string> source, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (source.Count == 0 || count == 0)
            {
                return new List<string>();
            }

            // A count at or above the list size returns the whole list in its original order; for
            // example, asking for three of two URLs gives both.
            if (count >= source.Count)
            {
                return new List<string>(source);
            }

            return source.OrderBy(x => random.Next()).Take(count).ToList();
        }
    }
}
