/*
 * Exposes LUN-23 strings as static read-only properties. Each one reads the property of the same
 * name on the global Languages.Language class every time it is read, so nothing is cached here.
 */
namespace NorbeRex.Lun23.Languages
{
    /// <summary>
    /// Строки LUN-23: берутся из общих ресурсов Languages.Language
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// The global:: qualifier is required. Inside namespace NorbeRex.Lun23.Languages, an
        /// unqualified Languages.Language resolves to this very class, so each getter would call
        /// itself and recurse without end.
        /// </summary>
        public static string VPN { get { return global::Languages.Language.VPN; } }
        public static string Lun23 { get { return global::Languages.Language.Lun23; } }
        public static string AddresSensorDescription { get { return global::Languages.Language.AddresSensorDescription; } }
        public static string AddressModule { get { return global::Languages.Language.AddressModule; } }
        /// <summary>
        /// Property names mirror the global class's members exactly, including spellings such as
        /// IncorrectPasswordLenth and LindEM. Renaming one side without the other breaks the build.
        /// </summary>
        public static string IncorrectPasswordLenth { get { return global::Languages.Language.IncorrectPasswordLenth; } }
        public static string InvalidCharactersOnlyNumbers { get { return global::Languages.Language.InvalidCharactersOnlyNumbers; } }
        public static string Keypad { get { return global::Languages.Language.Keypad; } }
        public static string LindEM { get { return global::Languages.Language.LindEM; } }
        public static string LindTM { get { return global::Languages.Language.LindTM; } }
        public static string LineNormalClose { get { return global::Languages.Language.LineNormalClose; } }
        public static string LineNormalOpen { get { return global::Languages.Language.LineNormalOpen; } }
        public static string MustBeRegularPasswordOrPair { get { return global::Languages.Language.MustBeRegularPasswordOrPair; } }
        /// <summary>
        /// NotUsed here is a caption string; it is unrelated to the GroupType.NotUsed enum value.
        /// </summary>
        public static string NotUsed { get { return global::Languages.Language.NotUsed; } }
        public static string PasswordIsUse { get { return global::Languages.Language.PasswordIsUse; } }
        public static string OutSiren { get { return global::Languages.Language.OutSiren; } }
        public static string OutLedGroup1 { get { return global::Languages.Language.OutLedGroup1; } }
        public static string OutLedGroup2 { get { return global::Languages.Language.OutLedGroup2; } }
        public static string OutAlarmOverall { get { return global::Languages.Language.OutAlarmOverall; } }
        public static string OutGroupAlarm1 { get { return global::Languages.Language.OutGroupAlarm1; } }
        public static string OutGroupAlarm2 { get { return global::Languages.Language.OutGroupAlarm2; } }
        public static string OutFire { get { return global::Languages.Language.OutFire; } }
        public static string OutPcnControl { get { return global::Languages.Language.OutPcnControl; } }
        public static string OutFireSensorSupply { get { return global::Languages.Language.OutFireSensorSupply; } }
        public static string OutArmedGroup1 { get { return global::Languages.Language.OutArmedGroup1; } }
        public static string OutArmedGroup2 { get { return global::Languages.Language.OutArmedGroup2; } }
    }
}
