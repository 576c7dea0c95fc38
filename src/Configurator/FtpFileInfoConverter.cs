/*
 * Declares an enum naming Unix-style, Windows-style and unknown file-list layouts, plus a mutable
 * struct whose public fields describe one listed entry.
 */
using System;
using Languages;

    

namespace Configurator
{
    #region types
    public enum FileListStyle
    {
        UnixStyle,
        WindowsStyle,
        Unknown
    }
    // Holds file/directory information
    public struct FileStruct
    {
        public string Flags;
        public string Owner;
        public bool IsDirectory;
        public string CreateTime;
        public string Name;
    }
    #endregion
}
