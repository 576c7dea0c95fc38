/*
 * Defines a configuration section with a required name attribute and a required collection of
 * server elements. Its property descriptors are built once in the static constructor, and the
 * typed accessors read and write through the base indexer.
 */
using System.Configuration;

namespace Configurator.Model
{
    public class ServersSection : ConfigurationSection
    {
        private static readonly ConfigurationPropertyCollection s_properties;
        private static readonly ConfigurationProperty s_propName;
        private static readonly ConfigurationProperty s_propServers;

        static ServersSection()
        {
            s_propName = new ConfigurationProperty("name", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            // IsDefaultCollection lets server child elements sit directly inside the section
            // element, with no wrapping element.
            s_propServers = new ConfigurationProperty("", typeof(ServersElementCollection), null, ConfigurationPropertyOptions.IsDefaultCollection | ConfigurationPropertyOptions.IsRequired);

            s_properties = new ConfigurationPropertyCollection();
            s_properties.Add(s_propName);
            s_properties.Add(s_propServers);
        }

        public string Name { get => (string)base[s_propName]; set => base[s_propName] = value; }
        public ServersElementCollection Servers => (ServersElementCollection)base[s_propServers];
        /// <summary>
        /// Supplying this shared collection lets the configuration base class validate, load and
        /// save exactly these two properties.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties => s_properties;
    }
}
