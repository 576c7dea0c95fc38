namespace Configurator.Model
{
    /// <summary>
    /// What the user entered in the remote-configuration dialog: the panel (PCN object number),
    /// the group (or PCN address), the device IP (or CPID) and the remote-configuration password.
    /// </summary>
    public class RemoteConfigurationUserArgs
    {
        public string PanelId { get; set; } = string.Empty;
        public string GroupId { get; set; } = string.Empty;
        public string DeviceIp { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }
}
