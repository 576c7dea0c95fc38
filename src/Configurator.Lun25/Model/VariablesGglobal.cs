namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// State shared by the LUN-25 pages (selected group and lind, key codes being edited, update flag)
    /// </summary>
    public class VariablesGglobal
    {
        public int NumGroup;
        public int update;
        public int TmpCodeNew;
        public int TmpCodeOld;
        public byte CodeFlag = 0;
        public int SelectedIndexLind;
    }
}
