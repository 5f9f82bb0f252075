/*
 * Checks that the shared GameTest setup logs the boot scene with BootLoaderSC, then ep1sc3_final
 * with no controller, and leaves Manager non-null.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void BootLoadsTheMenuSceneAfterItsDelay()
        {
            Assert.Contains("Scene: boot (BootLoaderSC)", Seen);
            Assert.Contains("Scene: ep1sc3_final (no controller)", Seen);
            Assert.NotNull(Manager);
        }
    }
}
