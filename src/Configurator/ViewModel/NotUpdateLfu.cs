/*
 * Holds two 16-bit version numbers, boot and app, as a value type.
 */
namespace Configurator.ViewModel
{
    public struct NotUpdateLfu
    {
        public ushort BootVersion { get; set; }
        public ushort AppVersion { get; set; }
    }
}
