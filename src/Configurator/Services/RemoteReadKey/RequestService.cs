using System;
using System.Threading.Tasks;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using RabbitConfig;

namespace Configurator.Services.RemoteReadKey
{
    /// <summary>
    /// Requests a user's key, password or duress code ("key", "pass", "duress") from the panel through the cloud
    /// worker (RabbitMQ) of the remote configuration whose parameters are in <see cref="Config"/>.
    /// </summary>
    public class RequestService : IRequestService
    {
        /// <summary>
        /// Cloud connection of the panel (device id, company, host...), filled by the remote configuration dialog.
        /// </summary>
        public ConfigWorker Config { get; set; }

        /// <summary>
        /// Last error of a request (empty when the last request succeeded).
        /// </summary>
        public string LastError { get; private set; } = string.Empty;

        /// <summary>
        /// Reads value <paramref name="command"/> of user <paramref name="num"/>; returns the value as text
        /// (a decimal uint) or null when there is no panel to ask or the panel did not answer.
        /// </summary>
        public async Task<string> RequestAsync(int num, string command, DeviceType id = DeviceType.LunFirst)
        {
            LastError = string.Empty;
            if (Config == null || string.IsNullOrEmpty(Config.DeviceId))
            {
                LastError = Languages.Language.DeviceNotFound;
                return null;
            }
            if (command != "key" && command != "pass" && command != "duress")
                throw new ArgumentException("Unknown request " + command, nameof(command));

            try
            {
                using (var worker = new Worker(Config))
                {
                    return await worker.ReadKeyAsync(num, command).ConfigureAwait(false);
                }
            }
            catch (Exception e) when (e is TimeoutException || e is DeviceException || e is WorkerException)
            {
                LastError = e.Message;
                return null;
            }
        }

        /// <summary>
        /// Runs a request without waiting for its answer (the parameter is the user number).
        /// </summary>
        public void Execute(string command, object parameter = null, DeviceType id = DeviceType.LunFirst)
        {
            var num = parameter is int n ? n : 0;
            RequestAsync(num, command, id).ContinueWith(t => { var ignored = t.Exception; });
        }
    }
}
