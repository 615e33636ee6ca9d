/*
 * Checks how the game starts: a first run going through the story, a saved player reloaded by a
 * second host, and a save file that cannot be read. The hosts share one Player.json in isolated
 * storage, which GameHost deletes unless keepSave is set. So the saving host must be disposed
 * before the next host is made, and the tests rely on running one at a time.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Xunit;

namespace Zalvavo.Tests
{
    public class StartTests
    {
        /// <summary>The welcome screen takes a touch only once it has loaded (and read the save).</summary>
        static void PastWelcome(GameHost host)
        {
            // The first tap comes before the welcome screen has loaded and must be ignored; twenty
            // frames later the second tap is taken.
            host.Tap(400, 240);
            Assert.Null(host.Top<PrecursorStory>());
            Assert.Null(host.Top<MainScreen>());
            host.Frames(20);
            host.Tap(400, 240);
        }

        [Fact]
        public void FirstRunGoesThroughTheStoryToTheMainScreen()
        {
            using (var host = new GameHost())
            {
                PastWelcome(host);
                host.Until(() => host.Top<PrecursorStory>() != null);
                Assert.Null(host.Top<MainScreen>());
                // Frames of 500 ms with a limit of 200 give the story up to 100 seconds of game
                // time.
                host.Until(() => host.Top<MainScreen>() != null, 200, 500);
                Assert.True(host.Screens.Player.IsEverPlay);
            }
        }

        [Fact]
        public void SavedPlayerComesBackWithItsProgress()
        {
            using (var host = new GameHost())
            {
                host.Frames(20);
                host.Screens.Player.OpenNextLevel(0, 1);
                host.Screens.Player.AddMaterial(AllMaterials.Barrel, 3);
                // The save is written here, before this host is disposed, so the second host reads
                // it.
                host.Screens.SerializeState();
            }
            using (var host = new GameHost(keepSave: true))
            {
                PastWelcome(host);
                host.Until(() => host.Top<MainScreen>() != null);
                Assert.Null(host.Top<PrecursorStory>());
                var player = host.Screens.Player;
                // OpenNextLevel(0, 1) shows up as 2 in the first entry, and three barrels are
                // counted again.
                Assert.Equal(2, player.LevelNumberList[0]);
                Assert.Equal(1, player.GuideStep);
                Assert.Equal(3, player.GetNumberOfMaterial(AllMaterials.Barrel));
                Assert.Equal(1, player.GetNumberOfTool(0, 0));
                Assert.Equal(2, player.Robots[0].Square.ToolList.Count);
            }
        }

        [Fact]
        public void UnreadableSaveStartsANewPlayer()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.CreateFile("Player.json")))
                writer.Write("{\"LevelNumberList\": [5, 5, 5, 5]");
            using (var host = new GameHost(keepSave: true))
            {
                PastWelcome(host);
                host.Until(() => host.Top<PrecursorStory>() != null);
                Assert.Equal(1, host.Screens.Player.LevelNumberList[0]);
                Assert.Equal(1, host.Screens.Player.GetNumberOfTool(0, 0));
            }
        }
    }
}
