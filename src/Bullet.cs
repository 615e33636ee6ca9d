/*
 * Base for projectiles, pairing an AnimationObject for drawing with a dynamic Farseer body for
 * motion. The expected order is: construct with a texture, SetPosAndSpeed, SetWorldAndParticle,
 * then CreateFixtureFromTexture or CreateRectangleFixture, which builds the body and fires it by
 * applying Speed as an impulse. Update flags the bullet FarToDead once it is _maxDistance from its
 * start, and Draw copies the body's pose onto the animation. Subclasses supply collision handling,
 * ReallyDeath and Copy.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics;
using FarseerPhysics.Common;
using Zalvavo.Weapons;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;

namespace Zalvavo
{
	/// <summary>
	/// The manager promotes NearDeath to Dead once ReallyDeath returns true, and removes bullets
	/// that are Dead or FarToDead.
	/// </summary>
	public enum BulletState
	{
		Idle,
		NearDeath,
		FarToDead,
		Dead
	}

	public abstract class Bullet
	{
		protected Body _body;
		protected AnimationObject _animation = new AnimationObject();
		protected bool _isParticleEngine;
		protected ExplosionManager _explosionManager;
		protected World _world;
		protected bool _isFromPlayer;
		protected BulletState _bulletState;
		protected List<GameBuff> _buffs = new List<GameBuff>();

		protected Vector2 u;					//flying speed
		protected float z;						//dammage
		/// <summary>
		/// In display units (pixels); Update converts it before comparing it with the simulation
		/// distance.
		/// </summary>
		protected float _maxDistance = 800;					//fly maximum distance
		/// <summary>
		/// Start point in simulation units, set by SetPosAndSpeed and used for the range check.
		/// </summary>
		protected Vector2 _originalPos;
		protected SoundEffect _explosionSound;

		public bool IsFromPlayer
		{
			get { return _isFromPlayer; }
			set { _isFromPlayer = value; }
		}

		public float MaxDistance
		{
			get { return _maxDistance; }
			set { _maxDistance = value; }
		}

		public bool IsParticleEngine
		{
			get { return _isParticleEngine; }
			set { _isParticleEngine = value; }
		}

		public BulletState BulletState
		{
			get { return _bulletState; }
			set { _bulletState = value; }
		}

		public Body Body
		{
			get { return _body; }
			set { _body = value; }
		}

		/// <summary>
		/// Current frame size times scale, in pixels, truncated to an integer.
		/// </summary>
		public int Width
		{
			get { return (int)(Animation.FrameRectangle[Animation.FrameIndex].Width * Animation.Scale.X); }
		}

		public int Height
		{
			get { return (int)(Animation.FrameRectangle[Animation.FrameIndex].Height * Animation.Scale.Y); }
		}

		public AnimationObject Animation
		{
			get { return _animation; }
			set { _animation = value; }
		}

		public Vector2 Speed 
		{
			get { return u;}
			set { u = value; }
		}

		public float Injury 
		{
			get { return z; }
			set { z = value; }
		}

		public Bullet ()
		{
		}

		public Bullet (Texture2D texture, float injury  )
		{
			_animation.Texture = texture;
			_animation.SetRectangle (1, 1);
			// Origin at the centre of frame 0, so the sprite rotates about its middle, matching
			// the body's centred rectangle.
			Animation.Origin = new Vector2 (Animation.FrameRectangle [0].Width*0.5f, Animation.FrameRectangle [0].Height*0.5f);
			z = injury;
		}

		public Bullet (Texture2D texture, float injury, int frameNumber)
		{
			_animation.Texture = texture;
			_animation.IsLoop = true;
			_animation.SetRectangle (frameNumber, 1);
			Animation.Origin = new Vector2(Animation.FrameRectangle [0].Width*0.5f, Animation.FrameRectangle [0].Height*0.5f);
			z = injury;
		}

		public virtual void SetWorldAndParticle(World world, ExplosionManager explosionManager)
		{
			_explosionManager = explosionManager;
			_world = world;
		}

		public virtual void SetPosAndSpeed(Vector2 position, Vector2 speed)
		{
			_animation.Position = position;
			// The position is kept in pixels for drawing and in simulation units as the start of
			// the range check.
			_originalPos = ConvertUnits.ToSimUnits (position);
			u = speed;
		}

		/// <summary>
		/// Requires _body to exist and SetPosAndSpeed to have run, since it reads u and the
		/// animation position.
		/// </summary>
		protected virtual void SetBodyInformation()
		{
			Body.BodyType = BodyType.Dynamic;
			Body.IsBullet = true;
			Body.Friction = 0.1f;
			Body.Restitution = 0.1f;
			Body.UserData = this;
			Body.FixedRotation = false;
			Body.OnCollision += BulletOnCollisioin;
			// Mass is set before the impulse because the velocity change it produces is u divided
			// by this mass.
			Body.Mass = ConvertUnits.ToSimUnits (0.1f);
			Body.ApplyLinearImpulse (u);
			Body.Position = ConvertUnits.ToSimUnits(_animation.Position);
			// With gravity ignored and no later forces here, the bullet flies in a straight line
			// at the impulse velocity.
			Body.IgnoreGravity = true;
		}

		public virtual bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
		{
			// The default true lets the physics engine resolve the contact normally.
			return true;
		}

		public virtual bool ReallyDeath()
		{
			// The default false means a NearDeath bullet is never promoted to Dead unless a
			// subclass overrides this.
			return false;
		}

		public virtual Bullet Copy()
		{
			return null;
		}

		public virtual void CreateRectangleFixture(World world)
		{
			float Width = Animation.FrameRectangle [0].Width;
			float Height = Animation.FrameRectangle [0].Height;
			// Box size is frame 0 times the animation scale, in simulation units, with density 1;
			// SetBodyInformation then overrides the mass.
			_body = BodyFactory.CreateRectangle (world, ConvertUnits.ToSimUnits (Width) * Animation.Scale.X, ConvertUnits.ToSimUnits (Height) * Animation.Scale.Y, 1);
			_body.BodyType = BodyType.Dynamic;
			SetBodyInformation();
		}

		/// <summary>
		/// Builds the same box as CreateRectangleFixture; this is the one BulletManager calls.
		/// </summary>
		public virtual void CreateFixtureFromTexture(World world)
		{
			float Width = Animation.FrameRectangle [0].Width;
			float Height = Animation.FrameRectangle [0].Height;
			_body = BodyFactory.CreateRectangle (world, ConvertUnits.ToSimUnits (Width) * Animation.Scale.X, ConvertUnits.ToSimUnits (Height) * Animation.Scale.Y, 1);
			_body.BodyType = BodyType.Dynamic;
			SetBodyInformation ();
		}

		public void AddBuff(GameBuff buff)
		{
			_buffs.Add (buff);
		}

		public virtual void Dispose()
		{
			_body.Dispose ();
            _explosionSound = null;
		}

		public virtual void Update(GameTime gameTime)
		{
			_animation.Update (gameTime);
			// With the default 800 pixels, the bullet is flagged once it is 800 pixels from its
			// start, whatever its path.
			if ((_body.Position - _originalPos).Length () >= ConvertUnits.ToSimUnits (_maxDistance)) {
				_bulletState = BulletState.FarToDead;
			}
		}

		public virtual void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
		{
			_animation.MaskColor = Color.White;
			// The body is the source of truth; the animation only mirrors its position and
			// rotation each draw.
			_animation.Position = ConvertUnits.ToDisplayUnits (_body.Position);
			_animation.Rotation = _body.Rotation;
			_animation.Draw (spriteBatch);
		}
	}
}
