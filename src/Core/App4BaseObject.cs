/*
 * Reads typed values out of a JSON row for derived objects and maps a missing key and a JSON null
 * alike to one default per type. The private lookup folds both cases to null, and each sanitize
 * method picks its fallback from that. nullifyDateTime is the reverse for dates, turning the
 * no-date default back into null.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Lanvoza.Core
{
    /// <summary>Base for all persisted objects: reads the values of a JSON row.</summary>
    public class App4BaseObject
    {
        #region JSON values (a missing or null value gives null, 0, false or DateTime.MinValue)

        /// <summary>
        /// row[key] gives null for an absent key, and an explicit JSON null gives a token of type
        /// Null; both become null here.
        /// </summary>
        private static JToken value(JObject row, string key)
        {
            JToken token = row[key];
            return (token == null || token.Type == JTokenType.Null ? null : token);
        }

        protected string sanitizeString(JObject row, string key)
        {
            JToken token = value(row, key);
            return (token == null ? null : (string)token);
        }

        protected int sanitizeInt(JObject row, string key)
        {
            JToken token = value(row, key);
            // A present value is cast as is, so a text such as "7" must convert to int or the cast
            // throws.
            return (token == null ? 0 : (int)token);
        }

        protected bool sanitizeBool(JObject row, string key)
        {
            JToken token = value(row, key);
            return (token != null && (bool)token);
        }

        protected DateTime sanitizeDateTime(JObject row, string key)
        {
            JToken token = value(row, key);
            // The default is the DateTime.MinValue sentinel that IsSomething treats as no date.
            return (token == null ? DateTime.MinValue : (DateTime)token);
        }

        /// <summary>null for no date, else the ANSI date-time text.</summary>
        protected string nullifyDateTime(DateTime value)
        {
            // For example, 13 Dec 2026 18:00 gives "2026-12-13 18:00:00", and DateTime.MinValue
            // gives null.
            return (value.IsSomething() ? value.formatAnsiDateTime() : null);
        }

        #endregion
    }
}
