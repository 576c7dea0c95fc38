/*
 * Runs remote reading and writing of a device configuration over a socket to a control-center
 * computer, as part of the MainWindowViewModel class. CreateRemoteCommand builds a new socket and
 * a dialog view model whose command runs one of the DoRemote operations, and
 * ShowRemoteConfigurationWindow then shows that dialog. DoRemoteOperation and DoRemoteReadSimParam
 * connect, exchange handshake strings and then start a transmit or a receive that reports back
 * through a callback such as ReceiveDataSimParam. LoadMainConfiguration and LoadKeysConfiguration
 * write received buffers into the current ConfigurationViewModel, whose configuration list is
 * addressed by position: 0 is main, 1 is additional, and 2 is a second additional buffer on the
 * Lun11 devices.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Configurator.CommonViewModel;
using Configurator.Exceptions;
using Configurator.Helpers;
using Configurator.Infrastructure;
using Configurator.Model;
using Configurator.Properties;
using Configurator.Services;
using Configurator.Services.RemoteConfiguration;
using Configurator.Services.RemoteConfiguration.Enum;
using Configurator.View;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        #region " remote "

        /// <summary>
        /// Stores a received main configuration in the current workspace and shows the device id
        /// and versions in a message box. All the work happens in the committer, which is passed to
        /// MainDispatcher rather than run directly.
        /// </summary>
        private void LoadMainConfiguration(byte[] buffer)
        {
            Action committer =
                () =>
                {
                    // Nothing is loaded, and no message is shown, when the current workspace is
                    // not a ConfigurationViewModel.
                    var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
                    if (workspace == null) return;

                    // Se il Device corrisponde a quello letto andiamo a settare i nuovi parametri di versione
                    if (workspace.Id == _getM.id)
                    {
                        workspace.Version = _getM.verApp;
                        workspace.BootVersion = _getM.verBoot;
                    }

                    // Position 0 is the main configuration and position 1 the additional one; the
                    // code below assumes at least one entry.
                    var conf = workspace.Configurations().ToList();


                    #region correzione per inversione size methadata - GT Interface kit
                    // For GT_WIRELESS_INTERFACE_KIT the bytes are copied into the existing array,
                    // so that array is kept and must be at least buffer.Length long. For every
                    // other device the received array replaces the old one.
                    if (workspace.Id == DeviceType.GT_WIRELESS_INTERFACE_KIT)
                    {
                        Array.Copy(buffer,0,conf[0].Buffer,0,buffer.Length);
                    }
                    else
                        conf[0].Buffer = buffer;

                    #endregion

                    // This fill byte is used only when the additional buffer is reset further
                    // down, so a fresh additional block is all 0x00 on the GT kit and all 0xFF
                    // elsewhere.
                    var FillAllOneOrZero = (byte)(workspace.Id == DeviceType.GT_WIRELESS_INTERFACE_KIT ? 0x00 : 0xFF);  // con il nuovo protocollo GT Kit vorrebbe le if riempiti di 000000.... anziche' FFFFFF...


                    // With a single configuration only the main buffer is touched.
                    if (conf.Count > 1)
                    {
                        if (workspace.Id == DeviceType.LUN13_GATEWAY)
                        {

                        }
                        else if (workspace.Id == DeviceType.Granat2 || workspace.Id == DeviceType.LUN_FALCON || workspace.Id == DeviceType.FL991_2W_LUN)
                        {
                            var AppId = _remoteRabbitConfig.GetM.AppId;  // occorrerebbe filtrare tramite DeviceType e non direttamente AppId
                        }
                        else 
                        {
                            // For devices other than LUN13_GATEWAY, Granat2, LUN_FALCON and
                            // FL991_2W_LUN, the additional buffer is overwritten with fill bytes
                            // of the same length, so any data left from before is wiped.
                            conf[1].Buffer = Enumerable.Repeat(FillAllOneOrZero, conf[1].Buffer.Count()).ToArray();
                        }


                        // On the Lun11 family the additional buffer has just been filled with
                        // 0xFF, so selected bytes are set back to zero below; the buffer must be
                        // at least 6142 bytes long.
                        if (workspace.Id == DeviceType.Lun11M5 || workspace.Id == DeviceType.Lun11M6 ||
                            workspace.Id == DeviceType.Lun11M9 || workspace.Id == DeviceType.Lun11M10_5G)
                        {
                            conf[1].Buffer[20] = 0x00; // adc2000
                            conf[1].Buffer[21] = 0x00; // adc2000
                           
                            ///  solo GT sportiva  (contatore - con la versione del protocollo Sportiva diventerebbe flagProfUtenti
                            for (int offsetGT = 44; offsetGT < 6142; offsetGT++)
                            {
                                // This is true only every 24 bytes from 44: offsets 44, 68, 92 and
                                // up to 6140 (44 + 24 × 254), which gives 255 records. The first
                                // two bytes of each record are zeroed, and the last record touches
                                // bytes 6140 and 6141.
                                if ((offsetGT - 44) % 24 == 0)
                                {
                                    conf[1].Buffer[offsetGT] = 0x00;
                                    conf[1].Buffer[offsetGT + 1] = 0x00;
                                }
                            }
                        }

                    }
                    // The edited list is pushed back into the workspace only after all buffer
                    // changes are done.
                    workspace.LoadFromConfigurationDto(conf);

                    var strIdGet = string.Format("{0,-20} {1,-10}\n\r", Languages.Language.RemoteDevId, _getM.id);
                    var strVerAppGet = string.Format("{0,-20} {1,-10}\n\r", Languages.Language.RemoteVerApp, _getM.verApp);
                    // The boot version line is left out when verBoot is 0.
                    var strVerBootGet = _getM.verBoot == 0 ? "" : string.Format("{0,-20} {1,-10}\n\r", Languages.Language.RemoteVerBoot, _getM.verBoot);


                    /// sistemo la versione di app e boot per la versione del protocollo rabbett. 
                    if (workspace.Id == DeviceType.Granat2 || workspace.Id == DeviceType.LUN_FALCON || workspace.Id == DeviceType.FL991_2W_LUN)
                    {
                        // For these three devices the version values come from _remoteRabbitConfig
                        // and not from _getM. int.Parse throws a FormatException if BootVer is not
                        // a plain integer.
                        workspace.Version = _remoteRabbitConfig.GetM.AppVer;
                        workspace.BootVersion = int.Parse(_remoteRabbitConfig.GetM.BootVer);
                        // Placeholder text that is replaced by one of the three device checks
                        // below.
                        var strDevId = "Ooops";
                        if (workspace.Id == DeviceType.Granat2) strDevId = "GT Panel";
                        if (workspace.Id == DeviceType.LUN_FALCON) strDevId = "Falcon";
                        if (workspace.Id == DeviceType.FL991_2W_LUN) strDevId = Languages.Language.Lun29Cm2;
                         strIdGet       = string.Format("{0,-20} {1,-10}\n\r", Languages.Language.RemoteDevId, strDevId);
                         strVerAppGet   = string.Format("{0,-20} {1,-10}\n\r", Languages.Language.RemoteVerApp, _remoteRabbitConfig.GetM.AppVer);
                         strVerBootGet  = string.Format("{0,-20} {1,-10}\n\r", Languages.Language.RemoteVerBoot, _remoteRabbitConfig.GetM.BootVer);
                    }
                    
                    // The three strings are joined into one message, with each line padded to
                    // columns 20 and 10.
                    MessageBox.Show(Application.Current.MainWindow, 
                        strIdGet + strVerAppGet + strVerBootGet ,
                        Languages.Language.RemoteConfiguration, MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);

                };

            // The workspace update and the message box run inside the committer handed to
            // MainDispatcher at Normal priority.
            MainDispatcher(DispatcherPriority.Normal, committer, true);
        }

        /// <summary>
        /// Stores a received key or group buffer in the current workspace; which buffers it fills
        /// depends on the device and on groupId.
        /// </summary>
        private void LoadKeysConfiguration(byte[] buffer, string groupId)
        {
            Action committer =
                () =>
                    {
                        var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
                        if (workspace == null) return;

                        // For ids accepted by AllowedId, the whole received buffer replaces the
                        // additional configuration at position 1.
                        if (AllowedId(workspace.Id))
                        {
                            //gruppo speciale non remotizzabile
                            var conf = workspace.Configurations().ToList();
                            conf[1].Buffer = buffer;
                            workspace.LoadFromConfigurationDto(conf);
                        }
                        else if ( groupId == "newProtocol" &&
                            (workspace.Id == DeviceType.Lun11M5 || workspace.Id== DeviceType.Lun11M6 
                            || workspace.Id==DeviceType.Lun11M9 ||  workspace.Id==DeviceType.Lun11M10_5G) )
                        {
                            // With the "newProtocol" group on the Lun11 family, one buffer holds
                            // two blocks back to back, which are split by the current lengths of
                            // positions 1 and 2. For example, with lengths 100 and 40, bytes 0–99
                            // go to position 1 and bytes 100–139 to position 2; the buffer must
                            // hold at least the sum.
                            var configLun = workspace.Configurations().ToList();
                            
                            int lenghtDefaultpacketSportiva = configLun[1].Buffer.Length;
                            int lenghtAdditionalPacketSportivaProfUtenti = configLun[2].Buffer.Length;

                            Array.Copy(buffer, 0, configLun[1].Buffer, 0, lenghtDefaultpacketSportiva);
                            Array.Copy(buffer, lenghtDefaultpacketSportiva, configLun[2].Buffer, 0, lenghtAdditionalPacketSportivaProfUtenti);
                            
                            workspace.LoadFromConfigurationDto(configLun);


                        }else
                        {
                            // Every other device or group is handed to KeyConfigBuilder, which
                            // builds the configuration list from the workspace, the buffer and
                            // groupId.
                            IAbstractKeysConfigFactory keysConfig = new KeyConfigBuilder().GetConfigFactory(workspace, buffer, groupId);
                            workspace.LoadFromConfigurationDto(keysConfig.configurations);
                        }
                    };

            MainDispatcher(DispatcherPriority.Normal, committer, true);
        }

        /// <summary>
        /// Returns the main buffer at position 0 of the current workspace's configurations;
        /// DoRemoteOperation uses it both as write data and for the expected read length.
        /// </summary>
        private byte[] MainConfigurationToBuffer()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            return workspace.Configurations().ToArray()[0].Buffer;
        }
        /// <summary>
        /// Returns the additional buffer at position 1.
        /// </summary>
        private byte[] AdditionalConfigurationToBuffer()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            return workspace.Configurations().ToArray()[1].Buffer;
        }


        /// <summary>
        /// Returns the buffer at position 2, which the code here reads only for the Lun11 family.
        /// </summary>
        private byte[] TwoAdditionalConfigToBuffer()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            return workspace.Configurations().ToArray()[2].Buffer;
        }

        /// <summary>
        /// Runs one remote read or write. It checks the inputs, asks the control center for the
        /// device, performs the handshake for the supported device types, and then either starts
        /// sending the configuration or starts receiving it.
        /// </summary>
        private void DoRemoteOperation(RemoteConfigurationType remoteConfigType)
        {
            try
            {
                var id = _connectedDevice.ID;
                _remoteConfigurationSocket.DeviceIPorCpId = null;

                /// Condiziono il readkeys or writekeys ... all'inserimento del groupid su tutti i tipi di apparati quelli sopra elencati possono non inserirlo
                if (remoteConfigType == RemoteConfigurationType.ReadKeys || remoteConfigType == RemoteConfigurationType.WriteKeys)
                    if (String.IsNullOrEmpty(_remoteConfigurationUserArgs.GroupId))
                    {
                        switch (id)
                        {
                            case DeviceType.Lun11M5:
                            case DeviceType.Lun11M9:
                            case DeviceType.Lun108L_Conf_Telefonico:
                            case DeviceType.Lun11M6:
                            case DeviceType.LUN108_AM96:
                            case DeviceType.LUN13_GATEWAY:
                            case DeviceType.LUN_FALCON:
                            case DeviceType.LUN108_AM96P:
                            case DeviceType.Granat2:
                            case DeviceType.Lun11M10_5G:
                            case DeviceType.GT_ROUTER:
                            case DeviceType.FL991_2W_LUN:
                                break;
                            default:
                                throw new RemoteConfigurationException(Languages.Language.EmptyGroupId);
                        }
                    }


                // Progress is reported before the password and PanelId checks, so a failure in
                // those checks still goes through the catch below, which reports progress as
                // false.
                OnRemoteConfigurationChangeProgress(this, new GenericEventArgs<bool>(true));
                CheckPassword(_remoteConfigurationUserArgs.Password);
                _remoteConfiguration.Type = remoteConfigType;
                if (String.IsNullOrEmpty(_remoteConfigurationUserArgs.PanelId))
                {
                    throw new RemoteConfigurationException(Languages.Language.DeviceNotFound);
                }

                // This clears the flag that CreateRemoteCommand sets to true, before any network
                // call is made.
                _canDoRemoteOperation = false;
                // This first exchange goes to the computer and port set in Settings, with a
                // command built from the device IP and PanelId.
                byte[] commandBuffer = _remoteConfiguration.GetGetConfiguratorCommand(_remoteConfigurationUserArgs.DeviceIp, _remoteConfigurationUserArgs.PanelId);
                _remoteConfigurationSocket.Connect(Settings.Default.RemoteConfigurationComputer, Settings.Default.ControlCenterPort);
                _remoteConfigurationSocket.Send(commandBuffer);
                byte[] readBuffer = _remoteConfigurationSocket.Receive();
                _remoteConfigurationSocket.DeviceIPorCpId = null;


                // This handshake is used only for the GSM gateways and the LUN, Granat2, GT_ROUTER
                // and FL991 family listed here; all other devices go to the else branch below.
                if (id == DeviceType.GSM_GATEWAY_MODEM || id == DeviceType.GSM_GATEWAY_PABX
                    || id == DeviceType.Granat2 || id == DeviceType.LUN_FALCON || id == DeviceType.FL991_2W_LUN
                    || id == DeviceType.GT_ROUTER || id == DeviceType.LUN108_AM96P
                    || id == DeviceType.LUN13_GATEWAY || id == DeviceType.Lun108L_Conf_Telefonico || id == DeviceType.LUN108_AM96
                    || id == DeviceType.Lun11M5 || id == DeviceType.Lun11M9 || id == DeviceType.Lun11M6 || id == DeviceType.Lun11M10_5G
                    )
                {

                    // On the Lun11 family a plain Read or Write ends here: the first reply is
                    // passed to Analyze and nothing more is sent. ReadKeys and WriteKeys carry on
                    // below.
                    if (id == DeviceType.Lun11M5 || id == DeviceType.Lun11M9 || id == DeviceType.Lun11M6 || id == DeviceType.Lun11M10_5G)
                    {
                        if (remoteConfigType == RemoteConfigurationType.Write || remoteConfigType==RemoteConfigurationType.Read)
                        {
                             _remoteConfiguration.Analyze(readBuffer);
                             return;
                        }
                    }


                    _remoteConfigurationViewModel.Status = Languages.Language.WaitingRemote;

                    // The reply is decoded as ASCII and the "Configurator:SERVER|" prefix is
                    // removed. An empty remainder is passed to Analyze; anything else is used as
                    // the address to reconnect to, unless WebPcnModeEnable forces the configured
                    // computer.
                    var strIdPanel = Encoding.ASCII.GetString(readBuffer);
                    strIdPanel = strIdPanel.Replace("Configurator:SERVER|", "");
                    if (strIdPanel == string.Empty)
                        _remoteConfiguration.Analyze(readBuffer);
                    else
                    {
                        var remoteIp = Settings.Default.WebPcnModeEnable ? Settings.Default.RemoteConfigurationComputer : strIdPanel;
                        _remoteConfigurationSocket.Connect(remoteIp, Settings.Default.ControlCenterPort);
                    }
                    //*************** rabbit gprs sblocco
                    //* ****** GetDeviceIPorCpId get opcnumber dal control emmanager -> 
                    //*              risposta DeviceIPorCpId|ipnumber:+ebcd
                    //*              risposta DeviceIPorCpId|cpid:+ebcd
                    //** poi chiede readl al relativo ip o cpid
                    
                    
                    // se non lo faccio il pcn non "attiva" con readcpnip il telecomando relativo.
                    _remoteConfigurationSocket.Send("GetDeviceIPorCpId:" + _remoteConfigurationUserArgs.PanelId);
                    // The reply has its "DeviceIPorCpId|" prefix removed and becomes "<ip or
                    // cpid>:<PanelId>:M". The socket keeps that string, the operation type and the
                    // device id before the string is sent.
                    var iprabbit = _remoteConfigurationSocket.Receive();
                    var strRabbitIp = Encoding.ASCII.GetString(iprabbit);
                    var strIpRabbitnum = strRabbitIp.Replace("DeviceIPorCpId|", "") + ":" + _remoteConfigurationUserArgs.PanelId
                        + ":M";
                    _remoteConfigurationSocket.DeviceIPorCpId = strIpRabbitnum;
                    _remoteConfigurationSocket.TypeRS232 = remoteConfigType.ToString();
                    _remoteConfigurationSocket.TypeLunDevId = id;
                    _remoteConfigurationSocket.Send(strIpRabbitnum);

                    if (remoteConfigType == RemoteConfigurationType.Write || remoteConfigType == RemoteConfigurationType.WriteKeys)
                    {
                        byte[] configuration = null;
                        // The GSM gateways send only the main buffer. For the other devices, Write
                        // sends the main buffer and WriteKeys sends the additional one.
                        if (id == DeviceType.GSM_GATEWAY_MODEM || id == DeviceType.GSM_GATEWAY_PABX)
                        {
                            configuration = MainConfigurationToBuffer();
                        }
                        else
                        {
                            var additionalConfiguration = AdditionalConfigurationToBuffer();
                            // On the Lun11 family the key data sent is positions 1 and 2 joined
                            // together. This is the same layout that LoadKeysConfiguration splits
                            // apart again on the "newProtocol" path.
                            if (id == DeviceType.Lun11M5 || id == DeviceType.Lun11M6 || id == DeviceType.Lun11M9 || id == DeviceType.Lun11M10_5G)
                            {
                                var configKeys = AdditionalConfigurationToBuffer();
                                var configProfole = TwoAdditionalConfigToBuffer();
                                additionalConfiguration = new byte[configKeys.Length + configProfole.Length];
                                Array.Copy(configKeys, 0, additionalConfiguration, 0, configKeys.Length);
                                Array.Copy(configProfole, 0, additionalConfiguration, configKeys.Length, configProfole.Length);
                            }
                            configuration = remoteConfigType == RemoteConfigurationType.Write ? MainConfigurationToBuffer() : additionalConfiguration;
                            // For ids accepted by AllowedId, the data is replaced by the result of
                            // AddCrcToBuff, using index 0 for Write and 1 for WriteKeys.
                            if (AllowedId(id))
                            {
                                int remoteConfigurationIndex =  remoteConfigType == RemoteConfigurationType.Write ? 0 : 1;
                                configuration = AddCrcToBuff((byte)remoteConfigurationIndex);                      
                            }
                        }
                        _remoteConfigurationSocket.EventErrorCompatibilityParamM+=_deviceMonitor_OnWrongCapatibility;
                        // The compatibility-error handler is subscribed before the transmit
                        // starts; TransmitRs232 is called back with the configuration.
                        _remoteConfigurationSocket.BeginTransmit(TransmitRs232, configuration);
                    }
                    if (remoteConfigType == RemoteConfigurationType.Read ||
                        remoteConfigType == RemoteConfigurationType.ReadKeys)
                    {
                        // The socket is told how many bytes to expect for each block before
                        // BeginReceive. GSM gateways expect no additional block, and only the
                        // Lun11 family expects a second one.
                        _remoteConfigurationSocket.AdditionalConfigurationLength =
                            (id == DeviceType.GSM_GATEWAY_MODEM || id == DeviceType.GSM_GATEWAY_PABX)
                                ? 0
                                : AdditionalConfigurationToBuffer().Length;
                        _remoteConfigurationSocket.MainConfigurationLength = MainConfigurationToBuffer().Length;
                        if (id == DeviceType.Lun11M5 || id == DeviceType.Lun11M6 || id == DeviceType.Lun11M9 || id == DeviceType.Lun11M10_5G)
                            _remoteConfigurationSocket.TwoAdditionalConfigLength = TwoAdditionalConfigToBuffer().Length;
                        _remoteConfigurationSocket.EventErrorCompatibilityParamM += _deviceMonitor_OnWrongCapatibility;
                        _remoteConfigurationSocket.BeginReceive(ReceiveDataRs);
                    }
                }
                else
                {
                    // <AM11 Begin>
                    Debug.Print("[[[[" + _connectedDevice.ID.ToString() + ">>>>");
                    // For devices outside the handshake list the first reply goes straight to
                    // Analyze. For AM11 the timer is also started, and if it elapses
                    // OnTimerRemoteConf closes the session.
                    _remoteConfiguration.Analyze(readBuffer);
                    if (_connectedDevice.ID == DeviceType.AM11) _timerRemoteConf.Start();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the RemoteConfigurationExceptions thrown above, sets
                // progress back to false and is thrown again as a RemoteConfigurationException
                // with the same message.
                OnRemoteConfigurationChangeProgress(this, new GenericEventArgs<bool>(false));
                throw new RemoteConfigurationException(ex.Message);
            }
        }

        /// <summary>
        /// Asks the remote device for its SIM data. It uses the same connect and handshake steps as
        /// DoRemoteOperation, but the handshake string ends in ":X" and the reply goes to
        /// ReceiveDataSimParam.
        /// </summary>
        private void DoRemoteReadSimParam()
        {
            try
            {
                _remoteConfigurationSocket.DeviceIPorCpId = null;
                OnRemoteConfigurationChangeProgress(this, new GenericEventArgs<bool>(true));
                CheckPassword(_remoteConfigurationUserArgs.Password);
                if (String.IsNullOrEmpty(_remoteConfigurationUserArgs.PanelId))
                {
                    throw new RemoteConfigurationException(Languages.Language.DeviceNotFound);
                }

                _canDoRemoteOperation = false;
                _remoteConfigurationViewModel.Status = Languages.Language.WaitingRemote;
                byte[] commandBuffer = _remoteConfiguration.GetGetConfiguratorCommand(_remoteConfigurationUserArgs.DeviceIp, _remoteConfigurationUserArgs.PanelId);
                _remoteConfigurationSocket.Connect(Settings.Default.RemoteConfigurationComputer, Settings.Default.ControlCenterPort);
                _remoteConfigurationSocket.Send(commandBuffer);
                byte[] readBuffer = _remoteConfigurationSocket.Receive();
                var strIdPanel = Encoding.ASCII.GetString(readBuffer);
                strIdPanel = strIdPanel.Replace("Configurator:SERVER|", "");
                // As in DoRemoteOperation, an empty reply after the prefix is removed is analyzed;
                // otherwise the remainder, or the configured computer in WebPcnModeEnable mode, is
                // the new address.
                if (strIdPanel == string.Empty) _remoteConfiguration.Analyze(readBuffer);
                else
                {
                    var strRemoteIp = Settings.Default.WebPcnModeEnable ? Settings.Default.RemoteConfigurationComputer : strIdPanel;
                    _remoteConfigurationSocket.Connect(strRemoteIp, Settings.Default.ControlCenterPort);
                }
                var id = _remoteConfigurationUserArgs.PanelId;
                var command = "GetDeviceIPorCpId:" + id;
                _remoteConfigurationSocket.Send(command);
                var iprabbit = _remoteConfigurationSocket.Receive();
                var strRabbitIp = Encoding.ASCII.GetString(iprabbit);
                // The address string is built from the PanelId alone, with no device-type check,
                // and ends in ":X".
                var strIpRabbitnum = strRabbitIp.Replace("DeviceIPorCpId|", "") + ":" + id + ":X";
                _remoteConfigurationSocket.Send(strIpRabbitnum);

                // These socket properties are set after the handshake string is sent and before
                // BeginReceive starts.
                _remoteConfigurationSocket.DeviceIPorCpId = "ReadSimParam";
                _remoteConfigurationSocket.TypeRS232 = RemoteConfigurationType.ReadSimParam.ToString();
                _remoteConfigurationSocket.BeginReceive(ReceiveDataSimParam);
            }
            catch (Exception ex)
            {
                OnRemoteConfigurationChangeProgress(this, new GenericEventArgs<bool>(false));
                throw new RemoteConfigurationException(ex.Message);
            }
        }
        /// <summary>
        /// Each pair of hex digits becomes one byte, and the bytes are decoded as UTF-8. For
        /// example, "4142" becomes the bytes 0x41 and 0x42. An empty string gives an empty result.
        /// </summary>
        private string HexStringToString(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < hex.Length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return Encoding.UTF8.GetString(bytes);
        }
        /// <summary>
        /// Cuts hex into pieces of the given lengths, in order. With {64, 40, 64, 40} and 208
        /// characters it returns four parts and ignores anything past 208. With 150 characters it
        /// returns 64, 40 and the last 46, then stops at three parts.
        /// </summary>
        private List<string> SplitHexString(string hex, int[] partLengths)
        {
            List<string> hexParts = new List<string>();
            int startIndex = 0;

            foreach (int length in partLengths)
            {
                // Controlla se la lunghezza richiesta è maggiore dei caratteri rimasti
                if (startIndex + length > hex.Length)
                {
                    // Se sì, prendi i caratteri rimasti e interrompi il ciclo
                    hexParts.Add(hex.Substring(startIndex));
                    break;
                }
                else
                {
                    // Altrimenti, prendi la quantità specificata di caratteri
                    hexParts.Add(hex.Substring(startIndex, length));
                    startIndex += length;
                }
            }

            return hexParts;
        }

        /// <summary>
        /// Handles the reply to DoRemoteReadSimParam. It ends the session on a lost connection,
        /// fills the four SIM fields on a valid packet, and shows an error otherwise.
        /// </summary>
        private void ReceiveDataSimParam(object sender, RemoteConfigurationArgs e)
        {
            Action committer =
                () =>
                {
                    try
                    {
                        string stringData = Encoding.ASCII.GetString(e.Buffer);
                        string asciiString = Encoding.ASCII.GetString(e.Buffer);
                        // Only an exact match of the whole buffer counts as a lost connection.
                        if (asciiString == "LossCommunicationWithDevice")
                        {
                            CloseRemoteConfigurationWindow();
                            OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.LossCommunicationWithDevice));
                            return;
                        }
                        if (stringData.Contains("Configurator:NEWPACK:X08"))
                        {
                            // The lengths are counted in hex characters, so each SIM has a 32-byte
                            // phone number and a 20-byte ICCID.
                            int[] partLengths = { 64, 40, 64, 40 };

                            stringData = stringData.Replace("Configurator:NEWPACK:X08", "");
                            List<string> parts = SplitHexString(stringData, partLengths);
                            // Fewer than four parts means the payload was shorter than the first
                            // three fields. With exactly 168 hex characters, the fourth part is
                            // empty, which passes this check and is then shown as NoData.
                            if (parts.Count == 4)
                            {
                                var PhoneNumberSim1 = HexStringToString(parts[0]);
                                // A field that is all NUL bytes, or empty, counts as unset and
                                // shows the NoData text. All returns true for an empty string.
                                if (PhoneNumberSim1.All(c => c == '\0'))
                                    PhoneNumberSim1 = Languages.Language.NoData;
                                string IccIdSim1 = HexStringToString(parts[1]);
                                if (IccIdSim1.All(c => c == '\0'))
                                    IccIdSim1 = Languages.Language.NoData;
                                var PhoneNumberSim2 = HexStringToString(parts[2]);
                                if (PhoneNumberSim2.All(c => c == '\0'))
                                    PhoneNumberSim2 = Languages.Language.NoData;
                                string IccIdSim2 = HexStringToString(parts[3]);
                                if (IccIdSim2.All(c => c == '\0'))
                                    IccIdSim2 = Languages.Language.NoData;
                                if (_remoteConfigurationViewModel != null)
                                {
                                    _remoteConfigurationViewModel.PhoneNumberSim1 = PhoneNumberSim1;
                                    _remoteConfigurationViewModel.IccIdSim1 = IccIdSim1;
                                    _remoteConfigurationViewModel.PhoneNumberSim2 = PhoneNumberSim2;
                                    _remoteConfigurationViewModel.IccIdSim2 = IccIdSim2;
                                    _remoteConfigurationViewModel.ShowProgress = false;
                                    _remoteConfigurationViewModel.Status = string.Empty;
                                }
                            }
                            else
                            {
                                CloseRemoteConfigurationWindow();
                                MessageBox.Show(Application.Current.MainWindow, "Incorrect answer format",
                                    Languages.Language.RemoteConfiguration, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            CloseRemoteConfigurationWindow();
                            MessageBox.Show(Application.Current.MainWindow, Languages.Language.SimCardDataError,
                                Languages.Language.RemoteConfiguration, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(Application.Current.MainWindow, "[" + ex.Message + "]", "remote Exception ReceiveDataSimParam???",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                };

            MainDispatcher(DispatcherPriority.Normal, committer, true);
        }



        /// <summary>
        /// Runs when the AM11 timer started in DoRemoteOperation elapses. It stops the timer first
        /// so it acts only once, then resets the step, the remote status and the in-progress flag,
        /// and reports LossCommunicationWithDevice.
        /// </summary>
        private void OnTimerRemoteConf(object sender, ElapsedEventArgs e)
        {
            _timerRemoteConf.Stop();
            CloseRemoteConfigurationWindow();
            CurrentStep = 0;
            OnPropertyChanged("CurrentStep");
            _connectedDevice.RemoteDeviceStatus = false;
            OnPropertyChanged("ConnectedDevice");
            OperationInProgress = false;
            UndoImeiRead(true);
            OnPropertyChanged("OperationInProgress");
            OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.LossCommunicationWithDevice));
        }

        /// <summary>
        /// Creates a new view each time it is called; _remoteConfigurationViewModel must already be
        /// built by CreateRemoteCommand.
        /// </summary>
        private void ShowRemoteConfigurationWindow(bool ifreadwriteKeys)
        {
            _remoteConfigWindow = new RemoteConfigurationView();
            _modalDialogHelper.ShowDialog(_remoteConfigWindow, _remoteConfigurationViewModel,
                                          (_) =>
                                          {
                                              // The callback closes the socket, stops the AM11
                                              // timer and copies the dialog's UserArgs back into
                                              // the field. CreateRemoteCommand passes that field
                                              // into the next view model, so the values entered
                                              // carry over to the next dialog.
                                              _remoteConfigurationSocket.Close();
                                              _timerRemoteConf.Stop();
                                              _remoteConfigurationViewModel.IsReadWriteKeys = ifreadwriteKeys ? Visibility.Visible : Visibility.Collapsed;
                                              _remoteConfigurationUserArgs = _remoteConfigurationViewModel.UserArgs;
                                          }, Application.Current.MainWindow);
        }

        /// <summary>
        /// Creates a new AM11 view and view model on each call; the callback closes the port
        /// through the field and does not use the returned view model.
        /// </summary>
        private void ShowAM11ConfigurationWindow()
        {
            _am11ConfigurationWindow = new AM11ConfigurationView();
            _am11ConfigurationViewModel = new Am11ConfigurationViewModel();

            _modalDialogHelper.ShowDialog(_am11ConfigurationWindow, _am11ConfigurationViewModel, (Am11ConfigurationViewModel returnedViewModel) => {_am11ConfigurationViewModel.DoClosePort();});
        }


        /// <summary>
        /// Prepares a new remote session. It sets the operation flag to true, replaces the socket,
        /// and builds a dialog view model whose command runs the action picked for this operation
        /// type.
        /// </summary>
        private void CreateRemoteCommand(RemoteConfigurationType remoteConfigurationType, DeviceType id)
        {
            _canDoRemoteOperation = true;
            _remoteConfigurationSocket = new RemoteConfigurationSocket();
            Action<object> action;
            string title;
            Visibility showGroup = Visibility.Collapsed;
            int heightSimParam = 0;
            // The InnitConnect types reuse DoRemoteRead or DoRemoteWrite with their own titles.
            // Only ReadSimParam gets the extra 80 of height for the SIM fields, and any type not
            // listed falls back to DoRemoteWrite.
            switch (remoteConfigurationType)
            {
                case RemoteConfigurationType.Write:
                case RemoteConfigurationType.InnitConnectWriteConfig:
                    action = (_) => DoRemoteWrite();
                    title = Languages.Language.WriteConfig;
                    break;
                case RemoteConfigurationType.Read:
                case RemoteConfigurationType.InnitConnectReadConfig:
                    action = (_) => DoRemoteRead();
                    title = Languages.Language.ReadConfig;
                    break;
                case RemoteConfigurationType.InnitConnectReadKeys:
                    action = (_) => DoRemoteRead();
                    title = Languages.Language.ReadKeysWOPCN;
                    break;
                case RemoteConfigurationType.InnitConnectWriteKeys:
                    action = (_) => DoRemoteWrite();
                    title = Languages.Language.WriteKeysWOPCN;
                    showGroup = Visibility.Visible;
                    break;
                case RemoteConfigurationType.ReadKeys:
                    action = (_) => DoRemoteReadKeys(RemoteConfigurationType.ReadKeys);
                    title = Languages.Language.ReadKeyConfiguration;
                    showGroup = Visibility.Visible;
                    break;
                case RemoteConfigurationType.ReadSimParam:
                    action = (_) => DoRemoteReadSimParam();
                    title = Languages.Language.ReadSimParam;
                    heightSimParam = 80;
                    break;
                case RemoteConfigurationType.WriteKeys:
                    action = (_) => DoRemoteWriteKeys(RemoteConfigurationType.WriteKeys);
                    title = Languages.Language.WriteKeyConfiguration;
                    showGroup = Visibility.Visible;
                    break;
                default:
                    action = (_) => DoRemoteWrite();
                    title = Languages.Language.WriteConfiguration;
                    break;

            }

            string caption = Languages.Language.GroupNum;
            // For the listed device types the group field is hidden even if the operation switch
            // above made it visible, and its caption becomes CCPNum. For example, ReadKeys on
            // Lun11M5 hides the field, while ReadKeys on a device not listed here shows it with
            // the GroupNum caption.
            switch (id)
            {
                case DeviceType.LUN108_AM96P:
                case DeviceType.Lun11M5:
                case DeviceType.Lun11M9:
                case DeviceType.Lun11M6:
                case DeviceType.Lun108L_Conf_Telefonico:
                case DeviceType.LUN108_AM96:
                case DeviceType.LUN13_GATEWAY:
                case DeviceType.LUN_FALCON:
                case DeviceType.Granat2:
                case DeviceType.GT_WIRELESS_INTERFACE_KIT:
                case DeviceType.Lun11M10_5G:
                case DeviceType.GT_ROUTER:
                case DeviceType.FL991_2W_LUN:
                    showGroup = Visibility.Collapsed;
                    caption = Languages.Language.CCPNum;
                    break;
            }

            _remoteConfigurationViewModel = new RemoteConfigurationViewModel(
                new CommandViewModel(title, new RelayCommand(action, (param) => CanDoRemoteOperation())), showGroup, _remoteConfigurationUserArgs)
            {
                GroupNoOrPCNAddrCaption = caption,
                HeightSimParam = heightSimParam
            };

            if (_remoteConfigurationViewModel != null)
                _remoteConfigurationViewModel.WidthShowProgress = "312";
        }

        /// <summary>
        /// Starts a remote read for the current workspace and does nothing if that workspace is not
        /// a ConfigurationViewModel.
        /// </summary>
        private void RemoteRead()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            if (workspace == null) return;

            // Granat2, LUN_FALCON and FL991_2W_LUN use the RemoteRabbitCommand path and its own
            // window instead of the socket dialog.
            if (workspace.Id==DeviceType.Granat2 || workspace.Id == DeviceType.LUN_FALCON || workspace.Id == DeviceType.FL991_2W_LUN)
            {
                RemoteRabbitCommand(RemoteConfigurationType.Read, workspace.Id);
                ShowRemoteRabbitConfigWindow(false);
            }
            else
            {
                // The command must be created before the window is shown, because
                // ShowRemoteConfigurationWindow uses the view model built here; false hides the
                // read/write keys section.
                CreateRemoteCommand(RemoteConfigurationType.Read, workspace.Id);
                ShowRemoteConfigurationWindow(false);
            }
        }
        #endregion
    }
}
