/*
 * Builds a table of default .xlf file names and their hash strings, then, when the
 * CheckVersionDevice setting is on, checks that a firmware folder next to the executable holds a
 * file for every expected model name. Any missing names, or any error during the scan, are
 * reported in a message box routed through MainDispatcher. A separate handler reacts to
 * compatibility errors by showing a single message and then closing the remote configuration
 * window.
 */
using Configurator.CommonViewModel;
using NorbeRex.SharedResources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Runs the setup steps in order: first the hash table, then the optional firmware scan,
        /// which needs modelFilesLfu to be filled before the folder is read.
        /// </summary>
        private void Initialization()
        {
            try
            {

            }
            catch (Exception e)
            {
                Trace.Write(e);
            }
            // Keyed by file name, with each value a 32-character hex string; the dictionary is
            // created anew on each call, replacing any earlier one.
            _filesMd5 = new Dictionary<string, string>
            {
                {"FalconDefault.xlf", "d8f85b3f97ad00389667429f5f8fc507"},
                {"GTLinkDefault.xlf", "ac3cf4622204903de53dce65f9145cee"},
                {"GTPanelDefault.xlf", "e2ed5f338011f57f1163270722aaf3b8"},
                {"Lun11Default.xlf", "cad7612741c26ad9c59da3ef40187f39"},
                {"Lun11M10-5GDefault.xlf", "a438140c31d1b1c27ac9f6b55a510615"},
                {"Lun11M3Default.xlf", "318a1e285eab2d76242c9a50daa08b80"},
                {"Lun11M5Default.xlf", "6baf4236c2c4d3ce67842c26120c804a"},
                {"Lun11M9Default.xlf", "567dc8f72774b00c266f09a55536b380"},
                {"Lun11MDefault.xlf", "c0afcf3dfadcad65ebdd1ca92c123a19"},
                {"Lun19Default.xlf", "b8bb243b48c2e35ea8b23358422c1a82"},
                {"Lun21Default.xlf", "9ec1195483958cbb6d256c86fc915166"},
                {"Lun23Default.xlf", "e78c832e46a2c88fd73171215c75b312"},
                {"Lun25Default.xlf", "b534c1341eca7b958bd8346837a7d3e3"},
                {"Lun25M2Default.xlf", "c657479c85ee8fd6b612b44782d2f070"},
                {"Lun27CDefault.xlf", "d00135cac99004f301897330d2cd6f45"},
                {"Lun29CDefault.xlf", "b97114326e5c4bcf2eb7f072a685173c"},
                {"Lun29Cm2Default.xlf", "8db76e81b499b8764e87902a129d75e6"},
                {"LunTKDefault.xlf", "b6eee87465aabeb82481eb245125bbe1"},
                {"LunTKm2Default.xlf", "521c9ee9c70185cec392147cee35edfb"},
            };
            if (Properties.Settings.Default.CheckVersionDevice)
            {
                //Проверка актуальности прошивок устройств
                var lstFiles = new List<string>();
                // Expected names, mostly a model with its boot variant; a file counts only if its
                // name before the first underscore matches one of these exactly.
                modelFilesLfu = new List<string> { "Falcon", "Falconboot",
                    "Lun11M", "Lun11Mboot",
                    "Lun11M3", "Lun11M3boot", "Lun11M4","Lun11M4boot",
                    "Lun11M5", "Lun11M5boot", "Lun11M6","Lun11M6boot",
                    "Lun11M9", "Lun11M9boot",
                    "Lun23", "Lun23boot",
                    "Lun25", "Lun25boot",
                    "Lun25M2", "Lun25M2boot","Lun25M2-UC200","Lun25M2-UC200boot",
                    "GTPanel", "GTPanelboot","GTLink", "GTLinkboot",
                    "Lun27C", "Lun27Cboot",
                    "Lun29C", "Lun29Cboot","Lun29C-UC200","Lun29C-UC200boot",
                    "LunTK", "LunTKboot","LunTKm2","LunTKm2boot","Lun19"
                };
                try
                {
                    // DirLfu is joined by plain string concatenation rather than Path.Combine, so
                    // it must carry its own leading separator.
                    var dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                            DirLfu;
                    var dircontent = new DirectoryInfo(dir);
                    // If the folder does not exist, GetFiles throws and the catch below shows the
                    // exception text instead of the missing list.
                    foreach (var filesInfo in dircontent.GetFiles())
                    {
                        // For a name without an underscore, nameArr[0] is the whole name with its
                        // extension, e.g. "Lun23.lfu", which never matches a list entry.
                        var nameArr = filesInfo.Name.Split('_');
                        var ext = Path.GetExtension(filesInfo.Name);
                        // Example: "Lun23_1.2.lfu" gives "Lun23" with ".lfu", so Lun23 is counted
                        // as present.
                        if (modelFilesLfu.Contains(nameArr[0]) &&
                            ext == ".lfu") //Для M9 и др. где bin инв mu
                            lstFiles.Add(nameArr[0]);
                        else if (ext == ".bin")
                        {
                            // Example: "UpdateLun11M9_x.bin" becomes "Lun11M9"; Replace strips
                            // every occurrence of "Update", not just a leading one.
                            var str = (nameArr[0]).Replace("Update", "");
                            if (modelFilesLfu.Contains(str))
                                lstFiles.Add(str);
                        }
                    }

                    // Repeated entries in lstFiles do no harm, because only Contains is tested
                    // against it.
                    var missed = modelFilesLfu.Where(a => !lstFiles.Contains(a)).ToList();
                    if (missed.Count > 0)
                    {
                        var val = "";
                        foreach (var str in missed)
                        {
                            // Each missing name goes on its own indented line under the heading
                            // text.
                            val += "\n      " + str;
                        }

                        var message = Languages.Language.NoFirmwareFiles + "\n" + val +
                                        "\n\n" + Languages.Language.NeedUpdateConfigurator;
                        Action act = () =>
                        {
                            MessageBox.Show(Application.Current.MainWindow, message,
                                Languages.Language.FirmwareUpgrade,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        };
                        MainDispatcher(DispatcherPriority.Normal, act, true);
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the scan lands here, and its Message is shown; the "!!!!!"
                    // suffix on the title sets this box apart from the missing-files one.
                    Action act = () =>
                    {
                        MessageBox.Show(Application.Current.MainWindow, e.Message,
                            Languages.Language.FirmwareUpgrade + "!!!!!",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    };
                    MainDispatcher(DispatcherPriority.Normal, act, true);
                }
            }
        }

        /// <summary>
        /// Shows a message only while _errCompatibility is true; the sender is read as a string,
        /// and the value "CompatibilityM" selects the update-device text over the out-of-date text.
        /// </summary>
        private void OnErrorCompatibilityVersion(object sender, EventArgs e)
        {
            Action action = () =>
            {
                if (_errCompatibility)
                {
                    // Cleared before the blocking MessageBox so that any further calls arriving
                    // while it is open skip the block, and set again after it closes.
                    _errCompatibility = false;
                    var message = Languages.Language.FirmwareIsOutOfDate;
                    var msg = sender as string;
                    if (msg == "CompatibilityM")
                        message = Languages.Language.UpdateDeviceFirmware;
                    MessageBox.Show(Application.Current.MainWindow, message,
                        Languages.Language.RemoteConfiguration, MessageBoxButton.OK, MessageBoxImage.Error);
                    _errCompatibility = true;
                    // The remote configuration window is closed only after the user has dismissed
                    // the message.
                    CloseRemoteRabbitConfigWindow();
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }

        private void OnEventErrorDeviceType(object sender, GenericEventArgs<string> e)
        {
        }
    }
}
