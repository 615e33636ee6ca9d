/*
 * Serves as the base class for game screens held by a ScreenManager, driving each screen through
 * transition-on, active and transition-off states. Two TransitionContainer objects run the
 * animations, and the tranOn and tranOff flags latch once each container's TranstionUpdate returns
 * true. Update derives ScreenState from those flags and the exiting flag, then calls the matching
 * per-state hook for subclasses. Exiting takes two steps. The first ExitScreen call starts the off
 * transition. Once Update sees that transition finish, it calls ExitScreen again, which removes
 * the screen from the manager and has the manager serialize its state.
 */
using Zalvavo.GamePlayer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO;

namespace Zalvavo
{
    public abstract class GameScreen//Base class to represent a Screen in the game.
    {
        #region Properties       
        bool _isPopup;

        public bool IsPopup
        {
            get { return _isPopup; }
            protected set { _isPopup = value; }
        }

        /// <summary>
        /// Subclasses configure these containers. Update polls both of them every frame until each
        /// one reports completion.
        /// </summary>
        protected TransitionContainer transitionOff = new TransitionContainer();
        protected TransitionContainer transitionOn = new TransitionContainer();

        /// <summary>
        /// Latches set from TranstionUpdate results. Once a latch is true, the matching container
        /// is no longer updated by Update.
        /// </summary>
        protected bool tranOff = false;
        protected bool tranOn = false;

        ScreenState _screenState;

        public ScreenState ScreenState
        {
            get { return _screenState; }
            protected set { _screenState = value; }
        }

        bool _isExiting;

        public bool IsExiting
        {
            get { return _isExiting; }
            protected internal set { _isExiting = value; }
        }

        bool otherScreenHasFocus;

            public bool IsActive
        {
            // Reflects the focus flag passed to the most recent Update call, so before the first
            // Update it only depends on ScreenState.
            get { return !otherScreenHasFocus && (_screenState == ScreenState.TransitionOn || _screenState == ScreenState.Active); }
        }

        public TransitionContainer TransitionOff
        {
            get { return transitionOff; }
            set { transitionOff = value; }
        }

        public TransitionContainer TransitionOn
        {
            get { return transitionOn; }
            set { transitionOn = value; }
        }

        ScreenManager screenManager;

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        PlayerIndex? _controllingPlayer;

        public PlayerIndex? ControllingPlayer
        {
            get { return _controllingPlayer; }
            internal set { _controllingPlayer = value; }
        }

        GestureType _enabledGestures;

        public GestureType EnabledGestures
        {
            get { return _enabledGestures; }
            protected set
            {
                _enabledGestures = value;

                // the gesture state must be update here in order to properly 
                // explicitly clear the GesturesAvailable property and value
                if (ScreenState == ScreenState.Active)
                    TouchPanel.EnabledGestures = value;
            }
        }
        #endregion
        /// <summary>
        /// Defaults to true and can only be changed by subclasses.
        /// </summary>
        bool _isSerializable = true;

        public bool IsSerializable
        {
            get { return _isSerializable; }
            protected set { _isSerializable = value; }
        }

        public GameScreen()
        {
        }
        public virtual void LoadContent()
        {
        }
        public virtual void UnloadContent()
        {
        }
        /// <summary>
        /// Stores the player in _player for subclasses to use; the base class itself does nothing
        /// else with it.
        /// </summary>
        public virtual void SetPlayerInformation(Player player)
        {
            _player = player;
        }
        protected Player _player;
        public virtual void Serialize(Stream stream)
        {
        }
        public virtual void Deserialize(Stream stream)
        {
        }

        /// <summary>
        /// On the first call the off transition has not finished, so the else branch runs. The
        /// second call, made from Update once tranOff latches, removes the screen and then asks the
        /// manager to serialize state.
        /// </summary>
        public virtual void ExitScreen()
        {
            if (tranOff)
            {
                ScreenManager.RemoveScreen(this, false);
                this.ScreenManager.SerializeState();
            }
            else
            {
                // Runs the subclass hook before the exiting flag and state change, so the hook
                // still sees the pre-exit state.
                InitailTransitionOff();
                _isExiting = true;
                _screenState = ScreenState.TransitionOff;
                // Forcing tranOn true stops Update from advancing the on transition while exiting,
                // and the reset and start order restarts the off animation from its beginning.
                tranOn = true;
                TransitionOn.Reset();
                TransitionOff.Start();
            }
        }
        public virtual void InitailTransitionOff()
        {

        }
        public virtual void InitialTransitionOn()
        {

        }

        #region Query
        #endregion
        #region Miscallaneous
        /// <summary>
        /// Only delegates to UnloadContent; there is no separate disposed state.
        /// </summary>
        public void Dispose()
        {
            UnloadContent();
        }
        #endregion
        /// <summary>
        /// Records the focus flag, advances any unfinished transition, then chooses the state in
        /// priority order: exiting beats everything, an unfinished on transition gives
        /// TransitionOn, and otherwise the screen is Active.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;
            if (!tranOff)
            {
                tranOff = transitionOff.TranstionUpdate(gameTime);
            }
            if (!tranOn)
            {
                tranOn = transitionOn.TranstionUpdate(gameTime);
            }
            if (_isExiting)
            {
                _screenState = ScreenState.TransitionOff;
                if (tranOff)
                {
                    // Triggers the removal branch of ExitScreen on the first frame the off
                    // transition has completed.
                    ExitScreen();
                }
            }
            else if (!tranOn)
            {
                _screenState = ScreenState.TransitionOn;
            }
            else
            {
                _screenState = ScreenState.Active;
            }
            // Exactly one hook or none runs per call, since ScreenState was assigned a single
            // value above.
            if (_screenState == ScreenState.TransitionOn)
            {
                UpdateScreenTransitionOn();
            }
            if (_screenState == ScreenState.TransitionOff)
            {
                UpdateScreenTransitionOff();
            }
        }
        protected virtual void UpdateScreenTransitionOn()
        {

        }
        protected virtual void UpdateScreenTransitionOff()
        {

        }
        public virtual void HandleInput(InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
