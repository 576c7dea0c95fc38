using System;

namespace RabbitConfig
{
    /// <summary>
    /// Ошибка связи с брокером (подключение, канал, неверное сообщение)
    /// </summary>
    public class WorkerException : Exception
    {
        public WorkerException(string message) : base(message)
        {
        }

        public WorkerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
