/*
 * At startup the UI culture is set from the saved interface language, and the main window opens
 * with the first command-line argument or an empty string. Unhandled dispatcher exceptions that
 * the global manager accepts are shown as a warning and marked handled.
 */
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Configurator.Exceptions;
using Configurator.Properties;

namespace Configurator
{
    public partial class App : Application
    {
        /// <summary>
        /// Culture of the interface language stored in the settings ("RU", "EN", ... or "ru-RU", ...).
        /// </summary>
        public static string CultureName(string language)
        {
            switch (language)
            {
                case "RU": return "ru-RU";
                case "EN": return "en-US";
                case "ES": return "es-ES";
                case "FR": return "fr-FR";
                case "TR": return "tr-TR";
                case "PL": return "pl-PL";
                case "LV": return "lv-LV";
                case "UA": return "uk-UA";
                // Unknown codes pass through as a culture name, e.g. "de-DE"; null or empty falls
                // back to "en-US".
                default: return string.IsNullOrEmpty(language) ? "en-US" : language;
            }
        }

        private void OnStartup(object sender, StartupEventArgs e)
        {
            var culture = new CultureInfo(CultureName(Settings.Default.InterfaceLanguage));
            // Set before the main window is created, so its resource strings load in that culture.
            Languages.Language.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            var window = new MainWindow(e.Args.Length > 0 ? e.Args[0] : string.Empty);
            MainWindow = window;
            window.Show();
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (GlobalExceptionManager.Handle(e.Exception))
            {
                MessageBox.Show(e.Exception.Message, Languages.Language.Configurator, MessageBoxButton.OK, MessageBoxImage.Warning);
                // Exceptions the manager does not accept stay unhandled.
                e.Handled = true;
            }
        }
    }
}
