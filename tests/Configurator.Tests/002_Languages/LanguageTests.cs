using Xunit;

namespace Configurator.Tests.Localization
{
    public class LanguageTests
    {
        [Fact]
        public void Language_ReturnsTheWordsOfItsKeyFromTheResources()
        {
            Assert.Equal("Access denied", global::Languages.Language.AccessDenied);
            Assert.NotNull(global::Languages.Language.Pcn_Dummy);
            Assert.Equal(12, global::Languages.Language.MaxExtenders);
        }
    }
}
