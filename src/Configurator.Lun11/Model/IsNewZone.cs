namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Признак: зона создана в конфигураторе (true) или считана с устройства (false)
    /// </summary>
    public class IsNewZone
    {
        public bool IsNew { get; set; }

        public IsNewZone() { }

        public IsNewZone(bool isNew)
        {
            IsNew = isNew;
        }
    }
}
