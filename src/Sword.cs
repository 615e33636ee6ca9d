/*
 * Builds a melee weapon as a kinematic rectangle of the given pixel size, starting at the owner
 * body's position and colliding only with Cat1 and Cat7. Hits are handled by the inherited
 * once-per-attack logic, and the pose is driven by the base Update.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using Zalvavo.Weapons;

namespace Zalvavo
{
    public class Sword : AttackArms
    {
        public Sword(World world, float width, float height,
            Body body, ExplosionManager explosionManager)
        {
            _world = world;
            _body = BodyFactory.CreateRectangle(_world,
             ConvertUnits.ToSimUnits(width), ConvertUnits.ToSimUnits(height), 1.0f);
            // Kinematic, so the body moves only through the positions and rotations set in Update,
            // not through forces.
            _body.BodyType = BodyType.Kinematic;
            _body.IsBullet = true;
            _body.OnCollision += ArmsOnCollisioin;
            _body.Position = body.Position;
            // Cat13 is its own category, and CollidesWith limits contacts to the categories the
            // hit handler accepts.
            _body.CollisionCategories = Category.Cat13;
            _body.CollidesWith = Category.Cat1 | Category.Cat7;
            _explosionManager = explosionManager;
        }

        public override bool ArmsOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            return base.ArmsOnCollisioin(f1, f2, contact);
        }

        /// <summary>
        /// Disposes the body, as the inherited Dispose does.
        /// </summary>
        public void Dispos()
        {
            _body.Dispose();
        }
    }
}
