/*
 * Declares the contract for remote configuration. Callers pass raw command bytes to Analyze or
 * IsConfiguration and build outgoing commands with GetNextCommand and GetGetConfiguratorCommand.
 * Results come back through the events, such as configuration bytes with a string, or a server
 * name pair.
 */
using System;
using Configurator.Services.RemoteConfiguration.Enum;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;


namespace Configurator.Services.RemoteConfiguration
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly.
    /// </summary>
    interface IConfigurationService
    {
        event EventHandler<GenericEventArgs<RemoteConfigurationError>> OnError;

        event EventHandler<GenericEventArgs<byte[], string>> OnConfigurationReceived;

        event EventHandler<GenericEventArgs<string, string>> OnServerNameReceived;

        event EventHandler OnWriteAccepted;

        event EventHandler<GenericEventArgs<string>> OnChangeStatus;

        event EventHandler<GenericEventArgs<bool>> OnProgressChanged;

        event EventHandler OnNeedCloseRemoteConfigWindow;

        event EventHandler OnWrongCapatibility;

        RemoteConfigurationType Type { get; set; }

        RemoteConfigurationError GetErrorByCommand(string command);

        bool IsConfiguration(byte[] command);

        /// <summary>
        /// When omitted, groupId defaults to an empty string and ID to the DeviceType value 0.
        /// </summary>
        string GetNextCommand(string command, RemoteConfigurationType remoteType, string ipDevice, string panelId, string groupId = "",DeviceType ID = 0);

        byte[] GetGetConfiguratorCommand(string ipDevice, string panelId);

        string GetServerName(string command);

        string GetStatusFromCommand(string command);

        void Analyze(byte[] command);
    }
}
