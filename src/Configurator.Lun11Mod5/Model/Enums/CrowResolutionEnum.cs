namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum CrowResolutionEnum
    {
        /// <summary>
        /// 320x240
        /// </summary>
        r_320X240 = 0,
        
        /// <summary>
        /// 640x480
        /// </summary>
        r_640X480 = 1
    }
}
