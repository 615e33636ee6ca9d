/*
 * Drives a physics body as a melee weapon that follows an owner's world position and rotation,
 * offset by a stored local pose that is mirrored horizontally whenever the current direction
 * differs from the original one. While IsAttacking is set, Update adds MoveDistance (given in
 * display units) and MoveRadius on top of that pose; otherwise Reset snaps the body back and
 * clears both attack flags. The collision handler deals damage at most once per attack:
 * _isAttacked latches on the first hit and is only cleared by Reset. SetOriginalLocalPosition must
 * run before Update or Reset, and a subclass must supply _body and _explosionManager.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using Zalvavo.Weapons;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace Zalvavo
{
    public class AttackArms
    {
        protected Body _body;
        protected World _world;
        protected Vector2 _moveDistance = Vector2.Zero;
        protected List<GameBuff> _buffs;

        /// <summary>
        /// Compared against _orginalDirect on every pose update; any difference selects the
        /// mirrored pose.
        /// </summary>
        private Directs _direction;

        /// <summary>
        /// Offset from _worldPosition in simulation units, written as if facing _orginalDirect.
        /// </summary>
        protected Vector2 _orginalLocalPosition;
        protected float _orginalLocalRotation;
        protected Directs _orginalDirect;

        protected Vector2 _worldPosition;
        protected float _worldRotation;
        protected float _moveRadius;

        protected bool _isAttacking;
        /// <summary>
        /// Set after a hit so one swing cannot hit again; cleared only by Reset.
        /// </summary>
        protected bool _isAttacked;

        protected float _injure;

        protected ExplosionManager _explosionManager;

        public Body Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public bool IsAttacking
        {
            get { return _isAttacking; }
            set { _isAttacking = value; }
        }

        public Vector2 WorldPosition
        {
            get { return _worldPosition; }
            set { _worldPosition = value; }
        }

        public float WorldRotation
        {
            get { return _worldRotation; }
            set { _worldRotation = value; }
        }

        public bool IsAttacked
        {
            get { return _isAttacked; }
            set { _isAttacked = value; }
        }

        public float Injure
        {
            get { return _injure; }
            set { _injure = value; }
        }

        public Vector2 MoveDistance
        {
            get { return _moveDistance; }
            set { _moveDistance = value; }
        }

        public float MoveRadius
        {
            get { return _moveRadius; }
            set { _moveRadius = value; }
        }

        public Directs Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public AttackArms()
        {
            _isAttacking = false;
        }

        /// <summary>
        /// Every path returns false, so the contact never produces a physical collision response. A
        /// hit needs IsAttacking true, no hit yet in this attack, and the other fixture in Cat1 or
        /// Cat7.
        /// </summary>
        public virtual bool ArmsOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            if (_isAttacking && _isAttacked == false)
            {
                if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
                {
                    FarseerPhysics.Common.FixedArray2<Vector2> worldPoints;
                    Vector2 worldNormal = Vector2.Zero;
                    contact.GetWorldManifold(out worldNormal, out worldPoints);
                    // The cast requires every Cat1 or Cat7 fixture to carry a GameTool as
                    // UserData, or it throws.
                    GameTool gameTool = (GameTool)f2.UserData;
                    Vector2 direction = Vector2.Zero;
                    // Guards the normalize, which would give NaN for a zero vector; when both
                    // bodies share a position the hit carries a zero direction.
                    if ((f2.Body.Position - _body.Position).Length() > 0.0000001f)
                    {
                        direction = Vector2.Normalize((f2.Body.Position - _body.Position));
                    }
                    gameTool.OnBeAttacked(_injure, direction, true);
                    // The first manifold point is in simulation units and is converted to screen
                    // units for the explosion.
                    Vector2 explosionPosition = ConvertUnits.ToDisplayUnits(worldPoints[0]);
                    _explosionManager.CreateExplosion(new OriginExplosion(explosionPosition, Art.BulletExplosion,
                    20, new Vector2(1.5f, 1.5f), 7, 1, Vector2.Zero));
                    _isAttacked = true;
                    return false;

                }
            }
            return false;
        }

        /// <summary>
        /// Also resets the current direction to the given one, so the stored pose starts out
        /// unmirrored.
        /// </summary>
        public void SetOriginalLocalPosition(Vector2 position,float rotation,Directs direct)
        {
            _orginalLocalPosition = position;
            _orginalLocalRotation = rotation;
            _direction = direct;
            _orginalDirect = direct;
        }

        public void Reset()
        {
            if (_direction == _orginalDirect)
            {
                _body.Position = _worldPosition + _orginalLocalPosition;
                _body.Rotation = _worldRotation + _orginalLocalRotation;
            }
            else
            {
                // Mirroring flips only the X of the local offset, e.g. local (0.5, -0.2) becomes
                // (-0.5, -0.2) relative to the world position.
                _body.Position = _worldPosition + (_orginalLocalPosition) *
                new Vector2(-1.0f, 1.0f);
                // Rotation is reflected about the vertical axis: world + pi - local, so a local
                // angle of 0.3 rad becomes about 2.84 rad.
                _body.Rotation = _worldRotation + MathHelper.ToRadians(180)
                - _orginalLocalRotation;
            }
            // Clearing both flags here lets the next attack hit again.
            _isAttacked = false;
            _isAttacking = false;
        }

        public void Dispose()
        {
            _body.Dispose();
        }

        /// <summary>
        /// Runs each frame; when not attacking it calls Reset, which keeps the weapon pinned to its
        /// rest pose and keeps the hit latch cleared.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if(_isAttacking)
            {
                if (this._direction == _orginalDirect)
                {
                    _body.Position = _worldPosition + _orginalLocalPosition +
                 ConvertUnits.ToSimUnits(_moveDistance);
                    _body.Rotation = _worldRotation + _orginalLocalRotation + _moveRadius;
                }
                else
                {
                    // The swing offset is converted to simulation units and mirrored together with
                    // the local offset, so a move of (32, 0) pixels goes left when facing the
                    // other way.
                    _body.Position = _worldPosition + (_orginalLocalPosition +
                    ConvertUnits.ToSimUnits(_moveDistance)) * new Vector2(-1.0f, 1.0f);
                    _body.Rotation = _worldRotation + MathHelper.ToRadians(180) -
                     (_orginalLocalRotation + _moveRadius);
                }
            }
            else
            {
                Reset();
            }
        }

        public virtual void Draw(spriteBatchInterface spritebatch)
        {

        }

    }
}
