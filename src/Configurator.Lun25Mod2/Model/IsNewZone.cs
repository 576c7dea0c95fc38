namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Marks a zone whose settings were not yet compared with the read configuration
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
