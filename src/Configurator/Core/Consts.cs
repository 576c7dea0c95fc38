/*
 * Exposes a single compile-time string constant, Salt, to other code.
 */
namespace Configurator.Core
{
    public static class Consts
    {
        public const string Salt = "SALT_PLACEHOLDER";
    }
}
