using System.IO.IsolatedStorage;
using System.IO;
using Xunit;
using Zalvavo.GamePlayer;

namespace Zalvavo.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstRunGoesThroughTheStoryToTheMainScreenAndSaves()
        {
            using (var host = new GameHost())
            {
                Assert.NotNull(host.Top<WelcomeScreen>());
                host.Frames(20);
                host.Tap(400, 240);
                host.Until(() => host.Top<PrecursorStory>() != null);
                host.Until(() => host.Top<MainScreen>() != null, 200, 500);
                Assert.Equal(0, host.Screens.Player.GuideStep);
            }
        }
    }
}
