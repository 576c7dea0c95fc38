namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Режим передачи на ПЦН (ARCConfiguration.WorkMode)
    /// </summary>
    public enum WorkModeStructEnum : byte
    {
        /// <summary> Каналы по приоритету: следующий - резерв предыдущего </summary>
        ModeBACKUP = 0,
        /// <summary> Передача по двум каналам одновременно </summary>
        ModeDUALPATH = 1
    }
}
