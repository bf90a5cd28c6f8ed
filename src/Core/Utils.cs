using System;
using System.Linq;

namespace Lanvoza.Core
{
    public static class Utils
    {
        /// <summary>A new unique ID for a record.</summary>
        public static string NewID()
        {
            return (Guid.NewGuid().ToString());
        }

        /// <summary>"First (Preferred) Last", the preferred name left out when empty or the same as the first.</summary>
        public static string FullAndPreferredName(string first, string preferred, string last)
        {
            if (string.IsNullOrEmpty(preferred) || preferred == first)
                preferred = null;
            else
                preferred = string.Format("({0})", preferred);
            return (string.Join(" ", new[] { first, preferred, last }.Where(s => !string.IsNullOrEmpty(s))));
        }
    }
}
