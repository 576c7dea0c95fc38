/*
 * Fetches the company list in one TCP exchange and reports it through events on the caller's
 * thread. RunReadList picks the host and port. Request connects within TimeoutMs, sends the
 * command, half-closes the socket and collects UTF-8 text until the server closes. Parse checks
 * the prefix and deserializes the JSON; a failed request and a bad answer go to different events.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using NorbeRex.SharedResources;

namespace ListCompanies
{
    /// <summary>
    /// Reads the list of security companies from the control centre (the computer and port of the remote
    /// configuration settings): sends "GetListCompanies", the answer is "Configurator:ListCompanies|" followed by a
    /// JSON array of {"Id","Name"}. An unreachable control centre gives an empty list (the program then uses its cache).
    /// </summary>
    public class PcnListCompanies
    {
        public const string Command = "GetListCompanies";
        public const string AnswerPrefix = "Configurator:ListCompanies|";

        public PcnListCompanies()
        {
        }

        public PcnListCompanies(string host, int port)
        {
            Host = host;
            Port = port;
        }

        /// <summary>
        /// Control centre; null: the remote configuration settings.
        /// </summary>
        public string Host { get; set; }

        public int Port { get; set; }

        public int TimeoutMs { get; set; } = 5000;

        public event EventHandler<GenericEventArgs<SecurityCompany[]>> EventList;

        public event EventHandler<GenericEventArgs<string>> EventGetLisException;

        public void RunReadList()
        {
            // A null Host takes both host and port from the settings and ignores Port; a non-null
            // Host uses Port as it is, even 0.
            var host = Host ?? Configurator.Properties.Settings.Default.RemoteConfigurationComputer;
            var port = Host == null ? Configurator.Properties.Settings.Default.ControlCenterPort : Port;
            string answer;
            try
            {
                answer = Request(host, port);
            }
            catch (Exception)
            {
                // Connection or transfer failures become an empty list, while only parse failures
                // reach EventGetLisException.
                EventList?.Invoke(this, new GenericEventArgs<SecurityCompany[]>(new SecurityCompany[0]));
                return;
            }

            SecurityCompany[] companies;
            try
            {
                companies = Parse(answer);
            }
            catch (Exception e)
            {
                EventGetLisException?.Invoke(this, new GenericEventArgs<string>(e.Message));
                return;
            }
            EventList?.Invoke(this, new GenericEventArgs<SecurityCompany[]>(companies));
        }

        public static SecurityCompany[] Parse(string answer)
        {
            if (answer == null || !answer.StartsWith(AnswerPrefix))
                throw new FormatException("Unexpected answer of the control centre: " + answer);
            // A JSON body of "null" deserializes to null and becomes an empty array.
            return JsonConvert.DeserializeObject<SecurityCompany[]>(answer.Substring(AnswerPrefix.Length)) ?? new SecurityCompany[0];
        }

        private string Request(string host, int port)
        {
            using (var client = new TcpClient())
            {
                var connect = client.BeginConnect(host, port, null, null);
                // TimeoutMs bounds the connect here; ReceiveTimeout then applies to each Read
                // call, not to the whole answer.
                if (!connect.AsyncWaitHandle.WaitOne(TimeoutMs))
                    throw new TimeoutException();
                client.EndConnect(connect);
                client.ReceiveTimeout = TimeoutMs;
                var stream = client.GetStream();
                var request = Encoding.ASCII.GetBytes(Command);
                stream.Write(request, 0, request.Length);
                // Shutting down the send side marks the end of the request, and the loop reads
                // until the server closes its side and Read returns 0.
                client.Client.Shutdown(SocketShutdown.Send);

                var result = new StringBuilder();
                var buffer = new byte[16384];
                // The Decoder keeps multi-byte UTF-8 sequences that are split across reads, and
                // the final flush call emits any bytes still pending.
                var decoder = Encoding.UTF8.GetDecoder();
                var chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    result.Append(chars, 0, decoder.GetChars(buffer, 0, read, chars, 0));
                result.Append(chars, 0, decoder.GetChars(buffer, 0, 0, chars, 0, true));
                return result.ToString();
            }
        }
    }
}
