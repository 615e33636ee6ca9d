/*
 * Defines a flying melee enemy that attacks with a Sword attached to its body instead of bullets.
 * InitialBehavior builds fly and stand behaviors, the sword and a melee attack that drives it, so
 * the world, body and explosion manager must all be ready first. Update keeps the sword on the
 * body's position, rotation and facing, and Draw does the same for the animator and detection
 * area. OnBeAttacked replaces Enemy's handling without calling it, and both behavior switches send
 * attacks to the melee behavior.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Dynamics.Contacts;

namespace Zalvavo
{
  public  class ChainsawEnemy:Enemy
  {
      #region Fields
      private const float FORCE = 2.0f;
      private const float RUNFORCE = 2.0f;//跑动力
      private const float JUMP_X = 0.5f;//跳跃力下x方向作用力
      private const float JUMP_Y = -3.5f;//跳跃上Y方向作用力
      private const float MAX_SPEED = 5f;
      /// <summary>
      /// The sword is created in InitialBehavior, moved in Update and released in Dispose.
      /// </summary>
      private AttackArms _arms;
      private EnemyBehaviors.Fly _fly;
      /// <summary>
      /// Takes the place of the inherited _attack: both behavior switches return this one for
      /// attacks.
      /// </summary>
      private EnemyBehaviors.MeleeAttack _meleeAttack;
      private int _attackCount;
      #endregion
      #region Properties

      #endregion
      #region Constructor

      public ChainsawEnemy()
      {
          // Starts with 200 life, more than BeeEnemy (20) or BoxEnemy (150).
          this._life = this.MaxLife = 200;
          this._texture = Art.ChainsawEnemy;
          // The sheet has eight columns by two rows, so an 800×200 texture gives 100×100 frames.
          this._width = _texture.Width / 8;
          this._height = _texture.Height / 2;
          // Scaled wider than tall, unlike the uniform 0.8 of the other two flyers.
          this._scale = new Vector2(1.4f, 1.2f);
          this._aiUpdateTime = 100f;
      }

      #endregion
      #region Method

      #region Enemy Members
      protected override void InitialDetetion()
      {
          base.InitialDetetion();
          // A short 70-radius, 90-degree area that faces left, centred on the body with no offset.
          this._detection.SetRadius(70);
          this._detection.SetDegree(MathHelper.ToRadians(90));
          this._detection.Direction = Directs.Left;
          this._detection.OffSet = new Vector2(0, 0);
      }
      protected override void InitialAI()
      {
          this._aiType = AIType.MeleeInAir;
      }
      public override void InitialBehavior()
      {
          Clip c1 = new Clip("Fly", _texture, _width, _height, Vector2.One * 2, 100, 0, 3, WrapModel.Loop, 1);
          Clip c2 = new Clip("Stand", _texture, _width, _height, Vector2.One*2, 100, 0, 0, WrapModel.Loop, 1);
          Clip c3 = new Clip("Attack", _texture, _width, _height, Vector2.One * 2, 67, 9, 14, WrapModel.Once, 2);
          this._fly = new EnemyBehaviors.Fly(this._animator, c1, new Vector2(2, 2), new Vector2(5,5), 5f, this._body);
          this._stand = new EnemyBehaviors.Stand(this._animator, c2, new Vector2(0, 0), new Vector2(5, 5), 5f, this._body);
          // Reads _world, _body and _explosionManager, so CreateBody and SetManager must run
          // before InitialBehavior.
          this._arms = new Sword(this._world, 70f, 70f, this._body, _explosionManager);
          // Places the sword 60 pixels left of and 20 below the body centre (converted to
          // simulation units), unrotated, for a left-facing enemy.
          _arms.SetOriginalLocalPosition(ConvertUnits.ToSimUnits(new Vector2(-60, 20)), MathHelper.ToRadians(0), Directs.Left);
          this._arms.Injure = 20f;
          this._meleeAttack = new EnemyBehaviors.MeleeAttack(this._animator, c3, Vector2.Zero,Vector2.Zero, 0f, this._body, this._arms, 1, 7);
          // Impulses land on clip frames 0 and 1 of each loop.
          this._fly.FlyIndex = 1;
          this._animator.Initialize(c2,ConvertUnits.ToDisplayUnits(this._body.Position), this._body.Rotation );
          this._animator.Play();
          base.InitialBehavior();
      }
      public override void CreateBody(World world)
      {
          base.CreateBody(world);
          this.Body.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
          this.Body.IgnoreGravity = true;
          this.Body.Friction = 0f;
          this.Body.Restitution = 0.1f;
          this.Body.FixedRotation = true;
          this.Body.CollisionCategories = Category.Cat2;
          this.Body.CollidesWith = Category.All & ~Category.Cat4;
          this.Body.UserData = this;
      }
      public override void SetPosition(Vector2 p)
      {
          base.SetPosition(p);
      }
      public override void SetManager(SettleManager scoreManager, ExplosionManager explosionManager, BulletManager bulletManager)
      {
          base.SetManager(scoreManager, explosionManager, bulletManager);
      }
      public override void Dispose()
      {
          base.Dispose();
          this._arms.Dispose();
      }
      #endregion

      #region Events and collision
      public override void OnBeAttacked(float injure, Vector2 normal)
      {
          // Life drops by the full amount and may go below zero; nothing here clamps it.
          this._life -= injure;
          // Each hit sets the blink timer to 200, restarting it if it is already running.
          this._attackBlinkTime = 200;
          // The hit sound plays only if it exists, is not disposed and the enemy survives the hit.
          if (_beAttackedSound != null && !_beAttackedSound.IsDisposed && this._life > 0)
          {
              _beAttackedSound.DistancePlay(ConvertUnits.ToDisplayUnits(this._body.Position), 2500);
          }
      }
      public override bool OnCollision(Fixture f1, Fixture f2, Contact contact)
      {
          if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
          {
              Weapons.GameTool gt = (Weapons.GameTool)f2.UserData;
          }
          // Returning true lets Farseer keep the contact, so the chainsaw always collides
          // physically.
          return true;
      }
      #endregion

      public override void Update(GameTime gameTime)
      {
          base.Update(gameTime);
          // The sword is placed after base.Update, so it tracks the body as this update left it;
          // positions stay in simulation units.
          _arms.WorldPosition = this.Body.Position;
          _arms.WorldRotation = this.Body.Rotation;
          _arms.Direction = this._direction;
          _arms.Update(gameTime);
      }
      public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
      {
          // The animator needs display units, converted here from the body's simulation units.
          base._animator.Position = ConvertUnits.ToDisplayUnits(this.Body.Position);
          base._animator.Rotation = this.Body.Rotation;
          // Left is the sprite's natural facing; any other direction mirrors it.
          if (_direction == Directs.Left)
              base._animator.Draw(spriteBatch);
          else
              base._animator.MirrorDraw( spriteBatch);
          // The detection area follows the body here in Draw, not in Update.
          base._detection.Position = ConvertUnits.ToDisplayUnits(this.Body.Position);
      }
      public override void ReceiveCommand(AICommand command)
      {
          base.ReceiveCommand(command);
      }
      public override EnemyBehaviors.EnemyBehavior NextBehavior(AICommand command)
      {
          // Move, FlyUp and FlyDown all return the one Fly object after setting its vertical
          // direction.
          switch (command)
          {
              case AICommand.Move:
                  _fly.Direct = Directs.None;
                  return _fly;
              case AICommand.FlyUp:
                  _fly.Direct = Directs.Up;
                  return this._fly;
              case AICommand.FlyDown:
                  _fly.Direct = Directs.Down;
                  return this._fly;
              case AICommand.Attack:
                  // Attacks go to the melee behavior; this class never sets the inherited _attack.
                  return this._meleeAttack;
              case AICommand.Stand:
                  return this._stand;
              // Unhandled commands make the enemy stand.
              default:
                  return this._stand;
          }
      }
      public override void UpdateBehavior()
      {
          // While a crossfade runs, its target clip decides the behavior.
          string clipname = _animator.IsCrossFade == true ? _animator.CrossFadeClip.Name : _animator.CurrentClip.Name;
          switch (clipname)
          {
              case "Fly":
                  this._currentBehavior = this._fly;
                  break;
              case "Attack":
                  // The Attack clip maps to the melee behavior, matching NextBehavior.
                  this._currentBehavior = this._meleeAttack;
                  break;
              case "Stand":
                  this._currentBehavior = this._stand;
                  break;
              default:
                  this._currentBehavior = this._stand;
                  break;

          }
      }
      #endregion
  }
}
