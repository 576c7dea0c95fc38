/*
 * Builds the text commands of remote configuration and turns the answers of the control centre and
 * the server into events. The code expects this order of calls. First the GetConfigurator command
 * is sent. Each reply is then passed to Analyze, and GetNextCommand gives the next command to
 * send. The server answer leads to the ":M" parameters request, and its NEWPACK answer leads to
 * the read, key, write or SIM command chosen by the operation type. Analyze keeps the last
 * parameter packet in DeviceParameters and decodes the hex of CONFIG and KEYS answers before
 * raising OnConfigurationReceived. Failures other than a compatibility error go through Fail.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Configurator.Services.RemoteConfiguration.Enum;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;

namespace Configurator.Services.RemoteConfiguration
{
    /// <summary>
    /// Command strings of remote configuration through the control centre (text in code page 1251).
    /// <para>Configurator → control centre: "GetConfigurator:&lt;panel&gt;[:&lt;device ip&gt;]";
    /// answer "Configurator:SERVER|&lt;server&gt;" (the server the panel is on) or "Configurator:ERROR|&lt;error&gt;".</para>
    /// <para>Configurator → server, one after the other (GetNextCommand): "&lt;device&gt;:&lt;panel&gt;:M" (device parameters;
    /// answer "Configurator:NEWPACK:M" + a 2-digit packet number + 30 bytes in hex from index 24, as MainWindowViewModel reads it), then "&lt;device&gt;:&lt;panel&gt;:1R" (read; answer
    /// "Configurator:CONFIG|&lt;hex&gt;"), ":1K:&lt;group&gt;" (read keys; answer "Configurator:KEYS|&lt;group&gt;|&lt;hex&gt;"),
    /// ":1W" + data (write) or ":1w:&lt;group&gt;:" + data (write keys; answer "Configurator:ACCEPTED"),
    /// ":1S" (SIM parameters). &lt;device&gt; is the device IP or CPID, else the panel number.</para>
    /// <para>Any time: "Configurator:STATUS|&lt;text&gt;" (progress text), "Configurator:ERROR|&lt;error&gt;"
    /// (error name of RemoteConfigurationError, or one of the device answers DeviceNotCompatible, ErrorSendToDevice,
    /// LossCommunicationWithDevice, ErrorWritingToDevice).</para>
    /// </summary>
    public class RemoteConfigurationService : IConfigurationService
    {
        /// <summary>
        /// All answer prefixes are matched with StartsWith against text decoded from code page
        /// 1251, so they must keep their exact case and punctuation.
        /// </summary>
        public const string Prefix = "Configurator:";
        public const string ServerAnswer = "Configurator:SERVER|";
        public const string ErrorAnswer = "Configurator:ERROR|";
        public const string StatusAnswer = "Configurator:STATUS|";
        public const string ConfigAnswer = "Configurator:CONFIG|";
        public const string KeysAnswer = "Configurator:KEYS|";
        public const string AcceptedAnswer = "Configurator:ACCEPTED";
        public const string ParametersAnswer = "Configurator:NEWPACK:M";
        /// <summary>
        /// ParametersAnswer is 22 characters and a 2-digit packet number follows it, so the hex
        /// data starts at index 24. For example, "Configurator:NEWPACK:M07" is followed by 60 hex
        /// digits for 30 bytes.
        /// </summary>
        public const int ParametersDataIndex = 24;
        public const string GetConfiguratorCommand = "GetConfigurator:";

        /// <summary>
        /// Command building and answer decoding share this encoding, so both agree on the byte form
        /// of every character.
        /// </summary>
        private static readonly Encoding Text = Encoding.GetEncoding(1251);

        public event EventHandler<GenericEventArgs<RemoteConfigurationError>> OnError;
        public event EventHandler<GenericEventArgs<byte[], string>> OnConfigurationReceived;
        public event EventHandler<GenericEventArgs<string, string>> OnServerNameReceived;
        public event EventHandler OnWriteAccepted;
        public event EventHandler<GenericEventArgs<string>> OnChangeStatus;
        /// <summary>
        /// Every raise in this class passes false, just before a received configuration, an
        /// accepted write or an error is reported.
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> OnProgressChanged;
        /// <summary>
        /// Fail raises this after OnError, and the compatibility branch of Analyze raises it after
        /// OnWrongCapatibility, so both kinds of failure end with this event.
        /// </summary>
        public event EventHandler OnNeedCloseRemoteConfigWindow;
        public event EventHandler OnWrongCapatibility;

        public RemoteConfigurationType Type { get; set; }

        /// <summary>
        /// Device parameters of the last "NEWPACK:M" answer (30 bytes), null before it.
        /// </summary>
        public byte[] DeviceParameters { get; private set; }

        /// <summary>
        /// Panel 17 without a device IP gives "GetConfigurator:17". With an IP, the IP follows a
        /// second colon, and a null or empty IP is left out in the same way.
        /// </summary>
        public byte[] GetGetConfiguratorCommand(string ipDevice, string panelId)
        {
            var command = GetConfiguratorCommand + panelId;
            if (!string.IsNullOrEmpty(ipDevice))
                command += ":" + ipDevice;
            return Text.GetBytes(command);
        }

        /// <summary>
        /// Returns empty both for an answer that is not a server answer and for a server answer
        /// with only blanks after the bar. Analyze reports the second case as DeviceNotPresent.
        /// </summary>
        public string GetServerName(string command)
        {
            return command != null && command.StartsWith(ServerAnswer) ? command.Substring(ServerAnswer.Length).Trim() : string.Empty;
        }

        public string GetStatusFromCommand(string command)
        {
            return command != null && command.StartsWith(StatusAnswer) ? command.Substring(StatusAnswer.Length) : string.Empty;
        }

        /// <summary>
        /// Accepts the error name with or without the ERROR prefix. Three names are mapped by hand.
        /// Any other name goes through Enum.TryParse, which also accepts numbers, so IsDefined
        /// drops numbers outside the enum. Anything that is not parsed becomes WriteErrUnknownCode.
        /// </summary>
        public RemoteConfigurationError GetErrorByCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
                return RemoteConfigurationError.EmptyCommand;
            var name = command.StartsWith(ErrorAnswer) ? command.Substring(ErrorAnswer.Length).Trim() : command.Trim();
            switch (name)
            {
                case "DeviceNotCompatible":
                    return RemoteConfigurationError.DeviceNotCompatible;
                case "ErrorSendToDevice":
                    return RemoteConfigurationError.ErrorSendToDevice;
                case "UnknownWriteErrorCode":
                    return RemoteConfigurationError.WriteErrUnknownCode;
            }
            return System.Enum.TryParse(name, out RemoteConfigurationError error) && System.Enum.IsDefined(typeof(RemoteConfigurationError), error)
                ? error
                : RemoteConfigurationError.WriteErrUnknownCode;
        }

        /// <summary>
        /// Checks only the prefix. It neither strips trailing NULs nor checks the hex, so a true
        /// result can still end in a failure inside Analyze.
        /// </summary>
        public bool IsConfiguration(byte[] command)
        {
            if (command == null)
                return false;
            var text = Text.GetString(command);
            return text.StartsWith(ConfigAnswer) || text.StartsWith(KeysAnswer);
        }

        /// <summary>
        /// The command to send after <paramref name="command"/> (the last answer, or the server answer to start);
        /// empty when the operation is over.
        /// </summary>
        public string GetNextCommand(string command, RemoteConfigurationType remoteType, string ipDevice, string panelId, string groupId = "", DeviceType ID = 0)
        {
            // Without a device IP, the panel number is used as the device part, so panel 17 gives
            // the head "17:17".
            var device = string.IsNullOrEmpty(ipDevice) ? panelId : ipDevice;
            var head = device + ":" + panelId;
            // A null command or the server answer starts the exchange with the parameters request,
            // for example "17:17:M".
            if (command == null || command.StartsWith(ServerAnswer))
                return head + ":M";
            // Only a parameters answer moves on to the operation itself. Any other answer, such as
            // CONFIG, KEYS, ACCEPTED or an error, returns empty, which ends the sequence.
            if (!command.StartsWith(ParametersAnswer))
                return string.Empty;

            // Types not listed below also return empty, so a new RemoteConfigurationType needs a
            // case here to send anything after the parameters.
            switch (remoteType)
            {
                case RemoteConfigurationType.Read:
                case RemoteConfigurationType.ReadWithoutPcn:
                case RemoteConfigurationType.InnitConnectReadConfig:
                    return head + ":1R";
                case RemoteConfigurationType.ReadKeys:
                case RemoteConfigurationType.ReadKeysWithoutPcn:
                case RemoteConfigurationType.InnitConnectReadKeys:
                    return head + ":1K:" + groupId;
                case RemoteConfigurationType.Write:
                case RemoteConfigurationType.WriteWithoutPcn:
                case RemoteConfigurationType.InnitConnectWriteConfig:
                case RemoteConfigurationType.Synchronization:
                    return head + ":1W";
                case RemoteConfigurationType.WriteKeys:
                case RemoteConfigurationType.WriteKeysWithoutPcn:
                case RemoteConfigurationType.InnitConnectWriteKeys:
                    return head + ":1w:" + groupId;
                case RemoteConfigurationType.ReadSimParam:
                    return head + ":1S";
            }
            return string.Empty;
        }

        /// <summary>
        /// Handles an answer of the control centre or server and raises the matching event.
        /// </summary>
        public void Analyze(byte[] command)
        {
            // Trailing NUL characters are removed here because the Trim in FromHex keeps them, and
            // they would make it reject the payload as non-hex. A null buffer becomes empty text
            // and ends in EmptyCommand below.
            var text = command == null ? string.Empty : Text.GetString(command).TrimEnd('\0');
            if (text.StartsWith(ServerAnswer))
            {
                var server = GetServerName(text);
                if (server == string.Empty)
                {
                    Fail(RemoteConfigurationError.DeviceNotPresent);
                    return;
                }
                OnServerNameReceived?.Invoke(this, new GenericEventArgs<string, string>(server, text));
            }
            else if (text.StartsWith(StatusAnswer))
            {
                OnChangeStatus?.Invoke(this, new GenericEventArgs<string>(GetStatusFromCommand(text)));
            }
            else if (text.StartsWith(ParametersAnswer))
            {
                // At least one character must follow the packet number. A shorter answer, an odd
                // hex length or a non-hex character leaves DeviceParameters null and fails the
                // operation. The byte count is not checked against 30.
                DeviceParameters = text.Length > ParametersDataIndex ? FromHex(text.Substring(ParametersDataIndex)) : null;
                if (DeviceParameters == null)
                {
                    Fail(RemoteConfigurationError.WriteErrUnknownCode);
                    return;
                }
                OnChangeStatus?.Invoke(this, new GenericEventArgs<string>(Languages.Language.WaitingRemote));
            }
            else if (text.StartsWith(ConfigAnswer))
            {
                Received(FromHex(text.Substring(ConfigAnswer.Length)), string.Empty);
            }
            else if (text.StartsWith(KeysAnswer))
            {
                // "Configurator:KEYS|3|0A0B" splits into "3" and "0A0B", giving group "3" and the
                // bytes 0x0A, 0x0B. Extra or missing bars give a part count other than 2 and fail
                // the operation.
                var parts = text.Substring(KeysAnswer.Length).Split('|');
                if (parts.Length != 2)
                {
                    Fail(RemoteConfigurationError.WriteErrUnknownCode);
                    return;
                }
                Received(FromHex(parts[1]), parts[0]);
            }
            else if (text.StartsWith(AcceptedAnswer))
            {
                OnProgressChanged?.Invoke(this, new GenericEventArgs<bool>(false));
                OnWriteAccepted?.Invoke(this, EventArgs.Empty);
            }
            else if (text.StartsWith(ErrorAnswer) || text == "DeviceNotCompatible" || text == "ErrorSendToDevice" ||
                     text == "LossCommunicationWithDevice" || text == "ErrorWritingToDevice")
            {
                // Bare device answers without the ERROR prefix also reach here. GetErrorByCommand
                // maps each of them or falls back to WriteErrUnknownCode.
                var error = GetErrorByCommand(text);
                // A compatibility error raises OnWrongCapatibility instead of OnError, but it
                // still switches progress off and asks for the window to close.
                if (error == RemoteConfigurationError.WrongCapatibility)
                {
                    OnProgressChanged?.Invoke(this, new GenericEventArgs<bool>(false));
                    OnWrongCapatibility?.Invoke(this, EventArgs.Empty);
                    OnNeedCloseRemoteConfigWindow?.Invoke(this, EventArgs.Empty);
                    return;
                }
                Fail(error);
            }
            else if (text.Length == 0)
            {
                // Only empty text fails here. Any other unrecognised answer is ignored without
                // raising an event.
                Fail(RemoteConfigurationError.EmptyCommand);
            }
        }

        /// <summary>
        /// A null array means the hex did not decode, and the operation fails as
        /// WriteErrUnknownCode. groupId is empty for CONFIG answers and holds the key group for
        /// KEYS answers.
        /// </summary>
        private void Received(byte[] data, string groupId)
        {
            if (data == null)
            {
                Fail(RemoteConfigurationError.WriteErrUnknownCode);
                return;
            }
            OnProgressChanged?.Invoke(this, new GenericEventArgs<bool>(false));
            OnConfigurationReceived?.Invoke(this, new GenericEventArgs<byte[], string>(data, groupId));
        }

        /// <summary>
        /// The events fire in a fixed order: progress off, then the error, then the request to
        /// close the window, so error handlers run while the window is still open.
        /// </summary>
        private void Fail(RemoteConfigurationError error)
        {
            OnProgressChanged?.Invoke(this, new GenericEventArgs<bool>(false));
            OnError?.Invoke(this, new GenericEventArgs<RemoteConfigurationError>(error));
            OnNeedCloseRemoteConfigWindow?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Text that is empty after Trim passes both checks and gives an empty array, not null.
        /// </summary>
        private static byte[] FromHex(string hex)
        {
            hex = hex.Trim();
            if (hex.Length % 2 != 0 || !hex.All(Uri.IsHexDigit))
                return null;
            var data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            return data;
        }
    }
}
