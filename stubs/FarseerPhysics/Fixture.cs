// Replacement for Farseer Physics 3.5 over Aether.Physics2D: Fixture wraps an Aether fixture.
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using A = nkast.Aether.Physics2D.Dynamics;

namespace FarseerPhysics.Dynamics
{
    public class Fixture
    {
        internal readonly A.Fixture A;
        private Shape _shape;
        public object UserData;
        public OnCollisionEventHandler OnCollision;
        public OnSeparationEventHandler OnSeparation;

        internal Fixture(Body body, A.Fixture fixture)
        {
            Body = body;
            A = fixture;
            A.Tag = this;
            A.OnCollision += (a, b, c) =>
            {
                bool enabled = true;
                if (OnCollision != null)
                    foreach (OnCollisionEventHandler handler in OnCollision.GetInvocationList())
                        enabled = handler(this, (Fixture)b.Tag, Contact.Get(c)) && enabled;
                return enabled;
            };
            A.OnSeparation += (a, b, c) => { if (OnSeparation != null) OnSeparation(this, (Fixture)b.Tag); };
        }

        public Body Body { get; private set; }
        public Shape Shape { get { return _shape ?? (_shape = Shape.Get(A.Shape)); } }
        public Category CollisionCategories { get { return (Category)A.CollisionCategories; } set { A.CollisionCategories = (A.Category)value; } }
        public Category CollidesWith { get { return (Category)A.CollidesWith; } set { A.CollidesWith = (A.Category)value; } }
        public bool IsSensor { get { return A.IsSensor; } set { A.IsSensor = value; } }
        public float Friction { get { return A.Friction; } set { A.Friction = value; } }
        public float Restitution { get { return A.Restitution; } set { A.Restitution = value; } }

        public void Dispose() { Body.DestroyFixture(this); }
    }
}
