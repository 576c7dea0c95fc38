/*
 * Mutable wrapper around one flag that marks a zone as new; the parameterless constructor leaves
 * it false.
 */
namespace NorbeRex.Lun11Mod5.Model
{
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
