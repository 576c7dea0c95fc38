/*
 * Decides whether an exception counts as a known, handled error. Handle returns true when the
 * exception is one of six exception types or derives from one, and false otherwise.
 */
using System;
using NorbeRex.SharedResources.Exceptions;
using LfuLibrary;

namespace Configurator.Exceptions
{
    public class GlobalExceptionManager
    {
        public static bool Handle(Exception e)
        {
            if (e is IncorrectPasswordException)
            {
                return true;
            }
            if (e is RemoteConfigurationException)
            {
                return true;
            }
            if (e is OpenComportException)
            {
                return true;
            }
            if (e is MySocketException)
            {
                return true;
            }
            if(e is OpenFirmwareFileException)
            {
                return true;
            }
            if (e is DeviceNotConnectedException)
                return true;

            // A null exception also reaches here, because an is test on null is always false.
            return false;
        }
    }
}
