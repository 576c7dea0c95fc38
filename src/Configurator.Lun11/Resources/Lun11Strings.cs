namespace NorbeRex.Lun11.Resources
{
    /// <summary>
    /// Числовые ресурсы LUN-11
    /// </summary>
    public static class Lun11Strings
    {
        /// <summary> Период теста фиктивного канала (мин) </summary>
        public const int Default_Dummy_TestTimeout = 60;
    }
}
