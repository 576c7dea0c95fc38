namespace NorbeRex.CommonLib.Infrastucture.Interfaces
{
    /// <summary>
    /// Сервис шифрования пакетов
    /// </summary>
    public interface ICryptService
    {
        byte[] EncryptBytes(byte[] bytes);
        byte[] DecryptBytes(byte[] bytes);
    }
}
