namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum ChannelRuleEnum
    {
        /// <summary>
        /// Канал_1_Канал_2_Голос_1_->_Голос_2 (rs485_exact_values="0⇒ Channel_1_Channel_2_Voice_1_->_Voice_2 |1⇒ Channel_1_Channel_2_Voice_2_->_Voice_1")
        /// </summary>
        G1V1G2V2,
        G1G2V2V1
    }
}
