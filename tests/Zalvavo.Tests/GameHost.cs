using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;
using Zalvavo;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalvavo.Tests
{
    /// <summary>
    /// Runs the real game class (under Xvfb when headless) and feeds it touches as the phone would.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        static readonly MethodInfo AddEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic,
            null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);
        TimeSpan _total;
        int _touchId = 1;

        public Game1 Game { get; private set; }
        public ScreenManager Screens { get; private set; }

        public GameHost(bool keepSave = false)
        {
            if (!keepSave)
                DeleteSave();
            Game = new Game1();
            Game.RunOneFrame();
            Screens = Game.Components.OfType<ScreenManager>().Single();
        }

        public static void DeleteSave()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                if (store.FileExists("Player.json")) store.DeleteFile("Player.json");
        }

        public T Top<T>() where T : GameScreen
        {
            return Screens.GetScreens().OfType<T>().LastOrDefault();
        }

        /// <summary>The screen is on top, fully come on.</summary>
        public bool Active<T>() where T : GameScreen
        {
            T screen = Top<T>();
            return screen != null && screen.ScreenState == ScreenState.Active && Screens.GetScreens().Last() == screen;
        }

        /// <summary>Lets the welcome screen load the player and the art, then goes to the main screen.</summary>
        internal MainScreen ToMainScreen(Action<Zalvavo.GamePlayer.Player> setup = null)
        {
            Frames(20);
            if (setup != null)
                setup(Screens.Player);
            LoadingScreen.Load(Screens, false, null, false, new MainScreen());
            Until(() => Active<MainScreen>());
            return Top<MainScreen>();
        }

        /// <summary>Updates and draws the screens as many frames as asked, each frameMs long.</summary>
        public void Frames(int count, int frameMs = 33)
        {
            for (int i = 0; i < count; i++)
            {
                var gameTime = new GameTime(_total += TimeSpan.FromMilliseconds(frameMs), TimeSpan.FromMilliseconds(frameMs));
                Screens.Update(gameTime);
                Screens.Draw(gameTime);
            }
        }

        /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
        public void Until(Func<bool> condition, int limit = 300, int frameMs = 33)
        {
            for (int i = 0; i < limit && !condition(); i++)
                Frames(1, frameMs);
            Assert.True(condition(), "the game did not get there in " + limit + " frames");
        }

        public void Tap(float x, float y)
        {
            HoldTouch(x, y);
            Frames(1);
            ReleaseTouch(x, y);
        }

        /// <summary>A finger pressed at one point, moved to another in steps and lifted there.</summary>
        public void Drag(Vector2 from, Vector2 to)
        {
            AddEvent.Invoke(null, new object[] { _touchId, TouchLocationState.Pressed, from });
            for (int i = 1; i <= 10; i++)
            {
                Frames(1);
                AddEvent.Invoke(null, new object[] { _touchId, TouchLocationState.Moved, Vector2.Lerp(from, to, i / 10f) });
            }
            Frames(1);
            ReleaseTouch(to.X, to.Y);
            Frames(1);
        }

        /// <summary>The finger stays down, frame after frame, until ReleaseTouch.</summary>
        public void HoldTouch(float x, float y)
        {
            AddEvent.Invoke(null, new object[] { _touchId, TouchLocationState.Pressed, new Vector2(x, y) });
        }

        public void ReleaseTouch(float x, float y)
        {
            AddEvent.Invoke(null, new object[] { _touchId++, TouchLocationState.Released, new Vector2(x, y) });
            Frames(1);
        }

        /// <summary>
        /// MonoGame shuts its sound down with a disposed game and brings it up only once a process,
        /// so it is brought up again for the next game.
        /// </summary>
        public void Dispose()
        {
            Game.Dispose();
            typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.OpenALSoundController")
                .GetMethod("EnsureInitialized", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);
        }
    }
}
