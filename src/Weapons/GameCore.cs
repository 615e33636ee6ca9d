/*
 * Models the central body that other parts attach to. CreateBodyFromTexture or
 * CreateFixtureFromTexture sets the shared Farseer body, and other parts read the core back from
 * that body's UserData to scale impulses by Mass and to share IsJumpIng. ResetMassCenter combines
 * the core with directly jointed parts into one mass and center and moves the body's local center
 * there. ToolUpdate and UpdateLocalCenter reapply that center, and RecoverMass drops it. Decompose
 * cuts the core from its neighbour lists and raises AfterBroke.
 */
namespace Zalvavo.Weapons
{
	using System;
	using System.Collections.Generic;
	using Microsoft.Xna.Framework;
	using FarseerPhysics.Dynamics;
	using FarseerPhysics;
	using FarseerPhysics.Common;
	using FarseerPhysics.Collision;
	using FarseerPhysics.Factories;
	using FarseerPhysics.Dynamics.Joints;

	public class GameCore : GameTool
	{
		private const float MAXLIFE = 100;

		private Body _body;

		/// <summary>
		/// Mass of the core plus the jointed parts that are counted, as set by ResetMassCenter or
		/// RecoverMass.
		/// </summary>
		private float _mass;

		/// <summary>
		/// The combined center in the core body's local frame. It is kept so it can be written back
		/// after Farseer recomputes the body's mass data.
		/// </summary>
		private Vector2 _massCenter;

		private bool _isJumping;

		public Body Body
		{
			get { return this._body; }
			set { this._body = value; }
		}

		public float Mass
		{
			get { return this._mass; }
		}

		public bool IsJumpIng
		{
			get { return this._isJumping; }
			set { this._isJumping = value; }
		}

		Breaking _case;

		public override event Breaking AfterBroke
		{
			add
			{
				_case += value;
			}
			remove
			{
				_case -= value;
			}
		}

		public GameCore(World world, Directs direct, ExplosionManager explosionManager)
			: base(world, direct, explosionManager)
		{
			this._life = MAXLIFE;
			this._maxLife = MAXLIFE;
		}

		public override void Initialization()
		{
			this._animation =
				new Clip("Core", Art.Game_Core, 7, 3, new Vector2(1, 1), 2, 0, 6, WrapModel.Loop);
			base.Initialization();
		}

		public void CreateBodyFromTexture()
		{
			float width = this._animation.FrameRectangle[0].Width;
			float height = this._animation.FrameRectangle[0].Height;
			Vector2 temp = new Vector2(width, height);
			temp.Rotate(this._animation.Rotation);
			width = temp.X;
			height = temp.Y;
			this._body = BodyFactory.CreateRectangle(this._world, ConvertUnits.ToSimUnits(width) * this._animation.Scale.X, ConvertUnits.ToSimUnits(height) * this._animation.Scale.Y, 1f, ConvertUnits.ToSimUnits(this._position), this);
			this._fixtures = new List<Fixture>();
			foreach (Fixture fixture in this._body.FixtureList)
			{

				fixture.Friction = 0.5f;
				fixture.Restitution = 0f;
				fixture.UserData = this;
				fixture.CollisionCategories = Category.Cat1;
				// Int32.MaxValue - 1 leaves out the lowest bit, Farseer's Cat1, so the core does
				// not collide with other Cat1 parts.
				fixture.CollidesWith = (Category)(Int32.MaxValue - 1);
				this._fixtures.Add(fixture);
			}
			this._body.CollisionCategories = Category.Cat1;
			this._body.CollidesWith = (Category)(Int32.MaxValue - 1);
			// IsBullet turns on Farseer's continuous collision checks for this body.
			this._body.IsBullet = true;
			this._body.BodyType = BodyType.Dynamic;
			this._body.UserData = this;

		}

		public void ResetMassCenter()
		{
			this._body.ResetMassData();
			// This is a mass-weighted sum: each counted body adds WorldCenter * Mass, and the
			// total is later divided by the combined mass. For example, a core of 2 at (0,0) plus
			// a part of 1 at (3,0) gives mass 3 and center (1,0).
			Vector2 massCenter = this._body.WorldCenter * this._body.Mass;
			this._mass = this._body.Mass;
			for (JointEdge jointEdge = this._body.JointList; jointEdge != null; jointEdge =jointEdge.Next)
			{
				// Counts only bodies jointed straight to the core whose first fixture is Cat1,
				// feels gravity and is not a sensor. Parts joined only through other parts are not
				// reached.
				if (jointEdge.Other.FixtureList[0].CollisionCategories == Category.Cat1
					&& !jointEdge.Other.FixtureList[0].Body.IgnoreGravity
					&& !jointEdge.Other.FixtureList[0].IsSensor)
				{
					// Broken or destroyed tools are left out, while a body with null UserData
					// counts in full.
					GameTool gameTool = (GameTool)(jointEdge.Other.FixtureList[0].Body.UserData);
					if (gameTool != null)
					{
						if (!gameTool.Broken && gameTool.State != ToolState.Destroyed)
						{
							massCenter += jointEdge.Other.WorldCenter * jointEdge.Other.Mass;
							this._mass += jointEdge.Other.Mass;
						}
					}
					else
					{
						massCenter += jointEdge.Other.WorldCenter * jointEdge.Other.Mass;
						this._mass += jointEdge.Other.Mass;
					}
				}
			}

			// The world-space offset of the combined center is turned into the body frame and
			// added to the current local center.
			this._massCenter = this._body.LocalCenter + this._body.GetLocalVector(massCenter / this._mass - this._body.WorldCenter);
			this._body.LocalCenter = this._massCenter;
		}

		public override void CreateFixtureFromTexture(Body body, Vector2 offset)
		{
			base.CreateFixtureFromTexture(body, offset);
			this._body = body;
		}


		public override void Dispose()
		{
			this._body.Dispose();
		}

		public void RecoverMass()
		{
			if(this._state != ToolState.Destroyed)
			{
				foreach (var fixture in this._fixtures)
				{
					fixture.Shape.Density = 1;
				}
				// Density 1 and a fresh mass reset give the core its own mass back. The stored
				// center is cleared so ToolUpdate stops moving the local center.
				this._body.ResetMassData();
				this._mass = this._body.Mass;
				this._massCenter = Vector2.Zero;
				this._body.LocalCenter = Vector2.Zero;
			}
		}

		protected override void Decompose()
		{
			// Unlinks in both directions so no neighbour keeps this core in its lists, then clears
			// the core's own lists before raising AfterBroke.
			foreach (Weapons.GameTool lastTool in this.LastTools)
			{
				lastTool.NextTools.Remove(this);
			}
			foreach (Weapons.GameTool nextTool in this.NextTools)
			{
				nextTool.LastTools.Remove(this);
			}
			this._lastTools.Clear();
			this._nextTools.Clear();
			this._animation.Reset();
			if (_case != null)
			{
				_case();
			}
		}

		public void UpdateLocalCenter()
		{
			this._body.LocalCenter = this._massCenter;
		}

		public override void ToolUpdate(GameTime gameTime)
		{

			base.ToolUpdate(gameTime);
			// The center is written every update, so a mass reset elsewhere does not leave the
			// body turning about another point.
			this._body.LocalCenter = this._massCenter;
			// Cleared after each update, so parts can trigger one jump impulse per update cycle.
			this._isJumping = false;
		}

		public override void Draw(spriteBatchInterface spriteBatch)
		{
			base.Draw(spriteBatch);
			this._animation.Draw(spriteBatch);
		}
	}
}
