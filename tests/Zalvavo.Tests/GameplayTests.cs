/*
 * Plays levels of the real game through GameHost and checks how each outcome changes the player's
 * progress. Each test makes its own host on a deleted save, goes to the main screen, enters a
 * level and runs frames until a condition holds or its frame limit fails the test. The level's
 * Task is read by reflection from the top GameplayScreen, and the waits use its null value to tell
 * one level's screen from the next.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;
using Zalvavo.CollageSquare;
using Zalvavo.GamePlayer;

namespace Zalvavo.Tests
{
    public class GameplayTests
    {
        /// <summary>
        /// A renamed or removed _task field makes GetField return null, so every TaskOf call then
        /// throws instead of failing an assertion.
        /// </summary>
        static readonly FieldInfo TaskField = typeof(GameplayScreen).GetField("_task", BindingFlags.NonPublic | BindingFlags.Instance);

        static Task TaskOf(GameHost host)
        {
            GameplayScreen screen = host.Top<GameplayScreen>();
            // Null whenever no GameplayScreen is on the stack, for instance while a LoadingScreen
            // stands between two levels.
            return screen == null ? null : (Task)TaskField.GetValue(screen);
        }

        [Fact]
        public void EveryLevelFileLoadsAndBuildsItsTask()
        {
            using (var host = new GameHost())
            {
                MainScreen main = host.ToMainScreen();
                for (int level = 1; level <= 10; level++)
                {
                    // Only level 1 goes through MainScreen.EnterTask; later levels set
                    // SelectedTaskIndex and load a GameplayScreen straight over the current one.
                    if (level == 1)
                        main.EnterTask(1);
                    else
                    {
                        host.Screens.Player.Robots[0].Reset();
                        TaskManager.SelectedTaskIndex = level;
                        LoadingScreen.Load(host.Screens, false, null, false, new GameplayScreen());
                        // The old level's task must be gone first, or the wait below would pass at
                        // once on it. At level 2, for example, level 1's task is still present
                        // until the load removes its screen.
                        host.Until(() => TaskOf(host) == null);
                    }
                    host.Until(() => TaskOf(host) != null);
                    // Ten more frames must pass with the level still in progress and the robot's
                    // core built.
                    host.Frames(10);
                    Assert.Equal(GameState.Progress, TaskOf(host).GetGameState());
                    Assert.NotNull(TaskOf(host).Robot.Core);
                }
            }
        }

        [Fact]
        public void DrivingToTheGoalWinsAndUnlocksTheNextLevel()
        {
            using (var host = new GameHost())
            {
                host.ToMainScreen().EnterTask(1);
                host.Until(() => TaskOf(host) != null);
                // The touch stays down for up to 900 frames of 33 ms, about 30 seconds of game
                // time, until the level is won.
                host.HoldTouch(170, 393);
                host.Until(() => TaskOf(host).GetGameState() == GameState.Win, 900);
                host.ReleaseTouch(170, 393);
                host.Until(() => host.Top<WinScreen>() != null);
                // Frames of 100 ms here give the win screen up to 30 seconds of game time to raise
                // the first level list entry to 2.
                host.Until(() => host.Screens.Player.LevelNumberList[0] == 2, 300, 100);
                Assert.Equal(1, host.Screens.Player.GuideStep);
            }
        }

        [Fact]
        public void RobotWithOnlyItsCoreLosesAndUnlocksNothing()
        {
            using (var host = new GameHost())
            {
                MainScreen main = host.ToMainScreen();
                Player player = host.Screens.Player;
                // The saved state is replaced by a robot made of only its core, with level 1 open
                // and no tools, materials or awards.
                player.DeserializeState(new PlayerAllInformation
                {
                    Squares = new List<SquareInformation> { OnlyCore() },
                    LevelNumberList = new List<int> { 1 },
                    NumberOfTools = new List<List<int>>(),
                    NumberOfMaterials = new List<List<int>>(),
                    LevelIsGettedAwardList = new List<bool>()
                });
                main.EnterTask(1);
                host.Until(() => TaskOf(host) != null);
                host.Until(() => host.Top<LoseScreen>() != null, 300);
                Assert.Equal(GameState.Lose, TaskOf(host).GetGameState());
                // A hundred more frames show that the loss never unlocks level 2 or brings up a
                // win screen later.
                host.Frames(100);
                Assert.Equal(1, player.LevelNumberList[0]);
                Assert.Null(host.Top<WinScreen>());
            }
        }

        [Fact]
        public void BubbleOneOpensTheLevelListWhereOnlyTheUnlockedLevelStarts()
        {
            using (var host = new GameHost())
            {
                MainScreen main = host.ToMainScreen();
                // Both private fields are read by reflection to reach the level list view behind
                // the main screen's map.
                object map = typeof(MainScreen).GetField("_map", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                GameView view = (GameView)typeof(MainScreenMap).GetField("_gameView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map);
                host.Tap(130, 200); // the bubble "1"
                host.Frames(2);
                Assert.True(view.IsViewing);
                host.Tap(320, 223); // the locked Lab-2
                host.Frames(2);
                // Tapping the locked entry must leave the selection where it was, and Start then
                // opens level 1, as SelectedTaskIndex shows.
                Assert.Equal(1, view.SelectedIndex);
                host.Tap(631, 223); // Start
                host.Until(() => TaskOf(host) != null);
                Assert.Equal(1, TaskManager.SelectedTaskIndex);
            }
        }

        [Fact]
        public void EmptyRobotSlotIsRefusedAtStart()
        {
            using (var host = new GameHost())
            {
                MainScreen main = host.ToMainScreen();
                // With slot 1 selected, entering a level must leave MainScreen on top and open no
                // GameplayScreen within ten frames.
                host.Screens.Player.SelectRobotIndex = 1;
                main.EnterTask(1);
                host.Frames(10);
                Assert.Null(host.Top<GameplayScreen>());
                Assert.Same(main, host.Top<MainScreen>());
            }
        }

        static SquareInformation OnlyCore()
        {
            var core = new Weapons.CollagingToolInformation { Type = AllTools.Core, X = 183, Y = 224, Direct = Directs.Right };
            return new SquareInformation { CollagingTools = new List<Weapons.CollagingToolInformation> { core } };
        }
    }
}
