/*
 * Re-exposes a fixed set of localized strings from the common global Languages.Language class,
 * under the same names, as read-only static properties, so code in the NorbeRex.Lun19 namespaces
 * can keep writing Languages.Language.X. Nothing is stored here. Each property reads the common
 * member when it is accessed, so callers get whatever that member returns at that moment.
 */
namespace NorbeRex.Lun19.Languages
{
    /// <summary>
    /// Строки LUN-19: inside NorbeRex.Lun19.* the name Languages.Language binds here, so each string the
    /// LUN-19 pages use forwards to the common Languages.Language.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// The global:: prefix keeps this working. Without it, Languages inside this namespace
        /// resolves to NorbeRex.Lun19.Languages, so the getter would read this same property and
        /// recurse until the stack overflows.
        /// </summary>
        public static string Additionally => global::Languages.Language.Additionally;
        public static string AlarmButtoFire => global::Languages.Language.AlarmButtoFire;
        public static string AlarmButtoMed => global::Languages.Language.AlarmButtoMed;
        public static string AlarmButtoOff => global::Languages.Language.AlarmButtoOff;
        public static string AlarmButtoSecure => global::Languages.Language.AlarmButtoSecure;
        public static string Calls => global::Languages.Language.Calls;
        public static string CCP => global::Languages.Language.CCP;
        /// <summary>
        /// Validation messages such as DevIdExists and EnterNumberRange are returned exactly as the
        /// common class gives them; this class adds no formatting.
        /// </summary>
        public static string DevIdExists => global::Languages.Language.DevIdExists;
        public static string EnterNumberRange => global::Languages.Language.EnterNumberRange;
        public static string GPRSChannel => global::Languages.Language.GPRSChannel;
        public static string Groups => global::Languages.Language.Groups;
        public static string InvalidCharactersAllowedNum => global::Languages.Language.InvalidCharactersAllowedNum;
        public static string Lun19 => global::Languages.Language.Lun19;
        public static string MaximumNumberCharactersRange => global::Languages.Language.MaximumNumberCharactersRange;
        public static string MustBeIncludedOneSimCard => global::Languages.Language.MustBeIncludedOneSimCard;
        /// <summary>
        /// NotUse and NotUsed are separate members of the common class and are forwarded
        /// separately. Merging them here would change the text on pages that read either one.
        /// </summary>
        public static string NotUse => global::Languages.Language.NotUse;
        public static string NotUsed => global::Languages.Language.NotUsed;
        public static string OperatorSettingsError => global::Languages.Language.OperatorSettingsError;
        public static string Outputs => global::Languages.Language.Outputs;
        public static string OutSiren => global::Languages.Language.OutSiren;
        public static string OutsUsingLun19 => global::Languages.Language.OutsUsingLun19;
        /// <summary>
        /// The PM_ members forward one by one, with no lookup by group number. A group beyond
        /// Group1 and Group2 needs both a common member and a new line here.
        /// </summary>
        public static string PM_Alarm_Common => global::Languages.Language.PM_Alarm_Common;
        public static string PM_Alarm_Group1 => global::Languages.Language.PM_Alarm_Group1;
        public static string PM_Alarm_Group2 => global::Languages.Language.PM_Alarm_Group2;
        public static string PM_Armed_Group1 => global::Languages.Language.PM_Armed_Group1;
        public static string PM_Armed_Group2 => global::Languages.Language.PM_Armed_Group2;
        public static string PM_ExtLed_Group1 => global::Languages.Language.PM_ExtLed_Group1;
        public static string PM_ExtLed_Group2 => global::Languages.Language.PM_ExtLed_Group2;
        public static string PM_PCN => global::Languages.Language.PM_PCN;
        public static string PM_Siren => global::Languages.Language.PM_Siren;
        public static string PM_Siren_wAck => global::Languages.Language.PM_Siren_wAck;
        public static string PM_User_Group1 => global::Languages.Language.PM_User_Group1;
        public static string PM_User_Group2 => global::Languages.Language.PM_User_Group2;
        public static string ProtectionAndSecurity => global::Languages.Language.ProtectionAndSecurity;
        public static string RadioOutputs => global::Languages.Language.RadioOutputs;
        public static string RadioSirens => global::Languages.Language.RadioSirens;
        public static string RadioSystem => global::Languages.Language.RadioSystem;
        public static string Radiozones => global::Languages.Language.Radiozones;
        public static string RemoteConf19 => global::Languages.Language.RemoteConf19;
        public static string RemoteUpdate => global::Languages.Language.RemoteUpdate;
        public static string Schedule => global::Languages.Language.Schedule;
        public static string SIMCard1 => global::Languages.Language.SIMCard1;
        public static string SIMCard2 => global::Languages.Language.SIMCard2;
        public static string SmsModeSelect => global::Languages.Language.SmsModeSelect;
        public static string TransmitterType => global::Languages.Language.TransmitterType;
        public static string Use => global::Languages.Language.Use;
        public static string Users => global::Languages.Language.Users;
        public static string VoiceCSDChannel => global::Languages.Language.VoiceCSDChannel;
        /// <summary>
        /// Receiver names follow the common member names exactly, misspellings included. The target
        /// is bound at compile time, so renaming one side without the other breaks compilation at
        /// this line.
        /// </summary>
        public static string WirelesReciver_Crow => global::Languages.Language.WirelesReciver_Crow;
        public static string WirelesReciver_Rielta => global::Languages.Language.WirelesReciver_Rielta;
        public static string WirelesReciver_ViSonic => global::Languages.Language.WirelesReciver_ViSonic;
        public static string WirelesReciver_Р433МJablotron => global::Languages.Language.WirelesReciver_Р433МJablotron;
        public static string WirelesZones_Unused => global::Languages.Language.WirelesZones_Unused;
        /// <summary>
        /// To expose another common string to the LUN-19 pages, add a line of the same form with
        /// the identical name. Code there that reads a name not listed here fails to compile rather
        /// than falling back to the common class.
        /// </summary>
        public static string Zones => global::Languages.Language.Zones;
    }
}
