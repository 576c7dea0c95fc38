using System;

namespace RabbitConfig
{
    /// <summary>
    /// Ошибка, о которой сообщил прибор в ответе на команду
    /// </summary>
    public class DeviceException : Exception
    {
        public DeviceException(string message) : base(message)
        {
        }
    }
}
