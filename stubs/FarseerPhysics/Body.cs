// Replacement for Farseer Physics 3.5 over Aether.Physics2D: Body wraps an Aether body.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using A = nkast.Aether.Physics2D.Dynamics;

namespace FarseerPhysics.Dynamics
{
    public class Body
    {
        internal readonly A.Body A;
        internal readonly World W;
        public object UserData;
        public List<Fixture> FixtureList = new List<Fixture>();

        internal Body(World world, Vector2 position, float rotation, object userData)
        {
            W = world;
            UserData = userData;
            A = new A.Body { Tag = this, Position = position, Rotation = rotation };
            world.Do(() => world.A.Add(A));
        }

        public Vector2 Position { get { return A.Position; } set { W.Do(() => A.Position = value); } }
        public float Rotation { get { return A.Rotation; } set { W.Do(() => A.Rotation = value); } }
        public BodyType BodyType { get { return (BodyType)A.BodyType; } set { W.Do(() => A.BodyType = (A.BodyType)value); } }
        /// <summary>
        /// This property can only be set in this stub, while Farseer's Body.IsStatic can also be
        /// read to tell whether the body is static.
        /// </summary>
        public bool IsStatic { set { BodyType = value ? BodyType.Static : BodyType.Dynamic; } }
        public float Mass { get { return A.Mass; } set { W.Do(() => A.Mass = value); } }
        public Vector2 LocalCenter { get { return A.LocalCenter; } set { W.Do(() => A.LocalCenter = value); } }
        public Vector2 WorldCenter { get { return A.WorldCenter; } }
        public Vector2 LinearVelocity { get { return A.LinearVelocity; } set { A.LinearVelocity = value; } }
        public float AngularVelocity { get { return A.AngularVelocity; } set { A.AngularVelocity = value; } }
        public float AngularDamping { get { return A.AngularDamping; } set { A.AngularDamping = value; } }
        public bool FixedRotation { get { return A.FixedRotation; } set { A.FixedRotation = value; } }
        public bool IgnoreGravity { get { return A.IgnoreGravity; } set { A.IgnoreGravity = value; } }
        public bool IsBullet { get { return A.IsBullet; } set { A.IsBullet = value; } }
        public bool SleepingAllowed { get { return A.SleepingAllowed; } set { A.SleepingAllowed = value; } }
        /// <summary>
        /// This stub always returns 1 and has no setter, while Farseer's Body stores a gravity
        /// scale that can be set and starts at 1.
        /// </summary>
        public float GravityScale { get { return 1f; } }
        public ContactEdge ContactList { get { return ContactEdge.Get(A.ContactList); } }
        public JointEdge JointList { get { return JointEdge.Get(A.JointList); } }

        // Like Farseer, these reach only the fixtures the body has now.
        public Category CollisionCategories { set { foreach (var f in FixtureList) f.CollisionCategories = value; } }
        public Category CollidesWith { set { foreach (var f in FixtureList) f.CollidesWith = value; } }
        public float Restitution { set { foreach (var f in FixtureList) f.Restitution = value; } }
        public bool IsSensor { set { foreach (var f in FixtureList) f.IsSensor = value; } }
        public float Friction
        {
            get { float sum = 0; foreach (var f in FixtureList) sum += f.Friction; return FixtureList.Count > 0 ? sum / FixtureList.Count : 0; }
            set { foreach (var f in FixtureList) f.Friction = value; }
        }
        public event OnCollisionEventHandler OnCollision
        {
            add { foreach (var f in FixtureList) f.OnCollision += value; }
            remove { foreach (var f in FixtureList) f.OnCollision -= value; }
        }
        public event OnSeparationEventHandler OnSeparation
        {
            add { foreach (var f in FixtureList) f.OnSeparation += value; }
            remove { foreach (var f in FixtureList) f.OnSeparation -= value; }
        }

        public void ApplyLinearImpulse(Vector2 impulse) { A.ApplyLinearImpulse(impulse); }
        public void ApplyAngularImpulse(float impulse) { A.ApplyAngularImpulse(impulse); }
        public void ApplyForce(Vector2 force, Vector2 point) { A.ApplyForce(force, point); }
        public void SetTransform(Vector2 position, float rotation) { W.Do(() => { A.Position = position; A.Rotation = rotation; }); }
        public void ResetMassData() { A.ResetMassData(); }
        public Vector2 GetLinearVelocityFromLocalPoint(Vector2 localPoint) { return A.GetLinearVelocityFromLocalPoint(localPoint); }
        public Vector2 GetLinearVelocityFromWorldPoint(Vector2 worldPoint) { return A.GetLinearVelocityFromWorldPoint(worldPoint); }
        public Vector2 GetLocalVector(Vector2 worldVector) { return A.GetLocalVector(worldVector); }

        public Fixture CreateFixture(Shape shape)
        {
            var fixture = new Fixture(this, new A.Fixture(shape.S));
            FixtureList.Add(fixture);
            W.Do(() => A.Add(fixture.A));
            return fixture;
        }

        public void DestroyFixture(Fixture fixture)
        {
            FixtureList.Remove(fixture);
            W.Do(() => { if (fixture.A.Body == A) A.Remove(fixture.A); });
        }

        public void Dispose() { W.RemoveBody(this); }
    }
}
