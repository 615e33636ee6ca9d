/*
 * Reports whether the player or an obstacle lies in a box in front of its owner. The owner sets
 * World, sets the size through SetRadius and SetDegree, and sets Position and Direction, then
 * calls DetectRange. DetectRange clears HitPlayer and HitObstacle, builds an axis-aligned box in
 * simulation units, and has Farseer's QueryAABB pass each overlapping fixture to AABBDetect, which
 * sets the flags. The flags keep their values until the next DetectRange call.
 */
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using Zalvavo.Weapons;


namespace Zalvavo
{
    public class Detection 
    {
        private World _world;
        private Vector2 _position;
        private float _radius;
        private Vector2 _rayStart;
        private Vector2 _rayEnd;
        private float _rayAngle;
        /// <summary>
        /// Half of the cone angle, in degrees, as stored by SetDegree.
        /// </summary>
        private float _limitDegree;
        private float _degreeOffset;
        private bool _hitPlayer;
        private bool _hitObstacle;
        private bool _rayMoveUp;
        private Directs _direction;
        private Texture2D _texture;
        private float _rotation;

        public bool HitObstacle
        {
            get { return _hitObstacle; }
            set { _hitObstacle = value; }
        }
        public bool HitPlayer
        {
            get { return _hitPlayer; }
            set { _hitPlayer = value; }
        }
        public Vector2 OffSet
        {
            get { return _offSet; }
            set { _offSet = value; }
        }
        public Vector2 Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        public Vector2 Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }
        private Line _line = new Line(Vector2.Zero, Vector2.Zero, 5, Color.LightGreen);
        private Vector2 _origin = new Vector2(0f, 0f);
        private Vector2 _scale = new Vector2(1f, 0.5f);
        private Vector2 _offSet = default(Vector2);
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public Directs Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public World World
        {
            get { return _world; }
            set { _world = value; }
        } 
        public Detection()
        {
            _rayAngle = 0f;
            _rayMoveUp = true;
        }

        /// <summary>
        /// The box reaches _radius forward from Position plus OffSet and half its height above and
        /// below. For example, radius 100 with a 90-degree cone gives about 70.7 each way, a box
        /// about 100 by 141. Facing left, the box extends leftward and the offset's X is negated,
        /// mirroring the right-facing case.
        /// </summary>
        public void DetectRange()
        {
            _hitPlayer = false;
            _hitObstacle = false;
            // _limitDegree holds degrees but Math.Sin takes radians, so it is converted before
            // computing the half height.
            var width = (float)Math.Abs(_radius * Math.Sin(MathHelper.ToRadians(_limitDegree)));
            AABB aabb;
            if (_direction == Directs.Left)
            {
                var temOffSet = new Vector2(-_offSet.X,_offSet.Y);
                aabb = new AABB(
                ConvertUnits.ToSimUnits(_position + temOffSet - new Vector2(_radius, width)),
                ConvertUnits.ToSimUnits(_position + temOffSet + new Vector2(0, width))
                );
            }
            else
            {
                aabb = new AABB(
                ConvertUnits.ToSimUnits(_position + _offSet - new Vector2(0, width)),
                ConvertUnits.ToSimUnits(_position + _offSet + new Vector2(_radius, width))
                );
            }
            // The corners are converted from pixels to simulation units because the physics world
            // works in those units.
            _world.QueryAABB(AABBDetect, ref aabb); 
        }
        /// <summary>
        /// Returning false ends the query at the first player fixture, so obstacles reported after
        /// it are not recorded. Returning true keeps the query going. Matching is by exact
        /// category, so only CATEGORY_PLAYER counts here, not the lost-tool category.
        /// </summary>
        public bool AABBDetect(Fixture fixture)
        {
            if (fixture.CollisionCategories == Constant.CATEGORY_PLAYER)
            {
                _hitPlayer = true;
                return false;
            }
            else if (fixture.CollisionCategories == Constant.CATEGORY_OBSTACLE || fixture.CollisionCategories == Constant.CATEGORY_TILED)
            {
                _hitObstacle = true;
            }
            return true;
        }
        /// <summary>
        /// As a ray-cast callback, returning 0 ends the cast at the first fixture reported, so at
        /// most one flag is set per cast.
        /// </summary>
        float HitRay(Fixture fixture, Vector2 point, Vector2 normal, float fraction)
        {
            if (fixture.CollisionCategories == Constant.CATEGORY_PLAYER || fixture.CollisionCategories == Constant.CATEGORY_PLAYER_LOSTTOOL)
            {
                _hitPlayer = true;
            }
            else if (fixture.CollisionCategories == Constant.CATEGORY_OBSTACLE || fixture.CollisionCategories == Constant.CATEGORY_TILED)
            {
                _hitObstacle = true;
            }
            return 0;
        }
        /// <summary>
        /// Takes the full cone angle in radians and keeps half of it in degrees, so π/2 becomes 45.
        /// </summary>
        public void SetDegree(float radians)
        {
            _limitDegree = MathHelper.ToDegrees(radians) / 2;
        }
        public void SetRadius(float radius)
        {
            _radius = radius;
        }
    }
}
