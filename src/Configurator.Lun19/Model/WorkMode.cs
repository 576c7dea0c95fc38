namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Оператор ПЦН канала Voice/CSD (младшие биты VoiceCSDConfiguration.WorkMode после сдвига на 2)
    /// </summary>
    public enum WorkMode : byte
    {
        Operator1 = 0,
        Operator2 = 1,
        Operator3 = 2
    }
}
