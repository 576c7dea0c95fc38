namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// State shared by the LUN-25 mod 2 pages (selected group, user rights copy, update source)
    /// </summary>
    public class VariablesGglobal
    {
        public int NumGroup;
        public Copyright UserCopy;
        public int update;
        public int TmpCodeNew;
        public int TmpCodeOld;
        public byte CodeFlag = 0;
        public int FromWhomUpdate;
        public int SelectedIndexLind;
    }
}
