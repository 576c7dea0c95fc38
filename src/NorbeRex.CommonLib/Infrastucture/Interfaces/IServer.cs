namespace NorbeRex.CommonLib.Infrastucture.Interfaces
{
    /// <summary>
    /// Сервер, принимающий подключения приборов
    /// </summary>
    public interface IServer
    {
        /// <summary>
        /// Запускает сервер
        /// </summary>
        void StartSocket();
        /// <summary>
        /// Останавливает сервер
        /// </summary>
        void StopSocket();
    }
}
