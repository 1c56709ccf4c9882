using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Loads() { Assert.NotNull(typeof(CALRIBEX.TELRARA.VersionType)); }
    }
}
