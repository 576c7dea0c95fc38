/*
 * Mutable struct of public fields; assigning it copies every field, so edits to a copy leave the
 * source unchanged.
 */
namespace NorbeRex.SharedResources
{
    public struct DeviceHeader
    {
        public byte Processor;
        public int DeviceId;
        public int BootId;
        public int BootVersion;
        public int VerSecF;
        public string Name;
        public int Revision;
        public int Modification;

        public int KeyId;

        public int ParAppBoot;
    }
}
