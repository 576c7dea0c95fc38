namespace NorbeRex.Granat2.Model
{
    using System;
    using NorbeRex.SharedResources.Enums;

    /// <summary>
    /// Общие переменные страниц одного устройства.
    /// </summary>
    public class VariablesGglobal
    {
        public Int32 FromWhomUpdate;
        public Int32 NumGroup;
        public Int32 SelecteDevTypeInd;
        public Int32 update;
        public Int32 TmpCodeNew;
        public Int32 TmpCodeOld;
        public Byte CodeFlag;
        public DeviceType dt;

        /// <summary>
        /// Копирование прав пользователя.
        /// </summary>
        public Copyright UserCopy = new Copyright();
    }

    /// <summary>
    /// Копирование прав: Num - номер пользователя-источника (биты 0..14), бит 15 - режим выбора,
    /// бит 16 - копировать всем; Mask - пользователи-получатели (бит на пользователя).
    /// </summary>
    public class Copyright
    {
        public Int32 Num;
        public UInt32[] Mask = new UInt32[Granat2Consts.MaxUsers / 32];
    }
}
