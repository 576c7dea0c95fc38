/*
 * Translates error codes from remote configuration into message text for the user. The constructor
 * builds a sorted dictionary once, from Languages.Language resources and a few literal strings.
 * After that, GetResourceByRemoteConfigurationErrorCode only reads the dictionary. A code without
 * an entry yields null, so callers must handle a missing message.
 */
using System.Collections.Generic;
using Configurator.Services.RemoteConfiguration.Enum;
using Languages;

namespace Configurator.Core
{
    public class ConfiguratorResourceManager
    {

        #region private fields

        /// <summary>
        /// словарь сообщений об ошибках и соответствующих кодов ошибок, возвращаемых удаленным сервером
        /// </summary>
        private IDictionary<RemoteConfigurationError, string> _errorCodeResourceMap;

        #endregion

        #region ctor

        public ConfiguratorResourceManager()
        {          
            // SortedDictionary orders the keys by the enum's numeric value. Add throws
            // ArgumentException on a duplicate key, so each code can be listed only once here.
            var errorCodeResourceMap = new SortedDictionary<RemoteConfigurationError, string>();

            errorCodeResourceMap.Add(RemoteConfigurationError.AddressNotAllowed, Language.AddressNotAllowed);
            errorCodeResourceMap.Add(RemoteConfigurationError.DatabaseException, Language.DatabaseAccessException);
            errorCodeResourceMap.Add(RemoteConfigurationError.DeviceArmed, Language.WriteErrorDeviceArmed);
            errorCodeResourceMap.Add(RemoteConfigurationError.DeviceHasAlarms, Language.WriteErrorDeviceHasAlarms);
            errorCodeResourceMap.Add(RemoteConfigurationError.DeviceHasEvents, Language.WriteErrorDeviceHasEvents);
            errorCodeResourceMap.Add(RemoteConfigurationError.DeviceNotPresent, Language.DeviceNotFound);
            errorCodeResourceMap.Add(RemoteConfigurationError.EmptyCommand, Language.EmptyCommandError);
            errorCodeResourceMap.Add(RemoteConfigurationError.SendTrouble, Language.ErrorSendToDevice);
            errorCodeResourceMap.Add(RemoteConfigurationError.SharingViolation, Language.ErrorSharingViolation);
            errorCodeResourceMap.Add(RemoteConfigurationError.WriteAccepted, Language.WriteAccepted);
            errorCodeResourceMap.Add(RemoteConfigurationError.RemoteConfigDisabled, Language.RemoteConfigDisabled);
            errorCodeResourceMap.Add(RemoteConfigurationError.WriteKeysCriticalFail, Language.CriticalFailWriteKeys);
            errorCodeResourceMap.Add(RemoteConfigurationError.FTPConnectionTrouble, Language.FTPTrouble);
            errorCodeResourceMap.Add(RemoteConfigurationError.GroupArmed, Language.ReadErrorGroupArmed);
            errorCodeResourceMap.Add(RemoteConfigurationError.CurrentChannelLan, Language.WriteDisabledCurrentCannelLan);
            errorCodeResourceMap.Add(RemoteConfigurationError.WrongDevice, Language.DeviceNotCapatibleError);
            // WrongCapatibility joins three resource pieces: the first two with a space, then a
            // line feed and a carriage return before the third. The text is built once, when the
            // manager is constructed.
            errorCodeResourceMap.Add(RemoteConfigurationError.WrongCapatibility, $"{Language.WrongCompatibility1} {Language.WrongCompatibility2}\n\r{Language.WrongCompatibility3}");
            errorCodeResourceMap.Add(RemoteConfigurationError.RemoteConfigNonSet, Language.RemoteConfigNonSet);
            errorCodeResourceMap.Add(RemoteConfigurationError.DeviceAlreadyConfig, Language.DeviceAlreadyConfig);
            errorCodeResourceMap.Add(RemoteConfigurationError.DeviceArmedRead, Language.ReadErrorDeviceArmed);
            errorCodeResourceMap.Add(RemoteConfigurationError.ErrorWritingToDevice, Language.ErrorWritingToDevice);
            // ForbiddenInConfiguration reuses the ErrorWritingToDevice text, so the two codes show
            // identical messages.
            errorCodeResourceMap.Add(RemoteConfigurationError.ForbiddenInConfiguration, Language.ErrorWritingToDevice);
            errorCodeResourceMap.Add(RemoteConfigurationError.LossCommunicationWithDevice, Language.LossCommunicationWithDevice);
            // A literal rather than a Language entry, so this text is always in English.
            errorCodeResourceMap.Add(RemoteConfigurationError.WriteErrUnknownCode, "Unknown write error code");
            errorCodeResourceMap.Add(RemoteConfigurationError.Lun25M2_smaller_v29, Language.Lun25M2_smaller_v29);
            // The four MyErrTest codes map to numbered literal messages, each numbered one higher
            // than its code suffix; for example, MyErrTest00 shows "Remote Read Error -01-".
            errorCodeResourceMap.Add(RemoteConfigurationError.MyErrTest00, "Remote Read Error -01-");
            errorCodeResourceMap.Add(RemoteConfigurationError.MyErrTest01, "Remote Read Error -02-");
            errorCodeResourceMap.Add(RemoteConfigurationError.MyErrTest02, "Remote Read Error -03-");
            errorCodeResourceMap.Add(RemoteConfigurationError.MyErrTest03, "Remote Read Error -04-");

            _errorCodeResourceMap = errorCodeResourceMap;
        }
       
        #endregion

        #region methods

        /// <summary>
        /// Возвращает текстовое описание ошибки по ее коду
        /// </summary>
        /// <param name="error">код ошибки</param>
        /// <returns>описание</returns>
        public string GetResourceByRemoteConfigurationErrorCode(RemoteConfigurationError error)
        {            
            string resource;            
            // The boolean result is ignored: for an unmapped code TryGetValue sets resource to
            // null, so the method returns null instead of throwing.
            _errorCodeResourceMap.TryGetValue(error, out resource);
            return resource;
        }

        #endregion
    }
}
