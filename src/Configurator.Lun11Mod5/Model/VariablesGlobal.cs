/*
 * Mutable shared fields with no behaviour; CodeFlag starts at 0 and the rest at type defaults.
 */
using NorbeRex.Lun11Mod5.Model.Consts;

namespace NorbeRex.Lun11Mod5.Model
{
    public class VariablesGglobal
    {
        public int NumGroup;
        public Copyright UserCopy;
        public int update;

    

        public int TmpCodeNew;

        public int TmpCodeOld;

        public byte CodeFlag=0;


    }




}
