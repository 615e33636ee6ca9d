/*
 * Holds a body still horizontally while its clip plays, leaving vertical velocity alone so falling
 * continues. It never finishes by itself. It gives way to a new command once its clip has ended,
 * or at once for Attack and TurnAround, and rewinds the clip whenever it gives way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace Zalvavo.EnemyBehaviors
{
   public class Idle:EnemyBehavior
    {
        #region Fields

        #endregion
        #region Properties

        #endregion
       #region Constructor
       public Idle(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body)
            : base(animator, clip,  force, maxSpeed,injure, body)
        {
        }
       #endregion
       #region Method
       public override void Act()
       {
           // Crossfades over 50 into its clip without rewinding it; CanReceiveCommand does the
           // rewind.
           _animator.CrossFade(_clip, 50);
       }
       public override bool IsFinish()
       {
           return false;
       }
       public override bool CanReceiveCommand(AICommand command)
       {
           if (this._clip.End || command == AICommand.Attack || command == AICommand.TurnAround)
           {
               _clip.Reset();
               return true;
           }
           return false;
       }
       public override void Update(GameTime gameTime, Directs direction)
       {
           Clip c;
           if (_animator.IsCrossFade)
               c = this._animator.CrossFadeClip;
           else
               c = this._animator.CurrentClip;
           if (direction == Directs.Left)
           {
               // Both facings zero X and keep Y.
               this._body.LinearVelocity = new Vector2(0, this._body.LinearVelocity.Y);
           }
           else
           {
               this._body.LinearVelocity = new Vector2(0, this._body.LinearVelocity.Y);
           }
       }
       #endregion 
    }
}
