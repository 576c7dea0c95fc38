/*
 * Keeps an editable list of remote server entries from the application's 'ListServers'
 * configuration section and writes it back. LoadFromSettings reads the section through
 * ConfigurationManager and copies each ServerElement into a ServerElementProxy in the observable
 * collection that the view binds to. SaveToSettings opens the executable's configuration, empties
 * the section's server list, rebuilds it from the proxies, saves, and refreshes the section so
 * later reads see the new values.
 */
using System;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Configuration;
using Configurator.Model;
using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    public class ConnectionSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The same instance is filled by LoadFromSettings, exposed through ServerElementsList and
        /// read by SaveToSettings.
        /// </summary>
        readonly ObservableCollection<ServerElementProxy> serverElements 
            = new ObservableCollection<ServerElementProxy>();

        private void CreateServersElementList()
        {
            var listServers =
                ConfigurationManager.GetSection("ListServers") as ServersSection;
            // With no 'ListServers' section, the collection is left unchanged.
            if (listServers == null)
                return;

            foreach (ServerElement se in listServers.Servers)
            {
                // Entries are appended to whatever the collection already holds.
                serverElements.Add(
                    new ServerElementProxy
                    {
                        Enable = se.Enable,
                        IPAddress = se.IPAddress,
                        ListTypes = se.ListTypes,
                        Name = se.Name,
                        Port = se.Port,
                        SocketType = se.SocketType,
                        Type = se.Type
                    });
            }

        }
        
        public ObservableCollection<ServerElementProxy> ServerElementsList
        {
            get { return serverElements; }
        }

        public void LoadFromSettings()
        {
            CreateServersElementList();
        }

        /// <summary>
        /// Метод сохраняет настройки подключения удаленных устройств.
        /// </summary>
        public void SaveToSettings()
        {
            //настройки
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            //секция 'ListServers'
            ServersSection serversSettingsSection =
                          config.GetSection("ListServers") as ServersSection;
            if (serversSettingsSection == null)
            {
                // A missing section is created and registered so that the rebuilt server list has
                // a place to be written.
                serversSettingsSection = new ServersSection();
                config.Sections.Add("ListServers", serversSettingsSection);
            }
            ServerElement serverSetting = null;
            //очистка текущего списка
            for (var i = serversSettingsSection.Servers.Count; i != 0; i--)
            {
                // This always removes the first item, Count times: with 3 entries the loop runs 3
                // times and leaves the list empty.
                serversSettingsSection.Servers.RemoveAt(0);                
            }
            //создание сервера из данных viewmodel
            foreach (ServerElementProxy se in ServerElementsList)
            {
                serverSetting = new ServerElement()
                                {
                                    IPAddress = se.IPAddress,
                                    Type = se.Type,
                                    Enable = se.Enable,
                                    Name = se.Name,
                                    Port = se.Port,
                                    SocketType = se.SocketType
                                };
                serversSettingsSection.Servers.Add(serverSetting);
            }
            // Modified mode writes only changed sections, and refreshing the section makes the
            // next GetSection call read the saved file rather than a cached copy.
            try
            {
                //подтверждение изменений в коллекции
                config.Save(ConfigurationSaveMode.Modified);
                //обновление секции
                ConfigurationManager.RefreshSection("ListServers");
            }
            catch (Exception exc)
            {
                Debug.Print(exc.Message);
                // The message goes to debug output, then the same exception reaches the caller
                // with its stack trace intact.
                throw;
            }
        }
        
    }
}
