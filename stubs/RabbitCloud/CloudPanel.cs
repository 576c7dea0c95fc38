// Stand-in for the remote panel behind the RabbitMQ cloud that RabbitConfig.Worker commands: an AMQP client
// (RabbitMQ.Client 6.8.1) on the real broker. It declares the company exchange "<CompanyId>-company" (topic), takes
// the commands published there with the key "<DeviceId>.arcCmd" and answers each, computed from the command and
// its own memory, with the key "<DeviceId>.devResp", in the message format Worker.cs states.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace Stubs.RabbitCloud
{
    public sealed class CloudPanel : IDisposable
    {
        private readonly IConnection _connection;
        private readonly IModel _channel;
        private readonly string _exchange;

        public CloudPanel(string host, string user, string password, string companyId, string deviceId)
        {
            DeviceId = deviceId;
            _exchange = companyId + "-company";
            var factory = new ConnectionFactory { HostName = host, UserName = user, Password = password, AutomaticRecoveryEnabled = false };
            _connection = factory.CreateConnection("Panel stand-in " + deviceId);
            _channel = _connection.CreateModel();
            _channel.ExchangeDeclare(_exchange, ExchangeType.Topic, false, true, null);
            var queue = _channel.QueueDeclare(string.Empty, false, true, true, null).QueueName;
            _channel.QueueBind(queue, _exchange, deviceId + ".arcCmd", null);
            var consumer = new EventingBasicConsumer(_channel);
            consumer.Received += (sender, e) => OnCommand(e.Body.ToArray());
            _channel.BasicConsume(queue, true, consumer);
        }

        public string DeviceId { get; }

        /// <summary>The panel's configuration and users memory.</summary>
        public byte[] Config { get; set; } = new byte[4096];
        public byte[] Users { get; set; } = new byte[2048];

        /// <summary>Answer fields of command "M".</summary>
        public string AppId { get; set; } = "0";
        public string AppVer { get; set; } = "0";
        public string BootVer { get; set; } = "0";
        public string ConfComp { get; set; } = "0";
        public string Lock { get; set; } = "off";

        /// <summary>Keys by user number.</summary>
        public Dictionary<int, string> Keys { get; } = new Dictionary<int, string>();

        /// <summary>The panel is armed: it refuses to read or write its memory.</summary>
        public bool Armed { get; set; }

        private void OnCommand(byte[] body)
        {
            var answer = Answer(JObject.Parse(Encoding.UTF8.GetString(body)));
            lock (_channel)
                _channel.BasicPublish(_exchange, DeviceId + ".devResp", false, null, Encoding.UTF8.GetBytes(answer.ToString(Formatting.None)));
        }

        private JObject Answer(JObject cmd)
        {
            var answer = new JObject { ["id"] = cmd["id"], ["cmd"] = cmd["cmd"], ["result"] = "ok" };
            switch ((string)cmd["cmd"])
            {
                case "M":
                    answer["AppId"] = AppId;
                    answer["AppVer"] = AppVer;
                    answer["BootVer"] = BootVer;
                    answer["ConfComp"] = ConfComp;
                    answer["Lock"] = Lock;
                    return answer;
                case "RKey":
                    string key;
                    if (!Keys.TryGetValue((int)cmd["num"], out key))
                        return Error(answer, "no user " + cmd["num"]);
                    answer["key"] = key;
                    return answer;
                case "read":
                case "write":
                    if (Armed)
                        return Error(answer, "device is armed");
                    var memory = (string)cmd["type"] == "users" ? Users : (string)cmd["type"] == "config" ? Config : null;
                    int addr = (int)cmd["addr"], size = (int)cmd["size"];
                    if (memory == null || addr < 0 || size < 0 || addr + size > memory.Length)
                        return Error(answer, "bad block");
                    answer["type"] = cmd["type"];
                    answer["addr"] = addr;
                    answer["size"] = size;
                    if ((string)cmd["cmd"] == "read")
                    {
                        answer["data"] = BitConverter.ToString(memory, addr, size).Replace("-", "");
                    }
                    else
                    {
                        var hex = (string)cmd["data"];
                        for (var i = 0; i < size; i++)
                            memory[addr + i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                    }

                    return answer;
                default:
                    return Error(answer, "unknown command");
            }
        }

        private static JObject Error(JObject answer, string text)
        {
            answer["result"] = "error";
            answer["error"] = text;
            return answer;
        }

        public void Dispose()
        {
            _channel.Dispose();
            _connection.Dispose();
        }
    }
}
