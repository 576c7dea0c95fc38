namespace NorbeRex.Lun11M.Model
{
    /// <summary> Включение функции </summary>
    public enum EnableMode : byte
    {
        Disable = 0,
        Enable = 1
    }
}
