using System;
using System.Threading.Tasks;
using RabbitMQ.Client.Events;
using RabbitMQ.Client;

namespace RabbitConfig
{
    internal static class AMQPConst
    {
        public const string DEFAULT_HOST = "localhost";
        public const string DEFAULT_USER = "guest";
        public const string DEFAULT_PASSWORD = "guest";
        public const string DEFAULT_VIRTUAL_HOST = "/";
        public const string DEFAULT_RABBIT_EXCHANGE_TOPIC = "amq.topic";
        public const int DEFAULT_PORT = 5672;
        public const int DEFAULT_HTTP_PORT = 15672;
        public const int DEFAULT_READ_TIMEOUT = 5000;
        public const int DEFAULT_WRITE_TIMEOUT = 30000;

        public const bool DURABLE = true;
        public const bool NOT_DURABLE = false;

        public const bool REQUEUE = true;

        public const bool AUTO_ACK = true;
        public const bool NOT_AUTO_ACK = false;

        public const bool EXCLUSIVE = true;
        public const bool NOT_EXCLUSIVE = false;

        public const bool AUTO_DELETE = true;
        public const bool NOT_AUTO_DELETE = false;

        public const bool MANDATORY = true;

        public const string MQTT_DEVICE_MAIN_EXCHANGE = "amq.topic";
        public const string MQTT_DEVICE_EVENT_EXCHANGE = "mqtt-event";
        public const string MQTT_DEVICE_COMMAND_EXCHANGE = "arc-command";
        public const string MQTT_DEVICE_EVENT_RESP_EXCHANGE = "event-response";
        public const string MQTT_DEVICE_COMMAND_RESP_EXCHANGE = "command-response";

        // topic rounting for device mqtt echange
        public const string R_MQTT_PREFIX = "devices";
        public const string R_MQTT_EVENT = "devEvents";
        public const string R_MQTT_EVENT_RESP = "arcResp";
        public const string R_MQTT_COMMAND = "arcCmd";
        public const string R_MQTT_COMMAND_RESP = "devResp";

        public const string MQTT_ALL_DEVICES_EVENT_QUEUE = "mqtt-all-event";
        public const string MQTT_ALL_DEVICES_COMMAND_RESP_QUEUE = "command-all-response";


        public const string EXCH_SERVER_COMMANDS = "server-commands";
        public const string EXCH_DEVICE_EVENTS = "devices-events";
        public const string EXCH_DEVICE_ONLINE = "devices-online";
        public const string EXCH_DEVICE_COMMANDS = "devices-commands";
        public const string EXCH_DEVICE_CONFIG = "devices-config";
        public const string EXCH_DEVICE_STATE = "devices-state";

        public const string EXCH_DEFAULT_TOPIC = "amq.topic";

        public const string EXCH_COMPANY_SUFFIX = "-company";


        public const string R_SERVER = "server";
        public const string R_ANY_NODE = "*";
        public const string R_ANY_ROUTING = "#";

        //exchanges device tupes
        public const string R_EVENTS = "events";
        public const string R_DEVICES = "devices";
        public const string R_ONLINES = "online";
        public const string R_COMMANDS = "commands";
        public const string R_CONFIG = "config";
        public const string R_STATE = "state";

        //online status values
        public const string R_DEVICE_ON = "on";
        public const string R_DEVICE_OFF = "off";

        //rout key in company exchange !!!different exchange
        public const string R_COMPANY_DEV_EVENT = "devEvents";
        public const string R_COMPANY_DEV_EVENT_RESP = "arcResp";
        public const string R_COMPANY_DEV_CMD = "arcCmd";
        public const string R_COMPANY_DEV_CMD_RESP = "devResp";

        // событие GPS еще одно приходило тасто
        public const string ROUTING_GPS_EVENT = "gpsrecord";
        // в обменнике server commands, когда необхлодимо разошлевать комманды клиенту
        public const string ROUTING_REFRESH = "refresh";
        // новый трекер добавили в систему
        public const string ROUTING_DEVICE = "device";
        // новый объект был добавлен в систему
        public const string ROUTING_OBJECT = "object";
        // новый расписание было добавлено в систему
        public const string ROUTING_SCHEDULE = "schedule";
        // новый код событий был добавлен в систему
        public const string ROUTING_CODES = "codes";
        // новый диспетчер был добавлен в систему
        public const string ROUTING_DISPATCHER = "dispetcher";
        // новый кластер был добавлен в систему
        public const string ROUTING_CLUSTER = "cluster";
        // маска и особенно геозоны изменились
        public const string ROUTING_UPDATE = "update";
        // изменился радио тип у мобильника
        public const string ROUTING_MPHONE_RADIOTYPE_UPDATE = "mphonertupdate";

        // Суффикс фалов логирования AMQP
        public const string LOG_EXCHANGE_SUFFIX = "Log";
        public const string LOG_ERR_EXCHANGE_SUFFIX = "Log_Err";
        // Максимальное количество пакетов в одной записи AMQP
        public const int MAX_COUNT_RECORD_IN_AMQP = 500;
        public const int MAX_COUNT_ERR_RECORD_IN_AMQP = 100;

    }

    /// <summary>
    /// Contant class
    /// </summary>
    public static class CommandsConst
    {
        /// <summary>
        /// Команда на прочтение конфигурации
        /// </summary>
        public const string CMD_GRANAT_READ = "read";
        /// <summary>
        /// команда на запись конфигурации
        /// </summary>
        public const string CMD_GRANAT_WRITE = "write";
        /// <summary>
        /// отсветь на комманду для чтения конфигурации
        /// </summary>
        public const string CMD_GRANAT_M = "M";
        /// <summary>
        /// Может брать значение All - все, drivers - водители
        /// </summary>
        public const string CMD_GRANAT_READ_KEY = "RKey";

        /// <summary>
        /// Тип это конфигурация
        /// </summary>
        public const string TYPE_GRANAT_CONFIG = "config";

        /// <summary>
        /// Тип это пользователи
        /// </summary>
        public const string TYPE_GRANAT_USERS = "users";
    }
    /// <summary>
    /// Обработчик входящих сообщений
    /// </summary>
    /// <typeparam name="TEventArgs">Тип входящих данных</typeparam>
    /// <param name="sender">Отправитель</param>
    /// <param name="e">Входящие данные</param>
    /// <param name="token">Токен отмены</param>
    public delegate Task<bool> MessageHandlerAsync<TEventArgs>(IModel sender, TEventArgs e, System.Threading.CancellationToken token)
        where TEventArgs: System.EventArgs;
}
