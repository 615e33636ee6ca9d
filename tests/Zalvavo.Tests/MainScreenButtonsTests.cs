/*
 * Drives the game from its main screen through a GameHost by tapping and dragging at fixed screen
 * points, then checks the state by reading private fields through reflection. Each test builds a
 * fresh host and can seed the player through a setup callback before the main screen appears. Open
 * taps a button and waits with Until until the wanted screen is active, so later taps reach that
 * screen. Frames and Until give slides, composing and tutorial hints time to finish between steps.
 * The first test opens a second host with keepSave to check that the assembled robot survived a
 * restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;
using Zalvavo.CollageSquare;
using Zalvavo.GamePlayer;
using Zalvavo.Weapons;

namespace Zalvavo.Tests
{
    /// <summary>The robot, compose and setup screens behind the main screen's buttons.</summary>
    public class MainScreenButtonsTests
    {
        /// <summary>
        /// The tests tap these exact points, so each one has to move with its button or cell if the
        /// screen layout changes.
        /// </summary>
        static readonly Vector2 RobotButton = new Vector2(500, 430), StoreButton = new Vector2(260, 430), SetupButton = new Vector2(390, 430);
        static readonly Vector2 ToolTab1 = new Vector2(758, 140), PickerSlot0 = new Vector2(499, 87), Core = new Vector2(198, 233);
        static readonly Vector2 RightOfCore = new Vector2(300, 258), OkButton = new Vector2(720, 400), ComposeButton = new Vector2(200, 275);

        static void Tap(GameHost host, Vector2 at)
        {
            host.Tap(at.X, at.Y);
        }

        /// <summary>
        /// Reads a private instance field by name; if the name is wrong, GetField returns null and
        /// the call throws a NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static GameHost AtMainScreen(bool keepSave = false, Action<Player> setup = null)
        {
            var host = new GameHost(keepSave);
            host.ToMainScreen(setup);
            return host;
        }

        static T Open<T>(GameHost host, Vector2 button) where T : GameScreen
        {
            Tap(host, button);
            host.Until(() => host.Active<T>());
            return host.Top<T>();
        }

        /// <summary>
        /// Takes the first grid in the screen's private _squares list, which is the grid the tests
        /// assemble on.
        /// </summary>
        static Square Grid(RobotStateScreen screen)
        {
            return Field<List<Square>>(screen, "_squares")[0];
        }

        [Fact]
        public void AssembledPartChangesTheRobotAndIsThereAfterARestart()
        {
            using (var host = AtMainScreen(setup: p => p.AddTool(AllTools.MonoBarrel)))
            {
                var screen = Open<RobotStateScreen>(host, RobotButton);
                Square grid = Grid(screen);
                Tap(host, ToolTab1);
                host.Drag(PickerSlot0, RightOfCore);
                CollagingTool barrel = grid.ToolList.Single(t => t.Name == AllTools.MonoBarrel);
                // A drop at RightOfCore snaps the barrel to pixel 225,206, and the second host
                // checks these same coordinates after the reload.
                Assert.Equal(new Point(225, 206), new Point(barrel.X, barrel.Y));
                // The first slot of tab 1 reads 1 once the barrel is on the grid, and 0 when a
                // drop is refused, as the next test shows.
                Assert.Equal(1, Field<List<List<int>>>(screen, "_numberOfTools")[1][0]);
                // The barrel stays unpowered until the core faces it, so energy is 30 here and
                // rises to 60 after three turns.
                Assert.False(barrel.Enable);
                Assert.Equal(30, grid.NowEnergy);

                // The core turns Right, Down, Left, Up; facing up it feeds the barrel.
                for (int i = 0; i < 3; i++)
                    Tap(host, Core);
                Assert.Equal(Directs.Up, grid.Core.Direct);
                Assert.True(barrel.Enable);
                Assert.Equal(60, grid.NowEnergy);

                // OK saves the layout and returns to the main screen, and the second host reloads
                // it from the kept save.
                Tap(host, OkButton);
                host.Until(() => host.Active<MainScreen>());
            }
            // keepSave keeps the save that the first host wrote, so this player starts with the
            // robot already assembled.
            using (var host = AtMainScreen(keepSave: true))
            {
                Square saved = host.Screens.Player.Robots[0].Square;
                Assert.Equal(60, saved.NowEnergy);
                Assert.Contains(saved.ToolList, t => t.Name == AllTools.MonoBarrel && t.X == 225 && t.Y == 206);
                Square grid = Grid(Open<RobotStateScreen>(host, RobotButton));
                // The three parts are the core, the cart and the barrel.
                Assert.Equal(3, grid.ToolList.Count);
            }
        }

        [Fact]
        public void PartDroppedPartlyOffTheGridIsRefusedAndTheTrashResetsTheGrid()
        {
            using (var host = AtMainScreen(setup: p => p.AddTool(AllTools.MonoBarrel)))
            {
                var screen = Open<RobotStateScreen>(host, RobotButton);
                Tap(host, ToolTab1);
                // At x 440 the barrel would stick out past the grid's edge, so it is refused and
                // is not left in the hand.
                host.Drag(PickerSlot0, new Vector2(440, 258));
                Square grid = Grid(screen);
                Assert.DoesNotContain(grid.ToolList, t => t.Name == AllTools.MonoBarrel);
                Assert.False(grid.IsToolInHand());
                Assert.Equal(0, Field<List<List<int>>>(screen, "_numberOfTools")[1][0]);

                host.Drag(PickerSlot0, RightOfCore);
                Assert.Equal(3, grid.ToolList.Count);
                // The tap at 720,330 clears the grid back to the starting core and cart, and Grid
                // is read again afterwards instead of reusing the old reference.
                Tap(host, new Vector2(720, 330));
                grid = Grid(screen);
                Assert.Equal(new[] { AllTools.Core, AllTools.Cart }, grid.ToolList.Select(t => t.Name));
            }
        }

        [Fact]
        public void TurnedPartThatOverlapsWaitsOffTheGridAndAPartDroppedOnTheCoreTakesItsPlace()
        {
            using (var host = AtMainScreen(setup: p => { p.AddTool(AllTools.MonoBarrel); p.AddTool(AllTools.MonoBarrel); }))
            {
                Square grid = Grid(Open<RobotStateScreen>(host, RobotButton));
                Tap(host, ToolTab1);
                host.Drag(PickerSlot0, RightOfCore);
                for (int i = 0; i < 3; i++)
                    Tap(host, Core);
                // Turned Down, the barrel would cover the cart's cell below it.
                Tap(host, new Vector2(252, 233));
                // The turned barrel waits in FloatingToolList, off the grid, and the grid now
                // lists the cart before the core.
                Assert.Equal(new[] { AllTools.MonoBarrel }, grid.FloatingToolList.Select(t => t.Name));
                Assert.Equal(new[] { AllTools.Cart, AllTools.Core }, grid.ToolList.Select(t => t.Name));

                // A second barrel dropped on the core replaces it, and 30 frames pass before the
                // lists are checked.
                host.Drag(PickerSlot0, Core);
                host.Frames(30);
                Assert.Equal(new[] { AllTools.Cart, AllTools.MonoBarrel }, grid.ToolList.Select(t => t.Name));
                Assert.Single(grid.FloatingToolList);
                // With no core left on the grid, the energy bar reads 0.
                Assert.Equal(0f, grid.EnergyBar.Percent);
            }
        }

        [Fact]
        public void ComposeMakesTheToolFromItsRecipeOnlyWithEnoughMaterials()
        {
            using (var host = AtMainScreen(setup: p => { p.AddMaterial(AllMaterials.Iron, 3); p.AddMaterial(AllMaterials.Barrel, 1); }))
            {
                Player player = host.Screens.Player;
                var screen = Open<CompositeScreen>(host, StoreButton);
                // Swipes the tool carousel from right to left, waiting 40 frames for each slide,
                // until the barrel is shown; the limit of ten swipes ends the loop if it never
                // appears.
                for (int i = 0; i < 10 && Field<CollagingTool>(screen, "_tool").Name != AllTools.MonoBarrel; i++)
                {
                    host.Drag(new Vector2(390, 160), new Vector2(170, 160));
                    host.Frames(40);
                }
                Assert.Equal(AllTools.MonoBarrel, Field<CollagingTool>(screen, "_tool").Name);

                Tap(host, ComposeButton);
                // One compose spends 2 Iron and 1 Barrel, so 3 Iron becomes 1 and the tool count
                // for tab 1, slot 0 becomes 1.
                host.Frames(90);
                Assert.Equal(1, player.GetNumberOfTool(1, 0));
                Assert.Equal(1, player.GetNumberOfMaterial(AllMaterials.Iron));
                Assert.Equal(0, player.GetNumberOfMaterial(AllMaterials.Barrel));

                // A second try with 1 Iron and no Barrel changes nothing.
                Tap(host, ComposeButton);
                host.Frames(90);
                Assert.Equal(1, player.GetNumberOfTool(1, 0));
                Assert.Equal(1, player.GetNumberOfMaterial(AllMaterials.Iron));

                // Its RS button leads to the robot screen, whose CS button leads back.
                Open<RobotStateScreen>(host, Vector2.One * 20);
                Open<CompositeScreen>(host, Vector2.One * 20);
            }
        }

        [Fact]
        public void VolumeStepsStopAtTheEndsAndOkClosesThePopup()
        {
            using (var host = AtMainScreen())
            {
                // These starting values put music at its top step and effects one 0.125 step above
                // zero, so both ends get pressed.
                MediaPlayer.Volume = 1f;
                Microsoft.Xna.Framework.Audio.SoundEffect.MasterVolume = 0.125f;
                Open<SetupScreen>(host, SetupButton);
                // Raising the music volume at 1 keeps it at 1, and lowering it takes one 0.125
                // step down to 0.875.
                Tap(host, new Vector2(580, 140));
                Assert.Equal(1f, MediaPlayer.Volume);
                Tap(host, new Vector2(210, 140));
                Assert.Equal(0.875f, MediaPlayer.Volume);
                // Two presses from 0.125 show that the effects volume stops at 0 and does not go
                // below it.
                Tap(host, new Vector2(210, 205));
                Tap(host, new Vector2(210, 205));
                Assert.Equal(0f, Microsoft.Xna.Framework.Audio.SoundEffect.MasterVolume);

                Tap(host, new Vector2(580, 310));
                // OK closes the popup, and Top<SetupScreen> returns null once it is gone.
                host.Until(() => host.Top<SetupScreen>() == null);
                Assert.True(host.Active<MainScreen>());
            }
        }

        [Fact]
        public void TutorialHintsLeadFromComposingToAssembling()
        {
            // GuideStep 1 starts the compose tutorial, and two Iron with one Barrel are enough for
            // one barrel.
            using (var host = AtMainScreen(setup: p => { p.GuideStep = 1; p.AddMaterial(AllMaterials.Iron, 2); p.AddMaterial(AllMaterials.Barrel, 1); }))
            {
                Player player = host.Screens.Player;
                Open<CompositeScreen>(host, StoreButton);
                // Each tutorial screen shows four hints, and every step waits until the current
                // hint is dead before the next tap.
                Assert.Equal(4, HintManager.Hints.Count);
                Tap(host, new Vector2(600, 460));
                host.Until(() => HintManager.Hints[0].IsDead);
                Tap(host, new Vector2(758, 140));
                Tap(host, PickerSlot0);
                host.Until(() => HintManager.Hints[1].IsDead);
                Tap(host, ComposeButton);
                host.Until(() => HintManager.Hints[2].IsDead);
                host.Frames(90);
                Assert.Equal(1, player.GetNumberOfTool(1, 0));
                Tap(host, new Vector2(720, 330));
                host.Until(() => host.Active<MainScreen>());
                // Finishing the compose steps moves GuideStep to 2, and the robot screen then
                // shows its own four assembling hints.
                Assert.Equal(2, player.GuideStep);

                Open<RobotStateScreen>(host, RobotButton);
                Assert.Equal(4, HintManager.Hints.Count);
                Tap(host, ToolTab1);
                host.Until(() => HintManager.Hints[0].IsDead);
                host.Drag(PickerSlot0, RightOfCore);
                host.Until(() => HintManager.Hints[1].IsDead);
                for (int i = 0; i < 3; i++)
                    Tap(host, Core);
                host.Until(() => HintManager.Hints[2].IsDead);
                Tap(host, OkButton);
                host.Until(() => host.Active<MainScreen>());
                // Assembling the barrel and pressing OK moves GuideStep to 3.
                Assert.Equal(3, player.GuideStep);
            }
        }
    }
}
