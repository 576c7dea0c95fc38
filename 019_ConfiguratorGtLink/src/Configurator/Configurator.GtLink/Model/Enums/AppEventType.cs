namespace NorbeRex.GtLink.Model.Enums
{
    public enum AppEventType
    {
        Connected,
        Disconnected
    }
}
