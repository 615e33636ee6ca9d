/*
 * Models a spike that wounds weapons and enemies only when they touch it from the side given by
 * LastDirect(_direct). The first touching player contact raises Trigger and applies an impulse
 * toward that side. OnTrigger, unless the thorn is already broken, turns the sensor fixture into a
 * sensor and makes the body dynamic. After that, striking a Cat5 or Cat6 fixture breaks the thorn,
 * and a shield hit from the spiked side breaks it at any time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Zalvavo.Weapons;

namespace Zalvavo
{
    public class Thorn : GameObstacle
    {
        private const float MAXLIFE = 300;

        private bool _beTriggered;

        public override event TriggerEvent Trigger;

        public Thorn(Directs direct)
            : base(direct)
        {
            BreakEnable = false;
            _life = MAXLIFE;
            _injury = MAXLIFE;
        }

        protected override void SetAnimation()
        {
            base.SetAnimation();

            _animation.FrameTime = 2;
            _animation.IsLoop = true;

            _animation.Texture = Art.Thorn;
            _animation.SetRectangle(1, 1);
            _animation.Origin = _animation.FrameRectangle[0].Center();
        }

        public override void CreateBody(World world)
        {
            base.CreateBody(world);

            _body.OnCollision += Collide;
            _body.Friction = 0f;
            _body.Mass = 20f;
        }

        public override void OnTrigger()
        {
            // A broken thorn ignores the trigger and keeps its body type.
            if (_state != ObstacleState.Break)
            {
                _sensor.IsSensor = true;
                _beTriggered = true;
                _body.BodyType = BodyType.Dynamic;
            }

        }

        public bool Collide(Fixture f1, Fixture f2, Contact contact)
        {
            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                var weapon = (Zalvavo.Weapons.GameTool)f2.UserData;
                var normalVec = (f2.Body.Position - Body.Position).Length() >= 0.001f ? 
                    Vector2.Normalize(f2.Body.Position - Body.Position) : 
                    Vector2.Zero;

                // Only touches from the LastDirect side count. If that side's unit vector is (0,
                // -1), a weapon lying straight along it gives a dot of 1 and is wounded, while one
                // beside it at (1, 0) gives 0 and is spared.
                if (Vector2.Dot(normalVec, Tool.DirectToUnitVector(Tool.LastDirect(_direct))) > 0)
                {
                    weapon.OnBeAttacked(_injury, normalVec, false);

                    // A shield wounded from the spiked side also breaks the thorn.
                    if (weapon.Name == AllTools.Shield)
                    {
                        _state = ObstacleState.Break;
                    }
                }

            }
            else if (f2.CollisionCategories == Category.Cat2)
            {
                var enemy = (Enemy)f2.Body.UserData;
                var normalVec = (f2.Body.Position - Body.Position).Length() >= 0.001f ? 
                    Vector2.Normalize(f2.Body.Position - Body.Position) : 
                    Vector2.Zero;

                if (Vector2.Dot(normalVec, Tool.DirectToUnitVector(Tool.LastDirect(_direct))) > 0)
                {
                    enemy.OnBeAttacked(_injury, normalVec);
                }
            }

            // These categories break the thorn only after it has been triggered. Before that,
            // touching them does it no harm.
            if (_beTriggered)
            {
                if (f2.CollisionCategories == Category.Cat6 || f2.CollisionCategories == Category.Cat5)
                {
                    _state = ObstacleState.Break;
                }
            }

            return true;
        }

        public override bool CollideWithPlayer(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (contact.IsTouching && !_isTrigger)
            {
                if (Trigger != null)
                    Trigger();
                _isTrigger = true;

                // An impulse of 10 along LastDirect(_direct) is given once, together with the
                // trigger.
                _body.ApplyLinearImpulse(Tool.DirectToUnitVector(Tool.LastDirect(_direct)) * 10);
            }
            // Returning true keeps the player contact solid.
            return true;
        }

        
    }
}
