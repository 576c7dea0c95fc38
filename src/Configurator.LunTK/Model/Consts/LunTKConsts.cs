/*
 * Shared constants for panel length, protocol names, the labels paired with them, and a base
 * address.
 */
namespace NorbeRex.LunTK.Model.Consts
{
    using Languages;

    public static class LunTKConsts
    {
        #region TAGS

        public const int MaxPanelLength = 6;

        #endregion TAGS

        public const string TcpProtocol = "TCP";
        public const string UdpProtocol = "UDP";
        /// <summary>
        /// Read from Language on each access rather than fixed like Tcp, so it cannot be const.
        /// </summary>
        public static string Udp { get { return Language.VPN; } }
        public const string Tcp = "Internet";
        public const int MainBaseAddress = 134234112;

    }
}
