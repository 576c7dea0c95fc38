/*
 * Three send types numbered 0 to 2. VST_SEND is zero, so it is the default.
 */
namespace Configurator.Lun19.Model.Enum
{
   public enum VoiceSendTypeEnum
   {
       VST_SEND = 0,
       AUTO_SEND = 1,
       WDTMF_SEND = 2
   }
}
