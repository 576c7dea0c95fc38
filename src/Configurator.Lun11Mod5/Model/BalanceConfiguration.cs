namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Команды запроса баланса SIM-карт (SmsConfiguration.CheckBalansCmd)
    /// </summary>
    public static class BalanceConfiguration
    {
        public const int BalanceCmdCountConst = 2;
    }
}
