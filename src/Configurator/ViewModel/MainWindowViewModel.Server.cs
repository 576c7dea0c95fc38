/*
 * Runs the remote side of configuration: it starts socket servers, attaches their client events to
 * the handlers here, and reads or writes a device configuration over the network one block at a
 * time. A connecting client passes a password check, or skips it, and is then stored in
 * connecteClientsDictionary under the hash code of the current workspace. The teardown handlers
 * later use that key to find the client and shut it down. Each acknowledged block first calls
 * ReportRemoteConfigProgress, which sets _currentLength, then either requests the block at
 * CurrentAddrConfig + ConfigDataBlockSize or, once past the end, loads the result, sends
 * SaveConfig and calls OnRemoteActionComplete. The block handlers queue their work through
 * MainDispatcher and take _syncObject, so two block steps never run at the same time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Configurator.CommonViewModel;
using Configurator.Model;
using NorbeRex.CommonLib.Utils;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Threading;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Infrastucture.Server.Base;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.CommonLib.Infrastucture.Server;
using NorbeRex.SharedResources.Interfaces;
using Configurator.Properties;
using Configurator.Core.Extensions;
using PasswordLun11MModalViewModel = Configurator.CommonViewModel.PasswordLun11MModalViewModel;
using View = Configurator.View;
using Configurator.Helpers;
using Configurator.Exceptions;
using Languages;
using System.Timers;


namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Starts the built-in TCP server on port 5049 on every local address, then one server for
        /// each enabled entry of the ListServers configuration section; with no such section only
        /// the default server runs. The query is lazy, so each entry is parsed and its server
        /// started in turn. If an entry's IPAddress fails to parse, the servers already started
        /// keep running and the remaining entries are skipped.
        /// </summary>
        private void LoadServersConfig()
        {
            try
            {
                var defaultServer = ServerProviderFactory.GetServerProvider(SockType.Tcp, 5049, System.Net.IPAddress.Any, Configurator.Properties.Settings.Default.WebPcnModeEnable);
                InitServer(defaultServer);

                var serversSection = ConfigurationManager.GetSection("ListServers") as ServersSection;
                if (serversSection == null)
                    return;
                var servers = from server in serversSection.Servers.Cast<ServerElement>()
                                where server.Enable
                            select ServerProviderFactory.GetServerProvider(server.Type, server.Port, System.Net.IPAddress.Parse(server.IPAddress), Configurator.Properties.Settings.Default.WebPcnModeEnable);
                foreach (var server in servers)
                {
                    InitServer(server);
                }
            }
            catch (Exception e)
            {
                // Any failure, including one rethrown by InitServer, ends up here and is shown as
                // an error box over the main window through MainDispatcher.
                Action action = () =>
                    MessageBox.Show(Application.Current.MainWindow, e.Message, "!!!!!!", MessageBoxButton.OK,
                        MessageBoxImage.Error);
                MainDispatcher(DispatcherPriority.Normal, action, true);
            }
        }

        /// <summary>
        /// Attaches this class's handlers to the server's events and gives the server a
        /// PackageManager built on AES128CryptService before calling StartSocket, so both are in
        /// place for anything the started socket raises. Exceptions are printed to debug output and
        /// rethrown to LoadServersConfig.
        /// </summary>
        private void InitServer(BaseServer defaultServer)
        {
            try
            {
                defaultServer.OnClientConnected += OnRemoteClientConnected;
                defaultServer.OnClientDisconnected += OnRemoteClientDisconnected;
                defaultServer.OnPasswordAnswerRecive += OnRemoteClientPasswordRecive;
                defaultServer.OnConfigurationDataBlockRecive += OnRemoteClientConfigurationDataBlockRecive;
                defaultServer.OnConfigurationKeysDataBlockRecive += OnRemoteClientConfigurationKeysDataBlockRecive;
                defaultServer.OnConfigurationWriteDataBlockRecive += OnRemoteClientConfigurationWriteDataBlockRecive;
                defaultServer.OnRemoteClientNotRespond += defaultServer_OnRemoteClientNotRespond;
                defaultServer.OnConfigurationWriteKeysDataBlockRecive += OnRemoteClientConfigurationWriteKeysDataBlockRecive;
                defaultServer.OnErrorRecived += defaultServer_OnErrorRecived;
                
                defaultServer.PackageManager = new PackageManager(new AES128CryptService(), Configurator.Properties.Settings.Default.WebPcnModeEnable);
                defaultServer.StartSocket();
            }
            catch (Exception e)
            {
                Debug.Print(e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Shows the error text carried in Value2 of the event; the Client in Value is not used.
        /// </summary>
        private void defaultServer_OnErrorRecived(object sender, GenericEventArgs<Client, string> e)
        {
            Action action = () => { MessageBox.Show(Application.Current.MainWindow, e.Value2, "", MessageBoxButton.OK, MessageBoxImage.Error); };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }

        /// <summary>
        /// Handles a client that stopped answering by tearing down the connection stored for the
        /// current workspace, not the one belonging to the sender.
        /// </summary>
        private void defaultServer_OnRemoteClientNotRespond(object sender, EventArgs e)
        {
            Action action = () =>
            {
                Debug.Print("defaultServer_OnRemoteClientNotRespond");
                // The device is marked offline first, even when no workspace or client is found,
                // and ConnectedDevice is raised at the end in every case.
                _connectedDevice.RemoteDeviceStatus = false;
                var ws = GetCurrentWorkspace();
                if (ws != null)
                {
                    Client connectedClient;
                    // Clients are keyed by the workspace's hash code, the same key
                    // OnRemoteClientPasswordRecive adds them under.
                    connecteClientsDictionary.TryGetValue(ws.GetHashCode(), out connectedClient);
                    if (connectedClient != null && connectedClient.ClientSocket != null)
                    {
                        Debug.Print("defaultServer_OnRemoteClientNotRespond connected client {0}",connectedClient.IP);
                        connectedClient.stopTimer();
                        try
                        {
                            // Shutdown closes both directions, and only TCP sockets then get an
                            // asynchronous disconnect, which DisconnectCallback completes. Socket
                            // errors here are swallowed, so the dictionary entry below is still
                            // removed.
                            connectedClient.ClientSocket.Shutdown(SocketShutdown.Both);
                            if(connectedClient.ClientSocket.ProtocolType == ProtocolType.Tcp)
                            connectedClient.ClientSocket.BeginDisconnect(false, DisconnectCallback,
                                connectedClient.ClientSocket);
                        }
                        catch (Exception exception)
                        {
                        }// nothing to do
                    }
                    // The entry is removed whether or not a client with a socket was found, so the
                    // next password answer can register a new client for this workspace.
                    connecteClientsDictionary.Remove(ws.GetHashCode());
                }
                OnPropertyChanged("ConnectedDevice");
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }


        /// <summary>
        /// Runs after the device acknowledges a WriteKeys block. ReportRemoteConfigProgress must
        /// run first because it sets _currentLength from the current workspace's buffer. With a
        /// block size of 256 and a 1000-byte buffer, acknowledgements at 0, 256 and 512 send blocks
        /// at 256, 512 and 768. The acknowledgement at 768 gives 1024, which is not below 1000, so
        /// the send timer stops, SaveConfig is sent and the action completes.
        /// </summary>
        private void OnRemoteClientConfigurationWriteKeysDataBlockRecive(object sender, GenericEventArgs<Client, ConfigPacket> e)
        {
            Action action = () =>
            {
                lock (_syncObject)
                {
                    ReportRemoteConfigProgress(e);

                    // A new PackageManager is built for each block, with the same crypt service
                    // and WebPcn mode setting the server uses.
                    var packageManager = new PackageManager(new AES128CryptService(), Configurator.Properties.Settings.Default.WebPcnModeEnable);
                    if (e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize < _currentLength)
                    {
                        int curAddr = e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize;

                        // curAddr must fit in a short, up to 32767, for the cast to keep its
                        // value.
                        var sendBuffer = packageManager.CreateWritePacketForSend(e.Value.CpIdbytes,
                            SendPackageType.WriteKeys, (short) curAddr, e.Value.SendBytes);

                        Debug.Print("Try to send WriteKeys from address {0}", curAddr);
                        // The addresses and the packet are stored on the client before sending,
                        // and its try counter is reset.
                        InitClientRetrySendDataFields(e, curAddr, sendBuffer);
                        e.Value.Server.OnSendAsynchron(sendBuffer, e.Value);
                    }
                    else
                    {
                        e.Value.StopSendDataTimer();
                        SendSaveConfig(e, packageManager);

                        Debug.Print("OnRemoteClientConfigurationWriteKeysDataBlockRecive OnRemoteActionComplete");
                        OnRemoteActionComplete(e.Value);
                    }
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }

        /// <summary>
        /// Guards the SaveConfig command with LastPacketReceive: once the queued action has run and
        /// set the flag, further calls for the same client send nothing.
        /// </summary>
        private void SendSaveConfig(GenericEventArgs<Client, ConfigPacket> e, PackageManager packageManager)
        {
            if (!e.Value.LastPacketReceive)// if not write yet
            {
                Action action = () =>
                {
                    e.Value.LastPacketReceive = true;

                    var saveConfigSendBuffer = packageManager.CreateSaveConfigPacket(e.Value.CpIdbytes);
                    Debug.Print("Try to send SaveConfig Command");
                    e.Value.Server.OnSendAsynchron(saveConfigSendBuffer, e.Value);
                };
                MainDispatcher(DispatcherPriority.Normal, action, true);
            }
        }

        /// <summary>
        /// Same loop as the WriteKeys handler, but it builds WriteConfig packets from SendBytes.
        /// The last acknowledgement stops the send timer, sends SaveConfig once and completes the
        /// action.
        /// </summary>
        private void OnRemoteClientConfigurationWriteDataBlockRecive(object sender, GenericEventArgs<Client, ConfigPacket> e)
        {
            Action action = () =>
            {
                lock (_syncObject)
                {
                    ReportRemoteConfigProgress(e);

                    var packageManager = new PackageManager(new AES128CryptService(), Configurator.Properties.Settings.Default.WebPcnModeEnable);
                    if (e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize < _currentLength)
                    {
                        int curAddr = e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize;

                        var sendBuffer = packageManager.CreateWritePacketForSend(e.Value.CpIdbytes,
                            SendPackageType.WriteConfig, (short) curAddr, e.Value.SendBytes);

                        Debug.Print("Try to send WriteConfig from address {0}", curAddr);
                        InitClientRetrySendDataFields(e, curAddr, sendBuffer);
                        e.Value.Server.OnSendAsynchron(sendBuffer, e.Value);
                    }
                    else
                    {
                        e.Value.StopSendDataTimer();
                        SendSaveConfig(e, packageManager);

                        OnRemoteActionComplete(e.Value);
                        Debug.Print("OnRemoteClientConfigurationWriteDataBlockRecive OnRemoteActionComplete");
                    }
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }

        /// <summary>
        /// Handles each ReadKeys reply: while the next address is below _currentLength it requests
        /// the next block; otherwise ReciveBytes is taken to hold the whole keys image.
        /// </summary>
        private void OnRemoteClientConfigurationKeysDataBlockRecive(object sender, GenericEventArgs<Client, ConfigPacket> e)
        {
            Action action = () =>
            {
                lock (_syncObject)
                {
                    ReportRemoteConfigProgress(e);

                    var packageManager = new PackageManager(new AES128CryptService(), Configurator.Properties.Settings.Default.WebPcnModeEnable);
                    if (e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize < _currentLength)
                    {
                        int curAddr = e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize;

                        var sendBuffer = packageManager.CreatePacketForSend(e.Value.CpIdbytes,
                            SendPackageType.ReadKeys, (short) curAddr);


                        Debug.Print("Try to send readKeys from address {0}", curAddr);
                        InitClientRetrySendDataFields(e, curAddr, sendBuffer);
                        e.Value.Server.OnSendAsynchron(sendBuffer, e.Value);
                    }
                    // This test is the exact negation of the one above, so exactly one of the two
                    // branches runs.
                    if (_currentLength <= e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize)
                    {
                        e.Value.StopSendDataTimer();
                        // Copies the first _currentLength bytes of the received data, so
                        // ReciveBytes must be at least that long or Array.Copy throws. The length
                        // is also passed to LoadKeysConfiguration as text.
                        byte[] configData = new byte[(int)_currentLength];
                        Array.Copy(e.Value.ReciveBytes, 0, configData, 0, (int)_currentLength);
                        LoadKeysConfiguration(configData, _currentLength.ToString());

                        // SaveConfig is sent after a read as well, guarded by the same
                        // LastPacketReceive flag.
                        SendSaveConfig(e, packageManager);

                        Debug.Print("OnRemoteClientConfigurationKeysDataBlockRecive OnRemoteActionComplete");
                        OnRemoteActionComplete(e.Value);
                    }
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }



        /// <summary>
        /// Handles each ReadConfig reply. The next address is computed before
        /// ReportRemoteConfigProgress refreshes _currentLength and is compared only after that
        /// refresh.
        /// </summary>
        private void OnRemoteClientConfigurationDataBlockRecive(object sender, GenericEventArgs<Client, ConfigPacket> e)
        {
            Action action = () =>
            {
                lock (_syncObject)
                {
                    var nextDataBlockAddrress = e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize;

                    ReportRemoteConfigProgress(e);

                    var packageManager = new PackageManager(new AES128CryptService(), Configurator.Properties.Settings.Default.WebPcnModeEnable);
                    if(nextDataBlockAddrress < _currentLength)
                    {
                        var sendBuffer = packageManager.CreatePacketForSend(e.Value.CpIdbytes, 
                            SendPackageType.ReadConfig, (short)nextDataBlockAddrress);

                        Debug.Print("Try to send readConfig from address {0}", nextDataBlockAddrress);
                        // Builds a space-separated hex dump of the request for debug output; bytes
                        // 0x0A and 0xFF give "0A FF".
                        String arrayString = "";
                        foreach (var bt in sendBuffer)
                        {
                            if (arrayString.Length > 0)
                                arrayString += " ";
                            arrayString += bt.ToString("X2");
                        }
                        Debug.Print("trying send bytes readConfig   {0}", arrayString);
                        InitClientRetrySendDataFields(e, nextDataBlockAddrress, sendBuffer);
                        e.Value.Server.OnSendAsynchron(sendBuffer, e.Value);
                    }
                    else if(_currentLength <= nextDataBlockAddrress)
                    {
                        e.Value.StopSendDataTimer();
                        int arrayLength;

                        // Loads no more than the read size the client reported when it connected.
                        // With a size of 900 and a 1024-byte buffer, 900 bytes are copied; with
                        // 2000, all 1024 are copied.
                        arrayLength = _lun19ReadSizeConf < _currentLength ? _lun19ReadSizeConf : (int)_currentLength;

                        byte[] configData = new byte[arrayLength];
                        Array.Copy(e.Value.ReciveBytes, 0, configData, 0, arrayLength);
                        LoadMainConfiguration(configData);

                        SendSaveConfig(e, packageManager);

                        Debug.Print("OnRemoteClientConfigurationDataBlockRecive OnRemoteActionComplete");
                        OnRemoteActionComplete(e.Value);
                    }                   
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }

        /// <summary>
        /// Stores the acknowledged address, the address being sent and the packet bytes on the
        /// client, and resets NumberOfTry to 0 so each block starts with a fresh retry count.
        /// </summary>
        private static void InitClientRetrySendDataFields(GenericEventArgs<Client, ConfigPacket> e, int curAddr, byte[] sendBuffer)
        {
            e.Value.LastReceivedIndex = e.Value2.CurrentAddrConfig;
            e.Value.LastSendedIndex = curAddr; ;
            e.Value.CurrentBytes = sendBuffer;
            e.Value.NumberOfTry = 0;
        }

        /// <summary>
        /// Keeps the UI in step with a remote transfer and sets _currentLength, the total that the
        /// block handlers compare against. It returns early when the current workspace is not a
        /// ConfigurationViewModel, and _currentLength then keeps its old value.
        /// </summary>
        private void ReportRemoteConfigProgress(GenericEventArgs<Client, ConfigPacket> e)
        {
            var ws = GetCurrentWorkspace();
            DeviceType DevType = DeviceType.Undefined;

            var c = GetCurrentWorkspace() as ConfigurationViewModel;
            if (c == null)
                return;
            DevType = c.Id;

            SetActiveWorkSpace((WorkspaceViewModel)ws);

            // The total is the Buffer length of the configuration at the index given by
            // TypeConfig, so the order of the configurations must match the enum values.
            _currentLength = c.Configurations().ToArray()[(int) e.Value2.TypeConfig].Buffer.Count();
            if (_currentLength > e.Value2.CurrentAddrConfig + Resources.ConfigDataBlockSize)
            {
                // Percent done: at address 512 of 1024 bytes, 512 / 10.24 gives 50. Stopping and
                // starting _timerRemoteConf on each block restarts its interval while blocks keep
                // arriving.
                CurrentStep = e.Value2.CurrentAddrConfig / (_currentLength / 100d);
                OnPropertyChanged("CurrentStep");
                _timerRemoteConf.Stop();
                _timerRemoteConf.Start();
                Debug.Print("0000000000 [{0}][{1}]", e.Value2.CurrentAddrConfig, DevType);
            }
            else
            {
                // On the last block the client's timer is started, progress returns to 0,
                // OperationInProgress is cleared and UndoImeiRead is called.
                e.Value.startTimer();
                CurrentStep = 0;
                OnPropertyChanged("CurrentStep");
                OperationInProgress = false;
                UndoImeiRead(true);
                OnPropertyChanged("OperationInProgress");
                Debug.Print("@@@@@@@@@@ [{0}][{1}]", e.Value2.CurrentAddrConfig, DevType);
            }
        }

        /// <summary>
        /// Value2 tells whether the device accepted the password. On success the default
        /// configuration is loaded, the client is registered under the current workspace's hash
        /// code and the remote window is asked to close. On failure an error box is shown directly,
        /// without MainDispatcher.
        /// </summary>
        private void OnRemoteClientPasswordRecive(object sender, GenericEventArgs<Client, bool> e)
        {
            Debug.Print("OnRemoteClientPasswordRecive");
            if (e.Value2)
            {
                Debug.Print("OnRemoteClientPasswordRecive  -  Password is GOOD!");
               
                var remoteLoadDefaultConfig = LoadDefaultConfig(e.Value);
                if (remoteLoadDefaultConfig != null) MainDispatcher(DispatcherPriority.Normal, remoteLoadDefaultConfig, false);
                Action action = () =>
                {
                    // A client already registered under any workspace is not added again;
                    // otherwise it replaces any earlier client of the current workspace. With no
                    // workspace open the client is not stored.
                    if (connecteClientsDictionary.ContainsValue(e.Value))
                        return;
                    var ws = GetCurrentWorkspace();
                    if (ws == null)
                        return;
                    if (connecteClientsDictionary.ContainsKey(ws.GetHashCode()))
                        connecteClientsDictionary.Remove(ws.GetHashCode());
                    connecteClientsDictionary.Add(ws.GetHashCode(), e.Value);
                };
                MainDispatcher(DispatcherPriority.Normal, action, true);

                OnNeedCloseRemoteConfigWindow(this, new EventArgs());
            }
            else
            {
                Debug.Print("OnRemoteClientPasswordRecive  -  Password is BAD!");
                MessageBox.Show(Language.MasterPassIncorrect, Language.Configurator, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Returns an action that marks the connected device online and locked for the client's
        /// device type. It opens that type's default file from the defaults folder only when no
        /// workspace is open. A device type missing from _devices leaves everything unchanged.
        /// </summary>
        private Action LoadDefaultConfig(Client connectedClient)
        {
            return () =>
            {
                var workplace = _devices.FirstOrDefault(d => d.Id == connectedClient.TypeDevice);
                if (workplace == null)
                    return;

                _connectedDevice.ID = connectedClient.TypeDevice;
                _connectedDevice.RemoteDeviceStatus = true;
                _connectedDevice.WrongDevice = false;
                _connectedDevice.Locked = 1;
                OnPropertyChanged("ConnectedDevice");

                var curWorkspace = GetCurrentWorkspace();
                if (curWorkspace != null)
                    return;
                var exeFolder = GetDirectoryToDefaults();
                OpenConfiguration(string.Format("{0}\\{1}", exeFolder, workplace.DefaultFileName));
            };
        }

        /// <summary>
        /// Works like the not-respond handler, but finds the workspace from the disconnected client
        /// itself and also stops _timerRemoteConf.
        /// </summary>
        private void OnRemoteClientDisconnected(object sender, GenericEventArgs<Client> e)
        {
            Action action = () =>
            {
                Debug.Print("OnRemoteClientDisconnected " );
                _timerRemoteConf.Stop();
                _connectedDevice.RemoteDeviceStatus = false;
                var workspace = GetWorkSpaceByConnecntedClient(e.Value);
                if (workspace != null)
                {
                    Client clientRes = null;
                    connecteClientsDictionary.TryGetValue(workspace.GetHashCode(), out clientRes);

                    if (clientRes != null && clientRes.ClientSocket != null)
                    {
                        Debug.Print("OnRemoteClientDisconnected  client{0}", clientRes.IP);
                        clientRes.stopTimer();
                        try
                        {
                            clientRes.ClientSocket.Shutdown(SocketShutdown.Both);
                            if (clientRes.ClientSocket.ProtocolType == ProtocolType.Tcp)
                                clientRes.ClientSocket.BeginDisconnect(false, DisconnectCallback, clientRes.ClientSocket);
                        }
                        catch (Exception exception)
                        {
                        }// nothing to do
                        
                    }
                    connecteClientsDictionary.Remove(workspace.GetHashCode());
                }
                OnPropertyChanged("ConnectedDevice");
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }
        /// <summary>
        /// Completes the asynchronous disconnect started by the two teardown handlers; the socket
        /// arrives in AsyncState.
        /// </summary>
        private void DisconnectCallback(IAsyncResult ar)
        {
            Socket socket = (Socket)ar.AsyncState;
            socket.EndDisconnect(ar);
        }

        private void OnRemoteClientConnected(object sender, GenericEventArgs<Client> e)
        {
            // Saved first because the config read handler caps the loaded length with this value.
            _lun19ReadSizeConf = e.Value.ReadSiseConfig;
            #region If password is not necessary click login button for remote user
            if (!e.Value.NeedSendPassword)
            {
                // Without a password, the connection is treated as a successful password answer.
                OnRemoteClientPasswordRecive(sender, new GenericEventArgs<Client, bool>(e.Value, true));
                OnNeedCloseRemoteConfigWindow(this, new EventArgs());
            }
            #endregion
            else
            {
                Action action = () =>
                {
                    var devtype = e.Value.TypeDevice;
                    var res = 0;
                    // If the compatibility table has a value for this device type and it is below
                    // the client's ParAppCompatibiliy, the wrong-compatibility handler runs. The
                    // password prompt follows either way.
                    var configCap = new ConfigCapatibility();
                    if (configCap.GetCapatibility(devtype, out res))
                        if (res < e.Value.ParAppCompatibiliy)
                            _deviceMonitor_OnWrongCapatibility(this, null);
                    
                    var remoteLoad = LoginMasterPassLun19(e.Value);
                    if (remoteLoad != null) MainDispatcher(DispatcherPriority.Normal, remoteLoad, false);
                };
                MainDispatcher(DispatcherPriority.Normal, action, true);
            }
        }


        /// <summary>
        /// Appends the salt, hashes the result with ToMD5Hash and compares it with the stored
        /// RemoteConfigurationPassword. On a mismatch it reports progress as false before throwing,
        /// so callers must catch IncorrectPasswordException.
        /// </summary>
        private void CheckPassword(string enteredPassword)
        {
            string fullPass = enteredPassword + SettingsViewModel.PasswordSalt;
            string md5HashPass = fullPass.ToMD5Hash();
            if (md5HashPass != Configurator.Properties.Settings.Default.RemoteConfigurationPassword)
            {
                OnRemoteConfigurationChangeProgress(this, new GenericEventArgs<bool>(false));
                throw new IncorrectPasswordException(Language.IncorrectPassword);
            }
        }

        /// <summary>
        /// Returns an action that shows the password dialog, labelled with the device ID decoded as
        /// ASCII from CpIdbytes, and sends a RequestPassword packet when the user clicks OK. The
        /// device's answer comes back through OnRemoteClientPasswordRecive.
        /// </summary>
        private Action LoginMasterPassLun19(Client client)
        {
            return () =>
            {
                var wnd = new View.PasswordLun11MModalView();
                _modalDialogHelper.ShowDialog(wnd, new PasswordLun11MModalViewModel(Language.EnterPassword, string.Empty,
                            Language.Lun19, Encoding.ASCII.GetString(client.CpIdbytes)),
                        returnedViewModel =>
                        {
                            
                            if (wnd.DialogResult != true) return;
                            // With no text entered, the packet carries four zero characters;
                            // otherwise it carries the entered text as is, whatever its length.
                            var password = new char[4];
                            if (returnedViewModel.PasswordLun11M != null)
                                password = returnedViewModel.PasswordLun11M.ToCharArray();
                            var packageManager = new PackageManager(new AES128CryptService(), Configurator.Properties.Settings.Default.WebPcnModeEnable);
                            var remoteConfBuffer = packageManager.CreatePacketForSend(client.CpIdbytes, SendPackageType.RequestPassword, password);
                            Debug.Print("trying send Password package");
                             client.Server.OnSendAsynchron(remoteConfBuffer, client);
                        }, Application.Current.MainWindow);
            };
        }
    }
}
