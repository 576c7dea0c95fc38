/*
 * Sends JSON commands to a device through a RabbitMQ broker and waits for the matching answer, one
 * request at a time. Each request gets a fresh id and stores a TaskCompletionSource in a single
 * pending slot under _sync. It then publishes and races the answer against a timeout, while the
 * consumer callback completes the slot only when the answer's id matches. The connection and
 * channel open lazily on the first publish and reopen once the channel is found closed. Dispose
 * cancels waiters, fails the pending request and closes the connection.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;

namespace RabbitConfig
{
    /// <summary>
    /// Обмен командами с прибором через облако RabbitMQ.
    /// Команда - JSON (UTF-8) в обменник компании CompanyId + "-company" с ключом DeviceId + ".arcCmd":
    ///   {"id":"1","cmd":"M"}
    ///   {"id":"2","cmd":"read","type":"config"|"users","addr":0,"size":1024}
    ///   {"id":"3","cmd":"write","type":"config"|"users","addr":0,"size":512,"data":"HEX"}
    ///   {"id":"4","cmd":"RKey","num":1,"type":"All"}
    /// Ответ прибора приходит с ключом DeviceId + ".devResp" и тем же "id" и "cmd":
    ///   {"id":"2","cmd":"read","result":"ok","type":"config","addr":0,"size":1024,"data":"HEX"}
    ///   {"id":"1","cmd":"M","result":"ok","AppId":"197","AppVer":"3","BootVer":"1","ConfComp":"2","Lock":"off"}
    ///   {"id":"4","cmd":"RKey","result":"ok","key":"..."}
    ///   {"id":"3","cmd":"write","result":"error","error":"текст ошибки прибора"}
    /// Нет ответа за время ожидания - TimeoutException, ошибка прибора - DeviceException,
    /// ошибка брокера или сообщения - WorkerException.
    /// </summary>
    public class Worker : IDisposable
    {
        /// <summary>
        /// Any other value of "result", including a missing one, makes RequestAsync throw
        /// DeviceException.
        /// </summary>
        private const string ResultOk = "ok";

        private readonly ConfigWorker _config;
        private readonly IConnectionFactory _factory;
        private readonly MessageHandlerAsync<BasicDeliverEventArgs> _responseHandler;
        /// <summary>
        /// Allows one request in flight. The pending slot holds a single answer source, so a second
        /// concurrent request would replace it.
        /// </summary>
        private readonly SemaphoreSlim _oneRequest = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Only Dispose cancels this. Cancelling wakes callers waiting on the semaphore or the
        /// timeout delay, and it makes OnResponseAsync drop late deliveries.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Guards _pendingId and _pending, which the consumer thread reads while RequestAsync sets
        /// and clears them.
        /// </summary>
        private readonly object _sync = new object();
        private IConnection _connection;
        private IModel _channel;
        private string _exchange;
        private static int _lastId; // one count for all workers: they share the device's answer key, so an id tells whose answer it is
        private string _pendingId;
        /// <summary>
        /// It is non-null only while a request waits for its answer; when it is null, every
        /// delivery is dropped.
        /// </summary>
        private TaskCompletionSource<JObject> _pending;
        private bool _disposed;

        public Worker(ConfigWorker config)
        {
            _config = config;
            // The factory only holds settings, and no connection is made until the first request.
            _factory = CreateFactory(config);
            _responseHandler = OnResponseAsync;
        }

        /// <summary>
        /// Время ожидания ответа на чтение, мс
        /// </summary>
        private int ReadTimeout { get; } = AMQPConst.DEFAULT_READ_TIMEOUT;

        /// <summary>
        /// Время ожидания ответа на запись, мс
        /// </summary>
        private int WriteTimeout { get; } = AMQPConst.DEFAULT_WRITE_TIMEOUT;

        /// <summary>
        /// Запрос параметров прибора (тип, версии, блокировка)
        /// </summary>
        public async Task<ResponseM> CmdMAsync()
        {
            // ToObject maps AppId, AppVer, BootVer, ConfComp and Lock by name, and extra fields
            // such as id and result are ignored.
            var answer = await RequestAsync(new JObject { ["cmd"] = CommandsConst.CMD_GRANAT_M }, ReadTimeout).ConfigureAwait(false);
            return answer.ToObject<ResponseM>();
        }

        /// <summary>
        /// Returns exactly size bytes or throws; the checks are in ReadAsync.
        /// </summary>
        public Task<byte[]> ReadConfigAsync(int addr, int size)
        {
            return ReadAsync(CommandsConst.TYPE_GRANAT_CONFIG, addr, size);
        }

        public Task<byte[]> ReadUsersAsync(int addr, int size)
        {
            return ReadAsync(CommandsConst.TYPE_GRANAT_USERS, addr, size);
        }

        public Task WriteConfigAsync(int addr, int size, byte[] data)
        {
            return WriteAsync(CommandsConst.TYPE_GRANAT_CONFIG, addr, size, data);
        }

        public Task WriteUsersAsync(int addr, int size, byte[] data)
        {
            return WriteAsync(CommandsConst.TYPE_GRANAT_USERS, addr, size, data);
        }

        /// <summary>
        /// Чтение ключа/пароля пользователя num
        /// </summary>
        /// <param name="num">Номер пользователя</param>
        /// <param name="type">Что читать</param>
        public async Task<string> ReadKeyAsync(int num, string type)
        {
            var request = new JObject { ["cmd"] = CommandsConst.CMD_GRANAT_READ_KEY, ["num"] = num, ["type"] = type };
            var answer = await RequestAsync(request, ReadTimeout).ConfigureAwait(false);
            // Casting a missing token to string yields null, so an answer without "key" becomes a
            // device error instead of a null result.
            var key = (string)answer["key"];
            if (key == null)
                throw new DeviceException("No key in answer");
            return key;
        }

        private async Task<byte[]> ReadAsync(string type, int addr, int size)
        {
            var request = new JObject { ["cmd"] = CommandsConst.CMD_GRANAT_READ, ["type"] = type, ["addr"] = addr, ["size"] = size };
            var answer = await RequestAsync(request, ReadTimeout).ConfigureAwait(false);
            // Checked before decoding, so an answer for another block fails with its own type and
            // range in the message.
            CheckBlock(answer, type, addr, size);
            var data = FromHex((string)answer["data"]);
            // For example, size 1024 needs 2048 hex characters, and a shorter data string is
            // rejected here.
            if (data.Length != size)
                throw new DeviceException(string.Format("Read {0} at {1}: {2} bytes instead of {3}", type, addr, data.Length, size));
            return data;
        }

        private async Task WriteAsync(string type, int addr, int size, byte[] data)
        {
            // Extra bytes beyond size are allowed and are simply not sent.
            if (data == null || data.Length < size)
                throw new ArgumentException("Less data than size", nameof(data));

            // BitConverter turns bytes 0x0A, 0x1F into "0A-1F". Removing the dashes gives "0A1F",
            // the same form FromHex reads.
            var request = new JObject
            {
                ["cmd"] = CommandsConst.CMD_GRANAT_WRITE, ["type"] = type, ["addr"] = addr, ["size"] = size,
                ["data"] = BitConverter.ToString(data, 0, size).Replace("-", string.Empty)
            };
            // Writes wait for WriteTimeout. The answer must echo type, addr and size, which
            // CheckBlock compares.
            var answer = await RequestAsync(request, WriteTimeout).ConfigureAwait(false);
            CheckBlock(answer, type, addr, size);
        }

        private static void CheckBlock(JObject answer, string type, int addr, int size)
        {
            // The int? casts turn a missing addr or size into null, which never equals an int, so
            // such answers fail too.
            if ((string)answer["type"] != type || (int?)answer["addr"] != addr || (int?)answer["size"] != size)
                throw new DeviceException(string.Format("Answer for {0} [{1}:{2}] instead of {3} [{4}:{5}]",
                    (string)answer["type"], (int?)answer["addr"], (int?)answer["size"], type, addr, size));
        }

        private async Task<JObject> RequestAsync(JObject request, int timeout)
        {
            // Checked before taking the semaphore. A Dispose during that wait shows up as the
            // cancelled token instead.
            if (_disposed)
                throw new ObjectDisposedException(nameof(Worker));

            // Throws OperationCanceledException if Dispose cancels _cts while the caller is queued
            // here.
            await _oneRequest.WaitAsync(_cts.Token).ConfigureAwait(false);
            try
            {
                // Interlocked keeps concurrent increments from producing the same id, and
                // InvariantCulture keeps the text a plain digit string.
                var id = Interlocked.Increment(ref _lastId).ToString(CultureInfo.InvariantCulture);
                var cmd = (string)request["cmd"];
                // AddFirst puts "id" at the start of the JSON and modifies the caller's JObject.
                request.AddFirst(new JProperty("id", id));
                // RunContinuationsAsynchronously keeps the awaiting request code from running
                // inline on the consumer thread when OnResponseAsync sets the result.
                var answerSource = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
                // The slot is filled before Publish, so an answer arriving right after publishing
                // still finds it.
                lock (_sync)
                {
                    _pendingId = id;
                    _pending = answerSource;
                }

                try
                {
                    Publish(request, id);

                    // The delay ends early on Dispose, and the check below then reports
                    // cancellation instead of a timeout.
                    var done = await Task.WhenAny(answerSource.Task, Task.Delay(timeout, _cts.Token)).ConfigureAwait(false);
                    if (done != answerSource.Task)
                    {
                        _cts.Token.ThrowIfCancellationRequested();
                        throw new TimeoutException(string.Format("No answer from {0} to '{1}' in {2} ms", _config.DeviceId, cmd, timeout));
                    }

                    // Awaiting rethrows any exception set by FailPending, such as a closed channel
                    // or a malformed message.
                    var answer = await answerSource.Task.ConfigureAwait(false);
                    if ((string)answer["result"] != ResultOk)
                        throw new DeviceException((string)answer["error"] ?? string.Format("'{0}': result {1}", cmd, (string)answer["result"]));
                    // An answer with the right id but a different cmd is still rejected.
                    if ((string)answer["cmd"] != cmd)
                        throw new DeviceException(string.Format("Answer to '{0}' instead of '{1}'", (string)answer["cmd"], cmd));
                    return answer;
                }
                finally
                {
                    // Cleared on every exit, so an answer arriving after a timeout is dropped
                    // instead of completing a stale source.
                    lock (_sync)
                    {
                        _pendingId = null;
                        _pending = null;
                    }
                }
            }
            finally
            {
                // Released in the outer finally, so a failed publish or a timeout does not block
                // later requests.
                _oneRequest.Release();
            }
        }

        private void Publish(JObject request, string id)
        {
            // Called outside the try, so connection errors surface as EnsureChannel's
            // WorkerException without the "Publish:" prefix.
            var channel = EnsureChannel();
            try
            {
                var properties = channel.CreateBasicProperties();
                properties.ContentType = "application/json";
                // OnResponseAsync falls back to a delivery's CorrelationId when the answer body
                // has no "id".
                properties.CorrelationId = id;
                var body = Encoding.UTF8.GetBytes(request.ToString(Formatting.None));
                channel.BasicPublish(_exchange, RoutingKey(AMQPConst.R_COMPANY_DEV_CMD), !AMQPConst.MANDATORY, properties, body);
            }
            catch (Exception e)
            {
                throw new WorkerException("Publish: " + e.Message, e);
            }
        }

        private IModel EnsureChannel()
        {
            // An open channel is reused, while a closed one leads to a full reconnect below.
            if (_channel != null && _channel.IsOpen)
                return _channel;

            if (string.IsNullOrEmpty(_config.DeviceId) || string.IsNullOrEmpty(_config.CompanyId))
                throw new WorkerException("DeviceId and CompanyId are required");

            // Disposes any broken connection before a new one is created.
            CloseChannel();
            try
            {
                _connection = _factory.CreateConnection("Configurator " + _config.DeviceId);
                _channel = _connection.CreateModel();
                _exchange = _config.CompanyId + AMQPConst.EXCH_COMPANY_SUFFIX;
                // An empty name lets the broker generate the queue name, which is read back from
                // the declare result.
                var queue = _channel.QueueDeclare(string.Empty, AMQPConst.NOT_DURABLE, AMQPConst.EXCLUSIVE, AMQPConst.AUTO_DELETE, null).QueueName;
                // Only messages routed with this device's response key reach this queue.
                _channel.QueueBind(queue, _exchange, RoutingKey(AMQPConst.R_COMPANY_DEV_CMD_RESP), null);
                var consumer = new EventingBasicConsumer(_channel);
                consumer.Received += (sender, e) => _responseHandler(_channel, e, _cts.Token);
                // A channel shutdown fails the waiting request at once instead of leaving it to
                // run into the timeout.
                consumer.Shutdown += (sender, e) => FailPending(new WorkerException("Channel closed: " + e.ReplyText));
                _channel.BasicConsume(queue, AMQPConst.AUTO_ACK, consumer);
                return _channel;
            }
            catch (BrokerUnreachableException e)
            {
                // Cleanup leaves _channel null, so the next request retries the whole connection.
                CloseChannel();
                throw new WorkerException("Broker unreachable: " + _config.Host, e);
            }
            catch (Exception e)
            {
                CloseChannel();
                throw new WorkerException(e.Message, e);
            }
        }

        /// <summary>
        /// The bool tells whether this delivery completed the pending request.
        /// </summary>
        private Task<bool> OnResponseAsync(IModel sender, BasicDeliverEventArgs e, CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return Task.FromResult(false);

            JObject answer;
            try
            {
                answer = JObject.Parse(Encoding.UTF8.GetString(e.Body.ToArray()));
            }
            catch (JsonException ex)
            {
                // The id of a malformed message cannot be read, so whatever request is waiting is
                // failed.
                FailPending(new WorkerException("Wrong answer: " + ex.Message, ex));
                return Task.FromResult(false);
            }

            // The body's "id" is preferred, and the CorrelationId header is used only when the
            // body lacks one.
            var id = (string)answer["id"] ?? e.BasicProperties?.CorrelationId;
            TaskCompletionSource<JObject> pending;
            lock (_sync)
            {
                // Deliveries with no waiting request or a different id are dropped, such as
                // answers that arrive after a timeout.
                if (_pending == null || id != _pendingId)
                    return Task.FromResult(false);
                pending = _pending;
            }

            // TrySetResult does not throw if the source was already failed or completed.
            return Task.FromResult(pending.TrySetResult(answer));
        }

        private void FailPending(Exception e)
        {
            TaskCompletionSource<JObject> pending;
            lock (_sync)
            {
                pending = _pending;
            }

            // It does nothing if the answer already arrived or no request is waiting.
            pending?.TrySetException(e);
        }

        private string RoutingKey(string suffix)
        {
            // DeviceId "d1" and suffix "s" give the key "d1.s".
            return _config.DeviceId + "." + suffix;
        }

        private static byte[] FromHex(string hex)
        {
            // Null or odd-length text cannot be split into byte pairs.
            if (hex == null || hex.Length % 2 != 0)
                throw new DeviceException("Wrong data in answer");

            var data = new byte[hex.Length / 2];
            for (var i = 0; i < data.Length; i++)
            {
                // Each pair is parsed as hex, in either case, so "0A1F" becomes { 0x0A, 0x1F },
                // and any non-hex pair throws.
                if (!byte.TryParse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out data[i]))
                    throw new DeviceException("Wrong data in answer");
            }

            return data;
        }

        private static IConnectionFactory CreateFactory(ConfigWorker config)
        {
            var host = config.Host ?? AMQPConst.DEFAULT_HOST;
            var port = AMQPConst.DEFAULT_PORT;
            var colon = host.LastIndexOf(':');
            // For "h:5673" the colon is at index 1, giving host "h" and port 5673. A leading colon
            // or non-numeric text after the last colon leaves the host whole with the default
            // port.
            if (colon > 0 && int.TryParse(host.Substring(colon + 1), out var hostPort))
            {
                port = hostPort;
                host = host.Substring(0, colon);
            }

            // Automatic recovery is off, so reconnecting happens only in EnsureChannel on a later
            // request. The connect timeout reuses the read timeout.
            return new ConnectionFactory
            {
                HostName = host,
                Port = port,
                UserName = config.User,
                Password = config.Password,
                VirtualHost = AMQPConst.DEFAULT_VIRTUAL_HOST,
                AutomaticRecoveryEnabled = false,
                RequestedConnectionTimeout = TimeSpan.FromMilliseconds(AMQPConst.DEFAULT_READ_TIMEOUT)
            };
        }

        private void CloseChannel()
        {
            try
            {
                // Errors from disposing an already broken connection are swallowed, so the fields
                // below are still cleared.
                _channel?.Dispose();
                _connection?.Dispose();
            }
            catch (Exception)
            {
                // Соединение уже разорвано
            }

            _channel = null;
            _connection = null;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            // Set first, so a second Dispose returns early and new requests throw
            // ObjectDisposedException.
            _disposed = true;
            // Wakes a request waiting on the semaphore or on its timeout delay.
            _cts.Cancel();
            // Fails a request that is already waiting for its answer, and RequestAsync then
            // rethrows the cancellation.
            FailPending(new OperationCanceledException());
            CloseChannel();
        }
    }
}
