// Replacement for Farseer Physics 3.5 over Aether.Physics2D: contacts, edges, manifold, AABB, FixedArray2.
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using AC = nkast.Aether.Physics2D.Dynamics.Contacts;
using AM = nkast.Aether.Physics2D.Collision;

namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
        private static readonly ConditionalWeakTable<AC.Contact, Contact> Map = new ConditionalWeakTable<AC.Contact, Contact>();
        private readonly AC.Contact A;

        private Contact(AC.Contact contact)
        {
            A = contact;
            Manifold = new Collision.Manifold(contact);
        }

        internal static Contact Get(AC.Contact contact) { return contact == null ? null : Map.GetValue(contact, c => new Contact(c)); }

        public Fixture FixtureA { get { return (Fixture)A.FixtureA.Tag; } }
        public Fixture FixtureB { get { return (Fixture)A.FixtureB.Tag; } }
        public Collision.Manifold Manifold { get; private set; }
        public bool IsTouching { get { return A.IsTouching; } }
        public float TangentSpeed { get { return A.TangentSpeed; } set { A.TangentSpeed = value; } }
        public bool Enabled { get { return A.Enabled; } set { A.Enabled = value; } }

        public void GetWorldManifold(out Vector2 normal, out FixedArray2<Vector2> points)
        {
            nkast.Aether.Physics2D.Common.FixedArray2<Vector2> p;
            A.GetWorldManifold(out normal, out p);
            points = new FixedArray2<Vector2>(p[0], p[1]);
        }
    }

    public class ContactEdge
    {
        private readonly AC.ContactEdge A;
        private ContactEdge(AC.ContactEdge edge) { A = edge; }
        /// <summary>
        /// Each call makes a new wrapper, so reading the same edge twice gives two different
        /// objects, and there is no Prev, unlike Farseer, whose edges are single linked objects.
        /// </summary>
        internal static ContactEdge Get(AC.ContactEdge edge) { return edge == null ? null : new ContactEdge(edge); }

        public Contact Contact { get { return Contact.Get(A.Contact); } }
        public Body Other { get { return (Body)A.Other.Tag; } }
        public ContactEdge Next { get { return Get(A.Next); } }
    }

    public class VelocityConstraintPoint
    {
        public float normalImpulse;
    }

    public class ContactVelocityConstraint
    {
        public Vector2 normal;
        public VelocityConstraintPoint[] points = { new VelocityConstraintPoint(), new VelocityConstraintPoint() };

        internal void Set(AC.ContactVelocityConstraint c)
        {
            normal = c.normal;
            for (int i = 0; i < points.Length; i++) points[i].normalImpulse = c.points[i].normalImpulse;
        }
    }
}

namespace FarseerPhysics.Collision
{
    // Reads and writes the live manifold of a contact (or a copy, for PreSolve's old manifold).
    public class Manifold
    {
        private readonly AC.Contact _contact;
        private AM.Manifold _copy;

        internal Manifold(AC.Contact contact) { _contact = contact; }
        internal Manifold(AM.Manifold copy) { _copy = copy; }

        private ref AM.Manifold M { get { if (_contact != null) return ref _contact.Manifold; return ref _copy; } }
        public Vector2 LocalNormal { get { return M.LocalNormal; } set { M.LocalNormal = value; } }
        public int PointCount { get { return M.PointCount; } }
    }

    public struct AABB
    {
        public Vector2 LowerBound;
        public Vector2 UpperBound;

        public AABB(Vector2 min, Vector2 max)
        {
            LowerBound = min;
            UpperBound = max;
        }

        public AABB(Vector2 center, float width, float height)
        {
            LowerBound = center - new Vector2(width / 2, height / 2);
            UpperBound = center + new Vector2(width / 2, height / 2);
        }

        internal AM.AABB ToAether() { return new AM.AABB(LowerBound, UpperBound); }
    }
}

namespace FarseerPhysics.Common
{
    public struct FixedArray2<T>
    {
        private T _value0, _value1;

        internal FixedArray2(T value0, T value1)
        {
            _value0 = value0;
            _value1 = value1;
        }

        /// <summary>
        /// Any index other than 0 returns the second value and there is no setter, unlike Farseer's
        /// FixedArray2, which throws for indexes other than 0 and 1.
        /// </summary>
        public T this[int index] { get { return index == 0 ? _value0 : _value1; } }
    }
}
