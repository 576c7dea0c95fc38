namespace NorbeRex.Granat2.Model
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Packed record of three single bytes, 3 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct KeyfobButon
    {
        public byte but_func;
        public byte out_num;
        public byte out_ctrl_type;
    }
}
