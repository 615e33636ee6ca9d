// Replacement for Farseer Physics 3.5 over Aether.Physics2D: World, ContactManager, delegates and enums.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics.Contacts;
using A = nkast.Aether.Physics2D.Dynamics;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType { Static, Kinematic, Dynamic }

    [Flags]
    public enum Category
    {
        None = 0, All = int.MaxValue,
        Cat1 = 1, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4, Cat6 = 1 << 5, Cat7 = 1 << 6, Cat8 = 1 << 7,
        Cat9 = 1 << 8, Cat10 = 1 << 9, Cat11 = 1 << 10, Cat12 = 1 << 11, Cat13 = 1 << 12, Cat14 = 1 << 13, Cat15 = 1 << 14,
        Cat16 = 1 << 15, Cat17 = 1 << 16, Cat18 = 1 << 17, Cat19 = 1 << 18, Cat20 = 1 << 19, Cat21 = 1 << 20, Cat22 = 1 << 21,
        Cat23 = 1 << 22, Cat24 = 1 << 23, Cat25 = 1 << 24, Cat26 = 1 << 25, Cat27 = 1 << 26, Cat28 = 1 << 27, Cat29 = 1 << 28,
        Cat30 = 1 << 29, Cat31 = 1 << 30
    }

    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);
    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);
    public delegate void PreSolveDelegate(Contact contact, ref Manifold oldManifold);
    public delegate void PostSolveDelegate(Contact contact, ContactVelocityConstraint impulse);

    public class World
    {
        internal readonly A.World A;
        private List<Action> _later = new List<Action>();

        public World(Vector2 gravity)
        {
            A = new A.World(gravity);
            ContactManager = new ContactManager(A.ContactManager);
        }

        public ContactManager ContactManager { get; private set; }
        /// <summary>
        /// Gravity can only be read in this stub, while in Farseer it is a public field that can be
        /// set.
        /// </summary>
        public Vector2 Gravity { get { return A.Gravity; } }

        // Farseer queued world changes made during a step; Aether throws, so they run after the step here.
        internal void Do(Action action)
        {
            if (A.IsLocked) _later.Add(action); else action();
        }

        public void Step(float dt)
        {
            var iterations = new A.SolverIterations
            {
                VelocityIterations = Settings.VelocityIterations,
                PositionIterations = Settings.PositionIterations,
                TOIVelocityIterations = nkast.Aether.Physics2D.Settings.TOIVelocityIterations,
                TOIPositionIterations = nkast.Aether.Physics2D.Settings.TOIPositionIterations,
                AutoClearForces = true
            };
            A.Step(dt, ref iterations);
            var later = _later;
            _later = new List<Action>();
            foreach (var action in later) action();
        }

        public void Clear()
        {
            _later.Clear();
            A.Clear();
        }

        public void AddJoint(Joints.Joint joint) { Do(() => { if (joint.J.World == null) A.Add(joint.J); }); }
        public void RemoveJoint(Joints.Joint joint) { Do(() => { if (joint.J.World == A) A.Remove(joint.J); }); }
        public void RemoveBody(Body body) { Do(() => { if (body.A.World == A) A.Remove(body.A); }); }

        public void QueryAABB(Func<Fixture, bool> callback, ref AABB aabb)
        {
            A.QueryAABB(f => callback((Fixture)f.Tag), aabb.ToAether());
        }

        public List<Fixture> QueryAABB(ref AABB aabb)
        {
            var list = new List<Fixture>();
            A.QueryAABB(f => { list.Add((Fixture)f.Tag); return true; }, aabb.ToAether());
            return list;
        }

        public void RayCast(Func<Fixture, Vector2, Vector2, float, float> callback, Vector2 point1, Vector2 point2)
        {
            A.RayCast((f, p, n, fr) => callback((Fixture)f.Tag, p, n, fr), point1, point2);
        }
    }

    public class ContactManager
    {
        public PreSolveDelegate PreSolve;
        public PostSolveDelegate PostSolve;
        private readonly ContactVelocityConstraint _impulse = new ContactVelocityConstraint();

        internal ContactManager(A.ContactManager a)
        {
            a.PreSolve += (nkast.Aether.Physics2D.Dynamics.Contacts.Contact c, ref nkast.Aether.Physics2D.Collision.Manifold m) =>
            {
                if (PreSolve == null) return;
                var old = new Manifold(m);
                PreSolve(Contact.Get(c), ref old);
            };
            a.PostSolve += (c, impulse) =>
            {
                if (PostSolve == null) return;
                _impulse.Set(impulse);
                PostSolve(Contact.Get(c), _impulse);
            };
        }
    }
}
