/*
 * Base class for boss enemies: it marks itself as a boss, creates a blood bar and selects the boss
 * AI. SetPosition places the body and records three key positions, taken from the spawn point and
 * the two patrol ends. After ShowBlood is called, Update fades the bar in over 1000 ms. On every
 * update it also animates the bar toward the share of life left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Dynamics;

namespace Zalvavo
{
 public class Boss:Enemy
    {
         #region Fields
         protected bool _isShowBlood;//是否出场
         private float _showTime=1000;//出场消耗总时间
         private float _showTimer;//出场消耗时间计数器
         private ProgressBar _bloodBar;
         protected Vector2 _place1;//0号关键位置
         protected Vector2 _place2;//1号关键位置
         protected Vector2 _place3;//2号关键位置
         public ProgressBar BloodBar { get { return _bloodBar; } set { _bloodBar = value; } }
         public bool IsShowBlood { get { return _isShowBlood; } }
         public Vector2 Place1 { get { return _place1; }}
         public Vector2 Place2 { get { return _place2; }}
         public Vector2 Place3 { get { return _place3; }}
         #endregion
         public Boss()
         {
             _isBoss = true;
             _bloodBar = new ProgressBar(Art.BossBloodFrame, Art.BossBloodInner, Art.BossBlood, new Rectangle(500, 25, 300, 47),false, 50);
         }
         
         protected override void InitialAI()
         {
             this._aiType = AIType.BossAI;
         }
         public override void InitialBehavior()
         {
             base.InitialBehavior();
         }
         public override void CreateBody(World world)
         {
             base.CreateBody(world);
         }
         public override void SetPosition(Vector2 position)
         {
             // Skips the base SetPosition. The animator takes display units and the body takes
             // simulation units.
             this._animator.Position = position;
             this._body.Position = ConvertUnits.ToSimUnits(position);
             this._place1 = position;
             // Place2 and Place3 copy the patrol positions as they are now, so those positions
             // must be set before this call.
             this._place2 = this.PatrolStartPosition;
             this._place3 = this.PatrolEndPosition;
         }
         public override void SetManager(SettleManager settleManager, ExplosionManager explosionManager, BulletManager bulletManager)
         {
             base.SetManager(settleManager, explosionManager, bulletManager);
         }
         public void ShowBlood()
         {
             this._isShowBlood = true;
         }
         /// <summary>
         /// 整体Boss的更新控制
         /// </summary>
         public override void Update(GameTime gameTime)
         {
             base.Update(gameTime);
             if (_isShowBlood)
             {
                 // Fade-in example: at 500 of 1000 ms the mask is 127.5 on all four channels. Once
                 // the ratio passes 1, the mask is pinned at 255.
                 if (_showTimer / _showTime <= 1f)
                 {
                     _bloodBar.MaskVec4 = new Vector4(255f) * (_showTimer / _showTime);
                     _showTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                 }
                 else
                 {
                     _bloodBar.MaskVec4 = new Vector4(255f);
                 }
             }
             // Passes the gap to the target rather than the target itself: with 150 of 200 life
             // and the bar at 1.0, it adds -0.25.
             _bloodBar.AnimateAddPercent(this._life / this._maxLife - _bloodBar.Percent);
             _bloodBar.Update(gameTime);
         }







    }
}
