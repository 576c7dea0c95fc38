/*
 * Maps culture codes to display names and turns a requested culture code into one present in that
 * map, falling back to a default when the request is empty or unknown.
 */
using System.Collections.Generic;
using System.Linq;

namespace Configurator.Helpers
{
    public static class CultureHelper
    {
        private static readonly Dictionary<string, string> Cultures = new Dictionary<string, string>
        {
            {"ru-RU", "Русский"},
            {"en-US", "English" },
            {"es-ES", "Spanish" }
        };

        public static Dictionary<string, string> GetCultures => Cultures;

        /// <summary>
        /// Matching is by exact, case-sensitive key, so "en-us" or "de-DE" fall back to the default
        /// while "es-ES" is returned unchanged.
        /// </summary>
        public static string GetValidCulture(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return GetDefaultCulture();
            }

            if (Cultures.ContainsKey(name))
            {
                if (Cultures.TryGetValue(name, out string value))
                {
                    return name;
                }
            }

            return GetDefaultCulture();
        }

        /// <summary>
        /// The default is the first key that the Keys enumeration yields.
        /// </summary>
        public static string GetDefaultCulture()
        {
            return Cultures.Keys.ElementAt(0);
        }
    }
}
