using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod9.Model
{
    /// <summary>
    /// Прокси конфигурации LUN-11 мод.9: страницы мод.5 принимают её как свою,
    /// а копирование исходной конфигурации дополняется настройками мод.9
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public abstract class BaseLun11m9ConfigurationProxy : Lun11m5ConfigurationProxy
    {
        public override void CloneAdditional()
        {
            base.CloneAdditional();
            CloneMonRs();
        }

        /// <summary>
        /// Копирует в исходную конфигурацию настройки, которых у мод.5 нет (MON/RS485, SIA)
        /// </summary>
        public abstract void CloneMonRs();
    }
}
