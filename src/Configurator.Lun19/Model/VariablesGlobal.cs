using System;

namespace NorbeRex.Lun19.Model
{
    public class VariablesGglobal
    {
        public int NumGroup;                    // Номер группы
        public int update;
        public int TmpCodeNew ;                 // Код доступа USER - новый
        public int TmpCodeOld;                  // Код доступа USER - старый
        public Byte CodeFlag;                   // Флаг: 0 - верное значение, 1 - неверное.

    }
}
