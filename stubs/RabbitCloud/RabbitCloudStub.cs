// Stand-in for the RabbitMQ cloud that RabbitConfig.Worker talks to: the broker connection/channel
// (IConnectionFactory -> IConnection -> IModel of RabbitMQ.Client 6.8.1, in process, no AMQP wire) and the remote
// panel behind it. A command published to the company exchange with the key "<DeviceId>.arcCmd" is answered,
// computed from the command and the panel's own memory, on "<DeviceId>.devResp" to the queue bound for it,
// through the consumer the Worker registered.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;

namespace Stubs.RabbitCloud
{
    public class RabbitCloudStub
    {
        private readonly object _sync = new object();
        private readonly List<Tuple<string, string, string>> _bindings = new List<Tuple<string, string, string>>();
        private readonly Dictionary<string, IBasicConsumer> _consumers = new Dictionary<string, IBasicConsumer>();
        private int _queues;
        private ulong _deliveryTag;

        public RabbitCloudStub(string companyId, string deviceId)
        {
            CompanyId = companyId;
            DeviceId = deviceId;
            Factory = InterfaceProxy.Create<IConnectionFactory>((name, args) =>
                name == "CreateConnection" ? CreateConnection() : null);
        }

        public string CompanyId { get; }
        public string DeviceId { get; }
        public IConnectionFactory Factory { get; }

        /// <summary>Messages published: (exchange, routing key, body).</summary>
        public List<Tuple<string, string, string>> Published { get; } = new List<Tuple<string, string, string>>();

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

        /// <summary>The panel is offline: commands get no answer.</summary>
        public bool Silent { get; set; }

        /// <summary>Replaces every answer with these raw bytes.</summary>
        public string RawAnswer { get; set; }

        private static IBasicProperties Properties()
        {
            var values = new Dictionary<string, object>();
            return InterfaceProxy.Create<IBasicProperties>((name, args) =>
            {
                object value;
                if (name.StartsWith("set_"))
                    values[name.Substring(4)] = args[0];
                else if (name.StartsWith("get_") && values.TryGetValue(name.Substring(4), out value))
                    return value;
                return null;
            });
        }

        private IConnection CreateConnection()
        {
            return InterfaceProxy.Create<IConnection>((name, args) => name == "CreateModel" ? CreateModel() : null);
        }

        private IModel CreateModel()
        {
            IModel model = null;
            model = InterfaceProxy.Create<IModel>((name, args) =>
            {
                switch (name)
                {
                    case "get_IsOpen":
                        return true;
                    case "CreateBasicProperties":
                        return Properties();
                    case "QueueDeclare":
                        lock (_sync)
                            return new QueueDeclareOk("amq.gen-" + ++_queues, 0, 0);
                    case "QueueBind":
                        lock (_sync)
                            _bindings.Add(Tuple.Create((string)args[0], (string)args[1], (string)args[2]));
                        return null;
                    case "BasicConsume":
                        var tag = "ctag-" + args[0];
                        var consumer = (IBasicConsumer)args[6];
                        lock (_sync)
                            _consumers[(string)args[0]] = consumer;
                        consumer.HandleBasicConsumeOk(tag);
                        return tag;
                    case "BasicPublish":
                        var body = Encoding.UTF8.GetString(((ReadOnlyMemory<byte>)args[4]).ToArray());
                        OnPublish((string)args[0], (string)args[1], body);
                        return null;
                    default:
                        return null;
                }
            });
            return model;
        }

        private void OnPublish(string exchange, string routingKey, string body)
        {
            lock (_sync)
                Published.Add(Tuple.Create(exchange, routingKey, body));

            if (Silent || exchange != CompanyId + "-company" || routingKey != DeviceId + ".arcCmd")
                return;

            var answer = RawAnswer ?? Answer(JObject.Parse(body)).ToString();
            var respKey = DeviceId + ".devResp";
            List<KeyValuePair<string, IBasicConsumer>> targets = new List<KeyValuePair<string, IBasicConsumer>>();
            lock (_sync)
            {
                foreach (var b in _bindings)
                    if (b.Item2 == exchange && b.Item3 == respKey && _consumers.ContainsKey(b.Item1))
                        targets.Add(new KeyValuePair<string, IBasicConsumer>(b.Item1, _consumers[b.Item1]));
            }

            var bytes = Encoding.UTF8.GetBytes(answer);
            foreach (var target in targets)
            {
                var tag = ++_deliveryTag;
                Task.Run(() => target.Value.HandleBasicDeliver("ctag-" + target.Key, tag, false, exchange, respKey,
                    Properties(), bytes));
            }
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
    }
}
