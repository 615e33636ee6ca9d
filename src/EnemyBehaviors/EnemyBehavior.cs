/*
 * Abstract base for enemy behaviors, holding the animator, clip, body, push force, speed cap and
 * damage that each one works with. Its defaults do nothing in Act and Update, never report
 * finishing and refuse every command. Subclasses override these to start their clip, push the body
 * and decide when another command may take over.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace Zalvavo.EnemyBehaviors
{
    public abstract class EnemyBehavior
    {
        #region Fields
        protected Animator _animator;
        protected Clip _clip;
        protected Vector2 _force;
        protected float _injure;
        /// <summary>
        /// Starts facing left; the Update methods receive their direction as a parameter instead of
        /// reading this field.
        /// </summary>
        protected Directs _direction = Directs.Left;
        protected Body _body;
        protected Vector2 _maxSpeed;
        #endregion
        #region Properties
        public float Injure
        {
            get { return this._injure; }
            set { this._injure = value; }
        }

        public Clip Clip { get { return this._clip; } }
        #endregion
        #region Constructor
        public EnemyBehavior(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body)
        {
            this._animator = animator;
            this._clip = clip;
            this._force = force;
            this._injure = injure;
            this._maxSpeed = maxSpeed;
            this._body = body;
        }

        #endregion
        #region Method
        public void Initialize()
        {
            this._clip.Reset();
        }
        public virtual void Act()
        {
        }
        /// <summary>
        /// 是否播放完毕
        /// </summary>
        public virtual bool IsFinish()
        {
            return false;
        }
        public virtual bool CanReceiveCommand(AICommand command)
        {
            return false;
        }
        public virtual void Update(GameTime gameTime, Directs direct)
        {
        }
        #endregion
    }
}
