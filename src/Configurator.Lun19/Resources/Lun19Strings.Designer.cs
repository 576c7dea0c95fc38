namespace NorbeRex.Lun19.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ресурса ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Lun19Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lun19Strings() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NorbeRex.Lun19.Resources.Lun19Strings", typeof(Lun19Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   поисков ресурсов с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

		/// <summary>
        ///   Ищет локализованную строку, похожую на 3.
        /// </summary>
        public static int FirstChannelPriorityIndex
        {
            get
            {
                object obj = ResourceManager.GetObject("FirstChannelPriorityIndex", resourceCulture);
                return ((int)(obj));
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на 7.
        /// </summary>
        public static int FirstPhoneNumber
        {
            get
            {
                object obj = ResourceManager.GetObject("FirstPhoneNumber", resourceCulture);
                return ((int)(obj));
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Jablotron.
        /// </summary>
        public static string Jablotron
        {
            get
            {
                return ResourceManager.GetString("Jablotron", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на LAN.
        /// </summary>
        public static string LAN
        {
            get
            {
                return ResourceManager.GetString("LAN", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на LAN+WiFi.
        /// </summary>
        public static string LAN_WiFi
        {
            get
            {
                return ResourceManager.GetString("LAN_WiFi", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на 433Mhz Visonic.
        /// </summary>
        public static string P433Visonic
        {
            get
            {
                return ResourceManager.GetString("P433Visonic", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на 4.
        /// </summary>
        public static int SecondChannelPriorityIndex
        {
            get
            {
                object obj = ResourceManager.GetObject("SecondChannelPriorityIndex", resourceCulture);
                return ((int)(obj));
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на 30.
        /// </summary>
        public static int SecondPhoneNumber
        {
            get
            {
                object obj = ResourceManager.GetObject("SecondPhoneNumber", resourceCulture);
                return ((int)(obj));
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на SIM 1.
        /// </summary>
        public static string SIM1
        {
            get
            {
                return ResourceManager.GetString("SIM1", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на SIM 2.
        /// </summary>
        public static string SIM2
        {
            get
            {
                return ResourceManager.GetString("SIM2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на 5.
        /// </summary>
        public static int ThirdChannelPriorityIndex
        {
            get
            {
                object obj = ResourceManager.GetObject("ThirdChannelPriorityIndex", resourceCulture);
                return ((int)(obj));
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Web.
        /// </summary>
        public static string Web
        {
            get
            {
                return ResourceManager.GetString("Web", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на NONE.
        /// </summary>
        public static string WFS_NONE
        {
            get
            {
                return ResourceManager.GetString("WFS_NONE", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на WEP.
        /// </summary>
        public static string WFS_WEP
        {
            get
            {
                return ResourceManager.GetString("WFS_WEP", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на WPA.
        /// </summary>
        public static string WFS_WPA
        {
            get
            {
                return ResourceManager.GetString("WFS_WPA", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на WPA2.
        /// </summary>
        public static string WFS_WPA2
        {
            get
            {
                return ResourceManager.GetString("WFS_WPA2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на WiFi.
        /// </summary>
        public static string WIFI
        {
            get
            {
                return ResourceManager.GetString("WIFI", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на 30.
        /// </summary>
        public static int WrlsZoneCount
        {
            get
            {
                object obj = ResourceManager.GetObject("WrlsZoneCount", resourceCulture);
                return ((int)(obj));
            }
        }
    }
}
