namespace NorbeRex.Lun11M.Resources
{
    /// <summary>
    /// Числовые ресурсы LUN-11M
    /// </summary>
    public static class Lun11MStrings
    {
        /// <summary> Период теста фиктивного канала (мин) </summary>
        public const int Default_Dummy_TestTimeout = 60;
    }
}
