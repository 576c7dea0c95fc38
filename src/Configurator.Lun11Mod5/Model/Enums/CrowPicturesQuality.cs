namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum CrowPicturesQuality
    {
        /// <summary>
        /// 20%
        /// </summary>
        TwentyPercent,

        /// <summary>
        /// 30%
        /// </summary>
        ThirtyPercent,

        /// <summary>
        /// 40%
        /// </summary>
        FortyPercent,

        /// <summary>
        /// 50%
        /// </summary>
        FiftyPercent,

        /// <summary>
        /// 60%
        /// </summary>
        SixtyPercent,

        /// <summary>
        /// 70%
        /// </summary>
        SeventyPercent,

        /// <summary>
        /// 80%
        /// </summary>
        EightyPercent,

        /// <summary>
        /// 90%
        /// </summary>
        NinetyPercent
    }
}
