/*
 * Holds the editable settings of one server connection as plain properties. It also exposes the
 * socket type a second time as text, which converts to and from the enum Type through a shared
 * map.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorbeRex.CommonLib.Model;
using NorbeRex.SharedResources.Extensions;

namespace Configurator.Model
{
    public class ServerElementProxy
    {
        #region "вспомогательные методы и переменные"
        private string _sPropName;
        private string _sPropIpAddress;
        private SockType _sPropSocketType;
        private int _sPropPort;

        private bool _sPropEnable;

        // список типов подключения к прибору.
        private ObservableCollection<string> _listTypes;

        /// <summary>
        /// Static map shared by every instance, with entries only for TCP and UDP; SocketType reads
        /// and writes through it.
        /// </summary>
        private static Dictionary<SockType, string> TypesDictionary = new Dictionary<SockType, string>
            { { SockType.TCP, "TCP" }, { SockType.UDP, "UDP" } };

        #endregion

        public string Name
        {
            get => _sPropName;
            set => _sPropName = value;
        }

        public string IPAddress
        {
            get => _sPropIpAddress;
            set => _sPropIpAddress = value;
        }

        public SockType Type
        {
            get => _sPropSocketType;
            set => _sPropSocketType = value;
        }

        public int Port
        {
            get => _sPropPort;
            set => _sPropPort = value;
        }


        public bool Enable
        {
            get => _sPropEnable;
            set => _sPropEnable = value;
        }

        /// <summary>
        /// No constructor fills this, so it stays null until a caller assigns a collection.
        /// </summary>
        public ObservableCollection<string> ListTypes
        {
            get => _listTypes;
            set => _listTypes = value;
        }

        public string SocketType
        {
            // Any SockType value without a map entry reads back as "UDP".
            get => TypesDictionary.TryGetValue(Type, out var stringData) ? stringData : "UDP";
            // Stores into Type, so SocketType and Type always share the single backing field.
            set => Type = TypesDictionary.KeyByValue(value);
        }
    }
}
