namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Device constants stored in the configuration
    /// </summary>
    public static class Device
    {
        /// <summary>
        /// Values of Lun25m2Configuration.WorkMode
        /// </summary>
        public static class WorkMode
        {
            public const byte Norm = 0;
        }
    }
}
