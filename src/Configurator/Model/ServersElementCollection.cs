using System.Configuration;

namespace Configurator.Model
{
    /// <summary>
    /// ConfigurationElementCollection - предоставляет базовый класс для создания специализированных коллекций 
    /// и классов элементов конфигурации, которые содержат элементы конфигурации. 
    /// Элементы конфигурации определяются CreateNewElement методом.
    /// Создать новую коллекцию можно с помощью Visual Studio IDE. В этом случае
    /// необходимо для элемента конфигурации определить свойство IsDefault = true и 
    /// CollectionType = ConfigurationElementCollectionType.BasicMap и 
    /// реализовать свойство ElementName
    /// Коллекцию можно создать вручную
    /// </summary>
    public class ServersElementCollection : ConfigurationElementCollection
    {
        public ServersElementCollection()
        { }

        /// <summary>
        /// Type of the Collection
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType =>
            ConfigurationElementCollectionType.BasicMap;

        /// <summary>
        /// The XML element name that identifies this collection in the configuration file
        /// </summary>
        protected override string ElementName => "server";

        protected override ConfigurationPropertyCollection Properties => new ConfigurationPropertyCollection();

        /// <summary>
        /// Доступ к элементам коллекции по индексу
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ServerElement this[int index]
        {
            get => (ServerElement)BaseGet(index);
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// Доступ к элементам коллекции по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public new ServerElement this[string name] => (ServerElement)BaseGet(name);
        public void Add(ServerElement item)
        {
            BaseAdd(item);
        }

        public void Remove(ServerElement item)
        {
            BaseRemove(item);
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ServerElement();
        }

        /// <summary>
        /// Method to identify a ConfigurationElement uniquely. 
        /// This method is used heavily through .net configuration in identifying 
        /// an element uniquely. In our case the server element is identified by its 
        /// Name attribute.
        /// Overriden to provide uniqueness for the collection element.
        /// </summary>
        /// <param name="element">ConfigurationElement</param>
        /// <returns>A string value that acts as the key for the server element.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ServerElement)element).Name;
        }
    }
}
