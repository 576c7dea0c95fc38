/*
 * Output modes numbered one after another from 0 to 12, marked with the Flags attribute.
 */
using System;

namespace Configurator.Lun19.Model.Enum
{
    [Flags]
    public enum OutTypeEnum
    {
        /// <summary>
        /// Zero, so an uninitialized field of this type reads as PM_Unused.
        /// </summary>
        PM_Unused        = 0,
        PM_Siren         = 1,
        PM_Siren_wAck    = 2,
        PM_ExtLed_Group1 = 3,
        PM_ExtLed_Group2 = 4,
        PM_Alarm_Common  = 5,
        PM_Alarm_Group1  = 6,
        PM_Alarm_Group2  = 7,
        PM_User_Group1   = 8,
        PM_User_Group2   = 9,
        PM_PCN           = 10,
        PM_Armed_Group1  = 11,
        PM_Armed_Group2  = 12
    }
}
