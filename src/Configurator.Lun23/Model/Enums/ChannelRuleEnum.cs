/*
 * Two channel orders named by their letters, valued 0 and 1.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum ChannelRuleEnum
    {
        G1V1G2V2,
        G1G2V2V1
    }
}
