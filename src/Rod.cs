/*
 * A lever that toggles each time it is touched while idle. It plays its three frames forward to
 * open or backward to close, and fires Trigger when the animation ends. It stays locked until that
 * animation has finished and every counted contact has separated. Contacts are counted up in
 * CollideWithPlayer and down in SeparationWithPlayer. Whichever of Update and SeparationWithPlayer
 * sees both conditions last releases the lock.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Factories;
using FarseerPhysics.DebugView;

namespace Zalvavo
{
    public class Rod : BackgroundObstacle
    {
        public override event TriggerEvent Trigger;
        bool _isOpen ;

        int _toolsOnTouching;
        bool _isAnimationFinished = true;
        public Rod(Directs direct) : base(direct)
        {

        }
        public override void CreateSensor(World world)
        {
            base.CreateSensor(world);
            // Separation is hooked on top of the base sensor so the count of touching contacts can
            // go back down.
            _sensor.OnSeparation += new OnSeparationEventHandler(SeparationWithPlayer);
        }
        protected override void SetAnimation()
        {
            base.SetAnimation();
            _animation.Texture = Art.Rod;
            _animation.SetRectangle(3, 1);
            _animation.Origin = _animation.FrameRectangle[0].Center();
            _animation.FrameTime = 100;
            _animation.Pause();
            _animation.IsLoop = false;
            _animation.Scale = new Vector2(1, 1);
        }
        public override bool CollideWithPlayer(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (contact.IsTouching)
            {
                // Every touching contact is counted, even while locked, so that later separations
                // balance it.
                _toolsOnTouching++;
                if (!_isTrigger)
                {
                    Art.RodSound.Play();
                    // The direction is chosen from the state before toggling: closed plays forward
                    // and becomes open, and open plays in reverse and becomes closed.
                    if (_isOpen)
                    {
                        _animation.IsReverse = true;
                    }
                    else
                    {
                        _animation.IsReverse = false;
                    }
                    _isOpen = !_isOpen;
                    _animation.Start();
                    _isTrigger = true;
                    _isAnimationFinished = false;
                }
            }
            return true;
        }

        public void SeparationWithPlayer(Fixture fixtureA, Fixture fixtureB)
        {
            // This guard keeps the count from going below zero when a separation arrives without a
            // counted contact.
            if (_toolsOnTouching > 0)
            {
                _toolsOnTouching--;
                if (_isTrigger && _isAnimationFinished && _toolsOnTouching <= 0)
                {
                    _isTrigger = false;
                    _toolsOnTouching = 0;
                }
            }
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // For example, one touch sets the count to 1. If the player leaves mid-animation, the
            // count drops to 0 but the lock holds. When the animation ends here, Trigger fires,
            // and with the count at 0 the lock is released.
            if (_animation.End && _isTrigger && !_isAnimationFinished)
            {
                if (Trigger != null)
                {
                    Trigger();
                }
                _isAnimationFinished = true;
                if (_toolsOnTouching <= 0)
                {
                    _isTrigger = false;
                    _toolsOnTouching = 0;
                }
            }

        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            base.Draw(gameTime, spriteBatch);
        }
    }
}
